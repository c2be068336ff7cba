/*
 * Holds an x direction and a starting gravity direction, defaulting to 1 and -1.
 */
using UnityEngine;

public class GravityDirection : MonoBehaviour
{
    public int xDirection = 1;
    public int startGravityDirection = -1;
}
