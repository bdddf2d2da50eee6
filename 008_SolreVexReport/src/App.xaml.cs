/*
 * Runs the WPF reporting application: at start-up it logs process details, points StartupUri at
 * the ribbon window's XAML, makes sure the user and company directories and the texts vault exist,
 * merges language and style dictionaries, starts two dispatcher timers and turns command-line
 * switches into the shared StartupArguments. A 200 ms timer polls a shared process-info record and
 * reloads the document when another process marks it Changed, while UpdateCurrentProcessInfo
 * writes that record from this side. A five-minute timer trims memory. Unhandled UI exceptions
 * stop background output work, restore the window and status bar, and show a message. Static
 * fields hold one instance of each module for the process lifetime, and OnExit deletes project
 * images when configured and releases the shared state.
 */
using SolreVex.Report.InterProcess;
using SolreVex.Report.Language;
using SolreVex.Report.Output;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using SolreVex.Report.ViewModel;
using SolreVex.Report.Xlsx;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SolreVex.Utensils;
using SolreVex.DebugReceiver;
using Directory = System.IO.Directory;

namespace SolreVex.Report
{
    public partial class App : Application
    {
        // memory management
        DispatcherTimer memTimer;
        /// <summary>
        /// Polls the shared process-info record every 200 ms on the UI thread; it is started in
        /// OnStartup and stopped in OnExit.
        /// </summary>
        DispatcherTimer waitingTimer;
        /// <summary>
        /// Backing field for the AppProcessInfo property, which creates it on first use; OnExit
        /// disposes this field directly.
        /// </summary>
        static AppProcessInfo appProcessInfo;
        /// <summary>
        /// Filled in by OnStartup from the command line; the static initializer below means it is
        /// never null, even before parsing.
        /// </summary>
        public static StartupArguments StartupArguments { get { return startupArguments; } }
        public static int SystemMajorVersion { get { return Environment.OSVersion.Version.Major; } }
        static StartupArguments startupArguments = new StartupArguments();
        /// <summary>
        /// Only stores the flag; nothing in this class reads it.
        /// </summary>
        public static bool IsUserControlReady { get { return isUserControlReady; } set { isUserControlReady = value; } }
        static bool isUserControlReady = false;
        static AppProcessInfo AppProcessInfo
        {
            get
            {
                // Created on first access with the current process id, so the 200 ms timer and
                // UpdateCurrentProcessInfo share one instance.
                if (appProcessInfo == null) { appProcessInfo = new AppProcessInfo(Process.GetCurrentProcess().Id, true); }
                return appProcessInfo;
            }
        }
        /// <summary>
        /// Publishes this process as Running with the given data file. waitingTimer_Tick reacts
        /// only to the Changed status, so writing Running does not by itself trigger a reload here.
        /// </summary>
        public static void UpdateCurrentProcessInfo(string dataFilePath)
        {
            var processInfo = new SharedProcessInfo()
            {
                processId = Process.GetCurrentProcess().Id,
                inputDataFilePath = dataFilePath,
                processStatus = ProcessStatus.Running
            };
            AppProcessInfo.Write(processInfo);
        }
        private void memTimer_Tick(object sender, EventArgs e)
        {
            CollectGarbage();
        }
        /// <summary>
        /// Passing -1 for both sizes asks Windows to trim the working set. The forced collection is
        /// then followed by waiting for finalizers, so objects they release can be reclaimed by the
        /// next collection.
        /// </summary>
        public static void CollectGarbage()
        {
            Utils.NativeMethods.SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        /// <summary>
        /// Stops the exporter's background worker and disposes the output module, so an export that
        /// failed with an exception does not keep running after the error is handled.
        /// </summary>
        private void TerminateAsyncWork()
        {
            Exporter.Instance.DisposeBackgroundWorker();
            App.OutputModule.Dispose();
        }
        /// <summary>
        /// Builds and shows the error text. A TargetInvocationException is unwrapped one level,
        /// because exceptions from reflection-invoked code arrive wrapped. Only the unwrapped
        /// exception is tested for EncodedException; the other branch tests the original exception.
        /// An EncodedException whose ErrCode is 0 shows no message at all, because the generic box
        /// sits only in the else branch.
        /// </summary>
        private void ShowError(DispatcherUnhandledExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            if (e.Exception is TargetInvocationException)
            {
                ex = e.Exception.InnerException;
            }
            if (ex is EncodedException)
            {
                EncodedException encodedException = ex as EncodedException;
                if (encodedException.ErrCode != 0)
                {
                    // have information code

                    // message
                    StringBuilder error = new StringBuilder();
                    error.Append(EncodedException.GetExceptionMessageTitle(encodedException.ErrCode));
                    error.Append("\n\n");
                    error.Append(encodedException.DecodedMessage);
                    if (encodedException.SourceName != null)
                    {
                        if (encodedException.LineNumber.HasValue)
                        {
                            if (encodedException.ColumnNumber.HasValue)
                            {
                                error.Append("\n\n");
                                error.Append(string.Format("thrown at fileName=\"{0}\" lineNumber={1} columnNumber={2}", (encodedException.SourceName != null ? encodedException.SourceName : "?"), (encodedException.LineNumber.HasValue ? encodedException.LineNumber.Value.ToString() : "?"), (encodedException.ColumnNumber.HasValue ? encodedException.ColumnNumber.Value.ToString() : "?")));
                            }
                        }
                    }

                    // title
                    StringBuilder strErrCode = new StringBuilder();
                    // The caption is the localized "ErrorCode" resource, a space and the numeric
                    // code. If the resource is missing, TryFindResource returns null and nothing
                    // is appended, so code 12 gives " 12".
                    strErrCode.Append(App.Current.TryFindResource("ErrorCode") as string);
                    strErrCode.Append(" ");
                    strErrCode.Append(encodedException.ErrCode.ToString());

                    Ui.MessageBox.Show(error.ToString(), strErrCode.ToString());
                    return;
                }
            }
            else
            {
                if (e.Exception is System.InvalidCastException)
                {
                    //#70870
                    var ex2 = e.Exception as System.InvalidCastException;
                    // An InvalidCastException thrown by FixedPage.GetElement is swallowed without
                    // any message.
                    if (ex2.TargetSite.DeclaringType == typeof(System.Windows.Documents.FixedPage) 
                        && ex2.TargetSite.MemberType == System.Reflection.MemberTypes.Method && ex2.TargetSite.Name == "GetElement")
                    {
                        // noop
                        return;
                    }
                }
                // Any other exception shows its message and stack trace under the localized
                // "SystemException" caption.
                Ui.MessageBox.Show(e.Exception.Message + "\n" + e.Exception.StackTrace, App.Current.TryFindResource("SystemException") as string);
            }
        }
        /// <summary>
        /// With no current application, for example during shutdown, the exception is only marked
        /// handled. Otherwise background output work is stopped first, a main window left disabled
        /// by a long operation is re-enabled, and progress (-1) and status are reset. Memory is
        /// collected before the message is shown, so the UI is usable again once the box closes.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (App.Current == null)
            {
                e.Handled = true;
                return;
            }

            // #77958   erroneous moving to windows head (#72368 #72146 #721411)
            TerminateAsyncWork();
            if (App.Current.MainWindow != null && !App.Current.MainWindow.IsEnabled)
            {
                App.Current.MainWindow.IsEnabled = true;
            }

            StatusBarHelpers.SetProgressValue(-1);
            StatusBarHelpers.SetStatus(AppStatus.Ready);
            CollectGarbage();
            ShowError(e);
            // A start-up output run (/p) whose report could not be opened ends after the message
            // with exit code 1, as the StartUp* methods do on their own errors.
            if (StartupArguments.PrintMode != StartupPrintModes.Normal && !App.LayoutsModule.IsDocumentAssembled)
            {
                // Environment.Exit does not return, so e.Handled is never set on this path.
                Environment.Exit(1);
            }
            // Marking the exception handled keeps the application running instead of letting WPF
            // terminate it.
            e.Handled = true;
        }
        #region Language
        /// <summary>
        /// Sets the messenger header to the report name on every call, then writes the message
        /// followed by the local time.
        /// </summary>
        public static void DebugInfo(string message)
        {
            Messenger.MessageHeader = Registry.GetReportName();
            Messenger.WriteLine(string.Format("{0} {1}", message, System.DateTime.Now.ToString()));
        }
        /// <summary>
        /// The language dictionary merged last, kept so that the next LoadLanguage call can remove
        /// it; it is null before the first load.
        /// </summary>
        private ResourceDictionary languageDictionaries;
        /// <summary>
        /// The default culture is merged first and the requested culture after it. Later merged
        /// dictionaries win lookups, so the requested culture overrides the defaults and missing
        /// keys fall back to them. The new set is added before the old one is removed, so resource
        /// lookups are never left without strings. On failure the "LanguagePack" message comes from
        /// whichever dictionaries are still merged.
        /// </summary>
        public void LoadLanguage(string culture)
        {
            try
            {
                var dictionaries = new ResourceDictionary();
                var defaultCulture = SolreVex.Report.Language.Register.DefaultCulture;
                SolreVex.Report.Language.Cultures.AddMergedDictionary(dictionaries, defaultCulture);
                DebugInfo("Info: Loaded language culture " + defaultCulture);

                SolreVex.Report.Language.Cultures.AddMergedDictionary(dictionaries, culture);
                DebugInfo("Info: Loaded language culture " + culture);

                this.Resources.MergedDictionaries.Add(dictionaries);
                this.Resources.MergedDictionaries.Remove(languageDictionaries);
                this.languageDictionaries = dictionaries;
            }
            catch
            {
                Ui.MessageBox.Show(App.Current.TryFindResource("LanguagePack") as string);
            }
        }
        #endregion

