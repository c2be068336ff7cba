/*
 * While touching something below speed 1, drops its Rigidbody and itself and marks the object
 * static.
 */
using UnityEngine;

public class MakeMeSleepy : MonoBehaviour
{
    void OnCollisionStay(Collision col)
    {
        if (rigidbody.velocity.magnitude < 1)
        {
            Destroy(rigidbody);
            gameObject.isStatic = true;
            Destroy(this);
        }
    }
}
