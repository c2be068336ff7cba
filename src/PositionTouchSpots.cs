/*
 * A component whose Start and RepositionSpots methods have empty bodies.
 */
using UnityEngine;
public class PositionTouchSpots : MonoBehaviour {
	
	
	void Start () 
	{	
	}	
	
	void RepositionSpots()
	{

	}
}
