/*
 * Shared read-only vectors for the origin and the centre point (0.5, 0.5).
 */
using UnityEngine;

public static class Vector2Extension
{
    public static readonly Vector2 zero = new Vector2(0f, 0f);
    public static readonly Vector2 half = new Vector2(0.5f, 0.5f);
}
