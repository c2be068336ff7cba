using UnityEngine;

public class AutoDestroyParticleSystem : MonoBehaviour {
	
	private ParticleSystem particleSystem;
	
	// Use this for initialization
	void Start () {
		particleSystem = gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	    // IsAlive includes child systems. Without a ParticleSystem the object is never destroyed.
	    if (particleSystem != null && !particleSystem.IsAlive())
			Destroy(gameObject);
	}
}
