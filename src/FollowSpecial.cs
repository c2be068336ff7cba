using UnityEngine;

public class FollowSpecial : MonoBehaviour
{
    public Transform target;
    public Vector3 targetOffset;

    void Awake()
    {
        if (target == null)
            target = transform.parent;
    }

    void LateUpdate()
    {
        transform.position = target.position + targetOffset;
    }
}
