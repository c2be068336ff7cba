/*
 * Steers the camera through two lagged proxies: camPosition chases playerTransform plus
 * camPosOffset, and camTarget chases targetTransform plus cameraTargetOffset. Each Update places
 * the camera at the first proxy and aims it at the second. With rectTracking, the span from the
 * assigned FindMiddle sets camDist, clamped to minOrtho..maxOrtho for an orthographic camera or to
 * minDist..maxDist as a perspective distance written into camPosOffset.z. changeTarget and
 * changeCampos swap either followed object by name.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	public float fov;
	Camera cam;
	Transform cameraPositionProxyTransform;
	Transform cameraTargetProxyTransform;
	
	Transform playerTransform;
	Transform targetTransform;
	Transform camTrans;

	public float followSpeedCamera = 0.1f;			//adjust camera movment: general lag
	public float followSpeedTarget = 0.1f;
	
	Vector3 camPosOffsetStore;
	Vector3 cameraTargetOffsetStore;
	public Vector3 camPosOffset = new Vector3();			//where to set the main camera
	public Vector3 cameraTargetOffset = new Vector3();		//ist used to move the steering target of the camera
	Vector3 camDiff = new Vector3();
	Vector3 targetDiff = new Vector3();
	
	public float camDist;						//the current distance

	public float minOrtho = 20f;
	public float maxOrtho = 60f;
	public float minDist = 20;					//minimal distance
	public float maxDist = 60;					//maximal distance
	public float rectPadding = 1.5f;
	public float camDistFactor = 0.5f;
	
	public FindMiddle middle;	//ptr to middle script
	
	bool DistModeSmooth = true;
	float distMoveSpeed = 0.1f;
	public float distSpeed = 0.05f;
	
	public bool rectTracking = true; 	//track the middle rect
	
	float startFov;	
	public float orthoSize = 10.5f;
	
	public Vector3 camA;
	public Vector3 camB;
	public float aspectRatio;
	float distSmoothTarget;
	public float leftEndOfCamera;
	float speedStoreCam;
	float speedStoreTarget;
	
	private void Awake () 			//find the targets and initialise our camera
	{
		camTrans = transform;
		// Both followed objects start as camMiddle; changeCampos and changeTarget can replace
		// them.
		playerTransform = GameObject.Find("camMiddle").transform;
		targetTransform = GameObject.Find("camMiddle").transform;
		cameraPositionProxyTransform = GameObject.Find("camPosition").transform;
		cameraTargetProxyTransform = GameObject.Find("camTarget").transform;

		
		cam = GetComponent<Camera>();
		fov = cam.fieldOfView;
		startFov = cam.fov;
	
		camPosOffsetStore = camPosOffset; 
		cameraTargetOffsetStore = cameraTargetOffset;
	}
	
	float xOrtho;
	float YOrtho;
	float frustumHeight;

	/// <summary>
	/// Snaps the proxy without lag, and Update keeps easing from there.
	/// </summary>
	public void SetCamPosHard()
	{
		cameraPositionProxyTransform.position = playerTransform.position + camPosOffset;
	}

	public void SetTargetPosHard()
	{
		cameraTargetProxyTransform.position = targetTransform.position + cameraTargetOffset;
	}
	
	public void SetPlayers(int players)
	{
		if(players<2)
		{
			minOrtho = 9f;
		}
		else
		{
			minOrtho = 12f;
		}
	}
    
    public void Update ()
    {

        if (rectTracking)
        {	
            
            // Calculate orthographic size
            xOrtho = Mathf.Abs(middle.distanceVector.x)/2/cam.aspect;
            YOrtho = Mathf.Abs(middle.distanceVector.y)/2;	
            
			if(cam.isOrthoGraphic)
			{
				if (xOrtho > YOrtho)
				{
					camDist = xOrtho * rectPadding;	
				}
				else
				{
					camDist = YOrtho * rectPadding;	
				}
				if(camDist<minOrtho)	camDist = minOrtho;
				if(camDist>maxOrtho)
					camDist = maxOrtho;
			}
			else
			{
				
				
				xOrtho = Mathf.Abs(middle.distanceVector.x)/cam.aspect;
				YOrtho = Mathf.Abs(middle.distanceVector.y);	
				
				if (xOrtho > YOrtho)
				{
					frustumHeight = xOrtho * rectPadding;	
				}
				else
				{
					frustumHeight = YOrtho * rectPadding;	
				}
				
				// This is the distance at which a frustum of that height fits the vertical field
				// of view: height 30 at 60 degrees gives 15 / tan 30 ≈ 26.
				camDist = (frustumHeight * 0.5f) / Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
				if(camDist<minDist)	camDist = minDist;
				if(camDist>maxDist)
					camDist = maxDist;
				camPosOffset.z = -camDist;
   			}
        }

        if(DistModeSmooth)
        {
			// Closes distSpeed of the gap per 50 Hz frame, 5% by default, and scales by deltaTime
			// so this holds at other frame rates. It also runs in perspective mode, where only
			// orthographicSize changes.
			distSmoothTarget = (camDist - cam.orthographicSize) * distSpeed* (Time.deltaTime* 50);
			cam.orthographicSize += distSmoothTarget;
        }
        else
        {
        	cam.orthographicSize = camDist;
        }
        
        camDiff =  playerTransform.position + camPosOffset - cameraPositionProxyTransform.position; 
       	// Uses the same frame-rate-scaled lag: followSpeedCamera 0.1 closes 10% of the gap per 50
       	// Hz frame.
       	cameraPositionProxyTransform.position += camDiff * (followSpeedCamera* Time.deltaTime * 50); 
       	
       	targetDiff =  targetTransform.position + cameraTargetOffset -cameraTargetProxyTransform.position ;
		cameraTargetProxyTransform.position += targetDiff * (followSpeedTarget* Time.deltaTime * 50);
        
        camTrans.position = cameraPositionProxyTransform.position;  
        camTrans.LookAt(   cameraTargetProxyTransform.position);
    }
    
    public void changeTarget(string targetName)
    {
    	targetTransform = GameObject.Find(targetName).transform;
    }
        public void changeCampos(string targetName)
    {
    	playerTransform = GameObject.Find(targetName).transform;
    }
}