        #region Style
        /// <summary>
        /// Resolves the relative URI against the application and loads it between BeginInit and
        /// EndInit. Each added dictionary takes precedence over earlier ones for duplicate keys.
        /// </summary>
        private void LoadStyleFromFile(string strFilePath)
        {
            ResourceDictionary rd = new ResourceDictionary();
            rd.BeginInit();
            rd.Source = new Uri(strFilePath, UriKind.Relative);
            rd.EndInit();
            this.Resources.MergedDictionaries.Add(rd);
        }
        /// <summary>
        /// The order of files sets which style wins for shared keys. If any file fails, the
        /// remaining files are skipped, dictionaries already added stay merged, and the localized
        /// "StyleError" message is shown. This is why languages are loaded first.
        /// </summary>
        private void LoadStyles()
        {
            DebugInfo(string.Format("Info: System.Environment.OSVersion.Version.Major={0}", Environment.OSVersion.Version.Major.ToString()));
            DebugInfo(string.Format("Info: System.Environment.OSVersion.Version.Minor={0}", Environment.OSVersion.Version.Minor.ToString()));
            try
            {
                LoadStyleFromFile("/Styles/shared.xaml");
                LoadStyleFromFile("/Styles/scrollbar.xaml");
                LoadStyleFromFile("/Styles/tooltip.xaml");
                LoadStyleFromFile("/Styles/menu.xaml");
                LoadStyleFromFile("/Styles/WindowStyles.xaml");
                LoadStyleFromFile("/Styles/statusbar.xaml");
                LoadStyleFromFile("/Styles/tabcontrol.xaml");
                LoadStyleFromFile("/Styles/textbox.xaml");
            }
            catch
            {
                Ui.MessageBox.Show(App.Current.TryFindResource("StyleError") as string);
            }
        }
        #endregion

