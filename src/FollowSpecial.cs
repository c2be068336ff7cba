/*
 * Each LateUpdate, places its object at the target's position plus a fixed offset.
 */
using UnityEngine;

public class FollowSpecial : MonoBehaviour
{
    public Transform target;
    public Vector3 targetOffset;

    void LateUpdate()
    {
        transform.position = target.position + targetOffset;
    }
}
