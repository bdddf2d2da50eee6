/*
 * Exports the report as RTF in two stages. A BackgroundWorker builds a DOCX into a temporary file
 * with the Docx Writer, reporting progress to the status bar; when it completes, Word automation
 * opens that file, saves it as RTF at the chosen path and the temporary file is deleted. The
 * target path comes from the caller or a save dialog, and a locked target cancels the export. When
 * the application was started in RTF print mode, the process exits with code 0 after the export
 * finishes, fails or is cancelled.
 */
using SolreVex.Report.Docx;
using SolreVex.Report.Tools;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using SolreVex.Utensils;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using Word = Microsoft.Office.Interop.Word;

namespace SolreVex.Report.Output
{
    public class RtfWriting
    {
        /// <summary>
        /// Static, so the last chosen target path is shared by all instances;
        /// CanExecuteQuietExportToRtf treats an empty value as no path.
        /// </summary>
        private static string outputRtfFilePath = "";
        private BackgroundWorker DocxBackgroundWorker { get; set; }



        public static String OutputRtfFilePath
        {
            get { return outputRtfFilePath; }
            private set { outputRtfFilePath = value; }
        }



        public static bool HasInstalledMicrosoftWord()
        {
            // Word counts as installed when its COM ProgID resolves to a type.
            return Type.GetTypeFromProgID("Word.Application") != null;
        }



        public static bool CanExecuteExportToRtf()
        {
            return (HasInstalledMicrosoftWord() && Printing.CanPrint() && Helper.IsPaidLicense());
        }

        public static bool CanExecuteQuietExportToRtf()
        {
            // Also requires that an earlier export has stored a target path.
            return (CanExecuteExportToRtf() && !string.IsNullOrEmpty(OutputRtfFilePath));
        }


        private void ReportDocxStatusProgress(int progressValue)
        {
            // Progress is dropped when no worker exists; the call comes from the worker thread and
            // ReportProgress forwards it to docxBackgroundWorker_ProgressChanged.
            if (DocxBackgroundWorker != null)
            {
                this.DocxBackgroundWorker.ReportProgress(progressValue);
            }
        }


        public void Dispose()
        {
            this.DisposeDocxBackgroundWorker();
        }


        public void DisposeDocxBackgroundWorker()
        {
            if (this.DocxBackgroundWorker != null)
            {
                this.DocxBackgroundWorker.Dispose();
            }
        }


        public void StartUpExporting(string rtfPath)
        {
            if (CanExecuteExportToRtf())
            {
                this.ExecuteExportToRtf(rtfPath);
            }
            else
            {
                // As in the PDF route, the general startup error wins; otherwise a missing paid
                // license is reported before a missing Word installation.
                var docxEx = Printing.StartUpErrorMessage();
                if (docxEx == null)
                {
                    if (!Helper.IsPaidLicense())
                    {
                        docxEx = EncodedException.DecodeMessage(6011);
                    }
                    else if (!HasInstalledMicrosoftWord())
                    {
                        docxEx = EncodedException.DecodeMessage(6014);
                    }
                }
                var appTitle = Constants.reportName;
                System.Windows.MessageBox.Show(docxEx, appTitle);
                // Ends the process with exit code 1 after the message box closes.
                System.Environment.Exit(1);
            }
        }


