/*
 * Wraps the TABLE, ODDROW and EVENROW styles of a resource dictionary together with the grid and
 * zebra switches of a page setting, for binding by the table editor. Colour, margin and padding
 * properties read and replace setters through StyleSetter, so every edit lands in the style
 * objects themselves. The zebra switch also decides whether the row styles are present in the
 * dictionary, while the class keeps its own references to them. The switch texts are read from XML
 * here but written back by PageSettings.WritePageSettingData, which takes TableGrid and TableZebra
 * from this object.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Xml;

using SolreVex.Report.Utils;

namespace SolreVex.Report.PageMaster.ViewModel
{
    /// <summary>
    /// The table settings of the editor: grid and zebra switches from a PageSetting element, the
    /// row colours of the ODDROW and EVENROW styles, and background, margin and padding of the
    /// TABLE style. Style changes are written into the styles at once; margin and padding are
    /// shown in whole millimetres while the style keeps WPF units.
    /// </summary>
    public class TableSettings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is the live dictionary the row styles are added to and removed from, so the change
        /// shows to anything looking up those keys.
        /// </summary>
        private readonly ResourceDictionary resources;
        /// <summary>
        /// Null when the dictionary holds no Style under the table key; the getters then return
        /// null or a zero Thickness.
        /// </summary>
        private readonly Style tableStyle;
        private string tableZebra;

        /// <summary>
        /// Without zebra colours the row styles are taken out of the dictionary and kept here;
        /// the editor adds them back only while it saves.
        /// </summary>
        public TableSettings(ResourceDictionary resources, XmlElement pageSetting)
        {
            this.resources = resources;
            tableStyle = resources[Constants.StyleKeyTable] as Style;
            // Both row styles are captured before TableZebra is set, because the zebra setter
            // below may remove them from the dictionary; in the other order they would be lost.
            OddRow = resources[Constants.StyleKeyOddRow] as Style;
            EvenRow = resources[Constants.StyleKeyEvenRow] as Style;

            TableGrid = ReadSwitch(pageSetting, Constants.RTPM_PAGESETTING_TABLEGRID, Constants.DefaultDoDrawTableGrid);
            // This runs the TableZebra setter, so constructing the object already takes the row
            // styles out of the dictionary when the switch is "False".
            TableZebra = ReadSwitch(pageSetting, Constants.RTPM_PAGESETTING_TABLEZEBRA, Constants.DefaultDoPaintTableZebra);
        }

        /// <summary>
        /// Kept even while out of the dictionary, so colour edits made with zebra off are in the
        /// style when it is put back.
        /// </summary>
        public Style OddRow { get; private set; }
        public Style EvenRow { get; private set; }

        /// <summary>"True" or "False".</summary>
        public string TableGrid { get; set; }

        /// <summary>
        /// "True" or "False". Switching it on puts the row styles back into the dictionary,
        /// switching it off takes them out.
        /// </summary>
        public string TableZebra
        {
            get { return tableZebra; }
            set
            {
                tableZebra = value;
                // The comparison is exact and case-sensitive; ReadSwitch yields only "True" or
                // "False", but any other text set from outside, such as "true", counts as off.
                if (tableZebra == "True")
                {
                    // The Contains check keeps Add from throwing on a key already present, for
                    // example when switching on twice; a row style missing at construction stays
                    // missing.
                    if (!resources.Contains(Constants.StyleKeyOddRow) && OddRow != null)
                    {
                        resources.Add(Constants.StyleKeyOddRow, OddRow);
                    }
                    if (!resources.Contains(Constants.StyleKeyEvenRow) && EvenRow != null)
                    {
                        resources.Add(Constants.StyleKeyEvenRow, EvenRow);
                    }
                }
                else
                {
                    // Removing a key that is absent does nothing, so switching off twice is
                    // harmless.
                    resources.Remove(Constants.StyleKeyOddRow);
                    resources.Remove(Constants.StyleKeyEvenRow);
                }
                Changed("TableZebra");
            }
        }

        public string OddRowForeground
        {
            // Null when the row style is missing, has no foreground setter, or its value is not a
            // SolidColorBrush.
            get { return StyleSetter.GetColor(OddRow, TextElement.ForegroundProperty); }
            set { SetColor(OddRow, TextElement.ForegroundProperty, value, "OddRowForeground"); }
        }

        public string OddRowBackground
        {
            get { return StyleSetter.GetColor(OddRow, TextElement.BackgroundProperty); }
            set { SetColor(OddRow, TextElement.BackgroundProperty, value, "OddRowBackground"); }
        }

        public string EvenRowForeground
        {
            get { return StyleSetter.GetColor(EvenRow, TextElement.ForegroundProperty); }
            set { SetColor(EvenRow, TextElement.ForegroundProperty, value, "EvenRowForeground"); }
        }

        public string EvenRowBackground
        {
            get { return StyleSetter.GetColor(EvenRow, TextElement.BackgroundProperty); }
            set { SetColor(EvenRow, TextElement.BackgroundProperty, value, "EvenRowBackground"); }
        }

        public string TableBackground
        {
            get { return StyleSetter.GetColor(tableStyle, TextElement.BackgroundProperty); }
            set { SetColor(tableStyle, TextElement.BackgroundProperty, value, "TableBackground"); }
        }

        public double MarginLeft
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.MarginProperty).Left); }
            set
            {
                // The whole Thickness is read, one side is replaced and the result is written back
                // as a new setter; with no margin setter yet, setting MarginLeft gives (px, 0, 0,
                // 0).
                Thickness margin = StyleSetter.GetThickness(tableStyle, Block.MarginProperty);
                margin.Left = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginLeft");
            }
        }

        public double MarginTop
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.MarginProperty).Top); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(tableStyle, Block.MarginProperty);
                margin.Top = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginTop");
            }
        }

        public double MarginRight
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.MarginProperty).Right); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(tableStyle, Block.MarginProperty);
                margin.Right = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginRight");
            }
        }

        public double MarginBottom
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.MarginProperty).Bottom); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(tableStyle, Block.MarginProperty);
                margin.Bottom = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginBottom");
            }
        }

        /// <summary>
        /// Padding works like margin but on the PaddingProperty setter of the same TABLE style.
        /// </summary>
        public double PaddingLeft
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.PaddingProperty).Left); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(tableStyle, Block.PaddingProperty);
                padding.Left = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingLeft");
            }
        }

        public double PaddingTop
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.PaddingProperty).Top); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(tableStyle, Block.PaddingProperty);
                padding.Top = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingTop");
            }
        }

        public double PaddingRight
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.PaddingProperty).Right); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(tableStyle, Block.PaddingProperty);
                padding.Right = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingRight");
            }
        }

        public double PaddingBottom
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(tableStyle, Block.PaddingProperty).Bottom); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(tableStyle, Block.PaddingProperty);
                padding.Bottom = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingBottom");
            }
        }

        /// <summary>
        /// "True" or "False" from the attribute, compared without case as PageMasterStyle does;
        /// the default when the attribute is missing.
        /// </summary>
        private static string ReadSwitch(XmlElement pageSetting, string attributeName, bool defaultValue)
        {
            if (!pageSetting.HasAttribute(attributeName))
            {
                // When the attribute is missing, the default bool is returned as text, so true
                // gives "True".
                return defaultValue.ToString();
            }
            // Only "true" in any case counts as on: "TRUE" gives "True", while "1" or "yes" give
            // "False".
            return (pageSetting.GetAttribute(attributeName).ToLower() == "true").ToString();
        }

        private void SetColor(Style style, DependencyProperty property, string colorText, string propertyName)
        {
            // A combo box that loses its items sends null; that is no choice.
            if (colorText != null)
            {
                // The colour text is parsed before the old setter is removed, so an unparseable
                // text throws and leaves the style unchanged.
                StyleSetter.SetColor(style, property, colorText);
                Changed(propertyName);
            }
        }

        private void SetThickness(DependencyProperty property, Thickness value, string propertyName)
        {
            // Margin and padding always go to the TABLE style, never to the row styles.
            StyleSetter.Set(tableStyle, property, value);
            Changed(propertyName);
        }

        private void Changed(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
