/*
 * Fades the camera in from fadeColor over fadeTime seconds on Awake when enabled; Fade can also be
 * called again later.
 */
using UnityEngine;

public class CameraFadeOnStart : MonoBehaviour 
{		
	public bool fadeInWhenSceneStarts = true;
	public Color fadeColor = Color.black;
	public float fadeTime = 5f;
	
	private void Awake ()
	{
		
		if (this.fadeInWhenSceneStarts)
		{
			Fade();
		}
	}
	
	public void Fade ()
	{
		CameraFade.StartAlphaFade (this.fadeColor, true, this.fadeTime);	// fade in
	}
}
