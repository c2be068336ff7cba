/*
 * Plays an unlock pop. DoUnlockTween jumps to twice the scale recorded in Awake, eases back over
 * duration and plays unlockSound.
 */
using UnityEngine;
using DG.Tweening;

public class NewDudeResultBounce : MonoBehaviour
{
    private Vector3 startScale;
    private Ease easeing = Ease.InElastic;
    public float duration = .2f;
    private float scaleFactor = 2;
    public string unlockSound = "unlock01";

    Tween tween;

    void Awake()
    {
        startScale = transform.localScale;
    }

    void DoUnlockTween()
    {
        // Killing the old tween stops two scale tweens from fighting when unlocks come quickly.
        if (tween != null) tween.Kill();
        // Example: a start scale of (1,1,1) jumps to (2,2,2) and then shrinks back.
        transform.localScale = startScale * scaleFactor;
        tween = transform.DOScale(startScale, duration).SetEase(easeing);
        SoundManager.Instance.BeatPlay(unlockSound, 0f);
    }
}
