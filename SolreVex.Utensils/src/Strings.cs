using System;
using System.Collections.Generic;

namespace SolreVex.Utensils
{
    public static class Strings
    {
        /// <summary>
        /// The part of subNamespace after fullNamespace and the separator, for example
        /// SubPath("A.B", "A.B.C.D", '.') gives "C.D". Gives "" when both are the same, and
        /// subNamespace unchanged when it does not start with fullNamespace.
        /// </summary>
        public static string SubPath(string fullNamespace, string subNamespace, char separator)
        {
            if (subNamespace == fullNamespace)
            {
                return string.Empty;
            }
            string prefix = fullNamespace + separator;
            if (subNamespace.StartsWith(prefix, StringComparison.Ordinal))
            {
                return subNamespace.Substring(prefix.Length);
            }
            return subNamespace;
        }

        /// <summary>
        /// Splits the text at the separators and keeps each separator as an item of its own, for
        /// example "a_b^c" gives "a", "_", "b", "^", "c". Without options the items alternate text,
        /// separator, text (text items may be empty).
        /// </summary>
        public static List<string> SplitAndKeep(this string text, char[] separators)
        {
            return SplitAndKeep(text, separators, StringSplitOptions.None);
        }

        /// <summary>
        /// As SplitAndKeep(text, separators); RemoveEmptyEntries drops the empty text items.
        /// </summary>
        public static List<string> SplitAndKeep(string text, char[] separators, StringSplitOptions options)
        {
            List<string> items = new List<string>();
            int start = 0;
            int index;
            while ((index = text.IndexOfAny(separators, start)) >= 0)
            {
                AddItem(items, text.Substring(start, index - start), options);
                items.Add(text[index].ToString());
                start = index + 1;
            }
            AddItem(items, text.Substring(start), options);
            return items;
        }

        private static void AddItem(List<string> items, string item, StringSplitOptions options)
        {
            if ((options & StringSplitOptions.RemoveEmptyEntries) != 0 && item.Length == 0)
            {
                return;
            }
            items.Add(item);
        }
    }
}
