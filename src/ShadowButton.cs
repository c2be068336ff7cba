/*
 * Turns hard shadows on the DirectionalLight on or off when a raycast from the GUICamera hits a
 * layer-20 collider whose name contains TOGGLE, keeping Progress.shadowsEnabled in step. Each
 * touch is tested on touch devices. fingerDown lets a held touch toggle only once until all
 * fingers are lifted. Mouse clicks are checked as well.
 */
using UnityEngine;
using DG.Tweening;

public class ShadowButton: MonoBehaviour
{
	public float transition=0.8f;
	public float distance=-3f;
	public Ease ease;
	public float delay;
	Light light;
	bool shadowVisible=true;
	Ray ray;
	RaycastHit rayHitInfo;
	Camera cam;
	/// <summary>
	/// Bit mask selecting only layer 20 for both raycasts.
	/// </summary>
	LayerMask layerMask=1<<20;
	Vector3 myCheckPos;
	bool fingerDown;
	// Use this for initialization
	void Start()
	{
			light=GameObject.Find("DirectionalLight").light;
			cam=GameObject.Find("GUICamera").GetComponent<Camera>();
	}
	void ToggleShadow()
	{
		if(Progress.shadowsEnabled)
		{
			Progress.shadowsEnabled=false;
			light.shadows=LightShadows.None;
		}
		else
		{
			Progress.shadowsEnabled=true;
			light.shadows=LightShadows.Hard;
		}
	}
	void Update()
	{	
		GetInput();
	}
	void GetInput()
	{
		if(PlayerHandler.TOUCHDEVICE)
		{
			for (int i = 0; i <= Input.touchCount - 1;i++)
			{
				ray=cam.ScreenPointToRay(Input.GetTouch(i).position);
				rayHitInfo=new RaycastHit();
				if(Physics.Raycast(ray,out rayHitInfo,3000f,layerMask))
				{
					if(rayHitInfo.collider.gameObject.name.Contains("TOGGLE"))
					{
						if(!fingerDown)
						{
							fingerDown=true;
							ToggleShadow();	
						}
						else fingerDown=true;
						return;
						
					}
				}
				
			}
			// Re-arms the toggle only when no finger remains, so lifting one of two fingers does
			// not allow a second toggle.
			if(Input.touchCount==0)fingerDown=false;
				
			
		}
		if(Input.GetMouseButtonDown(0))
		{
			
			ray=cam.ScreenPointToRay(Input.mousePosition);
			rayHitInfo=new RaycastHit();
			if(Physics.Raycast(ray,out rayHitInfo,3000f,layerMask))
			{
			
				if(rayHitInfo.collider.gameObject.name.Contains("TOGGLE"))
				{
					ToggleShadow();
				}
				// Any layer-20 hit ends the method, whether or not it is the toggle.
				return;
					
			}
		}
	}
   
}
