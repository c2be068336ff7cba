/*
 * Alternates the SpriteRenderer color between colorA and colorB on each FixedUpdate while
 * doBlinking is set. ResetColors stops this and restores the color read in Start.
 */
using UnityEngine;

public class _h_RendererBlink : MonoBehaviour {

	public Color colorA = new Color(0f,1f,0f,1f);
	public Color colorB = new Color(1f,0f,0f,1f);
	public bool doBlinking = false;
	
	private Renderer rend;
	private SpriteRenderer spriteRend;
	
	private Color origColor;
	private bool blink = false;
	
	void  Start  () {
		spriteRend = gameObject.GetComponent<SpriteRenderer>();
		origColor = spriteRend.color;
	}
	
	public void ResetColors() {
		doBlinking = false;
		spriteRend.color = origColor;
	}
	
	public void StartBlinking() {
		doBlinking = true;
	}
	
	void  FixedUpdate () {
		if(!doBlinking) return;
		
		// The first step shows colorB, since blink starts false, and ResetColors does not reset
		// it.
		if(blink){
			blink = false;
			spriteRend.color = colorA;
		}else{
			blink = true;
			spriteRend.color = colorB;
		}
	}
}
