/*
 * GoHome clears Progress.RESTART and reloads the current scene.
 */
using UnityEngine;

public class ToStartScreen : MonoBehaviour
{

    public void GoHome()
    {
		Progress.RESTART=false;
		Application.LoadLevel(Application.loadedLevel);
    }
}
