/*
 * Slides an unlock label in from the left. DoUnlockTween moves the object 20 units left of the
 * position recorded in Awake and eases its x back over duration.
 */
using UnityEngine;
using DG.Tweening;

public class NewDudeTypeResultBounce : MonoBehaviour
{
    private Vector3 startPos;
    public Ease easeing = Ease.InElastic;
    public float duration = .2f;
    Vector3 startOffset = new Vector3(-20, 0, 0);
    
    Tween tween;

    void Awake()
    {
        startPos = transform.localPosition;   
    }

    void DoUnlockTween()
    {
        if (tween != null) tween.Kill();
        // Example: a start x of 5 jumps to -15 and eases back to 5.
        transform.localPosition = startPos + startOffset;
        tween = transform.DOLocalMoveX(startPos.x, duration).SetEase(easeing);
    }
    
}
