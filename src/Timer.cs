/*
 * Runs a countdown in a TextMesh and then times how long the player survives. ActivateCountDown
 * sets counter to 6. Update counts down, clicks once per whole second and shows GO below 1.
 * Between 0 and -2 it clears the text, starts playTimeCounter and parks counter at -5. YouDied
 * shows the survived time. The first call while static FIRST is set only clears it; later calls
 * broadcast DoShow and switch to the end sound.
 */
using UnityEngine;



public class Timer : MonoBehaviour
{
	public static bool FIRST;
	
	TextMesh tm;
	bool scriptActive=true;
	/// <summary>
	/// -100 keeps the countdown idle until ActivateCountDown; -5 marks it finished.
	/// </summary>
	float counter=-100;
	float playTimeCounter=-1;
	int player;
	bool dead;
	GameObject crown;
	_h_RendererBlink blink;
	int count=0;
    // Use this for initialization
    void Start()
    {
		FIRST=true;
		blink=gameObject.GetComponent<_h_RendererBlink>();
       tm=gameObject.GetComponent<TextMesh>();
       tm.text=string.Empty;
    }
    // Update is called once per frame
    void Update()
    {
    	if(dead)return;
    	if(playTimeCounter>-1)playTimeCounter+=Time.deltaTime;
       	if(counter>-5)
       	{
       		
       		counter-=Time.deltaTime;
       		if(counter<1)tm.text="GO";
       		else
       		{
       			if(count!=Mathf.FloorToInt(counter))
       			{
       				count=Mathf.FloorToInt(counter);
       				SoundManager.Instance.BeatPlay("click01",0);
       			}
       			tm.text=Mathf.Floor(counter).ToString();
       		}
       		if(counter<0 && counter>-2)
       		{
       			if(player==1)Destroy(GameObject.Find("safetyRoot"));
       			playTimeCounter=0;
	       		tm.text=string.Empty;
       			counter=-5;
       		}
       	}
        
    }
    public void YouDied()
    {
        
        dead=true;
		tm.fontSize=50;
		tm.text="YOU SURVIVED "+playTimeCounter;
        
        if(FIRST)
        {
        	FIRST=false;
        	Destroy(this);
        }
        else
        {
       		transform.parent.gameObject.BroadcastMessage("DoShow");
       		GameObject.Find("Main").GetComponent<AudioSource>().enabled=false;
        	SoundManager.Instance.BeatPlay("end01",0);        	
   		}

        	Destroy(this);
        
    }
    public void SetPlaySuffix(int plr)
    {
		player=plr;
    }
    public void ActivateCountDown()
    {
    	transform.parent.gameObject.BroadcastMessage("Remove");
    	tm.fontSize=100;
     	counter=6;
    }
	
}
