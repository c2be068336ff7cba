using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof (MeshCollider))]
public class SpawnBlock : MonoBehaviour
{
	private Vector3 screenPoint;
	private Vector3 offset;
	private Rigidbody rb;
	public GameObject block;
	Camera cam;
	bool mouseIsUp=true;
	// Use this for initialization
	void Start ()
	{
		cam=Camera.mainCamera;
	}
	
	void Update ()
	{
		
		if(Input.GetButton("Fire1"))
		{ //execute if the In-Game button for movement control is pressed
			// Latched so one press spawns at most one block; releasing the button re-arms it.
			if(mouseIsUp)
			{//execute only once after the mouse/pointer is activated 
				mouseIsUp=false;
				//create a raycast starting from a point being the camera and facing to the direction where the mouse is or it last was   
				//the direction of the ray is calculated by the position of the mouse and depth 
				Ray ray=cam.ScreenPointToRay(Input.mousePosition);
				//create a raycasthit instance to get some information if the ray hits a collider
				RaycastHit rayHitInfo=new RaycastHit();
				//use the physics' translated "raycast"-method to check for a collision
				//if NO cast "hitting" our map is found
				if(!Physics.Raycast(ray,out rayHitInfo))
				{
					// The ray hit nothing, so the block is placed on the world plane at z=0: the
					// depth passed is the camera's distance to that plane.
					Vector3 mousePosition = Input.mousePosition;
					mousePosition.z = -cam.transform.position.z;
					mousePosition = cam.ScreenToWorldPoint(mousePosition);
					
					GameObject go=Instantiate(block) as GameObject;
					go.transform.position=mousePosition;
					Debug.Log("HIT DOWN");
				}
			}
		} else mouseIsUp=true;
	}
}
