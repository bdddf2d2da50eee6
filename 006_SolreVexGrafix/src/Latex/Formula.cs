using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    /// <summary>
    /// Inline math parsed into elements: a command becomes a Symbol or a Space, "_" and "^" with
    /// one character or a {group} become a Subscript or Superscript, a {group} is a nested
    /// Formula, and every other run is Normal text. Draw runs the elements in order on the shared
    /// Work, so each continues where the previous one stopped.
    /// </summary>
    internal class Formula : MathElement
    {
        private List<MathElement> _elements = new List<MathElement>();

        public Formula(string text)
        {
            Read(Utility.ReplaceMultipleChars(text, ' '));
        }

        public override void Draw(GeometryGroup textGeo, Option option, Work work)
        {
            foreach (var element in _elements)
            {
                element.Draw(textGeo, option, work);
            }
        }

        private void Read(string text)
        {
            var i = 0;
            while (i < text.Length)
            {
                var ch = text[i];
                if (ch == Constants.Command)
                {
                    var end = FindCommandEnd(text, i);
                    var command = text.Substring(i, end - i);
                    if (Symbol.IsSymbolCommand(command))
                    {
                        _elements.Add(new Symbol(command));
                    }
                    else if (Space.IsSpaceCommand(command))
                    {
                        _elements.Add(new Space(command));
                    }
                    else
                    {
                        // An unknown command is shown as written.
                        _elements.Add(new Normal(command));
                    }
                    i = end;
                }
                else if (ch == Constants.Subscript || ch == Constants.Superscript)
                {
                    string argument;
                    var end = ReadArgument(text, i + 1, out argument);
                    if (ch == Constants.Subscript)
                    {
                        _elements.Add(new Subscript(argument));
                    }
                    else
                    {
                        _elements.Add(new Superscript(argument));
                    }
                    i = end;
                }
                else if (ch == Constants.OpenGroup)
                {
                    string group;
                    var end = ReadGroup(text, i, out group);
                    if (group.Length > 0)
                    {
                        _elements.Add(new Formula(group));
                    }
                    i = end;
                }
                else if (ch == Constants.CloseGroup)
                {
                    // A close brace without its opening one is skipped.
                    ++i;
                }
                else
                {
                    var end = i;
                    while (end < text.Length && !IsSpecial(text[end]))
                    {
                        ++end;
                    }
                    _elements.Add(new Normal(text.Substring(i, end - i)));
                    i = end;
                }
            }
        }

        private static bool IsSpecial(char ch)
        {
            return ch == Constants.Command || ch == Constants.Subscript || ch == Constants.Superscript
                || ch == Constants.OpenGroup || ch == Constants.CloseGroup;
        }

        /// <summary>
        /// A command is a backslash followed by letters ("\alpha"); a backslash followed by any
        /// other character is a one-character command ("\,", "\{", "\ "). A lone backslash at the
        /// end stands for itself. A command that, taken with the next character or the next
        /// command, is a symbol of the table ("\not=", "\not\subset") runs on over it.
        /// </summary>
        private static int FindCommandEnd(string text, int index)
        {
            var end = FindSingleCommandEnd(text, index);
            if (end < text.Length)
            {
                var next = text[end] == Constants.Command ? FindSingleCommandEnd(text, end) : end + 1;
                if (Symbol.IsSymbolCommand(text.Substring(index, next - index)))
                {
                    return next;
                }
            }
            return end;
        }

        private static int FindSingleCommandEnd(string text, int index)
        {
            if (index + 1 >= text.Length)
            {
                return text.Length;
            }
            var end = Utility.FindFirstNotOf(text, Constants.Letters, index + 1);
            if (end == -1)
            {
                return text.Length;
            }
            if (end == index + 1)
            {
                return index + 2;
            }
            return end;
        }

        /// <summary>
        /// Reads the argument of "_" or "^" starting at index: a {group}, a whole command or one
        /// character. Returns the index just past it.
        /// </summary>
        private static int ReadArgument(string text, int index, out string argument)
        {
            if (index >= text.Length)
            {
                argument = string.Empty;
                return text.Length;
            }
            if (text[index] == Constants.OpenGroup)
            {
                return ReadGroup(text, index, out argument);
            }
            var end = text[index] == Constants.Command ? FindCommandEnd(text, index) : index + 1;
            argument = text.Substring(index, end - index);
            return end;
        }

        /// <summary>
        /// Reads the group whose opening brace is at index. Returns the index just past the brace
        /// that closes it; a group that is never closed runs to the end of the text.
        /// </summary>
        private static int ReadGroup(string text, int index, out string content)
        {
            var close = Utility.FindCloseGroup(text, index + 1);
            if (close == -1)
            {
                content = text.Substring(index + 1);
                return text.Length;
            }
            content = text.Substring(index + 1, close - index - 1);
            return close + 1;
        }
    }
}
