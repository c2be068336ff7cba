// Stands in for the Control Freak touch-controls library: a TouchController (on CONTROL-FREAK)
// and its TouchZone children, each a normalized screen rect read from the host's touches.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public int ZoneCount
    {
        get { return GetComponentsInChildren<TouchZone>().Length; }
    }

    public TouchZone GetZone(int index)
    {
        return GetComponentsInChildren<TouchZone>()[index];
    }
}

public class TouchZone : MonoBehaviour
{
    // Normalized screen rect, from the bottom left.
    public float x = 0, y = 0, w = 1, h = 1;
    private bool zoneEnabled = true;

    public void Enable()
    {
        zoneEnabled = true;
    }

    public void Disable()
    {
        zoneEnabled = false;
    }

    // True while more than finger touches are inside: Pressed(0) for one or more.
    public bool Pressed(int finger)
    {
        int count = 0;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && Inside(touch)) count++;
        }
        return count > finger;
    }

    public bool JustDoubleTapped()
    {
        return DoubleTapsBegun() >= 1;
    }

    public bool JustMultiDoubleTapped()
    {
        return DoubleTapsBegun() >= 2;
    }

    private int DoubleTapsBegun()
    {
        int count = 0;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began && touch.tapCount == 2 && Inside(touch)) count++;
        }
        return count;
    }

    private bool Inside(Touch touch)
    {
        if (!zoneEnabled) return false;
        float u = touch.position.x / Screen.width, v = touch.position.y / Screen.height;
        return u >= x && u <= x + w && v >= y && v <= y + h;
    }
}
