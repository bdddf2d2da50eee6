/*
 * Holds a key with optional modifier keys and formats it for display as localized modifier labels
 * joined to the key name with plus signs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SolreVex.Report.ViewModel
{
	/// <summary>
	/// Class for ショートカットキーを含むコンポーネントであることを示す。
	/// </summary>
	public class ShortcutKey
	{
        public ShortcutKey(ModifierKeys modifierKey, Key key) {
            ModifierKey = modifierKey;
            Key = key;
        }


        /// <summary>
        /// ModifierKey keeps its default of ModifierKeys.None, so ToString prints the key name
        /// alone.
        /// </summary>
        public ShortcutKey(Key key) {
            Key = key;
        }


        public ModifierKeys ModifierKey { get; set; }


        public Key Key { get; set; }


        /// <summary>
        /// Example: Control|Shift with Key.S gives the Ctrl resource text, the Shift resource text
        /// and S, joined by "+". With no modifiers the result is just S.
        /// </summary>
        public override string ToString() {
            var s = "";

            var modifierKeys = TranslateModifierKey(ModifierKey);
            if (modifierKeys.Count > 0) {
                s += string.Join("+", modifierKeys.Select(i => i));
                s += "+";
            }

            s += Key.ToString();

            return s;
        }

        /// <summary>
        /// Modifiers are listed in a fixed order (Windows, Control, Shift, Alt) regardless of how
        /// the flags were combined. A missing resource adds null, which string.Join prints as an
        /// empty piece.
        /// </summary>
        private static List<string> TranslateModifierKey(ModifierKeys modifierKey) {
            var list = new List<string>();

            if ((modifierKey & ModifierKeys.Windows) != 0) {
                list.Add((string)Application.Current.TryFindResource("MFCommonWin"));
            }
            if ((modifierKey & ModifierKeys.Control) != 0) {
                list.Add((string)Application.Current.TryFindResource("MFCommonCtrl"));
            }
            if ((modifierKey & ModifierKeys.Shift) != 0) {
                list.Add((string)Application.Current.TryFindResource("MFCommonShift"));
            }
            if ((modifierKey & ModifierKeys.Alt) != 0) {
                list.Add((string)Application.Current.TryFindResource("MFCommonAlt"));
            }

            return list;
        }
    }
}
