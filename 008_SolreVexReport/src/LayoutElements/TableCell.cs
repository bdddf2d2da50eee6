using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using SolreVex.Report.Fx;
using SolreVex.Report.Tools;
using SolreVex.Report.TableFormat;
using SolreVex.Report.Utils;
using SolreVex.Report.Xlsx;
using Facility = SolreVex.Report.Utils.Facility;

namespace SolreVex.Report.LayoutElements
{
  /// <summary>
  /// Represents the table cell in the table.
  /// </summary>
  class TableCell
  {
    #region Properties

    /// <summary>
    /// The row span of the table cell.
    /// </summary>
    public int RowSpan { get; set; }

    /// <summary>
    /// The column span of the table cell.
    /// </summary>
    public int ColumnSpan { get; set; }

    /// <summary>
    /// The contents of the cell.
    /// </summary>
    public List<IContent> CellContents { get; set; }

    /// <summary>
    /// The horizontal alignment of the content.
    /// </summary>
    public TextAlignment CellContentAlignment { get; set; }

    /// <summary>
    /// The style of the table cell.Contain all the presentation of the table line.
    /// </summary>
    public string Style { get; set; }

    /// <summary>
    /// The style of highlighted cell.
    /// </summary>
    public string IsHighlighted { get; set; }

    #endregion

    /// <summary>
    /// Initializes a newly created TableCell.
    /// </summary>
    public TableCell()
    {
      // Contents start empty so the generators can iterate without a null check; alignment starts
      // Left, though ParseCell always overwrites it.
      this.CellContents = new List<IContent>();
      this.CellContentAlignment = TextAlignment.Left;
    }

    #region Parse Layout Nodes

    /// <summary>
    /// Parse the layout node.
    /// </summary>
    /// <param name="nodeTableCell">
    /// The Layout node.
    /// </param>
    public virtual void ParseCell(XmlNode nodeTableCell)
    {
      // A null node leaves every property at its constructor default and returns without logging.
      if (nodeTableCell == null)
      {
        return;
      }

      // Style
      if (nodeTableCell.Attributes["Style"] != null)
      {
        string styleName = nodeTableCell.Attributes["Style"].Value;
        // Styles that already target Paragraph are kept by name; others are accepted only when a
        // text-element counterpart can be registered, otherwise the style is dropped to null.
        if (StyleResourceHelper.HasSuitableTargetType(styleName, "Paragraph"))
        {
          this.Style = styleName;
        }
        else if (StyleResourceHelper.HasAssociatedStyleForTextElement(styleName))
        {
          this.Style = StyleResourceHelper.AddStyleForTextElement(styleName);
        }
        else
        {
          this.Style = null;
        }
      }

      // IsHighlighted
      if (nodeTableCell.Attributes["IsHighlighted"] != null)
      {
        // The value is kept as a condition expression and is evaluated per data row during
        // generation, not here.
        IsHighlighted = nodeTableCell.Attributes["IsHighlighted"].Value;
      }

      // TextAlignment
      if (nodeTableCell.Attributes["TextAlignment"] != null)
      {
        string alignment = nodeTableCell.Attributes["TextAlignment"].Value;
        // Only "left" and "right" are recognised; any other value, including "center" or a typo,
        // gives Center.
        if (alignment.Equals("left", StringComparison.CurrentCultureIgnoreCase))
        {
          CellContentAlignment = TextAlignment.Left;
        }
        else if (alignment.Equals("right", StringComparison.CurrentCultureIgnoreCase))
        {
          CellContentAlignment = TextAlignment.Right;
        }
        else
        {
          CellContentAlignment = TextAlignment.Center;
        }
      }
      else
      {
        // With no TextAlignment attribute the cell is centered, not left-aligned as in the
        // constructor.
        CellContentAlignment = TextAlignment.Center;
      }

      //RowSpan - take value from ‘rowSpan’ attribute or default to 0 if not present
      this.RowSpan = 0;
      if (nodeTableCell.Attributes["RowSpan"] != null)
      {
        string rowSpanStr = nodeTableCell.Attributes["RowSpan"].Value;

        int rowSpanInt = 0;
        // A non-integer span logs a message and leaves the span at 0, which every generator treats
        // as "no span".
        if (!int.TryParse(rowSpanStr, out rowSpanInt))
        {
          App.DebugInfo(string.Format("Error: RowSpan is not an integer"));
        }

        // Zero and negative values are stored as given; the generators only emit a span when it is
        // greater than 0.
        this.RowSpan = rowSpanInt;
      }

      //ColumnSpan - take value from ‘columnSpan’ attribute or default to 0 if not present
      this.ColumnSpan = 0;
      if (nodeTableCell.Attributes["ColumnSpan"] != null)
      {
        string colSpanStr = nodeTableCell.Attributes["ColumnSpan"].Value;

        int colSpanInt = 0;
        if (!int.TryParse(colSpanStr, out colSpanInt))
        {
          App.DebugInfo(string.Format("Error: ColumnSpan is not an integer"));
        }

        this.ColumnSpan = colSpanInt;
      }

      // Read nodes, should be Paragraph, Table, Container, NewPage.
      foreach (XmlNode node in nodeTableCell.ChildNodes)
      {
        if (node.NodeType == XmlNodeType.Element)
        {
          // Element names with no matching content type yield null and are skipped silently; text
          // and comment nodes are ignored by the check above.
          IContent content = ReflectionHelpers.CreateContent(node.Name);
          if (content != null)
          {
            content.ReadLayoutNode(node);
            CellContents.Add(content);
          }
        }
      }
    }

