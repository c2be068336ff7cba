/*
 * Tests whether a renderer's world bounding box overlaps the view frustum of a camera.
 */
using UnityEngine;

public static class RendererExtensions {
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        // Boxes that touch or cross a frustum plane count as visible. Objects hidden behind other
        // objects still return true, because nothing else is tested.
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
