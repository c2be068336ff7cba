using UnityEngine;

public class TestInitCallChildren : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
		GameObject go;
		// Walks children from last to first; a child without InitCall is ignored.
		for(int i=transform.childCount-1;i>=0;i--)
		{
			go=transform.GetChild(i).gameObject;
			go.SendMessage("InitCall",SendMessageOptions.DontRequireReceiver);
		}
    }
    // Update is called once per frame
    void Update()
    {
    }
}
