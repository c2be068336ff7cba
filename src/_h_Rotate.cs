/*
 * Turns this object by speed degrees per second on each Euler axis.
 */
using UnityEngine;

public class _h_Rotate : MonoBehaviour {
	Transform trans;
	public Vector3 speed = new Vector3(0f,1000f,0f);
	
	void Start () {
		trans = transform;
	}
	
	void Update () {
		trans.eulerAngles = trans.eulerAngles + speed * Time.deltaTime;
	}
}
