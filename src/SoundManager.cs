/*
 * Plays sound effects through a pool of AudioSources, one per asset loaded from Resources/Audio,
 * plus one separate music source. Effect calls take the first idle source in index order and
 * return its index, which callers can pass to SetVolume or StopChannel. SoundEvent maps game event
 * names to clip names before playing them. Per-channel arrays hold volume and fade values for each
 * effect channel and, at one extra last index, the music channel. Awake builds all of this and
 * must run before any other method.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoundManager : MonoBehaviour{
		
	/// <summary>
	/// Set in Awake to the first SoundManager found in the scene and returned unchanged by
	/// Instance.
	/// </summary>
	private static SoundManager _instance;
	/// <summary>
	/// Clip lookup by asset name; when two assets share a name, the first one loaded is kept.
	/// </summary>
	private Dictionary<string, AudioClip> _clips;
	
	private AudioClip _meltClip;
	private AudioClip _moveClip;
	
	public enum MusicStates{Playing, BlendingOut, Stopped}
	public MusicStates musicState = MusicStates.Stopped;
	
	private float sfxVolume = 1.0f;
	private float musicVolume = 0.7f;
	private float musicBlendOutTime = 1.3f;
	
	AudioSource[] sources;
	bool[] 	pausedSources;
	AudioSource musicSource;
	/// <summary>
	/// Index of the music channel in the volume arrays, equal to the number of effect sources, so
	/// it sits one past the last effect slot.
	/// </summary>
	int musicSourceChan;
	float[] 	oldVolume;
	float[] 	newVolume;
	float[]	    transitionStart;
	float[]  	transitionTime;
		
	private Object[] 	allClips;
	
	private Transform cam;
	
	/// <summary>
	/// Setting it resets every effect channel's volume to 0 or 1; the play methods also read the
	/// backing field so they start at zero while muted.
	/// </summary>
	public bool Mute{
		get{ return _mute;}
		set{
			_mute = value;
			if (_mute)
				SetSFXVolume (0.0f);
			else
				SetSFXVolume (1.0f);
		}
	}
	
	private bool _mute;
	
	private static Dictionary <string, int > au;
	
	public static SoundManager Instance {
		get{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = FindObjectOfType( typeof( SoundManager ) ) as SoundManager;
		_mute = false;
		
		_clips = new Dictionary<string, AudioClip>();
		// Loads every asset under a Resources folder named Audio; the pool size below follows this
		// count, duplicate names included.
		allClips = Resources.LoadAll ( "Audio");

		for (int i = 0; i < allClips.Length; i ++){
			if (!_clips.ContainsKey (allClips[i].name ))
			  _clips.Add(allClips[i].name, allClips[i] as AudioClip );
		}
		_moveClip = GetClip ("sfx_playermove1");
		_meltClip = GetClip ("sfx_player_melting2");
		int tAudioSourceCount = allClips.Length;
		
		sources = new AudioSource[tAudioSourceCount];
		musicSourceChan = tAudioSourceCount;
		for (int i = 0; i<sources.Length; i++){
			sources[i] = (AudioSource)gameObject.AddComponent (typeof(AudioSource));
		}
				
		// One slot more than the effect sources, for the music channel at musicSourceChan.
		oldVolume = new float[sources.Length+1];
		newVolume = new float[sources.Length+1];
		transitionStart = new float[sources.Length+1];
		transitionTime = new float[sources.Length+1];
		pausedSources = new bool[sources.Length+1];

		for (int i = 0; i < sources.Length; i ++){
			oldVolume[i] = sfxVolume;
			newVolume[i] = sfxVolume;
			transitionStart[i] = 0.0f;
			transitionTime[i] = 0.00001f;
			pausedSources[i] = false;
		}
		
		musicSource = new AudioSource();
		// The music source sits outside sources, so Pause, StopAllSounds and StopChannel don't
		// touch it.
		musicSource = (AudioSource)gameObject.AddComponent (typeof(AudioSource));
		oldVolume[musicSourceChan] = musicVolume;
		newVolume[musicSourceChan] = musicVolume;
		
	}

	// Use this for initialization
	public void Init () {
		
	}
	
	public void Reset () {
		StopAllSounds();			
	}
	
	
	public AudioClip GetClip(string name)
	{
		 if (_clips == null) return null;
		 if (!_clips.ContainsKey(name)) return null;
		 return _clips[name];
	}
	

	public void SetVolume (int i, float newVol)
	{
		oldVolume[i] = newVol;
		newVolume[i] = newVol;	
		// Stored volumes are unscaled; the source gets newVol times sfxVolume, which starts at
		// 1.0.
		sources[i].volume = newVol* sfxVolume;
	}
	
	/// <summary>
	/// Records the fade's start volume, target, start time and duration for channel i without
	/// changing the source's volume.
	/// </summary>
	public void SetVolume (int i, float newVol, float time){
		
		oldVolume[i] = sources[i].volume;
		newVolume[i] = newVol;		
		transitionStart[i] = Time.time;
		transitionTime[i] = time; 
	}
		
	public void SetVolume(AudioClip c, float newVol){
		for (int i = 0; i < sources.Length; i++){
			AudioSource tS = sources[i];
			if (tS.clip == c){
				oldVolume[i] = newVol;
				newVolume[i] = newVol;
				tS.volume = newVol * sfxVolume;
			}
		}
	}
	
	public void SetVolume(AudioClip c, float newVol, float time){
		for (int i = 0; i < sources.Length; i++){
			AudioSource tS = sources[i];
			if (tS.clip == c){
				oldVolume[i] = tS.volume;
				newVolume[i] = newVol;		
				transitionStart[i] = Time.time;
				transitionTime[i] = time; 		
			}
		}	
	}
	
	/// <summary>
	/// With sfxVolume at its starting 1.0, SetSFXVolume(0.5) sets each effect source to 0.5.
	/// </summary>
	public void SetSFXVolume(float newVol) {
		for (int i = 0; i < sources.Length; i++){
			oldVolume[i] = newVol;
			newVolume[i] = newVol;
			sources[i].volume = newVol* sfxVolume;
		}
	}
	public void SetMusicVolume(float newVol) {
		musicSource.volume = newVol;
	}
	
	public void BlendOutMusic()
	{
		musicState = MusicStates.BlendingOut;
		// Records a fade to 0 over musicBlendOutTime, 1.3 seconds, from the music source's current
		// volume.
		int newVol = 0;
		oldVolume[musicSourceChan] = musicSource.volume;
		newVolume[musicSourceChan] = newVol;		
		transitionStart[musicSourceChan] = Time.time;
		transitionTime[musicSourceChan] = musicBlendOutTime; 		
	}
	
	/* plays a clip with certain properties
		@param c: audio clip
		@param loop: sound loops
	*/
	public int PlayClip(AudioClip c, bool loop)	{
		// Takes the first idle source in index order; returns -1 and plays nothing when all are
		// busy.
		for (int i = 0; i < sources.Length; i ++) {
			AudioSource tSource = sources[i];
			
			if (!tSource.isPlaying)	{
				tSource.clip = c;
				tSource.loop = loop;
				tSource.pitch = 1;
				tSource.Play();
				
				// Muted playback starts at volume 0 rather than being skipped, so the returned
				// channel is still valid.
				float tVol = (_mute) ? 0.0f : sfxVolume;
				SetVolume (i, tVol);
				return i;
			}
		}
		return -1;		// no sound
	}
	
	public int PlayClip (AudioClip c, float offset) {		
		for (int i = 0; i < sources.Length; i ++)
		{
			AudioSource tSource = sources[i];
			if (!tSource.isPlaying)
			{
		 		tSource.clip = c;
				tSource.loop = false;
				tSource.pitch = 1;
				tSource.PlayDelayed (offset);
				float tVol = (_mute) ? 0.0f : sfxVolume;
				SetVolume (i, tVol);
				return i;
			}
		 
		}
		return -1;
	}
	public int PlayClip (AudioClip c, float offset, float myPitch) {		
		for (int i = 0; i < sources.Length; i ++)
		{
			AudioSource tSource = sources[i];
			if (!tSource.isPlaying)
			{
		 		tSource.clip = c;
				tSource.pitch = myPitch;
				tSource.loop = false;
				tSource.PlayDelayed (offset);
				float tVol = (_mute) ? 0.0f : sfxVolume;
				SetVolume (i, tVol);
				return i;
			}
		 
		}
		return -1;
	}
	
	public int PlayClip (AudioClip c, int mask, bool loop)
	{
		for (int i = 0; i < sources.Length; i ++)
		{
			// Bit i of mask allows channel i, e.g. mask 6 (binary 110) allows only channels 1 and
			// 2.
			if ( (mask & (1 << i)) > 0 ){
				if (!sources[i].isPlaying)
				{
					sources[i].clip = c;
					sources[i].loop = loop;
					sources[i].Play();
					
					SetVolume (i, sfxVolume);
					return i;
				}
			}
		 
		}	
		return -1;
	}
	
	/// <summary>
	/// Drives one looping move sound: the first channel already holding the move clip is stopped
	/// when tMove is below 0.01, otherwise restarted if needed and set to volume tMove.
	/// </summary>
	public void PlayerMove (float tMove)
	{
		if (_mute) tMove = 0;
		int tEmpty = -1;
		for (int i = 0; i < sources.Length; i ++)
		{
			AudioSource tSource = sources[i];
			if (tSource.clip == _moveClip)
			{
				if (tMove < 0.01f){
					tSource.Stop();
					return;
				}
				
				if (tSource.isPlaying){
					SetVolume(i, tMove);
					return;
				}else {
					tSource.Play();
					SetVolume (i, tMove);
				}
				return;
			}
			// Remembers the highest-index idle channel, used only when no channel holds the move
			// clip yet.
			if (!tSource.isPlaying) tEmpty = i;
		}
		if (tEmpty == -1) return;
		
		AudioSource tNewS = sources[tEmpty];
		tNewS.clip = _moveClip;
		tNewS.loop = true;
		tNewS.Play ();
		SetVolume(tEmpty, tMove);
		
	}
	
	/// <summary>
	/// true starts the melt clip looping on a free channel; false stops every channel holding it.
	/// </summary>
	public void PlayerMelt (bool tMelt){
		if (tMelt)
			PlayClip (_meltClip, true);
		else
			StopClip (_meltClip);
	}
	
	public int PlayMusicClip (AudioClip c, bool loop)
	{
	
		musicSource.clip = c;
		musicSource.loop = loop;
		musicSource.Play();
		// Volume is reset to musicVolume, 0.7, on every start, replacing an earlier SetMusicVolume
		// value.
		musicSource.volume = musicVolume;
		return 0;
	}

	public void StopClip (AudioClip c)
	{
		foreach (AudioSource tSoundChannel in sources)
		{
			if (tSoundChannel.clip == c)
			{
				if (tSoundChannel.isPlaying)
					tSoundChannel.Stop();
			}
		}
	}
	
	public void StopChannel (int i){
		sources[i].Stop ();
	}
	
	public void StopAllSounds ()
	{
		for (int i = 0; i < sources.Length; i++)
		{
			sources[i].Stop();
		}	
	}
	
	/// <summary>
	/// Pause(true) pauses playing sources and flags them; Pause(false) restarts only flagged ones
	/// and leaves the flags set, which ClearPaused resets.
	/// </summary>
	public void Pause (bool tBool)
	{
		if (tBool){
			// A second Pause(true) before Pause(false) finds the paused sources not playing and
			// clears their flags.
			for (int i = 0; i < sources.Length; i++){
				AudioSource tSource = sources[i];
				if (tSource.isPlaying){
					tSource.Pause ();
				  	pausedSources[i] = true;
				}else { 
					pausedSources[i] = false;
				}
					
			}
		}else{
			for (int i = 0; i < sources.Length; i++){
				if (pausedSources[i]){
					AudioSource tSource = sources[i];
					tSource.Play ();
				}
				
			}
		}
	}

    public void ClearPaused (){
		for (int i = 0; i < sources.Length; i++){
		pausedSources[i] = false;
		}
	}
	
	void Update()
	{
	}
	
    // Alle Events werden von hier durchgeroutet.
	public void EventCall (string e){
		SoundEvent (e, 0.0f, "");
	}
	public void EventCall (string e, float v){
		SoundEvent (e, v, "");
	}
	public void EventCall (string e, float v, string name){
		SoundEvent (e, v, name);
	}
	
	/// <summary>
	/// Looks the clip up by asset name and schedules it offset seconds ahead on a free channel.
	/// </summary>
	public void BeatPlay (string e, float offset = 0f){
		PlayClip (GetClip(e), offset);
	}
	
		public void BeatPlay (string e, float offset, float mypitch){
		PlayClip (GetClip(e), offset, mypitch);
	}

    /// <summary>
    /// Maps the event name to a clip name, plays it, and for v above 0 sets every channel holding
    /// that clip to v; unknown names play nothing.
    /// </summary>
    public void SoundEvent (string e, float v, string tName){
		string tSoundName = "";
		bool tOK = true;
		bool loop = false;
		switch (e){
			case "bass":
				tSoundName = "bass";					
			break;
			case "rollover":
				tSoundName = "btn_rollover";
			break;	
			
			case "bump":
				tSoundName = BumpEvent(tName);
			break;
			
			
			// ----------------- BONUSES
			case "bonus1":
			case "bonus2":
			case "bonus3":
			case "bonusCube":
				tSoundName = "game_collectbonus1";					
			break;	
			
			case "scoreUp":
				tSoundName = "evnt_scoreUp";					
			break;	
			
			case "win":
				tSoundName = "game_levelCleared";					
			break;

			case "outOfBounds":
			tSoundName = "game_OutOfBounds";
			break;

			case "shoot":
			tSoundName = "game_releaseArrow";
			break;


			
			case "failResult":
				tSoundName = "lvl_failResult";			
			break;	
			
			case "highscore":
				tSoundName = "lvl_highscore";			
			break;	
			
			case "star1":				
			case "star2":
			case "star3":
				tSoundName = "lvl_star1";			
			break;	
			
			case "start":
				tSoundName = "lvl_start";			
			break;	
			
			case "winResult":
				tSoundName = "lvl_winResult";			
			break;	
			
			// --------------- MISC ------------
			
			case "cubeGlass":
				tSoundName = "sfx_player_hit_glass";			
			break;	
			
			case "playerMelting":
				tSoundName = "sfx_playerMelting2";			
			break;	
			
			case "meltDown":
				tSoundName = "sfx_player_meltingPuff";
				break;
			
			case "atmo":
				tSoundName = "sfx_atmo";
				loop = true;
				break;
			
			default:
				tOK = false;
				break;
			
		}
		
		if (tOK) {
			PlayClip (GetClip(tSoundName), loop);
			if (v > 0){
				if (_mute) v = 0;
				// SetVolume(AudioClip, float) multiplies by sfxVolume again, so the result is v
				// times sfxVolume squared; at sfxVolume 1.0, v 0.4 stays 0.4.
				SetVolume(GetClip (tSoundName), v*sfxVolume);
			}
		}
	}
	
	/// <summary>
	/// Picks a hit sound from case-sensitive substrings of an object name, tested group by group in
	/// order, so the first matching group wins.
	/// </summary>
	public string BumpEvent( string tString){
		string tSound = "";
		if (tString.IndexOf ("display") != -1 || tString.IndexOf ("ramp") != -1 ||
			tString.IndexOf ("honney") != -1 || tString.IndexOf ("pad") != -1) {
			tSound = "sfx_player_hit_plastic";
		} else if (tString.IndexOf ("napkins") != -1 || tString.IndexOf ("fork") != -1 || 
			tString.IndexOf ("knife") != -1) {
			tSound = "sfx_player_hit_metal";
		} else if (tString.IndexOf ("iceCube") != -1) {
			tSound = "sfx_playerHitCube";
		} else if (tString.IndexOf ("chair") != -1) {
			tSound = "sfx_player_hit_cloth2";
		} else if (tString.IndexOf ("racket") != -1) {
			tSound = "sfx_player_hit_racket";
		} else if (tString.IndexOf ("honey") != -1) { 
			tSound = "sfx_playerStuckHoney";
		} else if (tString.IndexOf ("table") >= 0) {
			
		} else if (tString.IndexOf ("cup") != -1 || tString.IndexOf ("plate") != -1 ||
			tString.IndexOf ("bowl") != -1 || tString.IndexOf ("dredger") != -1 || tString.IndexOf ("tray") != -1) {
			
			tSound = "sfx_player_hit_ceramics";
		}
		// Names containing "table" return an empty string even if they also contain "cup", e.g.
		// "table_cup"; names matching no group return empty too.
		return tSound;
	}

}
