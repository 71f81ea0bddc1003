using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for reordering and randomly picking from lists. Random picks use UnityEngine.Random,
/// whose integer Range excludes the maximum, so indices stay within 0..Count-1.
/// </summary>
public static class ListExtension
{
    #region List manipulation utilities

    /// <summary>
    /// Adds an item to the front of the list.
    /// </summary>
    public static void AddToFront<T>(this IList<T> list, T item)
    {
        list.Insert(0, item);
    }

    /// <summary>
    /// Moves the item at the given index to the front of the list.
    /// </summary>
    public static void MoveItemAtIndexToFront<T>(this IList<T> list, int index)
    {
        // Index 0 is already at the front, and out-of-range indices are ignored without an
        // exception.
        if (index <= 0 || list.Count <= index)
        {
            return;
        }

        T item = list[index];
        // Removing first shifts the items in front of the index one place back. For example, [a,
        // b, c] with index 2 becomes [c, a, b].
        list.RemoveAt(index);
        list.Insert(0, item);
    }

    #endregion

    #region List random item selection

    /// <summary>
    /// Gets a random item from the list, including default if list is empty.
    /// </summary>
    public static T GetRandomItem<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            return default;
        }

        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Gets and removes a random item from the list, including default if list is empty.
    /// </summary>
    public static T GetAndRemoveRandomItem<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            return default;
        }

        int index = Random.Range(0, list.Count);
        T result = list[index];
        list.RemoveAt(index);
        return result;
    }

    /// <summary>
    /// Removes a random item from the list and returns its index; returns index 0 if list is empty.
    /// </summary>
    public static int GetIndexOfRemovedRandomItem<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            // An empty list also returns 0, the same value as a real removal at index 0, so
            // callers must check Count beforehand.
            return 0;
        }

        int index = Random.Range(0, list.Count);
        list.RemoveAt(index);
        return index;
    }

    /// <summary>
    /// Gets and replaces a random item with the given item, including default (and doesn't add given item) if list is empty.
    /// </summary>
    public static T GetAndReplaceRandomItem<T>(this IList<T> list, T itemToReplace)
    {
        if (list.Count == 0)
        {
            return default;
        }

        int index = Random.Range(0, list.Count);
        T result = list[index];
        list[index] = itemToReplace;
        return result;
    }

    #endregion

    #region Basic sorting utilities

    /// <summary>
    /// Sort the list so the item with the highest float comes first, and the item with the lowest float last.
    /// </summary>
    public static void SortHighestToLowest(this List<float> list)
    {
        // Sorting ascending and then reversing gives descending order. NaN sorts first ascending,
        // so after the reverse it ends up last.
        list.Sort();
        list.Reverse();
    }

    /// <summary>
    /// Sort the list so the item with the highest int comes first, and the item with the lowest int last.
    /// </summary>
    public static void SortHighestToLowest(this List<int> list)
    {
        list.Sort();
        list.Reverse();
    }

    /// <summary>
    /// Sort the list so the item with the lowest float comes first, and the item with the highest float last.
    /// </summary>
    public static void SortLowestToHighest(this List<float> list)
    {
        list.Sort();
    }

    /// <summary>
    /// Sort the list so the item with the lowest int comes first, and the item with the highest int last.
    /// </summary>
    public static void SortLowestToHighest(this List<int> list)
    {
        list.Sort();
    }

    #endregion
}
