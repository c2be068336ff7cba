using UnityEngine;

/// <summary>
/// While enabled, switches its object's MeshRenderer on and off every interval seconds.
/// </summary>
public class Flickr : MonoBehaviour {

	public float interval = 0.5f;
	MeshRenderer meshRenderer;
	float counter;

	void Awake () {
		meshRenderer = GetComponent<MeshRenderer>();
	}

	void Update () {
		counter += Time.deltaTime;
		if (counter >= interval)
		{
			counter = 0;
			meshRenderer.enabled = !meshRenderer.enabled;
		}
	}
}
