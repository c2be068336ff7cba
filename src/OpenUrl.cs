using UnityEngine;

public class OpenUrl : MonoBehaviour 
{
	public string myUrl;

	public void SetUrl()
	{
		// Escapes backslashes and single quotes so the URL cannot end the quoted JavaScript
		// string. A null URL becomes empty.
		string safeUrl = (myUrl ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
		string myCode = "window.open('http://"+safeUrl+"','credits')";
		Debug.Log(myCode);
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
			Application.ExternalEval(myCode);
		else
			Application.OpenURL("http://"+myUrl);
	}
}
