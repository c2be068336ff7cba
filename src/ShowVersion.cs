/*
 * Labels this object's TextMesh as an alpha version, adding Version.VERSION only when an object
 * named VERSION exists.
 */
using UnityEngine;

public class ShowVersion : MonoBehaviour {

	private float version;
	void Start () {
		if(GameObject.Find("VERSION") != null){
			version = Version.VERSION;
			gameObject.GetComponent<TextMesh>().text = "ALPHA VERSION "+version;
		}else{
			gameObject.GetComponent<TextMesh>().text = "ALPHA VERSION";
		}
	}
	

}
