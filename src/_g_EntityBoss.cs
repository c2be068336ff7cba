/*
 * Moves a rigidbody in thrust pulses on sequencer steps and plays a sample with each pulse. Start
 * picks a random sample set and step divisor and registers with the sequencer; Update keeps a
 * look-at helper and a direction from the velocity, which StepUpdate pushes along. Contact tags
 * decide the end: an enemy destroys it, an exit makes it leave on the next step, and a stationary
 * "sheep" with this component is set moving.
 */
using UnityEngine;

public class _g_EntityBoss : MonoBehaviour, iEntity {
	
	public GameObject go{get;set;}
	
	public float maxSpeed = 9999f;
	public int myStep;
	public int turnStep;
	private bool triggered = false;
	private float stepRotate;
	private int weaknesses = 0;
	
	private GameObject myLookAt;
	private Vector3 lookAtPos;
	
	public float thrust = 100f;
	
	private bool kill = false;
	
	GameObject payload;
	
	private bool exitFound = false;
	
	public Vector3 startSpeed = new Vector3();
	
	int soundType;
	string[] instruments = new string[7];
	string[] DnB = new string[16];
	string[] DnBSamples = new string[4];
	int myInstrument;
	
	private StepSequencer sequencer;
	
	// Use this for initialization
	void Start () {
		
		// Integer overload, so 0, 1 or 2; 2 leaves the DnBSamples entries null and makes
		// StepUpdate use instruments instead.
		int r = Random.Range (0,3);

		if (r == 0) {
			DnBSamples[0] = "1X_drums";
			DnBSamples[1] = "2X_drums";
			DnBSamples[2] = "3X_drums";
			DnBSamples[3] = "4X_drums";
		} 
		if (r == 1) {
			DnBSamples[0] = "1_jazzpiano";
			DnBSamples[1] = "2_jazzpiano";
			DnBSamples[2] = "3_jazzpiano";
			DnBSamples[3] = "4_jazzpiano";			
		}
		
		soundType = r;
		
		for (int i = 0; i < DnB.Length; i ++) {
			// Fills 16 step slots with random picks of the four names, indexed by step in
			// StepUpdate.
			DnB[i] = DnBSamples[(int)Random.Range(0, DnBSamples.Length)];
		}
		
		instruments[0] = "1_808kick4_cnv";
		instruments[1] = "2_bd_si2_4";
		instruments[2] = "2_hihat mpc short4_cnv";
		instruments[3] = "4_premier kick 2_cnv";
		instruments[4] = "5_hihat mpc full1_cnv";
		instruments[5] = "2_bd_si2_4";
		instruments[6] = "3_bd_si2_3";		
		myInstrument = (int) Random.Range(0, instruments.Length);
		
		payload = gameObject.transform.FindChild ("ship").gameObject;
		
		// Integer division, e.g. turnStep 7 gives 51. A turnStep of 0 leaves stepRotate at 0.
		if (turnStep != 0) stepRotate = 360/turnStep;

		sequencer = GameObject.Find("!MAIN").GetComponent<StepSequencer>();
		sequencer.RegisterStepUpdate(this);
		
		// A helper placed one unit ahead along the velocity every frame. It is parented to !MAIN,
		// not to this object, so OnDestroy removes it.
		myLookAt = new GameObject();
		myLookAt.transform.parent = GameObject.Find("!MAIN").transform;
		
		rigidbody.velocity = startSpeed;
		
		payload.renderer.material.color = Color.red;
		Init();
	}	
	
	void Init () {
		// 1 to 15 inclusive; StepUpdate pulses on steps divisible by it, e.g. 4 gives steps 0, 4,
		// 8 and 12, and 15 gives 0 and 15.
		myStep = (int) Random.Range(1, 16);
	}

	// Update is called once per frame
	void Update () {
		lookAtPos = rigidbody.velocity.normalized;
		myLookAt.transform.position = transform.position + lookAtPos;
			
		Debug.DrawRay (gameObject.transform.position, lookAtPos, Color.red);
	}
	
	public void StepUpdate( float offset, int step){
		
		// Fly into Exit
		
		if (exitFound) {
			// Leaving runs at the next step so "exit1" lands on the beat; turning the collider off
			// stops further contacts.
			collider.enabled = false;
			SoundManager.Instance.BeatPlay ("exit1", offset);
			StepSequencer.Instance.RemoveFromStepUpdate(this);
            Destroy (gameObject);
			return;
		}
		// The red flash from a pulse lasts until the next step.
		if (triggered) {
			triggered = false;
			payload.renderer.material.color = Color.white;
		}
		
		// A stationary body neither pulses nor plays; a moving one touching it restarts it.
		if (rigidbody.velocity.magnitude == 0){
			return;
		}
		
		if ( step % myStep == 0){	
			
			triggered = true;
			payload.renderer.material.color = Color.red;
			
			// Multiplying by mass makes the speed change the same for any mass.
			Vector3 dir = lookAtPos * (thrust * rigidbody.mass);
			gameObject.rigidbody.AddForce(dir);
			
			if (soundType == 2) {
				SoundManager.Instance.BeatPlay (instruments[myInstrument], offset);
			} 
			else {
				SoundManager.Instance.BeatPlay (DnB[step], offset);
			}
		}
		
	}
	
	public void WeaknessDie ()
	{
		// Counts down registrations from child components; reaching zero or below sets kill.
		weaknesses --;
		if (weaknesses <= 0)
			kill = true;
	}
	
	public void WeaknessRegister ()
	{
		weaknesses ++;
	}
	
	void OnDestroy () {
		// Runs however the object was destroyed, so the sequencer stops calling it on every path.
		if (sequencer != null) sequencer.RemoveFromStepUpdate(this);
		if (myLookAt != null) Destroy(myLookAt);
	}
	
	public void OnTriggerEnter (Collider col){
		
		if (col.gameObject.CompareTag ("sheep")){
			if (col.gameObject.rigidbody.velocity.magnitude == 0){
				// Hands this body's velocity to the stationary one and re-rolls its step divisor.
				col.gameObject.rigidbody.velocity = gameObject.rigidbody.velocity;
				col.gameObject.GetComponent<_g_EntityBoss>().Init ();
			}
		}
		
		if (col.gameObject.CompareTag ("enemy")){
			col.gameObject.collider.enabled = false;
			StepSequencer.Instance.RemoveFromStepUpdate(this);
            Destroy (gameObject);
		}
		
		if (col.gameObject.CompareTag ("exit")){
			exitFound = true;
		}
	}
	
	public void OnCollisionEnter (Collision col) {
		
		if (col.collider.gameObject.CompareTag ("enemy")){
			
			collider.enabled = false;
			
			// Spawns the "Explo" prefab from Resources at this position before removal.
			GameObject d = Instantiate (Resources.Load ("Explo"), transform.position, Quaternion.identity) as GameObject;			
			
			StepSequencer.Instance.RemoveFromStepUpdate(this);
            Destroy (gameObject);
		}
		
	}
}
