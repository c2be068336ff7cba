/*
 * Swaps in a new avatar model when ChangeAvatar runs, a message that MenuSceneManager.ToMenuAfter
 * broadcasts. The new model comes from MaterialProvider's avatars list, picked at random or by
 * avatarNumber, and the parent is then scaled to 1.3.
 */
using System;
using UnityEngine;
 
public class RandomAvatar : MonoBehaviour
{
    public int avatarNumber;
    public bool randomAvatar = true;
    private GameObject avatar;
    private bool initialized = false;
    float avatarScale = 1.3f;
    
    void Start()
    {
    }
    public void ChangeAvatar()
    {
        // The parent scale goes back to 1 before the new model is parented. That way the model
        // keeps its prefab scale as its local scale, and the 1.3 set below enlarges it. Without
        // the reset, parenting under a parent already at 1.3 would shrink the local scale to
        // match.
        transform.parent.transform.localScale = new Vector3(1, 1, 1);
        // Destroy is deferred to the end of the frame, so the old child is still index 0 while the
        // new one is added.
        Destroy(transform.GetChild(0).gameObject);       
        if (randomAvatar)
        {
            avatar = Instantiate(MaterialProvider.Instance.avatars[UnityEngine.Random.RandomRange(0, MaterialProvider.Instance.avatars.Count)], transform.position, transform.rotation) as GameObject;
        }
        else 
        {
            avatar = Instantiate(MaterialProvider.Instance.avatars[avatarNumber], transform.position, transform.rotation) as GameObject;        
        }
        avatar.transform.parent = transform;

        transform.parent.transform.localScale = new Vector3(avatarScale, avatarScale, avatarScale);
    }

	public void RemoveAvatarScript()
	{
		Destroy(this);
	}
}
