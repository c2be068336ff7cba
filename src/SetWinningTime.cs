/*
 * WinningTime writes PlayerHandler.WINNINGTIME, prefixed with TIME:, into this object's TextMesh.
 */
using UnityEngine;

public class SetWinningTime : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }
    void WinningTime()
    {
        GetComponent<TextMesh>().text = "TIME: " +PlayerHandler.WINNINGTIME;
    }
}
