/*
 * Returns a random element; integer Random.Range excludes its upper bound.
 */
using UnityEngine;

namespace Zenvarex.Helpers
{
    public static class MathZenvarex
    {
        public static T GetRandomFromArray<T>(T[] array) => array[Random.Range(0, array.Length)];
    }
}
