/*
 * Plays a two-step slide of the GUI camera's "transition" child and swaps the menu and game roots
 * between the two steps. InitTransition stores a message and a receiver. StartTransition tweens
 * the panel in, and the sequence's callback, ContinueTransition, broadcasts that message and
 * tweens the panel onward. ToggleMenuScene flips menuVisible and passes ToggleScenes as the
 * message, which shows the root the flag selects and sets the static state.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class TransitionManager : MonoBehaviour {
	
	public enum GameState {
		menu,
		game
	}
	
	private bool fingerDown = false;
	private Ray ray = new Ray();
	private RaycastHit rayHitInfo = new RaycastHit();
	private LayerMask layerMask = 1 << 20;
	private Camera cam;


	private Vector3 myCheckPos;
	
	private GameObject transitionGo;
	private Vector3 transitionGoPos;
	private float moveTresh = 150;
	private Sequence mySequence;
	Tween tween;
	
	private void Start() {
		cam = GameObject.Find("GUICamera").GetComponent<Camera>();
		transitionGo = cam.gameObject.transform.Find("transition").gameObject;
		// The rest position is 200 units below the authored local position, and the panel is then
		// parked moveTresh to the left of it.
		transitionGoPos = transitionGo.transform.localPosition + new Vector3(0,-200,0);
		transitionGo.transform.localPosition = transitionGoPos + new Vector3(-moveTresh,0,0);
	}
	
	private string nextTask = string.Empty;
	private GameObject main;
	private GameObject menuScene;
	private bool menuVisible = true;
	private GameObject receiver;
	
	public static GameState state;
	
	
	public void InitTransition (string nextCMD, GameObject receiv) {
		
		receiver = receiv;
		
		nextTask = nextCMD;
		StartTransition();
	}
	
	public void LevelLoaded () {
		Debug.Log("LEVELLOADED");
		
		ToggleScenes();
		
	}
	
	public void ShowAll () {
		if(Progress.MAIN != null)
			Progress.MAIN.SetActive(true);
		Progress.MENU.SetActive(true);
	}
	
	public void SetMenuMode ( bool	menuMode ) {
		menuVisible = menuMode;
	}
	
	/// <summary>
	/// Progress.MAIN may be null and is then left alone. The Before and After broadcasts go out on
	/// either side of the SetActive calls.
	/// </summary>
	public void ToggleScenes () {
		
		if (menuVisible ) {
			GameObject.Find("GUICamera").BroadcastMessage("ToMenuBefore");
			Progress.MENU.SetActive(true);
			if(Progress.MAIN != null)
				Progress.MAIN.SetActive(false);
			GameObject.Find("GUICamera").BroadcastMessage("ToMenuAfter");
			state = GameState.menu;
			
			GameObject.Find("MENUBUTTON").BroadcastMessage("SetSprite",1,SendMessageOptions.DontRequireReceiver);
			GameObject.Find("SHADOWSBUTTON").BroadcastMessage("SetShadows",SendMessageOptions.DontRequireReceiver);
			
		} else {
			GameObject.Find("GUICamera").BroadcastMessage("ToGameBefore");
			Progress.MENU.SetActive(false);
			if(Progress.MAIN != null)
				Progress.MAIN.SetActive(true);
			GameObject.Find("GUICamera").BroadcastMessage("ToGameAfter");
			state = GameState.game;
			GameObject.Find("MENUBUTTON").BroadcastMessage("SetSprite",0,SendMessageOptions.DontRequireReceiver);
			GameObject.Find("SHADOWSBUTTON").BroadcastMessage("SetShadows",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GameToMenu () {
		// The flag is cleared first, so ToggleMenuScene flips it to true and the transition ends
		// on the menu.
		menuVisible = false;
		ToggleMenuScene();
	}
	
	public void ContinueTransition () {
		
		// This needs a sequence from StartTransition, or mySequence is null here.
		mySequence.Kill();	
		
		receiver.BroadcastMessage(nextTask);
		transitionGo.transform.localPosition = transitionGoPos + new Vector3(moveTresh,0,0);
		if(tween != null) {
			tween.Kill();
		}
		// From() moves the panel from local x 0 to the x just set, transitionGoPos.x + moveTresh.
		tween = transitionGo.transform.DOLocalMoveX(0, .3f).From().SetEase(Ease.Unset);
		Progress.GUI.SendMessage("EveryTransition");
	}
	
	public void StartTransition () {
		
		mySequence = DOTween.Sequence();
		transitionGo.transform.localPosition = transitionGoPos + new Vector3(0,0,0);	
		// From() moves the panel from local x -moveTresh to transitionGoPos.x in 0.3 seconds, and
		// the callback runs after that.
		mySequence.Append(transitionGo.transform.DOLocalMoveX(-moveTresh,.3f).From().SetEase(Ease.Unset));
		mySequence.AppendCallback(ContinueTransition);
		
	}

	public void ToggleMenuScene() {
		
		if(GameObject.Find("CameraFade"))
			Destroy(GameObject.Find("CameraFade"));
		
		if (menuVisible) {
			menuVisible = false;
			InitTransition("ToggleScenes", gameObject);
		} else {
			menuVisible = true;
			InitTransition("ToggleScenes", gameObject);
		}
	}
}
