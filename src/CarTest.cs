/*
 * Moves a spawned vehicle and its LANE parts along x. InitCall makes the root set itself up, send
 * KidsCall to each child named LANE, join Spawner.CARSROOT, take the next Spawner.VEHIC_ID and
 * record Control.wave. Depending on keepParented, each part either strips its rigidbody and script
 * to ride on the root, or becomes its own Enemy vehicle. Update then drives x velocity and
 * destroys the vehicle once it falls or runs far ahead. It broadcasts EndWave to MAIN when it
 * registered a wave.
 */
using UnityEngine;


public class CarTest : MonoBehaviour 
{
	private Transform mainTrans;
	private Vector3 speed = new Vector3(20,0,0);
	[HideInInspector]
	public bool slowMode = false;
	int myVehicID = -1;
	int mywave;
	private bool initialised;
	public bool tumbling;
	public bool doNotRegister;
	public bool keepParented;
	public bool speedMixPossible;
	bool rootNode;
	
	/// <summary>
	/// Splits cars by id parity. Seed 1 slows even ids, seed 2 slows odd ids, and any other seed
	/// clears slowMode; for example, seed 1 slows ids 2 and 4 but not 3. An unassigned id of -1
	/// gives -1 % 2 == -1, so it takes the odd branch.
	/// </summary>
	public void SetMixedSlowMode(int seed)
	{
		if(rootNode) return;

		if(myVehicID%2 == 0)
		{
			if(seed == 1)
			{
				slowMode = true;
			}
			else
			{
				slowMode = false;
			}
		}
		else
		{
			if(seed == 2)
			{
				slowMode = true;
			}
			else
			{
				slowMode = false;
			}
		}
	}
	
	public void SetSlowMode()
	{
		slowMode = true;
	}
	
	private void MakeTumblers()
	{	
		Transform[] trans = GetComponentsInChildren<Transform>();
		foreach(Transform t in trans)
		{
			if(t.GetComponent<BoxCollider>()!=null)
			   t.GetComponent<BoxCollider>().material = MaterialProvider.Instance.rubberMaterial;
				
			if(t.GetComponent<Rigidbody>()!=null)
			{
				t.GetComponent<Rigidbody>().angularDrag = 0.001f;
			}
		}
	}

	public void InitCall()
	{
		if(rootNode) return;
		// Once this is set, KidsCall and SetMixedSlowMode leave this object alone, and repeated
		// InitCalls return early.
		rootNode = true;
		ParentStart();
	}
	
	public void KidsCall(bool kParented)
	{
		keepParented = false;
		if(kParented) keepParented = true;
		if(rootNode) return;
		KidsStart();
	}
	
	private void ParentStart()
	{
		mainTrans = GameObject.Find("MAIN").transform;
				
		if(keepParented)
		{
			if(tumbling)
			{
				MakeTumblers();
			}
			if(!doNotRegister)
			{
				mainTrans.gameObject.BroadcastMessage("RegisterWave");
			}
		}
		else
		{
		
			if(tumbling)
			{
				MakeTumblers();
			}
			
			if(gameObject.rigidbody!=null)
			{	
				gameObject.rigidbody.useGravity = false;
				gameObject.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			}
			gameObject.layer = 16;
			doNotRegister = true;
		}
		
		GameObject child;
    	// Counting down keeps the indices valid when a part's KidsStart reparents it away during
    	// the synchronous SendMessage.
    	for (int i= transform.childCount-1;i >= 0;i--)
		{
				
			child = transform.GetChild(i).gameObject;
			if(child.name.Contains("LANE"))
			{		
				child.SendMessage("KidsCall",keepParented,SendMessageOptions.DontRequireReceiver );
			}
		
		}
			
			
			
			
		if(Spawner.CARSROOT!=null)
		{
			transform.parent = Spawner.CARSROOT.transform;
		}

		Spawner.VEHIC_ID ++;
		myVehicID = Spawner.VEHIC_ID;
			
		initialised = true;
				
		mywave = Control.wave;
		
	}
	
	
	private void KidsStart()
	{
		if(keepParented)
		{
			if(gameObject.rigidbody != null)
			{
				Destroy(gameObject.rigidbody);
			}
			Destroy(this);
		}
		else
		{
			gameObject.tag = "Enemy";
			
		
			if(tumbling)
			{
				MakeTumblers();
			}
			
			Spawner.VEHIC_ID ++;
			myVehicID = Spawner.VEHIC_ID;
			
		
			if(gameObject.rigidbody!=null)
			{
				gameObject.rigidbody.mass = 100;
				gameObject.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			}
				
			if(Spawner.CARSROOT!=null)
			{
				transform.parent = Spawner.CARSROOT.transform;
			}
			else
			{
				transform.parent = null;
			}
			initialised = true;
			
			mainTrans = GameObject.Find("MAIN").transform;
			mywave = Control.wave;
			if(!doNotRegister)		//for suspension root
			{
				mainTrans.gameObject.BroadcastMessage("RegisterWave");
			}
		}
	}
	
	private void Update()
	{
		if(!initialised) return;
		
		if(slowMode)
		{
			speed = Spawner.SPEED;
		}
		else
		{
			speed = Control.WAVESPEED; 
		}

		// Only x is driven; y and z keep the physics velocity.
		rigidbody.velocity = new Vector3(speed.x,transform.rigidbody.velocity.y,transform.rigidbody.velocity.z);

		if(transform.position.y < -2 || transform.position.x > mainTrans.position.x+60)
		{
			if(!doNotRegister)
			{	
				mainTrans.gameObject.BroadcastMessage("EndWave",mywave);
			}
			Destroy(gameObject);
		}
	}
	
}
