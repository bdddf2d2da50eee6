/*
 * A WPF dialog that collects an XPS file path, an insert mode and a count flag, and uses itself as
 * the binding DataContext. The single RefAddingMode value is shown through three boolean
 * properties so the view can offer it as mutually exclusive options, and every change of the mode
 * raises notifications for all three. The second constructor pre-fills the fields from an
 * InsertInfoRef. The Insert button trims the path and closes with DialogResult true only when that
 * path names an existing file with an .xps extension; otherwise it shows a resource message and
 * the dialog stays open.
 */
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// RefInsertWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class RefInsertWindow : BaseWindow, INotifyPropertyChanged
    {
        private string xpsFilePath;
        public string XpsFilePath
        {
            get { return xpsFilePath; }
            set { xpsFilePath = value;
            NotifyPropertyChanged("XpsFilePath");
            }
        }

        private RefAddingMode insertMode;
        public RefAddingMode InsertMode
        {
            get { return insertMode; }
            set { insertMode = value;
            // Notifications go to the three boolean views rather than to InsertMode, so whichever
            // option was on and the one now on both refresh.
            NotifyPropertyChanged("IsIntactInsertMode");
            NotifyPropertyChanged("IsShrunkInsertMode");
            NotifyPropertyChanged("IsReplaceInsertMode");
            }
        }

        public bool IsIntactInsertMode
        {
            get { return InsertMode == RefAddingMode.Intact; }
            // The assigned value is not read: any assignment to this property selects Intact.
            set { InsertMode = RefAddingMode.Intact; }
        }

        public bool IsShrunkInsertMode
        {
            get { return InsertMode == RefAddingMode.Shrunk; }
            set { InsertMode = RefAddingMode.Shrunk; }
        }

        public bool IsReplaceInsertMode
        {
            get { return InsertMode == RefAddingMode.Replace; }
            set { InsertMode = RefAddingMode.Replace; }
        }

        private bool isCount;
        public bool IsCount
        {
            get { return isCount; }
            set { isCount = value;
            NotifyPropertyChanged("IsCount");
            }
        }

        public RefInsertWindow()
        {
            InitializeComponent();

            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;
        }
        /// <summary>
        /// Chaining to the parameterless constructor runs InitializeComponent and sets the
        /// DataContext before the values are assigned, so their notifications reach live bindings.
        /// </summary>
        public RefInsertWindow(InsertInfoRef infoRef)
        :this()
        {
            XpsFilePath = infoRef.Url;
            InsertMode = infoRef.InsertMode;
            IsCount = infoRef.IsCount;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool ValidateXpsFile()
        {
            // File.Exists returns false for a null or empty path, so a blank entry fails here.
            if (!File.Exists(XpsFilePath) ) { return false; }
            FileInfo fileInfo = new FileInfo(XpsFilePath);
            // The extension is lower-cased first, so "Report.XPS" passes just like "report.xps".
            if (!fileInfo.Extension.ToLower().Equals(".xps")) { return false; }
            return true;
        }

        private void btnInsert_Click(object sender, RoutedEventArgs e)
        {

            // The trimmed path is written back through the property, so the text box shows the
            // value that is validated.
            XpsFilePath = (XpsFilePath ?? string.Empty).Trim();

            if (!ValidateXpsFile())
            {
                MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMInsertRefValidXPS"));
                return;
            }
            DialogResult = true;
            Close();
        }

        private void btnFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            // With ".xps" substituted the filter reads "XPS (*.xps)| *.xps".
            dialog.Filter = string.Format("XPS (*{0})| *{0}", ".xps");

            if (dialog.ShowDialog() == true)
            {
                XpsFilePath = dialog.FileName;
            }
        }

        /// <summary>
        /// The new modifier hides an inherited PropertyChanged member, and this event is the one
        /// that implements INotifyPropertyChanged.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means the null check and the call see the same
            // delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}
