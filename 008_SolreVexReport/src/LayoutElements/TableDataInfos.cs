using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Documents;
using SolreVex.Report.TableFormat;
using SolreVex.Report.Utils;

namespace SolreVex.Report.LayoutElements
{
  /// <summary>
  /// Represents the data information of the table.
  /// </summary>
  class TableDataInfo
  {
    #region Properties

    /// <summary>
    /// The name of the binding data.
    /// </summary>
    public string DataName { get; set; }

    /// <summary>
    /// The data type of the binding data.
    /// </summary>
    public ColumnKind DataType { get; set; }

    /// <summary>
    /// The string of the table cell header content.
    /// </summary>
    public string Header { get; set; }

    /// <summary>
    /// The index of the binding data in the row set.
    /// </summary>
    public int DataIndex { get; set; }

    #endregion
    /// <summary>
    /// Header text can contain special characters, which are turned into separate runs.
    /// </summary>
    public List<Run> ParseSpecialCharacterAndGenerateHeader()
    {
      return Facility.ParseSpecialCharacterAndGenerateRuns(this.Header);
    }
  }
  #region Struct CellLocation

  /// <summary>
  /// The location of the cell in the table.
  /// </summary>
  struct CellLocation
  {
    /// <summary>
    /// The column index in the table.
    /// </summary>
    public int Column { get; set; }

    /// <summary>
    /// The row index in the table.
    /// </summary>
    public int Row { get; set; }

    /// <summary>
    /// Indicate whether the location has been initialized.
    /// </summary>
    public bool IsInitialized { get; set; }
  }

  #endregion

  /// <summary>
  /// Represents the data information of the table.
  /// </summary>
  class TableDataInfos
  {
    #region Properties
    //Collection of table data info read from XML node.
    [SuppressMessage("Microsoft.Performance", "CA1819", Justification = "Collections on the property are not typical properties, it allows read/write for the collection content.")]
    public List<TableDataInfo> DataInfos
    {
      get {return this.listTableDataInfos;}
      set {this.listTableDataInfos = value;}
    }

    #endregion
    /// <summary>
    /// Parse the data information of the table from layout node.
    /// </summary>
    /// <param name="tableColumns">The columns of the table.</param>
    /// <param name="tableHeaders">The headers of the table.</param>
    /// <param name="tableContent">The contents rule of the table.</param>
    public void ParseDataInfos(TableColumns tableColumns, TableHeaders tableHeaders, TableContentRow tableContent)
    {
      // Parse the dataname from the body
      int dataIndex = 0;
      // One entry is made for each content of each body cell, in order, so DataIndex counts
      // contents, not cells.
      foreach (TableCell tableCell in tableContent.RowCells)
      {
        //Iterate through each element inside the CellContained list of TableCell.
        foreach (IContent content in tableCell.CellContents)
        {
          //Read the Dataname attribute of the content (which is always a paragraoh) if the content is not empty.
          string dataName = string.Empty;

          Paragraph paragraph = content as Paragraph;
          if (paragraph != null)
          {
            // Only the first element of the paragraph is checked; a paragraph with no contents
            // or a first element that is not a binding gives an empty name.
            Text t = paragraph.Contents.FirstOrDefault() as Text;
            if (t != null && (t.Kind == TextKind.Binding))
            {
              dataName = t.AttributeName;
            }
          }

          //Create the instance of TableDataInfo and update the data in TableDataInfo.DataName and TableDataInfo.DataIndex, and add the instance to dataInfos list 
          TableDataInfo tableDataInfo = new TableDataInfo();
          tableDataInfo.DataName = dataName;
          tableDataInfo.DataIndex = dataIndex;
          this.DataInfos.Add(tableDataInfo);
          dataIndex++;


        }
      }

      // Parse the header content and data type from the header
      // Get the information of header cells in every cell of last row.
      // If a cell in header extends to an other rows, this cell could not show in last row.
      // To get information of these cells, location information of the
      // header cells needs to be calculated.
      CellLocation[,] headerCellLocations = new CellLocation[tableHeaders.TableHeaderRows.Count, tableColumns.ColumnAttributes.Count];

      for (int iRow = 0; iRow < tableHeaders.TableHeaderRows.Count; iRow++)
      {
        TableHeaderRow headerRow = tableHeaders.TableHeaderRows[iRow];
        int cellIndex = 0;
        int columnIndex = 0;
        while (cellIndex < headerRow.RowCells.Count)
        {
          TableHeaderCell headerCell = headerRow.RowCells[cellIndex] as TableHeaderCell;
          Debug.Assert(headerCell != null);
          // Slots already filled by a row span from an earlier row are skipped, so this cell lands
          // in the next free column.
          while (headerCellLocations[iRow, columnIndex].IsInitialized)
          {
            columnIndex++;
          }
          // Assign information of current cell to the cells in headerCellLocations, that are occupied by current cell.
          AssignHeaderCellLocation(headerCellLocations, iRow, columnIndex, cellIndex, headerCell);
          cellIndex++;
          columnIndex++;
        }
      }

      int iHeader = 0;
      // The last header row is read because every column has exactly one covering cell there,
      // either its own cell or one spanning down into it.
      int rowIndex = tableHeaders.TableHeaderRows.Count - 1;
      for (int iColumn = 0; iColumn < tableColumns.ColumnAttributes.Count; iColumn++)
      {
        int headerCellRow = headerCellLocations[rowIndex, iColumn].Row;
        int headerCellIndex = headerCellLocations[rowIndex, iColumn].Column;
        // A header cell with several paragraphs fills several data infos, so the count of header
        // paragraphs must match the count of body contents or the indexing goes out of range.
        foreach (Paragraph p in (tableHeaders.TableHeaderRows[headerCellRow].RowCells[headerCellIndex] as TableHeaderCell).CellContents)
        {
          //iHeader is used to iterate datinfos while Header and Datafomart are update 
          this.DataInfos[iHeader].Header = p.TryGetTextString();
          this.DataInfos[iHeader].DataType = tableColumns.ColumnAttributes[iColumn].ColumnKind;
          iHeader++;
        }
      }
    }

