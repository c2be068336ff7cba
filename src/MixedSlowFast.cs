/*
 * Warns the player about a mixed slow and fast wave, then removes itself. FixedUpdate counts
 * physics steps and fires once, on the fourth step, before destroying its GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class MixedSlowFast : MonoBehaviour
{
    private int waitCount = 0;

    void StartMixedSlowMode()
    {
        // Example: with SLOWSPAWNSTART 5, waves 4 and higher show the warning and earlier waves
        // skip it.
        if (Control.wave < Spawner.SLOWSPAWNSTART - 1) return;
		Debug.Log("DOING  StartMixedSlowMode####################");
        GameObject.Find("SLOWWAVE").BroadcastMessage("SetText", "WARNING \n SLOW AND FAST");
        GameObject.Find("SLOWWAVE").BroadcastMessage("SetFunction", "HideText");
        GameObject.Find("SLOWWAVE").BroadcastMessage("SetWait", 2f);
        // The int overload excludes the upper bound, so this picks 1 or 2.
        int changeDirection = UnityEngine.Random.Range(1, 3);
        Spawner.CARSROOT.BroadcastMessage("SetMixedSlowMode", changeDirection, SendMessageOptions.DontRequireReceiver);

    }

    void FixedUpdate()
    {
        if (waitCount == 3) 
        {
            StartMixedSlowMode();
            // Destroy takes effect at the end of the frame, so the increment below still runs
            // once.
            Destroy(gameObject);
        }
        waitCount++;
    }
}
