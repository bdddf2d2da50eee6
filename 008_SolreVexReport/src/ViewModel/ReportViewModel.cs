/*
 * Backs the report window's ribbon and document commands. Ribbon control descriptions are built
 * lazily and cached in a dictionary keyed by name under one lock. Command objects hide or restore
 * report content, show or hide long tables, and filter, sort or group tables. Hiding swaps tagged
 * blocks in the flow document for generated placeholders and parks the displaced blocks in the
 * document's hidden-content map under their names; restoring takes them back from that map or
 * regenerates them from the layout. In a fixed configuration with a builder present, these
 * operations record user modifications and rebuild that builder instead. Undo and redo go through
 * the report control's history manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SolreVex.Report.Ui;
using System.Xml.Linq;
using System.Windows.Xps.Packaging;
using SolreVex.Report.Utils;
using System.Windows.Markup;
using SolreVex.Report.UserModifications;
using System.Xml.XPath;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using SolreVex.Report.LayoutElements;
using SolreVex.Utensils;
using Section = System.Windows.Documents.Section;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// The ribbon data, the control cache and the commands are exposed here, while document edits
    /// go through the App-level report control and data model, so this class shares state with them
    /// rather than owning it.
    /// </summary>
    public class ReportViewModel
    {
        #region RibbonControlCount

        // Tabs
        internal const int TabCount = 4;

        // Contexual groups
        internal const int ContextualTabGroupCount = 2;

        // Groups
        internal const int GroupCount = 3;

        // Controls
        // Note - DO NOT TRUST REPORTED MEMBERS.  Some controls are in repeat controls.
        internal const int ControlCount = 5;
        internal const int ButtonCount = 1;
        internal const int ToggleButtonCount = 1;
        internal const int RadioButtonCount = 1;
        internal const int CheckBoxCount = 1;
        internal const int TextBoxCount = 1;
        internal const int MenuButtonCount = 1;
        internal const int MenuItemCount = 2;
        internal const int SplitButtonCount = 1;
        internal const int SplitMenuItemCount = 2;
        internal const int GalleryCount = 1;
        internal const int GalleryCategoryCount = 3;
        internal const int GalleryItemCount = 10;
        internal const int MenuItemNestingCount = 2;
        internal const int ComboBoxCount = 1;

        #endregion // RibbonControlCount

        /// <summary>
        /// Created on first read of RibbonData, so every caller sees the same instance.
        /// </summary>
        private RibbonData _ribbonData;

        public RibbonData RibbonData
        {
            get
            {
                if (_ribbonData == null)
                {
                    _ribbonData = new RibbonData();
                }
                return _ribbonData;
            }
        }

        /// <summary>
        /// Built once on first access. Because DefaultCanExecute returns false, controls bound to
        /// it show as disabled.
        /// </summary>
        private ICommand _defaultCommand;

        public ICommand DefaultCommand
        {
            get
            {
                if (_defaultCommand == null)
                {
                    _defaultCommand = new Utils.DelegateCommand(DefaultExecuted, DefaultCanExecute);
                }
                return _defaultCommand;
            }
        }

        /// <summary>
        /// One lock guards every check-then-add on DataCollection, so two threads asking for the
        /// same key cannot both build and store an entry.
        /// </summary>
        private object _lockObject = new object();

        public object LockObject
        {
            get { return _lockObject; }
        }

        /// <summary>
        /// Cache of ribbon control descriptions keyed by names such as "Exit", "Undo" and "Redo".
        /// An entry, once added, is returned unchanged by later lookups.
        /// </summary>
        private Dictionary<string, ControlData> _dataCollection = new Dictionary<string, ControlData>();

        public Dictionary<string, ControlData> DataCollection
        {
            get { return _dataCollection; }
        }

        /// <summary>
        /// The item stored under key; the first call stores what create makes, every later call
        /// returns that instance.
        /// </summary>
        public ControlData GetControlData(string key, Func<ControlData> create)
        {
            // The ContainsKey test and the store sit inside one lock, so create runs at most once
            // per key. If create throws, nothing is stored and the next call tries again.
            lock (LockObject)
            {
                if (!DataCollection.ContainsKey(key))
                {
                    DataCollection[key] = create();
                }
                return DataCollection[key];
            }
        }

        /// <summary>
        /// Fixed answers and a no-op that can be passed to commands needing a constant can-execute
        /// result or an empty action.
        /// </summary>
        public bool CommandAlwaysCanExecute()
        {
            return true;
        }

        public bool CommandNeverCanExecute()
        {

            return false;
        }

        public void NoActionExecuted()
        {
        }

        /// <summary>
        /// Shows the localized string found under the resource key "MFTestMessage". If
        /// TryFindResource finds nothing or a non-string, the as-cast passes null.
        /// </summary>
        public void DefaultExecuted()
        {
            Ui.MessageBox.Show(Application.Current.TryFindResource("MFTestMessage") as string);
        }

        public bool DefaultCanExecute()
        {
           return  false;
        }

        /// <summary>
        /// Reads and writes the ribbon button's IsEnabled directly rather than a bound property, so
        /// no change notification is raised and App.ReportControl must exist before use.
        /// </summary>
        public bool IsUndoEnabled
        {
            get
            {
                return App.ReportControl.ribbonBtnUndo.IsEnabled;
            }

            set
            {
                App.ReportControl.ribbonBtnUndo.IsEnabled = value;
            }
        }

        public bool IsRedoEnabled
        {
            get
            {
                return App.ReportControl.ribbonBtnRedo.IsEnabled;
            }

            set
            {
                App.ReportControl.ribbonBtnRedo.IsEnabled = value;
            }
        }

        /// <summary>
        /// Builds the Exit button description on first access and caches it under "Exit". Labels,
        /// tooltips and key tips are resource keys, marked by the IsKey flags.
        /// </summary>
        public ControlData ExitReport
        {
            get
            {
                lock (App.ViewModel.LockObject)
                {
                    string key1 = "Exit";
                    if (!App.ViewModel.DataCollection.ContainsKey(key1))
                    {
                        ButtonData data = new ButtonData
                        {
                            LabelIsKey = true,
                            Label = "MFAMExit",
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/Close_16x16.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFAMExitTooltip",
                            Command = new Utils.DelegateCommand(() =>
                            {
                                // Shutdown happens only when ConfirmSaving returns true. Otherwise
                                // the application keeps running, for example when the user cancels
                                // the save prompt.
                                if (App.DataModel.Document.ConfirmSaving())
                                {
                                    Application.Current.Shutdown();
                                }
                            }),
                            KeyTipIsKey = true,
                            KeyTip = "MFAMExitKeyTip",
                            ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.Q)
                        };
                        App.ViewModel.DataCollection[key1] = data;
                    }

                    return App.ViewModel.DataCollection[key1];
                }
            }
        }

        /// <summary>
        /// Cached under "Undo" as a split button with the Ctrl+Z shortcut. Its main command runs
        /// UndoExecuted while DocumentIsReady holds.
        /// </summary>
        public ControlData Undo
        {
            get
            {
                lock (LockObject)
                {
                    string key1 = "Undo";
                    if (!DataCollection.ContainsKey(key1))
                    {
                        SplitButtonData data = new SplitButtonData
                        {
                            LabelIsKey = true,
                            Label = "MFQATUndo",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/EditUndo_16x16.png"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/EditUndo_16x16.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFQATUndoTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFQATUndoDescription",
                            Command = new Utils.DelegateCommand(UndoExecuted, UndoCanExecute),                            
                            ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.Z)
                        };

                        // The drop-down half keeps the title key but gets empty description and
                        // footer, and its command has an empty action, so opening the list does
                        // nothing by itself.
                        data.DropDownButtonData.ToolTipTitleIsKey = true;
                        data.DropDownButtonData.ToolTipTitle = "MFQATUndoTooltip";
                        data.DropDownButtonData.ToolTipDescription = "";
                        data.DropDownButtonData.ToolTipFooterDescription = "";
                        data.DropDownButtonData.Command = new Utils.DelegateCommand(() => {
                         });

                        DataCollection[key1] = data;
                    }

                    return DataCollection[key1];
                }
            }
        }

        /// <summary>
        /// Same lazy, locked caching as Undo, but a plain button under "Redo" bound to Ctrl+Y.
        /// </summary>
        internal ControlData Redo
        {
            get
            {
                lock (LockObject)
                {
                    string key1 = "Redo";
                    if (!DataCollection.ContainsKey(key1))
                    {
                        ButtonData data = new ButtonData
                        {
                            LabelIsKey = true,
                            Label = "MFQATRedo",
                            LargeImage = AssemblyUri.CreateRelativeUri("Images/EditRedo_16x16.png"),
                            SmallImage = AssemblyUri.CreateRelativeUri("Images/EditRedo_16x16.png"),
                            ToolTipTitleIsKey = true,
                            ToolTipTitle = "MFQATRedoTooltip",
                            ToolTipDescriptionIsKey = true,
                            ToolTipDescription = "MFQATRedoDescription",
                            Command = new Utils.DelegateCommand(RedoExecuted, RedoCanExecute),                            
                            ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.Y)
                        };

                        DataCollection[key1] = data;
                    }

                    return DataCollection[key1];
                }
            }
        }


        /// <summary>
        /// After one undo step, Undo is disabled only once the undo list is empty, and Redo is
        /// always enabled because the step just undone can now be redone.
        /// </summary>
        public void UndoExecuted()
        {
            App.ReportControl.MainWindowCommandHistoryManager.Undo(); 
            if (App.ReportControl.MainWindowCommandHistoryManager.UndoList.Count == 0)
            {
                IsUndoEnabled = false;
            }
            IsRedoEnabled = true;
        }

        public bool UndoCanExecute()
        {
            return DocumentIsReady();
        }

        /// <summary>
        /// Mirror of UndoExecuted: Redo turns off when the redo list empties, and Undo is
        /// re-enabled since the redone step can be undone again.
        /// </summary>
        public void RedoExecuted()
        {
            App.ReportControl.MainWindowCommandHistoryManager.Redo();
            if (App.ReportControl.MainWindowCommandHistoryManager.RedoList.Count == 0)
            {
                IsRedoEnabled = false;
            }

            IsUndoEnabled = true;
        }

        public bool RedoCanExecute()
        {
            return DocumentIsReady();
        }

        #region "Recent document"

        /// <summary>
        /// Bails out quietly unless the control's content is a Grid holding a Ribbon named
        /// "ribbon". It closes the application menu before opening the document whose path is in
        /// the clicked Border's Tag, and it expects the sender to be a Border.
        /// </summary>
        public void recentDocument_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid grid = App.ReportControl.Content as Grid;
            if (null == grid)
                return;
            Ribbon ribbon = grid.FindName("ribbon") as Ribbon;
            if (null == ribbon)
                return;
            ribbon.ApplicationMenu.IsDropDownOpen = false;
            Border border = sender as Border;
            App.LayoutsModule.OpenDoc(border.Tag as string);
        }

        #endregion "Recent document"

        #region CRUD

        public ICommand RestoreCommand
        {
            get { return _restoreCommand; }
        }

        /// <summary>
        /// One shared instance serves every binding to RestoreCommand.
        /// </summary>
        private readonly ICommand _restoreCommand = new RestoreContentCommand();
        /// <summary>
        /// Restores hidden content for the ids passed as a string array in the command parameter.
        /// </summary>
        class RestoreContentCommand : ICommand
        {
            #region ICommand Members

            /// <summary>
            /// Always true. Because availability never changes, the CanExecuteChanged accessors
            /// below discard their handlers and no re-query is ever raised.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }

            event EventHandler ICommand.CanExecuteChanged
            {
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                using (new WaitCursor())
                {
                    string[] selectedXamlIdNames = parameter as string[];

                    // In a fixed document with a builder, the selected ids are not used: the
                    // outline tree's check states are stored as user modifications and the whole
                    // builder is rebuilt. The early return skips the per-id restore, which applies
                    // only to the flow document.
                    if (App.DataModel.Configuration.IsFixed
                        && null != App.DataModel.Document.FxBuilder)
                    {
                        App.DataModel.Document.IterateOutlineTreeAndStoreCheckingAsUserModification();

                        App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder, App.DataModel.Configuration.LayoutContainers, App.DataModel.Configuration.DataFileRootIterator);
                        App.DataModel.Document.IsDocumentModified = true;
                        return;
                    }

                    // The parameter must be a string array here, since the as-cast gives null for
                    // anything else and the loop would then fail.
                    foreach (string selectedXamlIdName in selectedXamlIdNames)
                    {
                        App.ViewModel.PerformRestoreContent(selectedXamlIdName);
                    }
                }
            }

            #endregion ICommand Members
        }

        /// <summary>
        /// Restores one selected block in two passes. Blocks tagged "Placeholder" are swapped back
        /// for the originals kept in the hidden-content map, which must hold an entry for each such
        /// id or the lookup throws. Blocks tagged "InLayout" are regenerated from the layout.
        /// </summary>
        private void PerformRestoreContent(string xamlIdName)
        {
            Block blockForSwap = Facility.FindBlock(App.ReportControl.flowDocReader.Document, xamlIdName);

            List<string> idsInBlock = DownwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "Placeholder");
            List<string> idsInLayout = DownwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "InLayout");
            foreach (string temp in idsInBlock)
            {
                Block newBlock = null;
                newBlock = App.DataModel.Document.UserHiddenDocContents[temp];
                App.DataModel.Document.UserHiddenDocContents.Remove(temp);
                Facility.ReplaceBlockInFlowDoc(newBlock, App.ReportControl.flowDocReader.Document, App.DataModel.Document.BlockFinder);
            }
            foreach (string temp in idsInLayout)
            {
                // The configuration search is expected to leave the found content where the
                // Facility regeneration call below picks it up. The user-modification holder is
                // tried first and the layout only if that search fails.
                if (!App.DataModel.Configuration.SearchContentInUserModificationHolder(temp))
                {
                    App.DataModel.Configuration.SearchContentInLayout(temp);
                }

                Block newBlock = null;
                if (Flags.UseBlockGeneration)
                {
                    newBlock = Facility.RegenerateBlockFromLayout();
                }
                else
                {
                    newBlock = Facility.RegenerateXamlNodeFromLayout();
                }

                // A null result from regeneration leaves that placeholder in the document
                // unchanged.
                if (newBlock != null)
                {
                    Facility.ReplaceBlockInFlowDoc(newBlock, App.ReportControl.flowDocReader.Document, App.DataModel.Document.BlockFinder);
                }
            }

            // Matter blocks are handled after content so that RestoreMatter sees the document with
            // content already swapped back.
            RestoreMatter(xamlIdName);

            App.DataModel.Document.IsDocumentModified = true;
        }

        /// <summary>
        /// Collects matter placeholders both below the selected block and beside it along its
        /// ancestors, so a matter placeholder hidden by HideMatter's sibling check is restored as
        /// well.
        /// </summary>
        private void RestoreMatter(string xamlIdName)
        {
            // The block is looked up again by name because the passes in PerformRestoreContent may
            // have replaced blocks in the tree.
            Block blockForSwap = Facility.FindBlock(App.ReportControl.flowDocReader.Document, xamlIdName);

            List<string> idsInDown = DownwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "MatterPlaceholder");
            List<string> idsInLayout = DownwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "MatterInLayout");
            idsInDown.AddRange(UpwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "MatterPlaceholder"));
            idsInLayout.AddRange(UpwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "MatterInLayout"));

            foreach (string temp in idsInDown)
            {
                Block story = App.DataModel.Document.UserHiddenDocContents[temp];

                App.DataModel.Document.UserHiddenDocContents.Remove(temp);
                Facility.ReplaceBlockInFlowDoc(story, App.ReportControl.flowDocReader.Document, App.DataModel.Document.BlockFinder);

            }

            foreach (string temp in idsInLayout)
            {
                // Matter ids in the layout are their source id plus the suffix "ma"; for "sec12ma"
                // the layout is searched for "sec12". Ids without the suffix are skipped.
                if (temp.EndsWith("ma"))
                {
                    string original = temp.Substring(0, temp.Length - "ma".Length);

                    if (App.DataModel.Configuration.SearchContentInLayout(original))
                    {
                        Block story = Facility.RegenerateMatterXamlNodeFromLayout();
                        Facility.ReplaceBlockInFlowDoc(story, App.ReportControl.flowDocReader.Document, App.DataModel.Document.BlockFinder);
                    }
                }
            }
        }

        /// <summary>
        /// Only DocumentIsReady decides this; the command class itself always reports true.
        /// </summary>
        private bool RestoreContentCanExecute()
        {
            return DocumentIsReady();
        }

        public ICommand HideCommand
        {
            get { return _hideCommand; }
        }

        /// <summary>
        /// One shared instance serves every binding to HideCommand.
        /// </summary>
        private readonly ICommand _hideCommand = new HideContentCommand();
        /// <summary>
        /// Hides content for the ids passed as a string array, following the same fixed-versus-flow
        /// split as the restore command.
        /// </summary>
        class HideContentCommand : ICommand
        {
            #region ICommand Members

            public bool CanExecute(object parameter)
            {
                return true;
            }

            event EventHandler ICommand.CanExecuteChanged
            {
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                using (new WaitCursor())
                {
                    string[] selectedXamlIdNames = parameter as string[];

                    // As in restore, the fixed document path records outline check states and
                    // rebuilds the builder rather than editing per id, and then returns.
                    if (App.DataModel.Configuration.IsFixed
                        && null != App.DataModel.Document.FxBuilder)
                    {
                        App.DataModel.Document.IterateOutlineTreeAndStoreCheckingAsUserModification();

                        App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder, App.DataModel.Configuration.LayoutContainers, App.DataModel.Configuration.DataFileRootIterator);
                        App.DataModel.Document.IsDocumentModified = true;
                        return;
                    }

                    foreach (string selectedXamlIdName in selectedXamlIdNames)
                    {
                        App.ViewModel.PerformHideContent(selectedXamlIdName);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Every block tagged "Content" below the selected one is replaced by a "Placeholder"
        /// section. Matter is then hidden, and the document is flagged modified.
        /// </summary>
        private void PerformHideContent(string selectedXamlIdName)
        {

            Block blockForSwap = Facility.FindBlock(App.ReportControl.flowDocReader.Document, selectedXamlIdName);

            List<string> contents = DownwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "Content");
            foreach (var xamlIdName in contents)
            {
                ReplaceContentWithPlaceholder(xamlIdName, "Placeholder");
            }

            HideMatter(selectedXamlIdName);

            App.DataModel.Document.IsDocumentModified = true;
        }

        /// <summary>
        /// ReplaceBlockInFlowDoc returns the block it displaced. That block is stored under its own
        /// name so restore can find it by the placeholder's id.
        /// </summary>
        void ReplaceContentWithPlaceholder(string contentXamlIdName, string placeholderTag)
        {
            Block newBlock = Facility.GeneratePlaceholderSection(contentXamlIdName, placeholderTag);

            Block story = Facility.ReplaceBlockInFlowDoc(newBlock, App.ReportControl.flowDocReader.Document, App.DataModel.Document.BlockFinder);
            // Removing any earlier entry first keeps Add from throwing when the same block name is
            // hidden a second time; the newest displaced block wins.
            if (App.DataModel.Document.UserHiddenDocContents.ContainsKey(story.Name))
            {
                App.DataModel.Document.UserHiddenDocContents.Remove(story.Name);
            }
            App.DataModel.Document.UserHiddenDocContents.Add(story.Name, story);
        }

        /// <summary>
        /// Matter below the selection is always hidden. Matter found beside the selection's
        /// ancestors is hidden only when no sibling still shows content, so a heading stays while
        /// anything under it remains visible.
        /// </summary>
        private void HideMatter(string selectedXamlIdName)
        {
            Block blockForSwap = Facility.FindBlock(App.ReportControl.flowDocReader.Document, selectedXamlIdName);

            List<string> idsInDown = DownwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "MatterContent");
            foreach (string temp in idsInDown)
            {
                ReplaceContentWithPlaceholder(temp, "MatterPlaceholder");
            }

            // The list is reused for the upward results, and clearing it keeps already-hidden
            // downward ids from being processed twice.
            idsInDown.Clear();
            idsInDown.AddRange(UpwardsCollectXamlIdNamesOfTaggedBlocks(blockForSwap, "MatterContent"));
            foreach (string temp in idsInDown)
            {
                Block block = Facility.FindBlock(App.ReportControl.flowDocReader.Document, temp);
                if (null != block)
                {
                    // Starts as true and flips to false on the first sibling that is tagged
                    // "Content" or is a hierarchy or matrix container with any "Content"
                    // descendant. Siblings with no tag or any other tag are ignored.
                    bool noSiblingContent = false;
                    if (null == block.SiblingBlocks)
                    {
                        noSiblingContent = true;
                    }
                    else
                    {
                        noSiblingContent = true;
                        foreach (Block sibBlock in block.SiblingBlocks)
                        {
                            if (null != sibBlock.Tag)
                            {
                                if (sibBlock.Tag.ToString() == "Content")
                                {
                                    noSiblingContent = false;
                                    break;
                                }
                                else if (sibBlock.Tag.ToString() == "HierarchyContainer")
                                {
                                    if (DownwardsCollectXamlIdNamesOfTaggedBlocks(sibBlock, "Content").Count > 0)
                                    {
                                        noSiblingContent = false;
                                        break;
                                    }
                                }
                                else if (sibBlock.Tag.ToString() == "MatrixContainer")
                                {
                                    if (DownwardsCollectXamlIdNamesOfTaggedBlocks(sibBlock, "Content").Count > 0)
                                    {
                                        noSiblingContent = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (noSiblingContent)
                    {
                        ReplaceContentWithPlaceholder(block.Name, "MatterPlaceholder");
                    }
                }
            }
        }

        /// <summary>
        /// Ids of all "Content", "Placeholder" and "InLayout" blocks under the given block, in that
        /// order. Long-table show and hide use it to reach every table in a subtree whatever its
        /// hidden state.
        /// </summary>
        private List<string> CollectDescendentIds(string selectedXamlIdName)
        {
            Block rootBlock = Facility.FindBlock(App.ReportControl.flowDocReader.Document, selectedXamlIdName);

            List<string> idsInContent = DownwardsCollectXamlIdNamesOfTaggedBlocks(rootBlock, "Content");
            List<string> idsInPlaceholder = DownwardsCollectXamlIdNamesOfTaggedBlocks(rootBlock, "Placeholder");
            List<string> idsInInLayout = DownwardsCollectXamlIdNamesOfTaggedBlocks(rootBlock, "InLayout");

            List<string> ids = new List<string>();
            ids.AddRange(idsInContent);
            ids.AddRange(idsInPlaceholder);
            ids.AddRange(idsInInLayout);

            return ids;
        }
        
        /// <summary>
        /// The delegate adds the Name of every Block it receives whose Tag text equals tag;
        /// non-block objects and untagged blocks are skipped. The result is an empty list when
        /// nothing matches.
        /// </summary>
        private List<string> DownwardsCollectXamlIdNamesOfTaggedBlocks(Block blockForSwap, string tag)
        {
            List<string> xamlIdNamesOfTaggedBlocks = new List<string>();

            Action<object> actDown = delegate (object obj)
            {
                Block block = obj as Block;
                if (null != block && null != block.Tag && block.Tag.ToString() == tag)
                {
                    xamlIdNamesOfTaggedBlocks.Add(block.Name);
                }
            };

            LogicalTree.ActDown(blockForSwap, actDown);
            return xamlIdNamesOfTaggedBlocks;
        }

        /// <summary>
        /// For each Block LogicalTree.ActUp passes it, other than the starting block, the delegate
        /// adds the names of direct Block children carrying the tag. Starting from a leaf, that
        /// gathers tagged siblings at each level and not deeper descendants.
        /// </summary>
        private List<string> UpwardsCollectXamlIdNamesOfTaggedBlocks(Block blockForSwap, string tag)
        {
            List<string> xamlIdNamesOfTaggedBlocks = new List<string>();

            Action<object> actUp = delegate (object obj)
            {
                Block block = obj as Block;
                if (null != block && block != blockForSwap)
                {
                    foreach (object son in LogicalTreeHelper.GetChildren(block))
                    {
                        Block sonBlock = son as Block;
                        if (null != sonBlock && null != sonBlock.Tag && sonBlock.Tag.ToString() == tag)
                        {
                            xamlIdNamesOfTaggedBlocks.Add(sonBlock.Name);
                        }
                    }
                }
            };

            LogicalTree.ActUp(blockForSwap, actUp);
            return xamlIdNamesOfTaggedBlocks;
        }

        private bool HideContentCanExecute()
        {
            return true;
        }

        #endregion CRUD

        #region Long Table

        public ICommand ShowLongTableCommand
        {
            get { return _showLongTableCommand; }
        }

        /// <summary>
        /// Shared instance. Its Execute expects a string array of ids and makes each subtree's long
        /// tables visible.
        /// </summary>
        private readonly ICommand _showLongTableCommand = new SetVisibleForLongTableCommand();
        class SetVisibleForLongTableCommand : ICommand
        {
            #region ICommand Members

            public bool CanExecute(object parameter)
            {
                return true;
            }

            event EventHandler ICommand.CanExecuteChanged
            {
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                using (new WaitCursor())
                {
                    string[] params1 = parameter as string[];
                    foreach (string id in params1)
                    {
                        App.ViewModel.ShowLongTable(id);
                    }
                }
            }

            #endregion
        }

        public ICommand HideLongTableCommand
        {
            get { return hideLongTableCommand; }
        }

        /// <summary>
        /// Shared instance. Its Execute expects a string array of ids and makes each subtree's long
        /// tables invisible.
        /// </summary>
        private readonly ICommand hideLongTableCommand = new SetInvisibleForLongTableCommand();
        class SetInvisibleForLongTableCommand : ICommand
        {
            #region ICommand Members

            public bool CanExecute(object parameter)
            {
                return true;
            }

            event EventHandler ICommand.CanExecuteChanged
            {
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                using (new WaitCursor())
                {
                    string[] params1 = parameter as string[];
                    foreach (string id in params1)
                    {
                        App.ViewModel.HideLongTable(id);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Only ids that already have a long-table printing entry are changed; other descendant ids
        /// are ignored, and no entries are created.
        /// </summary>
        private void ShowLongTable(string id)
        {
            List<string> ids = CollectDescendentIds(id);
            foreach (string item in ids)
            {
                if (App.DataModel.Document.LongTablePrintingInfos.ContainsKey(item))
                {
                    App.DataModel.Document.LongTablePrintingInfos[item].IsVisible = true;
                }
            }
        }

        private void HideLongTable(string id)
        {
            List<string> ids = CollectDescendentIds(id);
            foreach (string item in ids)
            {
                if (App.DataModel.Document.LongTablePrintingInfos.ContainsKey(item))
                {
                    App.DataModel.Document.LongTablePrintingInfos[item].IsVisible = false;
                }
            }
        }

        #endregion

        #region Insert

        /// <summary>
        /// Returns one more than the highest order among insertions at the same target and
        /// direction. With existing orders 1, 2 and 4 it returns 5, and with none it returns 1.
        /// </summary>
        public int GetVacantInsertOrder(string insertTargetId, EInsertDirection insertDirection)
        {
            int maxOrder = 0;
            foreach (var chInfo in App.DataModel.Document.UserInsertedInfos.Values)
            {
                if (chInfo.TargetItemId == insertTargetId && chInfo.InsertDirection == insertDirection)
                {
                    maxOrder = Math.Max(ExtractOrderOfUserInsertion(chInfo), maxOrder);
                }
            }
            return maxOrder + 1;
        }

        /// <summary>
        /// The order is the trailing fixed-width digit run of InsertedId. With a width of 3,
        /// "item007" yields 7. A non-numeric tail is logged and raised as an encoded exception, and
        /// an id shorter than the width makes Substring throw.
        /// </summary>
        private static int ExtractOrderOfUserInsertion(InsertInfoBase info)
        {
            int order = 0;

            int startIndex = info.InsertedId.Length - Constants.userModificationOrderPaddingWidth;
            string orderString = info.InsertedId.Substring(startIndex, Constants.userModificationOrderPaddingWidth);
            if (!Int32.TryParse(orderString, out order))
            {
                App.DebugInfo($"Error: Failed to calculate user insert number at {orderString}");
                throw new EncodedException(7022);
            }
            return order;
        }


        public ICommand OperateTableCommand
        {
            get { return _fsTableCommand; }
        }

        /// <summary>
        /// Applies a filter, sort or group-by request passed as UserOperatedTableInfo. It first
        /// retypes the selected outline item from which condition kinds were set before and after
        /// translation, then branches on fixed versus flow configuration.
        /// </summary>
        class OperateLayoutTableCommand : ICommand
        {
            #region ICommand Members

            public bool CanExecute(object parameter)
            {
                return true;
            }

            event EventHandler ICommand.CanExecuteChanged
            {
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                UserOperatedTableInfo infoFilterSortTable = parameter as UserOperatedTableInfo;

                // The before flags test only whether the condition lists exist, while the after
                // flags require the table's lists to be non-empty. An empty but present list
                // therefore counts as used before translation but not after.
                bool usedGroupByBeforeTranslate = infoFilterSortTable.Conditions.GroupBys != null;
                bool usedFilterBeforeTranslate = infoFilterSortTable.Conditions.Filters != null;
                bool usedSortBeforeTranslate = infoFilterSortTable.Conditions.Sorts != null;
                bool usedGroupByAfterTranslate = !Collections.IsNullOrEmpty<TableGroupBy>(infoFilterSortTable.Table.GroupBys);
                bool usedFilterAfterTranslate = !Collections.IsNullOrEmpty<TableFilter>(infoFilterSortTable.Table.Filters);
                bool usedSortAfterTranslate = !Collections.IsNullOrEmpty<TableSort>(infoFilterSortTable.Table.Sorts);

                (App.ReportControl.outlineTreeView.SelectedItem as OutlineItem).Type = TableHelpers.DeduceFilterAndSorterOutlineTableType(
                    usedGroupByBeforeTranslate, usedFilterBeforeTranslate, usedSortBeforeTranslate,
                    usedGroupByAfterTranslate, usedFilterAfterTranslate, usedSortAfterTranslate);

                if (App.DataModel.Configuration.IsFixed)
                {
                    App.ViewModel.PerformFilterSortTableInFxReport(infoFilterSortTable);
                }
                else
                {
                    App.ViewModel.PerformFilterSortTableInReport(infoFilterSortTable);
                }
            }

            #endregion
        }

        private readonly ICommand _fsTableCommand = new OperateLayoutTableCommand();

        /// <summary>
        /// Stores the conditions keyed by table id, overwriting all three lists of an existing
        /// modification so a later request fully replaces an earlier one. The builder is then
        /// always rebuilt.
        /// </summary>
        private void PerformFilterSortTableInFxReport(UserOperatedTableInfo infoFilterSortTable)
        {
            //
            // register user modification into ModificationHolder,
            // this is used for generating new FixedDocSeq while the user apply ok
            // with the TableFilterSortControl by pressing "OK" button.
            //
            if (App.DataModel.Configuration.ModificationHolder.ContainsKey(infoFilterSortTable.TableId))
            {
                var mod = App.DataModel.Configuration.ModificationHolder[infoFilterSortTable.TableId];
                mod.Sorts = infoFilterSortTable.Conditions.Sorts;
                mod.Filters = infoFilterSortTable.Conditions.Filters;
                mod.GroupBys = infoFilterSortTable.Conditions.GroupBys;
            }
            else
            {
                var mod = new UserModification()
                {
                    IDPath = infoFilterSortTable.TableId,
                    Sorts = infoFilterSortTable.Conditions.Sorts,
                    Filters = infoFilterSortTable.Conditions.Filters,
                    GroupBys = infoFilterSortTable.Conditions.GroupBys,                    
                };
                App.DataModel.Configuration.ModificationHolder.Add(mod.IDPath, mod);
            }

            // We force the layout re-layouting with any modification change, not just when new deduce one FxBuilder forms.
            App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder, App.DataModel.Configuration.LayoutContainers, App.DataModel.Configuration.DataFileRootIterator);

            App.DataModel.Document.IsDocumentModified = true;
        }

        /// <summary>
        /// Does nothing, and leaves the modified flag alone, when no data iterator is found for the
        /// table id. Otherwise the user conditions are copied onto the table before regeneration so
        /// its generation code sees them.
        /// </summary>
        private void PerformFilterSortTableInReport(UserOperatedTableInfo infoFilterSortTable)
        {
            XPathNodeIterator xnl = null;
            if (TableHelpers.GetTableDataIteratorByID(infoFilterSortTable.TableId, ref xnl))
            {
                infoFilterSortTable.Table.UserGroupBys = infoFilterSortTable.Conditions.GroupBys;
                infoFilterSortTable.Table.UserFilters = infoFilterSortTable.Conditions.Filters;
                infoFilterSortTable.Table.UserSorts = infoFilterSortTable.Conditions.Sorts;

                if (infoFilterSortTable.Table.TableType == TableType.Long)
                {
                    // For long tables the iterator is processed by the table's conditions, and a
                    // clone is taken before row extraction. XPathNodeIterator moves forward only,
                    // so summing from xnl after extraction would start from the end.
                    xnl = TableHelpers.OperateTableData(infoFilterSortTable.Table, xnl);
                    XPathNodeIterator xnlOriginal = (xnl != null) ? xnl.Clone() : null;

                    UpdateSumText(xnlOriginal, infoFilterSortTable.TableId, infoFilterSortTable.Table);

                    List<List<ProcessedTableCell>> resultLines = new List<List<ProcessedTableCell>>();
                    // Holds a null string and an empty list sized to the column count, passed to
                    // ExtractTableDataFromResultDataFile.
                    var splitedData = new Tuple<string, List<string>>(null, new List<string>(infoFilterSortTable.ColumnNames.Count));

                    if (null != xnl)
                    {
                        resultLines = TableHelpers.ExtractTableDataFromResultDataFile(infoFilterSortTable.ColumnNames, splitedData, xnl);
                    }

                    TableFormat.FormatType formatType = TableHelpers.GetLongTableFormatType(infoFilterSortTable.Table, infoFilterSortTable.ZebraPreview);
                    TableFormat.Controller tableFormatController = new TableFormat.Controller(resultLines, infoFilterSortTable.Table, formatType);

                    TableHelpers.AddLongTableIntoDocument(infoFilterSortTable.TableId, tableFormatController);
                }
                else if (infoFilterSortTable.Table.TableType == TableType.Short)
                {
                    // Short tables are regenerated as XAML and swapped into their section. Only
                    // the first Table block in the section is replaced, and nothing happens if the
                    // section is missing.
                    Section tableSection = Utils.Facility.FindBlock(App.ReportControl.flowDocReader, infoFilterSortTable.TableId) as Section;

                    if (null != tableSection)
                    {
                        System.Windows.Documents.Table tableXaml = null;
                        foreach (Block block in tableSection.Blocks)
                        {
                            if (null != (tableXaml = block as System.Windows.Documents.Table))
                            {
                                break;
                            }
                        }

                        // Highlight state is remembered so it can be reapplied to the same section
                        // after the swap.
                        bool highlight = App.ReportControl.HighlightedNode == tableSection;
                        // [ HACK, I421-524, I421-523 ]
                        // We have to temporarily clear the hilight from the node in case that we are 
                        // overlaying it with a new node to avoid InvalidOperationException.
                        if (highlight)
                            App.ReportControl.FadeHighlightedNode();

                        // A standalone Section in the WPF presentation namespace carries the page
                        // master styles, so the generated table resolves its style references when
                        // parsed on its own.
                        XNamespace presentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
                        XElement sectionNode = new XElement(presentationNamespace + "Section");
                        XElement resourcesNode = new XElement(presentationNamespace + "Section.Resources");
                        // Adding a node that already has a parent copies it in LINQ to XML, so the
                        // configuration's style resources stay untouched.
                        resourcesNode.Add(App.DataModel.Configuration.StyleResources.PageMasterStyles.FirstNode);
                        sectionNode.Add(resourcesNode);

                        // Data iterator over the table's XPath rows with no id name or container.
                        // After generation, UpdateSumText reads sums from its RtmlIter.
                        DataIterator dataIterator = new DataIterator()
                        {
                            RtmlIter = xnl,
                            XamlIdName = null,
                            Container = null
                        };
                        infoFilterSortTable.Table.GenerateXamlNodeInner(sectionNode, dataIterator);

                        // Serialized without formatting, so the markup given to XamlReader holds
                        // only the generated nodes and no added indentation.
                        Section generatedSection = (Section)XamlReader.Parse(sectionNode.ToString(SaveOptions.DisableFormatting));
                        System.Windows.Documents.Table newTable = generatedSection.Blocks.FirstBlock as System.Windows.Documents.Table;
                        // The new table must be detached from the parsed section first, because a
                        // block can have only one parent and inserting it elsewhere while still
                        // attached would fail.
                        generatedSection.Blocks.Remove(newTable);
                        generatedSection.Blocks.Clear();

                        // Inserting after the old table and then removing it keeps the table's
                        // position among the section's blocks, and the old tooltip is carried
                        // over.
                        tableSection.Blocks.InsertAfter(tableXaml, newTable);
                        newTable.ToolTip = tableXaml.ToolTip;
                        tableSection.Blocks.Remove(tableXaml);

                        UpdateSumText(dataIterator.RtmlIter, infoFilterSortTable.TableId, infoFilterSortTable.Table);

                        if (highlight)
                            App.ReportControl.HighlightNode(tableSection);
                    }
                }

                App.DataModel.Document.IsDocumentModified = true;
            }
        }

        /// <summary>
        /// Refreshes every sum text whose name contains the table id. Each one gets a fresh clone
        /// of the iterator, so every sum starts from the same row, and the text shows "0.0" when
        /// there is no data.
        /// </summary>
        private
        void UpdateSumText(
            XPathNodeIterator iterTableData, string tableId,
            LayoutElements.Table table)
        {
            foreach (string sumTextName in App.DataModel.Document.SumTextIDNames)
            {
                if (sumTextName.Contains(tableId))
                {
                    string attributeName = TableHelpers.ExtractAttributeNameOfSumTextId(sumTextName);
                    if (!string.IsNullOrEmpty(attributeName))
                    {
                        string value = "0.0";
                        if (null != iterTableData)
                        {
                            value = TableHelpers.GetSumResultTableColumn(iterTableData.Clone(), table, attributeName).ToString();
                        }

                        // The sum appears only when the named logical node is a Run; other node
                        // types and missing names are left unchanged.
                        object sumVisualNode = LogicalTreeHelper.FindLogicalNode(App.ReportControl.flowDocReader.Document, sumTextName);
                        Run runSum = sumVisualNode as Run;
                        if (null != runSum)
                        {
                            runSum.Text = value;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Brings the block into view. In the reader's Scroll mode that is all it does. In other
        /// modes it also scrolls the viewer to the top of the block's first character, and in
        /// TwoPage mode to its left edge as well.
        /// </summary>
        public void GoToAndUpdate(Block obj)
        {
            #region Traditional FlowDocReader Scroll Mode
            FrameworkContentElement selectedFlowBlock = obj;
            if (null != selectedFlowBlock)
            {
                selectedFlowBlock.BringIntoView();
                // The layout is updated before the character rectangle is measured, so the
                // rectangle reflects the position after BringIntoView.
                App.ReportControl.flowDocReader.UpdateLayout();
                if (App.ReportControl.flowDocReader.ViewingMode != FlowDocumentReaderViewingMode.Scroll)
                {
                    ScrollViewer scrollViewer = App.ReportControl.FindScrollViewer(null);
                    if (null != scrollViewer)
                    {
                        double documentPageHeight = App.ReportControl.flowDocReader.Document.PageHeight;
                        double documentPageWidth = App.ReportControl.flowDocReader.Document.PageWidth;
                        TextPointer start = obj.ContentStart;
                        Rect rect = start.GetCharacterRect(start.LogicalDirection);
                        scrollViewer.ScrollToVerticalOffset(rect.Top);

                        if (App.ReportControl.flowDocReader.ViewingMode == FlowDocumentReaderViewingMode.TwoPage)
                        {
                            scrollViewer.ScrollToHorizontalOffset(rect.Left);
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// A fixed document counts as ready only when the user control is ready and the viewer's
        /// paginator reports at least one page.
        /// </summary>
        private bool IsFixedDocumentReady()
        {
            if (App.IsUserControlReady
                && null != App.ReportControl
                && null != App.ReportControl.fixedDocViewer
                && null != App.ReportControl.fixedDocViewer.Document
                && null != App.ReportControl.fixedDocViewer.Document.DocumentPaginator
                && App.ReportControl.fixedDocViewer.Document.DocumentPaginator.PageCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when either the fixed viewer has pages or the flow document has at least one block.
        /// Undo, redo and restore availability all depend on this check.
        /// </summary>
        public bool DocumentIsReady()
        {
            if (IsFixedDocumentReady())
            {
                return true;
            }
            if (App.IsUserControlReady
                && null != App.ReportControl
                && null != App.ReportControl.flowDocReader
                && null != App.ReportControl.flowDocReader.Document
                && App.ReportControl.flowDocReader.Document.Blocks.Count > 0)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Created once with the view model, so every reader of the property shares one settings
        /// instance.
        /// </summary>
        public FlowDocReaderSettings FlowDocReaderSettings { get { return flowDocReaderSettings; } }
        private FlowDocReaderSettings flowDocReaderSettings = new FlowDocReaderSettings();
    }
}
