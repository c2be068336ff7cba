/*
 * Replaces the text of the TextMesh on this object with the given string.
 */
using UnityEngine;

public class SetText : MonoBehaviour
{

	public void SetMyText(string myText)
	{
		gameObject.GetComponent<TextMesh>().text=myText;
	}
}
