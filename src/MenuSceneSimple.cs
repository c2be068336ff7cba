using UnityEngine;

/// <summary>
/// A menu scene with no setup of its own (intro, credits, level selection): activates its camera
/// and GUI group when SetScene names this object, and disables the camera for any other name.
/// </summary>
public class MenuSceneSimple : MonoBehaviour
{
    public Camera myCam;
    public string group;

    void ActivateScene()
    {
        myCam.enabled = true;
        Progress.GUI.BroadcastMessage("SetGroup", group);
        myCam.SendMessage("InitCreditsCamera", SendMessageOptions.DontRequireReceiver);
        Progress.GUI.BroadcastMessage("SetNewCamera", myCam.name);
        Progress.GUI.BroadcastMessage("SetMenuTarget", name);
    }

    void DeactivateScene()
    {
        myCam.enabled = false;
    }

    public void SetScene(string whichScene)
    {
        if (name == whichScene) ActivateScene();
        else DeactivateScene();
    }
}
