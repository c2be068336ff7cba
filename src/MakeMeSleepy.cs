using UnityEngine;

public class MakeMeSleepy : MonoBehaviour
{
    void OnCollisionStay(Collision col)
    {
        if (rigidbody.velocity.magnitude < 1)
        {
            Destroy(rigidbody);
            if (collider)
                Destroy(collider);
            gameObject.isStatic = true;
            Destroy(this);
        }
    }
}
