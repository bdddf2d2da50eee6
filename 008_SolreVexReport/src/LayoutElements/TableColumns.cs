using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using SolreVex.Report.Docx;
using SolreVex.Report.Fx;
using SolreVex.Report.TableFormat;
using SolreVex.Report.Tools;
using SolreVex.Report.Utils;
using Facility = SolreVex.Report.Utils.Facility;

namespace SolreVex.Report.LayoutElements
{
  /// <summary>
  /// Represents defined table columns by setting the ColumnAttributes property.
  /// </summary>
  public sealed class TableColumns
  {
    #region Properties

    /// <summary>
    /// The attributes of large table columns.
    /// </summary>
    public List<ColumnAttributes> ColumnAttributes { get; set; }

    #endregion

    /// <summary>
    /// Initializes a newly created TableColumns.
    /// </summary>
    public TableColumns()
    {
      // The list starts empty; each parse appends to it rather than replacing it, so parsing twice
      // duplicates columns.
      this.ColumnAttributes = new List<ColumnAttributes>();
    }

    #region Parse Layout Node

    /// <summary>
    /// Parse the layout node
    /// </summary>
    /// <param name="nodeTableColumns">
    /// The Layout node.
    /// </param>
    public void ParseColumns(XmlNode nodeTableColumns)
    {
      if (nodeTableColumns == null)
      {
        return;
      }

      // Only fixed widths add to the total; "auto" columns add 0 here and get their share after
      // the loop.
      double totalWidth = 0;
      bool isAutoTotal = false;
      int autoColumnCount = 0;

      foreach (XmlNode node in nodeTableColumns.ChildNodes)
      {
        if (node.NodeType == XmlNodeType.Element)
        {
          ColumnAttributes ca = new ColumnAttributes();

          // Width
          string widthStr = "0"; // initialize width to zero incase “width” is not defined in the current column node
          // A missing Width attribute counts as a fixed width of 0, not as auto.
          if (node.Attributes["Width"] != null)
          {
            widthStr = node.Attributes["Width"].Value;
          }

          // If the value of Width is “auto”
          if (string.Equals(widthStr, "auto", StringComparison.OrdinalIgnoreCase))
          {
            //Set ColumnAttributes.IsAuto to true
            ca.IsAuto = true;

            //Set ColumnAttributes.Width to 0
            ca.Width = 0;

            autoColumnCount++;
            isAutoTotal = true;
          }
          else
          {
            //Set ColumnAttributes.IsAuto to false
            ca.IsAuto = false;

            //Set ColumnAttributes.Width to parsed value
            double? dWidth = Facility.StringToPositiveDouble(widthStr);
            // A width that is not a positive number becomes 0 and still counts as a fixed column.
            ca.Width = (dWidth != null) ? dWidth.Value : 0;

            // Append all the column widths to arrive at the initial value required for calculation of the resultant table width
            totalWidth = totalWidth + ca.Width;
          }

          // ColumnKind
          if (node.Attributes["DataType"] != null)
          {
            string columnKindStr = node.Attributes["DataType"].Value;

            // An unknown DataType value leaves ColumnKind at its default value, which may not be
            // Number.
            if (string.Compare(columnKindStr, "number", true) == 0)
            {
              ca.ColumnKind = ColumnKind.Number;
            }
            else if (string.Compare(columnKindStr, "text", true) == 0)
            {
              ca.ColumnKind = ColumnKind.Text;
            }
            else if (string.Compare(columnKindStr, "unsortable", true) == 0)
            {
              ca.ColumnKind = ColumnKind.Unsortable;
            }
            else if (string.Compare(columnKindStr, "mixed", true) == 0)
            {
              ca.ColumnKind = ColumnKind.Mixed;
            }
          }
          else
          {
            // If the DataType of TableColumn is not set, the DataType is Number
            ca.ColumnKind = ColumnKind.Number;
          }

          // Add ColumnAttributes for each column
          this.ColumnAttributes.Add(ca);
        }
      }

      // The remaining width of the parent container is shared equally by the auto-sizing columns
      if (isAutoTotal)
      {
        // With, say, a container width of 600, fixed widths of 100 and 200, and 2 auto columns,
        // each auto column gets (600 - 300) / 2 = 150. autoColumnCount is at least 1 whenever this
        // branch runs.
        double autoWidth = (FlowDocumentHelper.GetTableSectionParentContainerWidth(nodeTableColumns) - totalWidth) / autoColumnCount;
        if (autoWidth < 0)
        {
          // Fixed widths wider than the container would give negative auto widths, so the auto
          // columns collapse to 0 instead.
          autoWidth = 0;
          App.DebugInfo(string.Format("Warring: Padding and margin for table is to large. It lead to some column of table can not be display."));
        }

        foreach (ColumnAttributes ca in ColumnAttributes)
        {
          if (ca.IsAuto)
          {
            //For auto-sizing columns set ColumnAttributes.Width to the shared width
            ca.Width = autoWidth;
          }
        }
      }
    }

    #endregion

    #region XAML Generation

