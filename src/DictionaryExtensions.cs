/*
 * Compares two dictionaries by content, treating null as empty and sorting both by key so pairs
 * match whatever the insertion order; keys must be orderable by the default comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public static class DictionaryExtensions
    {
        public static bool ContentEquals<TKey, TValue>(
              this Dictionary<TKey, TValue> dictionary,
              Dictionary<TKey, TValue> otherDictionary)
        {
            return (otherDictionary ?? new Dictionary<TKey, TValue>())
              .OrderBy(kvp => kvp.Key)
              .SequenceEqual((dictionary ?? new Dictionary<TKey, TValue>())
              .OrderBy(kvp => kvp.Key));
        }
    }
}
