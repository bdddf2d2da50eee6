/*
 * Provides layout helpers for the report's FlowDocument: page lookup for a block, lookup of styles
 * in the displayed document's resources, and width calculations for tables. A table's usable width
 * is found by walking three levels up from its columns node. Inside a frame cell, the width is the
 * sum of the frame's column widths that the cell covers; otherwise it is the page content width.
 * The TABLE style's left and right padding and margin are then subtracted. That sum is parsed once
 * from the configured XAML styles and cached in App.GeneratorModule, with a negative value meaning
 * it has not been found yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;

using SolreVex.Report.Utils;

using Ab2d;

namespace SolreVex.Report.Tools;

internal static class FlowDocumentHelper
{
    /// <summary>
    /// Get page number of a flow document block
    /// </summary>
    /// <param name="flowDocument"></param>
    /// <param name="block"></param>
    /// <returns></returns>
    public static int GetPageNumber(FlowDocument flowDocument, Block block)
    {
        // A null block yields -1 before the paginator is touched.
        if (block == null)
        {
            return -1;
        }

        // Uses the document's own paginator, so the page number matches the document's current
        // pagination.
        DynamicDocumentPaginator paginator = (DynamicDocumentPaginator)((IDocumentPaginatorSource)flowDocument).DocumentPaginator;
        ContentPosition contentPosition = paginator.GetObjectPosition(block);
        int pageNumber = paginator.GetPageNumber(contentPosition);
        return pageNumber;
    }

    public static Style GetResourceStyle(string styleKey)
    {
        // Returns null when the entry is not a Style.
        return App.ReportControl.flowDocReader.Document.Resources[styleKey] as Style;
    }

    /// <summary>
    /// Finds the style by reference in Values, then takes the key at the same position in Keys.
    /// This relies on both collections enumerating in the same order. It returns null when the
    /// style is not in the dictionary.
    /// </summary>
    public static string FindResourceStyleKey(Style style)
    {
        int i = 0;
        foreach (var item in App.ReportControl.flowDocReader.Document.Resources.Values)
        {
            if (item == style)
            {
                break;
            }
            ++i;
        }
        // If the loop ran to the end without a match, i equals Count and the key search is
        // skipped.
        if (i < App.ReportControl.flowDocReader.Document.Resources.Count)
        {
            int j = 0;
            foreach (var key in App.ReportControl.flowDocReader.Document.Resources.Keys)
            {
                if (j == i)
                {
                    return key.ToString();
                }
                ++j;
            }
        }

        return null;
    }

    /// <summary>
    /// Get table section parent container width 
    /// </summary>
    /// <param name="nodeTableColumns"></param>
    /// <returns></returns>
    public static double GetTableSectionParentContainerWidth(XmlNode nodeTableColumns)
    {
        // The node three levels above the columns node is treated as the table's container.
        XmlNode nodeParent = nodeTableColumns.ParentNode.ParentNode.ParentNode;

        double parentContainerWidth = 0;
        if (nodeParent.Name.Contains("FrameCell"))
        {
            // For example, a frame cell 600 wide minus a padding and margin sum of 20 leaves 580.
            parentContainerWidth = CalculatePositionFrameCellWidth(nodeParent) - GetTablePaddingMargin();
        }
        else
        {
            parentContainerWidth = App.DataModel.Configuration.PageConfig.ContentSize.Width - GetTablePaddingMargin();
        }

        return parentContainerWidth;
    }

    /// <summary>
    /// Get the table header tooltip horizontal offset
    /// </summary>
    /// <returns></returns>
    public static double GetTableHeaderTooltipHorizontalOffset()
    {
        // Adds only the left sides of the live TABLE style's Padding and Margin, so 5 padding plus
        // 10 margin gives an offset of 15. Every matching setter is added.
        double toolTipHorziontalOffset = 0;
        Style style = App.ReportControl.flowDocReader.Document.Resources["TABLE"] as Style;
        foreach (var obj in style.Setters)
        {
            if ((obj as Setter).Property.Name == "Padding")
            {
                System.Windows.Thickness padding = (System.Windows.Thickness)(obj as Setter).Value;
                toolTipHorziontalOffset += padding.Left;
            }
            if ((obj as Setter).Property.Name == "Margin")
            {
                System.Windows.Thickness padding = (System.Windows.Thickness)(obj as Setter).Value;
                toolTipHorziontalOffset += padding.Left;
            }
        }

        return toolTipHorziontalOffset;
    }

    /// <summary>
    /// Calculate the padding margin of the table
    /// </summary>
    /// <returns></returns>
    private static double GetTablePaddingMargin()
    {
        // A negative cached value means the TABLE style has not been parsed yet. Once it is found,
        // later calls skip the scan.
        if (App.GeneratorModule.TableLeftRightPaddingMarginSum < 0)
        {
            var nodes = App.DataModel.Configuration.StyleResources.PageMasterStyles.FirstNode as System.Xml.Linq.XElement;
            // Scans the children of the first node of the page master styles for an element whose
            // x:Key is TABLE.
            foreach (var node in nodes.Nodes())
            {
                var nodeStyle = node as System.Xml.Linq.XElement;
                if (nodeStyle != null)
                {
                    var xmlns = (System.Xml.Linq.XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml";
                    {
                        if (nodeStyle.Attribute(xmlns + "Key") != null)
                        {
                            if (nodeStyle.Attribute(xmlns + "Key").Value == "TABLE")
                            {
                                App.GeneratorModule.TableLeftRightPaddingMarginSum = ParseTableStyleGetTablePaddingMargin(nodeStyle);
                            }
                        }
                    }
                }
            }
        }

        // If no TABLE style was found, the cache stays negative, so the next call scans again.
        // This call warns and counts the padding and margin as 0.
        if (App.GeneratorModule.TableLeftRightPaddingMarginSum < 0)
        {
            App.DebugInfo("Warning: Style for table is missing.");
            return 0;
        }

        return App.GeneratorModule.TableLeftRightPaddingMarginSum;
    }

    /// <summary>
    /// Parse the table style node to get padding and margin
    /// </summary>
    /// <param name="nodeStyle"></param>
    /// <returns></returns>
    private static double ParseTableStyleGetTablePaddingMargin(System.Xml.Linq.XElement nodeStyle)
    {
        // Strips the key attribute so that XamlReader parses the element as a standalone Style
        // rather than a dictionary entry.
        var str = nodeStyle.ToString().Replace("x:Key=\"TABLE\"", "");
        var node = System.Xml.Linq.XElement.Parse(str);
        Style style = XamlReader.Parse(node.ToString()) as Style;

        double paddingLeft = 0.0;
        double paddingRight = 0.0;

        double marginLeft = 0.0;
        double marginRight = 0.0;

        // When the same property appears in more than one setter, the last one wins here, unlike
        // the tooltip offset, which adds them all.
        foreach (var obj in style.Setters)
        {
            if ((obj as Setter).Property.Name == "Padding")
            {
                System.Windows.Thickness padding = (System.Windows.Thickness)(obj as Setter).Value;
                paddingLeft = padding.Left;
                paddingRight = padding.Right;
            }
            if ((obj as Setter).Property.Name == "Margin")
            {
                System.Windows.Thickness margin = (System.Windows.Thickness)(obj as Setter).Value;
                marginLeft = margin.Left;
                marginRight = margin.Right;
            }
        }

        // For example, Padding 5,0,5,0 with Margin 10,0,10,0 gives 30.
        return marginLeft + paddingLeft + marginRight + paddingRight;
    }

    /// <summary>
    /// Calculate the width of the frame cell
    /// </summary>
    /// <param name="nodeFrameCell"></param>
    /// <returns></returns>
    private static double CalculatePositionFrameCellWidth(XmlNode nodeFrameCell)
    {
        double width = 0;

        int start = 0;
        // A missing Frame.Column attribute means column 0. A missing Frame.ColumnSpan means span
        // 0, which is handled like a span of 1 below.
        if (nodeFrameCell.Attributes["Frame.Column"] != null)
        {
            start = Convert.ToInt32(nodeFrameCell.Attributes["Frame.Column"].Value);
        }

        int span = 0;
        if (nodeFrameCell.Attributes["Frame.ColumnSpan"] != null)
        {
            span = Convert.ToInt32(nodeFrameCell.Attributes["Frame.ColumnSpan"].Value);
        }

        List<double> columnSizes = new List<double>();
        foreach (XmlNode childNode in (nodeFrameCell.ParentNode as XmlElement).ChildNodes)
        {
            if (childNode.Name == "Frame.Columns")
            {
                int lastAutoColumnNumber = 0;
                double specifiedWidthSum = 0;
                foreach (XmlNode columnNode in childNode.ChildNodes)
                {
                    if (columnNode.NodeType == XmlNodeType.Element)
                    {
                        if (columnNode.Attributes["Width"] == null)
                        {
                            // A column without Width gets the content width divided by the number
                            // of all child nodes of Frame.Columns.
                            columnSizes.Add(App.DataModel.Configuration.PageConfig.ContentSize.Width / childNode.ChildNodes.Count);
                        }
                        else
                        {
                            // Makes double.Parse read "." as the decimal separator. The culture
                            // change stays on the thread after the method returns.
                            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                            if (0 == string.Compare("auto", columnNode.Attributes["Width"].Value, StringComparison.OrdinalIgnoreCase))
                            {
                                // Marks an auto column until the sum of the fixed widths is known.
                                columnSizes.Add(-0.26); // Helper token
                                lastAutoColumnNumber++;
                            }
                            else
                            {
                                var currentColumnWidth = double.Parse(columnNode.Attributes["Width"].Value);
                                columnSizes.Add(currentColumnWidth);
                                specifiedWidthSum += currentColumnWidth;
                            }
                        }
                    }
                }
                // The width left after the fixed columns is shared equally among the auto columns.
                // For example, content 600 with columns 100, auto and auto gives each auto column
                // 250. When there are no auto columns, this value is never used, because no entry
                // carries the marker.
                double autoColumnWidth = (App.DataModel.Configuration.PageConfig.ContentSize.Width - specifiedWidthSum) / lastAutoColumnNumber;
                for (int k = 0; k < columnSizes.Count; k++)
                {
                    if (columnSizes[k] == -0.26)
                    {
                        columnSizes[k] = autoColumnWidth;
                    }
                }
            }
        }

        // Sums the widths of the covered columns, from start to start+span-1. With the sizes 100,
        // 250 and 250, start 1 and span 2 give 500.
        if (span > 1)
        {
            for (int i = 0; i < span; i++)
            {
                width += columnSizes[start + i];
            }
        }
        else
        {
            // A span of 0 or 1 takes only the starting column's width.
            width = columnSizes[start];
        }

        return width;
    }
}
