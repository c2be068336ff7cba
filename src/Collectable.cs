/*
 * Counts a pickup once into COLLECTED's per-team tally (teams 0 to 4), then destroys it.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public static int[] COLLECTED = new int[5];
    bool collected;

    public void Collected(int team)
    {
        if (collected)
            return;
        collected = true;
        COLLECTED[team]++;
        Destroy(gameObject);
    }
}
