/*
 * Checks the game's static helpers directly with fixed inputs: colour building and hex parsing,
 * list reordering and random picks, weighted and tournament selection, camera viewport corners,
 * string trimming, vector constants and RectTransform anchoring. Random helpers are mostly checked
 * at degenerate weights (0 or 1, or one non-zero entry), where the result is certain. The camera
 * test launches the game scene first so Camera.main exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// L1: the shared helpers and the extension methods the game calls.
public class GameExtensionTests
{
    [Fact]
    public void ColorExtension()
    {
        Assert.Equal(new Color(1f, 0f, 0f, 1f), global::ColorExtension.Red);
        // GetColor takes channels from 0 to 255 and an alpha already in 0 to 1, so 128 becomes
        // 128/255; alpha defaults to 1.
        Assert.Equal(new Color(1f, 128 / 255f, 0f, 0.5f), Color.clear.GetColor(255, 128, 0, 0.5f));
        Assert.Equal(new Color(0f, 0f, 1f, 1f), Color.clear.GetColor(0, 0, 255));
        Assert.Equal(new Color(0f, 1f, 0f, 1f), global::ColorExtension.HexToColor("#00FF00"));
        Assert.Equal(new Color(0f, 0f, 0f, 0.35f), Color.black.WithAlpha(0.35f));
    }

    [Fact]
    public void ListExtension()
    {
        var list = new List<int> { 1, 2, 3 };
        list.AddToFront(0);
        // [1,2,3] with 0 added to the front is [0,1,2,3]; moving index 3 gives [3,0,1,2], and
        // index 9 is past the end and changes nothing.
        list.MoveItemAtIndexToFront(3);
        list.MoveItemAtIndexToFront(9);
        Assert.Equal(new[] { 3, 0, 1, 2 }, list);
        Assert.Contains(list.GetRandomItem(), list);
        // On an empty list these helpers return the default value (0, or null for strings) instead
        // of throwing.
        Assert.Equal(0, new List<int>().GetRandomItem());
        var removed = list.GetAndRemoveRandomItem();
        Assert.Equal(3, list.Count);
        Assert.DoesNotContain(removed, list);
        // Each call removes one item, 4 to 3 and then to 2; the replace below keeps the count at
        // 2.
        Assert.InRange(list.GetIndexOfRemovedRandomItem(), 0, 2);
        Assert.Equal(0, new List<int>().GetIndexOfRemovedRandomItem());
        var before = list.ToList();
        Assert.Contains(list.GetAndReplaceRandomItem(7), before);
        Assert.Equal(2, list.Count);
        Assert.Contains(7, list);
        Assert.Equal(default, new List<string>().GetAndReplaceRandomItem("x"));

        var floats = new List<float> { 2f, 3f, 1f };
        floats.SortHighestToLowest();
        Assert.Equal(new[] { 3f, 2f, 1f }, floats);
        floats.SortLowestToHighest();
        Assert.Equal(new[] { 1f, 2f, 3f }, floats);
        var ints = new List<int> { 2, 3, 1 };
        ints.SortHighestToLowest();
        Assert.Equal(new[] { 3, 2, 1 }, ints);
        ints.SortLowestToHighest();
        Assert.Equal(new[] { 1, 2, 3 }, ints);
    }

    [Fact]
    public void RandomExtension()
    {
        Assert.False(global::RandomExtension.WeightedBool(0f));
        Assert.True(global::RandomExtension.WeightedBool(1f));
        // With one weight of 1 and the rest 0, every roll picks that index; both the array and
        // list overloads are checked.
        Assert.Equal(1, global::RandomExtension.WeightedFloatsSingleRoll(new[] { 0f, 1f, 0f }));
        Assert.Equal(2, global::RandomExtension.WeightedFloatsSingleRoll(new List<float> { 0f, 0f, 1f }));
        Assert.Equal(0, global::RandomExtension.WeightedFloatsMultipleRolls(new[] { 1f, 0f, 0f }));
        Assert.Equal(1, global::RandomExtension.WeightedFloatsMultipleRolls(new List<float> { 0f, 1f, 0f }));
        Assert.Equal(1, global::RandomExtension.FitnessProportionateSelection(new[] { 0f, 5f, 0f }));
        Assert.Equal(2, global::RandomExtension.FitnessProportionateSelection(new List<float> { 0f, 0f, 5f }));
        // Alpha 0 never passes over the highest; alpha 1 passes over all down to the lowest.
        Assert.Equal(1, global::RandomExtension.RoundRobinTournamentSelection(new[] { 1f, 3f, 2f }, 0f));
        Assert.Equal(0, global::RandomExtension.RoundRobinTournamentSelection(new List<float> { 1f, 3f, 2f }, 1f));
        // If draws are uniform, 30 of them miss one of the three signs only with probability about
        // 3·(2/3)^30 ≈ 1.6e-5.
        var signs = Enumerable.Range(0, 30).Select(x => global::RandomExtension.UniformDistributionEnum<PlayerController.Selection>()).Distinct();
        Assert.Equal(3, signs.Count());
    }

    [Fact]
    public void CameraExtension()
    {
        GameTests.Launch();
        var camera = Camera.main;
        // Every corner lies at z -9.7; half height is 5 and half width 80/9, that is 5 × 16/9 for
        // the stub's 1920×1080 screen.
        Assert.Equal(new Vector3(-80f / 9f, 5f, -9.7f), camera.ViewportTopLeftToWorldPoint());
        Assert.Equal(new Vector3(80f / 9f, 5f, -9.7f), camera.ViewportTopRightToWorldPoint());
        Assert.Equal(new Vector3(80f / 9f, -5f, -9.7f), camera.ViewportBottomRightToWorldPoint());
        Assert.Equal(new Vector3(-80f / 9f, -5f, -9.7f), camera.ViewportBottomLeftToWorldPoint());
        Assert.Equal(new Vector3(0f, 5f, -9.7f), camera.ViewportMiddleTopToWorldPoint());
        Assert.Equal(new Vector3(80f / 9f, 0f, -9.7f), camera.ViewportMiddleRightToWorldPoint());
        Assert.Equal(new Vector3(0f, -5f, -9.7f), camera.ViewportMiddleBottomToWorldPoint());
        Assert.Equal(new Vector3(-80f / 9f, 0f, -9.7f), camera.ViewportMiddleLeftToWorldPoint());
    }

    [Fact]
    public void StringVectorAndRectTransformExtensions()
    {
        // Keeps the text up to and including the first match: the first "o" of "demoooo" gives
        // "demo", and a string with no match comes back unchanged.
        Assert.Equal("demo", "demoooo".RemoveEverythingAfterFirst("o"));
        Assert.Equal("at X.Y()", "at X.Y() in file".RemoveEverythingAfterFirst(")"));
        Assert.Equal("none", "none".RemoveEverythingAfterFirst(")"));
        Assert.True("".IsNullOrEmpty());
        Assert.False("a".IsNullOrEmpty());
        Assert.Equal(new Vector3(1f, 5f, 3f), new Vector3(1f, 2f, 3f).NewY(5f));
        Assert.Equal((Vector2.zero, new Vector2(0.5f, 0.5f), Vector3.one), (Vector2Extension.zero, Vector2Extension.half, Vector3Extension.one));

        var rect = new GameObject("Rect").AddComponent<RectTransform>();
        // With size 200×100, moving the pivot from the centre to (0.5, 1) shifts anchoredPosition
        // up by half the height, 50, so the rect stays in place.
        rect.sizeDelta = new Vector2(200f, 100f);
        rect.SetPivot(new Vector2(0.5f, 1f));
        Assert.Equal((new Vector2(0.5f, 1f), new Vector2(0f, 50f)), (rect.pivot, rect.anchoredPosition));
        rect.SetStretchStretchAnchor();
        Assert.Equal((Vector2.zero, Vector2.one), (rect.anchorMin, rect.anchorMax));
        // Each preset sets anchorMin and anchorMax to the same point, so checking either one
        // identifies it.
        rect.SetTopLeftAnchor();
        Assert.Equal((new Vector2(0f, 1f), new Vector2(0f, 1f)), (rect.anchorMin, rect.anchorMax));
        rect.SetTopCenterAnchor();
        Assert.Equal(new Vector2(0.5f, 1f), rect.anchorMax);
        rect.SetTopRightAnchor();
        Assert.Equal(new Vector2(1f, 1f), rect.anchorMin);
        rect.SetBottomLeftAnchor();
        Assert.Equal(new Vector2(0f, 0f), rect.anchorMax);
        rect.SetBottomCenterAnchor();
        Assert.Equal(new Vector2(0.5f, 0f), rect.anchorMin);
        rect.SetBottomRightAnchor();
        Assert.Equal((new Vector2(1f, 0f), new Vector2(1f, 0f)), (rect.anchorMin, rect.anchorMax));
    }
}
