/*
 * Converts carriage returns, line feeds, spaces and tabs to XML hexadecimal character references
 * and back, so whitespace survives places where it would otherwise be normalized.
 */
using System;
using System.Text;
using SolreVex.Report.LayoutElements;

namespace SolreVex.Report.Utils
{
    public static class StringHelpers
    {
        /// <summary>
        /// Each of the four characters is replaced separately, so "a b\n" becomes
        /// "a&amp;#x0020;b&amp;#x000A;". Other characters and existing entities are left as they
        /// are.
        /// </summary>
        public static string EncodeWhiteEntities(string textDevoidEntities)
        {
            StringBuilder builder = new StringBuilder(textDevoidEntities);

            return builder.
                Replace("\r", "&#x000D;").
                Replace("\n", "&#x000A;").
                Replace(" ", "&#x0020;").
                Replace("\t", "&#x0009;").ToString();
        }

        /// <summary>
        /// Reverses EncodeWhiteEntities and is callable as an extension on string. Only these four
        /// exact uppercase-hex references are recognized.
        /// </summary>
        public static string DecodeWhiteEntities(this string textWithEntities)
        {
            StringBuilder builder = new StringBuilder(textWithEntities);

            return builder.
               Replace("&#x000D;", "\r").
               Replace("&#x000A;", "\n").
               Replace("&#x0020;", " ").
               Replace("&#x0009;", "\t").ToString();
        }
    }
}