    private void AssignHeaderCellLocation(CellLocation[,] headerCellLocations, int rowIndex, int columnIndex, int cellIndex, TableHeaderCell headerCell)
    {
      headerCellLocations[rowIndex, columnIndex].Row = rowIndex;
      headerCellLocations[rowIndex, columnIndex].Column = cellIndex;
      headerCellLocations[rowIndex, columnIndex].IsInitialized = true;

      // The copy keeps the original row and cell index while rowIndex and columnIndex move forward
      // below.
      CellLocation cell = headerCellLocations[rowIndex, columnIndex];
      if (headerCell.RowSpan > 1)
      {
        // Row span 3 marks this row and the next two in the starting column.
        for (int i = headerCell.RowSpan - 1; i > 0; i--)
        {
          rowIndex++;
          headerCellLocations[rowIndex, columnIndex].Row = cell.Row;
          headerCellLocations[rowIndex, columnIndex].Column = cell.Column;
          headerCellLocations[rowIndex, columnIndex].IsInitialized = true;
        }
      }

      // The column span is filled along every row from the starting row to the last row the
      // row-span loop reached.
      if (headerCell.ColumnSpan > 1)
      {
        for (int i = headerCell.ColumnSpan - 1; i > 0; i--)
        {
          columnIndex++;
          for (int r = cell.Row; r <= rowIndex; r++)
          {
            headerCellLocations[r, columnIndex].Row = cell.Row;
            headerCellLocations[r, columnIndex].Column = cell.Column;
            headerCellLocations[r, columnIndex].IsInitialized = true;
          }
        }
      }
    }

    /// <summary>
    /// Gather the data type of all the cells in an array.
    /// </summary>
    /// <returns>The array of the data types.</returns>
    public List<ColumnKind> GatherDataTypes()
    {
      List<ColumnKind> ret = new List<ColumnKind>();
      foreach (TableDataInfo tt in this.DataInfos)
      {
        ret.Add(tt.DataType);
      }
      return ret;
    }

    /// <summary>
    /// Gather the name of the data of all the cells.
    /// </summary>
    /// <returns>The array of the data names.</returns>
    public List<string> GatherDataName()
    {
      List<string> ret = new List<string>();
      foreach (TableDataInfo tt in this.DataInfos)
      {
        ret.Add(tt.DataName);
      }
      return ret;
    }

    /// <summary>
    /// The list starts empty, so ParseDataInfos can append without a null check.
    /// </summary>
    List<TableDataInfo> listTableDataInfos = new List<TableDataInfo>();
  }
}
