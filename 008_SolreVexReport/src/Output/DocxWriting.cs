using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;

namespace SolreVex.Report.Output
{
    /// <summary>
    /// Exports the report to a Word document (OpenXML) on a background worker, the same course
    /// as RtfWriting without the Word conversion. The running Docx.Writer is published through
    /// Writer, where the layout elements find it while they add their parts.
    /// </summary>
    public class DocxWriting
    {
        /// <summary>
        /// Static, so the chosen path is shared by all instances. It stays empty until the first
        /// export, which keeps CanExecuteQuietExportToDocx false.
        /// </summary>
        private static string outputDocxFilePath = "";
        private BackgroundWorker DocxBackgroundWorker { get; set; }

        public static string OutputDocxFilePath
        {
            get { return outputDocxFilePath; }
            private set { outputDocxFilePath = value; }
        }

        /// <summary>
        /// The writer of the export in progress, or null.
        /// </summary>
        public global::SolreVex.Report.Docx.Writer Writer { get; set; }

        /// <summary>
        /// An editable export needs a paid licence, like RTF (which is written through DOCX).
        /// </summary>
        public static bool CanExecuteExportToDocx()
        {
            return Printing.CanPrint() && Helper.IsPaidLicense();
        }

        public static bool CanExecuteQuietExportToDocx()
        {
            return CanExecuteExportToDocx() && !string.IsNullOrEmpty(OutputDocxFilePath);
        }

        private void ReportDocxStatusProgress(int progressValue)
        {
            if (DocxBackgroundWorker != null)
            {
                this.DocxBackgroundWorker.ReportProgress(progressValue);
            }
        }

        public void Dispose()
        {
            this.DisposeDocxBackgroundWorker();
        }

        private void DisposeDocxBackgroundWorker()
        {
            if (this.DocxBackgroundWorker != null)
            {
                this.DocxBackgroundWorker.Dispose();
            }
        }

        public void StartUpExporting(string docxPath)
        {
            if (CanExecuteExportToDocx())
            {
                this.ExecuteExportToDocx(docxPath);
            }
            else
            {
                // A general start-up error comes first, then the license. The message is shown and
                // the process ends with exit code 1.
                var docxEx = Printing.StartUpErrorMessage();
                if (docxEx == null && !Helper.IsPaidLicense())
                {
                    docxEx = EncodedException.DecodeMessage(6011);
                }
                var appTitle = Constants.reportName;
                System.Windows.MessageBox.Show(docxEx, appTitle);
                System.Environment.Exit(1);
            }
        }

        /// <summary>
        /// An empty path asks for one; a cancelled dialog or a locked target ends the export (and
        /// the process in DOCX start-up mode).
        /// </summary>
        public void ExecuteExportToDocx(string docxPath)
        {
            App.ReportControl.FadeHighlightedNode();

            if (string.IsNullOrEmpty(docxPath))
            {
                var fileHint = Files.ProposeFileInInputDirectory(Constants.FILE_EXTENSION_DOCX);
                var allString = (string)Application.Current.TryFindResource("MFAllFilter");
                var docxString = (string)Application.Current.TryFindResource("MFDOCXFilter");
                var filter = string.Format("(*{0})| *{0}", Constants.FILE_EXTENSION_DOCX);
                docxPath = Helper.GetFilePath(string.Format("{0} {1}|{2} (*.*)|*.*", docxString, filter, allString), fileHint);
            }

            if (!string.IsNullOrEmpty(docxPath) && SolreVex.Utensils.File.IsFileLocked(docxPath))
            {
                var messageBoxCaption = (string)Application.Current.TryFindResource("XMFileInUseCaption");
                Ui.MessageBox.Show(string.Format((string)Application.Current.TryFindResource("XMFileInUse"), docxPath), messageBoxCaption);
                docxPath = null;
            }

            if (string.IsNullOrEmpty(docxPath))
            {
                if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Docx))
                {
                    System.Environment.Exit(0);
                }
                return;
            }

            OutputDocxFilePath = docxPath;

            // While a worker is busy, the request does nothing further.
            if (this.DocxBackgroundWorker != null && this.DocxBackgroundWorker.IsBusy)
            {
                return;
            }
            StatusBarHelpers.SetStatus(AppStatus.DocxExporting);
            StatusBarHelpers.SetProgressMax(100);
            this.DocxBackgroundWorker = new BackgroundWorker();
            this.DocxBackgroundWorker.WorkerReportsProgress = true;
            this.DocxBackgroundWorker.DoWork += docxBackgroundWorker_DoWork;
            this.DocxBackgroundWorker.ProgressChanged += (sender, e) => StatusBarHelpers.SetProgressValue(e.ProgressPercentage);
            this.DocxBackgroundWorker.RunWorkerCompleted += docxBackgroundWorker_RunWorkerCompleted;

            // Runs on the UI thread before the background work begins.
            App.DataModel.Document.PrepareUserModification();

            this.DocxBackgroundWorker.RunWorkerAsync(docxPath);
        }

        private void docxBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background threads do not take the UI thread's culture.
            Thread.CurrentThread.CurrentCulture = Constants.Culture;
            var docxPath = (string)e.Argument;
            try
            {
                this.Writer = new global::SolreVex.Report.Docx.Writer(this.ReportDocxStatusProgress);
                this.Writer.CreateDoc(docxPath);
            }
            finally
            {
                this.Writer = null;
            }
            e.Result = docxPath;
        }

        private void docxBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StatusBarHelpers.SetStatus(AppStatus.Ready);
            this.DisposeDocxBackgroundWorker();

            if (e.Error != null)
            {
                if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Docx))
                {
                    System.Environment.Exit(1);
                }
                App.DebugInfo(string.Format("Error: Export DOCX error at {0},\n message {1}", e.Error.Source, e.Error.Message));
                if (e.Error is EncodedException)
                {
                    throw e.Error;
                }
                throw new EncodedException(6000, e.Error.Message, e.Error);
            }

            var docxPath = e.Result as string;
            if (!App.StartupArguments.IsQuiet && System.IO.File.Exists(docxPath))
            {
                SolreVex.Utensils.Explorer.OpenFolderAndSelectFile(docxPath);
            }

            if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Docx))
            {
                System.Environment.Exit(0);
            }
        }
    }
}
