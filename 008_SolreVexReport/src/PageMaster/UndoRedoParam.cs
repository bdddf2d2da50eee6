/*
 * Carries what an undo or redo of a worksheet header and footer change needs. That is the kind of
 * action, the previous grid with its row and column definitions and element order, the previous
 * background, and one PropertySaver per element. The class only stores these values and restores
 * nothing itself.
 */
#region NameSpace

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

#endregion

namespace SolreVex.Report.PageMaster
{
    class UndoRedoParam
    {
        public UndoRedoType UndoRedoType { get; set; }

        /// <summary>
        /// 保存之前Worksheet的设置（HeaderFooterGrid与HeaderFooterElement的顺序、Grid里的行列数）
        /// </summary>
        public Grid PreviousHeaderFooterGrid { get; set; }

        /// <summary>
        /// 保存之前Worksheet中页眉页脚元素的次序
        /// </summary>
        public UIElement[] PreviousHeaderFooterElements { get; set; }

        public RowDefinition[] PreviousRowDefinitions { get; set; }

        public ColumnDefinition[] PreviousColumnDefinitions { get; set; }

        public Brush PreviousHeaderFooterBackground { get; set; }

        /// <summary>
        /// 保存之前Worksheet中页眉页脚元素的属性
        /// </summary>
        public List<PropertySaver> PreviousHeaderFooterElementProperties { get; set; }
    }
}