    #endregion

    #region XAML Generation

    /// <summary>
    /// Generates the XAML node of the table cell.
    /// </summary>
    /// <param name="nodeTableRow">Represent the parent node of this cell which is the row that cell located.</param>
    /// <param name="iterTable">The iterator for accessing runtime data.</param>
    /// <returns>The XML node of the table cell in XAML document.</returns>
    public virtual XElement GenerateCell(XElement nodeTableRow, DataIterator iterTable)
    {
      XNamespace presentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
      XElement nodeTableCell = new XElement(presentationNamespace + "TableCell");

      // TextAlignment
      nodeTableCell.Add(new XAttribute("TextAlignment", this.CellContentAlignment));

      // Style
      // Cell style could be inherited from the Table style, and it could also override the styles set in table header/footer or a little bit.
      String styleName = null;
      // The cell's own style wins; otherwise the style inherited from the table, header or footer
      // through the iterator is used.
      if (!string.IsNullOrEmpty(Style))
      {
        styleName = Style;
      }
      else if (!String.IsNullOrEmpty(iterTable.Heritage.Style)) // Format, Style
      {
        styleName = iterTable.Heritage.Style;
      }
      if (styleName != null)
      {
        nodeTableCell.Add(new XAttribute("Style", styleName));
      }

      // IsHighlighted
      if (IsHighlighted != null && Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
      {
        // Highlight colours are written as the raw configured strings, so they must be in a form
        // XAML can parse as a brush.
        if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
        {
          nodeTableCell.Add(new XAttribute("Background", App.DataModel.Configuration.PageConfig.HighlightBackground));
        }
        if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
        {
          nodeTableCell.Add(new XAttribute("Foreground", App.DataModel.Configuration.PageConfig.HighlightForeground));
        }
      }

      // Draw grid line
      if (App.DataModel.Configuration.PageConfig.DrawGridLine)
      {
        nodeTableCell.Add(new XAttribute("BorderThickness", Constants.DefaultXamlTableCellBorderThickness));
        nodeTableCell.Add(new XAttribute("BorderBrush", Constants.DefaultXamlTableCellBorderBrushColor));
      }

      // RowSpan
      if (this.RowSpan > 0)
      {
        nodeTableCell.Add(new XAttribute("RowSpan", this.RowSpan));
      }

      // ColumnSpan
      if (this.ColumnSpan > 0)
      {
        nodeTableCell.Add(new XAttribute("ColumnSpan", this.ColumnSpan));
      }

      // Padding
      nodeTableCell.Add(new XAttribute("Padding", Constants.DefaultXamlTableCellPadding));

      // Contents are added before the cell is attached to the row, so the cell is complete when it
      // becomes part of the tree.
      foreach (IContent content in CellContents)
      {
        content.GenerateXamlNode(nodeTableCell, iterTable);
      }
      nodeTableRow.Add(nodeTableCell);

      return nodeTableCell;
    }

    #endregion

    #region FlowDocument Generation

    /// <summary>
    /// Generates the FlowDocument elements of the table cell.
    /// </summary>
    /// <param name="tableRow">Represent the parent element of this cell which is the row that cell located.</param>
    /// <param name="iterTable">The iterator for accessing runtime data.</param>
    public virtual System.Windows.Documents.TableCell GenerateCell(System.Windows.Documents.TableRow tableRow, DataIterator iterTable)
    {
      // The alias only keeps this overload in the same shape as the other generators.
      TableCell tableCell = this;

      System.Windows.Documents.TableCell cell = new System.Windows.Documents.TableCell();

      // TextAlignment
      cell.TextAlignment = tableCell.CellContentAlignment;

      // Style
      // Cell style could be inherited from the Table style, and it could also override the styles set in table header/footer or a little bit.
      String styleName = null;
      if (!string.IsNullOrEmpty(tableCell.Style))
      {
        styleName = tableCell.Style;
      }
      else if (!String.IsNullOrEmpty(iterTable.Heritage.Style)) // Format, Style
      {
        styleName = iterTable.Heritage.Style;
      }
      // always set to styleName of the last layer
      if (styleName != null)
      {
        string key = StyleResourceHelper.ExtractKey(styleName);
        // A dynamic reference follows later changes to the resource; the static lookup copies the
        // style once at build time.
        if (Flags.UseDynamicStyleResource)
        {
          cell.SetResourceReference(FrameworkContentElement.StyleProperty, key);
        }
        else
        {
          cell.Style = FlowDocumentHelper.GetResourceStyle(key);
        }
      }

      // IsHighlighted
      if (tableCell.IsHighlighted != null && Facility.EvaluateCondition(tableCell.IsHighlighted, iterTable.RtmlIter))
      {
        if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
        {
          // ColorConverter throws on a colour string it cannot parse, so the configured highlight
          // values must be valid WPF colour text.
          System.Windows.Media.Color backgroundColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
          cell.Background = new SolidColorBrush(backgroundColor);
        }
        if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
        {
          System.Windows.Media.Color foregroundColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
          cell.Foreground = new SolidColorBrush(foregroundColor);
        }
      }

      // Draw grid line
      if (App.DataModel.Configuration.PageConfig.DrawGridLine)
      {
        // The same border and padding constants as the XAML output are reused, so both outputs
        // look alike.
        Thickness thickness = ThicknessHelper.StringToThickness(Constants.DefaultXamlTableCellBorderThickness);
        cell.BorderThickness = thickness;
        System.Windows.Media.Color borderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(Constants.DefaultXamlTableCellBorderBrushColor);
        cell.BorderBrush = new SolidColorBrush(borderColor);
      }

      // RowSpan
      if (tableCell.RowSpan > 0)
      {
        cell.RowSpan = tableCell.RowSpan;
      }

      // ColumnSpan
      if (tableCell.ColumnSpan > 0)
      {
        cell.ColumnSpan = tableCell.ColumnSpan;
      }

      // Padding
      cell.Padding = ThicknessHelper.StringToThickness(Constants.DefaultXamlTableCellPadding);

      foreach (IContent content in tableCell.CellContents)
      {
        content.GenerateBlock(cell.Blocks, iterTable);
      }
      tableRow.Cells.Add(cell);
      return cell;
    }

    #endregion

    #region Fx Generation

    /// <summary>
    /// Builds a cell for the internal page format; highlighting is stored as a flag here and left
    /// to the renderer instead of being turned into colours.
    /// </summary>
    public virtual Fx.TableCell GenerateFxCell(Fx.Builder builder, Fx.TableRow tableRow, DataIterator iterTable)
    {
      var cell = new Fx.TableCell();

      cell.ContentAlignment = CellContentAlignment;

      // Style
      // Cell style could be inherited from the Table style, and it could also override the styles set in table header/footer or a little bit.
      String styleName = null;
      if (!string.IsNullOrEmpty(Style))
      {
        styleName = Style;
      }
      else if (!String.IsNullOrEmpty(iterTable.Heritage.Style)) // Format, Style
      {
        styleName = iterTable.Heritage.Style;
      }
      // always set to styleName of the last layer
      if (styleName != null)
      {
        var key = StyleResourceHelper.ExtractKey(styleName);
        // The text-element suffix added during parsing is stripped so the builder looks up the
        // base style key.
        key = StyleResourceHelper.RemoveStyleForTextElement(key);
        cell.Style = builder.GetResourceStyle(key);
      }

      // IsHighlighted
      if (IsHighlighted != null)
      {
        var highlighted = Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter);
        cell.IsHighlighted = highlighted;
      }

      // Draw grid line
      if (App.DataModel.Configuration.PageConfig.DrawGridLine)
      {
        // The thickness constant is parsed as a single invariant-culture number, so it must hold
        // one value, not a four-part thickness.
        var thickness = Double.Parse(Constants.DefaultXamlTableCellBorderThickness, System.Globalization.CultureInfo.InvariantCulture);
        cell.BorderThickness = thickness;
        var borderColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(Constants.DefaultXamlTableCellBorderBrushColor);
        cell.BorderColor = borderColor;
      }

      // RowSpan
      if (RowSpan > 0)
      {
        cell.RowSpan = RowSpan;
      }

      // ColumnSpan
      if (ColumnSpan > 0)
      {
        cell.ColumnSpan = ColumnSpan;
      }

      // Padding
      cell.Padding = ThicknessHelper.StringToThickness(Constants.DefaultXamlTableCellPadding);

      foreach (var content in CellContents)
      {
        // A null second argument is passed for every content entry.
        content.GenerateFxEntry(builder, null, cell.Entry.Entries, iterTable);
      }
      tableRow.Cells.Add(cell);
      return cell;
    }

