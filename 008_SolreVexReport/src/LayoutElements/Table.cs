/*
 * Reads a table definition from layout XML and renders it into five outputs: an XAML XElement, WPF
 * FlowDocument blocks, an Fx entry, an XLSX worksheet and a DOCX element. ReadLayoutNode has to
 * run first. It fills Columns, Headers, the row templates, the report-defined group-bys, filters
 * and sorts, and DataInfos, and every generator later indexes TableRows[0]. Each generator first
 * sets the User* lists, either from the per-table user modification or, for XLSX, from stored
 * UserOperatedTableInfos. It then binds data through DataBindingXPathExpression relative to the
 * incoming iterator. When any effective group, filter or sort exists, it passes the node set
 * through TableHelpers.OperateTableData before writing rows. User lists take precedence over
 * report lists, and most paths reset them to null after use, so state carried between calls
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.XPath;
using SolreVex.Report.Fx;
using SolreVex.Report.Output;
using SolreVex.Report.Tools;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using SolreVex.Report.TableFormat;
using Color = System.Windows.Media.Color;
using TableColumn = System.Windows.Documents.TableColumn;

namespace SolreVex.Report.LayoutElements
{
  internal class Table : IContent
  {
    #region Properties

    public string ID { get; set; }
    
    public string Style { get; set; }

    /// <summary>
    /// Delegates to the parsed headers, so it reflects whatever Headers.ParseHeaders stored.
    /// </summary>
    public string HeaderStyle
    {
      get { return headers.Style; }
    }

    public string ContentStyle
    {
      // Reads the style of the first row template; with no TableRows the List indexer throws
      // ArgumentOutOfRangeException.
      get { return TableRows[0].RowStyle; }
    }

    public string OddRowStyle
    {
      // Fixed style names returned regardless of the layout XML.
      get { return "ODDROW"; }
    }

    public string EvenRowStyle
    {
      get { return "EVENROW"; }
    }

    /// <summary>
    /// Condition text evaluated against the bound data by Utils.Facility.EvaluateCondition in each
    /// generator; null means the table is never highlighted.
    /// </summary>
    public string IsHighlighted { get; set; }

    /// <summary>
    /// Set by ReadLayoutNode only when the TableType attribute is present; it selects how each
    /// generator emits rows.
    /// </summary>
    public TableType TableType { get; set; }

    public TableColumns Columns
    {
      get { return columns; }
      set { columns = value; }
    }

    public TableHeaders Headers
    {
      get { return headers; }
      set { headers = value; }
    }

    public List<TableContentRow> TableRows
    {
      get { return tableRows; }
      set { tableRows = value; }
    }

    /// <summary>
    /// Report-defined operations from the layout. Only active entries are kept, and each list stays
    /// null when none is active, because the HasEffective* checks test for null rather than for
    /// emptiness.
    /// </summary>
    public List<TableGroupBy> GroupBys { get; private set; }

    public List<TableFilter> Filters { get; private set; }

    public List<TableSort> Sorts { get; private set; }


    /// <summary>
    /// User-supplied operations. They override the report lists and are filled by
    /// ApplyUserModification or, in GenerateXlsxCell, from UserOperatedTableInfos.
    /// </summary>
    public List<TableGroupBy> UserGroupBys { get; set; }

    public List<TableFilter> UserFilters { get; set; }

    public List<TableSort> UserSorts { get; set; }

    /// <summary>
    /// Backing fields start as empty instances so ReadLayoutNode can parse straight into them.
    /// </summary>
    private TableColumns columns = new TableColumns();
    private TableHeaders headers = new TableHeaders();
    private List<TableContentRow> tableRows = new List<TableContentRow>();
    private TableDataInfos dataInfos = new TableDataInfos();

    /// <summary>
    /// Presence is a null test only, so a non-null empty list still counts. Example: UserGroupBys
    /// null and GroupBys set gives true by default, but false with checkOnlyUserGroupBy true.
    /// </summary>
    public bool HasEffectiveGroupBys(bool checkOnlyUserGroupBy = false)
    {
      bool result = UserGroupBys != null;
      if (!result && !checkOnlyUserGroupBy)
      {
        result = GroupBys != null;
      }
      return result;
    }

    /// <summary>
    /// Same null-based rule as HasEffectiveGroupBys, applied to UserFilters and then Filters.
    /// </summary>
    public bool HasEffectiveFilters(bool checkOnlyUserFilters = false)
    {
      bool result = UserFilters != null;
      if (!result && !checkOnlyUserFilters)
      {
        result = Filters != null;
      }
      return result;
    }

    /// <summary>
    /// Same null-based rule as HasEffectiveGroupBys, applied to UserSorts and then Sorts.
    /// </summary>
    public bool HasEffectiveSorts(bool checkOnlyUserSorts = false)
    {
      bool result = UserSorts != null;
      if (!result && !checkOnlyUserSorts)
      {
        result = Sorts != null;
      }
      return result;
    }

    /// <summary>
    /// Returns the stored list itself (user first, then report), so callers that modify it change
    /// this table's state; only the fallback is a fresh empty list.
    /// </summary>
    public List<TableGroupBy> GetEffectiveGroupBys()
    {
      if (UserGroupBys != null)
      {
        return UserGroupBys;
      }

      if (GroupBys != null)
      {
        return GroupBys;
      }

      return new List<TableGroupBy>();
    }

    public List<TableFilter> GetEffectiveFilters()
    {
      if (UserFilters != null)
      {
        return UserFilters;
      }

      if (Filters != null)
      {
        return Filters;
      }

      return new List<TableFilter>();
    }

    public List<TableSort> GetEffectiveSorts()
    {
      if (UserSorts != null)
      {
        return UserSorts;
      }

      if (Sorts != null)
      {
        return Sorts;
      }

      return new List<TableSort>();
    }

    public TableDataInfos DataInfos
    {
      get { return dataInfos; }
      set { dataInfos = value; }
    }

    /// <summary>
    /// Walks the cells of the first row template. Each Paragraph content adds the AttributeName of
    /// every Text child, so a paragraph with two Text items gives two names and one with none gives
    /// none. Any other content adds an empty string only when the flag is set. Example: contents
    /// Paragraph{Text A}, a non-paragraph, Paragraph{Text B} give [A, "", B] with the flag and [A,
    /// B] without it.
    /// </summary>
    public List<string> CollectColumnNames(bool addEmptyStringForEmptyNames = false)
    {
      List<string> columnNames = new List<string>();
      foreach (var cell in TableRows[0].RowCells)
      {
        foreach (var content in cell.CellContents)
        {
          Paragraph paragraphContent = content as Paragraph;
          if (paragraphContent != null)
          {
            foreach (var paragraphCont in paragraphContent.Contents)
            {
              Text textContent = paragraphCont as Text;
              if (textContent != null)
              {
                columnNames.Add(textContent.AttributeName);
              }
            }
            // Skips the placeholder branch, so paragraph contents never add an empty string.
            continue;
          }

          if (addEmptyStringForEmptyNames)
          {
            columnNames.Add(string.Empty);   // take empty to guarantee same index as other structure (e.g total DataInfos)
          }
        }
      }
      return columnNames;
    }

    /// <summary>
    /// XPath from the ItemsSource attribute, evaluated by Utils.Facility.EasyParseXPath relative to
    /// the caller's RtmlIter.
    /// </summary>
    private string dataBindingXPathExpression;
    public string DataBindingXPathExpression
    {
      get { return dataBindingXPathExpression; }
      set { dataBindingXPathExpression = value; }
    }
    #endregion

    #region ReadLayoutNode

    /// <summary>
    /// A null node leaves the table unchanged. Otherwise attributes are read first, then child
    /// elements are matched by name; children with other names are ignored.
    /// </summary>
    public void ReadLayoutNode(XmlNode nodeTable)
    {
      if (nodeTable == null)
      {
        return;
      }
      // Style is kept only if StyleResourceHelper accepts it for the "Table" target type;
      // otherwise it is cleared to null so the generators add no style. Without the attribute,
      // Style keeps its earlier value.
      if (nodeTable.Attributes["Style"] != null)
      {
        string style = nodeTable.Attributes["Style"].Value;
        if (Utils.StyleResourceHelper.HasSuitableTargetType(style, "Table"))
        {
          Style = style;
        }
        else
        {
          Style = null;
        }
      }

      if (nodeTable.Attributes["IsHighlighted"] != null)
      {
        IsHighlighted = nodeTable.Attributes["IsHighlighted"].Value;
      }

      // ItemsSource is accessed directly, so a table node without it raises NullReferenceException
      // here.
      DataBindingXPathExpression = nodeTable.Attributes["ItemsSource"].Value;


      if (nodeTable.Attributes["TableType"] != null)
      {
        string type = nodeTable.Attributes["TableType"].Value;
        // Comparison is case-insensitive under the current culture; any text other than long or
        // static falls through to Short.
        if (type.Equals("long", StringComparison.CurrentCultureIgnoreCase))
        {
          TableType = TableType.Long;
        }
        else if (type.Equals("static", StringComparison.CurrentCultureIgnoreCase))
        {
          TableType = TableType.Static;
        }        
        else
        {
          TableType = TableType.Short;
        }
      }

      foreach (XmlNode node in nodeTable.ChildNodes)
      {
        // Each check is an independent if, so several sections of the same kind are all processed
        // in document order.
        if (node.Name == "Table.Columns")
        {
          Columns.ParseColumns(node);
        }
        if (node.Name == "Table.Headers")
        {
          Headers.ParseHeaders(node);
        }
        // Only TableGroupBy elements are parsed; comments, text and other elements inside the
        // section are skipped.
        if (node.Name == "Table.GroupBys")
        {
          List<TableGroupBy> groupBys = new List<TableGroupBy>();
          foreach (var childNode in node.ChildNodes)
          {
            XmlElement childNodeAsXmlElement = childNode as XmlElement; 
            if (childNodeAsXmlElement != null && childNodeAsXmlElement.Name == "TableGroupBy")
            {
              TableGroupBy groupBy = new TableGroupBy();
              groupBy.Init(childNodeAsXmlElement);
              groupBys.Add(groupBy);
            }
          }

          // If no entry is active, GroupBys is not assigned and keeps its earlier value, which is
          // null on a fresh instance. The table then counts as ungrouped.
          IEnumerable<TableGroupBy> activeGroupBys = groupBys.Where(groupBy => groupBy.IsActive);
          if (activeGroupBys.Count() > 0)
          {
            GroupBys = new List<TableGroupBy>(activeGroupBys);
          }
        }
        if (node.Name == "Table.Filters")
        {
          List<TableFilter> filters = new List<TableFilter>();
          foreach (var childNode in node.ChildNodes)
          {
            XmlElement childNodeAsXmlElement = childNode as XmlElement;
            if (childNodeAsXmlElement != null && childNodeAsXmlElement.Name == "TableFilter")
            {
              TableFilter filter = new TableFilter();
              filter.Init(childNodeAsXmlElement);
              filters.Add(filter);
            }
          }

          // Same active-only rule as for group-bys: with no active filter, Filters is left
          // unassigned.
          IEnumerable<TableFilter> activeFilters = filters.Where(filter => filter.IsActive);
          if (activeFilters.Count() > 0)
          {
            Filters = new List<TableFilter>(activeFilters);
          }
        }
        if (node.Name == "Table.Sorts")
        {
          List<TableSort> sorts = new List<TableSort>();
          foreach (var childNode in node.ChildNodes)
          {
            XmlElement childNodeAsXmlElement = childNode as XmlElement;
            // Unlike group-bys and filters, every element child is parsed as a TableSort
            // regardless of its name.
            if (childNodeAsXmlElement != null)
            {
              TableSort sort = new TableSort();
              sort.Init(childNodeAsXmlElement);
              sorts.Add(sort);
            }
          }

          IEnumerable<TableSort> activeSorts = sorts.Where(sort => sort.IsActive);
          if (activeSorts.Count() > 0)
          {
            Sorts = new List<TableSort>(activeSorts);
          }
        }
        // Each TableRow is appended as a row template; the rest of the class reads only
        // TableRows[0].
        if (node.Name == "TableRow")
        {
          TableContentRow row = new TableContentRow();
          row.ParseRow(node);
          TableRows.Add(row);
        }
      }

      // Runs after all children so it sees the complete columns, headers and first row.
      // ApplyUserModification indexes DataInfos.DataInfos by positions taken from
      // CollectColumnNames(true), so those positions line up with this parse. With no TableRow
      // child, TableRows[0] throws.
      DataInfos.ParseDataInfos(Columns, Headers, TableRows[0]);

      #region Pack Columns

      // Gives the first row template the column definitions it uses to set its column types.
      TableRows[0].SetColumnType(Columns);
      #endregion


      // Only a debug warning is written; parsing continues and the table can still be generated.
      if (Columns.ColumnAttributes.Count == 0)
      {
        App.DebugInfo("Warning: No table columns.");
      }

      if (TableRows[0].RowCells.Count == 0)
      {
        App.DebugInfo("Warning: No static table rows.");
      }
    }
    #endregion


    #region CreateUserInsertInfo
    /// <summary>
    /// Returns null: the table offers no user insert info.
    /// </summary>
    public InsertInfoBase CreateUserInsertInfo()
    {
      return null;
    }
    #endregion
    
    /// <summary>
    /// Returns true when there is no binding expression, or when it resolves to a non-null iterator
    /// relative to iter.RtmlIter; false only when an expression is present and resolves to null.
    /// </summary>
    public bool IsBindingResolved(bool doRecurse, DataIterator iter)
    {
      if (!string.IsNullOrEmpty(DataBindingXPathExpression))
      {
        var dataBindingIter = new DataIterator { RtmlIter = Utils.Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false), XamlIdName = iter.XamlIdName, Container = iter.Container };
        if (dataBindingIter.RtmlIter == null)
        {
          return false;
        }
      }

      return true;
    }
    #region GenerateXamlNode

    /// <summary>
    /// Order matters here. ApplyUserModification fills the User lists before the registrations
    /// below read them. The registrations happen before binding, so a table whose data does not
    /// resolve is still recorded in the shared registries.
    /// </summary>
    public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
    {
      var xamlIdName = iter.XamlIdName;
      var table = ApplyUserModification(xamlIdName);

      if (App.GeneratorModule.TableHeaderNeedGenerated && Utils.Flags.HasTableToolTips)
      {
        // Visible when no modification exists for this id or the modification has IsVisible set.
        if (table == null || (table != null && table.IsVisible))
        {
          if (App.LayoutsModule.TableIds != null)
          {
            App.LayoutsModule.TableIds.Add(xamlIdName);
          }
        }
      }
      if (TableType == TableType.Long)
      {
        bool isLongTableVisible = (table == null || (table != null && table.IsVisible));
        if (isLongTableVisible)
        {
          LongTablePrintingInfo printingInfo = new LongTablePrintingInfo(isLongTableVisible);
          // Added without a ContainsKey check, unlike the same step in GenerateFxEntry.
          App.DataModel.Document.LongTablePrintingInfos.Add(xamlIdName, printingInfo);
        }
      }

      if (TableType == TableType.Long)
      {
        // Long tables take the XAML id as their ID and are listed in
        // App.GeneratorModule.LongTableIds.
        ID = xamlIdName;
        App.GeneratorModule.LongTableIds.Add(xamlIdName);
      }


      // Only user-supplied operations (checkOnly true) create a UserOperatedTableInfo;
      // report-defined ones alone do not. Conditions captures the current User lists, which
      // GenerateXlsxCell later reads back by the same id.
      if (HasEffectiveGroupBys(checkOnlyUserGroupBy: true) || HasEffectiveFilters(checkOnlyUserFilters: true) || HasEffectiveSorts(checkOnlyUserSorts: true))
      {
        List<string> names = CollectColumnNames(false);
        UserOperatedTableInfo userOperatedTableInfo = new UserOperatedTableInfo
        {
          Table = this,
          TableId = xamlIdName,
          ZebraPreview = App.DataModel.Configuration.PageConfig.PreviewZebra,
          ColumnNames = names,
          Conditions = new TableOperators(UserSorts, UserFilters, UserGroupBys),
        };
        App.DataModel.Document.UserOperatedTableInfos.Add(userOperatedTableInfo.TableId, userOperatedTableInfo);
      }

      // When the binding resolves to null, nothing is rendered and no PostParseXaml entries are
      // forwarded, but the registrations above stay in place.
      var dataBindingIter = new DataIterator { RtmlIter = Utils.Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false), XamlIdName = iter.XamlIdName, Container = iter.Container };
      if (dataBindingIter.RtmlIter == null)
      {
        return;
      }
      GenerateXamlNodeInner(nodeXaml, dataBindingIter);
      
      // Table as a whole does not generate binding errors      
      iter.PostParseXaml.AddRange(dataBindingIter.PostParseXaml);      
    }
    #endregion


    #region GenerateBlock
    /// <summary>
    /// Mirrors GenerateXamlNode step for step, but renders live WPF Table objects into parentBlocks
    /// through GenerateBlockInner.
    /// </summary>
    public void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
    {
      var xamlIdName = iter.XamlIdName;
      var table = ApplyUserModification(xamlIdName);

      if (App.GeneratorModule.TableHeaderNeedGenerated && Utils.Flags.HasTableToolTips)
      {
        // Same visibility rule as in GenerateXamlNode: no modification, or a visible one.
        if (table == null || (table != null && table.IsVisible))
        {
          if (App.LayoutsModule.TableIds != null)
          {
            App.LayoutsModule.TableIds.Add(xamlIdName);
          }
        }
      }
      if (TableType == TableType.Long)
      {
        bool isLongTableVisible = (table == null || (table != null && table.IsVisible));
        if (isLongTableVisible)
        {
          LongTablePrintingInfo printingInfo = new LongTablePrintingInfo(isLongTableVisible);
          // Added without a ContainsKey check, unlike the same step in GenerateFxEntry.
          App.DataModel.Document.LongTablePrintingInfos.Add(xamlIdName, printingInfo);
        }
      }

      if (TableType == TableType.Long)
      {
        App.GeneratorModule.LongTableIds.Add(xamlIdName);
        ID = xamlIdName;
      }

      // Records user-operated tables for later exports, built from the User lists that
      // ApplyUserModification set just above.
      if (HasEffectiveGroupBys(checkOnlyUserGroupBy: true) || HasEffectiveFilters(checkOnlyUserFilters: true) || HasEffectiveSorts(checkOnlyUserSorts: true))
      {
        List<string> names = CollectColumnNames(false);
        UserOperatedTableInfo userOperatedTableInfo = new UserOperatedTableInfo
        {
          Table = this,
          TableId = xamlIdName,
          ZebraPreview = App.DataModel.Configuration.PageConfig.PreviewZebra,
          ColumnNames = names,
          Conditions = new TableOperators(UserSorts, UserFilters, UserGroupBys),
        };
        App.DataModel.Document.UserOperatedTableInfos.Add(userOperatedTableInfo.TableId, userOperatedTableInfo);
      }

      // An unresolved binding ends generation here; the registrations above are kept.
      var dataBindingIter = new DataIterator { RtmlIter = Utils.Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false), XamlIdName = iter.XamlIdName, Container = iter.Container };
      if (dataBindingIter.RtmlIter == null)
      {
        return;
      }
      GenerateBlockInner(parentBlocks, dataBindingIter);

      // Table as a whole does not generate binding errors      
      iter.PostParseXaml.AddRange(dataBindingIter.PostParseXaml);
    }
    #endregion


    #region GenerateFxEntry

    /// <summary>
    /// Returns before any state changes when the builder reports cancellation. Unlike the XAML and
    /// Block paths, it checks ContainsKey before adding to LongTablePrintingInfos and
    /// UserOperatedTableInfos, so a repeated call for the same id keeps the first entry.
    /// </summary>
    public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
    {
      if (builder.IsCancellationRequested)
      {
        return;
      }

      var xamlIdName = iter.XamlIdName;
      var table = ApplyUserModification(xamlIdName);

      if (App.GeneratorModule.TableHeaderNeedGenerated && Utils.Flags.HasTableToolTips)
      {
        if (table == null || (table != null && table.IsVisible))
        {
          if (App.LayoutsModule.TableIds != null)
          {
            App.LayoutsModule.TableIds.Add(xamlIdName);
          }
        }
      }

      if (TableType == TableType.Long)
      {
        bool isLongTableVisible = (table == null || (table != null && table.IsVisible));
        if (isLongTableVisible)
        {
          LongTablePrintingInfo printingInfo = new LongTablePrintingInfo(isLongTableVisible);
          if (!App.DataModel.Document.LongTablePrintingInfos.ContainsKey(xamlIdName))
          {
            App.DataModel.Document.LongTablePrintingInfos.Add(xamlIdName, printingInfo);
          }
        }
      }

      if (TableType == TableType.Long)
      {
        App.GeneratorModule.LongTableIds.Add(xamlIdName);
        ID = xamlIdName;
      }

      if (HasEffectiveGroupBys(checkOnlyUserGroupBy: true) || HasEffectiveFilters(checkOnlyUserFilters: true) || HasEffectiveSorts(checkOnlyUserSorts: true))
      {
        // The first registration for an id wins; column names are collected only when a new entry
        // is created.
        if (!App.DataModel.Document.UserOperatedTableInfos.ContainsKey(xamlIdName))
        {
          List<string> names = CollectColumnNames(false);
          UserOperatedTableInfo userOperatedTableInfo = new UserOperatedTableInfo
          {
            Table = this,
            TableId = xamlIdName,
            ZebraPreview = App.DataModel.Configuration.PageConfig.PreviewZebra,
            ColumnNames = names,
            Conditions = new TableOperators(UserSorts, UserFilters, UserGroupBys),
          };
          App.DataModel.Document.UserOperatedTableInfos.Add(userOperatedTableInfo.TableId, userOperatedTableInfo);
        }
      }


      // Binds the table data relative to iter; a null result ends generation without adding an
      // entry.
      var dataBindingIter = new DataIterator { RtmlIter = Utils.Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false), XamlIdName = iter.XamlIdName, Container = iter.Container };
      if (dataBindingIter.RtmlIter == null)
      {
        return;
      }

      // Passes entries on; GenerateFxInner appends to it when it is non-null and otherwise
      // registers the table with the builder under the XAML id.
      GenerateFxInner(builder, entries, dataBindingIter);

      // Table as a whole does not generate binding errors
      iter.PostParseXaml.AddRange(dataBindingIter.PostParseXaml);
    }
    #endregion

    #region GenerateXlsxCell
    /// <summary>
    /// Does not call ApplyUserModification. It clears the User lists and restores them from the
    /// UserOperatedTableInfo that an earlier generator stored for this id. Without such an entry,
    /// only the report-defined operations apply.
    /// </summary>
    public void GenerateXlsxCell(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, DocumentFormat.OpenXml.Spreadsheet.Cell cell, DataIterator iter)
    {
      UserSorts = null;
      UserFilters = null;
      UserGroupBys = null;
      if (!string.IsNullOrEmpty(iter.XamlIdName) && App.DataModel.Document.UserOperatedTableInfos.ContainsKey(iter.XamlIdName))
      {
        UserSorts = App.DataModel.Document.UserOperatedTableInfos[iter.XamlIdName].Conditions.Sorts;
        UserFilters = App.DataModel.Document.UserOperatedTableInfos[iter.XamlIdName].Conditions.Filters;
        UserGroupBys = App.DataModel.Document.UserOperatedTableInfos[iter.XamlIdName].Conditions.GroupBys;
      }

      var dataBindingIter = new DataIterator { RtmlIter = Utils.Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false), XamlIdName = iter.XamlIdName, Container = iter.Container };
      if (dataBindingIter.RtmlIter == null)
      {
        return;
      }

      // Headers and rows work on a clone, so replacing its RtmlIter after operating the data
      // leaves dataBindingIter unchanged.
      DataIterator layoutIter = dataBindingIter.Clone();
      var worksheet = worksheetPart.Worksheet;

      Columns.GenerateXlsxTableColumns(worksheet);
      var sheetData = worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.SheetData>();

      // The 1-based index of the first free row after existing rows. Example: a sheet that already
      // holds 3 rows gives rowIndex 4.
      int rowIndex = 1;
      rowIndex += sheetData.Elements<DocumentFormat.OpenXml.Spreadsheet.Row>().Count();
      
      List<string> mergedCellsReference = new List<string>();
      // The header writes its rows starting at rowIndex and collects merged-cell references in
      // mergedCellsReference for use at the end.
      Headers.GenerateXlsxTableHeader2(sheetData, rowIndex, Columns.ColumnAttributes.Count, mergedCellsReference, layoutIter);

      // The default checks include report lists, so report-defined operations alone also trigger
      // OperateTableData. The User lists are cleared afterwards so they are not reused by later
      // calls.
      if (HasEffectiveGroupBys() || HasEffectiveFilters() || HasEffectiveSorts())
      {
        layoutIter.RtmlIter = TableHelpers.OperateTableData(this, layoutIter.RtmlIter);
        UserSorts = null;
        UserFilters = null;
        UserGroupBys = null;
      }

      if (layoutIter.RtmlIter != null)
      {
        // Body rows start after the header rows. Example: rowIndex 4 with 2 header rows puts the
        // first body row at 6.
        int rowIndex1 = Headers.TableHeaderRows.Count + rowIndex;
        TableRows[0].GenerateXlsxTableRow2(sheetData, layoutIter, rowIndex1, Columns.ColumnAttributes.Count, null, null);
      }

      // Merges are appended only after all header and body rows exist.
      Xlsx.Helper.AppendMergedCellsToWorksheet(worksheet, mergedCellsReference);
    }
    #endregion



    #region Apply User Modification
    /// <summary>
    /// Appliziert die User-Modification für diese Tabelle
    /// </summary>
    private UserModification ApplyUserModification(string xamlIdName)
    {
      // Returns null when the configuration holds no modification for this id, and in that case
      // leaves the User lists untouched. Each non-null list in the modification replaces the
      // matching User list and gives every entry a ColumnKind. Example: names [A, "", B] and a
      // group-by on B give index 2, so ColumnKind becomes DataInfos.DataInfos[2].DataType.
      UserModification modification = null;
      if (App.DataModel.Configuration.ModificationHolder.TryGetValue(xamlIdName, out modification))
      {
        if (modification.GroupBys != null)
        {
          UserGroupBys = modification.GroupBys;
          List<string> columnsNames = this.CollectColumnNames(true);
          foreach (TableGroupBy userGroupBy in UserGroupBys)
          {
            // The position comes from the name list with empty placeholders, and it is used
            // directly as an index into DataInfos.DataInfos.
            int index = columnsNames.IndexOf(userGroupBy.ColumnName);
            // An unknown column name makes IndexOf return -1 and leaves ColumnKind unchanged. With
            // duplicate names, IndexOf picks the first match.
            if (index >= 0)
            {
              userGroupBy.ColumnKind = DataInfos.DataInfos[index].DataType;
            }
          }
        }

        if (modification.Filters != null)
        {
          // Filters follow the same name-to-index lookup as group-bys.
          this.UserFilters = modification.Filters;
          List<string> columnsNames = this.CollectColumnNames(true);
          foreach (TableFilter userFilter in UserFilters)
          {
            int index = columnsNames.IndexOf(userFilter.ColumnName);
            if (index >= 0)
            {
              userFilter.ColumnKind = DataInfos.DataInfos[index].DataType;
            }
          }
        }

        if (modification.Sorts != null)
        {
          // Sorts follow the same name-to-index lookup as group-bys.
          UserSorts = modification.Sorts;
          List<string> columnsNames = this.CollectColumnNames(true);
          foreach (TableSort userSort in UserSorts)
          {
            int index = columnsNames.IndexOf(userSort.ColumnName);
            if (index >= 0)
            {
              userSort.ColumnKind = DataInfos.DataInfos[index].DataType;
            }
          }
        }
      }
      return modification;
    }
    #endregion
    #region GenerateXamlNodeInner
    /// <summary>
    /// Builds a presentation-namespace Table element with zero cell spacing. Style, highlight
    /// colours, header tooltip, columns and header are added before any rows.
    /// </summary>
    public void GenerateXamlNodeInner(XElement nodeXaml, DataIterator iterTable)
    {
      XNamespace nsPrsnt = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
      XElement nodeTable = new XElement(nsPrsnt + "Table",
                                        new XAttribute("CellSpacing", 0));
      if (!string.IsNullOrEmpty(this.Style))
      {
        nodeTable.Add(new XAttribute("Style", this.Style));
      }

      // The highlight condition is evaluated only when IsHighlighted is set. Background and
      // foreground are each controlled by their own PageConfig flag and copied as configured
      // strings.
      if (IsHighlighted != null && Utils.Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
      {
        if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
        {
          nodeTable.Add(new XAttribute("Background", App.DataModel.Configuration.PageConfig.HighlightBackground));
        }

        if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
        {
          nodeTable.Add(new XAttribute("Foreground", App.DataModel.Configuration.PageConfig.HighlightForeground));
        }
      }


      if (App.GeneratorModule.TableHeaderNeedGenerated && Utils.Flags.HasTableToolTips)
      {
        this.GenerateTableHeaderTooltip(nodeTable, this.Columns, this.Headers);
      }
      
      columns.GenerateColumns(nodeTable);
      headers.GenerateHeader(nodeTable, this.Columns);

      // Long tables are added with columns and headers only; this method emits no body rows and no
      // spacer paragraph for them.
      if (TableType == TableType.Long)
      {
        nodeXaml.Add(nodeTable);
        return;
      }

      // Short and Static tables share one path. Without effective operations, rows are generated
      // from a clone of the unchanged iterator.
      if (this.TableType == TableType.Short || this.TableType == TableType.Static)
      {
        if (!HasEffectiveGroupBys() && !HasEffectiveFilters() && !HasEffectiveSorts())
        {
          DataIterator dataTableIter = iterTable.Clone();
          TableRows[0].GenerateRow(nodeTable, dataTableIter);
        }
        else
        {
          // Replaces the caller's RtmlIter with the operated node set. A null result leaves the
          // table without body rows. The User lists are then cleared, so user operations are
          // consumed once per render while report lists remain.
          iterTable.RtmlIter = TableHelpers.OperateTableData(this, iterTable.RtmlIter);
          if (iterTable.RtmlIter != null)
          {
            DataIterator dataTableIter = iterTable.Clone();
            TableRows[0].GenerateRow(nodeTable, dataTableIter);
          }

          UserGroupBys = null;
          UserFilters = null;
          UserSorts = null;
        }
      }

      nodeXaml.Add(nodeTable);

      // Ein Leerparagraph als Abstandshalter vor dem nächsten Element.
      var nodeFontParagraph = new XElement(nsPrsnt + "Paragraph",
        new XAttribute("FontSize", 3.400000 / 1000.0),
        new XAttribute("Margin", 0));
      nodeXaml.Add(nodeFontParagraph);
    }
    #endregion

    #region GenerateBlockInner
    /// <summary>
    /// The WPF counterpart of GenerateXamlNodeInner: it builds a System.Windows.Documents.Table,
    /// adds it to blocks and follows it with the same spacer paragraph for non-Long tables.
    /// </summary>
    public void GenerateBlockInner(BlockCollection blocks, DataIterator iterTable)
    {
      var tableInst = new System.Windows.Documents.Table();
      tableInst.CellSpacing = 0;
      if (!string.IsNullOrEmpty(this.Style))
      {
        string resourceKey = Utils.StyleResourceHelper.ExtractKey(this.Style);
        // A resource reference set with SetResourceReference follows later changes to the
        // resource; the static branch resolves the style once through FlowDocumentHelper.
        if (Utils.Flags.UseDynamicStyleResource)
        {
          tableInst.SetResourceReference(FrameworkContentElement.StyleProperty, resourceKey);
        }
        else
        {
          tableInst.Style = FlowDocumentHelper.GetResourceStyle(resourceKey);
        }
      }

      if (IsHighlighted != null && Utils.Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter))
      {
        if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
        {
          // The configured colour string is parsed into a Color and wrapped in a SolidColorBrush.
          Color highlightBackgroundColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
          tableInst.Background = new SolidColorBrush(highlightBackgroundColor);
        }

        if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
        {
          Color highlightForegroundColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
          tableInst.Foreground = new SolidColorBrush(highlightForegroundColor);
        }
      }

      if (App.GeneratorModule.TableHeaderNeedGenerated && Utils.Flags.HasTableToolTips)
      {
        this.GenerateTableHeaderTooltip(tableInst, this.Columns, this.Headers);
      }     
      
      columns.GenerateColumns(tableInst);
      headers.GenerateHeader(tableInst, this.Columns);
      // Long tables get body rows here only when asynchronous assembly is enabled; otherwise they
      // are added with columns and headers only, and without a spacer paragraph.
      if (this.TableType == TableType.Long)
      {
        if (Utils.Flags.IsAsynchronousAssembly)
        {
          GenerateLongTableContents(tableInst, iterTable);
        }
        blocks.Add(tableInst);
        return;
      }
     
      if (this.TableType == TableType.Short || this.TableType == TableType.Static)
      {
        if (!HasEffectiveGroupBys() && !HasEffectiveFilters() && !HasEffectiveSorts())
        {
          DataIterator dataTableIter = iterTable.Clone();
          TableRows[0].GenerateRowGroup(tableInst, dataTableIter);
        }
        else
        {
          // As in the XAML path, the operated result replaces the caller's RtmlIter and the User
          // lists are cleared afterwards.
          iterTable.RtmlIter = TableHelpers.OperateTableData(this, iterTable.RtmlIter);
          if (iterTable.RtmlIter != null)
          {
            DataIterator dataTableIter = iterTable.Clone();
            TableRows[0].GenerateRowGroup(tableInst, dataTableIter);
          }

          UserGroupBys = null;
          UserFilters = null;
          UserSorts = null;
        }
      }

      blocks.Add(tableInst);
      
      // Ein Leerparagraph als Abstandshalter vor dem nächsten Element.
      var paragraphInst = new System.Windows.Documents.Paragraph();
      paragraphInst.FontSize = 3.400000 / 1000.0;
      paragraphInst.Margin = new System.Windows.Thickness(0);
      blocks.Add(paragraphInst);
    }
    #endregion

    #region GenerateLongTableContents
    /// <summary>
    /// Builds the name list the same way as CollectColumnNames(true), with one empty placeholder
    /// per non-paragraph content. It also collects the row's highlight condition and one condition
    /// per cell. Item2 therefore has one entry per cell, while the name list can hold several
    /// entries per cell.
    /// </summary>
    private void GenerateLongTableContents(System.Windows.Documents.Table table, DataIterator iterTable)
    {
      List<string> columnNamesOfRows = new List<string>();
      Tuple<string, List<string>> cellsHighlightStatus = Tuple.Create(TableRows[0].IsHighlighted, new List<string>());
      foreach (var cell in TableRows[0].RowCells)
      {
        cellsHighlightStatus.Item2.Add(cell.IsHighlighted);
        foreach (var content in cell.CellContents)
        {
          Paragraph paragraphContent = content as Paragraph;
          if (paragraphContent != null)
          {
            foreach (var paragraphCont in paragraphContent.Contents)
            {
              Text textContent = paragraphCont as Text;
              if (textContent != null)
              {
                columnNamesOfRows.Add(textContent.AttributeName);
              }
            }
          }
          else
          {
            columnNamesOfRows.Add(string.Empty);   // take empty to guarantee same index as other structure (e.g total DataInfos)
          }
        }
      }

      // OperateTableData is called even when no effective operation exists. A null result leaves
      // the table with the columns and headers added earlier.
      XPathNodeIterator tableIter = TableHelpers.OperateTableData(this, iterTable.RtmlIter);
      if (tableIter == null)
      {
        return;
      }

      var processedTableCells = TableHelpers.ExtractTableDataFromResultDataFile(columnNamesOfRows, cellsHighlightStatus, tableIter);
      // The format type depends on the table and the PreviewZebra setting; the controller formats
      // the extracted cells with it.
      var format = TableHelpers.GetLongTableFormatType(this, App.DataModel.Configuration.PageConfig.PreviewZebra);
      var tableController = new TableFormat.Controller(processedTableCells, this, format);

      // Table styles are read from the resources of the report's flow document reader.
      var resources = Utils.TableStyleCollection.Create((App.ReportControl.flowDocReader.Document.Resources));
      tableController.SetTableStyle(resources);

      var tableRowGroups = tableController.Format();
      // For Long tables, the column widths computed by the controller replace the columns created
      // earlier by GenerateColumns.
      if (tableController.Table.TableType == TableType.Long)
      {
        var columnWidths = tableController.GetColumnsWidth();
        table.Columns.Clear();
        // Each width becomes a pixel column. Example: widths [120, 80] give two columns of 120 and
        // 80 pixels.
        for (int i = 0; i < columnWidths.Count; i++)
        {
          TableColumn tableColumn = new TableColumn();
          tableColumn.Width = new GridLength(columnWidths[i], GridUnitType.Pixel);
          table.Columns.Add(tableColumn);
        }
      }
      // Only the first row group returned by Format is added to the table.
      table.RowGroups.Add(tableRowGroups[0]);
    }
    #endregion

    #region GenerateFxInner
    /// <summary>
    /// The Fx counterpart of the inner generators. The table entry takes its style, padding and
    /// margin from the builder's resources. Highlighting is stored as a bool rather than as
    /// colours, and Long tables take the same row path as Short and Static.
    /// </summary>
    private void GenerateFxInner(Builder builder, ICollection<Entry> entries, DataIterator iterTable)
    {
      DynamicTableEntry table = new DynamicTableEntry();
      table.StyleExtractor = builder.StyleExtractor;
      table.CellSpacing = 0;

      if (!string.IsNullOrEmpty(Style))
      {
        string rKey = Utils.StyleResourceHelper.ExtractKey(Style);
        table.Style = builder.GetResourceStyle(rKey);
        // Padding and margin are taken from the resolved style, so they are set only when Style is
        // present.
        table.Padding = builder.StyleExtractor.GetBlockPadding(table.Style);
        table.Margin = builder.StyleExtractor.GetBlockMargin(table.Style);
      }

      if (IsHighlighted != null)
      {
        bool highlight = Utils.Facility.EvaluateCondition(IsHighlighted, iterTable.RtmlIter);

        table.IsHighlighted = highlight;
      }

      if (App.GeneratorModule.TableHeaderNeedGenerated && Utils.Flags.HasTableToolTips)
      {
        this.GenerateFxTableHeaderTooltip(table, this.Columns, this.Headers);
      }

      columns.GenerateFxColumns(table);
      headers.GenerateFxHeader(builder, table, this.Columns);
      if (this.TableType == TableType.Long || TableType == TableType.Short || this.TableType == TableType.Static)
      {
        if (!HasEffectiveGroupBys() && !HasEffectiveFilters() && !HasEffectiveSorts())
        {
          DataIterator dataTableIter = iterTable.Clone();
          // Rows inherit the table's style through Heritage so that cell styling can fall back to
          // it.
          dataTableIter.Heritage.Style = Style;
          TableRows[0].GenerateFxRowGroup(builder, table, dataTableIter);
        }
        else
        {
          // As in the other paths, the operated result replaces the caller's RtmlIter and the User
          // lists are cleared afterwards.
          iterTable.RtmlIter = TableHelpers.OperateTableData(this, iterTable.RtmlIter);
          if (iterTable.RtmlIter != null)
          {
            DataIterator dataTableIter = iterTable.Clone();
            dataTableIter.Heritage.Style = Style;
            TableRows[0].GenerateFxRowGroup(builder, table, dataTableIter);
          }

          UserGroupBys = null;
          UserFilters = null;
          UserSorts = null;
        }
      }

      // A caller-supplied collection receives the table; otherwise the builder registers it under
      // the XAML id.
      if (entries != null)
      {
        entries.Add(table);
      }
      else
      {
        builder.AddTable(iterTable.XamlIdName, table);
      }
    }
    #endregion

    #region GenerateTableHeaderTooltip
    /// <summary>
    /// Columns build a tooltip grid inside a Table.ToolTip element. Headers then fill that
    /// element's first child, so the grid has to be the first node added.
    /// </summary>
    private void GenerateTableHeaderTooltip(XElement nodeTable, TableColumns tableColumn, TableHeaders tableHeader)
    {
      XNamespace nsPrsnt = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
      XElement nodeTableToolTip = new XElement(nsPrsnt + "Table.ToolTip");

      tableColumn.GenerateTableHeaderTooltipGrid(nodeTableToolTip);
      tableHeader.GenerateTableHeaderTooltipGridContent(nodeTableToolTip.FirstNode as XElement, tableColumn.ColumnAttributes.Count);

      nodeTable.Add(nodeTableToolTip);
    }

    /// <summary>
    /// Same tooltip as the XAML overload, but as a live Grid from the out parameter, assigned to
    /// the table's ToolTip.
    /// </summary>
    private void GenerateTableHeaderTooltip(System.Windows.Documents.Table table, TableColumns tableColumn, TableHeaders tableHeader)
    {
      Grid toolTip;
      tableColumn.GenerateTableHeaderTooltipGrid(out toolTip);
      tableHeader.GenerateTableHeaderTooltipGridContent(toolTip, tableColumn.ColumnAttributes.Count);
      table.ToolTip = toolTip;
    }

    private void GenerateFxTableHeaderTooltip(SolreVex.Report.Fx.TableEntry table, TableColumns tableColumn, TableHeaders tableHeader)
    {
    }
    #endregion
    #region IsMultiRow

    /// <summary>
    /// True as soon as any cell of the first row template holds more than one content. Example:
    /// content counts [1, 2, 1] give true.
    /// </summary>
    public bool IsMultiRow()
    {
      bool isMultiRow = false;
      foreach (var cell in this.TableRows[0].RowCells)
      {
        if (cell.CellContents.Count > 1)
        {
          isMultiRow = true;
          break;
        }
      }
      return isMultiRow;
    }

    #endregion

    #region
    /// <summary>
    /// One content count per cell of the first row template, in cell order. Example: [1, 2, 1].
    /// </summary>
    public List<int> MultiRowLayout()
    {
      List<int> MultiRows = new List<int>();
      foreach (var cell in this.TableRows[0].RowCells)
      {
        MultiRows.Add(cell.CellContents.Count);
      }

      return MultiRows;
    }

    #endregion

    /// <summary>
    /// Unlike ApplyUserModification, this changes no state. A user list counts as present when it
    /// is non-null, even if empty, while a report list must also be non-empty. The six flags go to
    /// TableHelpers to pick the outline type.
    /// </summary>
    public string FilterAndSorterOutlineType(string xamlIdName)
    {
      bool userGroupBysPresent = false;
      bool userFiltersPresent = false;
      bool userSortsPresent = false;
      bool reportGroupBysPresent = false;
      bool reportFiltersPresent = false;
      bool reportSortsPresent = false;

      UserModification modification;
      App.DataModel.Configuration.ModificationHolder.TryGetValue(xamlIdName, out modification);
      if (modification != null)
      {
        userGroupBysPresent = modification.GroupBys != null;
        userFiltersPresent = modification.Filters != null;
        userSortsPresent = modification.Sorts != null;
      }

      if (GroupBys != null || Filters != null || Sorts != null)
      {
        reportGroupBysPresent = !SolreVex.Utensils.Collections.IsNullOrEmpty(GroupBys);
        reportFiltersPresent = !SolreVex.Utensils.Collections.IsNullOrEmpty(Filters);
        reportSortsPresent = !SolreVex.Utensils.Collections.IsNullOrEmpty(Sorts);
      }
      return TableHelpers.DeduceFilterAndSorterOutlineTableType(userGroupBysPresent, userFiltersPresent, userSortsPresent, reportGroupBysPresent, reportFiltersPresent, reportSortsPresent);
    }
    #region GenerateDocxElement
    /// <summary>
    /// Applies the user modification and binds data like the other generators, but registers
    /// nothing in the shared App registries. On the early return below, the User lists stay as
    /// ApplyUserModification set them, because the reset further down is reached only after binding
    /// succeeds.
    /// </summary>
    public void GenerateDocxElement(DocumentFormat.OpenXml.OpenXmlElement docxElement, DataIterator iter)
    {
      var xamlIdName = iter.XamlIdName;
      var table = ApplyUserModification(xamlIdName);

      var dataBindingIter = new DataIterator { RtmlIter = Utils.Facility.EasyParseXPath(DataBindingXPathExpression, iter.RtmlIter, false), XamlIdName = iter.XamlIdName, Container = iter.Container };
      if (dataBindingIter.RtmlIter == null)
      {
        return;
      }

      Docx.ParagraphStyle tableStyle = App.OutputModule.DocxWriting.Writer.TableStyles.TableStyle;
      // A positive top padding adds a paragraph with exact line spacing before the table. Example:
      // Padding.Top 4 gives Line "60".
      if (tableStyle.Padding.Top > 0)
      {
        DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph = new DocumentFormat.OpenXml.Wordprocessing.Paragraph
        {
          ParagraphProperties = new DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties
          {
            SpacingBetweenLines = new DocumentFormat.OpenXml.Wordprocessing.SpacingBetweenLines
            {
              Line = Docx.Helper.ToInvariantString(tableStyle.Padding.Top * 15),
              LineRule = DocumentFormat.OpenXml.Wordprocessing.LineSpacingRuleValues.Exact
            }
          }
        };
        docxElement.Append(paragraph);
      }

      DocumentFormat.OpenXml.Wordprocessing.Table docxTable = new DocumentFormat.OpenXml.Wordprocessing.Table();
      Columns.GenerateDocxColumns(docxTable);

      DocumentFormat.OpenXml.Wordprocessing.TableProperties tableProperties = new DocumentFormat.OpenXml.Wordprocessing.TableProperties();
      // The table refers to the shared DOCX table style id and uses fixed layout, so the widths
      // from GenerateDocxColumns are kept.
      DocumentFormat.OpenXml.Wordprocessing.TableStyle tableStyle1 = new DocumentFormat.OpenXml.Wordprocessing.TableStyle() { Val = SolreVex.Report.Constants.DocxTableStyleId };

      tableProperties.Append(tableStyle1);
      DocumentFormat.OpenXml.Wordprocessing.TableLayout tableLayout1 = new DocumentFormat.OpenXml.Wordprocessing.TableLayout() { Type = DocumentFormat.OpenXml.Wordprocessing.TableLayoutValues.Fixed };
      tableProperties.Append(tableLayout1);

      docxTable.Append(tableProperties);

      // The header is written from the unoperated binding before any group, filter or sort is
      // applied.
      Headers.GenerateDocxHeader(docxTable, Columns.ColumnAttributes.Count, dataBindingIter);

      // The default checks include report lists. A null result from OperateTableData leaves the
      // table with its header only.
      if (this.HasEffectiveGroupBys() || this.HasEffectiveFilters() || this.HasEffectiveSorts())
      {
        dataBindingIter.RtmlIter = TableHelpers.OperateTableData(this, dataBindingIter.RtmlIter);
      }

      if (dataBindingIter.RtmlIter != null)
      {

        DataIterator layoutIter = dataBindingIter.Clone();
        this.TableRows[0].GenerateDocxRow(docxTable, layoutIter, null, null);
      }

      // Runs whether or not operations were applied, so the next generator starts without user
      // operations.
      UserGroupBys = null;
      UserFilters = null;
      UserSorts = null;

      docxElement.Append(docxTable);
      // A positive bottom padding adds a matching spacer paragraph after the table, using the same
      // times-15 line height.
      if (tableStyle.Padding.Bottom > 0)
      {
        DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph = new DocumentFormat.OpenXml.Wordprocessing.Paragraph
        {
          ParagraphProperties = new DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties
          {
            SpacingBetweenLines = new DocumentFormat.OpenXml.Wordprocessing.SpacingBetweenLines
            {
              Line = Docx.Helper.ToInvariantString(tableStyle.Padding.Bottom * 15),
              LineRule = DocumentFormat.OpenXml.Wordprocessing.LineSpacingRuleValues.Exact
            }
          }
        };
        docxElement.Append(paragraph);
      }
    }
    #endregion
  }
}
