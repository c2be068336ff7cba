/*
 * Holds a checkpoint number and gravity direction; TELLME logs the number.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public int checkpoint;
    public int gravDir = -1;

    public void TELLME()
    {
        Debug.Log("CHECKPOINT " + checkpoint);
    }
}
