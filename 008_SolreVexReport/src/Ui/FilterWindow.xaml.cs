/*
 * Edits one table's filter conditions and group-by conditions in two list views, then records the
 * result as an undoable table operation. The constructor loads the table, its column names and the
 * column combo box through TableHelpers. It binds either the caller's collections or collections
 * converted from the table's stored Filters and GroupBys. Combo-box selection handlers build up
 * CurrentFilterItem and CurrentGroupByItem step by step, and the Add and Edit buttons validate
 * them through the Deduce methods before putting a new item built from them into a list. Ok
 * converts both lists to table formats and compares them with the stored ones. It then executes an
 * OperateTableCommand, replaces the table's entry in the document and pushes the command onto the
 * undo history.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;

using SolreVex.Report;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.TableFormat;
using SolreVex.Report.Utils;
using SolreVex.Report.UserModifications;
using SolreVex.Report.UndoRedo;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Globalization;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Interaction logic for FilterWindow.xaml
    /// </summary>
    public partial class FilterWindow : BaseWindow
    {
        /// <summary>
        /// Set to false once the list is bound in the constructor and set to true only by Ok, so
        /// after the window closes it tells whether Ok ran.
        /// </summary>
        public bool IsFilterApplied { get; set; }
        /// <summary>
        /// Follows the same rule as IsFilterApplied: false after construction, true only once Ok
        /// has run.
        /// </summary>
        public bool IsGroupByApplied { get; set; }

        #region Variables
        /// <summary>
        /// Passed to TableHelpers to load the table, and used as the key of the table's entry in
        /// the document's UserOperatedTableInfos.
        /// </summary>
        private string TableId { get; set; }

        /// <summary>
        /// Scratch item that the column, operator and logic combo handlers write into and that
        /// DeduceCurrentFilterItemCriteria completes; Add and Edit put a new FilterInfo built from
        /// it into the list, so the list entry is a different object from this one.
        /// </summary>
        private FilterInfo CurrentFilterItem { get; set; }
        /// <summary>
        /// Set by the filter list view's selection handler; a non-null value is what enables the
        /// Delete button.
        /// </summary>
        private FilterInfo SelectedFilterItem { get; set; }

        private GroupByInfo CurrentGroupByItem { get; set; }
        private GroupByInfo SelectedGroupByItem { get; set; }

        /// <summary>
        /// Filled by TableHelpers and passed to every conversion between table conditions and the
        /// list items, in both directions.
        /// </summary>
        private List<string> ColumnNames { get; set; }
        private XPathNodeIterator TableDataRootIter { get; set; }
        private TableColumns TableColumn { get; set; }
        private Table Table { get; set; }

        /// <summary>
        /// Read once from the page configuration at construction and copied into both the old and
        /// the new table info that Ok builds.
        /// </summary>
        private bool IsZebraPreview { get; set; }

        #endregion

        #region FilterInfo & Constructors

        /// <summary>
        /// A null filterInfos or groupByInfos is rebuilt from the table's stored conditions, or
        /// left empty. A non-null collection is bound as it is, so Add, Edit, Delete and Clear
        /// change the caller's own collection even when the window is cancelled.
        /// </summary>
        public FilterWindow(string tableId, FilterInfoCollection filterInfos, GroupByInfoCollection groupByInfos)
        {
            IsZebraPreview = App.DataModel.Configuration.PageConfig.PreviewZebra;
            TableId = tableId;
            CurrentFilterItem = new FilterInfo();
            // Only a default: selecting a column fills the operator list and selects its first
            // entry, which overwrites this value through OperatorComboBox_SelectionChanged.
            CurrentFilterItem.Operator = CompareCondition.Greater;
            SelectedFilterItem = null;

            CurrentGroupByItem = new GroupByInfo();
            SelectedGroupByItem = null;

            ColumnNames = new List<string>();
            // Replaced further down by the table that TableHelpers returns.
            Table = new Table();

            // Named controls such as columnComboBox are created here, so every step that touches a
            // control has to come after this call.
            InitializeComponent();

            // These locals are needed because C# cannot pass properties by ref; once TableHelpers
            // returns, they are copied back into the properties.
            Table table = new Table();
            List<string> columnNames = new List<string>();
            XPathNodeIterator tableDataRootIter = null;
            List<string> headers = new List<string>();

            // The results come back through the ref arguments. headers is indexed below by each
            // item's ColumnIndex, so it must have an entry for every column index that an item can
            // carry.
            TableHelpers.InitializeSortFilterColumnCombox(tableId, ref table, ref columnNames, ref tableDataRootIter, ref headers, ref columnComboBox);

            Table = table;
            ColumnNames = columnNames;
            TableDataRootIter = tableDataRootIter;

            // Null means no collection was handed in, so the filters stored on the table are
            // converted into list items with the help of ColumnNames.
            if(filterInfos == null)
            {
                // Get the Table obj
                if (Table.Filters != null)
                {
                    TableOperators tableOperator = new TableOperators(Table.Sorts, Table.Filters, Table.GroupBys);
                    filterInfos = tableOperator.ConvertToFilterInfos(ColumnNames);
                }
                else
                {
                    // An empty collection still gets bound, because later code casts ItemsSource
                    // and calls Count on it without checking for null.
                    filterInfos = new FilterInfoCollection();
                }
            }

            // Headers are looked up by ColumnIndex; an item whose column is gone (-1) keeps its
            // Header. These items belong to the caller's collection, so the caller's objects get
            // their Header overwritten here.
            foreach (FilterInfo item in filterInfos)
            {
                if (item.ColumnIndex >= 0)
                    item.Header = headers[item.ColumnIndex];
            }

            // Set the UI as filter conditions from xml 
            FilterConditionsListView.ItemsSource = filterInfos;
            // is filer applied reset after view set
            IsFilterApplied = false;

            // Initialize the group by UI
            if (columnComboBox.Items.Count > 0)
            {
                // Add all the column headers to GroupBy tab UI combox
                foreach (object columnItem in columnComboBox.Items)
                {
                    // Each item is expected to be a ComboBoxItem whose Tag holds a TableDataInfo.
                    // Fresh items are created because a WPF element can only sit in one items
                    // control; Content and Tag are shared with the new items.
                    ComboBoxItem columnComboBoxItem = columnItem as ComboBoxItem;
                    ComboBoxItem groupByColumnComboBoxItem = new ComboBoxItem { Content = columnComboBoxItem.Content, Tag = columnComboBoxItem.Tag };
                    GroupByColumnComboBox.Items.Add(groupByColumnComboBoxItem);
                }

                // Select as the same column as filters.
                int index = columnComboBox.SelectedItem != null ? columnComboBox.SelectedIndex : 0;
                // The group-by combo has the same items in the same order, so the same index
                // selects the same column. Setting SelectedItem fires
                // GroupByColumnComboBox_SelectionChanged, which fills CurrentGroupByItem and the
                // group-by operator list.
                GroupByColumnComboBox.SelectedItem = GroupByColumnComboBox.Items[index];
            }

            // Get all the group by conditions
            if(groupByInfos == null)
            {
                // Same route as for the filters: the stored group-bys are converted with
                // ColumnNames, otherwise an empty collection is used.
                if (Table.GroupBys != null)
                {
                    TableOperators tableOperator = new TableOperators(Table.Sorts, Table.Filters, Table.GroupBys);
                    groupByInfos = tableOperator.ConvertToGroupByInfos(ColumnNames);

                }
                else
                {
                    groupByInfos = new GroupByInfoCollection();
                }
            }

            // Set the UI as group by conditions from xml 
            foreach (GroupByInfo item in groupByInfos)
            {
                // Refreshes each header from the current table headers in the same way as for the
                // filters, again writing into the caller's objects.
                if (item.ColumnIndex >= 0)
                    item.Header = headers[item.ColumnIndex];
            }

            // This bound collection is the one that EnableClearButton, the group-by buttons, Clear
            // and Ok read and change.
            GroupBysListView.ItemsSource = groupByInfos;
            // is Group by applied reset after view set.
            IsGroupByApplied = false;

            // Sets the starting state of the Clear button from the two lists that were just bound.
            EnableClearButton();
        }

        #endregion

        #region General

        /// <summary>
        /// Enables Clear when either list holds at least one condition. Both ItemsSource values are
        /// read back with as-casts, so they must still be the collection types bound in the
        /// constructor.
        /// </summary>
        private void EnableClearButton()
        {
            FilterInfoCollection filterInfos = FilterConditionsListView.ItemsSource as FilterInfoCollection;
            GroupByInfoCollection groupByInfos = GroupBysListView.ItemsSource as GroupByInfoCollection;

            ClearButton.IsEnabled = filterInfos.Count() > 0 || groupByInfos.Count() > 0;

        }

        #endregion

        #region Window UI Controller

        /// <summary>
        /// Add FilterInfo to ListView
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The Deduce method reads the value text boxes and writes Criteria onto
            // CurrentFilterItem. When it returns false a message has already been shown, and
            // nothing is added.
            if (DeduceCurrentFilterItemCriteria() == true)
            {
                FilterInfoCollection filterInfos = (FilterInfoCollection)FilterConditionsListView.ItemsSource;

                // A new object is added, because CurrentFilterItem keeps being changed by later
                // combo selections and must not alter entries already in the list.
                FilterInfo filterInfo = new FilterInfo(CurrentFilterItem);
                filterInfos.Add(filterInfo);

                // Enable ClearButton
                EnableClearButton();
            }
        }


        /// <summary>
        /// Edit FilterInfo in ListView
        /// </summary>
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // Edit is only enabled while exactly one condition is selected (see
            // FilterConditionsListView_SelectionChanged), so SelectedIndex points at that single
            // item.
            if (DeduceCurrentFilterItemCriteria() == true)
            {
                int selectedItemIndex = FilterConditionsListView.SelectedIndex;

                FilterInfo filter = new FilterInfo(CurrentFilterItem);
                FilterInfoCollection filterInfos = (FilterInfoCollection)FilterConditionsListView.ItemsSource;
                // Replacing the entry through the collection raises change notifications, so the
                // row is redrawn. For example, editing index 2 of 4 removes it (3 left), inserts
                // the new item at 2 (4 again) and selects it again; that fires the selection
                // handler, which reloads the editors from the new item.
                filterInfos.RemoveAt(selectedItemIndex);
                filterInfos.Insert(selectedItemIndex, filter);
                FilterConditionsListView.SelectedItem = FilterConditionsListView.Items[selectedItemIndex];
            }
        }


        /// <summary>
        /// Delete FilterInfo from ListView
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<FilterInfo> filterInfos = (ObservableCollection<FilterInfo>)FilterConditionsListView.ItemsSource;
            // The selected items are copied first, because removing items from the source changes
            // SelectedItems while it would still be enumerated.
            List<FilterInfo> list = new List<FilterInfo>();

            foreach (Object item in FilterConditionsListView.SelectedItems)
            {
                list.Add(item as FilterInfo);
            }

            foreach (FilterInfo item in list)
            {
                filterInfos.Remove(item);
            }

            // The selection is gone after the removal, so both buttons stay off until the user
            // selects something again.
            EditButton.IsEnabled = false;
            DeleteButton.IsEnabled = false;

            // Enable ClearButton
            EnableClearButton();
        }

        /// <summary>
        /// Add GroupByInfo to ListView
        /// </summary>
        private void GroupByAddButton_Click(object sender, RoutedEventArgs e)
        {
            // Returns false for the Triple operator without any message; otherwise it fills
            // Criteria for the chosen operator before the item is copied.
            if (DeduceCurrentGroupByItemCriteria() == true)
            {
                GroupByInfoCollection groupByInfos = (GroupByInfoCollection)GroupBysListView.ItemsSource;

                GroupByInfo groupByInfo = new GroupByInfo(CurrentGroupByItem);
                groupByInfos.Add(groupByInfo);
                
                // Enable ClearButton
                EnableClearButton();
            }
        }


        /// <summary>
        /// Edit GroupByInfo in ListView
        /// </summary>
        private void GroupByEditButton_Click(object sender, RoutedEventArgs e)
        {
            if (DeduceCurrentGroupByItemCriteria() == true)
            {
                // Uses the same remove-and-insert replacement as the filter Edit button, and
                // selects the row again so the group-by editors reload from the new item.
                int selectedItemIndex = GroupBysListView.SelectedIndex;

                GroupByInfo filter = new GroupByInfo(CurrentGroupByItem);
                GroupByInfoCollection groupByInfos = (GroupByInfoCollection)GroupBysListView.ItemsSource;
                groupByInfos.RemoveAt(selectedItemIndex);
                groupByInfos.Insert(selectedItemIndex, filter);
                GroupBysListView.SelectedItem = GroupBysListView.Items[selectedItemIndex];
            }
        }


        /// <summary>
        /// Delete GroupByInfo from ListView
        /// </summary>
        private void GroupByDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<GroupByInfo> groupByInfos = (ObservableCollection<GroupByInfo>)GroupBysListView.ItemsSource;
            // Copied into a separate list for the same reason as in the filter Delete handler:
            // removals change SelectedItems.
            List<GroupByInfo> list = new List<GroupByInfo>();

            foreach (Object item in GroupBysListView.SelectedItems)
            {
                list.Add(item as GroupByInfo);
            }

            foreach (GroupByInfo item in list)
            {
                groupByInfos.Remove(item);
            }

            GroupByEditButton.IsEnabled = false;
            GroupByDeleteButton.IsEnabled = false;

            // Enable ClearButton
            EnableClearButton();
        }

        /// <summary>
        /// Empties both bound collections in place, so the instances stay bound, and the caller's
        /// collections are emptied too when they were handed in. The document is not changed until
        /// Ok runs.
        /// </summary>
        public void Clear()
        {
            ObservableCollection<FilterInfo> filterInfos = (ObservableCollection<FilterInfo>)FilterConditionsListView.ItemsSource;
            filterInfos.Clear();

            ObservableCollection<GroupByInfo> groupByInfos = (ObservableCollection<GroupByInfo>)GroupBysListView.ItemsSource;
            groupByInfos.Clear();

            // Enable ClearButton
            EnableClearButton();
        }

        /// <summary>
        /// Clear the condition collection
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            Clear();
        }

        #endregion


        /// <summary>
        /// When doResetFiltersAndGroupBys is true, an empty list is sent as null instead of as an
        /// empty list. The OK button passes false. The document entry and the undo history are
        /// updated even when nothing changed.
        /// </summary>
        public void Ok(bool doResetFiltersAndGroupBys = false)
        {
            App.ReportControl.FadeHighlightedNode();

            FilterInfoCollection filterInfos = (FilterInfoCollection)FilterConditionsListView.ItemsSource;
            IsFilterApplied = true;


            GroupByInfoCollection groupByInfos = (GroupByInfoCollection)GroupBysListView.ItemsSource;
            IsGroupByApplied = true;

            // Converts the list items back into the table's filter and group-by formats, using the
            // table and ColumnNames to resolve the columns.
            List<TableFilter> filters = filterInfos.ConvertItemsCollectionFormat(Table, ColumnNames);
            List<TableGroupBy> groupBys = groupByInfos.ConvertItemsCollectionFormat(Table, ColumnNames);

            // Null when the new list is empty, the table has no stored filters or the counts
            // differ; true only when every pair at the same position compares equal; otherwise
            // false. Order matters, so the same two filters swapped count as a change.
            bool? isSameFilters = null;
            if (filters.Count > 0 && Table.Filters != null && filters.Count == Table.Filters.Count)
            {
                isSameFilters = true;
                for (int i = 0; i < filters.Count; i++)
                {
                    isSameFilters &= filters[i].HasEqualValues(Table.Filters[i]);
                }
            }

            // Same three-way comparison for the group-bys: null means it could not be compared,
            // true means every group-by matches the stored one at the same position.
            bool? isSameGroupBys = null;
            if (groupBys.Count > 0 && Table.GroupBys != null && groupBys.Count == Table.GroupBys.Count)
            {
                isSameGroupBys = true;
                for (int i = 0; i < groupBys.Count; i++)
                {
                    isSameGroupBys &= groupBys[i].HasEqualValues(Table.GroupBys[i]);
                }
            }

            // Used as the old state with empty conditions when the document has no entry for this
            // table yet; replaced below by the stored entry when one exists.
            UserOperatedTableInfo oldInfo = new UserOperatedTableInfo()
            {
                TableId = TableId,
                Table = Table,
                ColumnNames = ColumnNames,
                ZebraPreview = IsZebraPreview,
                Conditions = new TableOperators()
            };

            // Filters becomes null when isSameFilters is true, or when resetting with zero
            // filters; otherwise it is the converted list, which is empty when the user cleared
            // everything and the OK button was used. For example, after Clear and OK, Filters is
            // an empty list, while Ok(true) sends null. GroupBys follows the same rule.
            UserOperatedTableInfo newInfo = new UserOperatedTableInfo()
            {
                TableId = TableId,
                Table = Table,
                ColumnNames = ColumnNames,
                ZebraPreview = IsZebraPreview,
                Conditions = new TableOperators()
                {
                    Filters = isSameFilters.Equals(true) ? null : ((doResetFiltersAndGroupBys && filters.Count == 0) ? null : filters),
                    GroupBys = isSameGroupBys.Equals(true) ? null : ((doResetFiltersAndGroupBys && groupBys.Count == 0) ? null : groupBys),
                }
            };

            // The stored entry becomes the undo state, and its sorts are carried into the new
            // info, so sorts already recorded for this table survive a change of filters or
            // group-bys.
            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(TableId))
            {
                oldInfo = App.DataModel.Document.UserOperatedTableInfos[TableId];

                // Update to newInfo with Sort information
                if (oldInfo.Conditions.Sorts != null)
                {
                    newInfo.Conditions.Sorts = oldInfo.Conditions.Sorts;
                }
            }

            // The command is built from both states and run right away; the same object is then
            // stored for undo.
            OperateTableCommand command = new OperateTableCommand(oldInfo, newInfo);
            command.Execute();

            // Update the UserOperatedTableInfo in document
            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(TableId))
            {
                // Removing the entry before adding it keeps exactly one entry for each TableId.
                App.DataModel.Document.UserOperatedTableInfos.Remove(TableId);
            }
            App.DataModel.Document.UserOperatedTableInfos.Add(TableId, newInfo);

            // A new action makes any redo steps invalid, so redo is disabled and cleared while
            // undo is enabled.
            App.ReportControl.MainWindowCommandHistoryManager.StoreCommand(command);
            if (!App.ViewModel.IsUndoEnabled)
            {
                App.ViewModel.IsUndoEnabled = true;
            }
            App.ViewModel.IsRedoEnabled = false;
            App.ReportControl.MainWindowCommandHistoryManager.ClearRedoCommands();
        }

        /// <summary>
        /// Passes false, so an empty list is sent as an empty list. In WPF, DialogResult may only
        /// be set on a window opened with ShowDialog.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Ok(doResetFiltersAndGroupBys: false);
            
            DialogResult = true;

            Close();
        }

        /// <summary>
        /// Closes without Ok, so the document and the undo history are untouched and
        /// IsFilterApplied stays false; edits already made to a caller-supplied collection remain
        /// in it.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region Event handling

        /// <summary>
        /// Dynamically decide the available facility to user according to selected data column's type
        /// </summary>
        private void columnComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item's Tag carries the TableDataInfo of the column. Its name, index and header
            // are written onto CurrentFilterItem, and then the operator list is rebuilt for the
            // column's kind.
            ComboBoxItem currentOption = ((ComboBox)sender).SelectedItem as ComboBoxItem;

            if (currentOption != null && currentOption.Content != null)
            {
                TableDataInfo dataInfo = (TableDataInfo)currentOption.Tag;

                // Record data column information to current FilterInfo
                CurrentFilterItem.ColumnName = dataInfo.DataName;
                CurrentFilterItem.ColumnIndex = dataInfo.DataIndex;
                CurrentFilterItem.Header = dataInfo.Header;

                // All possible operators
                string lessOp = CompareConditionConverter.ValueToString(CompareCondition.Less);
                // The operators are shown as the strings from CompareConditionConverter. The
                // operator handler turns them back with StringToValue, and the list selection
                // handler finds them with IndexOf, so these strings are what links the display to
                // the values.
                string lessEqualOp = CompareConditionConverter.ValueToString(CompareCondition.LessEqual);
                string greaterOp = CompareConditionConverter.ValueToString(CompareCondition.Greater);
                string greaterEqualOp = CompareConditionConverter.ValueToString(CompareCondition.GreaterEqual);

                string equalOp = CompareConditionConverter.ValueToString(CompareCondition.Equal);
                string notEqualOp = CompareConditionConverter.ValueToString(CompareCondition.NotEqual);
                string containsOp = CompareConditionConverter.ValueToString(CompareCondition.Contains);

                string inOpenRangeOp = CompareConditionConverter.ValueToString(CompareCondition.InOpenRange);
                string inClosedRangeOp = CompareConditionConverter.ValueToString(CompareCondition.InClosedRange);

                string minimumOp = CompareConditionConverter.ValueToString(CompareCondition.Minimum);
                string maximumOp = CompareConditionConverter.ValueToString(CompareCondition.Maximum);
                string minimumAbsoluteOp = CompareConditionConverter.ValueToString(CompareCondition.MinimumAbsolute);
                string maximumAbsoluteOp = CompareConditionConverter.ValueToString(CompareCondition.MaximumAbsolute);

                // Number columns get the comparisons, the minimum and maximum operators and the
                // two ranges. Text columns get equal, not-equal and contains. Mixed columns get
                // all of them. Any other kind leaves the previous list as it was.
                if (dataInfo.DataType == ColumnKind.Number)
                {
                    OperatorComboBox.Items.Clear();
                    OperatorComboBox.Items.Add(lessOp);
                    OperatorComboBox.Items.Add(lessEqualOp);
                    OperatorComboBox.Items.Add(equalOp);
                    OperatorComboBox.Items.Add(notEqualOp);
                    OperatorComboBox.Items.Add(greaterEqualOp);
                    OperatorComboBox.Items.Add(greaterOp);
                    OperatorComboBox.Items.Add(minimumOp);
                    OperatorComboBox.Items.Add(maximumOp);
                    OperatorComboBox.Items.Add(minimumAbsoluteOp);
                    OperatorComboBox.Items.Add(maximumAbsoluteOp);
                    OperatorComboBox.Items.Add(inOpenRangeOp);
                    OperatorComboBox.Items.Add(inClosedRangeOp);
                }
                else if (dataInfo.DataType == ColumnKind.Text)
                {
                    OperatorComboBox.Items.Clear();
                    OperatorComboBox.Items.Add(equalOp);
                    OperatorComboBox.Items.Add(notEqualOp);
                    OperatorComboBox.Items.Add(containsOp);
                }
                else if (dataInfo.DataType == ColumnKind.Mixed)
                {
                    OperatorComboBox.Items.Clear();
                    OperatorComboBox.Items.Add(lessOp);
                    OperatorComboBox.Items.Add(lessEqualOp);
                    OperatorComboBox.Items.Add(equalOp);
                    OperatorComboBox.Items.Add(notEqualOp);
                    OperatorComboBox.Items.Add(greaterEqualOp);
                    OperatorComboBox.Items.Add(greaterOp);
                    OperatorComboBox.Items.Add(minimumOp);
                    OperatorComboBox.Items.Add(maximumOp);
                    OperatorComboBox.Items.Add(minimumAbsoluteOp);
                    OperatorComboBox.Items.Add(maximumAbsoluteOp);
                    OperatorComboBox.Items.Add(inOpenRangeOp);
                    OperatorComboBox.Items.Add(inClosedRangeOp);
                    OperatorComboBox.Items.Add(containsOp);
                }
                // Selecting the first entry fires OperatorComboBox_SelectionChanged, which sets
                // the operator (Less for Number and Mixed columns, Equal for Text columns) and
                // enables the matching text boxes.
                OperatorComboBox.SelectedItem = OperatorComboBox.Items[0];

                // All possible logic operators
                string andOp = LogicOperationConverter.ValueToString(LogicOperation.And);
                string orOp = LogicOperationConverter.ValueToString(LogicOperation.Or);

                // The logic combo is rebuilt and reset to And on every column change, and its
                // handler writes that value onto CurrentFilterItem.
                LogicOpComboBox.Items.Clear();
                LogicOpComboBox.Items.Add(andOp);
                LogicOpComboBox.Items.Add(orOp);
                LogicOpComboBox.SelectedItem = LogicOpComboBox.Items[0];
            }
        }


        /// <summary>
        /// Maps the shown string back to the operator. The two ranges use both value boxes, the
        /// four minimum and maximum operators use none, and every other operator uses only the
        /// first box.
        /// </summary>
        private void OperatorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectSting = ((ComboBox)sender).SelectedItem as String;

            if (!string.IsNullOrEmpty(selectSting))
            {
                CurrentFilterItem.Operator = (CompareCondition)CompareConditionConverter.StringToValue(selectSting);

                if (CurrentFilterItem.Operator == CompareCondition.InOpenRange || CurrentFilterItem.Operator == CompareCondition.InClosedRange)
                {
                    FilterMinValueTextBox.IsEnabled = true;
                    FilterMaxValueTextBox.IsEnabled = true;
                }
                else if (CurrentFilterItem.Operator == CompareCondition.Minimum || CurrentFilterItem.Operator == CompareCondition.Maximum || CurrentFilterItem.Operator == CompareCondition.MinimumAbsolute || CurrentFilterItem.Operator == CompareCondition.MaximumAbsolute)
                {
                    FilterMinValueTextBox.IsEnabled = false;
                    FilterMaxValueTextBox.IsEnabled = false;
                }
                else
                {
                    FilterMinValueTextBox.IsEnabled = true;
                    FilterMaxValueTextBox.IsEnabled = false;
                }
            }
        }


        /// <summary>
        /// Writes the chosen And or Or onto CurrentFilterItem.
        /// </summary>
        private void LogicOpComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectSting = ((ComboBox)sender).SelectedItem as String;

            if (!string.IsNullOrEmpty(selectSting))
            {
                CurrentFilterItem.LogicOperation = (LogicOperation)LogicOperationConverter.StringToValue(selectSting);
            }
        }


        /// <summary>
        /// Loads the selected condition back into the editors. The column is set first because its
        /// handler rebuilds the operator list and resets the logic combo, so the operator is looked
        /// up in the new list and the logic operation is applied last. These selections also fire
        /// handlers that copy column, operator and logic onto CurrentFilterItem.
        /// </summary>
        private void FilterConditionsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedFilterItem = ((ListView)sender).SelectedItem as FilterInfo;

            if (SelectedFilterItem != null)
            {
                // Load these conditions into the UI elements
                int columnIndex = SelectedFilterItem.ColumnIndex;
                // The item's position in columnComboBox is taken to be the same as the condition's
                // ColumnIndex.
                columnComboBox.SelectedItem = columnComboBox.Items[columnIndex];

                string opString = CompareConditionConverter.ValueToString(SelectedFilterItem.Operator);
                int index = OperatorComboBox.Items.IndexOf(opString);
                OperatorComboBox.SelectedItem = OperatorComboBox.Items[index];

                if (SelectedFilterItem.Operator == CompareCondition.InOpenRange || SelectedFilterItem.Operator == CompareCondition.InClosedRange)
                {
                    // For the range operators, GetCriteriaRange gives the lower bound at index 0
                    // and the upper bound at index 1.
                    FilterMinValueTextBox.Text = SelectedFilterItem.GetCriteriaRange()[0];
                    FilterMaxValueTextBox.Text = SelectedFilterItem.GetCriteriaRange()[1];
                }
                else if (SelectedFilterItem.Operator == CompareCondition.Minimum || SelectedFilterItem.Operator == CompareCondition.Maximum || SelectedFilterItem.Operator == CompareCondition.MinimumAbsolute || SelectedFilterItem.Operator == CompareCondition.MaximumAbsolute)
                {
                    FilterMinValueTextBox.Clear();
                    FilterMaxValueTextBox.Clear();
                }
                else
                {
                    FilterMinValueTextBox.Text = SelectedFilterItem.GetCriteriaRange()[0];
                    FilterMaxValueTextBox.Clear();
                }

                string conjString = LogicOperationConverter.ValueToString(SelectedFilterItem.LogicOperation);
                int conjIndex = LogicOpComboBox.Items.IndexOf(conjString);
                LogicOpComboBox.SelectedItem = LogicOpComboBox.Items[conjIndex];
            }

            // Edit needs exactly one selected row, while Delete works on any number of selected
            // rows.
            EditButton.IsEnabled = SelectedFilterItem != null && FilterConditionsListView.SelectedItems.Count == 1;
            DeleteButton.IsEnabled = SelectedFilterItem != null;
        }


        /// <summary>
        /// Works like the filter column handler. Every column kind is offered CommonValue and
        /// Threshold only; Triple is never added to the list.
        /// </summary>
        private void GroupByColumnComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem currentOption = ((ComboBox)sender).SelectedItem as ComboBoxItem;

            if (currentOption != null && currentOption.Content != null)
            {
                TableDataInfo dataInfo = (TableDataInfo)currentOption.Tag;

                // Record data column information to current GroupByInfo
                CurrentGroupByItem.ColumnName = dataInfo.DataName;
                CurrentGroupByItem.ColumnIndex = dataInfo.DataIndex;
                CurrentGroupByItem.Header = dataInfo.Header;

                // All possible operators
                string commonValueOp = GroupByOperatorConverter.ValueToString(GroupByOperator.CommonValue);
                string thresholdOp = GroupByOperatorConverter.ValueToString(GroupByOperator.Threshold);
                string tripleOp = GroupByOperatorConverter.ValueToString(GroupByOperator.Triple);

                if (dataInfo.DataType == ColumnKind.Number)
                {
                    GroupByOperatorComboBox.Items.Clear();
                    GroupByOperatorComboBox.Items.Add(commonValueOp);
                    GroupByOperatorComboBox.Items.Add(thresholdOp);
                }
                else if (dataInfo.DataType == ColumnKind.Text)
                {
                    GroupByOperatorComboBox.Items.Clear();
                    GroupByOperatorComboBox.Items.Add(commonValueOp);
                    GroupByOperatorComboBox.Items.Add(thresholdOp);
                }
                else if (dataInfo.DataType == ColumnKind.Mixed)
                {
                    GroupByOperatorComboBox.Items.Clear();
                    GroupByOperatorComboBox.Items.Add(commonValueOp);
                    GroupByOperatorComboBox.Items.Add(thresholdOp);
                }
                // Selecting the first entry fires the operator handler, which sets CommonValue and
                // disables the value box.
                GroupByOperatorComboBox.SelectedItem = GroupByOperatorComboBox.Items[0];
            }
        }

        /// <summary>
        /// The value box is only disabled for CommonValue; it is enabled for every other operator.
        /// </summary>
        private void GroupByOperatorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectSting = ((ComboBox)sender).SelectedItem as String;

            if (!string.IsNullOrEmpty(selectSting))
            {
                CurrentGroupByItem.Operator = (GroupByOperator)GroupByOperatorConverter.StringToValue(selectSting);

                if (CurrentGroupByItem.Operator == GroupByOperator.Triple)
                {
                    GroupByMinValueTextBox.IsEnabled = true;
                }
                else if (CurrentGroupByItem.Operator == GroupByOperator.CommonValue)
                {
                    GroupByMinValueTextBox.IsEnabled = false;
                }
                else
                {
                    GroupByMinValueTextBox.IsEnabled = true;
                }
            }
        }

        private void GroupBysListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedGroupByItem = ((ListView)sender).SelectedItem as GroupByInfo;

            if (SelectedGroupByItem != null)
            {
                // Load these conditions into the UI elements
                int columnIndex = SelectedGroupByItem.ColumnIndex;
                // The column is set before the operator because the column handler rebuilds the
                // operator list that IndexOf then searches.
                GroupByColumnComboBox.SelectedItem = GroupByColumnComboBox.Items[columnIndex];

                string opString = GroupByOperatorConverter.ValueToString(SelectedGroupByItem.Operator);
                int index = GroupByOperatorComboBox.Items.IndexOf(opString);
                GroupByOperatorComboBox.SelectedItem = GroupByOperatorComboBox.Items[index];

                if (SelectedGroupByItem.Operator == GroupByOperator.Triple)
                {
                    GroupByMinValueTextBox.Text = SelectedGroupByItem.GetCriteriaRange()[0];
                    GroupByMinValueTextBox.Text = SelectedGroupByItem.GetCriteriaRange()[1];
                }
                else if (SelectedGroupByItem.Operator == GroupByOperator.CommonValue)
                {
                    GroupByMinValueTextBox.Clear();
                }
                else
                {
                    GroupByMinValueTextBox.Text = SelectedGroupByItem.GetCriteriaRange()[0];
                }

            }

            // Same button rules as the filter list: Edit needs exactly one selected row, Delete
            // needs at least one.
            GroupByEditButton.IsEnabled = SelectedGroupByItem != null && GroupBysListView.SelectedItems.Count == 1;
            GroupByDeleteButton.IsEnabled = SelectedGroupByItem != null;
        }

        #endregion


        #region Deduce Filter Criteria

        /// <summary>
        /// Checks the value boxes against the current operator and stores Criteria. Ranges: both
        /// values must parse as numbers and min must not exceed max, so "1.5" to "3" passes, "5" to
        /// "2" shows UMFilterMinMax and "abc" shows UMFilterIllNum. The minimum and maximum
        /// operators store an empty Criteria. Any other operator on a Number column needs a number,
        /// while Text and Mixed columns accept any text. Every false return shows a message first.
        /// </summary>
        private bool DeduceCurrentFilterItemCriteria()
        {
            if (CurrentFilterItem.Operator == CompareCondition.InOpenRange || CurrentFilterItem.Operator == CompareCondition.InClosedRange)
            {
                if (FilterMinValueTextBox.Text != null && FilterMaxValueTextBox.Text != null)
                {
                    // Thread Default Number Format.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                    double d, d2;
                    if (double.TryParse(FilterMinValueTextBox.Text, out d) && double.TryParse(FilterMaxValueTextBox.Text, out d2))
                    {
                        // Equal bounds are allowed; only a minimum strictly greater than the
                        // maximum is rejected.
                        if (d > d2)
                        {
                            MessageBox.Show((string)Application.Current.TryFindResource("UMFilterMinMax"));
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show((string)Application.Current.TryFindResource("UMFilterIllNum"));
                        return false;
                    }


                    // Both bounds are stored as the text the user typed, not as the parsed
                    // doubles.
                    CurrentFilterItem.SetRangeCriteria(FilterMinValueTextBox.Text, FilterMaxValueTextBox.Text);
                }
            }

            else if (CurrentFilterItem.Operator == CompareCondition.Minimum || CurrentFilterItem.Operator == CompareCondition.Maximum || CurrentFilterItem.Operator == CompareCondition.MinimumAbsolute || CurrentFilterItem.Operator == CompareCondition.MaximumAbsolute)
            {
                CurrentFilterItem.Criteria = "";
            }
            else
            {
                if (FilterMinValueTextBox.Text != null)
                {
                    double criteria = 0;

                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                    // The column kind comes from the table's data infos, indexed by
                    // CurrentFilterItem.ColumnIndex; only Number columns must parse, so an empty
                    // or text value is accepted for Text and Mixed columns.
                    if (Table.DataInfos.DataInfos[CurrentFilterItem.ColumnIndex].DataType == ColumnKind.Number && !double.TryParse(FilterMinValueTextBox.Text, out criteria))
                    {
                        MessageBox.Show((string)Application.Current.TryFindResource("UMFilterIllNum"));
                        return false;
                    }

                    CurrentFilterItem.Criteria = FilterMinValueTextBox.Text;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false for Triple without a message, so such an item cannot be added or edited
        /// from here. CommonValue stores an empty Criteria. Threshold on a Number column must parse
        /// under en-US (for example "10"), or the UMFilterByIllNum message is shown.
        /// </summary>
        private bool DeduceCurrentGroupByItemCriteria()
        {

            if (CurrentGroupByItem.Operator == GroupByOperator.Triple)
            {
                return false;
            }
            else if (CurrentGroupByItem.Operator == GroupByOperator.CommonValue)
            {
                CurrentGroupByItem.Criteria = "";
            }
            else
            {
                if (GroupByMinValueTextBox.Text != null)
                {
                    double d = 0;

                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                    if (Table.DataInfos.DataInfos[CurrentGroupByItem.ColumnIndex].DataType == ColumnKind.Number && !double.TryParse(GroupByMinValueTextBox.Text, out d))
                    {
                        MessageBox.Show((string)Application.Current.TryFindResource("UMFilterByIllNum"));
                        return false;
                    }


                    CurrentGroupByItem.Criteria = GroupByMinValueTextBox.Text;
                }
            }

            return true;
        }

        #endregion
    }
}