        #region Startup
        /// <summary>
        /// The executable name comes from the assembly name. The /p choices are joined with '|' by
        /// Aggregate, giving "xps|pdf|docx|dialog" in both the usage line and the switch list.
        /// </summary>
        private static string HelpMessage()
        {
            var helpMessage = new StringBuilder();
            string exeFileName = Assembly.GetExecutingAssembly().GetName().Name + ".exe";
            var CalbetoPrinterTypes = new System.Collections.Generic.List<string>();
            CalbetoPrinterTypes.Add("xps");
            CalbetoPrinterTypes.Add("pdf");
            CalbetoPrinterTypes.Add("docx");
            CalbetoPrinterTypes.Add("dialog");
            helpMessage.AppendLine("JALRIVO post-process reporting tool");
            helpMessage.AppendLine();
            helpMessage.AppendLine("Command-line usage:");
            helpMessage.AppendLine("    " + exeFileName +
                string.Format(" [/{0}]", "?") +
                string.Format(" [/{0}]", "IsNotHighlighting") +
                string.Format(" [/{0}]", "q") +
                string.Format(" [/{0} ({1})]", "p", CalbetoPrinterTypes.Aggregate((a, b) => a + '|' + b)) +
                string.Format(" [/{0} {1}]", "f", "inputFile.rtml") +
                string.Format(" [/{0} {1}]", "o", "outputFile"));
            helpMessage.AppendLine();
            helpMessage.AppendLine("Switches:");
            helpMessage.AppendLine("    /?");
            helpMessage.AppendLine("        Echo this help message and exit");
            helpMessage.AppendLine("    /IsNotHighlighting");
            helpMessage.AppendLine("        Selected sections are not highlighted on the preview");
            helpMessage.AppendLine("    /q");
            helpMessage.AppendLine("        Quiet mode");
            helpMessage.AppendLine("    /p (" + CalbetoPrinterTypes.Aggregate((a, b) => a + '|' + b) + ")");
            helpMessage.AppendLine("        Direct output mode");
            helpMessage.AppendLine("            xps: XML Paper Specification (XPS)");
            helpMessage.AppendLine("            pdf: Portable Document Format (PDF)");
            helpMessage.AppendLine("            docx: Office Open XML Document (DOCX)");
            helpMessage.AppendLine("            dialog: Select printer from print dialog");
            helpMessage.AppendLine("    /f inputFile.rtml");
            helpMessage.AppendLine("        Input data file");
            helpMessage.AppendLine("    /o outputFile");
            helpMessage.AppendLine("        Output file name");
            return helpMessage.ToString();
        }
        /// <summary>
        /// Order matters: the base start-up runs first, then logging, then StartupUri, directories
        /// and the texts vault, then language and styles (so error strings exist), then the timers,
        /// then argument parsing. StartupUri is the window's namespace taken relative to this
        /// class's namespace, with dots turned into slashes. If SubPath returns "Ui", the URI is
        /// "Ui/ReportRibbonWindow.xaml".
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            StartupDebugMessage();
            var type = (typeof(ReportRibbonWindow));
            var uriPath = Utensils.Strings.SubPath(this.GetType().Namespace, type.Namespace, '.').Replace('.', '/') + "/" + type.Name + ".xaml";
            StartupUri = SolreVex.Report.Utils.AssemblyUri.CreateRelativeUri(uriPath);

