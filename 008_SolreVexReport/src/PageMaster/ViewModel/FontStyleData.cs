/*
 * Adapts one WPF Style for two-way binding in the page master font editor. Each getter reads the
 * style's setter for one dependency property through StyleSetter and falls back to null, Normal or
 * None when the style sets nothing. Each setter writes the setter straight back into the same
 * Style object and then calls Changed. Changed raises PropertyChanged for the binding and then
 * notifySampleEventHandler so the sample text is redrawn. String setters ignore null. Margin and
 * padding pass through ResolutionHelper's rounding in both directions, so the style always holds
 * WPF units and the editor always sees millimetres.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

using SolreVex.Report.Utils;
using TextDecoration = SolreVex.Report.Utils.TextDecoration;

namespace SolreVex.Report.PageMaster.ViewModel
{
    /// <summary>
    /// One text style of the page master (H1 ... REF) as the editor's font page shows it. Every
    /// change is written at once into the style's setters, so saving the resource dictionary
    /// saves it. Margin and padding are shown in whole millimetres; the style keeps WPF units.
    /// </summary>
    public class FontStyleData : INotifyPropertyChanged
    {
        /// <summary>
        /// Takes no arguments; listeners re-read whichever properties they need from this object.
        /// </summary>
        public delegate void FontEventHandler();

        /// <summary>Raised after every change so the editor can redraw its sample text.</summary>
        public event FontEventHandler notifySampleEventHandler;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The only state kept: the very Style instance stored in the dictionary, so every write
        /// here is visible at once to anything that uses that dictionary.
        /// </summary>
        private readonly Style style;

        /// <summary>
        /// Only the style and key are kept; the key becomes StyleName, which the editor uses to
        /// tell styles apart.
        /// </summary>
        public FontStyleData(ResourceDictionary resources, string key, Style style)
        {
            // The style is the one held in resources under key; it is changed in place.
            this.style = style;
            StyleName = key;
        }

        public string StyleName { get; private set; }

        /// <summary>Family name such as "Arial"; null when the style sets none.</summary>
        public string FontFamily
        {
            get
            {
                // The "as" cast turns both a missing setter and a value of another type into null.
                FontFamily family = StyleSetter.Get(style, TextElement.FontFamilyProperty) as FontFamily;
                return family == null ? null : family.Source;
            }
            set
            {
                // A combo box that loses its items sends null; that is no choice.
                if (value != null)
                {
                    StyleSetter.Set(style, TextElement.FontFamilyProperty, new FontFamily(value));
                    Changed("FontFamily");
                }
            }
        }

        /// <summary>Size as text, "16" for 16.0, matching the editor's size list.</summary>
        public string FontSize
        {
            get
            {
                object size = StyleSetter.Get(style, TextElement.FontSizeProperty);
                // Invariant culture keeps the decimal point fixed: 16.0 gives "16" and 10.5 gives
                // "10.5", never "10,5", so the text matches the size list in any locale.
                return size == null ? null : ((double)size).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                if (value != null)
                {
                    // The text is parsed with the same invariant culture as the getter writes it;
                    // text that is not a number throws FormatException out of this setter.
                    StyleSetter.Set(style, TextElement.FontSizeProperty, double.Parse(value, CultureInfo.InvariantCulture));
                    Changed("FontSize");
                }
            }
        }

        public FontStyle FontStyle
        {
            get
            {
                object fontStyle = StyleSetter.Get(style, TextElement.FontStyleProperty);
                // A style without a FontStyle setter reads as Normal, so the editor cannot tell
                // "unset" from "explicitly Normal"; the setter always writes a setter, even for
                // Normal.
                return fontStyle == null ? FontStyles.Normal : (FontStyle)fontStyle;
            }
            set
            {
                StyleSetter.Set(style, TextElement.FontStyleProperty, value);
                Changed("FontStyle");
            }
        }

        public FontWeight FontWeight
        {
            get
            {
                object fontWeight = StyleSetter.Get(style, TextElement.FontWeightProperty);
                return fontWeight == null ? FontWeights.Normal : (FontWeight)fontWeight;
            }
            set
            {
                StyleSetter.Set(style, TextElement.FontWeightProperty, value);
                Changed("FontWeight");
            }
        }

        /// <summary>
        /// The location of the style's first text decoration; None when it has none.
        /// </summary>
        public TextDecoration TextDecoration
        {
            get
            {
                TextDecorationCollection decorations = StyleSetter.Get(style, Inline.TextDecorationsProperty) as TextDecorationCollection;
                // No setter and an empty collection both read as None; the setter writes an empty
                // collection for None, so None survives a round trip.
                if (decorations == null || decorations.Count == 0)
                {
                    return TextDecoration.None;
                }
                // Only the first decoration is looked at, and any location not listed, in practice
                // Underline, maps to Underline.
                switch (decorations[0].Location)
                {
                    case TextDecorationLocation.OverLine:
                        return TextDecoration.OverLine;
                    case TextDecorationLocation.Strikethrough:
                        return TextDecoration.Strikethrough;
                    case TextDecorationLocation.Baseline:
                        return TextDecoration.Baseline;
                    default:
                        return TextDecoration.Underline;
                }
            }
            set
            {
                // A fresh collection replaces whatever the style held, so choosing one decoration
                // drops all others; None adds nothing to it.
                TextDecorationCollection decorations = new TextDecorationCollection();
                switch (value)
                {
                    case TextDecoration.OverLine:
                        decorations.Add(new System.Windows.TextDecoration { Location = TextDecorationLocation.OverLine });
                        break;
                    case TextDecoration.Strikethrough:
                        decorations.Add(new System.Windows.TextDecoration { Location = TextDecorationLocation.Strikethrough });
                        break;
                    case TextDecoration.Underline:
                        decorations.Add(new System.Windows.TextDecoration { Location = TextDecorationLocation.Underline });
                        break;
                    case TextDecoration.Baseline:
                        decorations.Add(new System.Windows.TextDecoration { Location = TextDecorationLocation.Baseline });
                        break;
                }
                StyleSetter.Set(style, Inline.TextDecorationsProperty, decorations);
                Changed("TextDecoration");
            }
        }

        /// <summary>"#AARRGGBB"; null when the style sets no foreground.</summary>
        public string Foreground
        {
            // Conversion between the brush and the "#AARRGGBB" text is left to StyleSetter's
            // colour helpers.
            get { return StyleSetter.GetColor(style, TextElement.ForegroundProperty); }
            set
            {
                if (value != null)
                {
                    StyleSetter.SetColor(style, TextElement.ForegroundProperty, value);
                    Changed("Foreground");
                }
            }
        }

        public string Background
        {
            get { return StyleSetter.GetColor(style, TextElement.BackgroundProperty); }
            set
            {
                if (value != null)
                {
                    StyleSetter.SetColor(style, TextElement.BackgroundProperty, value);
                    Changed("Background");
                }
            }
        }

        /// <summary>
        /// "True" when the style has its own foreground; styles without one (the content rows
        /// take the zebra colours) are not given one.
        /// </summary>
        public string EnableForeground
        {
            // Gives "True" or "False" as text from bool.ToString, depending only on whether a
            // foreground setter exists.
            get { return (StyleSetter.Get(style, TextElement.ForegroundProperty) != null).ToString(); }
        }

        public string EnableBackground
        {
            get { return (StyleSetter.Get(style, TextElement.BackgroundProperty) != null).ToString(); }
        }

        public double MarginLeft
        {
            // The stored left margin is in WPF units and is shown through RoundPxToMm; the setter
            // goes back through RoundMmToPx, so both directions round.
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Left); }
            set
            {
                // Thickness is a struct, so this is a copy: one side is changed and the whole
                // value is written back, keeping the other three sides as they were read.
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Left = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginLeft");
            }
        }

        public double MarginTop
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Top); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Top = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginTop");
            }
        }

        public double MarginRight
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Right); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Right = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginRight");
            }
        }

        public double MarginBottom
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.MarginProperty).Bottom); }
            set
            {
                Thickness margin = StyleSetter.GetThickness(style, Block.MarginProperty);
                margin.Bottom = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.MarginProperty, margin, "MarginBottom");
            }
        }

        public double PaddingLeft
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.PaddingProperty).Left); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(style, Block.PaddingProperty);
                padding.Left = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingLeft");
            }
        }

        public double PaddingTop
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.PaddingProperty).Top); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(style, Block.PaddingProperty);
                padding.Top = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingTop");
            }
        }

        public double PaddingRight
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.PaddingProperty).Right); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(style, Block.PaddingProperty);
                padding.Right = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingRight");
            }
        }

        public double PaddingBottom
        {
            get { return ResolutionHelper.RoundPxToMm(StyleSetter.GetThickness(style, Block.PaddingProperty).Bottom); }
            set
            {
                Thickness padding = StyleSetter.GetThickness(style, Block.PaddingProperty);
                padding.Bottom = ResolutionHelper.RoundMmToPx(value);
                SetThickness(Block.PaddingProperty, padding, "PaddingBottom");
            }
        }

        /// <summary>
        /// Shared by all eight margin and padding setters; the full thickness is stored as one
        /// setter value.
        /// </summary>
        private void SetThickness(DependencyProperty property, Thickness value, string propertyName)
        {
            StyleSetter.Set(style, property, value);
            Changed(propertyName);
        }

        /// <summary>
        /// Called only after the style has been written, so handlers of both events read the new
        /// value.
        /// </summary>
        private void Changed(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // The binding is told first, then the sample is redrawn; either event may have no
                // listeners, hence the null checks.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            if (notifySampleEventHandler != null)
            {
                notifySampleEventHandler();
            }
        }
    }
}
