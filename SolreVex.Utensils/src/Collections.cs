/*
 * Null-safe emptiness test for any ICollection, usable as an extension method.
 */
using System.Collections.Generic;

namespace SolreVex.Utensils
{
    public static class Collections
    {
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }
    }
}
