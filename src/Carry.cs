/*
 * Parents the player to this trigger object while the player stands on it, so the player rides
 * along as the carrier moves. OnTriggerStay attaches a falling Runner whose highest hit point lies
 * beyond the carrier's top along its gravity direction. Detach hands the player back to the
 * carrier's own parent when the player leaves the trigger or has no ground contact.
 */
using UnityEngine;

public class Carry : MonoBehaviour
{
    Runner player;

    void Start()
    {
        // Forces trigger mode so that the OnTrigger callbacks below fire instead of solid
        // collisions.
        gameObject.collider.isTrigger = true;
    }
    void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player") == false)
        {
            return;
        }
        player = collider.gameObject.GetComponent<Runner>();

		// A groundStay of zero releases the player, but the checks below still run and can
		// reattach a falling player in the same call.
		if (player.groundStay == 0)
		{
			Detach (collider);
		}

        if (player.falling == false)
        {
            return;
        }

        // Example: carrier y 5, highest hit point y 3 and gravityDir 1 give 2, which is not below
        // zero, so the player attaches. With gravityDir -1 the product is -2 and the method
        // returns.
        float heightDifference = this.transform.position.y - player.highestHitpoint.y;

        if (heightDifference * player.gravityDir < 0)
        {
            return;
        }

        Detach(collider);
        if (collider.transform.parent == this.transform)//if already attached to this carrier
        {
            return;//exit
        }
        collider.transform.parent = this.transform;
    }

    void OnTriggerExit(Collider collider)
    {
        Detach(collider);
    }

    void Detach(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player") && collider.transform.parent == this.transform)
        {
            // The player goes to the carrier's parent, not to the scene root, so it stays in the
            // same hierarchy it had before attaching.
            collider.transform.parent = this.transform.parent;
        }
    }
}
