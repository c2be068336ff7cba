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

    /// <summary>
    /// Pops to double the start scale and eases back down to it, then plays the unlock sound.
    /// </summary>
    void DoUnlockTween()
    {
        // tween is never assigned, so this Kill does nothing. Each call starts a new DOScale
        // tween.
        if (tween != null) tween.Kill();
        transform.localScale = startScale * scaleFactor;
        transform.DOScale(startScale, duration).SetEase(easeing);
        SoundManager.Instance.BeatPlay(unlockSound, 0f);
    }
}