    #endregion

    #region Xlsx Generation

    /// <summary>
    /// columnIndex and startRowIndex form the A1-style reference; the cell is appended at once, so
    /// callers must call this in ascending column order within the row.
    /// </summary>
    public virtual DocumentFormat.OpenXml.Spreadsheet.Cell GenerateXlsxTableCell2(WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Row xlsxRow, DataIterator iterTable, int startRowIndex, int columnIndex, DocumentFormat.OpenXml.Spreadsheet.CellValues enumCellValues, int? contentIndex = null)
    {
      // Create a new Cell, and insert the content into it.
      DocumentFormat.OpenXml.Spreadsheet.Cell xlsxTableCell = new DocumentFormat.OpenXml.Spreadsheet.Cell()
      {
        CellReference = Xlsx.Helper.CalculateColumnIndex(columnIndex) + startRowIndex.ToString(),
        StyleIndex = 1U,
        DataType = new EnumValue<DocumentFormat.OpenXml.Spreadsheet.CellValues>(enumCellValues)
      };

      // Add the Cell to the Row. Cells must be in the correct order according to their cell reference.
      xlsxRow.Append(xlsxTableCell);

      if (contentIndex != null)
      {
        // An out-of-range content index leaves the cell empty rather than throwing; a null index
        // writes every content into the same cell.
        if (contentIndex.Value < CellContents.Count)
        {
          CellContents[contentIndex.Value].GenerateXlsxCell(worksheetPart, xlsxTableCell, iterTable);
        }
      }
      else
      {
        foreach (IContent content in CellContents)
        {
          content.GenerateXlsxCell(worksheetPart, xlsxTableCell, iterTable);
        }
      }
      return xlsxTableCell;
    }
    #endregion