    /// <summary>
    /// Generates the Columns in XAML.
    /// </summary>
    /// <param name="nodeTable">The XML node of the table.</param>
    public void GenerateColumns(XElement nodeTable)
    {
      XNamespace presentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
      XElement nodeTableColumns = new XElement(presentationNamespace + "Table.Columns");
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        // Widths are written in the same units as parsed, with no conversion for XAML.
        XElement nodeTableColumn = new XElement(presentationNamespace + "TableColumn", new XAttribute("Width", ca.Width));
        nodeTableColumns.Add(nodeTableColumn);
      }
      nodeTable.Add(nodeTableColumns);
    }
    #endregion

    #region FlowDocument Generation

    /// <summary>
    /// Generate Columns in FlowDocument.
    /// </summary>
    /// <param name="table">The Table to contain Columns.</param>
    public void GenerateColumns(System.Windows.Documents.Table table)
    {
      // Capacity is raised once beforehand so adding the columns does not reallocate repeatedly.
      if (table.Columns.Capacity < ColumnAttributes.Count)
      {
        table.Columns.Capacity = ColumnAttributes.Count;
      }
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        System.Windows.Documents.TableColumn tableColumn = new System.Windows.Documents.TableColumn { Width = new System.Windows.GridLength(ca.Width) };
        table.Columns.Add(tableColumn);
      }
    }

    #endregion

    #region Fx Generation

    public void GenerateFxColumns(Fx.TableEntry table)
    {
      if (table.Columns.Capacity < ColumnAttributes.Count)
      {
        table.Columns.Capacity = ColumnAttributes.Count;
      }
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        var tableColumn = new Fx.TableColumn { Width = new System.Windows.GridLength(ca.Width) };
        table.Columns.Add(tableColumn);
      }
    }

    #endregion

    #region Generate Table TableHeaderTooltip
    /// <summary>
    /// The tooltip grid reuses the table's column widths so the header tooltip lines up with the
    /// table columns.
    /// </summary>
    public void GenerateTableHeaderTooltipGrid(XElement nodeTableToolTip)
    {
      XNamespace presentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
      XElement nodeGrid = new XElement(presentationNamespace + "Grid");
      XElement nodeColumnDefinitions = new XElement(presentationNamespace + "Grid.ColumnDefinitions");
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        XElement nodeColumnDefinition = new XElement(presentationNamespace + "ColumnDefinition", new XAttribute("Width", ca.Width));
        nodeColumnDefinitions.Add(nodeColumnDefinition);
      }
      nodeGrid.Add(nodeColumnDefinitions);
      nodeTableToolTip.Add(nodeGrid);
    }

    public void GenerateTableHeaderTooltipGrid(out Grid grid)
    {
      grid = new Grid();
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        ColumnDefinition columnDefinition = new ColumnDefinition { Width = new System.Windows.GridLength(ca.Width) };
        grid.ColumnDefinitions.Add(columnDefinition);
      }
    }
    #endregion Generate Table TableHeaderTooltip

    #region Xlsx Generation

    /// <summary>
    /// Generates Columns in XLSX.
    /// </summary>
    /// <param name="worksheet">The OpenXml Worksheet containing the Columns.</param>
    public void GenerateXlsxTableColumns(Worksheet worksheet)
    {
      // Generate the columns
      Columns xlsxColumns = new Columns();
      // Spreadsheet column indices start at 1, and each column covers only itself (Min equals
      // Max).
      UInt32Value indexValue = 1;
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        // Create a new column with data
        Column xlsxColumn = new Column
        {
          Min = indexValue,
          Max = indexValue,
          Width = ca.Width / 5,
          CustomWidth = true
        };

        // Add the column to Columns (Columns is the parent of Column)
        xlsxColumns.Append(xlsxColumn);

        // Increase the indexValue
        indexValue++;
      }

      // Append the completed Columns (with nested children) to the columns in the overall document
      if (worksheet.LastChild is SheetData)
      {
        // The Columns element must come before SheetData in a worksheet, or the file is invalid.
        worksheet.InsertBefore(xlsxColumns, worksheet.LastChild);
      }
      else
      {
        worksheet.Append(xlsxColumns);
      }
    }
    #endregion

    #region Docx Generation

    /// <summary>
    /// Generates Columns in DOCX.
    /// </summary>
    /// <param name="wTable">The OpenXml Table containing the Columns.</param>
    public void GenerateDocxColumns(DocumentFormat.OpenXml.Wordprocessing.Table wTable)
    {
      // Grid
      DocumentFormat.OpenXml.Wordprocessing.TableGrid wTableGrid = new DocumentFormat.OpenXml.Wordprocessing.TableGrid();
      foreach (ColumnAttributes ca in ColumnAttributes)
      {
        // Layout width is multiplied by 15 to give the grid width, so 150 becomes 2250.
        double columnWidth = ca.Width * 15;
        DocumentFormat.OpenXml.Wordprocessing.GridColumn wGridColumn = new DocumentFormat.OpenXml.Wordprocessing.GridColumn() { Width = Docx.Helper.ToInvariantString(columnWidth) };
        wTableGrid.Append(wGridColumn);
      }
      wTable.Append(wTableGrid);
    }

    #endregion
  }
}
