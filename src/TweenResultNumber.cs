/*
 * Spins this object once around its local Y axis, starting one second after Start.
 */
using UnityEngine;
using DG.Tweening;

public class TweenResultNumber : MonoBehaviour {
	public Ease ease;
	public float transition = 0.8f;
	

	
	private void Start () {
		transform.DOLocalRotate (new Vector3(0,359.9999f,0), transition).SetEase(ease).SetDelay(1);
	}
	
	
}