            CheckUserRegistry();
            LoadLanguage(SolreVex.Report.Language.Register.UsedCulture);
            LoadStyles();

            //memory and process management
            waitingTimer = new DispatcherTimer();
            // Every 200 ms another process's request to open a new data file is noticed.
            waitingTimer.Interval = TimeSpan.FromMilliseconds(200);
            waitingTimer.Tick += new EventHandler(waitingTimer_Tick);
            waitingTimer.Start();

            memTimer = new DispatcherTimer();
            // Every five minutes the working set is trimmed and a collection is forced.
            memTimer.Interval = TimeSpan.FromMinutes(5);
            memTimer.Tick += new EventHandler(memTimer_Tick);
            memTimer.Start();

            // Reset before parsing, so a start without /p is interactive.
            StartupArguments.PrintMode = StartupPrintModes.Normal;
            if (e.Args.Count() > 0)
            {
                if (Arguments.HasArgument(e.Args, "?"))
                {
                    // Help uses the standard WPF message box rather than the application's own,
                    // and the process then exits with code 0.
                    System.Windows.MessageBox.Show(HelpMessage());
                    Environment.Exit(0);
                }

                if (Arguments.HasArgument(e.Args, "f"))
                {
                    string inputFile = Arguments.ExtractArgument(e.Args, "f");
                    // A relative input path is rooted in the current directory.
                    StartupArguments.FilePath = Utensils.File.RootPathInCurrentDirectory(inputFile);
                }

                if (Arguments.HasArgument(e.Args, "p"))
                {
                    // The value is lower-cased, so "/p PDF" also selects PrinterPdf. An unknown
                    // value writes to the console and returns before /o, the highlighting, fixed
                    // and quiet switches are read, so those keep their defaults and PrintMode
                    // stays Normal.
                    string printType = Arguments.ExtractArgument(e.Args, "p").ToLower();
                    if (printType == "xps")
                    {
                        StartupArguments.PrintMode = StartupPrintModes.Xps;
                    }
                    else if (printType == "pdf")
                    {
                        StartupArguments.PrintMode = StartupPrintModes.PrinterPdf;
                    }
                    else if (printType == "docx")
                    {
                        StartupArguments.PrintMode = StartupPrintModes.Docx;
                    }
                    else if (printType == "dialog")
                    {
                        StartupArguments.PrintMode = StartupPrintModes.PrinterDialog;
                    }
                    else
                    {
                        Console.Write("invalid print type.");
                        return;
                    }
                }

                if (Arguments.HasArgument(e.Args, "o"))
                {
                    string outputFile = Arguments.ExtractArgument(e.Args, "o".ToString());
                    StartupArguments.OutputPath = Utensils.File.RootPathInCurrentDirectory(outputFile);
                }

                // These switches are true only when present.
                startupArguments.IsNotHighlighting = Arguments.HasArgument(e.Args, "IsNotHighlighting");
                startupArguments.IsFixed = Arguments.HasArgument(e.Args, "IsFixed"); //(3D#77207)
                StartupArguments.IsQuiet = Arguments.HasArgument(e.Args, "q");
                // Quiet mode applies only to a direct output run; without /p it is always turned
                // off.
                if (StartupArguments.PrintMode == StartupPrintModes.Normal)
                {
                    StartupArguments.IsQuiet = false;
                }

                // #46874: In the absence of an output file, the output file is named automatically.
                if (StartupArguments.IsQuiet && !string.IsNullOrEmpty(StartupArguments.FilePath) && string.IsNullOrEmpty(StartupArguments.OutputPath))
                {
                    string ext = null;

                    if (StartupArguments.PrintMode == StartupPrintModes.Xps)
                    {
                        ext = ".xps";
                    }
                    else if (StartupArguments.PrintMode == StartupPrintModes.PrinterPdf)
                    {
                        ext = ".pdf";
                    }
                    else if (StartupArguments.PrintMode == StartupPrintModes.Docx)
                    {
                        ext = ".docx";
                    }

                    if (ext != null)
                    {
                        StartupArguments.OutputPath = Path.Combine(Path.GetDirectoryName(StartupArguments.FilePath), Path.GetFileNameWithoutExtension(StartupArguments.FilePath) + ext);
                    }
                }
            }
        }

