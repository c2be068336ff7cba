/*
 * Keeps a 16-step beat clock locked to the playback position of a looping sync clip and, on each
 * step, calls StepUpdate on every registered entity with the step number and the seconds until
 * that step lands.
 */
using UnityEngine;
using System.Collections.Generic;
	   
public class StepSequencer : MonoBehaviour {
	
	// def
	private const int STEP_COUNT = 16;
	private static StepSequencer _instance;	 
	
	// unity
	public AudioClip 	syncLoop;
	public float bmp = 120;
	private float cycleDuration;
	public float offset;	
	private AudioSource syncAudioSource;	

  	public int currentStep;
	
	private float normalizedCyclePosition;
	
	#region Game steps
	
		private List<iEntity>		StepList = new List<iEntity>();
		
	#endregion 
	
	#region experimental
	
		private bool[]	bdSteps = {true, false, false, false, true, false, false, false, true, false, false, false, true, false, false, false};
		private bool[]	sdSteps = {false, false, false, false, true, false, false, false, false, false, false, false, true, false, false, false};
		private bool[]	hhSteps = new bool[16];
	
	
	#endregion
	
	public static StepSequencer Instance {
		get{
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(StepSequencer)) as StepSequencer;
			}
			return _instance;
		}
	}
	
  

	void Awake () {
		syncAudioSource = gameObject.AddComponent<AudioSource>();
		syncAudioSource.clip = syncLoop;
		syncAudioSource.loop = true;
		syncAudioSource.pitch = bmp/120;
		syncAudioSource.Play();
		
		// One cycle is four beats, e.g. 120 bmp gives 2 seconds, so each of the 16 steps lasts
		// 0.125 s.
		cycleDuration = (60.0f/bmp)*4;
	}	    
	
	#region StepUpdate
	
	public void RegisterStepUpdate(iEntity obj){
		if(!StepList.Contains(obj))
			StepList.Add(obj);		
	}	
	
	public void RemoveFromStepUpdate(iEntity obj){
		
		if(StepList.Contains(obj))
			StepList.Remove(obj);
		
	}
	
	private	void UpdateStepRegister(float offset){	
        for(int i = 0; i < StepList.Count; i++){			
		StepList[i].StepUpdate(offset, currentStep);
		}
	}	
	#endregion	
	
	void Update (){	
		
		normalizedCyclePosition = (float)syncAudioSource.timeSamples / syncLoop.samples;
		
		float tPos = normalizedCyclePosition * STEP_COUNT;
		float tNext = currentStep+1;
		
		// Advances half a step early so listeners can schedule ahead; e.g. currentStep 3, tPos 3.6
		// gives step 4 with offset 0.4 / 16 * 2 = 0.05 s at 120 bmp.
		if(tPos > tNext-0.5f){
			// Right after wrapping to 0, tPos is still above 15, so this blocks a repeat until the
			// loop itself wraps.
			if(!(currentStep == 0 && tPos > 15)){  
			currentStep ++;

			if(currentStep == STEP_COUNT) currentStep = 0;
			
			offset = (tNext - tPos) / STEP_COUNT * cycleDuration;
			UpdateStepRegister(offset);
			
			}
		
		}		
				
	}
}
