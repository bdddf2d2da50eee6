/*
 * Draws a run of plain text as glyph geometry at the pen position kept in Work. Without a wrap
 * width the whole string is drawn at once; with one, Draw splits it on spaces and draws each word
 * as its own Text so lines can break between words. DrawInner builds the outline, or only its
 * highlight box, at the current position and flattens it. It then either advances the pen along
 * the line or, when the word would pass the wrap width, moves the word to a new line below.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Text : Element
    {
        private string _text;
        /// <summary>
        /// Marks a piece already split out as a single word, so Draw does not split it again.
        /// </summary>
        protected bool _isWord;

        public Text(string text)
        {
            _text = text;
            _isWord = false;
        }

        public override void Draw(GeometryGroup textGeo, Option option, Work work)
        {
            // Wrap text if needed. If the wrapping option is not set then
            // draw the text as normal.
            if (!_isWord && option.MaxTextWidth != null)
            {
                // Split keeps empty entries for repeated spaces and each piece but the last gets
                // its space back, so "a  b" draws "a ", " " and "b".
                var words = _text.Split(' ');
                for (var i = 0; i < words.Length; ++i)
                {
                    var word = words[i];
                    if (i + 1 != words.Length)
                    {
                        word += ' ';
                    }
                    // Only a last piece can be empty here, as from trailing spaces, and it is
                    // skipped.
                    if (word.Length > 0)
                    {
                        // Setting _isWord sends the word straight to DrawInner, which ends the
                        // recursion.
                        new Text(word) { _isWord = true }.Draw(textGeo, option, work);
                    }
                }
            }
            else
            {
                DrawInner(textGeo, option, work);
            }
        }

        private void DrawInner(GeometryGroup textGeo, Option option, Work work)
        {
            // Determine text style.
            var isItalic = (option.TextStyle & TextStyle.Italic) != TextStyle.Regular;
            var isBold = (option.TextStyle & TextStyle.Bold) != TextStyle.Regular;
            var isUnderline = (option.TextStyle & TextStyle.Underline) != TextStyle.Regular;

            // Prevent potential divide by zero later.
            double pixelsPerDip = option.PixelsPerDip > 0 ? option.PixelsPerDip : 1.0;

            // The font is looked up by family name only.
            var typeFace = new Typeface(option.FontName);
            var format = new FormattedText(
                _text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                typeFace,
                option.TextSize * work.SizeFactor,
                new SolidColorBrush(option.TextColor),
                pixelsPerDip);

            if (isItalic)
            {
                format.SetFontStyle(System.Windows.FontStyles.Italic);
            }
            if (isBold)
            {
                format.SetFontWeight(FontWeights.Bold);
            }
            if (isUnderline)
            {
                format.SetTextDecorations(TextDecorations.Underline);
            }

            // In bounding-box mode the highlight geometry gives the text's box instead of glyph
            // outlines; both start at the pen position.
            var textGeometry = option.OnlyBoundingBox
                ? format.BuildHighlightGeometry(new Point(work.Right, work.Top))
                : format.BuildGeometry(new Point(work.Right, work.Top));
            // The geometry is flattened so the transform set below does not change the geometry
            // that was just built.
            // The tolerance follows the text size, as the drawing units are those of the data file.
            var flattenedTextGeometry = textGeometry.GetFlattenedPathGeometry(0.01 * option.TextSize * work.SizeFactor, ToleranceType.Absolute);

            TranslateTransform transform = null;
            // A word wraps when its right end would pass the limit; with limit 100, Right 90 and
            // width 20 it reaches 110, so it moves down. A word wider than the limit also moves
            // down when Right is 0.
            if (option.MaxTextWidth != null && work.Right + format.WidthIncludingTrailingWhitespace > option.MaxTextWidth.Value)
            {
                // The shift uses the old line height and Right before they change: the word moves
                // back to x 0 and down one line.
                transform = new TranslateTransform(-work.Right, work.Height);
                work.Right = format.WidthIncludingTrailingWhitespace;
                // Top grows by the finished line's height before Height is set to this word's
                // height, since the new line holds only this word so far.
                work.Top += work.Height;
                work.Height = format.Height;
            }
            else
            {
                work.Right += format.WidthIncludingTrailingWhitespace;
                // Height tracks the tallest piece on the current line, for use when the next line
                // starts.
                work.Height = Math.Max(work.Height, format.Height);
            }

            if (transform != null)
            {
                flattenedTextGeometry.Transform = transform;
            }
            textGeo.Children.Add(flattenedTextGeometry);
        }
    }
}
