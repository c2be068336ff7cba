/*
 * Hides its own GameObject in Awake, unless execute is cleared beforehand.
 */
using UnityEngine;

public class DeactivateOnStart : MonoBehaviour {

	public bool execute = true;

	void Awake () {

		if (execute)
		{
			gameObject.SetActive(false);
		}
	}
}
