/*
 * Shakes this object around the position recorded in Awake. Update puts it back there each frame.
 * LateUpdate then adds a random offset inside a sphere of radius shake_intensity, may jitter the
 * rotation, and lowers the intensity by shake_decay until it is no longer positive. The Start
 * methods only set the intensity and decay.
 */
using UnityEngine;

public class _c_Shake : MonoBehaviour {
	public float SetShake_decay = 0.01f;
	public float SetShake_intensity = 1.0f;
	
	private Vector3 originPosition;
	private Quaternion originRotation;
	private float shake_decay;
	private float shake_intensity;
	
	public bool useRotation = false;
	private Vector3 startPosition;
	
	void Awake () {
		startPosition = transform.position;
	}
	
	void Update() {
		// This runs every frame even without a shake, so any other move of this object is undone.
		transform.position = startPosition;	
	}
	
	public void LateUpdate(){
		UpdateShake();
	}
	
	public void KillShake() {}
	
	private void UpdateShake(){
		if(shake_intensity > 0){
			transform.position += Random.insideUnitSphere * shake_intensity;
			if(useRotation){
			transform.rotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.y + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity) * .2f);
			}
			shake_intensity -= shake_decay;
		}
	}
	
	
	public void StartShake(float intensi,float decay){
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = intensi;
		shake_decay = decay;
	}
	public void StartSimpleShake(){
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = SetShake_intensity;
		shake_decay = SetShake_decay;
	}
	public void StartDoubleShake(){
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = SetShake_intensity;
		// A quarter of the decay: with the defaults 1 and 0.01, the shake lasts about 400 frames
		// instead of about 100.
		shake_decay = SetShake_decay * .25f;
	}
}
