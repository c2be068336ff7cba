/*
 * Spins the object about z by speed degrees per second and resets x and y rotation to zero.
 */
using UnityEngine;

public class Turn : MonoBehaviour 
{
	public float speed=0.2f;
	Vector3 rot=new Vector3();
	// Use this for initialization
	void Start () 
	{	
	
	}
	void Update()
	{
		rot.z+=speed*Time.deltaTime;
		transform.eulerAngles=rot;
	}
}
