/*
 * Puts the object at its Start position plus positionAmount, then uses DOTween to move it back to
 * the Start position over duration, after delay.
 */
using UnityEngine;
using DG.Tweening;

public class CreditsCamera : MonoBehaviour {
	
	
	public Ease myEase;
	public float duration;
	public float delay;
	public Vector3 rotationAmount;
	public Vector3 positionAmount;
	
	Vector3 startRotation;
	Vector3 startPosition;
	
	Vector3 origScale;
	
	Transform trans;
	
	Tween tween;
	
	void Start () {
		
		trans = transform;
		
		startRotation = trans.localEulerAngles;
		startPosition = trans.position;
		origScale = trans.localScale;
	}
	
	public void InitCreditsCamera()
	{
		Debug.Log("InitLevelSelectionCamera");
		
		// Killing the earlier tween stops two moves from fighting each other. Start must have run
		// first so that trans is set.
		if(tween != null) tween.Kill();
		trans.position = startPosition;	
		trans.Translate(positionAmount, Space.World);	
		
		tween = trans.DOMove(startPosition, duration).SetDelay(delay);
				
	}
}
