/*
 * Finds every occurrence of a search string in a paragraph's text, optionally case-sensitive and
 * optionally limited to whole words. Find first joins the paragraph's items into one string
 * through a private item visitor. It then scans that string with IndexOf under the current
 * culture. Each match is returned as the paragraph plus a start offset and length into the joined
 * string.
 */
using System.Collections.Generic;

namespace SolreVex.Report.Fx
{
    internal class TextRangeFinder
    {
        private ItemTextConcatenator _itemTextConcatenator;

        public TextRangeFinder(string searchedText, bool doMatchCase, bool doMatchWholeWord)
        {
            SearchedText = searchedText;
            DoMatchCase = doMatchCase;
            DoMatchWholeWord = doMatchWholeWord;
            _itemTextConcatenator = new ItemTextConcatenator();
        }

        public string SearchedText { get; private set; }
        public bool DoMatchCase { get; private set; }
        public bool DoMatchWholeWord { get; private set; }

        public List<FoundTextRange> Find(ParagraphEntry paragraph)
        {
            // Offsets in the result refer to this joined text; a line break adds an empty string,
            // so the text on either side of it is joined with no separator.
            string text = "";
            foreach (Item item in paragraph.Items)
            {
                _itemTextConcatenator.Concatenate(item, ref text);
            }

            List<FoundTextRange> foundTextRanges = new List<FoundTextRange>();
            if (text.Length > 0)
            {
                System.StringComparison comparison = System.StringComparison.CurrentCultureIgnoreCase;
                if (DoMatchCase)
                {
                    comparison = System.StringComparison.CurrentCulture;
                }

                int index = -1;
                // Restarting one past the last hit finds overlapping matches: searching "aa" in
                // "aaa" gives offsets 0 and 1.
                while ((index = text.IndexOf(SearchedText, index + 1, comparison)) >= 0)
                {
                    bool foundAsWholeWord = false;
                    if (DoMatchWholeWord)
                    {
                        foundAsWholeWord = IsWholeWordAt(text, index, SearchedText.Length);
                    }
                    if (!DoMatchWholeWord || foundAsWholeWord)
                    {
                        foundTextRanges.Add(new FoundTextRange(paragraph, index, SearchedText.Length));
                    }
                }
            }
            return foundTextRanges;
        }

        /// <summary>
        /// The start and end of the text count as boundaries; otherwise the neighbouring character
        /// must be whitespace or punctuation. Example: "cat" in "a cat." passes, with ' ' before
        /// and '.' after, while in "cats" the following 's' rejects it.
        /// </summary>
        private static bool IsWholeWordAt(string text, int position, int length)
        {
            // Does a separator char immediately preceed the specified position?
            if (position > 0)
            {
                char predChar = text[position - 1];
                if (!char.IsWhiteSpace(predChar) && !char.IsPunctuation(predChar))
                {
                    return false;
                }
            }

            // Does a separator char immediately follow the specified position?
            if (position + length < text.Length)
            {
                char succChar = text[position + length];
                if (!char.IsWhiteSpace(succChar) && !char.IsPunctuation(succChar))
                {
                    return false;
                }
            }

            return true;
        }

        public class FoundTextRange
        {
            public FoundTextRange(ParagraphEntry paragraph, int startIndex, int length)
            {
                Paragraph = paragraph;
                StartIndex = startIndex;
                Length = length;
            }

            public ParagraphEntry Paragraph { get; private set; }
            public int StartIndex { get; private set; }
            public int Length { get; private set; }
            /// <summary>
            /// Equal when the paragraphs compare equal with == and both offset and length match.
            /// </summary>
            public bool IsEqualTo(FoundTextRange rhs)
            {
                return (Paragraph == rhs.Paragraph && StartIndex == rhs.StartIndex && Length == rhs.Length);
            }
        }

        private class ItemTextConcatenator : IItemVisitor
        {
            private string _itemText;

            /// <summary>
            /// _itemText is reset before each visit, so an item whose visit sets nothing adds
            /// nothing instead of repeating the previous item's text.
            /// </summary>
            public void Concatenate(Item item, ref string text)
            {
                _itemText = null;
                item.Accept(this);
                if (_itemText != null)
                {
                    text += _itemText;
                }
            }

            public void visit(RunItem runItem)
            {
                _itemText = runItem.Text;
            }

            public void visit(LineBreakItem lineBreakItem)
            {
                _itemText = "";
            }
        }
    }
}
