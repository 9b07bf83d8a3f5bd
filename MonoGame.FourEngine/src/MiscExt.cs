/*
 * Small reflection and collection helpers. ToReadOnly wraps a dictionary in a read-only view
 * without copying it, so later changes to the source show through.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace MonoGame.FourEngine
{
    internal static class DictionaryExt
    {
        public static IReadOnlyDictionary<TKey, TValue> ToReadOnly<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary)
        {
            return new ReadOnlyDictionary<TKey, TValue>(dictionary);
        }
    }

    public static class TypeInfoExt
    {
        public static bool HasAttribute<T>(this TypeInfo type) where T : Attribute
        {
            var attr = typeof (T);
            // Matches the exact attribute type, so attributes derived from T are not counted.
            return type.CustomAttributes.Any(t => t.AttributeType == attr);
        }
    }
}
