/*
 * String helpers for the Latex reader that respect backslash escapes: a character counts as
 * escaped when an odd number of backslashes directly precede it. They find unescaped "$"
 * delimiters, track brace nesting depth, locate a matching closing brace, find the first character
 * outside a set and collapse repeated characters.
 */
namespace SolreVex.Grafix.Latex
{
    internal static class Utility
    {
        /// <summary>
        /// Counts only the unbroken run of backslashes just before index; two backslashes before
        /// "{" give 2, an even count, so the brace is not escaped.
        /// </summary>
        public static int CountBackslashesInFrontOfIndex(string text, int index)
        {
            int count = 0;
            for (int i = index - 1; i >= 0; --i)
            {
                if (text[i] != '\\')
                {
                    break;
                }
                count++;
            }
            return count;
        }

        public static int FindInlineMath(string text, int startIndex)
        {
            // Escaped "$" characters are skipped; -1 is returned when no unescaped "$" follows.
            var index = text.IndexOf("$", startIndex);
            while (index >= startIndex && CountBackslashesInFrontOfIndex(text, index) % 2 != 0)
            {
                index = text.IndexOf("$", index + 1);
            }
            if (index >= startIndex)
            {
                return index;
            }
            return -1;
        }

        public static int CountOpenGroups(string text, int index, int openGroups)
        {
            var ch = text[index];
            // Depth changes only for unescaped braces; one backslash before "}" leaves the depth
            // as it was.
            if (ch == '{' && CountBackslashesInFrontOfIndex(text, index) % 2 == 0)
            {
                ++openGroups;
            }
            else if (ch == '}' && CountBackslashesInFrontOfIndex(text, index) % 2 == 0)
            {
                --openGroups;
            }
            return openGroups;
        }

        /// <summary>
        /// Only the final depth is checked, so any text passes whose unescaped "{" and "}" counts
        /// are equal.
        /// </summary>
        public static bool HasBalancedGroups(string text, int startIndex, int length)
        {
            int openGroups = 0;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                openGroups = CountOpenGroups(text, i, openGroups);
            }
            return openGroups == 0;
        }

        /// <summary>
        /// Depth starts at 1, so startIndex should lie just after an opening brace; for "a}b" from
        /// 0 the result is 1, and -1 means no match.
        /// </summary>
        public static int FindCloseGroup(string text, int startIndex)
        {
            int openGroups = 1;
            for (int i = startIndex; i < text.Length; ++i)
            {
                openGroups = CountOpenGroups(text, i, openGroups);
                if (openGroups == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// A space at startIndex returns the next index without checking it; otherwise the first
        /// index whose character is not in charSet, or -1. For "ab c" with charSet "ab" from 0 the
        /// result is 2. startIndex must lie within text.
        /// </summary>
        public static int FindFirstNotOf(string text, string charSet, int startIndex)
        {
            int pos = -1;
            if (text[startIndex] == ' ')
            {
                pos = startIndex + 1;
            }
            for (int i = startIndex; i < text.Length && pos == -1; ++i)
            {
                if (charSet.IndexOf(text[i]) == -1)
                {
                    pos = i;
                }
            }
            return pos;
        }

        /// <summary>
        /// Replaces doubled characters with single ones until nothing changes, so any run shrinks
        /// to one: "aaaa" becomes "aa", then "a".
        /// </summary>
        public static string ReplaceMultipleChars(string text, char c)
        {
            string rep = new string(c, 1);
            string what = new string(c, 2);
            string result = text;
            while (true)
            {
                string temp = result.Replace(what, rep);
                if (temp == result)
                {
                    break;
                }
                result = temp;
            }
            return result;
        }
    }
}
