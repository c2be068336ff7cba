using UnityEngine;

/// <summary>
/// Sits on GUICamera: DoReload restarts the current level with the players just selected.
/// </summary>
public class ReloadLevel : MonoBehaviour {

	public void DoReload () {
		Progress.STARTPLAYERS = Progress.SELECTEDPLAYERS;
		Progress.Instance.Reload();
	}
}
