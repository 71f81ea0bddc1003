/*
 * A shared all-ones vector, and NewY, which returns a copy with only y replaced.
 */
using UnityEngine;

public static class Vector3Extension
{
    public static readonly Vector3 one = new Vector3(1f, 1f, 1f);

    public static Vector3 NewY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }
}
