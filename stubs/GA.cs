// Stands in for the GameAnalytics SDK (GA.API.Design.NewEvent): each design event is logged
// through Debug.Log and nothing is sent.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName)
            {
                Debug.Log("GA design event: " + eventName);
            }
        }
    }
}
