/*
 * Bundles a table's sort, filter and group-by conditions and converts each list into the matching
 * UI info collection. Column positions are resolved against a supplied list of column names. Each
 * conversion keeps the list order, and it returns null rather than an empty collection when its
 * list is null.
 */
using System.Collections.Generic;
using SolreVex.Report.Ui;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Used to store the operation conditions on the table.
    /// </summary>
    internal class TableOperators
    {
        public List<TableGroupBy> GroupBys { get; set; }
        public List<TableFilter> Filters { get; set; }
        public List<TableSort> Sorts { get; set; }

        public TableOperators() { }

        public TableOperators(List<TableSort> sortConditions, List<TableFilter> filterConditions,
            List<TableGroupBy> groupByConditions)
        {
            // A null argument leaves that property unset, so it stays null and the matching
            // Convert method returns null.
            if (sortConditions != null) Sorts = sortConditions;
            if (filterConditions != null) Filters = filterConditions;
            if (groupByConditions != null) GroupBys = groupByConditions;
        }

        public GroupByInfoCollection ConvertToGroupByInfos(List<string> columnNames)
        {
            // A null GroupBys gives null, while an empty list gives an empty collection, so the
            // two cases stay distinguishable.
            if (GroupBys != null)
            {
                var groupByInfoCollection = new GroupByInfoCollection();
                foreach (var groupBy in GroupBys)
                {
                    var groupByInfo = groupBy.ConvertToGroupByInfo(columnNames);
                    groupByInfoCollection.Add(groupByInfo);
                }

                return groupByInfoCollection;
            }

            return null;
        }

        public FilterInfoCollection ConvertToFilterInfos(List<string> columnNames)
        {
            if (Filters != null)
            {
                var filterInfoCollection = new FilterInfoCollection();
                foreach (var filter in Filters)
                {
                    // Each filter's ColumnIndex comes from the position of its column in
                    // columnNames, so a column that is not in the list gives -1.
                    var filterInfo = filter.ConvertToFilterInfo(columnNames);
                    filterInfoCollection.Add(filterInfo);
                }

                return filterInfoCollection;
            }

            return null;
        }

        public SortInfoCollection ConvertToSortInfos(List<string> columnNames)
        {
            if (Sorts != null)
            {
                var sortInfoCollection = new SortInfoCollection();
                foreach (var sort in Sorts)
                {
                    var sortInfo = sort.ConvertToSortItemInfo(columnNames);
                    sortInfoCollection.Add(sortInfo);
                }

                return sortInfoCollection;
            }

            return null;
        }
    }
}
