/*
 * Extension methods that map the camera's viewport corners and edge midpoints to world positions
 * on its near clip plane, plus a static field that keeps the camera `Camera.main` returned when
 * this class was first initialized.
 */
using UnityEngine;

public static class CameraExtension
{
    /// <summary>
    /// Read once, when the class is first used, and readonly, so it keeps that camera even if the
    /// tagged main camera changes later.
    /// </summary>
    public static readonly Camera main = Camera.main;

    public static Vector3 ViewportTopLeftToWorldPoint(this Camera camera)
    {
        // Viewport x and y run from 0 at the left and bottom to 1 at the right and top, and z is
        // the distance from the camera, so every point lands on the near clip plane.
        return camera.ViewportToWorldPoint(new Vector3(0f, 1f, camera.nearClipPlane));
    }

    public static Vector3 ViewportTopRightToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(1f, 1f, camera.nearClipPlane));
    }

    public static Vector3 ViewportBottomRightToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(1f, 0f, camera.nearClipPlane));
    }

    public static Vector3 ViewportBottomLeftToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(0f, 0f, camera.nearClipPlane));
    }

    public static Vector3 ViewportMiddleTopToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(0.5f, 1f, camera.nearClipPlane));
    }

    public static Vector3 ViewportMiddleRightToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, camera.nearClipPlane));
    }

    public static Vector3 ViewportMiddleBottomToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(0.5f, 0f, camera.nearClipPlane));
    }

    public static Vector3 ViewportMiddleLeftToWorldPoint(this Camera camera)
    {
        return camera.ViewportToWorldPoint(new Vector3(0f, 0.5f, camera.nearClipPlane));
    }
}
