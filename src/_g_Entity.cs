/*
 * Registers with the sequencer on "!SOUND" and each step plays "HH", plus "BD" at myPitch on its
 * 1st, 5th, 9th and later calls, counting its own calls rather than the sequencer step.
 */
using UnityEngine;

public class _g_Entity : MonoBehaviour,iEntity {
	
	public GameObject go{get;set;}
	
	private int myStep;
	private StepSequencer sequencer;	
	
	public float myPitch = 1.0f;
	
	// Use this for initialization
	void Start () {
		sequencer = GameObject.Find ("!SOUND").GetComponent<StepSequencer>();
		sequencer.RegisterStepUpdate (this);
	}	

	public void StepUpdate( float offset, int step){
		SoundManager.Instance.BeatPlay ("HH", offset);
		myStep ++;
		if (myStep % 4 == 1) {
			SoundManager.Instance.BeatPlay ("BD", offset, myPitch);
		}
	}
	
}
