/*
 * Pairs two Vector2 corners, min and max, both starting at zero.
 */
using UnityEngine;

#region Button Boundary Class
public class ButtonBoundary
{
    public Vector2 min = Vector2.zero;
    public Vector2 max = Vector2.zero;
}
#endregion
