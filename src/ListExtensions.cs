/*
 * Extension and static helpers for lists: copying items that can clone themselves, comparing two
 * lists with or without regard to order, and element-wise arithmetic on lists of doubles. The
 * arithmetic helpers return new lists, except AddItems, which writes into its first argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils {
    public static class ListExtensions {
        /// <summary>
        /// How deep the copy goes is up to each element's Clone; a null element throws.
        /// </summary>
        public static List<T> Clone<T>(this List<T> listToClone) where T : ICloneable {
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        /// <summary>
        /// Check whether two lists have the same elements, in any order
        /// </summary>
        public static bool ContentMatchesNotConsideringOrder<T>(this List<T> list_a, List<T> list_b) {
            // Returns false when either list is null or the lengths differ. Each element of list_a
            // uses up one equal element from a copy of list_b, so repeats must occur equally
            // often: [1, 1, 2] against [1, 2, 2] fails, because the second 1 finds no 1 left.
            bool match = false;
            if (list_a == null || list_b == null) {
            }
            else if (list_a.Count == list_b.Count) {
                List<T> remaining = new List<T>(list_b);
                match = true;
                for (int i = 0; match && i < list_a.Count; ++i) {
                    bool found = false;
                    for (int j = 0; !found && j < remaining.Count; ++j) {
                        T item_a = list_a[i];
                        T item_b = remaining[j];
                        if (Equals(item_a, item_b)) {
                            found = true;
                            remaining.RemoveAt(j);
                        }
                    }
                    if (!found) {
                        match = false;
                    }
                }
            }
            return match;
        }

        /// <summary>
        /// Check whether two lists have the same elements, in the same order
        /// </summary>
        public static bool ContentMatchesInOrder<T>(this List<T> list_a, List<T> list_b) {
            bool match = false;
            // Throws if either list is null, unlike the unordered version. Null elements match
            // only each other.
            if (list_a.Count == list_b.Count) {
                match = true;
                for (int i = 0; match && i < list_a.Count; ++i) {
                    T item_a = list_a[i];
                    T item_b = list_b[i];
                    match = Equals(item_a, item_b);
                }
            }
            return match;
        }

        public static List<double> SquareItems(List<double> original) { 
            List<double> to_return = new List<double>();
            foreach(double elem in original) {
                to_return.Add(elem * elem);
            }
            return to_return;
        }

        public static List<double> SquareRootItems(List<double> original) {
            List<double> to_return = new List<double>();
            foreach(double elem in original) {
                // Negative elements give NaN, as Math.Sqrt does.
                to_return.Add(Math.Sqrt(elem));
            }
            return to_return;
        }

        public static List<double> MultiplyItems(List<double> original, double factor) {
            List<double> to_return = new List<double>();
            foreach(double elem in original) {
                to_return.Add(elem * factor);
            }
            return to_return;
        }

        /// <summary>
        /// Adds new_data into accum in place; if the lengths differ, accum is left unchanged and
        /// false is returned.
        /// </summary>
        public static bool AddItems(List<double> accum, List<double> new_data) {
            bool success = false;
            if (accum.Count == new_data.Count) {
                for(int i = 0; i < accum.Count; ++i) {
                    accum[i] = accum[i] + new_data[i];
                }
                success = true;
            }
            return success;
        }
    }
}
