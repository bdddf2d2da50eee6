/*
 * Records one table's user operations together with its column names. Each conversion is forwarded
 * to Conditions with ColumnNames, so the group, filter and sort infos get column indexes.
 * Conditions must be set before any conversion is called.
 */
using System.Collections.Generic;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Ui;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// operate info structure for saving user operations
    /// </summary>
    internal sealed class UserOperatedTableInfo
    {
        public string TableId { get; set; }
        public Table Table { get; set; }
        public TableOperators Conditions { get; set; }
        public List<string> ColumnNames { get; set; }
        public bool ZebraPreview { get; set; }

        public GroupByInfoCollection ConvertToGroupByInfoCollection()
        {
            // Returns null when Conditions holds no group-by list.
            return Conditions.ConvertToGroupByInfos(ColumnNames);
        }

        public FilterInfoCollection ConvertToFilterInfoCollection()
        {
            return Conditions.ConvertToFilterInfos(ColumnNames);
        }

        public SortInfoCollection ConvertToSortInfoCollection()
        {
            return Conditions.ConvertToSortInfos(ColumnNames);
        }
    }
}
