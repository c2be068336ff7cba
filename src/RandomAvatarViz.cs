/*
 * Builds a random or fixed character on this object. Start calls ChangeAvatar, which replaces the
 * first child with a model from MaterialProvider's avatars list and copies over the old child's
 * scale. It then broadcasts the chosen index upward as ReceiveNumber so that parts such as People
 * can pick a matching blood color. Happyness plays a short up and down hop. CheckAnimations either
 * removes the Animator or registers the idle clips on a legacy Animation component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RandomAvatarViz : MonoBehaviour
{
    public int avatarNumber;
    public bool randomAvatar = true;
    private GameObject avatar;
    private bool initialized = false;
    float avatarScale = 1f;
    private Vector3 startScale;

    Tween tween;

    Sequence mySequence;

    public bool doIdleAnimations = true;
    Animator animator;
    /// <summary>
    /// The index into MaterialProvider's avatars list, which is sent with ReceiveNumber.
    /// </summary>
    int charaNum;   // this is the figure number

    public List<AnimationClip> idles = new List<AnimationClip>();
    /// <summary>
    /// Zero means every avatar can be picked. A positive value limits the random choice to indices
    /// below it.
    /// </summary>
    public int maxCharacterCount;

    private Ease easeingA = Ease.InCirc;
    private Ease easeingB = Ease.InCirc;
    public float duration = .2f;
    private float scaleFactor = 1.3f;

    public bool doScale = true;

    void Start()
    {
        ChangeAvatar();
    }

    void CheckAnimations()
    {
        if (!doIdleAnimations)
        {
            // With idle animations turned off, the Animator is removed and nothing more is set up.
            Destroy(gameObject.GetComponent<Animator>());
            return;
        }
        animator = gameObject.GetComponent<Animator>();
        if (animator == null)
        {
            return;
        }

        if(gameObject.GetComponent<Animation>()==null)
        {
            gameObject.AddComponent<Animation>();
        }
        for (int i = 0; i < idles.Count; i++)
        {
            // The clips are stored under the names "test0", "test1" and so on, in list order.
            animation.AddClip(idles[i], "test" + i);
        }
    }

    public void Happyness()
    {
        mySequence = DOTween.Sequence();
        // Each From tween starts at the given local y and moves back to the current y. The
        // sequence hops from 0.5 and then from -0.5.
        mySequence.Append(transform.DOLocalMoveY(0.5f, duration).From(false).SetEase(easeingA));
        mySequence.Append(transform.DOLocalMoveY(-0.5f, duration).From(false).SetEase(easeingB));
    }

    public void ChangeAvatar()
    {

        // The scale is read before the old child is destroyed, so the replacement keeps its size.
        Vector3 origScale = transform.GetChild(0).transform.localScale;
        Destroy(transform.GetChild(0).gameObject);
        if (randomAvatar)
        {
            if (maxCharacterCount == 0)
            {
                charaNum = UnityEngine.Random.RandomRange(0, MaterialProvider.Instance.avatars.Count);
            }
            else
            {
                // Example: a maxCharacterCount of 3 picks index 0, 1 or 2.
                charaNum = UnityEngine.Random.RandomRange(0, maxCharacterCount);
            }
            avatar = Instantiate(MaterialProvider.Instance.avatars[charaNum], transform.position, transform.rotation) as GameObject;
        }
        else
        {
            charaNum = avatarNumber;
            avatar = Instantiate(MaterialProvider.Instance.avatars[avatarNumber], transform.position, transform.rotation) as GameObject;
        }
        avatar.transform.parent = transform;
        avatar.transform.localScale = origScale;
        // Sent to the parent and all of its children. Receivers are optional, so parents without
        // ReceiveNumber are silently skipped.
        transform.parent.gameObject.BroadcastMessage("ReceiveNumber", charaNum, SendMessageOptions.DontRequireReceiver);

        if (avatar.GetComponent<Animator>() != null)
        {
            // The Animator is removed so the new model does not play animations.
            Destroy(avatar.GetComponent<Animator>());
        }
    }
    
    public void RemoveAvatarScript()
    {
        Destroy(this);
    }
}
