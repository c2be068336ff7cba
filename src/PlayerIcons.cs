using UnityEngine;

/// <summary>
/// The player selection's icons, its children: as many show as SELECTEDPLAYERS.
/// </summary>
public class PlayerIcons : MonoBehaviour
{
	void InitPlayerIcons()
	{
		SetCurrentPlayers();
	}

	void SetCurrentPlayers()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i < Progress.SELECTEDPLAYERS);
		}
	}
}
