/*
 * Drives a TextMesh label with unlock-progress messages; every public method overwrites the whole
 * text, and Awake must cache the TextMesh before any of them runs.
 */
using UnityEngine;

public class AnnounceUnlock : MonoBehaviour {

	// Use this for initialization
	TextMesh tm;
	void Awake () {
		tm = GetComponent<TextMesh>();
	}
	
	
	public void SetText(string txt){
		
		tm.text = txt;
		
	}
	
	public void Clear () {
		 
		tm.text = "";
		
	}
	
	public void UpdateNextUnlock(int nextWave) {
		tm.text = "NEXT UNLOCK: BEAT " +nextWave+ " WAVES IN ONE TRY";
	}
	
	public void EndOfUnlock() {
		
		tm.text = "NO MORE WAVES IN ONE UNLOCKS LEFT";
		
	}
	
	public void NoUnlockObjectsLeft() {
		
		tm.text = "EVERYTHING UNLOCKED. NOW GO FOR A HIGHSCORE";
		
	}
	
    public void EndOfTotalUnlock() {
		
		tm.text = "NO MORE TOTAL WAVES UNLOCKS LEFT";
		
	}
	
	public void UpdateNextTotalUnlock(int nextWave) {
		
		// Shows UnlockManager.TOTALWAVES against the target, e.g. 12 and 20 give "NEXT UNLOCK AT
		// TOTAL WAVES  12 / 20".
		tm.text = "NEXT UNLOCK AT TOTAL WAVES  " + UnlockManager.TOTALWAVES  +" / " +  nextWave;
		
	}
		public void UpdateAliensSmashed(int aliensToSmash) {
		
		tm.text = "NEW MODE: SMASH ALIENS " + UnlockManager.TOTALSMASHEDALIENS + " / " + aliensToSmash;
		
		
	}
	

}