        private void StartupDebugMessage()
        {
            // Logs the executable path and whether the process and the OS are 64-bit.
            Process currentProcess = Process.GetCurrentProcess();
            DebugInfo(string.Format("Info: Running \"{0}\"", currentProcess.MainModule.FileName));
            DebugInfo(string.Format("Info: Is64BitProcess=\"{0}\"", Environment.Is64BitProcess));
            DebugInfo(string.Format("Info: Is64BitOperatingSystem=\"{0}\"", Environment.Is64BitOperatingSystem));
        }

        private void waitingTimer_Tick(object sender, EventArgs e)
        {
            // A null record or any status other than Changed does nothing. The status is written
            // back as Suspend before the reload, so later ticks do not reopen the same file while
            // OpenDoc runs. For a fixed-layout document whose builder exists, open printing or XPS
            // cancel boxes are notified first.
            var processInfo = AppProcessInfo.Read();
            if (processInfo != null && processInfo.processStatus == ProcessStatus.Changed)
            {
                processInfo.processStatus = ProcessStatus.Suspend;
                AppProcessInfo.Write(processInfo);

                if (DataModel.Configuration.IsFixed && DataModel.Document.FxBuilder != null)
                {
                    if (Printing.CancelMessageBox != null) { Printing.CancelMessageBox.NotifyCancel(); }
                    if (XpsWriting.CancelMessageBox != null) { XpsWriting.CancelMessageBox.NotifyCancel(); }
                }

                // The view state is stored before the new file is opened, so it can be restored
                // after the reload.
                ReloadState.Store();
                App.LayoutsModule.OpenDoc(processInfo.inputDataFilePath);
            }
        }
        protected override void OnExit(ExitEventArgs e)
        {
            // Only image paths that begin with the project directory are deleted. Deletion happens
            // only when the configuration asks for data files and resources to be removed.
            base.OnExit(e);

            if (DataModel.Configuration.DeleteDataFileAndResources)
            {
                // Since separately loaded files are not deleted by Files#Read (3D#77413)
                foreach (var path in DataModel.Document.ImagePaths)
                {
                    if (path.StartsWith(DataModel.Configuration.ProjectDirectory))
                    {
                        System.IO.File.Delete(path);
                    }
                }
            }
            
            // After the shared process record is released, the timers are stopped, application
            // resources are cleared and the debug messenger is closed.
            appProcessInfo.Dispose();
            waitingTimer.Stop();
            Application.Current.Resources.Clear();
            memTimer.Stop();
            Messenger.Close();
        }
        #endregion
        #region Registry
        /// <summary>
        /// Tries to create the directory currently active in the registry. On failure it logs the
        /// error, clears the registry override and creates the directory that is active after that.
        /// If this second attempt also fails, the exception propagates out of start-up.
        /// </summary>
        private static void CreateDir(Func<string> getActiveDir, Action clearRegistry)
        {
            var tentativeUsedDir = getActiveDir();
            try
            {
                Directory.CreateDirectory(tentativeUsedDir);
            }
            catch
            {
                DebugInfo(string.Format("Error: Failed to create directory \"{0}\"", tentativeUsedDir));
                clearRegistry();

                string useDir = null;
                try
                {
                    // Fall back to the directory that is active after the registry value was removed.
                    useDir = getActiveDir();
                    Directory.CreateDirectory(useDir);
                }
                catch (Exception ex) 
                {
                    useDir = null;
                    throw ex;
                }

                if (useDir != null)
                {
                    DebugInfo(string.Format("Info: Directory \"{0}\" is used instead of erroneous \"{1}\". A faulty registry value was removed.", useDir, tentativeUsedDir));
                }
            }
        }
        private void CheckUserRegistry()
        {
            // The same create-or-fall-back step runs for the user and company layout and
            // page-master directories.
            CreateDir(() => { return Registry.GetActiveLayoutsUserDir(); }, () => { Registry.ClearUserLayoutsUserDir(); });
            CreateDir(() => { return Registry.GetActivePageMasterUserDir(); }, () => { Registry.ClearUserPageMasterUserFile(); });
            CreateDir(() => { return Registry.GetActiveLayoutsCompanyDir(); }, () => { Registry.ClearUserLayoutsCompanyDir(); });
            CreateDir(() => { return Registry.GetActivePageMasterCompanyDir(); }, () => { Registry.ClearUserPageMasterCompanyFile(); });

            // A missing texts vault file is created empty, so later reads find a file.
            var textsVaultFile = Registry.GetActiveTextsVaultFile();
            if (!System.IO.File.Exists(textsVaultFile))
            {
                Registry.CreateEmptyTextsVault(textsVaultFile);
            }
        }
        #endregion

