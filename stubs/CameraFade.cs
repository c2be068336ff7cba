// Stands in for the community CameraFade script: StartAlphaFade makes an object named
// "CameraFade" whose overlay colour fades over the given time; it removes itself when done.
// Nothing is drawn.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public Color currentColor;
    private Color color;
    private float fromAlpha, toAlpha, duration, elapsed;

    public static void StartAlphaFade(Color color, bool isFadeIn, float fadeDuration)
    {
        CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
        fade.color = color;
        fade.fromAlpha = isFadeIn ? 1 : 0;
        fade.toAlpha = isFadeIn ? 0 : color.a;
        fade.duration = fadeDuration;
        fade.currentColor = new Color(color.r, color.g, color.b, fade.fromAlpha);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        currentColor = new Color(color.r, color.g, color.b, fromAlpha + (toAlpha - fromAlpha) * t);
        if (t >= 1) Destroy(gameObject);
    }
}
