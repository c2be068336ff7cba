/*
 * Pulses its scale and plays instrument on its chosen step, takes damage from projectiles and
 * torpedoes, and dies on the step after health reaches 0, telling the parent chain through
 * SendMessageUpwards both when it registers and when it dies.
 */
using UnityEngine;

public class _g_EntityWeakness : MonoBehaviour,iEntity {
	
	public GameObject go{get;set;}
	
	public int myStep;
	public string instrument = "Beem";
	
	private bool triggered = false;
	
	private StepSequencer sequencer;
	
	private Vector3 startScale;
	private float health;
	
	private bool kill = false;
	
	private string queueSound = "";
	
	// Use this for initialization
	void Start () {
		health = 100;
		startScale = transform.localScale;
		sequencer = GameObject.Find("Main").GetComponent<StepSequencer>();
		sequencer.RegisterStepUpdate(this);
		
		// Unity logs an error when no component up the chain has this method.
		SendMessageUpwards("WeaknessRegister");
	}	

	
	void Update () {
	}

	public void StepUpdate(float offset, int step){
		
		if (triggered) {
			triggered = false;
			transform.localScale = startScale;
		}
		
		if (step == myStep){
			triggered = true;
			
			transform.localScale = startScale * 2;

			SoundManager.Instance.BeatPlay (instrument, offset);
		}
		if (queueSound != ""){
			SoundManager.Instance.BeatPlay (queueSound, offset);
			queueSound = "";
		}
		
		
		if (kill) {
			StepSequencer.Instance.RemoveFromStepUpdate(this);
            Destroy (gameObject);
			// Destroy is deferred to the end of the frame, so this message still reaches the
			// parents.
			SendMessageUpwards ("WeaknessDie");
			
		}
		
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.CompareTag ("projectile")) {
	        health -= 25;
            Destroy(col.gameObject);
			// Four hits take health from 100 to 0; on the fourth, checkForHealth replaces this
			// "bass" with "crash".
			queueSound = "bass";

        }
        if (col.gameObject.CompareTag ("torpedo")) {
	       	health -= 100;
            Destroy(col.gameObject);
        }
		
		checkForHealth ();	
		
	}
	
	void OnDestroy () {
		if (sequencer != null) sequencer.RemoveFromStepUpdate(this);
	}
	
	private void checkForHealth (){
		if (health <= 0) {
			kill = true;
			queueSound = "crash";
		}
	}
	


}
