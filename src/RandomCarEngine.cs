/*
 * Gives each car a random engine sound. Awake stops any clip that plays on awake, and Start
 * assigns a random clip from MaterialProvider's engineSounds and plays it.
 */
using UnityEngine;

public class RandomCarEngine : MonoBehaviour
{
	void Awake () 
	{
		gameObject.audio.Stop();
	}
	
	void Start () 
	{
		gameObject.audio.clip=MaterialProvider.Instance.engineSounds[Random.Range(0,MaterialProvider.Instance.engineSounds.Length)];
		gameObject.audio.Play();
	}
}