        #region ViewModel Singletons
        /// <summary>
        /// Looks the control up through a weak reference stored in Application.Properties under
        /// "WordControlRef". It throws NullReferenceException when the entry is missing or the
        /// control has been collected.
        /// </summary>
        public static ReportControl ReportControl
        {
            get
            {
                var weakRef = Application.Current.Properties["WordControlRef"] as WeakReference;
                if (weakRef == null) { throw new NullReferenceException(); }
                var r = weakRef.Target as ReportControl;
                if (r == null) { throw new NullReferenceException(); }
                return r;
            }
        }
        /// <summary>
        /// A single notifier instance, created when the class is first used.
        /// </summary>
        internal static StringResourceNotifier StringResourceNotifier { get { return App.stringResourceNotifier; } }
        static StringResourceNotifier stringResourceNotifier = new StringResourceNotifier();
        /// <summary>
        /// Resolved like ReportControl, from the "RTreportViewModelRef" weak reference, and it
        /// throws the same way when the entry is missing or collected.
        /// </summary>
        public static ReportViewModel ViewModel
        {
            get
            {
                var weakRef = Application.Current.Properties["RTreportViewModelRef"] as WeakReference;
                if (weakRef == null) { throw new NullReferenceException(); }
                var r = weakRef.Target as ReportViewModel;
                if (r == null) { throw new NullReferenceException(); }
                return r;
            }
        }
        /// <summary>
        /// Each module below is created once, at type initialization, and lives for the whole
        /// process; the timer, exit and error handlers reach them through these properties.
        /// </summary>
        internal static ReportDataModel DataModel { get { return App.reportDataModel; } }
        static ReportDataModel reportDataModel = new ReportDataModel();
        internal static UsersModule UsersModule { get { return App.usersModule; } }
        static UsersModule usersModule = new UsersModule();
        internal static LayoutsModule LayoutsModule { get { return App.layoutsModule; } }
        static LayoutsModule layoutsModule = new LayoutsModule();
        internal static PageMasterGrafixModule PageMasterGrafixModule { get { return App.pageMasterGrafixModule; } }
        static PageMasterGrafixModule pageMasterGrafixModule = new PageMasterGrafixModule();
        internal static PageNumberingModule PageNumberingModule { get { return App.pageNumberingModule; } }
        static PageNumberingModule pageNumberingModule = new PageNumberingModule();
        internal static PathConfigModule PathConfigModule { get { return App.pathConfigModule; } }
        static PathConfigModule pathConfigModule = new PathConfigModule();
        internal static OutputModule OutputModule { get { return App.outputModule; } }
        static OutputModule outputModule = new OutputModule();
        internal static OriginModule OriginModule { get { return App.originModule; } }
        static OriginModule originModule = new OriginModule();
        internal static HelpModule HelpModule { get { return App.helpModule; } }
        static HelpModule helpModule = new HelpModule();
        internal static DocumentGenerator GeneratorModule { get { return App.generatorModule; } }
        static DocumentGenerator generatorModule = new DocumentGenerator();
        internal static LanguageModule LanguageModule { get { return App.languageModule; } }
        static LanguageModule languageModule = new LanguageModule();
        internal static HighlightModule HighlightModule { get { return App.highlightModule; } }
        static HighlightModule highlightModule = new HighlightModule();
        internal static OutlineModule OutlineModule { get { return App.outlineModule; } }
        static OutlineModule outlineModule = new OutlineModule();
        /// <summary>
        /// Stored by waitingTimer_Tick just before a reload.
        /// </summary>
        internal static ReloadState ReloadState { get { return App.reloadState; } }
        static ReloadState reloadState = new ReloadState();
        #endregion
    }//class

}//namespace
