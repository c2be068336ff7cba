/*
 * Slides a result panel in, then hands over to the RESULTUNLOCK display. Start hides that object
 * and schedules HideAfter with a zero-length tween delayed four seconds. HideAfter switches the
 * GUI group, shows and tweens RESULTUNLOCK, then destroys this panel.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class TweenResult : MonoBehaviour {
	public Ease ease;
	public float transition = 0.8f;
	public float distance = -3.0f;
	public float delay;
	
	Tween tween;
	
	GameObject resultUnlock;
	
	private void InitUnlock () {
		resultUnlock = GameObject.Find("RESULTUNLOCK");
		resultUnlock.SetActive(false);
		gameObject.SetActive(false);
	}
	
	private void Start () {
		resultUnlock = GameObject.Find("RESULTUNLOCK");
		resultUnlock.SetActive(false);
		GameObject.Find("MENUBUTTON").BroadcastMessage("SetButton",false);
		
		// From(true) makes distance relative, so with -3 the panel starts 3 units below its
		// position.
		transform.DOMoveY (distance, transition).From(true).SetEase(ease).SetDelay(delay);
		tween = transform.DOMoveY (0, 0).OnComplete(HideAfter).SetDelay(4f);
		
		BroadcastMessage("Init");
		BroadcastMessage("WinningTime");
	}
	
	public void HideAfter() {
		Progress.GUI.BroadcastMessage("SetGroup","gameResult");
		Progress.GUI.BroadcastMessage("InitNextLevelButton",SendMessageOptions.DontRequireReceiver);
		resultUnlock.SetActive(true);
		resultUnlock.BroadcastMessage("DoUnlockTween",SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
