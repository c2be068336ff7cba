/*
 * Passes pitch and mute values on to the AudioSource on the same object, and does nothing if there
 * is no AudioSource.
 */
using UnityEngine;

public class Pitcher : MonoBehaviour
{
	
	private AudioSource src;
	
	void Awake()
	{
		src = GetComponent<AudioSource>();
	}
	
	public void SetPitch(float val)
	{
		if (src != null)
		{
			src.pitch = val;
		}
	}

    public void SetMusic(bool md)
    {
		Debug.Log("SetMusic "+md);
        if (src != null)
        {
            // A value of true mutes the source.
            src.mute = md;
        }
    }
}
