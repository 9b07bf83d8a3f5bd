/*
 * Lazily yields the elements of an untyped sequence that are of type T, skipping nulls and
 * elements of any other type.
 */
using System.Collections;
using System.Collections.Generic;

namespace MonoGame.FourEngine.Extensions
{
    public static class EnumerableExt
    {
        public static IEnumerable<T> Filter<T>(this IEnumerable enumerable)
        {
            foreach (var entry in enumerable)
                if (entry is T)
                    yield return (T) entry;
        }
    }
}
