/*
 * Hosts the report editor's ribbon window. On initialization it sets its title and style, binds
 * the report control's ribbon elements to the application's module objects and registers keyboard
 * shortcuts. Once loaded, it may hide itself, opens a document passed at startup and restores the
 * last saved position. The custom frame's minimize, maximize and close buttons are wired through
 * weak-event managers, and each listener is recorded so OnClosed can detach it before saving the
 * window's bounds and state. Closing is gated on the document's save confirmation, and
 * OnStateChanged keeps the maximize toggle and title alignment in step with the window state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Ribbon.Primitives;
using System.Windows.Input;
using SolreVex.Report.Utils;
using SolreVex.Report.ViewModel;
using SolreVex.Report.WeakEvents;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Interaction logic for ReportRibbonWindow.xaml
    /// </summary>
    public partial class ReportRibbonWindow : RibbonWindow
    {
        public ReportRibbonWindow()
        {
            // Fixes the UI thread's culture before any XAML loads, so culture-sensitive formatting
            // and parsing on this thread use en-US conventions, such as a period as the decimal
            // separator, whatever the system locale.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // The set must exist before InitializeComponent, because template application and
            // OnClosed both use it.
            buttonWeakEventSet = new HashSet<KeyValuePair<UIElement, Listener<RoutedEventArgs>>>();
            InitializeComponent();
        }

        #region register weak events

        /// <summary>
        /// Pairs each frame button with the listener registered for it, so OnClosed can hand the
        /// same instances back to the matching manager. KeyValuePair compares by field values, so
        /// the maximize button appears twice, once with its checked listener and once with its
        /// unchecked listener.
        /// </summary>
        HashSet<KeyValuePair<UIElement, Listener<RoutedEventArgs>>> buttonWeakEventSet;

        #endregion

        #region Restore Window settings depending on last window appearance
        /// <summary>
        /// Reads the saved bounds and state back when the window is shown. Without a saved
        /// position, or with one lying entirely outside every monitor, the window opens maximized.
        /// </summary>
        private void RestoreWindowSettings()
        {
            // Manual placement makes the window honour the Top and Left values set below instead
            // of its startup location.
            WindowStartupLocation = WindowStartupLocation.Manual;
            if (Registry.WindowPosition != null)
            {
                // A position saved while minimized is Rect.Empty. IntersectsWith returns false for
                // an empty rectangle, so that case also ends up maximized.
                if (IsVisibleOnAnyScreen((Rect)Registry.WindowPosition))
                {
                    SetWindowPosition((Rect)Registry.WindowPosition);
                    if (Registry.WindowState != null)
                    {
                        // The saved state is applied only after the bounds, so a Normal window
                        // reopens at the saved size and a Maximized window restores to it.
                        WindowState = (WindowState)Registry.WindowState;
                    }
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// Tests against the bounding box of all monitors. With one 1920-wide screen at X=0, a
        /// rectangle saved at Left=3000 on a since-removed second monitor does not intersect. Edges
        /// that merely touch count as intersecting.
        /// </summary>
        private bool IsVisibleOnAnyScreen(Rect rect)
        {
            Rect rect2 = new Rect()
            {
                    X = SystemParameters.VirtualScreenLeft,
                    Y = SystemParameters.VirtualScreenTop,
                    Width = SystemParameters.VirtualScreenWidth,
                    Height = SystemParameters.VirtualScreenHeight
            };

            return (rect2.IntersectsWith(rect));
        }

        /// <summary>
        /// Tests only the primary monitor's work area, which excludes the taskbar.
        /// </summary>
        private bool IsVisibleOnPrimaryScreen(Rect rect)
        {
            Boolean intersects = SystemParameters.WorkArea.IntersectsWith(rect);
            return intersects;
        }

        private void SetWindowPosition(Rect windowPosition)
        {
            Top = windowPosition.Top;
            Left = windowPosition.Left;
            Height = windowPosition.Height;
            Width = windowPosition.Width;
        }

        /// <summary>
        /// Stores the state together with the position and size used when the window is not
        /// maximized or minimized.
        /// </summary>
        private void SaveWindowSettings()
        {
            WindowState windowState = WindowState.Normal;
            Rect windowRect = Rect.Empty;

            // A minimized window stores Normal and an empty rectangle rather than its off-screen
            // bounds. On the next start RestoreWindowSettings then maximizes.
            if (WindowState != WindowState.Minimized)
            {
                windowState = WindowState;


                windowRect = new Rect()
                {
                        X = Left,
                        Y = Top,
                        Width = Width,
                        Height = Height
                };
            }

            Registry.WindowState = windowState;
            Registry.WindowPosition = windowRect;
        }
        #endregion

        #region save all settings
        private void SaveSettings()
        {
            SaveWindowSettings();
        }
        #endregion

        #region Custom window frame rendering
        /// <summary>
        /// Attaches click and check handlers to the frame buttons in the template chosen by OS
        /// major version. FindName with this window as templated parent finds only elements from
        /// that template as applied to this window.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ControlTemplate controlTemplate = null;

            if (App.SystemMajorVersion <= 5)
            {
                // Windows XP
                controlTemplate =
                        Application.Current.TryFindResource("mainFramTemplateXP") as ControlTemplate;
            }
            else
            {
                // Windows Vista or above
                controlTemplate =
                        Application.Current.TryFindResource("mainFramTemplate7") as ControlTemplate;
            }

            // With no template resource found, no frame buttons are wired and the set stays empty.
            if (controlTemplate == null) return;
            Button minimizeButton = controlTemplate.FindName("btnMin", this) as Button;

            Listener<RoutedEventArgs> btnMinClickListener = new Listener<RoutedEventArgs>(btnMin_Click);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(minimizeButton, btnMinClickListener));
            ClickManager.AddListener(minimizeButton, btnMinClickListener);

            System.Windows.Controls.Primitives.ToggleButton maximizeButton =
                    controlTemplate.FindName("btnMax", this) as System.Windows.Controls.Primitives.ToggleButton;

            // The maximize toggle gets two listeners, Checked and Unchecked, and each is recorded
            // separately so both can be removed.
            Listener<RoutedEventArgs> btnMaxCheckedListener = new Listener<RoutedEventArgs>(btnMax_Checked);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(maximizeButton, btnMaxCheckedListener));
            CheckManager.AddListener(maximizeButton, btnMaxCheckedListener);

            Listener<RoutedEventArgs> btnMaxUnCheckedListener = new Listener<RoutedEventArgs>(btnMax_Unchecked);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(maximizeButton, btnMaxUnCheckedListener));
            UnCheckManager.AddListener(maximizeButton, btnMaxUnCheckedListener);

            Button closeButton =
                    controlTemplate.FindName("btnClose", this) as Button;

            Listener<RoutedEventArgs> btnCloseClickListener = new Listener<RoutedEventArgs>(btnClose_Click);
            buttonWeakEventSet.Add(new KeyValuePair<UIElement, Listener<RoutedEventArgs>>(closeButton, btnCloseClickListener));
            ClickManager.AddListener(closeButton, btnCloseClickListener);
        }
        #endregion

        #region Remove gap between titlebar and window
        /// <summary>
        /// Aligns the ribbon title text by window state: centred when maximized and stretched
        /// otherwise. Only the first title panel and the first TextBlock inside it are affected.
        /// </summary>
        private void CenterTitlePanelText()
        {
            RibbonTitlePanel ribbonTitlePanel = Utils.VisualFinder.FindFirstVisualDescendant<RibbonTitlePanel>(this);

            if (ribbonTitlePanel != null)
            {
                TextBlock textBlock = Utils.VisualFinder.FindFirstVisualDescendant<TextBlock>(ribbonTitlePanel);
                if (textBlock != null)
                {
                    if (WindowState == WindowState.Maximized)
                    {
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                    }
                    else
                    {
                        textBlock.VerticalAlignment = VerticalAlignment.Stretch;
                    }
                }
            }
        }

        /// <summary>
        /// Re-runs the same template lookup as OnApplyTemplate to reach the maximize toggle. It
        /// then mirrors the new state onto the toggle, which raises its Checked or Unchecked
        /// handler.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            CenterTitlePanelText();

            ControlTemplate controlTemplate = null;

            if (App.SystemMajorVersion <= 5)
            {
                // Windows XP
                controlTemplate =
                        Application.Current.TryFindResource("mainFramTemplateXP") as ControlTemplate;
            }
            else
            {
                // Windows Vista or above
                controlTemplate =
                        Application.Current.TryFindResource("mainFramTemplate7") as ControlTemplate;
            }

            if (controlTemplate == null) return;
            System.Windows.Controls.Primitives.ToggleButton maximizeButton =
                controlTemplate.FindName("btnMax", this) as System.Windows.Controls.Primitives.ToggleButton;
            // Those handlers change the state only from Maximized or Normal. So when a minimize
            // click sets IsChecked to false, btnMax_Unchecked sees Minimized and does nothing,
            // which avoids a feedback loop.
            if (WindowState == WindowState.Maximized)
            {
                maximizeButton.IsChecked = true;

            }
            else
            {
                maximizeButton.IsChecked = false;
            }
        }

        #endregion

        #region Window Button Actions

        private void btnMax_Unchecked(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
        }
        /// <summary>
        /// Acts only from Normal, so checking the toggle while the window is minimized does not
        /// maximize it.
        /// </summary>
        private void btnMax_Checked(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                WindowState = WindowState.Maximized;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, so OnClosing asks ConfirmSaving again after this call returns
            // true.
            if (App.DataModel.Document.ConfirmSaving())
            {
                Close();
            }
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void titleBorder_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, so the move is started only
            // while it is pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        #endregion

        #region Window functions

        /// <summary>
        /// Every close path passes through here. A false result from ConfirmSaving cancels the
        /// close and keeps the window open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!(App.DataModel.Document.ConfirmSaving()))
            {
                e.Cancel = true;
            }
        }

        #region Window startup settings

        /// <summary>
        /// In quiet mode the window is hidden first, so IsVisible is false below and the saved
        /// position is not restored. The startup file is opened in either mode.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.StartupArguments.IsQuiet)
            {
                Visibility = Visibility.Hidden;
            }

            if (!string.IsNullOrEmpty(App.StartupArguments.FilePath))
            {
                    App.LayoutsModule.OpenDoc(App.StartupArguments.FilePath);
            }

            if (IsVisible)
            {
                RestoreWindowSettings();
            }
        }

        #endregion

        /// <summary>
        /// Detaches every recorded frame-button listener, empties the set, and then saves the
        /// window bounds, which are still readable after closing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            foreach (KeyValuePair<UIElement, Listener<RoutedEventArgs>> item in buttonWeakEventSet)
            {
                // The manager is chosen by text in the listener's method name: Click, then
                // Unchecked, then Checked. Renaming a handler so that none of these match leaves
                // its listener registered.
                if (item.Value.MethodName.Contains("Click"))
                {
                    ClickManager.RemoveListener(item.Key, item.Value);
                }
                else if (item.Value.MethodName.Contains("Unchecked"))
                {
                    UnCheckManager.RemoveListener(item.Key, item.Value);
                }
                else if (item.Value.MethodName.Contains("Checked"))
                {
                    CheckManager.RemoveListener(item.Key, item.Value);
                }
            }
            buttonWeakEventSet.Clear();
            SaveSettings();
        }

        /// <summary>
        /// Runs after InitializeComponent has created the named elements, so reportControl is
        /// available to the initialization steps. The style is applied after the controls are
        /// bound.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.InitWindowTitle();
            this.InitWindowControls();
            this.InitWindowStyle();
        }

        private void InitWindowTitle()
        {
            var version = new Utensils.VersionInfo(System.Reflection.Assembly.GetExecutingAssembly());
            // If the title resource is missing, the cast yields null and String.Format renders it
            // as empty. The title then becomes a leading space followed by the version.
            this.Title = String.Format("{0} {1}", Application.Current.TryFindResource("MFProjectTitle") as string, version.Version);
        }

        private void InitWindowStyle()
        {
            // When the style resource for the detected OS version is absent, the method returns
            // and the window keeps its current style.
            if (App.SystemMajorVersion <= 5)
            {  // Windows XP
                if (Application.Current.TryFindResource("mainFrameStyleXP") == null) return;
                this.Style = Application.Current.TryFindResource("mainFrameStyleXP") as Style;
            }
            else
            {  // Windows Vista oder größer
                if (Application.Current.TryFindResource("mainFrameStyle7") == null) return;
                this.Style = Application.Current.TryFindResource("mainFrameStyle7") as Style;
            }
        }

        private void InitBindingRecentDocuments()
        {
            // Walks report content, grid, ribbon, application menu and recent list. The first
            // missing link returns silently, which also skips binding the clear-recent button.
            if (!(App.ReportControl.Content is Grid myGrid)) return;
            if (!(myGrid.FindName("ribbon") is Ribbon ribbon)) return;
            if (!(ribbon.ApplicationMenu.FindName("recentItems") is ItemsControl recentMenu)) return;
            recentMenu.ItemsSource = App.LayoutsModule.FillCollectionOfRecentFiles();
            reportControl.ribbonBtnClearRecentDocuments.DataContext = App.LayoutsModule.ClearRecentDocuments;
        }
        #endregion

        /// <summary>
        /// Each element gets a module object as its DataContext, so bindings declared on that
        /// element resolve against it. The same pattern is used by every Init method below.
        /// </summary>
        private void InitOutlineModule()
        {
            // The column definition is bound to the outline settings object rather than to a
            // command.
            reportControl.mainGridColumnDefinition1.DataContext = App.OutlineModule.OutlineSettings;

            reportControl.outlineShowAll.DataContext = App.OutlineModule.ShowAll;
            reportControl.outlineShowMore.DataContext = App.OutlineModule.ShowMore;
            reportControl.outlineShowLess.DataContext = App.OutlineModule.ShowLess;
            reportControl.outlineShowDefault.DataContext = App.OutlineModule.ShowDefault;

            reportControl.outlineGotoFirstImage.DataContext = App.OutlineModule.GotoFirstImage;
            reportControl.outlineGotoPreviousImage.DataContext = App.OutlineModule.GotoPreviousImage;
            reportControl.outlineGotoNextImage.DataContext = App.OutlineModule.GotoNextImage;
            reportControl.outlineGotoLastImage.DataContext = App.OutlineModule.GotoLastImage;
        }

        private void InitLayoutSettingModule()
        {
            reportControl.ribbonBtnOpenDocument.DataContext = App.LayoutsModule.OpenDocument;
            reportControl.ribbonBtnOpen.DataContext = App.LayoutsModule.Open;
            reportControl.ribbonBtnSave.DataContext = App.LayoutsModule.Save;
            // Reads the Reload property and discards the value. Only whatever its getter does
            // takes effect, and no element is bound to it.
            _ = App.LayoutsModule.Reload;
            // This button and the next share the same object, so both behave identically. The same
            // sharing applies to the two LoadMaskFromDisk buttons and the two ResetMask buttons
            // below.
            reportControl.ribbonBtnSaveMask.DataContext = App.LayoutsModule.SaveMaskToProjectDir;
            reportControl.ribbonBtnSaveMaskToProjectDir.DataContext = App.LayoutsModule.SaveMaskToProjectDir;
            reportControl.ribbonBtnSaveMaskToLayoutsUserDir.DataContext = App.LayoutsModule.SaveMaskToLayoutsUserDir;
            reportControl.ribbonBtnSaveMaskToLayoutsCompanyDir.DataContext = App.LayoutsModule.SaveMaskToLayoutsCompanyDir;
            reportControl.ribbonBtnSaveMaskToDisk.DataContext = App.LayoutsModule.SaveMaskToDisk;
            reportControl.ribbonBtnLoadMask.DataContext = App.LayoutsModule.LoadMaskFromDisk;
            reportControl.ribbonBtnLoadMaskFromLayoutsUserDir.DataContext = App.LayoutsModule.LoadMaskFromLayoutsUserDir;
            reportControl.ribbonBtnLoadMaskFromLayoutsCompanyDir.DataContext = App.LayoutsModule.LoadMaskFromLayoutsCompanyDir;
            reportControl.ribbonBtnLoadMaskFromDisk.DataContext = App.LayoutsModule.LoadMaskFromDisk;
            reportControl.ribbonBtnResetMask.DataContext = App.LayoutsModule.ResetMask;
            reportControl.ribbonBtnResetMaskToDefault.DataContext = App.LayoutsModule.ResetMask;
            reportControl.ribbonBtnClearMask.DataContext = App.LayoutsModule.ClearMaskAndEditing;
        }

        private void InitRTreportUsersModule()
        {
            reportControl.ribbonBtnPageBreak.DataContext = App.UsersModule.PageBreak;
            reportControl.ribbonBtnUserText.DataContext = App.UsersModule.UserText;
            reportControl.ribbonBtnUserTextBefore.DataContext = App.UsersModule.UserTextBefore;
            reportControl.ribbonBtnUserTextAfter.DataContext = App.UsersModule.UserTextAfter;
            reportControl.ribbonBtnUserImage.DataContext = App.UsersModule.UserImage;
            reportControl.ribbonBtnUserImageBefore.DataContext = App.UsersModule.UserImageBefore;
            reportControl.ribbonBtnUserImageAfter.DataContext = App.UsersModule.UserImageAfter;
            reportControl.ribbonBtnUserXPS.DataContext = App.UsersModule.UserXPS;
            reportControl.ribbonBtnUserXPSBefore.DataContext = App.UsersModule.UserXPSBefore;
            reportControl.ribbonBtnUserXPSAfter.DataContext = App.UsersModule.UserXPSAfter;
            reportControl.ribbonBtnSortTable.DataContext = App.UsersModule.SortTable;
            reportControl.ribbonBtnFilterTable.DataContext = App.UsersModule.FilterTable;
        }

        private void InitOutputModule()
        {
            reportControl.ribbonBtnPrintToDefaultPrinter.DataContext = App.OutputModule.PrintToDefaultPrinter;
            // Shares the Print object with ribbonBtnPrint further down.
            reportControl.ribbonBtnPrintToDialogPrinter.DataContext = App.OutputModule.Print;
            reportControl.ribbonBtnPrintToPdf.DataContext = App.OutputModule.PrintToPdf;
            reportControl.ribbonBtnPrintToPdfGallery.DataContext = App.OutputModule.PrintToPdfGallery;
            reportControl.ribbonBtnPrintToXps.DataContext = App.OutputModule.PrintToXps;
            reportControl.ribbonBtnPrintToXpsQuiet.DataContext = App.OutputModule.PrintToXpsQuiet;
            reportControl.ribbonBtnPrintToDocx.DataContext = App.OutputModule.ExportToDocx;
            reportControl.ribbonBtnPrintToDocxQuiet.DataContext = App.OutputModule.ExportToDocxQuiet;
            reportControl.ribbonBtnPrintToRtf.DataContext = App.OutputModule.ExportToRtf;
            reportControl.ribbonBtnPrintToRtfQuiet.DataContext = App.OutputModule.ExportToRtfQuiet;
            reportControl.ribbonBtnPrintToT2wPrinter.DataContext = App.OutputModule.PrintToT2wPrinter;
            // The button is bound but collapsed, so it stays in the tree and is not shown.
            reportControl.ribbonBtnPrintToT2wPrinter.Visibility = Visibility.Collapsed;
            reportControl.ribbonBtnPrintPreview.DataContext = App.OutputModule.PrintPreview;
            reportControl.ribbonBtnPackFiles.DataContext = App.OutputModule.PackFiles;
            reportControl.ribbonBtnPrint.DataContext = App.OutputModule.Print;
            reportControl.ribbonBtnExportTableExcel.DataContext = App.OutputModule.ExportTableToExcel;
        }

        private void InitOriginModule()
        {
            reportControl.ribbonTxtBxCurrentPageMaster.DataContext = App.OriginModule.PageMasterPath;
            reportControl.ribbonTxtBxOriginPageMaster.DataContext = App.OriginModule.PageMasterOrigin;
            reportControl.ribbonTxtBxOriginMask.DataContext = App.OriginModule.MaskOrigin;
        }

        private void InitHelpModule()
        {
            reportControl.ribbonBtnHelpManual.DataContext = App.HelpModule.OpenHelpManual;
            reportControl.ribbonBtnHelpInfo.DataContext = App.HelpModule.OpenHelpInfo;
            reportControl.ribbonBtnSupplementsReinforcementTables.DataContext = App.HelpModule.OpenSupplementsReinforcementTables;
        }

        private void InitLanguageModule()
        {
            reportControl.ribbonBtnSelectLanguage.DataContext = App.LanguageModule.SelectCulture;
            reportControl.ribbonBtnSelectLanguageGallery.DataContext = App.LanguageModule.SelectCultureGallery;
        }

        private void InitHightlightModule()
        {
            reportControl.ribbonBtnSelectHighlightColour.DataContext = App.HighlightModule.SelectColor;
            reportControl.ribbonBtnSelectHighlightColourGallery.DataContext = App.HighlightModule.ColorGallery;
        }

        private void InitPathConfigModule()
        {
            reportControl.ribbonBtnPathConfiguration.DataContext = App.PathConfigModule.ConfigurePaths;
        }

        private void InitPageMasterGrafixModule()
        {
            reportControl.ribbonBtnPageMasterSettings.DataContext = App.PageMasterGrafixModule.PageMasterSettings;
            reportControl.ribbonBtnPageMasterEditHeader.DataContext = App.PageMasterGrafixModule.PageMasterEditHeader;
            reportControl.ribbonBtnPageMasterEditFooter.DataContext = App.PageMasterGrafixModule.PageMasterEditFooter;
        }

        private void InitUserPageNumberingModule()
        {
            reportControl.ribbonTxtBxPageNumberGlobal.DataContext = App.PageNumberingModule.PageNumberGlobal;
            reportControl.ribbonTxtBxPageNumberPrefix.DataContext = App.PageNumberingModule.PageNumberPrefix;
            reportControl.ribbonTxtBxPageNumberSuffix.DataContext = App.PageNumberingModule.PageNumberSuffix;
        }

        private void InitViewModel()
        {
            // Stores a new view model in the application properties, wrapped in a WeakReference,
            // before the next lines read App.ViewModel.
            Application.Current.Properties["RTreportViewModelRef"] = new WeakReference(new ReportViewModel());

            reportControl.ribbonBtnUndo.DataContext = App.ViewModel.Undo;
            reportControl.ribbonBtnRedo.DataContext = App.ViewModel.Redo;
            reportControl.ribbonBtnExitReport.DataContext = App.ViewModel.ExitReport;
        }

        private void InitKeyBindings()
        {
            // Creates a window-level KeyBinding for each DataCollection entry that defines a
            // shortcut. Entries without a ShortcutKey are still reachable through the ribbon only.
            foreach (KeyValuePair<string, ControlData> entry in App.ViewModel.DataCollection)
            {
                if (entry.Value.ShortcutKey != null)
                {
                    KeyBinding shortCut = new KeyBinding();
                    shortCut.Modifiers = entry.Value.ShortcutKey.ModifierKey;
                    shortCut.Key = entry.Value.ShortcutKey.Key;
                    shortCut.Command = entry.Value.Command;
                    InputBindings.Add(shortCut);
                }
            }
            // Adds Ctrl+F, which opens the flow document reader's find function. Its can-execute
            // delegate always returns true.
            KeyBinding shortCutFlow = new KeyBinding();
            shortCutFlow.Modifiers = ModifierKeys.Control;
            shortCutFlow.Key = Key.F;
            shortCutFlow.Command = new Utils.DelegateCommand(
                                                             delegate
                                                             {
                                                                 reportControl.flowDocReader.Find();
                                                             },
                                                             () =>
                                                             {
                                                                 return true;
                                                             }
                                                            );
            InputBindings.Add(shortCutFlow);
        }

        private void InitFlowDocReaderSettings()
        {
            // Binds the reader's print availability one way to the settings object's
            // IsPrintEnabled, so changes flow from the view model to the reader but never back.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding(nameof(App.ViewModel.FlowDocReaderSettings.IsPrintEnabled))
            {
                    Source = App.ViewModel.FlowDocReaderSettings,
                    Mode = System.Windows.Data.BindingMode.OneWay
            };
            reportControl.flowDocReader.SetBinding(FlowDocumentReader.IsPrintEnabledProperty, binding);
        }

        #region init window content
        private void InitWindowControls()
        {
            #region Public properties for all window controls
            // Publishes a weak reference to the report control and sets the ready flag before any
            // module is bound.
            Application.Current.Properties["WordControlRef"] = new WeakReference(reportControl);
            #endregion
            App.IsUserControlReady = true;

            // The view model is created first because the key bindings further down read
            // App.ViewModel.
            InitViewModel();

            #region Init Ribbon Buttons
            InitRTreportUsersModule();
            InitLayoutSettingModule();
            InitPathConfigModule();
            InitPageMasterGrafixModule();
            InitUserPageNumberingModule();
            InitLanguageModule();
            InitHightlightModule();
            InitOutputModule();
            InitOriginModule();
            InitHelpModule();
            InitBindingRecentDocuments();
            #endregion

            // Outline binding, shortcuts and reader settings come after the ribbon buttons. Ctrl+F
            // is added after the per-entry shortcuts.
            InitOutlineModule();
            InitKeyBindings();
            InitFlowDocReaderSettings();
        }

        #endregion
    }
}
