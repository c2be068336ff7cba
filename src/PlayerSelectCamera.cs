/*
 * Plays the intro swing of the player selection camera. MenuScenePlayerSelection broadcasts
 * InitPlayerSelectionCamera, which snaps the rotation away from the one recorded in Start and
 * tweens it back.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerSelectCamera : MonoBehaviour
{
    public Ease myEase;
    public float duration;
    public float delay;

    public Vector3 rotationAmount,positionAmount;
    
    private Vector3 startRotation, startPosition, origScale;
    private Transform trans;

    Tween tween;
    
    void Start()
    {
        trans = transform;
        startRotation = trans.localEulerAngles;
        startPosition = trans.position;
        origScale = trans.localScale;
    }

    public void InitPlayerSelectionCamera()
    {
        if (tween != null) tween.Kill();
        // Example: a start of (10,0,0) with rotationAmount (0,30,0) snaps to (10,30,0), then after
        // the delay turns back to (10,0,0).
        trans.localEulerAngles = startRotation + rotationAmount;
        tween = trans.DOLocalRotate(startRotation, duration).SetDelay(delay);
    }
}
