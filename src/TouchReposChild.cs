/*
 * Moves this object's button sideways to its player slot, which is read from the last character of
 * the object's name.
 */
using UnityEngine;

public class TouchReposChild : MonoBehaviour {

	private int myPlayerNum;
	
	private void Awake () {
		// The name must end in a digit, or int.Parse throws.
		myPlayerNum = int.Parse(gameObject.name[gameObject.name.Length-1].ToString());
	}
	
	public void DoReposition() {
		float oneMulti = 1.0f / (Control.PLAYERS + 0.000001f);
		
		// With 2 players, oneMulti is about 0.5, so player 1 gets x = -0.25 + 0.5 = 0.25.
		gameObject.GetComponent<ButtonPositioning>().offset = new Vector2(-oneMulti/2 + oneMulti*myPlayerNum, 0.05f);
		gameObject.GetComponent<ButtonPositioning>().DoPositioning();
	}
}