        public void ExecuteExportToRtf(string rtfPath)
        {
            App.ReportControl.FadeHighlightedNode();

            #region Collect required file path

            if (string.IsNullOrEmpty(rtfPath))
            {
                // With no path given, a save dialog is shown that proposes a .rtf file in the
                // input directory.
                var fileHint = Files.ProposeFileInInputDirectory(".rtf");
                var allString = (string)Application.Current.TryFindResource("MFAllFilter");
                var rtfString = (string)Application.Current.TryFindResource("MFRTFFilter");
                // If the resources read RTF and All, the final filter is "RTF (*.rtf)| *.rtf|All
                // (*.*)|*.*", an RTF entry followed by an all-files entry.
                var filter = string.Format("(*{0})| *{0}", ".rtf");
                rtfPath = Helper.GetFilePath(string.Format("{0} {1}|{2} (*.*)|*.*", rtfString, filter, allString),fileHint);
            }

            if (!string.IsNullOrEmpty(rtfPath))
            {
                // A target locked by another process is refused with a message, and the export is
                // then treated as cancelled.
                if (SolreVex.Utensils.File.IsFileLocked(rtfPath))
                {
                    var messageBoxCaption = (string)Application.Current.TryFindResource("XMFileInUseCaption");
                    Ui.MessageBox.Show(string.Format((string)Application.Current.TryFindResource("XMFileInUse"), rtfPath), messageBoxCaption);
                    rtfPath = null;
                }
            }

            #endregion

            if (!string.IsNullOrEmpty(rtfPath))
            {
                OutputRtfFilePath = rtfPath;

                // GetTempFileName creates an empty file and returns its path; the DOCX is written
                // to that path.
                var tempDocxPath = Path.GetTempFileName();

                try
                {
                    // A new export starts only when no worker exists or the previous one has
                    // finished; a request while one is running does nothing.
                    if (this.DocxBackgroundWorker == null
                        || (this.DocxBackgroundWorker != null
                        && !this.DocxBackgroundWorker.IsBusy))
                    {
                        StatusBarHelpers.SetStatus(AppStatus.DocxExporting);
                        StatusBarHelpers.SetProgressMax(100);
                        this.DocxBackgroundWorker = new BackgroundWorker();
                        this.DocxBackgroundWorker.WorkerReportsProgress = true;
                        this.DocxBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(docxBackgroundWorker_RunWorkerCompleted);
                        this.DocxBackgroundWorker.DoWork += new DoWorkEventHandler(docxBackgroundWorker_DoWork);
                        this.DocxBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.docxBackgroundWorker_ProgressChanged);

                        // Runs on the calling thread before the worker starts, so the document's
                        // user modifications are prepared before the DOCX is built.
                        App.DataModel.Document.PrepareUserModification();

                        var filePaths = new FilePaths
                        {
                            TempDocxPath = tempDocxPath,
                            RtfPath = rtfPath
                        };
                        // The paths travel to DoWork as the argument and on to the completion
                        // handler as the result.
                        this.DocxBackgroundWorker.RunWorkerAsync(filePaths);
                    }
                }
                catch (Exception ex)
                {
                    // IO failures are reported with message id 6001 naming the temporary file;
                    // anything else is wrapped with id 6012.
                    if (ex is IOException)
                    {
                        App.DebugInfo(string.Format(
                            "Error: Export RTF error at {0},\n message {1}",
                            ex.Source,
                            ex.Message));

                        var messageId = 6001;
                        string message = EncodedException.DecodeMessage(messageId, tempDocxPath);
                        throw new EncodedException(messageId, message);
                    }

                    App.DebugInfo(string.Format(
                        "Error: Export RTF error at {0},\n message {1}",
                        ex.Source,
                        ex.Message));

                    throw new EncodedException(6012, ex);
                }
            }
            else
            {
                // A cancelled or refused path in RTF print mode ends the process with exit code 0.
                if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Rtf))
                {
                    System.Environment.Exit(0);
                }
            }
        }


        private void docxBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            StatusBarHelpers.SetProgressValue(e.ProgressPercentage);
        }


        /// <summary>
        /// Gets or sets the docx writing.
        /// </summary>
        public global::SolreVex.Report.Docx.Writer Writer
        {
            get { return App.OutputModule.DocxWriting.Writer; }
            private set { App.OutputModule.DocxWriting.Writer = value; }
        }


        void docxBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sets the worker thread's culture to Constants.Culture so the DOCX content is
            // formatted with it rather than with the thread's own culture.
            Thread.CurrentThread.CurrentCulture = Constants.Culture;

            var filePaths = e.Argument as FilePaths;

            if (filePaths != null)
            {
                // The writer is published through the shared DocxWriting module while it runs and
                // cleared afterwards; its progress callback feeds ReportDocxStatusProgress.
                this.Writer = new global::SolreVex.Report.Docx.Writer(this.ReportDocxStatusProgress);
                this.Writer.CreateDoc(filePaths.TempDocxPath);
                this.Writer = null;
            }
            // Passes the paths through unchanged so the completion handler can convert the
            // temporary file.
            e.Result = e.Argument;
        }


        private class FilePaths
        {
            public string TempDocxPath;
            public string RtfPath;
        }


        void docxBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this on the context that called RunWorkerAsync, so the
            // status bar and Word automation are used from that thread.
            StatusBarHelpers.SetStatus(AppStatus.Ready);

            if (e.Error != null)
            {
                // On a DOCX failure the worker is disposed; in RTF print mode the process exits
                // with 0 before the error could be rethrown, otherwise the error is rethrown here.
                this.DisposeDocxBackgroundWorker();

                // Finally finish Print process
                if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Rtf))
                {
                    System.Environment.Exit(0);
                }

                throw e.Error;
            }
            var filePaths = e.Result as FilePaths;
            if (filePaths != null)
            {

                // Word is checked again here; without it the temporary DOCX is neither converted
                // nor deleted.
                if (HasInstalledMicrosoftWord())
                {
                    //convert the temporary docx file to rtf
                    Word.Application oDoc = new Word.Application();
                    if (oDoc != null)
                    {
                        Thread.Sleep(500);
                        // Opens the temporary DOCX, saves it as RTF at the target path, closes it
                        // without saving the DOCX, then quits Word.
                        Word._Document document = oDoc.Documents.Open(filePaths.TempDocxPath);
                        document.SaveAs(filePaths.RtfPath, Word.WdSaveFormat.wdFormatRTF);
                        document.Close(Word.WdSaveOptions.wdDoNotSaveChanges);
                        ((Word._Application)oDoc).Quit();
                    }

                    // The temporary file is deleted only after Word has saved the RTF.
                    System.IO.File.Delete(filePaths.TempDocxPath);
                }

                //Open the explorer if user has click at the UI, don't open it when command line use silent
                if (!App.StartupArguments.IsQuiet && System.IO.File.Exists(filePaths.RtfPath))
                {
                    SolreVex.Utensils.Explorer.OpenFolderAndSelectFile(filePaths.RtfPath);
                }
            }
            // The worker is disposed after a successful run as well, before the possible process
            // exit.
            this.DisposeDocxBackgroundWorker();

            // Finally finish Print process
            if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Rtf))
            {
                System.Environment.Exit(0);
            }
        }
    }

}
