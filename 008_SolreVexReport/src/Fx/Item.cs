/*
 * A base for inline items that add themselves to an inline collection, with an optional foreground
 * colour and a style.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SolreVex.Report.Fx
{
    public abstract class Item
    {
        public abstract void Accept(IItemVisitor visitor);

        public abstract void AddTo(ICollection<Inline> inlines, bool useFreeStyle);

        public Color? ForegroundColor { get; set; }

        protected Brush Foreground
        {
            // Each read builds a new brush, or returns null when no colour is set.
            get
            {
                return ForegroundColor != null
                    ? new SolidColorBrush((Color)ForegroundColor)
                    : null;
            }
        }

        public Style Style { private get; set; }

        public StyleCloner StyleCloner { private get; set; }

        protected Style GetStyle(bool useFreeStyle)
        {
            // When useFreeStyle is true, StyleCloner must be set, and the item receives its clone
            // instead of the assigned Style.
            return useFreeStyle ? StyleCloner.Clone(Style) : Style;
        }
    }
}
