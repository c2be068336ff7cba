/*
 * Hides this object's renderer on Awake, preferring a SpriteRenderer over a MeshRenderer, and
 * removes this component when neither exists; SetRenderers later switches whichever one was found.
 */
using UnityEngine;

public class SetSpriteRenderers : MonoBehaviour
{
	SpriteRenderer rend;
	MeshRenderer meshRend;
	bool useSprRend=true;
	// Use this for initialization
	void Awake () 
	{	
		if(gameObject.GetComponent<SpriteRenderer>())
		{
			rend=gameObject.GetComponent<SpriteRenderer>();
			rend.enabled=false;
		}
		else if(gameObject.GetComponent<MeshRenderer>())
		{
			useSprRend=false;
			meshRend=gameObject.GetComponent<MeshRenderer>();
			meshRend.enabled=false;
		}
		else {Debug.Log("NO RENDERERS HERE "+gameObject.name);Destroy (this);}
	}
	void SetRenderers(bool how)
	{
		if(useSprRend)rend.enabled=how;
		else meshRend.enabled=how;
	}
}
