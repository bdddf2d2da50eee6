/*
 * Holds the UI's sort rows and turns them into TableSort objects that carry a column name, a sort
 * direction and a column type. ConvertItemsCollectionFormat converts each row in order and looks
 * up its type in a list kept in step with the column names.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolreVex.Report.TableFormat;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
  public class SortInfoCollection : ObservableCollection<SortInfo>
  {
    public List<TableSort> ConvertItemsCollectionFormat(List<ColumnKind> listColumnType, List<string> columnNames)
    {
      var returnValue = new List<TableSort>();
      var count = Count;
      if (count == 0)
      {
        return returnValue;
      }

      for (int i = 0; i < count; i++)
      {
        var sortInfo = this.ElementAt(i);
        var convertedSort = ConvertItemFormat(sortInfo);
        var indxColumnName = columnNames.IndexOf(convertedSort.ColumnName);
        // listColumnType must follow the order of columnNames. A name missing from columnNames
        // gives -1, and indexing with it throws ArgumentOutOfRangeException. With duplicate names,
        // the first position wins.
        convertedSort.ColumnKind = listColumnType[indxColumnName];

        returnValue.Add(convertedSort);
      }
      return returnValue;
    }
    private TableSort ConvertItemFormat(SortInfo sortItemInfo)
    {
      return new TableSort() { ColumnName = sortItemInfo.ColumnName, SortDirection = sortItemInfo.SortDirection };
    }
    /// <summary>
    /// Copies the list and each SortInfo, so the two collections share no SortInfo objects.
    /// </summary>
    public SortInfoCollection DeepClone()
    {
      var deepClone = new SortInfoCollection();
      foreach (var coll in this)
      {
        deepClone.Add(new SortInfo(coll));
      }

      return deepClone;
    }

    /// <summary>
    /// Matching is ordinal and case-sensitive, and an empty collection returns false.
    /// </summary>
    public bool ContainsColumn(string strColumnName)
    {
      foreach (var item in this)
      {
        if (item.ColumnName == strColumnName)
        {
          return true;
        }
      }
      return false;
    }
  }
}
