/*
 * Holds the UI's filter rows and turns them into TableFilter objects for a layout table.
 * ConvertItemsCollectionFormat walks the rows in order, has ConvertItemFormat build each
 * TableFilter, then fills in the column type from the table's data infos by matching the column
 * name. Range conditions get their two bounds parsed as numbers, while other conditions pass their
 * criteria text through unchanged. Both paths set the calling thread's culture to en-US first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
  public class FilterInfoCollection : ObservableCollection<FilterInfo>
  {
    /// <summary>
    /// Returns one TableFilter per row, in row order, and an empty collection gives an empty list.
    /// If a name appears twice in columnNames, IndexOf picks the first position.
    /// </summary>
    internal List<TableFilter> ConvertItemsCollectionFormat(Table layoutTable, List<string> columnNames)
    {
      var returnValue = new List<TableFilter>();
      for (var item = 0; item < Count; item++)
      {
        var infoFilter = this.ElementAt(item);
        var convertedFilter = ConvertItemFormat(infoFilter);
        var indxColumnName = columnNames.IndexOf(convertedFilter.ColumnName);
        // The column type is found by position, so columnNames must follow the order of the
        // table's data infos; a column missing from it gives -1 and keeps its ColumnKind.
        if (indxColumnName >= 0)
          convertedFilter.ColumnKind = layoutTable.DataInfos.DataInfos[indxColumnName].DataType;
        returnValue.Add(convertedFilter);
      }

      return returnValue;
    }

    private CompareCondition GetCompareCondition(FilterInfo filterItemInfo)
    {
      var compareCondition = filterItemInfo.Operator;
      return compareCondition;
    }

    /// <summary>
    /// Copies the column name, condition and logic operation. For InOpenRange and InClosedRange,
    /// the bounds are set only when both criteria parse as doubles; otherwise FilterLowerValue and
    /// FilterUpperValue are left unset.
    /// </summary>
    private TableFilter ConvertItemFormat(FilterInfo infoFilter)
    {
      var convertedFilter = new TableFilter();
      convertedFilter.ColumnName = infoFilter.ColumnName;
      convertedFilter.CompareCondition = GetCompareCondition(infoFilter);
      if (convertedFilter.CompareCondition == CompareCondition.InOpenRange ||
          convertedFilter.CompareCondition == CompareCondition.InClosedRange)
      {
        var criteria = infoFilter.GetCriteriaRange();
        // The culture is set before TryParse so that "." is read as the decimal separator, and the
        // ToString calls below use it too: "2.5" parses to 2.5 and is written back as "2.5". The
        // setting stays on the calling thread after this method returns.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        if (double.TryParse(criteria[0], out var lowerValue) && double.TryParse(criteria[1], out var upperValue))
        {
          convertedFilter.FilterLowerValue = lowerValue.ToString();
          convertedFilter.FilterUpperValue = upperValue.ToString();
        }
      }
      else
      {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        convertedFilter.ComparedValue = infoFilter.Criteria;
      }

      convertedFilter.LogicOperation = infoFilter.LogicOperation;
      return convertedFilter;
    }

    /// <summary>
    /// Copies the list and each FilterInfo, so the two collections share no FilterInfo objects.
    /// </summary>
    public FilterInfoCollection DeepClone()
    {
      var deepClone = new FilterInfoCollection();
      foreach (var coll in this)
      {
        deepClone.Add(new FilterInfo(coll));
      }

      return deepClone;
    }

    /// <summary>
    /// String == compares ordinally and case-sensitively, and an empty collection returns false.
    /// </summary>
    public bool ContainsColumn(string columnName)
    {
      foreach (var item in this)
      {
        if (item.ColumnName == columnName)
        {
          return true;
        }
      }

      return false;
    }
  }
}
