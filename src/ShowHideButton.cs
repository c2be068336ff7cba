using UnityEngine;

/// <summary>
/// SetButton shows or hides the renderers of this button.
/// </summary>
public class ShowHideButton : MonoBehaviour
{
	void SetButton(bool on)
	{
		BroadcastMessage("SetRenderers", on);
	}
}
