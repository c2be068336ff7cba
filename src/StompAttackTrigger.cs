/*
 * When the Player enters, it unparents and shows the explosion particles so they outlive this
 * object. It then sets PlayerHandler's deatchMatch flag and destroys the trigger.
 */
using UnityEngine;


public class StompAttackTrigger : MonoBehaviour
{
    private GameObject particles;

    // Use this for initialization
    void Start()
    {

        particles=transform.FindChild("exploParticles").gameObject;
        particles.SetActive(false);
    }
    void OnTriggerEnter(Collider col)
    {
    	if(!col.gameObject.CompareTag("Player"))return;
        Debug.Log("STOMPATTACK");
        particles.transform.parent = null;
        particles.SetActive(true);
        PlayerHandler.Instance.deatchMatch = true;
        Destroy(gameObject);
    }
}
