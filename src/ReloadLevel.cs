using UnityEngine;

/// <summary>
/// Sits on GUICamera and reloads the current level when the menu sends DoReload.
/// </summary>
public class ReloadLevel : MonoBehaviour {

	public void DoReload () {
		Progress.Instance.Reload();
	}
}
