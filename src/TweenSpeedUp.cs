/*
 * Spins this object once around local Y on Start and destroys it once lifeTime, added up each
 * frame, passes maxLifeTime.
 */
using UnityEngine;
using DG.Tweening;

public class TweenSpeedUp : MonoBehaviour {
	public Ease ease;
	public float transition = 0.8f;
	public float lifeTime;
	public float maxLifeTime = 2;
	
	private void Start () {
		transform.DOLocalRotate (new Vector3(0,359.9999f,0), transition).SetEase(ease).SetDelay(0);
	}
	
	private void Update () {
		lifeTime+=Time.deltaTime;
		if(lifeTime > maxLifeTime) {
			Destroy(gameObject);
		}
	}
}
