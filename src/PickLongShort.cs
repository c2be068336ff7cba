/*
 * At Start activates the "LONG" child from wave 20 while longCars holds, else "SHORT"; both
 * slow-mode methods clear longCars and rerun Start to switch to SHORT.
 */
using UnityEngine;

public class PickLongShort : MonoBehaviour {

	bool longCars = true;
	
	// Use this for initialization
	void Start () {
	
		if(Control.wave < 20 || !longCars){
		

		transform.FindChild("SHORT").gameObject.SetActive(true);
		transform.FindChild("LONG").gameObject.SetActive(false);
		
		} else {
			
			// Calls any SetText(string) method on SLOWWAVE or its children, which matches
			// AnnounceUnlock.SetText, with an empty string.
			GameObject.Find("SLOWWAVE").BroadcastMessage("SetText",string.Empty);
		transform.FindChild("SHORT").gameObject.SetActive(false);
		transform.FindChild("LONG").gameObject.SetActive(true);
		}
	}

	public void SetSlowMode()
	{
		longCars = false;
		Start();
	}

	public void SetMixedSlowMode()
	{
		longCars = false;
		Start();
	}
}
