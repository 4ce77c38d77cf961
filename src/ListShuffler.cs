/*
 * Shuffles any IList in place with a Fisher–Yates pass driven by Unity's random generator.
 */
using System.Collections.Generic;

public static class ListShuffler
{
    public static void Shuffle<T>(this IList<T> list)
    {
        for (var i = list.Count; i > 1; )
        {
            i--;
            // The int Range excludes its maximum, so i + 1 lets j equal i and an element may keep
            // its place.
            var j = UnityEngine.Random.Range(0, i + 1);
            var value = list[j];
            list[j] = list[i];
            list[i] = value;
        }
    }
}
