/*
 * A WPF dialog that edits the ordered list of sort conditions for a single report table and
 * applies them through an undoable command. The constructor fills the column combo box through a
 * table helper and seeds the list from the document's UserOperatedTableInfos entry for the table,
 * else from the table's own Sorts, else with an empty list. CurrentSortItem collects the column
 * and direction chosen in the two combo boxes, and the Add and Edit buttons copy it into the list,
 * which may hold each column at most once. Ok converts the list to TableSort objects, merges in
 * the stored filters and group-bys, runs an OperateTableCommand, replaces the stored entry and
 * records the command in the undo history.
 */
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UndoRedo;
using SolreVex.Report.UserModifications;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// SortWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SortWindow : BaseWindow
    {
        private List<string> ColumnNames { get; set; }

        private XPathNodeIterator TableDataRootIter { get; set; }

        public bool IsSortApplied { get; set; }

        /// <summary>
        /// CurrentSortItem is the editing buffer filled by the combo boxes; SelectedSortItem is the
        /// list row currently selected.
        /// </summary>
        private SortInfo CurrentSortItem { get; set; }
        private SortInfo SelectedSortItem { get; set; }

        private string TableId { get; set; }

        private LayoutElements.Table Table { get; set; }

        private bool IsZebraPreview { get; set; }

        public SortWindow(string tableId)
        {
            TableId = tableId;
            CurrentSortItem = new SortInfo();  
            CurrentSortItem.SortDirection = SortDirection.Ascending;
            SelectedSortItem = null;

            InitializeComponent();

            // ゼブラ色プレビュー
            IsZebraPreview = App.DataModel.Configuration.PageConfig.PreviewZebra;

            ColumnNames = new List<string>();
            Table = new LayoutElements.Table();
            InitializeComponent();

            Table table = new Table();
            List<string> columnNames = new List<string>();
            XPathNodeIterator tableDataRootIter = null;
            List<string> columnHeaders = new List<string>();

            // The helper returns the table, its column names, the data iterator and the display
            // headers through ref parameters and populates columnComboBox.
            Utils.TableHelpers.InitializeSortFilterColumnCombox(tableId, ref table, ref columnNames, ref tableDataRootIter, ref columnHeaders, ref columnComboBox);

            Table = table;
            ColumnNames = columnNames;
            TableDataRootIter = tableDataRootIter;

            // Stored user conditions take precedence; items is null only when the document has no
            // entry for this table.
            SortInfoCollection items = FillSortItemsCollection(tableId, columnHeaders);

            if (items == null) 
            {
                // UserOperatedTableInfoがなかったら、Reportから生成する。
                if (Table.Sorts != null)
                {
                    TableOperators conditions = new TableOperators(Table.Sorts, Table.Filters, Table.GroupBys);
                    items = conditions.ConvertToSortInfos(ColumnNames);
                }
                else
                {
                    items = new SortInfoCollection();
                }
            }

            SortConditionsListView.ItemsSource = items;
            this.IsSortApplied = false;

            // Clear is enabled only when there is something to clear.
            ClearButton.IsEnabled = items.Count > 0;
        }

        private SortInfoCollection FillSortItemsCollection(string tableId, List<string> columnHeaders)
        {
            SortInfoCollection collection = null;
            // Returns null when the table has no stored entry, which the constructor uses to fall
            // back to the table's own sorts.
            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(tableId))
            {
                collection = new SortInfoCollection();
                collection = App.DataModel.Document.UserOperatedTableInfos[tableId].ConvertToSortInfoCollection();
            }

            if (collection != null)
            {
                foreach (SortInfo item in collection)
                {
                    // Headers are refreshed from the current column headers by ColumnIndex, so
                    // every stored index must be within columnHeaders.
                    item.Header = columnHeaders[item.ColumnIndex];
                }
            }

            return collection;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // ColumnName stays null until a column is picked in the combo box, so the button does
            // nothing before then.
            if (this.CurrentSortItem.ColumnName == null)
            {
                return;
            }

            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;

            // A column may appear only once in the sort list.
            if(collection.ContainsColumn(this.CurrentSortItem.ColumnName)){
                MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMSortCannotAdd"));
                return;
            }

            // A new SortInfo is built from CurrentSortItem instead of adding the buffer itself,
            // which the combo handlers keep changing.
            SortInfo newItem = new SortInfo(this.CurrentSortItem);
            collection.Add(newItem);

            ClearButton.IsEnabled = collection.Count > 0;
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.CurrentSortItem.ColumnName == null)
            {
                return;
            }

            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;
            int thisIndex = SortConditionsListView.SelectedIndex;

            for (int i = 0; i < collection.Count; i++)
            {
                // The row being edited is skipped, so saving the same column with a different
                // direction is allowed.
                if (i != thisIndex && collection[i].ColumnName == this.CurrentSortItem.ColumnName)
                {
                    MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMSortCannotAdd"));
                    return;
                }
            }

            SortInfo newItem = new SortInfo(this.CurrentSortItem);
            // Remove and insert at the same index replace the row in place; the row is then
            // reselected so the buttons stay enabled.
            collection.RemoveAt(thisIndex);
            collection.Insert(thisIndex, newItem);
            SortConditionsListView.SelectedItem = SortConditionsListView.Items[thisIndex];
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;
            List<SortInfo> selectedItems = new List<SortInfo>();
            // The selection is copied first because removing items changes SelectedItems while it
            // would be enumerated.
            foreach (object item1 in SortConditionsListView.SelectedItems)
            {
                selectedItems.Add(item1 as SortInfo);
            }
            foreach (SortInfo item in selectedItems)
            {
                collection.Remove(item);
            }
            // No row remains selected after deleting, so the selection-dependent buttons are
            // disabled.
            UpButton.IsEnabled = false;
            DownButton.IsEnabled = false;
            EditButton.IsEnabled = false;
            DeleteButton.IsEnabled = false;

            ClearButton.IsEnabled = collection.Count > 0;
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;
            int thisIndex = SortConditionsListView.SelectedIndex;
            SortInfo newItem = new SortInfo(collection[thisIndex]);
            // Max clamps at the top: index 2 moves to 1, while index 0 is removed and reinserted
            // at 0, leaving the order unchanged.
            int newIndex = System.Math.Max(thisIndex - 1, 0);
            collection.RemoveAt(thisIndex);
            collection.Insert(newIndex, newItem);
            SortConditionsListView.SelectedItem = SortConditionsListView.Items[newIndex];
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;
            int thisIndex = SortConditionsListView.SelectedIndex;
            SortInfo newItem = new SortInfo(collection[thisIndex]);
            // The last row cannot move down; with 3 rows, index 2 is left where it is.
            if (thisIndex < collection.Count - 1)
            {
                int newIndex = thisIndex + 1;
                collection.RemoveAt(thisIndex);
                collection.Insert(newIndex, newItem);
                SortConditionsListView.SelectedItem = SortConditionsListView.Items[newIndex];
            }
        }

        public void Clear()
        {
            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;
            collection.Clear();
            UpButton.IsEnabled = false;
            DownButton.IsEnabled = false;
            EditButton.IsEnabled = false;

            ClearButton.IsEnabled = collection.Count > 0;
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            this.Clear();
        }

        public void Ok(bool doResetSorts = false)
        {
            // Applies the list; OkButton_Click calls this with doResetSorts false.
            App.ReportControl.FadeHighlightedNode();

            SortInfoCollection collection = (SortInfoCollection)SortConditionsListView.ItemsSource;

            this.IsSortApplied = true;
            List<TableSort> Sorts = collection.ConvertItemsCollectionFormat(Table.DataInfos.GatherDataTypes(), ColumnNames);
            //order vs order -> Same Return

            bool? isSameOrder = null;

            // isSameOrder becomes true only when both lists are non-empty, of equal length and
            // equal pair by pair, for example [A ascending] against [A ascending]; in every other
            // case it stays null.
            if (Sorts.Count > 0 && Table.Sorts != null && Sorts.Count == Table.Sorts.Count)
            {
                isSameOrder = true;
                for (int i = 0; i < Sorts.Count; ++i)
                {
                    isSameOrder = isSameOrder.Value && Sorts[i].HasEqualValues(Table.Sorts[i]);
                }
            }

            // A blank record with empty conditions serves as the undo state when the document
            // holds nothing for this table.
            UserOperatedTableInfo oldOperatorInfo = new UserOperatedTableInfo
            {
                TableId = this.TableId,
                Table = this.Table,                
                ColumnNames = this.ColumnNames,
                ZebraPreview = IsZebraPreview,
                Conditions = new TableOperators()
            };

            UserOperatedTableInfo newOperatorInfo = new UserOperatedTableInfo
            {
                TableId = this.TableId,
                Table = this.Table,
                ColumnNames = this.ColumnNames,
                ZebraPreview = IsZebraPreview,
                Conditions = new TableOperators
                {
                    Sorts = isSameOrder.Equals(true) ? null : doResetSorts && Sorts.Count == 0 ? null : Sorts,
                }
            };

            // UserOperatedTableInfoにGroupByとFilterのConditionsを移しておく

            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(this.TableId))
            {
                // The stored record becomes the undo state, and its group-bys and filters are
                // carried over so that changing the sort does not drop them.
                oldOperatorInfo = App.DataModel.Document.UserOperatedTableInfos[this.TableId];

                if (oldOperatorInfo.Conditions.GroupBys != null)
                {
                    newOperatorInfo.Conditions.GroupBys = oldOperatorInfo.Conditions.GroupBys;
                }

                if (oldOperatorInfo.Conditions.Filters != null)
                {
                    newOperatorInfo.Conditions.Filters = oldOperatorInfo.Conditions.Filters;
                }
            }

            OperateTableCommand cmd = new OperateTableCommand(oldOperatorInfo, newOperatorInfo);
            cmd.Execute();

            // The dictionary entry is replaced rather than added, because Add would throw on a key
            // that already exists.
            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(this.TableId))
            {
                App.DataModel.Document.UserOperatedTableInfos.Remove(this.TableId);
            }
            App.DataModel.Document.UserOperatedTableInfos.Add(this.TableId, newOperatorInfo);

            App.ReportControl.MainWindowCommandHistoryManager.StoreCommand(cmd);

            // A new command makes undo available and invalidates any redo history, so the redo
            // flag and the redo stack are both cleared.
            if (!(bool)App.ViewModel.IsUndoEnabled)
            {
                App.ViewModel.IsUndoEnabled = true;
            }

            App.ViewModel.IsRedoEnabled = false;
            App.ReportControl.MainWindowCommandHistoryManager.ClearRedoCommands();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Ok();
            // DialogResult is set only after Ok has run, so a true result means the sort was
            // applied.
            DialogResult = true;
            Close();
        }

        

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes without calling Ok, so nothing is written to the document or to the command
            // history.
            Close();
        }

        private void columnComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem comboItem = (sender as ComboBox).SelectedItem as ComboBoxItem;
            if (comboItem.Content != null)
            {
                // Each combo item's Tag carries the TableDataInfo for its column.
                TableDataInfo dataInfo = (TableDataInfo)comboItem.Tag;
                CurrentSortItem.ColumnName = dataInfo.DataName;
                CurrentSortItem.ColumnIndex = dataInfo.DataIndex;
                CurrentSortItem.Header = dataInfo.Header;
            }
        }

        private void OrderComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem comb = (sender as ComboBox).SelectedItem as ComboBoxItem;
            if (comb.Content != null)
            {
                string item = comb.Content as string;
                // The displayed text is converted back to a SortDirection.
                CurrentSortItem.SortDirection = SortDirectionConverter.StringToValue(item).Value;
            }
        }

        private void SortConditionsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedSortItem = (sender as ListView).SelectedItem as SortInfo;

            if (SelectedSortItem != null)
            {
                int columnIndex = this.SelectedSortItem.ColumnIndex;
                // Assumes the combo items are in column-index order; changing SelectedItem raises
                // columnComboBox_SelectionChanged, which loads the row's column into
                // CurrentSortItem.
                columnComboBox.SelectedItem = columnComboBox.Items[columnIndex];

                string direction = SortDirectionConverter.ValueToString(SelectedSortItem.SortDirection);
                object selectedOrderInCombo = null;

                foreach (object order in OrderComboBox.Items)
                {
                    // The direction item is matched by its display text.
                    if ((order as ComboBoxItem).Content as string == direction)
                    {
                        selectedOrderInCombo = order;
                    }
                }

                if (selectedOrderInCombo !=null)
                {
                    OrderComboBox.SelectedItem = selectedOrderInCombo;
                }
            }

            // Up, Down and Edit need exactly one selected row, while Delete accepts several.
            bool enable = SelectedSortItem != null && SortConditionsListView.SelectedItems.Count == 1;

            UpButton.IsEnabled = enable;
            DownButton.IsEnabled = enable;
            EditButton.IsEnabled = enable;
            DeleteButton.IsEnabled = SelectedSortItem != null;
        }
    }
}
