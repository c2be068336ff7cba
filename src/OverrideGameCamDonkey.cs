/*
 * Overwrites the follow settings of the MainCamera's FollowCamera with fixed values.
 */
using UnityEngine;
using DG.Tweening;

public class OverrideGameCamDonkey : MonoBehaviour
{
	private FollowCamera followCam;

	void Start ()
	{
	
	}

    /// <summary>
    /// Gives a higher view: the camera offset is 50 up, it looks 45 up, and the ortho size ranges
    /// from 12 to 26.
    /// </summary>
    public void CountDown4()
    {
        followCam = GameObject.Find("MainCamera").GetComponent<FollowCamera>();
        followCam.camPosOffset = new Vector3(1, 50, -40);
        followCam.cameraTargetOffset = new Vector3(0, 45, 0);
        followCam.minOrtho = 12;
        followCam.maxOrtho = 26;        
    }


	/// <summary>
	/// Gives a lower view: the camera offset is 11.1 up, it looks 1.7 up, and the ortho size ranges
	/// from 10 to 28.
	/// </summary>
	public void OverRideGameCam()
	{
		followCam = GameObject.Find("MainCamera").GetComponent<FollowCamera>();
		followCam.camPosOffset = new Vector3(1,11.1f,-40);
		followCam.cameraTargetOffset = new Vector3(0,1.7f,0);
		followCam.minOrtho = 10;
		followCam.maxOrtho = 28;
	}
}
