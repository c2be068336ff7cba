/*
 * Pins the object to a fixed screen fraction through the GUICamera, and repeats this every tenth
 * FixedUpdate while enabled.
 */
using UnityEngine;

public class ButtonPositioning : MonoBehaviour 
{
	LayerMask layerMask = 1<<15;
	Ray ray;
	RaycastHit rayHitInfo;
	Camera cam;
	public Vector2 offset = new Vector2(.95f,.96f);
	Vector3 myCheckPos;
	float screenRatioFactor;
	bool doPositioning = true;
	int counter  = 0 ;
	
	private void Awake () 
	{
		cam = GameObject.Find("GUICamera").GetComponent<Camera>();
	}
	
	public void SetPositioning(bool how)
	{
		// The counter restarts, so the next step (count 1) repositions at once.
		counter = 0;
		doPositioning = how;
	}

	public void DoPositioning()
	{
		screenRatioFactor = 1f; 
		// On a 1920x1080 screen the default offset gives (1824, 1036.8). localPosition.z serves as
		// the depth in front of the camera.
		myCheckPos = new Vector3(Screen.width * screenRatioFactor * offset.x, Screen.height* offset.y, transform.localPosition.z);
		transform.position = cam.ScreenToWorldPoint(myCheckPos);

	}

	private void FixedUpdate () 
	{
		if(!doPositioning)
			return;
		counter++;
		if(counter%10 == 1)
		{
			DoPositioning();
		}
	}
}
