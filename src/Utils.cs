/*
 * Shuffles a list in place with the Fisher–Yates method, using one shared Random instance.
 */
using System;
using System.Collections.Generic;
public static class Utils
{
    private static System.Random rng = new System.Random();

    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // k is drawn from 0..n inclusive, so an element can stay where it is.
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
