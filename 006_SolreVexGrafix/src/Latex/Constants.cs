/*
 * Characters and strings that mark commands, groups, math delimiters and scripts in LaTeX-style
 * text, plus letter sets and a script scale factor.
 */
using System;

namespace SolreVex.Grafix.Latex
{
    internal static class Constants
    {
        public const double ScriptScale = 0.6;

        public const char Command = '\\';
        public const char OpenGroup = '{';
        public const char CloseGroup = '}';
        public const string Math = "$";
        /// <summary>
        /// Verbatim strings, so each holds a literal backslash and a parenthesis, two characters.
        /// </summary>
        public const string OpenMath = @"\(";
        public const string CloseMath = @"\)";
        public const char Subscript = '_';
        public const char Superscript = '^';

        public const string LowercaseLetters = "abcdefghijklmnopqrstuvwxyz";
        public const string UppercaseLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Built at compile time from both constants, giving all 52 ASCII letters.
        /// </summary>
        public const string Letters = LowercaseLetters + UppercaseLetters;
    }
}
