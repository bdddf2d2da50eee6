/*
 * Helpers that turn WPF XAML styling and layout values into Open XML WordprocessingML elements for
 * a Word document export. XAML paragraph styles are read from their setters into a ParagraphStyle,
 * which is then written as run properties. Other helpers build empty cells that continue vertical
 * merges in tables, convert XAML sizes and margins to Word units as culture-invariant strings, map
 * text alignment to justification, and add tabbed text and page breaks. The table-cell and run
 * helpers append to elements the caller passes in or return new elements for the caller to attach.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using DocumentFormat.OpenXml;
using DWw = DocumentFormat.OpenXml.Wordprocessing;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Docx
{
    static class Helper
    {
        // Paragraph Style for any Table rows or Paragraphs.
        // Sets run-properties (<w:rPr>) with Docx stream equivalent element for parameter given ParagraphStyle
        public static void GenerateDocxRunStyle(OpenXmlElement wStyleRunProps, ParagraphStyle style)
        {

            // Only the Ascii and HighAnsi font slots are set, so the style's FontFamily applies to
            // those character ranges and no others.
            DWw.RunFonts wRunFonts = new DWw.RunFonts()
            {
                Ascii = style.FontFamily,
                HighAnsi = style.FontFamily
            };
            wStyleRunProps.Append(wRunFonts);

            // Add font weight
            if (style.IsBold)
            {
                DWw.Bold wBold = new DWw.Bold();
                wStyleRunProps.Append(wBold);
            }

            // Add font style
            if (style.IsItalic)
            {
                // This block only runs when IsItalic is true, so Val is always true here.
                DWw.Italic wItalic = new DWw.Italic()
                {
                    Val = style.IsItalic
                };
                wStyleRunProps.Append(wItalic);
            }

            // Add forecolor
            if (!String.IsNullOrEmpty(style.Foreground))
            {
                DWw.Color wFgColor = new DWw.Color()
                {
                    Val = style.Foreground
                };
                wStyleRunProps.Append(wFgColor);
            }

            // Add font size
            if (style.FontSize > 0)
            {
                DWw.FontSize wFontSize = new DWw.FontSize()
                {
                    // Docx FontSize Measures are in "half point" with a ratio of 1.5-to-1 with the input style.FontSize.
                    Val = (Helper.ToInvariantString(style.FontSize * 1.5))
                };
                wStyleRunProps.Append(wFontSize);
            }
        }

        // Gets an empty tablecell for a spanned frame column
        public static DWw.TableCell GenerateEmptyDocxFrameCell(int columnIndex, List<FrameColumnInfo> listCellInfo,
                                                               ref int nextColumnIndex)
        {
            // The cell continues a vertical merge from the cell above it in the same frame column,
            // and it may also span several grid columns.
            DWw.TableCell wTableCell = new DWw.TableCell();
            DWw.TableCellProperties wTableCellProps = new DWw.TableCellProperties();
            DWw.VerticalMerge wVertMerge = new DWw.VerticalMerge()
            {
                Val = DWw.MergedCellValues.Continue
            };
            wTableCellProps.Append(wVertMerge);

            // ColumnSpan of 0 or less adds no GridSpan, so the cell takes one grid column.
            if (listCellInfo[columnIndex].ColumnSpan > 0)
            {
                DWw.GridSpan wGridSpan = new DWw.GridSpan()
                {
                    Val = listCellInfo[columnIndex].ColumnSpan
                };
                // Moves the caller's column cursor past the extra columns this cell covers.
                // Example: ColumnSpan 3 adds 2, because the cell itself accounts for one column.
                nextColumnIndex = nextColumnIndex + (listCellInfo[columnIndex].ColumnSpan)-1;
                wTableCellProps.Append(wGridSpan);
            }

            // Generate and append the paragraph
            DWw.Paragraph wParagraph = new DWw.Paragraph();
            wTableCell.Append(wTableCellProps);
            // A table cell must hold at least one paragraph, so an empty one is appended even
            // though the cell shows nothing.
            wTableCell.Append(wParagraph);
            // Decrease RowSpanCount by 1
            listCellInfo[columnIndex].RowSpanCount--;
            return wTableCell;
        }

        // Search direct child by its local name. Return null if no matched child element is found.
        public static OpenXmlElement SearchChildElement(OpenXmlElement parent, string childLocalName)
        {
            OpenXmlElement retElement = null;
            // Only direct children are checked, and the first child whose LocalName matches wins,
            // so later duplicates are ignored.
            foreach (var paraProp in parent.ChildElements)
            {
                if (paraProp.LocalName == childLocalName)
                {
                    retElement = paraProp;
                    break;
                }
            }
            return retElement;
        }

        // Gets an empty tablecell to take up the required width (span)
        public static DWw.TableCell GenerateEmptyDocxTableCell(int columnSpan)
        {
            DWw.TableCell wTableCell = new DWw.TableCell();
            DWw.TableCellProperties wTableCellProps = new DWw.TableCellProperties();

            DWw.VerticalMerge wVertMerge = new DWw.VerticalMerge()
            {
                Val = DWw.MergedCellValues.Continue
            };
            wTableCellProps.Append(wVertMerge);

            if (columnSpan > 0)
            {
                DWw.GridSpan wGridSpan = new DWw.GridSpan()
                {
                    Val = columnSpan
                };
                wTableCellProps.Append(wGridSpan);
            }

            wTableCell.Append(wTableCellProps);

            DWw.Paragraph wParagraph = new DWw.Paragraph();
            wTableCell.Append(wParagraph);
            return wTableCell;
        }

        /// Returns the background RGB hex value of a paragraph style.
        public static string GetParagraphStyleBackgroundColorString(string paragraphStyleName)
        {
            // Returned unchanged when the style has no Background setter.
            string colorString = "FFFFFF";
            // Invoke runs the lookup on the UI thread and waits for it, because the flow document
            // and its resources belong to that thread; colorString is assigned inside the delegate
            // and read after it returns.
            App.Current.Dispatcher.Invoke(delegate
            {
                // The named resource must exist and be a Style; a missing key gives null and the
                // Setters loop below throws.
                Style styleParagraph = App.ReportControl.flowDocReader.Document.Resources[paragraphStyleName] as Style;
                foreach (Setter setter in styleParagraph.Setters)
                {
                    // Every setter is visited, so if the style has more than one Background setter
                    // the last one decides the result.
                    if (setter.Property.Name == "Background")
                    {
                        // The Background value must be a SolidColorBrush; the brush's string form
                        // is passed to ExtractRgb to get the RGB hex string.
                        colorString = Utils.Color.ExtractRgb((setter.Value as SolidColorBrush).ToString());
                    }
                }
            });
            return colorString;
        }

        // Add text along with tab together into the given run
        public static void AppendTextToRun(DWw.Run wRun, string text)
        {
            // Example: "a\tb" splits into "a" and "b", giving Text "a", TabChar, Text "b". A
            // trailing tab as in "a\t" also yields a final empty Text, and an empty input yields
            // one empty Text.
            string[] tabSeparatedStrings = text.Split('\t');
            for (int i = 0; i < tabSeparatedStrings.Length; i++)
            {
                DWw.Text wText = new DWw.Text(tabSeparatedStrings[i]);
                wRun.Append(wText);
                // A tab goes only between pieces, never after the last one.
                if ((i + 1) < tabSeparatedStrings.Length)
                {
                    DWw.TabChar wTab = new DWw.TabChar();
                    wRun.Append(wTab);
                }
            }
        }

        // Docx Normal Template measures table dimensions in (multiples of) "twentieth-of-a-point", a 15:1 ratio to corresponding Xaml attributes.
        public static DWw.TableCellMargin CreateTableCellMargin(Thickness margin)
        {
            // Example: a Thickness of 4 on the left becomes 4 * 15 = 60 Dxa. All four sides use
            // the same factor.
            DWw.TableCellMargin tableCellMargins = new DWw.TableCellMargin();
            tableCellMargins.LeftMargin = new DWw.LeftMargin()
            {
                Type = DWw.TableWidthUnitValues.Dxa,
                Width = (ToInvariantString(margin.Left * 15))
            };
            tableCellMargins.TopMargin = new DWw.TopMargin()
            {
                Type = DWw.TableWidthUnitValues.Dxa,
                Width = (ToInvariantString(margin.Top * 15))
            };
            tableCellMargins.RightMargin = new DWw.RightMargin()
            {
                Type = DWw.TableWidthUnitValues.Dxa,
                Width = (ToInvariantString(margin.Right * 15))
            };
            tableCellMargins.BottomMargin = new DWw.BottomMargin()
            {
                Type = DWw.TableWidthUnitValues.Dxa,
                Width = (ToInvariantString(margin.Bottom * 15))
            };
            return tableCellMargins;
        }

        public static string ToInvariantString(double number)
        {
            // The invariant culture keeps '.' as the decimal separator, so 17.25 is written as
            // "17.25" on every system locale.
            return (number.ToString(CultureInfo.InvariantCulture));
        }

        // Maps the setters of a Xaml paragraph style onto a ParagraphStyle.
        public static void ParseParagraphXamlStyleToDocxStyle(Style styleParagraph, ParagraphStyle paraStyle)
        {
            // Later setters overwrite values set by earlier ones, and setters for properties other
            // than those listed below are ignored.
            foreach (Setter setter in styleParagraph.Setters)
            {
                // Skipping null values lets the casts below assume a value of the expected WPF
                // type.
                if (setter.Value == null) continue;

                switch (setter.Property.Name)
                {
                    case "FontFamily":
                        paraStyle.FontFamily = ((FontFamily)setter.Value).ToString();
                        break;
                    case "FontSize":
                        paraStyle.FontSize = (double)setter.Value;
                        break;
                    case "FontWeight":
                        paraStyle.IsBold = false;
                        // Only weights at or above Bold count as bold; for example SemiBold maps
                        // to not bold and ExtraBold maps to bold.
                        if ((FontWeight)setter.Value >= FontWeights.Bold)
                            paraStyle.IsBold = true;
                        break;
                    case "FontStyle":
                        // Any style other than Normal, so both Italic and Oblique, is treated as
                        // italic.
                        paraStyle.IsItalic = true;
                        if ((FontStyle)setter.Value == FontStyles.Normal)
                            paraStyle.IsItalic = false;
                        break;
                    case "TextDecorations":
                        paraStyle.TextDecoration = Text.TextDecorationCollectionToDecoration((TextDecorationCollection)setter.Value);
                        break;
                    case "Foreground":
                        // Foreground and Background must be SolidColorBrush values; each is
                        // reduced to its RGB hex string.
                        paraStyle.Foreground = (Utils.Color.ExtractRgb(((SolidColorBrush)setter.Value).ToString()));
                        break;
                    case "Background":
                        paraStyle.Background = (Utils.Color.ExtractRgb(((SolidColorBrush)setter.Value).ToString()));
                        break;
                    case "Padding":
                        paraStyle.Padding = ((Thickness)setter.Value);
                        break;
                    case "Margin":
                        paraStyle.Margin = ((Thickness)setter.Value);
                        break;
                }
            }
        }

        // Mixture of Camel-case and underscore for keynames/id's
        public static string StyleKeyToStyleId(string styleKey)
        {
            // Builds the Word style id by putting Constants.DocxStyleIdPrefix in front of the XAML
            // style key unchanged.
            return (Constants.DocxStyleIdPrefix + styleKey);
        }

        public static DWw.Justification CreateJustificationFromTextAlignment(TextAlignment alignment)
        {
            DWw.Justification wJustification = new DWw.Justification();
            if (alignment == TextAlignment.Left)
            {
                wJustification.Val = DWw.JustificationValues.Left;
            }
            else if (alignment == TextAlignment.Right)
            {
                wJustification.Val = DWw.JustificationValues.Right;
            }
            else if (alignment == TextAlignment.Center)
            {
                wJustification.Val = DWw.JustificationValues.Center;
            }
            else
            {
                // Any alignment other than Left, Right or Center, such as Justify, maps to Both.
                wJustification.Val = DWw.JustificationValues.Both;
            }
            return wJustification;
        }

        // Appends a paragraph holding a single page break.
        public static void AppendPageBreakParagraph(this OpenXmlElement docxElement)
        {
            // Paragraph > Run > Break(Page) is the nesting Word expects for a page break placed on
            // its own paragraph.
            var breakElement = new DWw.Break()
            {
                Type = DWw.BreakValues.Page
            };
            var runElement = new DWw.Run();
            runElement.Append(breakElement);
            var breakParagraph = new DWw.Paragraph();
            breakParagraph.Append(runElement);
            docxElement.Append(breakParagraph);
        }

    }
}
