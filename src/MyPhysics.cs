/*
 * Moves its transform by hand: PhysicsMove uses Time.fixedDeltaTime, so each call advances one
 * fixed step.
 */
using UnityEngine;

public class MyPhysics : MonoBehaviour
{
    public Vector3 velocity;
    public Vector3 gravity = new Vector3(0, -40, 0);
    public Transform RBTransform;

    void Awake()
    {
        RBTransform = transform;
    }

    public void PhysicsMove()
    {
        // Velocity updates before position: with gravity -40 and a 0.02 step, one call from rest
        // gives velocity -0.8 and moves down 0.016.
        velocity += gravity * Time.fixedDeltaTime;
        RBTransform.position += velocity * Time.fixedDeltaTime;
    }

    public void KillSpeed()
    {
        velocity = Vector3.zero;
    }

    public void KillForces()
    {
        velocity = Vector3.zero;
    }
}
