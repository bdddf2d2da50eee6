/*
 * Code-behind for the report view that connects the outline tree, the flow-document reader, the
 * fixed-document viewer and the ribbon. Outline clicks and keys set up the context menu, hide or
 * restore items, filter, sort, reset or clear tables, export to Excel, and insert, edit or remove
 * user text, references, images and page breaks. Each insert, edit, remove or toggle is stored as
 * a command in MainWindowCommandHistoryManager, which turns undo on, turns redo off and clears the
 * redo list. Clicks in the preview map back to outline items through the names of enclosing
 * sections and tables, and an outline selection maps forward to a highlighted block or fixed-page
 * container. The rest handles page-wise scrolling, zoom fitting, the go-to-page box and the ribbon
 * drop-downs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using SolreVex.Report.Fx;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Output;
using SolreVex.Report.UndoRedo;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using SolreVex.Report.ViewModel;
using SolreVex.Report.Xlsx;
using Facility = SolreVex.Report.Utils.Facility;
using Section = System.Windows.Documents.Section;
using Table = System.Windows.Documents.Table;

namespace SolreVex.Report.Ui
{
	public partial class ReportControl
	{
		// Attributes

		public CommandHistoryManager MainWindowCommandHistoryManager
		{
			get { return mainWindowCommandHistoryManager; }
			set { mainWindowCommandHistoryManager = value; }
		}

		/// <summary>
		/// History shared by every user action in this control. Insert, edit and remove commands
		/// are stored after they run; toggle commands are stored without running. Each store is
		/// followed by clearing the redo list.
		/// </summary>
		private CommandHistoryManager mainWindowCommandHistoryManager = new CommandHistoryManager();

		/// <summary>
		/// The element currently painted with HighlightBrush. HighlightNode compares against it to
		/// skip repainting the same element, and FadeHighlightedNode uses it to remove the paint
		/// and then resets it to null.
		/// </summary>
		public DependencyObject HighlightedNode { get; private set; }

		private bool enableHighlight = true;

		public bool EnableHighlight
		{
			// Highlighting is active only when the local flag is true and the startup arguments do
			// not turn it off. The setter changes only the local flag, so the startup switch
			// always wins.
			get { return enableHighlight && !App.StartupArguments.IsNotHighlighting; }
			set { enableHighlight = value; }
		}

		/// <summary>
		/// Initial brush built from the preview highlight color stored in the registry.
		/// ChangeHighlightColor replaces the whole brush instead of changing this brush's color.
		/// </summary>
		private System.Windows.Media.SolidColorBrush highlightBrush =
			 new System.Windows.Media.SolidColorBrush(
				  SolreVex.Report.Utils.Color.TranslateColorFromHtml(
					   (ColorHtml)Registry.GetActivePreviewHighlightColor()));

		public System.Windows.Media.SolidColorBrush HighlightBrush
		{
			get { return highlightBrush; }
			private set { highlightBrush = value; }
		}

		private const string qatFileName = "UserControlWord_QAT.xml";

		/// <summary>
		/// Reentrancy guard for outlineTreeView_RequestBringIntoView. It is true while that handler
		/// calls BringIntoView itself, so the nested request raised by that call returns at once.
		/// </summary>
		private bool _doSuppressRequestBringIntoView = false;

		/// <summary>
		/// Set after the first size change that has a known page width and height and fits the
		/// zoom. Later size changes leave the zoom alone.
		/// </summary>
		private bool isZoomInitialised;

		// Constructor

		public ReportControl()
		{
			this.InitializeComponent();
		}

		// Handlers of Outline

		void outlineNodeCheckBox_Click(object sender, RoutedEventArgs e)
		{
			// Fading first clears HighlightedNode, so the HighlightNode call at the end repaints
			// even when the same node stays selected; otherwise that call would skip a node it
			// thinks is already highlighted.
			this.FadeHighlightedNode();

			// The checkbox Tag holds the outline item id. It is used to find the node and also as
			// the default one-element id list passed to the view-model commands.
			string strTag = (sender as CheckBox).Tag as string;
			OutlineItem node = (outlineTreeView.DataContext as OutlineTree).FindOutlineItemByID(strTag);
			string[] selectedIds = new string[] { strTag };

			// Toggling the root sends the ids collected from its children instead of the root id
			// itself.
			if (strTag == "Root")
			{
				selectedIds = OutlineItem.CollectChildIds(node);
			}

			// IsChecked is nullable. A null, indeterminate state runs neither branch, but a toggle
			// is still recorded below.
			if (node.IsChecked.Equals(true))
			{
				App.ViewModel.RestoreCommand.Execute(selectedIds);
				App.ViewModel.ShowLongTableCommand.Execute(selectedIds);
			}

			else if (node.IsChecked.Equals(false))
			{
				App.ViewModel.HideCommand.Execute(selectedIds);
				App.ViewModel.HideLongTableCommand.Execute(selectedIds);
			}

			// The toggle command is stored without being executed here, because the view-model
			// commands above have already applied the change.
			ToggleCommand toggleCommand = new ToggleCommand(strTag);
			MainWindowCommandHistoryManager.StoreCommand(toggleCommand);

			// A new action makes redo entries stale, so redo is disabled and the history's redo
			// list is cleared. The same pattern follows every insert, edit and remove in this
			// control.
			if (!App.ViewModel.IsUndoEnabled)
			{
				App.ViewModel.IsUndoEnabled = true;
			}
			App.ViewModel.IsRedoEnabled = false;
			MainWindowCommandHistoryManager.ClearRedoCommands();

			// Highlights the toggled node's block so the user sees which part of the preview
			// changed.
			this.HighlightNode(node.ID);
		}

		/// <summary>
		/// Configures and opens the outline context menu for one node. Menu items are found by name
		/// in the menu's logical tree. The table tools are hidden first, and only the branch for
		/// the node's type shows its own edit and remove entries or the table tools. Table-tool
		/// items receive the node id in their Tag, and their click handlers read the id back from
		/// there.
		/// </summary>
		void SetupContextMenu(OutlineItem outlineNode, ContextMenu menuRtReport)
		{
			System.Func<string, System.Windows.Controls.MenuItem> nodeFinder = (string nodeName) => LogicalTreeHelper.FindLogicalNode(menuRtReport, nodeName) as System.Windows.Controls.MenuItem;
			System.Func<string, Separator> sepFinder = (string nodeName) => LogicalTreeHelper.FindLogicalNode(menuRtReport, nodeName) as Separator;

			// NoType nodes get no menu at all: the tree's menu is disabled, hidden and closed, and
			// no item in it is changed.
			if (outlineNode.Type == "NoType")
			{
				outlineTreeView.ContextMenu.IsEnabled = false;
				outlineTreeView.ContextMenu.Visibility = System.Windows.Visibility.Hidden;
				menuRtReport.IsOpen = false;
				return;
			}

			outlineTreeView.ContextMenu.IsEnabled = true;
			outlineTreeView.ContextMenu.Visibility = System.Windows.Visibility.Visible;

			// Filter, sort, reset, clear, the separator and Excel export start hidden. Only the
			// table, static-table and position-frame branches below can make any of them visible
			// again.
			nodeFinder("mnuFilter").Visibility = Visibility.Hidden;
			nodeFinder("mnuSort").Visibility = Visibility.Hidden;
			nodeFinder("mnuReset").Visibility = Visibility.Hidden;
			nodeFinder("mnuClear").Visibility = Visibility.Hidden;
			sepFinder("mnuSep").Visibility = Visibility.Hidden;
			nodeFinder("mnuExportExcel").Visibility = Visibility.Hidden;

			// The four user-inserted types share one pattern. The edit entry is visible only while
			// the node is checked, remove is always visible, insert is enabled, and the other
			// types' edit and remove entries are hidden.
			if (outlineNode.Type == "UserInsertedText")
			{
				if (outlineNode.IsChecked.Equals(true))
				{
					nodeFinder("mnuEditText").Visibility = Visibility.Visible;
				}
				else
				{
					nodeFinder("mnuEditText").Visibility = Visibility.Hidden;
				}
				nodeFinder("mnuRemoveText").Visibility = Visibility.Visible;
				nodeFinder("mnuInsert").IsEnabled = true;
				nodeFinder("mnuInsert").Visibility = Visibility.Visible;

				nodeFinder("mnuEditImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditPageBreak").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemovePageBreak").Visibility = Visibility.Hidden;
			}
			else if (outlineNode.Type == "UserInsertedRef")
			{
				if (outlineNode.IsChecked.Equals(true))
				{
					nodeFinder("mnuEditRef").Visibility = Visibility.Visible;
				}
				else
				{
					nodeFinder("mnuEditRef").Visibility = Visibility.Hidden;
				}
				nodeFinder("mnuRemoveRef").Visibility = Visibility.Visible;
				nodeFinder("mnuInsert").IsEnabled = true;
				nodeFinder("mnuInsert").Visibility = Visibility.Visible;

				nodeFinder("mnuEditImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditText").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveText").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditPageBreak").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemovePageBreak").Visibility = Visibility.Hidden;
			}
			else if (outlineNode.Type == "UserInsertedMark")
			{
				if (outlineNode.IsChecked.Equals(true))
				{
					nodeFinder("mnuEditPageBreak").Visibility = Visibility.Visible;
				}
				else
				{
					nodeFinder("mnuEditPageBreak").Visibility = Visibility.Hidden;
				}
				nodeFinder("mnuRemovePageBreak").Visibility = Visibility.Visible;
				nodeFinder("mnuInsert").IsEnabled = true;
				nodeFinder("mnuInsert").Visibility = Visibility.Visible;

				nodeFinder("mnuEditImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditText").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveText").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveRef").Visibility = Visibility.Hidden;
			}
			else if (outlineNode.Type == "UserInsertedImage")
			{
				if (outlineNode.IsChecked.Equals(true))
				{
					nodeFinder("mnuEditImage").Visibility = Visibility.Visible;
				}
				else
				{
					nodeFinder("mnuEditImage").Visibility = Visibility.Hidden;
				}
				nodeFinder("mnuRemoveImage").Visibility = Visibility.Visible;
				nodeFinder("mnuInsert").IsEnabled = true;
				nodeFinder("mnuInsert").Visibility = Visibility.Visible;

				nodeFinder("mnuEditText").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveText").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditPageBreak").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemovePageBreak").Visibility = Visibility.Hidden;
			}
			else
			{
				// Every other node type hides all user-item edit and remove entries and offers
				// insert. Insert is then disabled again when any ancestor is a position frame.
				nodeFinder("mnuEditText").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveText").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveImage").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemoveRef").Visibility = Visibility.Hidden;
				nodeFinder("mnuEditPageBreak").Visibility = Visibility.Hidden;
				nodeFinder("mnuRemovePageBreak").Visibility = Visibility.Hidden;

				nodeFinder("mnuInsert").IsEnabled = true;
				nodeFinder("mnuInsert").Visibility = Visibility.Visible;

				// Disable inserting items into Positionframes
				if (outlineNode.CollectParents().Find(p => p.Type == "PositionFrame") != null)
					nodeFinder("mnuInsert").IsEnabled = false;

				// Filter, sort, reset and clear are offered only for checked table-type nodes.
				// Reset and clear are each enabled for five type names. TableFilteredSortedLayout
				// and TableFilteredLayoutSorted appear in both lists and enable both items. For
				// example, TableSorted enables only reset, TableSortedLayout enables only clear,
				// and plain Table enables neither.
				if (TableHelpers.IsOutlineItemTableType(outlineNode.Type) && outlineNode.IsChecked.Equals(true))
				{
					nodeFinder("mnuFilter").Tag = outlineNode.ID;
					nodeFinder("mnuFilter").Visibility = Visibility.Visible;

					nodeFinder("mnuSort").Tag = outlineNode.ID;
					nodeFinder("mnuSort").Visibility = Visibility.Visible;

					nodeFinder("mnuReset").Tag = outlineNode.ID;
					nodeFinder("mnuReset").Visibility = Visibility.Visible;
					nodeFinder("mnuReset").IsEnabled =
						 outlineNode.Type == "TableFiltered" ||
						 outlineNode.Type == "TableSorted" ||
						 outlineNode.Type == "TableFilteredSorted" ||
						 outlineNode.Type == "TableFilteredSortedLayout" ||
						 outlineNode.Type == "TableFilteredLayoutSorted";

					nodeFinder("mnuClear").Tag = outlineNode.ID;
					nodeFinder("mnuClear").Visibility = Visibility.Visible;
					nodeFinder("mnuClear").IsEnabled =
						 outlineNode.Type == "TableFilteredLayout" ||
						 outlineNode.Type == "TableSortedLayout" ||
						 outlineNode.Type == "TableFilteredLayoutSortedLayout" ||
						 outlineNode.Type == "TableFilteredSortedLayout" ||
						 outlineNode.Type == "TableFilteredLayoutSorted";

					sepFinder("mnuSep").Visibility = Visibility.Visible;
					nodeFinder("mnuExportExcel").Tag = outlineNode.ID;
					nodeFinder("mnuExportExcel").Visibility = Visibility.Visible;
					nodeFinder("mnuExportExcel").IsEnabled = true;
				}
				else if (outlineNode.Type == "StaticTable")
				{
					nodeFinder("mnuExportExcel").Visibility = Visibility.Visible;
					nodeFinder("mnuExportExcel").Tag = outlineNode.ID;
					nodeFinder("mnuExportExcel").IsEnabled = true;
				}
				else if (outlineNode.Type == "PositionFrame")
				{
					nodeFinder("mnuExportExcel").Visibility = Visibility.Visible;
					nodeFinder("mnuExportExcel").Tag = outlineNode.ID;
					nodeFinder("mnuExportExcel").IsEnabled = true;
				}
			}
			// The menu is opened explicitly here because the ContextMenuOpening handler marks the
			// event as handled.
			menuRtReport.IsOpen = true;
		}

		/// <summary>
		/// Stores the node id in ribbon button Tags so their handlers act on that node. Only
		/// checked table-type nodes, static tables and position frames update anything. Export
		/// follows all of them, but filter and sort are retargeted only for the types Table and
		/// TableFilteredSorted; for other types those Tags keep their previous value.
		/// </summary>
		internal void SetupRibbonButton(OutlineItem outlineNode)
		{
			string strType = outlineNode.Type;

			if (TableHelpers.IsOutlineItemTableType(strType) ||
				 strType == "StaticTable" ||
				 strType == "PositionFrame")
			{
				if (outlineNode.IsChecked.Equals(true))
				{
					ribbonBtnExportTableExcel.Tag = outlineNode.ID;

					if (strType == "Table" || strType == "TableFilteredSorted")
					{
						ribbonBtnFilterTable.Tag = outlineNode.ID;
						ribbonBtnSortTable.Tag = outlineNode.ID;
					}
				}
			}
		}

		/// <summary>
		/// Without a selected item the menu is suppressed. Otherwise the sender's ContextMenu,
		/// taken from either a framework element or a framework content element, is prepared and
		/// opened by SetupContextMenu. The event is always marked handled.
		/// </summary>
		public void outlineTreeView_ContextMenuOpening(object sender, RoutedEventArgs e)
		{
			OutlineItem selectedItem = outlineTreeView.SelectedItem as OutlineItem;
			if (selectedItem == null)
			{
				e.Handled = true;
				return;
			}

			if (sender is FrameworkElement)
			{
				SetupContextMenu(selectedItem, (sender as FrameworkElement).ContextMenu);
			}
			else if (sender is FrameworkContentElement)
			{
				SetupContextMenu(selectedItem, (sender as FrameworkContentElement).ContextMenu);
			}

			e.Handled = true;
		}

		/// <summary>
		/// A click on the grid around the reader deselects the current outline item and then calls
		/// the selection-changed handler directly with null arguments. With nothing selected, that
		/// handler fades both the flow-document highlight and the fixed-page highlight.
		/// </summary>
		void flowDocReaderGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			OutlineItem nodeToSelect = this.outlineTreeView.SelectedItem as OutlineItem;
			if (nodeToSelect != null)
				nodeToSelect.IsSelected = false;

			this.outlineTreeView_SelectedItemChanged(this, null);
		}

		/// <summary>
		/// Retargets the ribbon buttons to the current outline selection. With no selection, the
		/// click is marked handled and goes no further.
		/// </summary>
		public void flowDocReader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			OutlineItem selectedItem = outlineTreeView.SelectedItem as OutlineItem;
			if (selectedItem == null)
			{
				e.Handled = true;
				return;
			}

			this.SetupRibbonButton(selectedItem);
		}

		/// <summary>
		/// Opens the filter dialog for the table id stored in the menu item's Tag. When the
		/// document holds user operations for that id, the dialog is seeded with their filter and
		/// group-by settings; otherwise it receives nulls. The table is highlighted again only when
		/// the dialog returns true.
		/// </summary>
		private void mnuFilter_Click(object sender, RoutedEventArgs e)
		{
			string strSelectedTableId = (sender as Control).Tag as string;

			FilterInfoCollection filterInfoCollection = null;
			GroupByInfoCollection groupByInfoCollection = null;

			if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(strSelectedTableId))
			{
				UserOperatedTableInfo curUserOperatedTableInfo = App.DataModel.Document.UserOperatedTableInfos[strSelectedTableId];
				filterInfoCollection = curUserOperatedTableInfo.ConvertToFilterInfoCollection();
				groupByInfoCollection = curUserOperatedTableInfo.ConvertToGroupByInfoCollection();
			}

			FilterWindow filterWindow = new FilterWindow(strSelectedTableId, filterInfoCollection, groupByInfoCollection);
			filterWindow.Owner = System.Windows.Application.Current.MainWindow;
			bool? b = filterWindow.ShowDialog();
			if (b == true)
				this.HighlightNode(strSelectedTableId);
		}

		/// <summary>
		/// Opens the sort dialog for the tagged table id, and highlights the table again only when
		/// the dialog returns true.
		/// </summary>
		private void mnuSort_Click(object sender, RoutedEventArgs e)
		{
			string strSelectedTableId = (sender as Control).Tag as string;

			SortWindow sortWindow = new SortWindow(strSelectedTableId);
			sortWindow.Owner = System.Windows.Application.Current.MainWindow;
			bool? b = sortWindow.ShowDialog();
			if (b == true)
				this.HighlightNode(strSelectedTableId);
		}

		/// <summary>
		/// Resets a table by driving the filter and sort dialogs without showing them: each is
		/// created for the id, cleared, confirmed with Ok(true) and closed. The filter dialog is
		/// seeded from the recorded user operations. An id with no recorded operations does
		/// nothing.
		/// </summary>
		private void mnuReset_Click(object sender, RoutedEventArgs e)
		{
			string strSelectedTableId = (sender as Control).Tag as string;

			if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(strSelectedTableId))
			{
				UserOperatedTableInfo curUserOperatedTableInfo = App.DataModel.Document.UserOperatedTableInfos[strSelectedTableId];
				FilterInfoCollection filterInfoCollection = curUserOperatedTableInfo.ConvertToFilterInfoCollection();
				GroupByInfoCollection groupByInfoCollection = curUserOperatedTableInfo.ConvertToGroupByInfoCollection();
				FilterWindow filterWindow = new FilterWindow(strSelectedTableId, filterInfoCollection, groupByInfoCollection);
				filterWindow.Clear();
				filterWindow.Ok(true);
				filterWindow.Close();

				SortWindow sortWindow = new SortWindow(strSelectedTableId);
				sortWindow.Clear();
				sortWindow.Ok(true);
				sortWindow.Close();
			}
		}

		/// <summary>
		/// Follows the same sequence as reset but for any id. The filter dialog is created with
		/// null settings, and both dialogs are confirmed with Ok(false) instead of Ok(true).
		/// </summary>
		private void mnuClear_Click(object sender, RoutedEventArgs e)
		{
			string strSelectedTableId = (sender as Control).Tag as string;

			FilterInfoCollection filterInfoCollection = null;
			GroupByInfoCollection groupByInfoCollection = null;

			FilterWindow filterWindow = new FilterWindow(strSelectedTableId, filterInfoCollection, groupByInfoCollection);
			filterWindow.Clear();
			filterWindow.Ok(false);
			filterWindow.Close();

			SortWindow sortWindow = new SortWindow(strSelectedTableId);
			sortWindow.Clear();
			sortWindow.Ok(false);
			sortWindow.Close();
		}

		/// <summary>
		/// Exports the content named by the menu item's Tag to an .xlsx file. The id is first
		/// searched in the layout, and the save dialog appears only if the id is found. The filter
		/// string is the localized label followed by the xlsx pattern.
		/// </summary>
		private void mnuExportExcel_Click(object sender, RoutedEventArgs e)
		{
			string selectedItemId = (sender as Control).Tag as string;
			System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
			sfd.Filter = string.Format("{0} {1}", (string)System.Windows.Application.Current.TryFindResource("MFXLSXFilter"), "(*.xlsx)| *.xlsx");

			bool found = App.DataModel.Configuration.SearchContentInLayout(selectedItemId);
			if (!found)
			{
				// A missing id is only logged; the found test below then skips the dialog and the
				// export.
				App.DebugInfo(String.Format("Error: Could not find content with identifier \"{0}\"", selectedItemId));
			}
			if (found && sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					// Sets the status bar to exporting with a progress maximum of 100 before the
					// exporter runs.
					StatusBarHelpers.SetStatus(AppStatus.XlsxExporting);
					StatusBarHelpers.SetProgressMax(100);
					Exporter.Instance.Export(sfd.FileName);
				}
				catch (Exception ex)
				{
					// Failures are rethrown as coded exceptions. I/O errors become code 6001 with
					// a message built from the chosen file name; all other errors become code 6000
					// and wrap the original exception.
					if (ex is IOException)
					{
						App.DebugInfo(String.Format("Error: Merge XPS error at {0},\n message {1}",
							ex.Source, ex.Message));
						int i = 6001;
						string s = EncodedException.DecodeMessage(i, new string[] { sfd.FileName });
						throw new EncodedException(i, s);
					}
					else
					{
						App.DebugInfo(String.Format("Error: Export to excel error at {0},\n message {1}",
							ex.Source, ex.Message));
						throw new EncodedException(6000, ex);
					}
				}
				finally
				{
					// Runs after success and on both rethrow paths, so the status bar always
					// returns to Ready.
					StatusBarHelpers.SetStatus(AppStatus.Ready);
				}
			}
		}

		/// <summary>
		/// Execute runs before StoreCommand. If Execute throws, the command is never stored, and
		/// the undo and redo flags keep their old values.
		/// </summary>
		void InsertUserItem(InsertInfoBase userInsertInfo)
		{
			InsertUserCommand insertCommand = new InsertUserCommand(userInsertInfo);
			insertCommand.Execute();
			MainWindowCommandHistoryManager.StoreCommand(insertCommand);
			App.ViewModel.IsUndoEnabled = true;
			App.ViewModel.IsRedoEnabled = false;
			MainWindowCommandHistoryManager.ClearRedoCommands();
		}

		/// <summary>
		/// Uses the same run-then-record sequence as InsertUserItem, with a remove command.
		/// </summary>
		void RemoveUserItem(InsertInfoBase userInsertInfo)
		{
			RemoveUserCommand removeCommand = new RemoveUserCommand(userInsertInfo);
			removeCommand.Execute();
			MainWindowCommandHistoryManager.StoreCommand(removeCommand);
			App.ViewModel.IsUndoEnabled = true;
			App.ViewModel.IsRedoEnabled = false;
			MainWindowCommandHistoryManager.ClearRedoCommands();
		}

		/// <summary>
		/// Removes the selected item if its user-inserted info has the requested type. It returns
		/// false when nothing is selected or the info has another type, so callers can try one type
		/// after another. The selected id is looked up with the indexer and is expected to be
		/// present in UserInsertedInfos.
		/// </summary>
		bool RemoveSelectedUserItem<USER_INSERT_INFO>() where USER_INSERT_INFO : InsertInfoBase
		{
			OutlineItem selectedNode = outlineTreeView.SelectedItem as OutlineItem;
			if (selectedNode == null)
				return false;

			USER_INSERT_INFO userInsertInfoText = App.DataModel.Document.UserInsertedInfos[selectedNode.ID] as USER_INSERT_INFO;
			if (userInsertInfoText == null)
				return false;

			// Selection moves to the parent before the removal. The node's current checked state
			// is copied into the info as a string, so the remove command receives it.
			SelectOutlineItem(selectedNode.Parent.ID);
			userInsertInfoText.IsChecked = Bool.ConvertNullableBoolToString(selectedNode.IsChecked);

			this.RemoveUserItem(userInsertInfoText);
			return true;
		}

		/// <summary>
		/// Runs an edit command that replaces the original info with the new one and records it,
		/// with the same undo and redo updates as insert and remove.
		/// </summary>
		void EditUserItem(InsertInfoBase origInfo, InsertInfoBase editInfo)
		{
			EditUserCommand editCommand = new EditUserCommand(origInfo, editInfo);
			editCommand.Execute();
			MainWindowCommandHistoryManager.StoreCommand(editCommand);
			App.ViewModel.IsUndoEnabled = true;
			App.ViewModel.IsRedoEnabled = false;
			MainWindowCommandHistoryManager.ClearRedoCommands();
		}

		/// <summary>
		/// Splices insertInfo into the doubly linked chain next to referenceInfoNode, updating both
		/// neighbours' links. For example, in the chain A&lt;-&gt;R, inserting X before R sets
		/// X.Previous=A, X.Next=R, A.Next=X and R.Previous=X, giving A&lt;-&gt;X&lt;-&gt;R. Any
		/// direction other than Before is treated as After. A missing neighbour is simply left
		/// null, so inserting at either end of the chain works.
		/// </summary>
		void LinkInsertedInfoToBeforeAndAfter(InsertInfoBase insertInfo, InsertInfoNode referenceInfoNode)
		{
			if (insertInfo.InsertDirection == EInsertDirection.Before)
			{
				insertInfo.Next = referenceInfoNode;
				insertInfo.Previous = referenceInfoNode.Previous;
				if (referenceInfoNode.Previous != null)
				{
					referenceInfoNode.Previous.Next = insertInfo;
				}
				referenceInfoNode.Previous = insertInfo;
			}
			else
			{
				insertInfo.Previous = referenceInfoNode;
				insertInfo.Next = referenceInfoNode.Next;
				if (referenceInfoNode.Next != null)
				{
					referenceInfoNode.Next.Previous = insertInfo;
				}
				referenceInfoNode.Next = insertInfo;
			}
		}

		/// <summary>
		/// Sets the target and chain links of a new user item relative to the outline node it is
		/// placed next to. If that node is itself a user-inserted item, the new item takes over its
		/// target and is linked beside it. Otherwise the node id becomes the target, and the item
		/// is linked to an InsertInfoNode registered for that id. As a result, all items inserted
		/// around the same document node form one chain.
		/// </summary>
		void SetInsertedBaseInfo(InsertInfoBase insertInfo, string referenceNodeId)
		{
			if (App.DataModel.Document.UserInsertedInfos.ContainsKey(referenceNodeId))
			{
				InsertInfoBase referenceInfo = App.DataModel.Document.UserInsertedInfos[referenceNodeId];
				insertInfo.TargetItemId = referenceInfo.TargetItemId;
				LinkInsertedInfoToBeforeAndAfter(insertInfo, referenceInfo);
			}
			else
			{
				insertInfo.TargetItemId = referenceNodeId;
				InsertInfoNode referenceInfoNode = null;

				if (!App.DataModel.Document.InsertedNodeInfos.ContainsKey(referenceNodeId))
				{
					// The first insertion next to a document node creates its placeholder, using
					// the node id as both its target and its inserted id. Later insertions reuse
					// the stored placeholder.
					referenceInfoNode = new InsertInfoNode();
					referenceInfoNode.TargetItemId = referenceNodeId;
					referenceInfoNode.InsertedId = referenceNodeId;
					App.DataModel.Document.InsertedNodeInfos.Add(referenceNodeId, referenceInfoNode);
				}
				else
				{
					referenceInfoNode = App.DataModel.Document.InsertedNodeInfos[referenceNodeId];
				}
				LinkInsertedInfoToBeforeAndAfter(insertInfo, referenceInfoNode);
			}
		}

		/// <summary>
		/// Inserts a user text item before or after the selected outline item; the direction comes
		/// from the header of the clicked menu item. InsertDirection must be set before
		/// SetInsertedBaseInfo, because the linking step reads it.
		/// </summary>
		private void mnuInsertText_Click(object sender, RoutedEventArgs e)
		{
			TextInsertWindow textInsertWindow = new TextInsertWindow();
			textInsertWindow.Owner = System.Windows.Application.Current.MainWindow;
			textInsertWindow.ShowDialog();
			if (textInsertWindow.DialogResult == true)
			{
				InsertInfoText userInsertInfoText = new InsertInfoText();
                string referenceNodeId = (this.outlineTreeView.SelectedItem as OutlineItem).ID;

				userInsertInfoText.InsertDirection = BeforeAfterHelpers.MenuHeaderToEnum((MenuItem)sender);
				SetInsertedBaseInfo(userInsertInfoText, referenceNodeId);
				// Neither SetInsertedBaseInfo nor the linking reads InsertedId, so the id may be
				// assigned after them, as here, or before them, as in the image handler.
				userInsertInfoText.InsertedId = userInsertInfoText.NewUserModificationId();

				userInsertInfoText.Headline = textInsertWindow.Headline;
				userInsertInfoText.HeadlineStyle = textInsertWindow.HeadlineStyle;
				userInsertInfoText.Content = textInsertWindow.TextContent;
				// The dialog reports whether the headline is hidden, so the value is inverted for
				// ShowHeadlinePreview.
				userInsertInfoText.ShowHeadlinePreview = !textInsertWindow.HidePreviewHeadline;

				InsertUserItem(userInsertInfoText);
				// For fixed layouts, the new item is selected through a post action of the layout
				// rebuild rather than immediately.
				this.SelectOutlineItemAfterRebuild(userInsertInfoText.InsertedId);
			}
		}

		private void mnuRemoveText_Click(object sender, RoutedEventArgs e)
		{
			// Acts only when the selected item is a text insertion; the boolean result is not
			// used.
			RemoveSelectedUserItem<InsertInfoText>();
		}

		/// <summary>
		/// Edits a user text item. The dialog is seeded with the current info. On OK, a new info
		/// keeps the direction, id and target of the original and takes the headline, style,
		/// content and preview flag from the dialog. Selection moves to the target before the edit
		/// and back to the edited id afterwards.
		/// </summary>
		private void mnuEditText_Click(object sender, RoutedEventArgs e)
		{
			OutlineItem selectedItem = outlineTreeView.SelectedItem as OutlineItem;
			InsertInfoText origInfoText = App.DataModel.Document.UserInsertedInfos[selectedItem.ID] as InsertInfoText;
			TextInsertWindow textInsertWindow = new TextInsertWindow(origInfoText);
			textInsertWindow.Owner = System.Windows.Application.Current.MainWindow;

			textInsertWindow.ShowDialog();
			if (textInsertWindow.DialogResult == true)
			{
				this.SelectOutlineItem(origInfoText.TargetItemId);
				InsertInfoText editInfoText = new InsertInfoText()
				{
					InsertDirection = origInfoText.InsertDirection,
					InsertedId = origInfoText.InsertedId,
					TargetItemId = origInfoText.TargetItemId,
					Headline = textInsertWindow.Headline,
					HeadlineStyle = textInsertWindow.HeadlineStyle,
					Content = textInsertWindow.TextContent,
					ShowHeadlinePreview = !textInsertWindow.HidePreviewHeadline
				};

				EditUserItem(origInfoText, editInfoText);
				this.SelectOutlineItemAfterRebuild(origInfoText.InsertedId);
			}
		}

		/// <summary>
		/// Edits a reference item. Only the file path, insert mode and count flag come from the
		/// dialog; the headline, style, preview flag, direction, id and target are copied from the
		/// original.
		/// </summary>
		private void mnuEditRef_Click(object sender, RoutedEventArgs e)
		{
			OutlineItem selectedItem = outlineTreeView.SelectedItem as OutlineItem;
			InsertInfoRef origInfoRef = App.DataModel.Document.UserInsertedInfos[selectedItem.ID] as InsertInfoRef;
			RefInsertWindow refInsertWindow = new RefInsertWindow(origInfoRef);
			refInsertWindow.Owner = System.Windows.Application.Current.MainWindow;

			refInsertWindow.ShowDialog();
			if (refInsertWindow.DialogResult == true)
			{
				this.SelectOutlineItem(origInfoRef.TargetItemId);
				InsertInfoRef editInfoRef = new InsertInfoRef();
				editInfoRef.Url = refInsertWindow.XpsFilePath;
				editInfoRef.Headline = origInfoRef.Headline;
				editInfoRef.HeadlineStyle = origInfoRef.HeadlineStyle;
				editInfoRef.ShowHeadlinePreview = origInfoRef.ShowHeadlinePreview;
				editInfoRef.InsertDirection = origInfoRef.InsertDirection;
				editInfoRef.InsertedId = origInfoRef.InsertedId;
				editInfoRef.TargetItemId = origInfoRef.TargetItemId;
				editInfoRef.InsertMode = refInsertWindow.InsertMode;
				editInfoRef.IsCount = refInsertWindow.IsCount;

				EditUserItem(origInfoRef, editInfoRef);
				this.SelectOutlineItemAfterRebuild(origInfoRef.InsertedId);
			}
		}

		private void mnuRemoveRef_Click(object sender, RoutedEventArgs e)
		{
			RemoveSelectedUserItem<InsertInfoRef>();
		}

		/// <summary>
		/// Inserts a reference to the file chosen in the dialog. Unlike text and images, the
		/// headline is a fixed localized resource, the style is always H1 and the headline preview
		/// is always shown.
		/// </summary>
		private void mnuInsertRef_Click(object sender, RoutedEventArgs e)
		{
			RefInsertWindow refInsertWindow = new RefInsertWindow();
			refInsertWindow.Owner = System.Windows.Application.Current.MainWindow;
			refInsertWindow.ShowDialog();

			if (refInsertWindow.DialogResult == true)
			{
				InsertInfoRef userInsertInfoText = new InsertInfoRef();
             
                string referenceNodeId = (this.outlineTreeView.SelectedItem as OutlineItem).ID;

				userInsertInfoText.InsertDirection = BeforeAfterHelpers.MenuHeaderToEnum(sender as MenuItem);
				SetInsertedBaseInfo(userInsertInfoText, referenceNodeId);
				userInsertInfoText.InsertedId = userInsertInfoText.NewUserModificationId();
				userInsertInfoText.Headline = System.Windows.Application.Current.TryFindResource("UMXPSHeaderLine") as string;
				userInsertInfoText.HeadlineStyle = "H1";
				userInsertInfoText.Url = refInsertWindow.XpsFilePath;
				userInsertInfoText.ShowHeadlinePreview = true;
				userInsertInfoText.InsertMode = refInsertWindow.InsertMode;
				userInsertInfoText.IsCount = refInsertWindow.IsCount;

				InsertUserItem(userInsertInfoText);
				this.SelectOutlineItemAfterRebuild(userInsertInfoText.InsertedId);
			}
		}

		/// <summary>
		/// Inserts an image. Here the new id is generated and assigned before SetInsertedBaseInfo.
		/// All image settings come from the dialog, including the file path, vector flag, image
		/// source and page width percentage.
		/// </summary>
		private void mnuInsertImage_Click(object sender, RoutedEventArgs e)
		{
			ImageInsertWindow imageInsertWindow = new ImageInsertWindow();
			imageInsertWindow.Owner = System.Windows.Application.Current.MainWindow;
			imageInsertWindow.ShowDialog();

			if (imageInsertWindow.DialogResult == true)
			{
				InsertInfoImage userInsertInfoImage = new InsertInfoImage();
				string referenceNodeId = (this.outlineTreeView.SelectedItem as OutlineItem).ID;

				userInsertInfoImage.InsertDirection = BeforeAfterHelpers.MenuHeaderToEnum((MenuItem)sender);
				string insertedId = userInsertInfoImage.NewUserModificationId();
				userInsertInfoImage.InsertedId = insertedId;
				SetInsertedBaseInfo(userInsertInfoImage, referenceNodeId);

				userInsertInfoImage.Headline = imageInsertWindow.Headline;
				userInsertInfoImage.HeadlineStyle = imageInsertWindow.HeadlineStyle;
				userInsertInfoImage.ShowHeadlinePreview = !imageInsertWindow.HidePreviewHeadline;
				userInsertInfoImage.ImageFilePath = imageInsertWindow.ImagePath;
				userInsertInfoImage.IsVector = imageInsertWindow.IsVector;
				userInsertInfoImage.ImageSource = imageInsertWindow.ImageSource;
				userInsertInfoImage.PageWidthPercent = imageInsertWindow.PageWidthPercent;

				InsertUserItem(userInsertInfoImage);
				this.SelectOutlineItemAfterRebuild(userInsertInfoImage.InsertedId);
			}
		}

		private void mnuRemoveImage_Click(object sender, RoutedEventArgs e)
		{
			this.RemoveSelectedUserItem<InsertInfoImage>();
		}

		/// <summary>
		/// Edits an image. The new info takes its id from the selected outline item, which is the
		/// key used to look up the original. The direction and target come from the original, and
		/// everything else comes from the dialog.
		/// </summary>
		private void mnuEditImage_Click(object sender, RoutedEventArgs e)
		{
			OutlineItem selectedItem = this.outlineTreeView.SelectedItem as OutlineItem;
			InsertInfoImage origImage = App.DataModel.Document.UserInsertedInfos[selectedItem.ID] as InsertInfoImage;
			ImageInsertWindow imageInsertWindow = new ImageInsertWindow(origImage);
			imageInsertWindow.Owner = System.Windows.Application.Current.MainWindow;
			imageInsertWindow.ShowDialog();

			if (imageInsertWindow.DialogResult == true)
			{
				this.SelectOutlineItem(origImage.TargetItemId);

				InsertInfoImage editInfoImage = new InsertInfoImage();
				editInfoImage.InsertedId = selectedItem.ID;

				editInfoImage.Headline = imageInsertWindow.Headline;
				editInfoImage.HeadlineStyle = imageInsertWindow.HeadlineStyle;
				editInfoImage.ShowHeadlinePreview = !imageInsertWindow.HidePreviewHeadline;
				editInfoImage.PageWidthPercent = imageInsertWindow.PageWidthPercent;
				editInfoImage.TargetItemId = origImage.TargetItemId;
				editInfoImage.InsertDirection = origImage.InsertDirection;
				editInfoImage.ImageFilePath = imageInsertWindow.ImagePath;
				editInfoImage.IsVector = imageInsertWindow.IsVector;
				editInfoImage.ImageSource = imageInsertWindow.ImageSource;

				EditUserItem(origImage, editInfoImage);
				this.SelectOutlineItemAfterRebuild(origImage.InsertedId);
			}
		}

		/// <summary>
		/// Inserts a page-break mark. InsertDirection is not set here, so the link step uses
		/// whatever value a new InsertInfoMark starts with. The page count comes from the dialog,
		/// and the headline is a localized resource.
		/// </summary>
		private void mnuInsertPageBreak_Click(object sender, RoutedEventArgs e)
		{
			PageBreakInsertWindow pageBreakInsertWindow = new PageBreakInsertWindow();
			pageBreakInsertWindow.Owner = System.Windows.Application.Current.MainWindow;

			pageBreakInsertWindow.ShowDialog();
			if (pageBreakInsertWindow.DialogResult == true)
			{
				InsertInfoMark userInsertInfoMark = new InsertInfoMark();
				string referenceNodeId = (this.outlineTreeView.SelectedItem as OutlineItem).ID;

				SetInsertedBaseInfo(userInsertInfoMark, referenceNodeId);
				userInsertInfoMark.InsertedId = userInsertInfoMark.NewUserModificationId();

				userInsertInfoMark.MarkType = MarkType.PageBreak;
				userInsertInfoMark.PageCount = pageBreakInsertWindow.PagesCount;
				userInsertInfoMark.Headline =
					 System.Windows.Application.Current.TryFindResource("UMGPageBreakHeaderLine") as string;

				InsertUserItem(userInsertInfoMark);
				this.SelectOutlineItemAfterRebuild(userInsertInfoMark.InsertedId);
			}
		}

		/// <summary>
		/// Edits a page break. The dialog is seeded with the current page count, and only that
		/// count is taken from it; the headline, preview flag, direction, id and target are copied
		/// from the original.
		/// </summary>
		private void mnuEditPageBreak_Click(object sender, RoutedEventArgs e)
		{
			OutlineItem selectedItem = outlineTreeView.SelectedItem as OutlineItem;
			InsertInfoMark origInfoPB = App.DataModel.Document.UserInsertedInfos[selectedItem.ID] as InsertInfoMark;
			PageBreakInsertWindow pageBreakInsertWindow = new PageBreakInsertWindow(origInfoPB.PageCount);
			pageBreakInsertWindow.Owner = System.Windows.Application.Current.MainWindow;

			pageBreakInsertWindow.ShowDialog();
			if (pageBreakInsertWindow.DialogResult == true)
			{
				this.SelectOutlineItem(origInfoPB.TargetItemId);
				InsertInfoMark editInfoPB = new InsertInfoMark();
				editInfoPB.Headline = origInfoPB.Headline;
				editInfoPB.ShowHeadlinePreview = origInfoPB.ShowHeadlinePreview;
				editInfoPB.InsertDirection = origInfoPB.InsertDirection;
				editInfoPB.InsertedId = origInfoPB.InsertedId;
				editInfoPB.TargetItemId = origInfoPB.TargetItemId;
				editInfoPB.PageCount = pageBreakInsertWindow.PagesCount;

				EditUserItem(origInfoPB, editInfoPB);
				this.SelectOutlineItemAfterRebuild(origInfoPB.InsertedId);
			}
		}

		private void mnuRemovePageBreak_Click(object sender, RoutedEventArgs e)
		{
			// Acts only when the selected item is a mark insertion.
			RemoveSelectedUserItem<InsertInfoMark>();
		}

		// Handlers of FlowDocReaderGrid

		private void recentDocuments_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Forwards the click unchanged to the view model.
			App.ViewModel.recentDocument_MouseLeftButtonUp(sender, e);
		}

		void dockButton_Checked(object sender, RoutedEventArgs e)
		{

		}

		void dockButton_Unchecked(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Walks up the logical tree from a clicked element to the nearest Section or Table with a
		/// non-empty Name and returns that name, which the caller uses as an outline item id. Each
		/// element is tested before its parent, so the innermost named container wins. The walk
		/// returns null when it reaches the FlowDocument or an element with no logical parent.
		/// </summary>
		private string GetClickElementId(DependencyObject dobjSource)
		{
			if (dobjSource is FlowDocument)
				return null;

			if (dobjSource is Section)
			{
				Section sec = dobjSource as Section;

				if (!string.IsNullOrEmpty(sec.Name))
					return sec.Name;
			}
			if (dobjSource is Table)
			{
				Table table = dobjSource as Table;

				if (!string.IsNullOrEmpty(table.Name))
					return table.Name;
			}
			DependencyObject dobjParent = LogicalTreeHelper.GetParent(dobjSource);

			if (dobjParent == null)
				return null;

			return this.GetClickElementId(dobjParent);
		}

		private void flowDocReader_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{

		}

		/// <summary>
		/// Maps a mouse press in the preview to the outline. Runs, blocks and images are traced to
		/// the name of their container, and the matching outline item is expanded and selected.
		/// With the left button pressed, OpenRef is also tried; it acts only for reference items.
		/// Clicks on anything else are ignored.
		/// </summary>
		private void flowDocReader_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			object o = e.OriginalSource;
			if (o is Run || o is Block || o is System.Windows.Controls.Image)
			{
				string strRunID;
				strRunID = this.GetClickElementId(o as DependencyObject);

				if (!string.IsNullOrEmpty(strRunID))
				{
					// A name ending in ma selects the same item as the name without it; for
					// example, a container named T12ma selects outline item T12.
					if (strRunID.EndsWith("ma"))
					{
						strRunID = strRunID.Substring(0, strRunID.Length - "ma".Length);
					}
					OutlineItem nodeToSelect = (this.outlineTreeView.DataContext as OutlineTree).FindOutlineItemByID(strRunID);
					if (nodeToSelect != null)
					{
						nodeToSelect.IsExpanded = true;
						nodeToSelect.IsSelected = true;

						if (e.LeftButton == MouseButtonState.Pressed)
							this.OpenRef(strRunID);
					}
				}
			}
		}

		private void flowDocReader_PreviewMouseMove(object sender, MouseEventArgs e)
		{

		}

		private void OpenRef(string strID)
		{
			// Only reference items whose file exists are opened. With shell execution, the file
			// opens in its associated application.
			if (!App.DataModel.Document.UserInsertedInfos.ContainsKey(strID))
				return;

			InsertInfoRef info = App.DataModel.Document.UserInsertedInfos[strID] as InsertInfoRef;
			if (info == null || !File.Exists(info.Url))
				return;

			// Shell execution lets the operating system choose the application for the file's
			// type.
			Process myProcess = new Process();
			myProcess.StartInfo.FileName = info.Url;
			myProcess.StartInfo.UseShellExecute = true;
			myProcess.StartInfo.CreateNoWindow = true;
			myProcess.Start();
		}

		/// <summary>
		/// Applies only in page viewing mode and only when the sender is a ScrollViewer. PageDown
		/// and PageUp scroll a whole viewport, and the unmodified arrow keys scroll a tenth of one.
		/// ScrollDown and ScrollUp move to the next or previous page at either end; keys they leave
		/// unhandled keep their default handling.
		/// </summary>
		public void FlowDocScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			ScrollViewer scrollViewer = sender as ScrollViewer;
			if (scrollViewer == null || flowDocReader.ViewingMode != FlowDocumentReaderViewingMode.Page)
				return;

			if (e.Key == Key.Next)
			{
				this.ScrollDown(scrollViewer, e, 1.0);
			}
			else if (e.Key == Key.Prior)
			{
				this.ScrollUp(scrollViewer, e, 1.0);
			}

			// Shift with an arrow key is passed through untouched.
			if (Keyboard.Modifiers != ModifierKeys.Shift)
			{
				// Use ScrollDown or ScrollUp instead of LineDown and LineUp to overcome the incomplete first line
				if (e.Key == Key.Down)
				{
					this.ScrollDown(scrollViewer, e, 0.1);
				}
				else if (e.Key == Key.Up)
				{
					this.ScrollUp(scrollViewer, e, 0.1);
				}
			}
		}

		/// <summary>
		/// The mouse wheel scrolls a tenth of a viewport in page mode. Ctrl with the wheel is left
		/// to the default handling, and a zero delta does nothing.
		/// </summary>
		public void FlowDocScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			ScrollViewer scrollViewer = sender as ScrollViewer;
			if (scrollViewer == null || flowDocReader.ViewingMode != FlowDocumentReaderViewingMode.Page
				|| Keyboard.Modifiers == ModifierKeys.Control)
				return;

			// Use ScrollDown or ScrollUp instead of LineDown and LineUp to overcome the incomplete first line
			if (e.Delta < 0)
			{
				this.ScrollDown(scrollViewer, e, 0.1);
			}
			else if (e.Delta > 0)
			{
				this.ScrollUp(scrollViewer, e, 0.1);
			}
		}

		/// <summary>
		/// Scrolls down by factor viewports. If one more full viewport would reach the end of the
		/// extent and a later page exists, the view jumps to the top and the event is not marked
		/// handled. For example, with offset 400, viewport 300 and extent 700, the sum 700 reaches
		/// the end, so a non-last page jumps to the top; on the last page, a factor of 0.1 moves
		/// the offset to 430.
		/// </summary>
		private void ScrollDown(ScrollViewer scrollViewer, RoutedEventArgs e, Double factor)
		{
			double newOffset = scrollViewer.VerticalOffset + scrollViewer.ViewportHeight;

			if (newOffset >= scrollViewer.ExtentHeight && this.flowDocReader.PageNumber < this.flowDocReader.PageCount)
			{
				scrollViewer.ScrollToTop();
				return;
			}

			newOffset = scrollViewer.VerticalOffset + factor * scrollViewer.ViewportHeight;
			scrollViewer.ScrollToVerticalOffset(newOffset);
			e.Handled = true;
		}

		/// <summary>
		/// Mirrors ScrollDown. At offset 0 on any page after the first, the view jumps to the
		/// bottom without marking the event handled. Otherwise it moves up by factor viewports,
		/// clamped at 0; for example, offset 20, viewport 300 and factor 0.1 give max(0, -10) = 0.
		/// </summary>
		private void ScrollUp(ScrollViewer scrollViewer, RoutedEventArgs e, Double factor)
		{
			if (scrollViewer.VerticalOffset == 0 && this.flowDocReader.PageNumber > 1)
			{
				scrollViewer.ScrollToBottom();
				return;
			}

			double newOffset = Math.Max(0.0, scrollViewer.VerticalOffset - factor * scrollViewer.ViewportHeight);
			scrollViewer.ScrollToVerticalOffset(newOffset);
			e.Handled = true;
		}

		/// <summary>
		/// When a fixed-layout builder exists, a tree item's bring-into-view request is replaced by
		/// a call that keeps the horizontal scroll position. The offset is saved, the item is
		/// brought into view and the offset is restored, so only the vertical position changes. The
		/// nested request raised by item.BringIntoView returns through the guard before it is
		/// marked handled. Without a builder, every request is swallowed.
		/// </summary>
		private void outlineTreeView_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			if (App.DataModel.Document.FxBuilder != null)
			{
				if (this._doSuppressRequestBringIntoView)
					return;
				e.Handled = true;

				this._doSuppressRequestBringIntoView = true;
				TreeViewItem item = sender as TreeViewItem;
				if (item != null)
				{
					double offset = 0;
					ScrollViewer svTreeView = VisualFinder.FindFirstVisualDescendant<ScrollViewer>(outlineTreeView);
					if (svTreeView != null)
						offset = svTreeView.HorizontalOffset;
					item.BringIntoView();
					if (svTreeView != null)
						svTreeView.ScrollToHorizontalOffset(offset);
				}

				this._doSuppressRequestBringIntoView = false;
			}
			else
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// On mouse up, retargets the ribbon buttons and moves the view model to the flow-document
		/// block with the selected item's id.
		/// </summary>
		private void outlineTreeView_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (outlineTreeView.SelectedItem is OutlineItem outlineItem)
			{
				SetupRibbonButton(outlineItem);
				var block = Facility.FindBlock(flowDocReader, outlineItem.ID);

				App.ViewModel.GoToAndUpdate(block);
			}
		}


		/// <summary>
		/// Delete on a user-modification item tries the mark, text, image and reference types in
		/// that order. The chain stops at the first type that matches, so at most one item is
		/// removed.
		/// </summary>
		private void outlineTreeView_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			OutlineItem selectedNode = outlineTreeView.SelectedItem as OutlineItem;
			if (selectedNode == null)
				return;

			if (e.Key == Key.Delete && IdHelpers.IsUserModificationId(selectedNode.ID))
			{
				bool userInsertedDetected = false;

				if (!userInsertedDetected)
					userInsertedDetected = this.RemoveSelectedUserItem<InsertInfoMark>();

				if (!userInsertedDetected)
					userInsertedDetected = this.RemoveSelectedUserItem<InsertInfoText>();

				if (!userInsertedDetected)
					userInsertedDetected = this.RemoveSelectedUserItem<InsertInfoImage>();

				if (!userInsertedDetected)
					userInsertedDetected = this.RemoveSelectedUserItem<InsertInfoRef>();
			}
		}

		/// <summary>
		/// With no selection, both highlights are faded: the flow-document one here and the
		/// fixed-page one through the builder. With a selection, the block is highlighted and the
		/// preview is synchronised without forcing, which moves it only while the mouse is over the
		/// tree. The tree container is then found and brought into view.
		/// </summary>
		private void outlineTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			OutlineItem selectedNode = this.outlineTreeView.SelectedItem as OutlineItem;
			if (selectedNode == null)
			{
				this.FadeHighlightedNode();
				Builder builder = App.DataModel.Document.FxBuilder;
				if (builder != null)
					builder.FadeSelectedContainer();
			}
			else
			{
				this.HighlightNode(selectedNode.ID);
				this.HighlightSelectionOnPreview(selectedNode, false);

				TreeViewItem vi = FindViewItem(this.outlineTreeView.ItemContainerGenerator, selectedNode);
				if (vi != null)
					vi.BringIntoView();
			}
		}

		// Highlight selected node in preview
		public void HighlightSelectionOnPreview(OutlineItem selectedNode, bool doForce)
		{
			// Fixed layouts look up the item's page, page index and rectangle and scroll there;
			// flow layouts go through the view model instead. An item whose page is not found
			// changes nothing.
			if (selectedNode == null)
				return;

			Builder fxBuilder = App.DataModel.Document.FxBuilder;
			if (fxBuilder != null)
			{
				(FixedPage fxPage, var contentPageIndex, Rect elementRect) = fxBuilder.FindFixedPage(selectedNode.ID);

				if (fxPage != null && contentPageIndex >= 0)
				{
					// Scrolling and the container highlight happen only while the mouse is over
					// the tree or when doForce is set, so selection changes from other sources
					// leave the preview where it is. ReloadState is cleared whenever the page is
					// found, in either case.
					if (this.outlineTreeView.IsMouseOver || doForce)
					{
						if (!elementRect.IsEmpty)
						{
							fxPage.BringIntoView(elementRect);

							// BringIntoView does not work perfectly with FixedDocumentViewer
							FixedDocumentViewer fixedDocViewer = App.ReportControl.fixedDocViewer;
							if (fixedDocViewer != null && fixedDocViewer.PageCount > 0
								 && fixedDocViewer.PageCount == fxBuilder.Pages.Count) // Tweak only if total page count is updated
							{
								// Computes the scroll offset directly. Pages sit in rows of
								// MaxPagesAcross, each row as tall as its tallest page times zoom,
								// and one page spacing is added per row above plus half a spacing.
								// For example, two pages across, zoom 150 and page index 5 give
								// row 2; with spacing 10 and earlier rows 800 and 600 high, the
								// offset is 2.5*10 + 800*1.5 + 600*1.5 = 2125, plus 1.5 times the
								// element's top.
								var maxPagesAcross = this.fixedDocViewer.MaxPagesAcross;
								var zoom = fixedDocViewer.Zoom / 100.0;

								// Integer division: index 5 with two pages across gives row 2.
								// Every row above the target row is full, so the inner loop
								// indexes only existing pages.
								var rowNo = contentPageIndex / maxPagesAcross;
								var vOffset = (0.5 + rowNo) * fixedDocViewer.VerticalPageSpacing;

								// Calculate vertical offset of rows above
								for (int i = 0; i < rowNo; i++)
								{
									int firstPageIndexInThisRow = i * maxPagesAcross;

									double maxHeight = fxBuilder.Pages[firstPageIndexInThisRow].FixedPage.Height;
									for (int j = 1; j < maxPagesAcross; ++j)
									{
										maxHeight = Math.Max(maxHeight, fxBuilder.Pages[firstPageIndexInThisRow + j].FixedPage.Height);
									}

									vOffset += maxHeight * zoom;
								}

								// Add vertical offset within page's row
								vOffset += (elementRect.Top * zoom);

								fixedDocViewer.VerticalOffset = vOffset;
							}

						}
						else
						{
							// An empty rectangle brings only the page itself into view, without
							// the offset calculation.
							fxPage.BringIntoView();
						}

						fxBuilder.HighlightSelectedContainer(selectedNode.ID, false, false);
					}

					App.ReloadState.Clear();
				}
			}
			else
			{
				// Flow layouts have no fixed pages, so the view model moves to the block with this
				// id.
				var block = Facility.FindBlock(this.flowDocReader, selectedNode.ID);
				App.ViewModel.GoToAndUpdate(block);
			}
		}

		/// <summary>
		/// Finds an item's container anywhere in the tree. It checks this level first; then, for
		/// each generated child container, it checks that container's direct children and searches
		/// recursively below it. Items whose containers have not been generated give null.
		/// </summary>
		private static TreeViewItem FindViewItem(System.Windows.Controls.ItemContainerGenerator containerGenerator, OutlineItem item)
		{
			TreeViewItem vi = containerGenerator.ContainerFromItem(item) as TreeViewItem;
			if (vi != null)
				return vi;

			foreach (object i in containerGenerator.Items)
			{
				TreeViewItem vi2 = containerGenerator.ContainerFromItem(i) as TreeViewItem;
				if (vi2 != null)
				{
					vi = vi2.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

					if (vi != null)
						return vi;

					vi = FindViewItem(vi2.ItemContainerGenerator, item);
					if (vi != null)
						return vi;
				}
			}
			return null;
		}

		private OutlineItem FindOutlineItemById(string xamlIdName)
		{
			return (this.outlineTreeView.DataContext as OutlineTree).FindOutlineItemByID(xamlIdName);
		}

		/// <summary>
		/// Selects the item with this id; an unknown id is ignored.
		/// </summary>
		private void SelectOutlineItem(string xamlIdName)
		{
			OutlineItem nodeToSelect = this.FindOutlineItemById(xamlIdName);
			if (nodeToSelect != null)
				nodeToSelect.IsSelected = true;
		}

		/// <summary>
		/// For fixed layouts, the selection is passed to ReassamblePostActionFx as a callback
		/// instead of being made immediately.
		/// </summary>
		private void SelectOutlineItemAfterRebuild(string xamlIdName)
		{
			if (App.DataModel.Configuration.IsFixed)
			{
				App.LayoutsModule.ReassamblePostActionFx(() => this.SelectOutlineItem(xamlIdName));
			}
			else
			{
				this.SelectOutlineItem(xamlIdName);
			}
		}

		/// <summary>
		/// Maps the id to its flow-document block and highlights that block; a missing block gives
		/// null, which the overload ignores.
		/// </summary>
		private void HighlightNode(string xamlIdName)
		{
			Block flowDocBlock = Facility.FindBlock(this.flowDocReader, xamlIdName);
			this.HighlightNode(flowDocBlock);
		}

		/// <summary>
		/// Paints the element unless it is null, highlighting is disabled, or it is already
		/// highlighted. The previous element is faded first, so at most one element carries the
		/// brush.
		/// </summary>
		public void HighlightNode(DependencyObject selectedNode)
		{
			if (selectedNode != null && this.EnableHighlight && selectedNode != this.HighlightedNode)
			{
				this.FadeHighlightedNode();
				Highlighter.HighlightNode(selectedNode, this.HighlightBrush);
				this.HighlightedNode = selectedNode;
			}
		}

		/// <summary>
		/// Fading uses the current brush, so a brush must be replaced only after fading, as
		/// ChangeHighlightColor does.
		/// </summary>
		public void FadeHighlightedNode()
		{
			if (this.HighlightedNode != null)
			{
				Highlighter.FadeNode(this.HighlightedNode, this.HighlightBrush);
				this.HighlightedNode = null;
			}
		}

		/// <summary>
		/// Acts only when the color really changes. The highlighted element is remembered, faded
		/// with the old brush and repainted with the new one, so each fade uses the brush that
		/// painted the element. For fixed layouts, the selected item's container is highlighted
		/// again as well.
		/// </summary>
		public void ChangeHighlightColor(ColorHtml selectedColorHtml)
		{
			System.Windows.Media.Color selectedColor = SolreVex.Report.Utils.Color.TranslateColorFromHtml(selectedColorHtml);

			if (selectedColor != this.highlightBrush.Color)
			{
				DependencyObject depObj = this.HighlightedNode;

				this.FadeHighlightedNode();

				System.Windows.Media.SolidColorBrush curBrush = new System.Windows.Media.SolidColorBrush(selectedColor);
				this.HighlightBrush = curBrush;

				if (this.EnableHighlight && depObj != null)
				{
					Highlighter.HighlightNode(depObj, curBrush);
					this.HighlightedNode = depObj;
				}

				if (this.EnableHighlight && App.DataModel.Document.FxBuilder != null)
				{
					OutlineItem outlineItem = this.outlineTreeView.SelectedItem as OutlineItem;
					if (outlineItem != null)
						App.DataModel.Document.FxBuilder.HighlightSelectedContainer(outlineItem.ID, false, false);
				}
			}
		}

		/// <summary>
		/// Marks right-button releases on the ribbon handled so they go no further.
		/// </summary>
		private void ribbon_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// SetInitialZoom reads the viewing mode that is still active before the switch.
		/// </summary>
		public void SwitchViewingMode(FlowDocumentReaderViewingMode viewMode)
		{
			this.SetInitialZoom();
			this.flowDocReader.SwitchViewingMode(viewMode);
		}

		/// <summary>
		/// Fits the zoom to the reader width, allowing 50 units of margin per page. For example,
		/// with width 900 and page width 850, one page gives 900/900*100 = 100, two pages give
		/// 900/1800*100 = 50, and scroll mode gives 900/900*50 = 50.
		/// </summary>
		private void SetInitialZoom()
		{
			if (this.flowDocReader.ViewingMode.Equals(FlowDocumentReaderViewingMode.TwoPage))
			{
				flowDocReader.Zoom = flowDocReader.ActualWidth / ((flowDocReader.Document.PageWidth + 50) * 2) * 100;
			}
			else if (this.flowDocReader.ViewingMode.Equals(FlowDocumentReaderViewingMode.Page))
			{
				flowDocReader.Zoom = flowDocReader.ActualWidth / (flowDocReader.Document.PageWidth + 50) * 100;
			}
			else if (this.flowDocReader.ViewingMode.Equals(FlowDocumentReaderViewingMode.Scroll))
			{
				flowDocReader.Zoom = flowDocReader.ActualWidth / (flowDocReader.Document.PageWidth + 50) * (100.0 / 2);
			}
		}

		private void PART_ContentHost_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Suppress unexpected trigger
			if (this.flowDocReader.Document.PageWidth.Equals(double.NaN))
				return;

			// The zoom is fitted only once, on the first size change where the page height is also
			// known. Until then the flag stays false, and later size changes try again.
			if (!this.isZoomInitialised)
			{
				if (!this.flowDocReader.Document.PageHeight.Equals(double.NaN))
				{
					this.TweakScrollViewer();
					this.isZoomInitialised = true;
				}
			}
		}

		/// <summary>
		/// In the fixed viewer, the find bar host is shown directly. In the flow reader, the
		/// template's find-bar part is brought into view instead.
		/// </summary>
		private void FindButton_Checked(object sender, RoutedEventArgs e)
		{
			if (this.fixedDocViewer.Visibility == Visibility.Visible)
			{
				var findToolBarHost = this.fixedDocViewer.FindToolBarHost;
				if (findToolBarHost != null)
					findToolBarHost.Visibility = Visibility.Visible;
			}
			else
			{
				Border border = this.flowDocReader.Template.FindName("PART_FindToolBarHost", this.flowDocReader) as Border;
				if (border != null)
					LogicalTreeHelper.BringIntoView(border);
			}
		}

		/// <summary>
		/// Unchecking hides the fixed viewer's find bar and clears its search; the flow reader is
		/// not changed.
		/// </summary>
		private void FindButton_Unchecked(object sender, RoutedEventArgs e)
		{
			if (this.fixedDocViewer.Visibility == Visibility.Visible)
			{
				var findToolBarHost = this.fixedDocViewer.FindToolBarHost;
				if (findToolBarHost != null)
					findToolBarHost.Visibility = Visibility.Collapsed;

				this.fixedDocViewer.ClearFind();
			}
		}

		/// <summary>
		/// Turns the page-number label into an edit box on hover. The label at position 0 of its
		/// panel is hidden, and a TextBox with the same text is inserted before it, wired for
		/// validation, Enter navigation, Escape and mouse leave. The type test on the first child
		/// prevents a second box from being added while one is shown.
		/// </summary>
		private void pageNumberTextBlock_MouseEnter(object sender, MouseEventArgs e)
		{
			StackPanel sPlPageNumber = ((sender as TextBlock).Parent as StackPanel);
			if (sPlPageNumber.Children[0] is TextBlock)
			{
				(sPlPageNumber.Children[0] as TextBlock).Visibility = Visibility.Hidden;
				TextBox tb = new TextBox();
				tb.Text = (sender as TextBlock).Text;
				tb.BorderBrush = System.Windows.Media.Brushes.AliceBlue;
				tb.SelectAll();
				tb.MouseLeave += new System.Windows.Input.MouseEventHandler(tb_MouseLeave);
				tb.TextChanged += new TextChangedEventHandler(tb_TextChanged);
				tb.PreviewKeyDown += new KeyEventHandler(tb_PreviewKeyDown);
				tb.KeyUp += new KeyEventHandler(tb_KeyUp);

				tb.ToolTip = new ToolTip();
				(tb.ToolTip as ToolTip).Content = (string)System.Windows.Application.Current.TryFindResource("MFFlowDocGoToPageToolTip");

				((sender as TextBlock).Parent as StackPanel).Children.Insert(0, tb);
			}
		}

		private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Once the trimmed text is longer than five characters, every key is marked handled.
			// SetBeforeString runs for every key either way.
			if ((sender as TextBox).Text.Trim().Length > 5)
				e.Handled = true;
			PageMaster.PageMasterEditor.SetBeforeString(sender as TextBox);
		}

		private void tb_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Validates against the limit 99999 and a pattern that allows an optional plus sign
			// followed by a number with no leading zero; for example, 12 and +3 match, but 0 and
			// 012 do not.
			PageMaster.PageMasterEditor.ValidateNumberRegion(sender as TextBox, e, 99999, "^\\+?[1-9][0-9]*$");
		}

		/// <summary>
		/// Escape restores the label through tb_MouseLeave. Backspace and Delete releases are
		/// marked handled. Enter goes to the typed page, and text that is not an integer is
		/// ignored.
		/// </summary>
		private void tb_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				tb_MouseLeave(sender, null);
				e.Handled = true;
			}
			else if (e.Key == Key.Back || e.Key == Key.Delete)
			{
				e.Handled = true;
			}
			else if (e.Key == Key.Return)
			{
				TextBox tb = sender as TextBox;
				int pageNr = 0;
				if (int.TryParse(tb.Text, out pageNr))
					this.GoToPage(pageNr);
			}
		}

		private void tb_MouseLeave(object sender, MouseEventArgs e)
		{
			// Removes the box from position 0 and shows the label, which has moved back to that
			// position. It acts only while the box is still the first child, so a second call does
			// nothing.
			StackPanel sPlPageNumber = ((sender as TextBox).Parent as StackPanel);
			if (sPlPageNumber.Children[0] is TextBox)
			{
				sPlPageNumber.Children.RemoveAt(0);
				(sPlPageNumber.Children[0] as TextBlock).Visibility = Visibility.Visible;
			}
		}

		public void GoToPage(int pageNumber)
		{
			// Goto page in FixedDocumentViewer
			if (this.fixedDocViewer.Visibility == Visibility.Visible && this.fixedDocViewer.CanGoToPage(pageNumber))
			{
				this.fixedDocViewer.GoToPage(pageNumber);
				return;
			}

			// Goto page in FlowDocumentReader

			var docPaginatior = this.flowDocReader.Template.FindName("PART_ContentHost", this.flowDocReader) as Decorator;
			if (flowDocReader.CanGoToPage(pageNumber))
				NavigationCommands.GoToPage.Execute((int)pageNumber, docPaginatior.Child);
		}

		private void flowDocReader_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void dpView_PageDisconnected(object sender, EventArgs e)
		{
			System.Console.WriteLine("Page Disconnected");
		}

		private void dpView_PageConnected(object sender, EventArgs e)
		{
			// Fades each newly connected page view in from half to full opacity over one second.
			System.Windows.Controls.Primitives.DocumentPageView dpView = sender as System.Windows.Controls.Primitives.DocumentPageView;

			DoubleAnimation da1 = new DoubleAnimation();
			da1.From = 0.5;
			da1.To = 1.0;
			da1.Duration = new Duration(TimeSpan.FromSeconds(1));
			dpView.BeginAnimation(System.Windows.Controls.Primitives.DocumentPageView.OpacityProperty, da1);

			System.Console.WriteLine("Page Connected");
		}

		private void RibbonApplicationMenu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Refreshes the recent-documents list every time the application menu is pressed.
			App.LayoutsModule.UpdateRecentsList();
		}

		public void ribbonBtnPrintToPdf_DropDownOpened(object sender, EventArgs e)
		{
			// Rebuilds the PDF printer gallery on every opening. The selection is cleared and then
			// set to the printer used last.
			GalleryData<string> curPdfPrinterData = App.OutputModule.PrintToPdfGallery as GalleryData<string>;
			curPdfPrinterData.CategoryDataCollection.Clear();
			OutputModule.PopulatePrinterGallery(curPdfPrinterData.CategoryDataCollection);
			curPdfPrinterData.SelectedItem = null;
			OutputModule.SelectPrinterInGallery(curPdfPrinterData, PdfPrinting.UsedPrinter);
		}

		public void ribbonBtnPrintToXps_DropDownOpened(object sender, EventArgs e)
		{
			// The quiet XPS item is enabled only when quiet printing is possible. Its label then
			// names the file that would be overwritten; otherwise it shows the empty-state text.
			MenuItemData curQuietXpsData = App.OutputModule.PrintToXpsQuiet as MenuItemData;
			curQuietXpsData.IsEnabled = XpsWriting.CanExecuteQuietPrinting();
			curQuietXpsData.Label = XpsWriting.CanExecuteQuietPrinting() ?
				 (string)System.Windows.Application.Current.TryFindResource("MFPGXpsQuietOverwrite") + " \"" + XpsWriting.OutputXpsFilePath + "\"" :
				 (string)System.Windows.Application.Current.TryFindResource("MFPGXpsQuietEmpty");
		}

		public void ribbonBtnPrintToDocx_DropDownOpened(object sender, EventArgs e)
		{
			// Uses the same enable-and-label logic for quiet DOCX export, naming the DOCX output
			// path.
			MenuItemData curQuietXpsData = App.OutputModule.ExportToDocxQuiet as MenuItemData;
			curQuietXpsData.IsEnabled = DocxWriting.CanExecuteQuietExportToDocx();
			curQuietXpsData.Label = DocxWriting.CanExecuteQuietExportToDocx() ?
				 (string)System.Windows.Application.Current.TryFindResource("MFPGDocxQuietOverwrite") + " \"" + DocxWriting.OutputDocxFilePath + "\"" :
				 (string)System.Windows.Application.Current.TryFindResource("MFPGDocxQuietEmpty");
		}

		public void ribbonBtnPrintToRtf_DropDownOpened(object sender, EventArgs e)
		{
			// Uses the same enable-and-label logic for quiet RTF export, naming the RTF output
			// path.
			MenuItemData curQuietXpsData = App.OutputModule.ExportToRtfQuiet as MenuItemData;
			curQuietXpsData.IsEnabled = RtfWriting.CanExecuteQuietExportToRtf();
			curQuietXpsData.Label = RtfWriting.CanExecuteQuietExportToRtf() ?
				 (string)System.Windows.Application.Current.TryFindResource("MFPGRtfQuietOverwrite") + " \"" + RtfWriting.OutputRtfFilePath + "\"" :
				 (string)System.Windows.Application.Current.TryFindResource("MFPGRtfQuietEmpty");
		}

		private void ribbonBtnSelectLanguage_DropDownOpened(object sender, EventArgs e)
		{
			// Replaces the language gallery's categories with one freshly built culture category
			// on every opening.
			GalleryData<StringResource> curSelectLanguageData = App.LanguageModule.SelectCultureGallery as GalleryData<StringResource>;
			curSelectLanguageData.CategoryDataCollection.Clear();
			curSelectLanguageData.CategoryDataCollection.Add(LanguageModule.PopulatedCultureGallery());
		}

		private void ViewButton_Click(object sender, RoutedEventArgs e)
		{
			// The view button always fits the zoom again for the current viewing mode.
			TweakScrollViewer();
		}

		/// <summary>
		/// Fits the zoom to the space inside the reader: the height minus the template grid's
		/// second row and the decorator's vertical margins, and the width minus its horizontal
		/// margins. Page mode fits the page height; two-page mode uses the smaller of the height
		/// fit and a width fit for two pages with 10 units between them. Both are then reduced to
		/// 96%. For example, an available height of 1000 and a page height of 1100 give 90.9, then
		/// 87.3. The viewing mode is saved in the registry afterwards.
		/// </summary>
		private void TweakScrollViewer()
		{
			// Suppress unexpected trigger
			if (this.flowDocReader.Document.PageWidth.Equals(double.NaN) || this.flowDocReader.Document.PageHeight.Equals(double.NaN))
				return;

			Grid g = VisualFinder.FindFirstVisualDescendant<Grid>(this.flowDocReader);
			ScrollViewer sViewer = FindScrollViewer(g);
			Decorator dorator = VisualFinder.FindFirstVisualDescendant<Decorator>(sViewer);

			double marginViewerVertical = dorator.Margin.Top + dorator.Margin.Bottom;
			// The template's first grid must have at least two rows, because row 1 is subtracted
			// as space that is not page area.
			double height2 = g.RowDefinitions[1].ActualHeight;
			double marginViewerHorizontal = dorator.Margin.Left + dorator.Margin.Right;
			double availableHeight = this.flowDocReader.ActualHeight - height2 - marginViewerVertical;
			double availableWidth = this.flowDocReader.ActualWidth - marginViewerHorizontal;
			double pageHeight = this.flowDocReader.Document.PageHeight;
			double pageWidth = this.flowDocReader.Document.PageWidth;
			double marginBetweenTwoPages = 10.0;
			double zoom = this.flowDocReader.Zoom;

			switch (this.flowDocReader.ViewingMode)
			{
				case FlowDocumentReaderViewingMode.Page:
					sViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
					zoom = 100 * availableHeight / pageHeight;
					zoom = zoom * 0.96; // for insuring that vertical scrollbar don't not appear
					break;
				case FlowDocumentReaderViewingMode.TwoPage:
					sViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
					zoom = 100 * Math.Min(availableHeight / pageHeight, availableWidth / (2 * pageWidth + marginBetweenTwoPages));
					zoom = zoom * 0.96; // for insuring that vertical scrollbar don't not appear
					break;
				case FlowDocumentReaderViewingMode.Scroll:
					sViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
					// Scroll mode uses a fixed 125 zoom with the vertical scrollbar disabled,
					// whatever the window size.
					zoom = 125;
					break;
			}
			this.flowDocReader.Zoom = zoom;

			Registry.PreviewViewingMode = this.flowDocReader.ViewingMode;
		}

		/// <summary>
		/// Without a grid argument, the first Grid below the reader is used. The first ScrollViewer
		/// beneath that grid is returned.
		/// </summary>
		public ScrollViewer FindScrollViewer(Grid grid = null)
		{
			if (grid == null)
				grid = VisualFinder.FindFirstVisualDescendant<Grid>(this.flowDocReader);

			return VisualFinder.FindFirstVisualDescendant<ScrollViewer>(grid);
		}
	}
}
