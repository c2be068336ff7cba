using UnityEngine;

public class TestInitCall: MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
		// Sent from Awake, before other components' Start.
		SendMessage("InitCall");
    }
}
