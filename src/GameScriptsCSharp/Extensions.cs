/*
 * Adds an in-place Fisher–Yates shuffle to any IList, using UnityEngine.Random so every ordering
 * is equally likely; lists of zero or one item are unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Shuffles the list in place.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            var value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
