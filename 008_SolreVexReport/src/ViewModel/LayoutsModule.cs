using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using SolreVex.Report.Output;
using SolreVex.Report.Ui;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Opens a report: runs the DocumentGenerator pipeline on a data file, hands the result to the
    /// flow-document reader or the fixed-document viewer and the outline tree, and keeps the recent
    /// files. Also loads, saves, resets and clears the mask (*.rtum) of the open report. The ribbon
    /// items are created once and then served from App.ViewModel.DataCollection, as in the other
    /// modules.
    /// </summary>
    internal class LayoutsModule
    {
        private readonly ObservableCollection<string> recentFiles = new ObservableCollection<string>();
        private bool isStartUpOutputDone = false;

        /// <summary>
        /// True once the open report is complete in its viewer: all lazily generated sections of a
        /// flow document are in place, or the fixed document is built. Printing waits for it.
        /// </summary>
        public bool IsDocumentAssembled { get; private set; }

        /// <summary>
        /// Ids of the tables whose header tooltip is attached after the flow document is parsed.
        /// Only collected while a flow document is generated; null otherwise, and the tables
        /// generated later attach their tooltip themselves (Facility.RegenerateTableFromLayout).
        /// </summary>
        public List<string> TableIds { get; private set; }

        #region Ribbon items

        public ControlData OpenDocument
        {
            get
            {
                return App.ViewModel.GetControlData("Open Document", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFAMOpen",
                    SmallImage = AssemblyUri.CreateRelativeUri("Images/document_open.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFAMOpenTooltip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFAMOpenDescription",
                    Command = new DelegateCommand(OpenExecuted, App.ViewModel.CommandAlwaysCanExecute)
                });
            }
        }

        public ControlData Open
        {
            get
            {
                return App.ViewModel.GetControlData("_Open", () => new MenuItemData
                {
                    LabelIsKey = true,
                    Label = "MFAMOpen",
                    SmallImage = AssemblyUri.CreateRelativeUri("Images/document_open.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFAMOpenTooltip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFAMOpenDescription",
                    Command = new DelegateCommand(OpenExecuted, App.ViewModel.CommandAlwaysCanExecute),
                    KeyTipIsKey = true,
                    KeyTip = "MFAMOpenKeyTip",
                    ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.O)
                });
            }
        }

        /// <summary>
        /// Saves the mask of the open report into the project directory, where the next opening
        /// finds it first.
        /// </summary>
        public ControlData Save
        {
            get
            {
                return App.ViewModel.GetControlData("_Save", () => new MenuItemData
                {
                    LabelIsKey = true,
                    Label = "MFAMSave",
                    SmallImage = AssemblyUri.CreateRelativeUri("Images/mask_save.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFAMSaveTooltip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFAMSaveDescription",
                    Command = new DelegateCommand(() => App.DataModel.Document.SaveMaskFile(Masks.MaskInProjectDir),
                                                  App.ViewModel.DocumentIsReady),
                    KeyTipIsKey = true,
                    KeyTip = "MFAMSaveKeyTip",
                    ShortcutKey = new ShortcutKey(ModifierKeys.Control, Key.S)
                });
            }
        }

        /// <summary>
        /// No control shows it; the ribbon window reads it so that its shortcut key is bound.
        /// </summary>
        public ControlData Reload
        {
            get
            {
                return App.ViewModel.GetControlData("Reload", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFAMReload",
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFAMReloadTooltip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFAMReloadDescription",
                    Command = new DelegateCommand(
                        () =>
                        {
                            // The outline selection and the fixed view come back after the reload.
                            App.ReloadState.Store();
                            OpenDoc(App.DataModel.Configuration.DataFilePath);
                        },
                        () => App.ViewModel.DocumentIsReady() && File.Exists(App.DataModel.Configuration.DataFilePath)),
                    ShortcutKey = new ShortcutKey(Key.F5)
                });
            }
        }

        public ControlData SaveMaskToProjectDir
        {
            get
            {
                return App.ViewModel.GetControlData("Save Mask To Project Directory", () => MaskItem(
                    "MFMaskSaveToProjectDir", "Images/mask_save.png",
                    () => App.DataModel.Document.SaveMaskFile(Masks.MaskInProjectDir),
                    App.ViewModel.DocumentIsReady));
            }
        }

        public ControlData SaveMaskToLayoutsUserDir
        {
            get
            {
                return App.ViewModel.GetControlData("Save Mask To Layouts User Directory", () => MaskItem(
                    "MFMaskSaveToLayoutsUserDir", "Images/mask_save.png",
                    () =>
                    {
                        Layouts.CreateAppDirInLayoutsUserDir();
                        App.DataModel.Document.SaveMaskFile(Masks.MaskInLayoutsUserDir);
                    },
                    App.ViewModel.DocumentIsReady));
            }
        }

        public ControlData SaveMaskToLayoutsCompanyDir
        {
            get
            {
                return App.ViewModel.GetControlData("Save Mask To Layouts Company Directory", () => MaskItem(
                    "MFMaskSaveToLayoutsCompanyDir", "Images/mask_save.png",
                    () =>
                    {
                        Layouts.CreateAppDirInLayoutsCompanyDir();
                        App.DataModel.Document.SaveMaskFile(Masks.MaskInLayoutsCompanyDir);
                    },
                    App.ViewModel.DocumentIsReady));
            }
        }

        public ControlData SaveMaskToDisk
        {
            get
            {
                return App.ViewModel.GetControlData("Save Mask To Disk", () => MaskItem(
                    "MFMaskSaveToDisk", "Images/mask_save.png",
                    () =>
                    {
                        var dlg = new Microsoft.Win32.SaveFileDialog
                        {
                            Filter = FileFilter("MFRTUMFilter", Constants.FILE_EXTENSION_RTUM),
                            InitialDirectory = App.DataModel.Configuration.ProjectDirectory,
                            FileName = Masks.MaskFileName
                        };
                        if (dlg.ShowDialog() == true)
                        {
                            App.DataModel.Document.SaveMaskFile(dlg.FileName);
                        }
                    },
                    App.ViewModel.DocumentIsReady));
            }
        }

        public ControlData LoadMaskFromDisk
        {
            get
            {
                return App.ViewModel.GetControlData("Load Mask From Disk", () => MaskItem(
                    "MFMaskLoadFromDisk", "Images/mask_load.png",
                    () =>
                    {
                        var dlg = new Microsoft.Win32.OpenFileDialog
                        {
                            Filter = FileFilter("MFRTUMFilter", Constants.FILE_EXTENSION_RTUM),
                            InitialDirectory = App.DataModel.Configuration.ProjectDirectory
                        };
                        if (dlg.ShowDialog() == true)
                        {
                            LoadMask(dlg.FileName);
                        }
                    },
                    App.ViewModel.DocumentIsReady));
            }
        }

        public ControlData LoadMaskFromLayoutsUserDir
        {
            get
            {
                return App.ViewModel.GetControlData("Load Mask From Layouts User Directory", () => MaskItem(
                    "MFMaskLoadFromLayoutsUserDir", "Images/mask_load.png",
                    () => LoadMask(Masks.MaskInLayoutsUserDir),
                    () => App.ViewModel.DocumentIsReady() && File.Exists(Masks.MaskInLayoutsUserDir)));
            }
        }

        public ControlData LoadMaskFromLayoutsCompanyDir
        {
            get
            {
                return App.ViewModel.GetControlData("Load Mask From Layouts Company Directory", () => MaskItem(
                    "MFMaskLoadFromLayoutsCompanyDir", "Images/mask_load.png",
                    () => LoadMask(Masks.MaskInLayoutsCompanyDir),
                    () => App.ViewModel.DocumentIsReady() && File.Exists(Masks.MaskInLayoutsCompanyDir)));
            }
        }

        /// <summary>
        /// Drops the project's own mask, so the report opens again with the mask of the layouts
        /// user or company directory, or with none.
        /// </summary>
        public ControlData ResetMask
        {
            get
            {
                return App.ViewModel.GetControlData("Reset Mask", () => MaskItem(
                    "MFMaskReset", "Images/mask_reset.png",
                    () =>
                    {
                        RtumHelper.DeleteMaskWithResources(Masks.MaskInProjectDir);
                        ReopenReport(null);
                    },
                    App.ViewModel.DocumentIsReady));
            }
        }

        /// <summary>
        /// Writes an empty mask into the project directory and opens the report again with it, so
        /// the report shows the layout without any user modification, now and on later openings.
        /// </summary>
        public ControlData ClearMaskAndEditing
        {
            get
            {
                return App.ViewModel.GetControlData("Clear Mask And Editing", () => MaskItem(
                    "MFMaskClear", "Images/mask_reset.png",
                    () =>
                    {
                        App.DataModel.Document.SaveEmptyMaskFile(Masks.MaskInProjectDir);
                        ReopenReport(Masks.MaskInProjectDir);
                    },
                    App.ViewModel.DocumentIsReady));
            }
        }

        public ControlData ClearRecentDocuments
        {
            get
            {
                return App.ViewModel.GetControlData("Clear Recent Documents", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFAMClearRecentDocuments",
                    SmallImage = AssemblyUri.CreateRelativeUri("Images/Close_16x16.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFAMClearRecentDocumentsTooltip",
                    Command = new DelegateCommand(
                        () =>
                        {
                            RecentFiles.ClearRecents();
                            UpdateRecentsList();
                        },
                        () => recentFiles.Count > 0)
                });
            }
        }

        /// <summary>
        /// A mask item serves both as a split button and as an item of its drop-down, so it is a
        /// menu item with drop-down data. Its tooltip keys are the label key plus "Tooltip" and
        /// "Description".
        /// </summary>
        private static MenuItemData MaskItem(string labelKey, string image, Action execute, Func<bool> canExecute)
        {
            return new MenuItemData
            {
                LabelIsKey = true,
                Label = labelKey,
                LargeImage = AssemblyUri.CreateRelativeUri(image),
                SmallImage = AssemblyUri.CreateRelativeUri(image),
                ToolTipTitleIsKey = true,
                ToolTipTitle = labelKey + "Tooltip",
                ToolTipDescriptionIsKey = true,
                ToolTipDescription = labelKey + "Description",
                Command = new DelegateCommand(execute, canExecute)
            };
        }

        /// <summary>
        /// Filter text in the form the other file dialogs use, e.g. "Masks (*.rtum)| *.rtum".
        /// </summary>
        private static string FileFilter(string titleKey, string extension)
        {
            string title = (string)Application.Current.TryFindResource(titleKey);
            return string.Format("{0} (*{1})| *{1}", title, extension);
        }

        #endregion

        #region Recent files

        /// <summary>
        /// The list shown in the application menu. The same collection is refilled by
        /// UpdateRecentsList, so the menu follows it.
        /// </summary>
        public ObservableCollection<string> FillCollectionOfRecentFiles()
        {
            UpdateRecentsList();
            return recentFiles;
        }

        /// <summary>
        /// Runs when the application menu is pressed, also when one of its recent items is
        /// clicked; an unchanged list is left alone, so the item under the mouse stays in place
        /// and receives the click.
        /// </summary>
        public void UpdateRecentsList()
        {
            List<string> filePaths = RecentFiles.GetRecentFiles();
            if (filePaths.SequenceEqual(recentFiles))
            {
                return;
            }
            recentFiles.Clear();
            foreach (string filePath in filePaths)
            {
                recentFiles.Add(filePath);
            }
        }

        #endregion

        #region Opening

        private void OpenExecuted()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog
            {
                Filter = FileFilter("MFRTMLFilter", Constants.FILE_EXTENSION_RTML)
            };
            if (App.DataModel.Configuration.HasDataFilePath)
            {
                dlg.InitialDirectory = App.DataModel.Configuration.ProjectDirectory;
            }
            if (dlg.ShowDialog() == true)
            {
                OpenDoc(dlg.FileName);
            }
        }

        /// <summary>
        /// Opens a data file as a new report (start-up /f, open dialog, recent files, inter-process
        /// request). Unsaved changes of the open report are offered for saving first; Cancel keeps
        /// the open report.
        /// </summary>
        public void OpenDoc(string dataFilePath)
        {
            if (string.IsNullOrEmpty(dataFilePath) || !App.DataModel.Document.ConfirmSaving())
            {
                return;
            }
            OpenReport(dataFilePath, null, null, true);
        }

        /// <summary>
        /// Generates the report of the data file (or of the given data, when the file is gone) with
        /// the given mask: null looks for the mask in the usual places, an empty string uses none.
        /// A first opening looks up the page master anew; a regeneration of the open report (page
        /// master editor, masks) keeps the page master in use. The generation runs on the UI thread,
        /// since the WPF objects it creates belong to the thread that creates them; its
        /// cancellation token is therefore not needed. When it fails, the previous report stays.
        /// </summary>
        public void OpenReport(string dataFilePath, XPathNodeIterator rootIter, string maskFilePath, bool isFirstOpen)
        {
            if (!File.Exists(dataFilePath) && rootIter == null)
            {
                throw new EncodedException(3000, EncodedException.DecodeMessage(3000) + "\n\n" + dataFilePath);
            }

            string pageMasterPath = isFirstOpen ? string.Empty : App.DataModel.Configuration.PageMasterPath;
            bool wasDocumentAssembled = IsDocumentAssembled;
            var gp = new GeneratorParams
            {
                DataFilePath = dataFilePath,
                DataFileRootIterator = rootIter,
                MaskFilePath = maskFilePath,
                ShowProgressBarWindow = isFirstOpen
            };
            XDocument outline;
            FlowDocument flowDocument = null;

            using (new WaitCursor())
            {
                // The generator puts the saved status back when it fails; a new report starts from
                // fresh modules.
                App.DataModel.SaveStatus();
                App.DataModel.ResetStatus();
                App.DataModel.Configuration.PageMasterPath = pageMasterPath;
                App.GeneratorModule.ResetLayoutParse();
                LazyGeneration.Instance.LazyIterators.Clear();
                IsDocumentAssembled = false;
                StatusBarHelpers.SetStatus(AppStatus.Opening);
                try
                {
                    App.GeneratorModule.GenerateReportI(gp);
                    TableIds = App.DataModel.Configuration.IsFixed ? null : new List<string>();
                    App.GeneratorModule.GenerateReportII(gp, null);
                    outline = App.GeneratorModule.GenerateOutline();
                    if (gp.FxBuilder == null)
                    {
                        flowDocument = (FlowDocument)XamlReader.Parse(gp.ResultFlowDocumentXamlCode);
                    }
                }
                catch
                {
                    App.DataModel.RestoreStatus();
                    TableIds = null;
                    IsDocumentAssembled = wasDocumentAssembled;
                    StatusBarHelpers.SetStatus(AppStatus.Ready);
                    throw;
                }
                finally
                {
                    // Every open, with or without a mask, and a failed one that restores the previous
                    // report, shows the numbering and mask origin of the report now open.
                    var configuration = App.DataModel.Configuration;
                    App.OriginModule.SetMaskOrigin(configuration.MaskOrigin);
                    App.PageNumberingModule.SetPageNumberGlobal(configuration.PageNumbering.PageNumberGlobal);
                    App.PageNumberingModule.SetPageNumberPrefix(configuration.PageNumbering.PageNumberPrefix);
                    App.PageNumberingModule.SetPageNumberSuffix(configuration.PageNumbering.PageNumberSuffix);
                }

                // The old report's highlight and undo history do not belong to the new one.
                App.ReportControl.FadeHighlightedNode();
                App.ReportControl.MainWindowCommandHistoryManager.ClearAllCommands();
                App.ViewModel.IsUndoEnabled = false;
                App.ViewModel.IsRedoEnabled = false;

                SetOutlineTree(outline);

                if (gp.FxBuilder != null)
                {
                    App.DataModel.Document.FxBuilder = gp.FxBuilder;
                    App.ReportControl.flowDocReader.Document = new FlowDocument();
                    AssignFixedDocumentToViewer(gp.FxBuilder.FixedDocument, false, gp.FxBuilder.RebuildInfo);
                    FinishAssembly();
                }
                else
                {
                    SetPageGeometry(flowDocument);
                    App.ReportControl.fixedDocViewer.Document = null;
                    App.ReportControl.flowDocReader.ViewingMode = Registry.GetActivePreviewViewingMode();
                    AssignDocumentToReader(flowDocument);
                    AttachTableToolTips(flowDocument);
                    // Long tables generated with their headers alone get their rows one per tick.
                    if (App.GeneratorModule.LongTableIds.Count > 0)
                    {
                        App.GeneratorModule.AddLongTableDispatcherTimer.Tick -= App.GeneratorModule.AddLongTableDispatcherTimer_Tick;
                        App.GeneratorModule.AddLongTableDispatcherTimer.Tick += App.GeneratorModule.AddLongTableDispatcherTimer_Tick;
                        App.GeneratorModule.AddLongTableDispatcherTimer.Start();
                    }
                    var pending = new Queue<LayoutElements.DataIterator>(LazyGeneration.Instance.LazyIterators);
                    LazyGeneration.Instance.LazyIterators.Clear();
                    AssembleLazily(flowDocument, pending);
                }
            }

            if (File.Exists(dataFilePath))
            {
                RecentFiles.InsertCurrentFile(dataFilePath);
                UpdateRecentsList();
                App.UpdateCurrentProcessInfo(dataFilePath);
            }
        }

        /// <summary>
        /// Every item is unchecked that the outline says is unchecked, and the tree opens to the
        /// default depth (Flags.outlineTreeDefaultExpansionDepth).
        /// </summary>
        private static void SetOutlineTree(XDocument outline)
        {
            var outlineTree = new OutlineTree(outline.Root);
            outlineTree.InitialCheckedCommand.Execute(null);
            foreach (List<OutlineItem> items in outlineTree.CollectItemsUpToLevel(Flags.outlineTreeDefaultExpansionDepth).Values)
            {
                items.ForEach(item => item.IsExpanded = true);
            }
            App.DataModel.Document.OutlineTree = outlineTree;
            App.ReportControl.outlineTreeView.DataContext = outlineTree;
        }

        /// <summary>
        /// The preview pages take the size, margins, header and footer height of the page master,
        /// in one column of the content width.
        /// </summary>
        private static void SetPageGeometry(FlowDocument flowDocument)
        {
            PageConfig pageConfig = App.DataModel.Configuration.PageConfig;
            flowDocument.PageWidth = pageConfig.PageSize.Width;
            flowDocument.PageHeight = pageConfig.PageSize.Height;
            flowDocument.PagePadding = new Thickness(pageConfig.Margins.Left,
                                                     pageConfig.Margins.Top + pageConfig.HeaderSize.Height,
                                                     pageConfig.Margins.Right,
                                                     pageConfig.Margins.Bottom + pageConfig.FooterSize.Height);
            flowDocument.ColumnWidth = pageConfig.ContentSize.Width;
        }

        /// <summary>
        /// Each table collected in TableIds gets its header grid as a tooltip placed by
        /// SetToolTipsEvents, as Facility.RegenerateTableFromLayout does for regenerated tables.
        /// </summary>
        private void AttachTableToolTips(FlowDocument flowDocument)
        {
            foreach (string tableId in TableIds)
            {
                var section = Facility.FindBlock(flowDocument, tableId) as Section;
                Table table = (section == null) ? null : section.Blocks.OfType<Table>().FirstOrDefault();
                if (table != null && table.ToolTip != null)
                {
                    var toolTip = new ToolTip
                    {
                        Content = table.ToolTip,
                        Placement = PlacementMode.Custom
                    };
                    SetToolTipsEvents(toolTip);
                    table.ToolTip = toolTip;
                }
            }
            TableIds = null;
        }

        /// <summary>
        /// The sections generated as placeholders (lazy generation) get their content one at a
        /// time at background priority, so the first pages show and the window answers meanwhile.
        /// The work stops when another document has replaced this one in the reader.
        /// </summary>
        private void AssembleLazily(FlowDocument flowDocument, Queue<LayoutElements.DataIterator> pending)
        {
            if (App.ReportControl.flowDocReader.Document != flowDocument)
            {
                return;
            }
            if (pending.Count == 0)
            {
                FinishAssembly();
                return;
            }

            App.GeneratorModule.DataIteratorAtSearchedId = pending.Dequeue();
            Block block = Facility.RegenerateBlockFromLayout();
            if (block != null)
            {
                Facility.ReplaceBlockInFlowDoc(block, flowDocument, App.DataModel.Document.BlockFinder);
            }
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                                       new Action(() => AssembleLazily(flowDocument, pending)));
        }

        /// <summary>
        /// The outline selection stored before a reload comes back, and the /p output of the /f
        /// file runs once, when that report is first assembled (after the viewer has laid it out).
        /// </summary>
        private void FinishAssembly()
        {
            IsDocumentAssembled = true;
            StatusBarHelpers.SetStatus(AppStatus.Ready);
            App.ReloadState.Restore(true);
            CommandManager.InvalidateRequerySuggested();

            if (!isStartUpOutputDone && App.DataModel.Configuration.DataFilePath == App.StartupArguments.FilePath)
            {
                isStartUpOutputDone = true;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                                           new Action(() => App.OutputModule.PrintOnStartUp(App.StartupArguments.PrintMode)));
            }
        }

        /// <summary>
        /// Also puts the document back after printing, which lends it to the paginator.
        /// </summary>
        public void AssignDocumentToReader(FlowDocument flowDocument)
        {
            App.ReportControl.flowDocReader.Document = flowDocument;
            App.ReportControl.flowDocReader.Visibility = Visibility.Visible;
            App.ReportControl.fixedDocViewer.Visibility = Visibility.Collapsed;
            if (Flags.UseIdToBlockMap)
            {
                App.DataModel.Document.BlockFinder.FlowDocument = flowDocument;
            }
        }

        /// <summary>
        /// The builder calls this while it still adds pages (isBuilding), the opening once the
        /// document is complete. The view of the report before a rebuild (rebuildInfo) comes back
        /// when the document is first shown; offsets beyond the pages built so far are cut short
        /// then, so they are set again once the document is complete.
        /// </summary>
        public void AssignFixedDocumentToViewer(FixedDocument fixedDocument, bool isBuilding, Fx.RebuildInfo? rebuildInfo)
        {
            FixedDocumentViewer viewer = App.ReportControl.fixedDocViewer;
            bool isNew = viewer.Document != fixedDocument;
            if (isNew)
            {
                viewer.Document = fixedDocument;
                viewer.Visibility = Visibility.Visible;
                App.ReportControl.flowDocReader.Visibility = Visibility.Collapsed;
            }
            if (rebuildInfo.HasValue && (isNew || !isBuilding))
            {
                viewer.MaxPagesAcross = rebuildInfo.Value.MaxPagesAcross;
                viewer.Zoom = rebuildInfo.Value.Zoom;
                viewer.HorizontalOffset = rebuildInfo.Value.HorizontalOffset;
                viewer.VerticalOffset = rebuildInfo.Value.VerticalOffset;
            }
        }

        /// <summary>
        /// Builds the fixed document again after the user changed the report (outline check boxes,
        /// inserts, tables). The builder's RebuildInfo, set by the caller, keeps the view.
        /// </summary>
        public void ReassambleFx(Fx.Builder fxBuilder, List<LayoutElements.IContainer> layoutContainers, XPathNodeIterator rtmlIterRoot)
        {
            using (new WaitCursor())
            {
                IsDocumentAssembled = false;
                fxBuilder.Clear();
                App.GeneratorModule.BuildFxBuilder(fxBuilder, layoutContainers, rtmlIterRoot, null);
                fxBuilder.ReloadFixedPages();
                AssignFixedDocumentToViewer(fxBuilder.FixedDocument, false, fxBuilder.RebuildInfo);
                IsDocumentAssembled = true;
            }
        }

        /// <summary>
        /// Runs the action after the rebuilt pages are laid out in the viewer, so that it finds
        /// them (e.g. selecting the item just inserted).
        /// </summary>
        public void ReassamblePostActionFx(Action postAction)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, postAction);
        }

        /// <summary>
        /// The table header opens just above the mouse pointer, so it stands over the rows it
        /// names.
        /// </summary>
        public void SetToolTipsEvents(ToolTip toolTip)
        {
            toolTip.CustomPopupPlacementCallback = (popupSize, targetSize, offset) =>
            {
                Point mouse = Mouse.GetPosition(toolTip.PlacementTarget);
                return new[] { new CustomPopupPlacement(new Point(mouse.X, mouse.Y - popupSize.Height), PopupPrimaryAxis.Horizontal) };
            };
        }

        #endregion

        #region Masks

        /// <summary>
        /// A mask that does not belong to this report's application, layout and layout version is
        /// refused (error 2000 with its path). Masks.ValidateMask puts the saved status back when
        /// the file cannot be read, so the status is saved first.
        /// </summary>
        private void LoadMask(string maskFilePath)
        {
            App.DataModel.SaveStatus();
            if (!Masks.ValidateMask(maskFilePath))
            {
                throw new EncodedException(2000, EncodedException.DecodeMessage(2000) + "\n\n" + maskFilePath);
            }
            ReopenReport(maskFilePath);
        }

        /// <summary>
        /// Generates the open report again with another mask; a mask from elsewhere is copied into
        /// the project directory by the generator.
        /// </summary>
        private void ReopenReport(string maskFilePath)
        {
            App.ReloadState.Store();
            OpenReport(App.DataModel.Configuration.DataFilePath,
                       App.DataModel.Configuration.DataFileRootIterator,
                       maskFilePath,
                       false);
        }

        #endregion
    }
}
