using UnityEngine;

/// <summary>
/// A group of GUI elements: SetGroup shows their renderers when it names this group and hides
/// them otherwise.
/// </summary>
public class GuiGroup : MonoBehaviour
{
	public string group;

	void SetGroup(string groupName)
	{
		BroadcastMessage("SetRenderers", groupName == group);
	}
}