    #region Docx Generation

    public virtual DocumentFormat.OpenXml.Wordprocessing.TableCell GenerateDocxCell(DocumentFormat.OpenXml.Wordprocessing.TableRow wTableRow, DataIterator iterTable)
    {
      TableCell tableCell = this;
      DocumentFormat.OpenXml.Wordprocessing.TableCell wTableCell = new DocumentFormat.OpenXml.Wordprocessing.TableCell();
      DocumentFormat.OpenXml.Wordprocessing.TableCellProperties wTableCellProperties = new DocumentFormat.OpenXml.Wordprocessing.TableCellProperties();

      // RowSpan
      if (tableCell.RowSpan > 0)
      {
        // Any positive row span is written as a "restart" vertical merge.
        DocumentFormat.OpenXml.Wordprocessing.VerticalMerge verticalMerge = new DocumentFormat.OpenXml.Wordprocessing.VerticalMerge { Val = DocumentFormat.OpenXml.Wordprocessing.MergedCellValues.Restart, };
        wTableCellProperties.Append(verticalMerge);
      }

      // ColumnSpan
      if (tableCell.ColumnSpan > 0)
      {
        // GridSpan takes the column span directly.
        DocumentFormat.OpenXml.Wordprocessing.GridSpan wTableCellWidth = new DocumentFormat.OpenXml.Wordprocessing.GridSpan { Val = ColumnSpan };
        wTableCellProperties.Append(wTableCellWidth);
      }

      // TableCellVerticalAlignment
      wTableCellProperties.TableCellVerticalAlignment = new DocumentFormat.OpenXml.Wordprocessing.TableCellVerticalAlignment() { Val = Constants.DocxDefaultTableCellVerticalAlignment };

      // Style
      // Overwire the style that inherits from Table
      if (!string.IsNullOrEmpty(tableCell.Style))
      {
        // This writes the cell style into the shared heritage, so it stays visible to the cell's
        // contents and to whatever later reads the same iterator.
        iterTable.Heritage.Style = tableCell.Style;
      }
      // Background
      if (!string.IsNullOrEmpty(iterTable.Heritage.Style))
      {
        // Only a Background setter under the TextElement target of the resolved style becomes cell
        // shading.
        string background = StyleResourceHelper.GetStylePropertyValue(StyleResourceHelper.ExtractKey(iterTable.Heritage.Style), "TextElement", "Background");
        if (background != null)
        {
          DocumentFormat.OpenXml.Wordprocessing.Shading shading = new DocumentFormat.OpenXml.Wordprocessing.Shading()
          {
            Val = DocumentFormat.OpenXml.Wordprocessing.ShadingPatternValues.Clear,
            Color = "auto",
            Fill = Utils.Color.ExtractRgb(background),
          };
          wTableCellProperties.Append(shading);
        }
      }
      // IsHighlighted
      if (tableCell.IsHighlighted != null)
      {
        bool isHighlighted = Facility.EvaluateCondition(tableCell.IsHighlighted, iterTable.RtmlIter);
        // Alway true if any flag entry up to the root is true
        iterTable.Heritage.IsHighlighted |= isHighlighted;
      }
      // ThemeFill
      if (iterTable.Heritage.IsHighlighted && App.DataModel.Configuration.PageConfig.UseHighlightBackground)
      {
        // When both a style background and highlighting apply, the highlight shading replaces
        // the style shading.
        DocumentFormat.OpenXml.Wordprocessing.Shading shading = new DocumentFormat.OpenXml.Wordprocessing.Shading()
        {
          Val = DocumentFormat.OpenXml.Wordprocessing.ShadingPatternValues.Clear,
          Color = "auto",
          ThemeFill = Docx.Theme.HighlightBackground,
        };
        wTableCellProperties.Shading = shading;
      }

      wTableCell.Append(wTableCellProperties);

      // If there are no contents in the cell, insert a dummy Paragraph in the cell, otherwise the generated docx file can not be opened by Microsoft Office.
      // Use the TextAlignment property.
      iterTable.Heritage.TextAlignment = tableCell.CellContentAlignment;
      // A Word table cell must contain at least one paragraph, so an empty cell gets an empty one.
      if (tableCell.CellContents.Count == 0)
      {
        DocumentFormat.OpenXml.Wordprocessing.Paragraph wTableParagraph = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
        wTableCell.Append(wTableParagraph);
      }
      else
      {
        foreach (IContent content in tableCell.CellContents)
        {
          content.GenerateDocxElement(wTableCell, iterTable);
        }
      }
      wTableRow.Append(wTableCell);

      return wTableCell;
    }

    #endregion
  }
}
