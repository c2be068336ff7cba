/*
 * Drives the menu flow by broadcasting string messages such as SetScene, SetGroup and SetButton
 * through Progress.GUI, or through Progress.MENU in ToMenuAfter. Awake stores both roots, and
 * Start starts the menu at the intro scene. Most steps come in pairs: the first method calls
 * InitTransition on the TransitionManager of "GUICamera" with the name of a matching "InBetween"
 * method, and that method then switches the scene or loads the level. The static mode field
 * records whether the game or the menu is active. keepMenuXVisible is set by FirstLevelLoad,
 * cleared by ResultMenuScene and read by EveryTransition.
 */
using System;
using UnityEngine;

public class MenuSceneManager : MonoBehaviour {

    public enum MODES { GAME, MENU}
    /// <summary>
    /// Static, so other scripts can read the current mode without a reference to this component.
    /// </summary>
    public static MenuSceneManager.MODES mode;
	private string menuMode;
	private TouchController touchCtrl;
	private TouchZone zone;
    private GameObject introCam;
    private GameObject playerCam;
    private GameObject menuScene;
	/// <summary>
	/// While true, EveryTransition turns the "MENUBUTTON" button back on.
	/// </summary>
	private bool keepMenuXVisible;
    /// <summary>
    /// Read by ToMenuAfter. MenuScenePlayerSelection.ActivateScene broadcasts SetMenuTarget with
    /// its own name, which updates this value.
    /// </summary>
    private string menuTarget = "MenuScenePlayerSelection"; // this is the menu to which one wants to switch

    public void SetMenuTarget(string trgt)
    {
        menuTarget = trgt;
    }

    /// <summary>
    /// Runs before any Start, so Progress.GUI and Progress.MENU are set before Start and the scene
    /// scripts broadcast through them.
    /// </summary>
    void Awake(){
        Progress.GUI=gameObject;
        Progress.MENU=transform.Find("MenuScene").gameObject;
	}
	void Start () {
        // there are no levels in the menu, ensure they are not shown
        if (Progress.MAIN) Progress.MAIN.SetActive(false);
		Progress.GUI.BroadcastMessage("SetGroup",string.Empty);
        mode = MenuSceneManager.MODES.MENU; // now we are in the menu
        // Each scene component, for example MenuScenePlayerSelection, compares this name with its
        // GameObject name and turns itself on or off.
        Progress.GUI.BroadcastMessage("SetScene", "MenuSceneIntro");    // set it to intro
	}

    public void ResultMenuScene()
    {
        // Clears every running DOTween tween before the result menu is shown.
        DG.Tweening.DOTween.Clear();
		keepMenuXVisible=false;
        Progress.GUI.SendMessage("ToggleMenuScene", SendMessageOptions.DontRequireReceiver);
    }

	public void EveryTransition()
	{
		if (keepMenuXVisible)
		{
			GameObject.Find("MENUBUTTON").BroadcastMessage("SetButton",true);
		}
	}
	
	public void ToCredits()
	{	// show black 
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().InitTransition("ToCreditsInBetween",gameObject);
	}

    public void ToCreditsInBetween()
    {
        // show credit scene inbetween
        Progress.GUI.BroadcastMessage("SetScene", "MenuSceneCredits");
    }

    public void EndIntro()
    {
        StartTransitionPlayerSelection();
    }

    /// <summary>
    /// Starts the transition player selection.
    /// </summary>
    public void StartTransitionPlayerSelection()
    {
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().InitTransition("SwitchToPlayerSelection",gameObject);
    }

    public void SwitchToPlayerSelection()
    {
        if(GameObject.Find("CameraFade"))
        {   // remove intro fade
            Destroy(GameObject.Find("CameraFade"));
        }
        // switch menuscenes
        Progress.GUI.BroadcastMessage("SetScene", "MenuScenePlayerSelection");
    }
	
	/// <summary>
	/// Sets the flag so the menu button stays visible once the level is running.
	/// </summary>
	public void FirstLevelLoad()
	{
		keepMenuXVisible=true;
		// put up black
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().InitTransition("FirstLevelLoadInBetween", GameObject.Find("GUICamera"));
	}

	public void FirstLevelLoadInBetween()
	{
		// set new player values
		Progress.STARTPLAYERS=Progress.SELECTEDPLAYERS;

        Progress.LoadMyLevel(Progress.SELECTEDLEVEL);
		

        keepMenuXVisible = true;
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().SetMenuMode(false);
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().ToggleScenes();
	}
	
	public void ReloadAfterPlayerSelection()
	{
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().InitTransition("MenuReloadInBetween", gameObject);
	}
	
	/// <summary>
	/// Hides the buttons and returns the TransitionManager to full visibility in game mode before
	/// DoReload is sent.
	/// </summary>
	public void MenuReloadInBetween()
	{
        Progress.GUI.BroadcastMessage("SetButton", false);
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().ShowAll();
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().SetMenuMode(false);
        // reload level after transition
        Progress.GUI.SendMessage("DoReload");
	}
	

    /// <summary>
    /// Shows whichever menu scene was last stored in menuTarget, which is player selection unless
    /// SetMenuTarget changed it.
    /// </summary>
    public void ToMenuAfter()
    {
        Progress.MENU.BroadcastMessage("SetScene", menuTarget);
        Progress.MENU.BroadcastMessage("ChangeAvatar");
    }

    public void ToMenuBefore()
    {
        // Switches the mode before the transition runs and sends CountDownPause to pause any
        // countdown.
        mode = MODES.MENU;    // before the transition
        Progress.GUI.BroadcastMessage("CountDownPause", SendMessageOptions.DontRequireReceiver);
    }

    public void ToGameAfter()
    {
        // Switches the mode after the transition finishes, then shows the game button group and
        // sends CountDownContinue.
        mode = MODES.GAME;
		Progress.GUI.BroadcastMessage("SetGroup","game");
        if (Progress.GUI != null) Progress.GUI.BroadcastMessage("CountDownContinue",SendMessageOptions.DontRequireReceiver);
    }

    public void ToGameBefore()
    {
        Progress.GUI.BroadcastMessage("SetButton", false);
    }

    public void ToLevelSelection()
    {
        GameObject.Find("GUICamera").GetComponent<TransitionManager>().InitTransition("LevelSelectionInBetween", gameObject);
    }

    public void LevelSelectionInBetween()
    {
        Progress.GUI.BroadcastMessage("SetButton", false);
        Progress.GUI.BroadcastMessage("SetScene", "MenuSceneLevelSelection");
    }


}
