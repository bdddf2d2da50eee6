/*
 * Turns one WPF Style from the report's XAML resources into a custom Word paragraph style.
 * ParseParagraphStyleNode must run first: it records the key, derives the style id and fills a
 * ParagraphStyle through Helper. GenerateParagraphStyle then builds a w:style based on the default
 * paragraph style, with shading, indentation, spacing, headline keep and outline settings and run
 * properties, and appends it to the given Styles element. The element it returns can be passed to
 * GenerateParagraphStyleHighlighted, which appends a recoloured copy when highlighting is
 * configured.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SolreVex.Report.Docx
{
    /// <summary>
    /// Captures Style node from Resources.xaml
    ///  and transust it to standard OOXML part.
    /// </summary>
    public sealed class NamedParagraphStyle
    {
        private string StyleKey { get; set; }
        /// <summary>
        /// Serves as both the StyleId and the StyleName of the generated w:style, and is compared
        /// with headline ids to decide heading behaviour.
        /// </summary>
        private string NamedStyleId { get; set; }
        /// <summary>
        /// Null until ParseParagraphStyleNode runs; GenerateParagraphStyle dereferences it at once,
        /// so calling that method first throws.
        /// </summary>
        public ParagraphStyle Style { get; private set; }


        public void ParseParagraphStyleNode(System.Windows.Style paragraphStyle, string styleKey)
        {
            this.StyleKey = styleKey;
            this.NamedStyleId = Helper.StyleKeyToStyleId(styleKey);
            this.Style = new ParagraphStyle();
            Helper.ParseParagraphXamlStyleToDocxStyle(paragraphStyle, this.Style);
        }

        public Style GenerateParagraphStyle(W.Styles wStyles)
        {
            var wStyle = new W.Style()
            {
                Type = StyleValues.Paragraph,
                StyleId = NamedStyleId,
                CustomStyle = true,
            };
            // Children go in the order name, basedOn, qFormat, pPr, rPr, which is the order
            // WordprocessingML expects inside w:style; basedOn ties every generated style to the
            // default paragraph style id.
            wStyle.Append(new W.StyleName() { Val = NamedStyleId });
            wStyle.Append(new W.BasedOn() { Val = Constants.DocxParagraphStyleId });
            wStyle.Append(new W.PrimaryStyle());

            var styleParagraphProperties = new W.StyleParagraphProperties();
            // Shading is written only when a background colour was parsed; a null or empty
            // Background leaves the paragraph unshaded.
            if (!string.IsNullOrEmpty(Style.Background))
            {
                styleParagraphProperties.Append(new W.Shading()
                {
                    Val = ShadingPatternValues.Clear,
                    Color = "auto",
                    Fill = Style.Background
                });
            }
            // Padding is in WPF units (1/96 inch), and multiplying by 15 gives twentieths of a
            // point (1/1440 inch), so a Padding.Left of 10 becomes Left "150".
            styleParagraphProperties.Append(new W.Indentation()
            {
                Left = Helper.ToInvariantString(this.Style.Padding.Left * 15),
                Right = Helper.ToInvariantString(this.Style.Padding.Right * 15)
            });
            // Top and bottom padding become space before and after the paragraph, using the same
            // factor of 15.
            styleParagraphProperties.Append(new W.SpacingBetweenLines()
            {
                Before = Helper.ToInvariantString(this.Style.Padding.Top * 15),
                After = Helper.ToInvariantString(this.Style.Padding.Bottom * 15),
                LineRule = LineSpacingRuleValues.Exact,
            });

            bool bHeadline = false;
            // A style counts as a headline when its id equals the id derived from any headline
            // key, so the match is made on ids, not raw keys.
            foreach (var key in Constants.StyleKeysHeadline)
            {
                if (NamedStyleId == Helper.StyleKeyToStyleId(key))
                {
                    bHeadline = true;
                    break;
                }
            }
            
            if (bHeadline)
            {
                // Keep-with-next and keep-lines stop a heading from being split or left alone at
                // the bottom of a page.
                styleParagraphProperties.KeepNext = new W.KeepNext();
                styleParagraphProperties.KeepLines = new W.KeepLines();
                // set outlineLvl to make the heading visiable in Navigation Pane
                int iLevel = -1;
                // The level comes from the id's last character: an id ending in 2 yields 1 after
                // the decrement. If that character is not a digit, TryParse sets iLevel to 0, the
                // decrement makes it -1, and no outline level is written.
                int.TryParse(NamedStyleId.Substring(NamedStyleId.Length - 1, 1), out iLevel);
                iLevel -= 1;
                if (iLevel >= 0)
                {
                    styleParagraphProperties.Append(new OutlineLevel() { Val = iLevel });
                }
            }
            wStyle.Append(styleParagraphProperties);

            var styleRunProperties = new W.StyleRunProperties();
            // Font, size, weight, decoration and colour go into rPr through Helper, which reads
            // the same ParagraphStyle.
            Helper.GenerateDocxRunStyle(styleRunProperties, this.Style);
            wStyle.Append(styleRunProperties);

            wStyles.Append(wStyle);

            // The caller can hand this element to GenerateParagraphStyleHighlighted as
            // wStylePlain.
            return wStyle;
        }

        public void GenerateParagraphStyleHighlighted(W.Styles wStyles,
            W.Style wStylePlain)
        {
            // With neither highlight flag set nothing is appended, so only the plain style exists.
            if (App.DataModel.Configuration.PageConfig.UseHighlightBackground
                || App.DataModel.Configuration.PageConfig.UseHighlightForeground)
            {// clone from non-highlight-color, then modify them
                // The clone carries basedOn, spacing, indentation and run settings over; only the
                // id, name, shading and colour are changed afterwards.
                var wStyleHighlight = (W.Style)wStylePlain.Clone();
                // Id and name are both derived from the plain style's id, keeping the pair equal
                // as GenerateParagraphStyle does.
                wStyleHighlight.StyleId = SolreVex.Report.Utils.StyleResourceHelper.MakeStyleKeyHighlighted(wStylePlain.StyleId);
                wStyleHighlight.StyleName = 
                    new StyleName() { Val = SolreVex.Report.Utils.StyleResourceHelper.MakeStyleKeyHighlighted(wStylePlain.StyleId), };

                if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
                {
                    // A style built by GenerateParagraphStyle already has pPr and rPr; these
                    // checks cover a style passed in without them.
                    if (wStyleHighlight.StyleParagraphProperties == null)
                    {
                        wStyleHighlight.StyleParagraphProperties = new StyleParagraphProperties();
                    }
                    // Assigning Shading replaces any shading that came from Background with the
                    // configured highlight colour.
                    wStyleHighlight.StyleParagraphProperties.Shading = new W.Shading()
                    {
                        Val = ShadingPatternValues.Clear,
                        Color = "auto",
                        Fill = SolreVex.Report.Utils.Color.ExtractRgb(App.DataModel.Configuration.PageConfig.HighlightBackground),
                    };
                }
                if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
                {
                    if (wStyleHighlight.StyleRunProperties == null)
                    {
                        wStyleHighlight.StyleRunProperties = new StyleRunProperties();
                    }
                    // The configured foreground replaces whatever run colour the plain style
                    // carried.
                    wStyleHighlight.StyleRunProperties.Color = new W.Color()
                    {
                        Val = SolreVex.Report.Utils.Color.ExtractRgb(App.DataModel.Configuration.PageConfig.HighlightForeground),
                    };
                }

                wStyles.Append(wStyleHighlight);
            }
        }
    }
}
