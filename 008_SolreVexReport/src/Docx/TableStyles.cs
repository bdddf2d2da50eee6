using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using SolreVex.Report.Utils;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using Color = SolreVex.Report.Utils.Color;

namespace SolreVex.Report.Docx
{
    /// <summary>
    /// Holds the Word table style for one table style id. ParseTableStyle must run before
    /// GenerateTableStyle: generation reads TableStyle.Padding and writes ContentStyle, so both
    /// must be set by then.
    /// </summary>
    public class TableStyles
    {
        #region Some important properties
        /// <summary>
        /// Id to identify a table style, the style id is shared among the tables with the same table style
        /// </summary>
        public string StyleId { get; set; }

        /// <summary>
        /// <see cref="ParagraphStyle"/> used in the table
        /// </summary>
        public ParagraphStyle TableStyle { get; set; }

        /// <summary>
        /// <see cref="ParagraphStyle"/> used in the table header
        /// </summary>
        public ParagraphStyle HeaderStyle { get; set; }

        /// <summary>
        /// <see cref="ParagraphStyle"/> used in the table content
        /// </summary>
        public ParagraphStyle ContentStyle { get; set; }

        /// <summary>
        /// Is table content line drawn in docx file
        /// </summary>
        public bool HasGrid { get; set; }

        /// <summary>
        /// Is table content zebra drawn in docx file
        /// </summary>
        public bool IsZebra { get; set; }

        /// <summary>
        /// Foreground color of content odd row in RGB
        /// </summary>
        public string OddRowContentForeground { get; set; }

        /// <summary>
        /// Background color of content odd row in RGB
        /// </summary>
        public string OddRowContentBackground { get; set; }

        /// <summary>
        /// Foreground color of content even row in RGB
        /// </summary>
        public string EvenRowContentForeground { get; set; }

        /// <summary>
        /// Background color of content even row in RGB
        /// </summary>
        public string EvenRowContentBackground { get; set; }

        #endregion // Some important properties

        #region Zebra Styles

