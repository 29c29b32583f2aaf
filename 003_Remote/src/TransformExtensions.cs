/*
 * Counts direct children whose own active flag is set, ignoring the parents' state and any
 * grandchildren.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static int ChildCountActive(this Transform transform)
    {
        var count = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) count++;
        }
        return count;
    }
}
