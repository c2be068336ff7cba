/*
 * Runs the player selection screen. It listens for SetScene and shows its own camera only when the
 * requested name matches its GameObject name. On activation it broadcasts, in order, the setup
 * messages for the icons, the player count and the camera, then makes itself the menu target for
 * MenuSceneManager.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class MenuScenePlayerSelection : MonoBehaviour
{
    private GameObject myCam;

    void Start()
    {
        myCam = GameObject.Find("PlayerSelectCam");
    }

    public void SetPlayers(string args)
    {
        // int.Parse throws FormatException when the text is not a whole number, so the message
        // argument must be numeric, such as "2".
        int num = int.Parse(args);

        Progress.SELECTEDPLAYERS = num;
        // Lets the child icons refresh after the shared player count has changed.
        BroadcastMessage("SetCurrentPlayers");
    }

    void ActivateScene()
    {
        myCam.GetComponent<Camera>().enabled = true;
        Progress.GUI.BroadcastMessage("SetGroup", "playerSelection");
        BroadcastMessage("InitPlayerIcons");
        BroadcastMessage("SetCurrentPlayers");
        BroadcastMessage("InitPlayerSelectionCamera");
        // Gives the GUI the name of this scene's camera so it can switch to it.
        Progress.GUI.BroadcastMessage("SetNewCamera",myCam.name);
        Progress.GUI.BroadcastMessage("SetMenuTarget", "MenuScenePlayerSelection");
    }

    void DeactivateScene()
    {
        myCam.GetComponent<Camera>().enabled = false;
    }

    public void SetScene(string whichScene)
    {
        if (name == whichScene) ActivateScene();
        else DeactivateScene();
    }
}
