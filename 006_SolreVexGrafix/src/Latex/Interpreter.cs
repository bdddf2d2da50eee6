/*
 * Turns a string that mixes plain text with inline math into one WPF GeometryGroup. Read splits
 * the string, in order, into Text elements and Formula elements, the math being delimited by "\("
 * … "\)" or by unescaped "$" pairs. Draw then renders each element into the same group through a
 * single Work object, so every element starts where the previous one stopped. MakeTextGeometry
 * runs both steps on a fresh instance; because Read appends to the element list, a reused instance
 * needs Clear before reading new text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Interpreter
    {
        private List<Element> _elements = new List<Element>();

        public static GeometryGroup MakeTextGeometry(string text, Option option)
        {
            Interpreter interpreter = new Interpreter();
            interpreter.Read(text);
            return interpreter.Draw(option);
        }

        public void Read(string text)
        {
            // Text whose unescaped braces do not balance is dropped whole: no element is added, so
            // Draw returns an empty group.
            if (!IsValidMarkup(text))
            {
                return;
            }

            var i = 0;

            // Each pass emits the text before the earliest math span and then the span itself, and
            // resumes after its closing delimiter; once no span remains, the rest is plain text.
            while (i < text.Length)
            {
                var braceInlineMathStart = text.IndexOf("\\(", i);
                var braceInlineMathEnd = text.IndexOf("\\)", i);
                var dollarInlineMathStart = Utility.FindInlineMath(text, i);
                var dollarInlineMathEnd = dollarInlineMathStart != -1 ? Utility.FindInlineMath(text, dollarInlineMathStart + 1) : -1;
                // A start with no end after it is discarded; in "a \) b \(" the end sits at 2 and
                // the start at 7, so the brace pair is ignored.
                if (braceInlineMathEnd <= braceInlineMathStart) braceInlineMathStart = -1;
                if (dollarInlineMathEnd <= dollarInlineMathStart) dollarInlineMathStart = -1;

                // Either kind of pair qualifies; when both exist, the one that starts earlier is
                // taken.
                if ((braceInlineMathStart >= 0 && braceInlineMathEnd > braceInlineMathStart) || (dollarInlineMathStart >= 0 && dollarInlineMathEnd > dollarInlineMathStart))
                {
                    if ((braceInlineMathStart >= 0 && dollarInlineMathStart >= 0 && braceInlineMathStart < dollarInlineMathStart) || (braceInlineMathStart >= 0 && dollarInlineMathStart == -1))
                    {
                        var pos = i;
                        var length = braceInlineMathStart - pos;
                        ReadText(text.Substring(pos, length));

                        // For "x \(a\) y" the start is 2 and the end 5, giving text "x ", formula
                        // "a", and i resumes at 7 to read " y".
                        pos = braceInlineMathStart + "\\(".Length;
                        length = braceInlineMathEnd - pos;
                        ReadMath(text.Substring(pos, length));

                        i = braceInlineMathEnd + "\\)".Length;
                    }
                    else if ((braceInlineMathStart >= 0 && dollarInlineMathStart >= 0 && braceInlineMathStart > dollarInlineMathStart) || (braceInlineMathStart == -1 && dollarInlineMathStart >= 0))
                    {
                        var pos = i;
                        var length = dollarInlineMathStart - pos;
                        ReadText(text.Substring(pos, length));

                        // For "$x^2$" the delimiters are at 0 and 4, so the text before is empty,
                        // the formula is "x^2" and i becomes 5.
                        pos = dollarInlineMathStart + "$".Length;
                        length = dollarInlineMathEnd - pos;
                        ReadMath(text.Substring(pos, length));

                        i = dollarInlineMathEnd + "$".Length;
                    }
                }
                else
                {
                    ReadText(text.Substring(i, text.Length - i));
                    i = text.Length;
                }
            }
        }

        public void Clear()
        {
            _elements.Clear();
        }

        public GeometryGroup Draw(Option option)
        {
            GeometryGroup geo = new GeometryGroup();
            // Nonzero filling keeps overlapping glyph outlines solid instead of cutting holes
            // where they cross.
            geo.FillRule = FillRule.Nonzero;
            // One Work is shared by all elements, carrying the pen position and line height from
            // one element to the next.
            Work work = new Work();
            work.SizeFactor = option.SizeFactor;

            foreach (var element in _elements)
            {
                element.Draw(geo, option, work);
            }

            return geo;
        }

        private bool IsValidMarkup(string text)
        {
            return Utility.HasBalancedGroups(text, 0, text.Length);
        }

        private void ReadText(string text)
        {
            // Empty pieces, such as the text before math at the very start, add no element.
            if (text.Length > 0)
            {
                _elements.Add(new Text(text));
            }
        }

        private void ReadMath(string text)
        {
            if (text.Length > 0)
            {
                _elements.Add(new Formula(text));
            }
        }
    }
}
