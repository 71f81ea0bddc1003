/*
 * Extension methods for RectTransform. SetPivot changes the pivot and shifts anchoredPosition so
 * the rect stays where it was. The anchor setters either stretch the rect over its parent or pin
 * anchorMin and anchorMax to one shared point through SetAnchor.
 */
using UnityEngine;

public static class RectTransformExtension
{
    #region Pivot utilities

    /// <summary>
    /// Sets the pivot and keeps the rect where it is.
    /// </summary>
    public static void SetPivot(this RectTransform rectTransform, Vector2 pivot)
    {
        Vector2 size = rectTransform.rect.size;
        Vector2 deltaPivot = pivot - rectTransform.pivot;
        Vector3 scale = rectTransform.localScale;

        rectTransform.pivot = pivot;
        // anchoredPosition locates the pivot, so it moves by the pivot change times the scaled
        // size. For a 200-wide rect at scale 1 whose pivot x goes from 0.5 to 0, x changes by -0.5
        // × 200 = -100.
        rectTransform.anchoredPosition += new Vector2(deltaPivot.x * size.x * scale.x, deltaPivot.y * size.y * scale.y);
    }

    #endregion

    #region Anchor utilities

    public static void SetStretchStretchAnchor(this RectTransform rectTransform)
    {
        // With the anchors on the parent's corners, the rect follows the parent's size; its
        // offsets are left untouched.
        rectTransform.anchorMin = new Vector2(0f, 0f);
        rectTransform.anchorMax = new Vector2(1f, 1f);
    }

    public static void SetTopLeftAnchor(this RectTransform rectTransform)
    {
        SetAnchor(rectTransform, new Vector2(0f, 1f));
    }

    public static void SetTopCenterAnchor(this RectTransform rectTransform)
    {
        SetAnchor(rectTransform, new Vector2(0.5f, 1f));
    }

    public static void SetTopRightAnchor(this RectTransform rectTransform)
    {
        SetAnchor(rectTransform, new Vector2(1f, 1f));
    }

    public static void SetBottomLeftAnchor(this RectTransform rectTransform)
    {
        SetAnchor(rectTransform, new Vector2(0f, 0f));
    }

    public static void SetBottomCenterAnchor(this RectTransform rectTransform)
    {
        SetAnchor(rectTransform, new Vector2(0.5f, 0f));
    }

    public static void SetBottomRightAnchor(this RectTransform rectTransform)
    {
        SetAnchor(rectTransform, new Vector2(1f, 0f));
    }

    private static void SetAnchor(RectTransform rectTransform, Vector2 anchor)
    {
        rectTransform.anchorMin = anchor;
        rectTransform.anchorMax = anchor;
    }

    #endregion
}
