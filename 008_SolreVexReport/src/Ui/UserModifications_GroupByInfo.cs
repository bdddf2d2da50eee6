/*
 * Keeps the user's group-by choices for a table and turns them into TableGroupBy entries for the
 * layout. Each GroupByInfo names a column, an operator and a criteria string; for the Triple
 * operator the criteria holds a range written as "(min,max)". GroupByInfoCollection is observable
 * for binding and converts its items in order against a list of column names that must line up
 * with the table's DataInfos. It can also be cloned with new copies of every item.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Ui
{
	public class GroupByInfo
	{
    private const char openRangeLowerParenthesis = '(';
    private const char openRangeUpperParenthesis = ')';
    private const char closedRangeLowerBracket = '[';
    private const char closedRangeUpperBracket = ']';
    private const char rangeDelimiter = ',';

    public string Header { get; set; }
    /// <summary>
    /// Builds a new TextBlock on each read, filled with the runs parsed from Header.
    /// </summary>
    public System.Windows.Controls.TextBlock HeaderTextBlock
    {
      get
      {
        System.Windows.Controls.TextBlock hContainer = new System.Windows.Controls.TextBlock();

        System.Windows.Documents.Run[] runs = Utils.Facility.ParseSpecialCharacterAndGenerateRuns(Header).ToArray();
        foreach (System.Windows.Documents.Run run in runs)
          hContainer.Inlines.Add(run);
        return hContainer;
      }
    }
    public string ColumnName { get; set; }
		public int ColumnIndex { get; set; }
		public GroupByOperator Operator { get; set; }
		public string Criteria { get; set; }

    /// <summary>
    /// Writes only for Triple; other operators leave Criteria untouched. For example, "1" and "5"
    /// give "(1,5)".
    /// </summary>
    public void SetRangeCriteria(string min, string max)
    {
      if (Operator == GroupByOperator.Triple)
        Criteria = openRangeLowerParenthesis + min + rangeDelimiter + max + openRangeUpperParenthesis;
    }

    /// <summary>
    /// Strips any of ( ) [ ] from both ends and splits on the comma, so "(1.5,3]" yields "1.5" and
    /// "3"; a value containing a comma splits into more parts.
    /// </summary>
    public string[] GetCriteriaRange()
    {
      char[] delimiterChars = { openRangeLowerParenthesis, openRangeUpperParenthesis,
        closedRangeLowerBracket, closedRangeUpperBracket };

      return Criteria.Trim(delimiterChars).Split(rangeDelimiter);
    }

    public GroupByInfo()
    {
    }
    /// <summary>
    /// deep copy by passing a source
    /// </summary>
    /// <param name="filterItemInfo"></param>
    public GroupByInfo(GroupByInfo filterItemInfo)
    {
      Assign(filterItemInfo);
    }

    public void Assign(GroupByInfo filterItemInfo)
    {
      Header = filterItemInfo.Header;
      ColumnName = filterItemInfo.ColumnName;
      ColumnIndex = filterItemInfo.ColumnIndex;
      Operator = filterItemInfo.Operator;
      Criteria = filterItemInfo.Criteria;
    }

    /// <summary>
    /// Header is left as it was, unlike in Assign.
    /// </summary>
    public void ClearValue()
    {
      ColumnName = "";
      ColumnIndex = -1;
      Operator = GroupByOperator.CommonValue;
      Criteria = "";
    }
  }

  public class GroupByInfoCollection : ObservableCollection<GroupByInfo>
	{
		GroupByOperator GetCompareCondition(GroupByInfo filterItemInfo)
		{
			return filterItemInfo.Operator;
		}

    /// <summary>
    /// For Triple, both bounds are parsed as doubles and written back as text; if either fails to
    /// parse, LowerValue and UpperValue stay unset. Other operators copy Criteria unchanged as the
    /// compared value.
    /// </summary>
    private TableGroupBy ConvertItemFormat(GroupByInfo infoGroupBy)
    {
      TableGroupBy groupByEntry = new TableGroupBy();

      groupByEntry.ColumnName = infoGroupBy.ColumnName;
      groupByEntry.GroupByOperator = GetCompareCondition(infoGroupBy);
      if (groupByEntry.GroupByOperator == GroupByOperator.Triple)
      {
        string[] criteriaRange = infoGroupBy.GetCriteriaRange();
        // Sets en-US as the current thread's culture, so '.' is the decimal separator for both
        // parsing and ToString, and "1.50" becomes "1.5"; the setting remains on the thread after
        // this method returns.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

        double ld, ud;
        if (double.TryParse(criteriaRange[0], out ld) && double.TryParse(criteriaRange[1], out ud))
        {
          groupByEntry.LowerValue = ld.ToString();
          groupByEntry.UpperValue = ud.ToString();
        }
      }
      else
      {
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        groupByEntry.ComparedValue = infoGroupBy.Criteria;
      }
      return groupByEntry;
    }

    internal System.Collections.Generic.List<TableGroupBy> ConvertItemsCollectionFormat(Table layoutTable,
			System.Collections.Generic.List<string> columnNames)
		{
			System.Collections.Generic.List<TableGroupBy> newItemsList = new System.Collections.Generic.List<TableGroupBy>();
			for (int index = 0; index < Count; ++index)
			{
				GroupByInfo infoGroupBy = this.ElementAt(index);
				TableGroupBy groupByEntry = ConvertItemFormat(infoGroupBy);
        // A column name that is not in columnNames gives -1 here and keeps its ColumnKind, as in
        // Table.ApplyModification.
        int groupByColumnIndex = columnNames.IndexOf(groupByEntry.ColumnName);
        if (groupByColumnIndex >= 0)
          groupByEntry.ColumnKind = layoutTable.DataInfos.DataInfos[groupByColumnIndex].DataType;

        newItemsList.Add(groupByEntry);
			}
			return newItemsList;
		}

		/// <summary>
		/// Both the list and the GroupByInfo items are new copies of those in this
		/// collection.
		/// </summary>
		public GroupByInfoCollection DeepClone()
		{
			GroupByInfoCollection itemsCollection = new GroupByInfoCollection();
			foreach (GroupByInfo itemToAdd in this)
			{
				itemsCollection.Add(new GroupByInfo(itemToAdd));
			}
			return itemsCollection;
		}

		public bool ContainsColumn(string columnName)
		{
			foreach (GroupByInfo groupByItem in this)
			{
				// Column names are compared exactly and case-sensitively.
				if (groupByItem.ColumnName == columnName)
				{
					return true;
				}
			}

			return false;
		}
	}
}
