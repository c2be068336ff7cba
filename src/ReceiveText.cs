/*
 * Shows text on the TextMesh on the same object. Awake starts it empty, SetText replaces the text
 * and HideText clears it.
 */
using UnityEngine;

public class ReceiveText : MonoBehaviour
{
	TextMesh tm;

	void Awake()
	{
		tm=GetComponent<TextMesh>();
		SetText(string.Empty);
	}
	
	public void SetText(string txt)
	{
		tm.text=txt;
	}

	public void HideText()
	{
		tm.text=string.Empty;
	}
}
