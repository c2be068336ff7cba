/*
 * Turns a pedestrian into a flung ragdoll when the player touches it. The first Player trigger
 * marks it dead, turns on physics, spawns blood tinted by the number it received, throws it in a
 * random direction and plays a yell and a bone sound. Once dead and moving slower than 1,
 * PutToSleep strips its physics and this script. FixedUpdate destroys it if it falls below y -4.
 */
using UnityEngine;

public class People : MonoBehaviour
{
	private GameObject go;
	public GameObject blood;
	private Collider col;
		
	private string[] yells = new string[]{"yell1","yell2","yell3","yell4"};
	private string[] bones = new string[]{"bone1","bone2","bone3","bone4"};
	
	private float myPitch;
	private string mySound;
	
	/// <summary>
	/// Counts physics steps so the fall check runs only every tenth step, on steps 1, 11, 21 and so
	/// on.
	/// </summary>
	private int frames = 0;
	public Color bloodColor = new Color(1,0,0,1);
	private BoxCollider rbCollider;
	private bool dead;
		
	public int myNumber;
	


	void Start()
	{
		rbCollider = transform.FindChild("Collider").gameObject.GetComponent<BoxCollider>();
		// Drawn once per person, so every later sound from this person uses the same pitch.
		myPitch = UnityEngine.Random.RandomRange(0.5f,2f);
	}
	
	void FixedUpdate()
	{
		frames++;
        if (frames % 10 == 1)
        {
            if (transform.position.y < -4) Destroy(gameObject);
        }
	}
	
	public void OnCollisionStay(Collision col)
	{
		// Living people keep their physics. Only dead ones are allowed to settle.
		if (!dead) return;
		if (rigidbody.velocity.magnitude < 1) 
		{
			PutToSleep();
		}
	}
	
	public void ReceiveNumber(int num)
	{
        myNumber = num;
        // The number indexes MaterialProvider's bloodColors, so it must be a valid index there.
        // RandomAvatarViz broadcasts it when it picks an avatar.
        bloodColor = MaterialProvider.Instance.bloodColors[myNumber];

	}
	
	public void OnTriggerEnter(Collider col)
	{
		// The dead flag makes this run only once, even if the player touches the body again.
		if (col.gameObject.CompareTag("Player") && !dead) 
		{		
            if (myNumber == 99 || myNumber == 95 || myNumber == 90) {
                UnlockManager.Instance.AlienDeath();
            }
				
            dead = true;
			
			gameObject.rigidbody.isKinematic = false;
			// Moves the body and its collider child to layer 21 so they collide in their new role
			// as physics debris.
			gameObject.layer=21;
				
			rbCollider.isTrigger = false;
			rbCollider.gameObject.layer=21;

			go=Instantiate(blood) as GameObject;
			go.transform.position=transform.position;
			go.GetComponent<ParticleSystem>().startColor=bloodColor;
			// Tints both the blood effect and its first child particle system.
			go.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().startColor=bloodColor;
			
			// Detaches the body from its parent so it can fly free of any moving parent.
			transform.parent=null;
			rigidbody.constraints=RigidbodyConstraints.None;
			// The int arguments give whole numbers from -5 to 4 on each axis, scaled by 1000
			// below.
			Vector3 shotDir =new Vector3(UnityEngine.Random.RandomRange(-5,5),UnityEngine.Random.RandomRange(-5,5),UnityEngine.Random.RandomRange(-5,5));
			rigidbody.AddForceAtPosition(shotDir * 1000,transform.position);
			
			SoundPlay(yells,true);
			SoundPlay(bones,true);
		}
	}

	
	/// <summary>
	/// Removes the Rigidbody and every BoxCollider on the object and its direct children, then
	/// removes this script so that FixedUpdate and OnCollisionStay stop.
	/// </summary>
	void PutToSleep()
	{
		Destroy(gameObject.rigidbody);
		gameObject.isStatic=true;
		if(gameObject.GetComponent<BoxCollider>()) Destroy(gameObject.GetComponent<BoxCollider>());
		
		foreach(Transform child in transform)
		{
			col=child.gameObject.GetComponent<BoxCollider>();
			if(col) Destroy(col);		
		}
		
		Destroy(this);
	}
	
	void SoundPlay(string[] mytypes,bool usePitch)
	{
		// The int range excludes its upper bound, so with four names indices 0 to 3 are chosen.
		mySound=mytypes[UnityEngine.Random.RandomRange(0,mytypes.Length)];
		// Resets the stored pitch to 1 for all later calls too, not only for this one.
		if(!usePitch) myPitch=1;
        SoundManager.Instance.BeatPlay(mySound, 0, myPitch);
	}
}
