using UnityEngine;

public class SimpleMover : MonoBehaviour
{
	
	
	public float  rangeMinX;
	public float rangeMaxX=1;
	public Vector3 speed;
	public int startDir=1;
    // Use this for initialization
    void Start()
    {
    	
    }
    // Update is called once per frame
    void Update()
    {
    		// Arrow keys step the x speed by one unit per press.
    		if(Input.GetKeyDown(KeyCode.UpArrow))speed.x--;
			if(Input.GetKeyDown(KeyCode.DownArrow))speed.x++;
 		
        // startDir flips every speed component together.
        transform.Translate(speed*Time.deltaTime*startDir);
        
    }
}
