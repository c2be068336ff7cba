/*
 * Init hides the four children named 1 to 4 and then shows only the one matching
 * PlayerHandler.WINNER, so WINNER must lie between 1 and 4.
 */
using UnityEngine;

public class SetWinnerType : MonoBehaviour
{
	
	GameObject[] nums=new GameObject[4];
    // Use this for initialization
    void Init()
    {
		nums[0]=transform.Find("1").gameObject;
		nums[0].SetActive(false);
		nums[1]=transform.Find("2").gameObject;
		nums[1].SetActive(false);
		nums[2]=transform.Find("3").gameObject;
		nums[2].SetActive(false);
		nums[3]=transform.Find("4").gameObject;
		nums[3].SetActive(false);
		nums[PlayerHandler.WINNER-1].SetActive(true);
	}
}
