using UnityEngine;

/// <summary>
/// The camera that this element is placed for; SetNewCamera names a new one.
/// </summary>
public class AnchorCamera : MonoBehaviour
{
	public Camera cam;

	void SetNewCamera(string camName)
	{
		cam = GameObject.Find(camName).GetComponent<Camera>();
	}
}
