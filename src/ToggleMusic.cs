/*
 * Plays or pauses the AudioSource on the !SOUND object and remembers the choice as 1 or 0 under
 * the MUSIC key. Start restores the stored state; with no key, musicPlaying is still false, so
 * music starts paused. SetMusic also sets the MUSICBUTTON sprite, 0 for on and 1 for off.
 */
using UnityEngine;

public class ToggleMusic : MonoBehaviour
{

	AudioSource source;
	bool musicPlaying;
    // Use this for initialization
    void Start()
    {
    	
    	source=GameObject.Find("!SOUND").GetComponent<AudioSource>();
    	if(PlayerPrefs.HasKey("MUSIC"))
    	{
    		if(PlayerPrefs.GetInt("MUSIC")==1)musicPlaying=true;
    		else musicPlaying=false;
    		SetMusic(musicPlaying);
    	}
    	else 
    	{
    		SetMusicPrefs();
    		SetMusic(musicPlaying);
    	}
    }
	public void ToggleMusicPlaying()
	{
		if(musicPlaying)SetMusic(false);
		else SetMusic(true);
	}
	void SetMusic(bool how)
	{
		musicPlaying=how;
		if(musicPlaying)
		{
			GameObject.Find("MUSICBUTTON").BroadcastMessage("SetSprite",0,SendMessageOptions.DontRequireReceiver);
			source.Play();
		}
		else
		{
			GameObject.Find("MUSICBUTTON").BroadcastMessage("SetSprite",1,SendMessageOptions.DontRequireReceiver);
			source.Pause();
		}
		SetMusicPrefs();
	}
	void SetMusicPrefs()
	{
		if(musicPlaying)PlayerPrefs.SetInt("MUSIC",1);
		else PlayerPrefs.SetInt("MUSIC",0);
		
	}
}
