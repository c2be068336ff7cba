/*
 * Pops the object to twice its Awake scale and tweens it back over duration with DOTween. Any
 * running tween is killed first, so a repeat restarts from the popped size.
 */
using UnityEngine;
using DG.Tweening;

public class CoinAnimation : MonoBehaviour 
{
    private Vector3 startScale;
	private Tween tween;
	
	public float duration = 0.25f;
	Ease easeing = Ease.InBounce;
	float scaleFactor = 2f;
	public bool doScale = true;
	
	void Awake()
	{
		startScale = transform.localScale;
	}
	
	private void DoTween()	
	{
		if(tween!=null)
			tween.Kill();
		
		if(doScale)
		{
			transform.localScale=startScale*scaleFactor;
			
			tween = transform.DOScale(startScale,duration);
		}
	}
}