        /// <summary>
        /// Read and save the odd row style originally defined by WPF xaml file, 
        /// save Foreground and Background color in RGB
        /// </summary>
        /// <param name="styleOddRow">content row style defined by WPF xaml file</param>
        private void ParseOddRowStyle(System.Windows.Style styleOddRow)
        {
            // A missing ODDROW key gives null here, and reading Setters then throws. Every entry
            // is cast to Setter, so any other setter type in the style throws
            // InvalidCastException.
            foreach (var setter in styleOddRow.Setters)
            {
                // Null-valued setters are skipped, so the colour keeps its earlier value, or stays
                // null if nothing sets it.
                if (((Setter)setter).Value == null) continue;
                switch (((Setter)setter).Property.Name)
                {
                    case "Foreground":   // style "Foreground"
                        {
                            // Only a SolidColorBrush is accepted; any other brush type throws on
                            // this cast. Its ToString gives the #AARRGGBB form that is passed to
                            // ExtractRgb.
                            OddRowContentForeground = Color.ExtractRgb(((SolidColorBrush)((Setter)setter).Value).ToString());
                            break;
                        }
                    case "Background":   // style "Background"
                        {
                            // If the style sets Background more than once, the last setter wins.
                            OddRowContentBackground = Color.ExtractRgb(((SolidColorBrush)((Setter)setter).Value).ToString());
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Read and save the even row style originally defined by WPF xaml file, 
        /// and save Foreground and Background color in RGB
        /// </summary>
        /// <param name="styleEven">content row style defined by WPF xaml file</param>
        private void ParseEvenRowStyle(System.Windows.Style styleEven)
        {
            // Mirrors ParseOddRowStyle for EVENROW, with the same null-style, setter-cast and
            // brush-type rules.
            foreach (var setter in styleEven.Setters)
            {
                if (((Setter)setter).Value == null) continue;
                switch (((Setter)setter).Property.Name)
                {
                    case "Foreground":   // style "Foreground"
                        {
                            EvenRowContentForeground = Color.ExtractRgb(((SolidColorBrush)((Setter)setter).Value).ToString());
                            break;
                        }
                    case "Background":   // style "Background"
                        {
                            EvenRowContentBackground = Color.ExtractRgb(((SolidColorBrush)((Setter)setter).Value).ToString());
                            break;
                        }
                }
            }
        }
        #endregion // Zebra Styles

        #region One methods called from outside world
        /// <summary>
        /// Parse table related styles defined by WPF xaml file, save them as docx table style which will be used to construct the real table styles
        /// </summary>
        /// <param name="resourceStyles"></param>
        public void ParseTableStyle(ResourceDictionary resourceStyles, string tableStyleId)
        {
            // save table style id
            StyleId = tableStyleId;

            // parse 'TABLE' related style and constructure a docx table style based on this style
            System.Windows.Style styleTable = resourceStyles["TABLE"] as System.Windows.Style;
            // The TABLE style is parsed for every style id, because GenerateTableStyleProperties
            // always reads TableStyle.Padding.
            TableStyle = new ParagraphStyle();
            Helper.ParseParagraphXamlStyleToDocxStyle(styleTable, TableStyle);

            // if table style is normal, and style content is normal/headersmall/contentsmall, need to parse more style details
            if (tableStyleId == Constants.DocxTableStyleId || tableStyleId == Constants.DocxTableContentSmallStyleId) // normal table
            {
                // parse 'HEADER/HEADERSAMLL' related style and constructure a docx header style based on this style
                System.Windows.Style styleHeader =
                    (tableStyleId == Constants.DocxTableContentSmallStyleId) ?
                    resourceStyles["HEADERSMALL"] as System.Windows.Style
                    :
                    resourceStyles["HEADER"] as System.Windows.Style;
                // The SMALL header and content variants are picked only for the content-small id;
                // the normal id uses HEADER and CONTENT.
                HeaderStyle = new ParagraphStyle();
                Helper.ParseParagraphXamlStyleToDocxStyle(styleHeader, HeaderStyle);

                // parse 'CONTENT/CONTENTSAMLL' related style and constructure a docx content style based on this style
                System.Windows.Style styleContent =
                    (tableStyleId == Constants.DocxTableContentSmallStyleId) ?
                    resourceStyles["CONTENTSMALL"] as System.Windows.Style
                    :
                    resourceStyles["CONTENT"] as System.Windows.Style;
                ContentStyle = new ParagraphStyle();
                Helper.ParseParagraphXamlStyleToDocxStyle(styleContent, ContentStyle);

                // parse detail zebra style, save "Foreground" and "Background" for 'ODDROW' & 'EVENROW'
                ParseOddRowStyle(resourceStyles["ODDROW"] as System.Windows.Style);
                // Both row colour sets are parsed even when zebra is off; GenerateRowStyles reads
                // them only when IsZebra is true.
                ParseEvenRowStyle(resourceStyles["EVENROW"] as System.Windows.Style);

                // use the Zebra configuration defined in configure xml
                IsZebra = App.DataModel.Configuration.PageConfig.PreviewZebra;
            }
            else if (tableStyleId == Constants.DocxStaticTableOnlyGridStyleId)      // static table
            {
                // parse 'STATICHEADER' related style and constructure a docx header style based on this style
                System.Windows.Style styleHeader = resourceStyles["STATICHEADER"] as System.Windows.Style;
                // Static tables read no row colours and never assign IsZebra, so it keeps its
                // current value (false on a new instance).
                HeaderStyle = new ParagraphStyle();
                Helper.ParseParagraphXamlStyleToDocxStyle(styleHeader, HeaderStyle);

                // parse 'STATICCONTENT' related style and constructure a docx content style based on this style
                System.Windows.Style styleContent = resourceStyles["STATICCONTENT"] as System.Windows.Style;
                ContentStyle = new ParagraphStyle();
                Helper.ParseParagraphXamlStyleToDocxStyle(styleContent, ContentStyle);
            }

            // use the GridLine configuration defined in configure xml
            HasGrid = App.DataModel.Configuration.PageConfig.DrawGridLine;
        }

        /// <summary>
        /// Generate Docx table cell border style based on docx table cell padding, border thickness etc. defined in docx styles
        /// </summary>
        /// <param name="wTableCellProps">parent node of docx table cell border</param>
        private void GenerateDocxTableBorderStyle(OpenXmlElement wTableCellProps)
        {
            // Border size is written in eighths of a point. Example: factor 1 and thickness 1 give
            // 1 * 1 * 6 = 6, which is 0.75 pt. The product is truncated to an integer before
            // clamping.
            double xamlBorderThickness = Double.Parse(Constants.DefaultXamlTableCellBorderThickness, CultureInfo.InvariantCulture);
            UInt32Value docxBorderThickness = (UInt32)(Constants.DocxDefaultTableCellBorderThicknessFactor * xamlBorderThickness * 6);
            // Keeps the size within 2..96, the range Word accepts for border widths (0.25 pt to 12
            // pt).
            docxBorderThickness = Math.Min(Math.Max(2, docxBorderThickness), 96);
            var colorString = Constants.DefaultXamlTableCellBorderBrushColor;
            var borderValue = BorderValues.Single;

            TableCellBorders wTableCellBorders = new TableCellBorders();
            TopBorder wTableCellTopBorder = new TopBorder { Val = borderValue, Color = colorString, Size = docxBorderThickness };
            LeftBorder wTableCellLeftBorder = new LeftBorder { Val = borderValue, Color = colorString, Size = docxBorderThickness };
            BottomBorder wTableCellBottomBorder = new BottomBorder { Val = borderValue, Color = colorString, Size = docxBorderThickness };
            RightBorder wTableCellRightBorder = new RightBorder { Val = borderValue, Color = colorString, Size = docxBorderThickness };
            InsideHorizontalBorder wTableCellInsideHorizontalBorder = new InsideHorizontalBorder { Val = borderValue, Color = colorString, Size = docxBorderThickness };
            InsideVerticalBorder wTableCellInsideVerticalBorder = new InsideVerticalBorder { Val = borderValue, Color = colorString, Size = docxBorderThickness };

            // The append order follows the schema order for cell borders (top, left, bottom,
            // right, insideH, insideV). Reordering can make Word reject the file.
            wTableCellBorders.Append(wTableCellTopBorder);
            wTableCellBorders.Append(wTableCellLeftBorder);
            wTableCellBorders.Append(wTableCellBottomBorder);
            wTableCellBorders.Append(wTableCellRightBorder);
            wTableCellBorders.Append(wTableCellInsideHorizontalBorder);
            wTableCellBorders.Append(wTableCellInsideVerticalBorder);

            // The parent can be cell properties or table properties; both callers pass the same
            // border set.
            wTableCellProps.Append(wTableCellBorders);
        }

        /// <summary>
        /// Generate Docx table cell padding style based on docx table cell padding defined in docx styles
        /// </summary>
        /// <param name="cellPadding"></param>
        /// <returns></returns>
        private TableCellMarginDefault GenerateTableCellMarginDefault(Thickness cellPadding)
        {
            // Padding is in WPF units (1/96 inch) and Word margins are in twips (1/1440 inch),
            // hence the factor of 15. Example: a padding of 4 becomes 60 twips.
            TableCellMarginDefault wCellMargin = new TableCellMarginDefault();
            // Left and right margins are cast to short, so padding values above about 2184
            // overflow.
            wCellMargin.TableCellLeftMargin = new TableCellLeftMargin
            {
                Type = TableWidthValues.Dxa,
                Width = (Int16Value)(short)(cellPadding.Left * 15)
            };
            wCellMargin.TableCellRightMargin = new TableCellRightMargin
            {
                Type = TableWidthValues.Dxa,
                Width = (Int16Value)(short)(cellPadding.Right * 15)
            };
            // Top and bottom margins are string widths, so they are written through the
            // invariant-culture helper.
            wCellMargin.TopMargin = new TopMargin
            {
                Type = TableWidthUnitValues.Dxa,
                Width = Helper.ToInvariantString(cellPadding.Top * 15)
            };
            wCellMargin.BottomMargin = new BottomMargin
            {
                Type = TableWidthUnitValues.Dxa,
                Width = Helper.ToInvariantString(cellPadding.Bottom * 15)
            };

            return wCellMargin;
        }

        /// <summary>
        /// Generate Docx row style
        /// </summary>
        /// <param name="wStyle">parent node of docx row style</param>
        /// <param name="paraStyle">docx row style parsed from xaml config file</param>
        /// <param name="wTableStyleOverrideValue">docx row style id</param>
        /// <param name="backgroundColor">background color of this type of row</param>
        private void GenerateDocxRowStyle(Style wStyle, ParagraphStyle paraStyle, TableStyleOverrideValues wTableStyleOverrideValue, string backgroundColor)
        {
            // generate row style node
            TableStyleProperties wTableStyleProps = new TableStyleProperties
            {
                Type = wTableStyleOverrideValue
            };

            // The run style must be appended before the cell properties, because the schema
            // expects rPr before tcPr inside a table style override.
            RunPropertiesBaseStyle wTableRunStyle = new RunPropertiesBaseStyle();
            // only header style and zebra row style will write run and paragraph style
            // content style will be written into overall table style since for normal table all the content uses the same style
            // paragraph style in a single row style can not be written to avoid error
            if ((string)(wStyle.StyleId) != Constants.DocxStaticTableOnlyGridStyleId)
            {
                Helper.GenerateDocxRunStyle(wTableRunStyle, paraStyle);
                wTableStyleProps.Append(wTableRunStyle);
            }

            // generate table cell style between styles, and background shading
            TableCellProperties wTableCellProps = new TableCellProperties();
            // Borders come before shading because tcBorders precedes shd in the cell property
            // schema order.
            if (HasGrid == true)
                GenerateDocxTableBorderStyle(wTableCellProps);
            // Static-grid tables get borders only: no run style and no shading.
            if ((string)(wStyle.StyleId) != Constants.DocxStaticTableOnlyGridStyleId)
            {
                Shading wShading = new Shading()
                {
                    Fill = backgroundColor
                };
                wTableCellProps.Append(wShading);
            }

            // One override element is produced per call, so header, odd band and even band each
            // add their own child to wStyle.
            wTableStyleProps.Append(wTableCellProps);
            wStyle.Append(wTableStyleProps);
        }

        /// <summary>
        /// Generate Docx table header row style
        /// </summary>
        /// <param name="wStyle"></param>
        private void GenerateHeaderStyle(Style wStyle)
        {
            // parent node of docx header row style
            GenerateDocxRowStyle(wStyle, HeaderStyle, TableStyleOverrideValues.FirstRow, HeaderStyle.Background);
        }

        /// <summary>
        /// Generate Docx zebra row style
        /// </summary>
        /// <param name="wStyle"></param>
        /// <param name="styleKey">zebra row style key define in xaml config file</param>
        /// <param name="foregroundColor">foreground color of this type of row</param>
        /// <param name="backgroundColor">background color of this type of row</param>
        private void GenerateZebraRowStyle(Style wStyle, string styleKey, string foregroundColor, string backgroundColor)
        {
            // Foreground is set on the shared ContentStyle only for this call, so the run style of
            // this band carries the band's colour.
            ContentStyle.Foreground = foregroundColor;
            //for normal table, odd row use OddBanding style defined by word, even row use EvenBanding
            TableStyleOverrideValues tableStyle = (styleKey == "ODDROW") ? TableStyleOverrideValues.Band1Horizontal : TableStyleOverrideValues.Band2Horizontal;
            GenerateDocxRowStyle(wStyle, ContentStyle, tableStyle, backgroundColor);
            // It is reset afterwards, which also drops any foreground parsed from the CONTENT
            // style. The table-wide run style is written earlier, in GenerateTableStyleProperties,
            // so it is not affected.
            ContentStyle.Foreground = null;
        }

        /// <summary>
        /// Generate Docx table content row styles
        /// </summary>
        /// <param name="wStyle"></param>
        private void GenerateRowStyles(Style wStyle)
        {
            // use the predefined parameters in row style for zebra generation
            string oddFG = "";
            // With zebra off, both bands get identical values, so odd and even rows look the same.
            string oddBG = "";

            string evenFG = "";
            string evenBG = "";

            if (IsZebra == true)
            {
                oddFG = OddRowContentForeground;
                oddBG = OddRowContentBackground;

                evenFG = EvenRowContentForeground;
                evenBG = EvenRowContentBackground;
            }

            // generate all type of content rows
            GenerateZebraRowStyle(wStyle, "ODDROW", oddFG, oddBG);
            GenerateZebraRowStyle(wStyle, "EVENROW", evenFG, evenBG);
        }

        /// <summary>
        /// Generate overall table style, including grid style, indent style, table cell padding style etc.
        /// </summary>
        /// <param name="wStyle"></param>
        private void GenerateTableStyleProperties(Style wStyle)
        {
            // Holds the table-wide properties: borders, indent, cell margins, band sizes and,
            // without zebra, the content run style.
            StyleTableProperties wStyleTableProperties = new StyleTableProperties();
            // generate grid style
            if (HasGrid == true)
                GenerateDocxTableBorderStyle(wStyleTableProperties);
            // generate indent style for the left table cell margin
            Thickness cellPadding = ThicknessHelper.StringToThickness(Constants.DefaultXamlTableCellPadding);
            // The indent adds the table's left padding and the default cell padding. Example: 5 +
            // 4 = 9, times 15 gives 135 twips.
            wStyleTableProperties.TableIndentation = new TableIndentation()
            {
                Type = TableWidthUnitValues.Dxa,
                Width = (Int32)((TableStyle.Padding.Left + cellPadding.Left) * 15)
            };
            // generate table cell padding styles
            wStyleTableProperties.TableCellMarginDefault = GenerateTableCellMarginDefault(cellPadding);

            // these 2 values should be the same
            TableStyleRowBandSize tableStyleRowBandSize = new TableStyleRowBandSize()
            {
                Val = Constants.DocxDefaultTableStyleRowBandSize
            };
            // The band sizes set how many rows or columns each Band1/Band2 override covers before
            // the next one applies.
            wStyleTableProperties.Append(tableStyleRowBandSize);
            TableStyleColumnBandSize tableStyleColumnBandSize = new TableStyleColumnBandSize()
            {
                Val = Constants.DocxDefaultTableStyleColumnBandSize
            };
            wStyleTableProperties.Append(tableStyleColumnBandSize);

            // With zebra on, the content run style is written per band instead, in
            // GenerateZebraRowStyle.
            if (IsZebra == false)
            {
                // if zebra is disabled, paragraph paragraph will be drawn in table style
                Helper.GenerateDocxRunStyle(wStyleTableProperties, ContentStyle);
            }

            wStyle.Append(wStyleTableProperties);
        }

        /// <summary>
        /// Generate Docx table styles based on docx table styles
        /// </summary>
        /// <param name="wStyles"></param>
        public void GenerateTableStyle(Styles wStyles)
        {
            // generate style node
            Style wStyle = new Style { Type = StyleValues.Table, StyleId = StyleId, CustomStyle = true };

            // ############################
            // ##  style basic settings  ##
            // ############################
            // the name of the style
            StyleName wStyleName = new StyleName { Val = StyleId };
            // The name is appended first. The schema expects the name, then the table properties,
            // then the override elements, which is why the calls below run in this order.
            wStyle.Append(wStyleName);

            // ###############################
            // ##  overall table row style  ##
            // ###############################
            GenerateTableStyleProperties(wStyle);

            // ########################
            // ##  single row style  ##
            // ########################
            if (HeaderStyle != null)
            {
                // header style
                GenerateHeaderStyle(wStyle);
            }
            
            // content style
            GenerateRowStyles(wStyle);

            // append table style
            wStyles.Append(wStyle);
        }
        #endregion // One methods called from outside world
    }
}
