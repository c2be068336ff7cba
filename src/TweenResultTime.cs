/*
 * Slides this object in along local X from an offset of distance units, after delay seconds, using
 * the chosen ease.
 */
using UnityEngine;
using DG.Tweening;

public class TweenResultTime : MonoBehaviour {
	public Ease ease;
	public float transition = 0.8f;
	public float distance = -3.0f;
	public float delay;
	
	private void Start () {
		
		transform.DOLocalMoveX (distance, transition).From(true).SetEase(ease).SetDelay(delay);
	}
}
