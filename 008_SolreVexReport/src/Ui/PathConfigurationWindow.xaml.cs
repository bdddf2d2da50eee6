/*
 * Window that shows and edits six configured locations: the Grafix configuration file, the texts
 * vault file, the user and company layout directories, and the user and company page master files.
 * Each location has a string property and two flags, one for whether it differs from the Registry
 * default and one for whether it exists on disk. The string setter recomputes both flags, persists
 * the value through Registry and raises PropertyChanged for the bindings. Chooser, resetter and
 * creator commands open WinForms dialogs and pass their result back through those setters, which
 * ignore null or empty results, so a cancelled dialog changes nothing.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using SolreVex.Report.Utils;
using Path = System.IO.Path;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Interaction logic for PathConfigurationWindow.xaml
    /// </summary>
    public partial class PathConfigurationWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields come in threes per location: the path, its not-default flag and its
        /// existence flag. Only the property setters below write them.
        /// </summary>
        private string grafixConfigFilePath;
        private bool isNotDefaultGrafixConfigFile;
        private bool existsGrafixConfigFilePath;

        private string textsFilePath;
        private bool isNotDefaultTextsFilePath;
        private bool existsTextsFilePath;

        private string layoutsUserDir;
        private bool isNotDefaultLayoutsUserDir;
        private bool existsLayoutsUserDir;

        private string layoutsCompanyDir;
        private bool isNotDefaultLayoutsCompanyDir;
        private bool existsLayoutsCompanyDir;

        private string pageMasterUserFile;
        private bool isNotDefaultPageMasterUserFile;
        private bool hasPageMasterUserFile;

        private string pageMasterCompanyFile;
        private bool isNotDefaultPageMasterCompanyFile;
        private bool existsPageMasterCompanyFile;

        public PathConfigurationWindow()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            // The XAML binds to the properties and commands declared on this window itself.
            this.DataContext = this; //For binded properties
            // Going through the setters fills in the flags as well and writes each loaded value
            // back through Registry. The Grafix setter does this only when the value is
            // non-default and exists.
            this.GrafixConfigFilePath = Registry.GetActiveRtGrafixConfigurationFile();
            this.TextsFilePath = Registry.GetActiveTextsVaultFile();
            this.LayoutsUserDir = Registry.GetActiveLayoutsUserDir();
            this.LayoutsCompanyDir = Registry.GetActiveLayoutsCompanyDir();
            this.PageMasterUserFile = Registry.GetActivePageMasterUserFile();
            this.PageMasterCompanyFile = Registry.GetActivePageMasterCompanyFile();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public string GrafixConfigFilePath
        {
            get
            {
                return this.grafixConfigFilePath;
            }
            set
            {
                // Null, empty or unchanged values are ignored, so a cancelled dialog or a repeated
                // value causes no flag update, no store and no notification.
                if (!string.IsNullOrEmpty(value) && value != this.grafixConfigFilePath)
                {
                    this.grafixConfigFilePath = value;
                    // This is plain ordinal string comparison, so a path that differs from the
                    // default only in letter case or separators counts as non-default.
                    this.IsNotDefaultGrafixConfigFile = this.grafixConfigFilePath != Registry.GetDefaultRtGrafixConfigurationFile();
                    this.ExistsGrafixConfigFilePath = System.IO.File.Exists(this.grafixConfigFilePath);
                    // Unlike the other five locations, the Grafix path is stored only when it is a
                    // custom file that exists. A default or missing path leaves the stored user
                    // value as it is.
                    if (this.IsNotDefaultGrafixConfigFile && this.ExistsGrafixConfigFilePath)
                    {
                        Registry.SetUserRtGrafixConfigurationFile(this.grafixConfigFilePath);
                    }
                    this.OnPropertyChanged("GrafixConfigFilePath");
                }
            }
        }

        /// <summary>
        /// Flag setters notify only on a real change. The matching resetter's CanExecute reads this
        /// flag.
        /// </summary>
        public bool IsNotDefaultGrafixConfigFile
        {
            get
            {
                return this.isNotDefaultGrafixConfigFile;
            }
            set
            {
                if (value != this.isNotDefaultGrafixConfigFile)
                {
                    this.isNotDefaultGrafixConfigFile = value;
                    this.OnPropertyChanged("IsNotDefaultGrafixConfigFile");
                }
            }
        }

        /// <summary>
        /// Set by the path setter from File.Exists, so a path to a missing file leaves it false.
        /// </summary>
        public bool ExistsGrafixConfigFilePath
        {
            get
            {
                return this.existsGrafixConfigFilePath;
            }
            set
            {
                if (value != this.existsGrafixConfigFilePath)
                {
                    this.existsGrafixConfigFilePath = value;
                    this.OnPropertyChanged("ExistsGrafixConfigFilePath");
                }
            }
        }

        /// <summary>
        /// Each get builds a new command. Its CanExecute comes from
        /// App.ViewModel.CommandAlwaysCanExecute, unlike the resetters, which check the not-default
        /// flag.
        /// </summary>
        public ICommand GrafixConfigFileChooser
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // A custom file suggests its own folder and name, while the default suggests
                    // the user directory with no file name.
                    var suggestedDir = this.IsNotDefaultGrafixConfigFile ? Path.GetDirectoryName(this.GrafixConfigFilePath) : Registry.GetUserDirectoryPath();
                    var suggestedFile = this.IsNotDefaultGrafixConfigFile ? Path.GetFileName(this.GrafixConfigFilePath) : ""; //no suggestion to file name if default
                    var filter = "(*.xml)|*.xml|(*.*)|*.*";
                    // ChooseFile returns null on cancel, which the setter ignores, so the flags
                    // keep their previous values.
                    this.GrafixConfigFilePath = this.ChooseFile(suggestedDir, suggestedFile, filter);
                    // Choosing the default file clears a stored custom file.
                    if (!this.IsNotDefaultGrafixConfigFile && Registry.GetUserRtGrafixConfigurationFile() != null)
                    {
                        Registry.ClearUserRtGrafixConfigurationFile();
                    }
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        /// <summary>
        /// The resetter can run only while a non-default Grafix file is active.
        /// </summary>
        public ICommand GrafixConfigFileResetter
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // Setting the default first turns IsNotDefaultGrafixConfigFile off. The clear
                    // then removes any stored custom path, which the setter never stores for the
                    // default.
                    this.GrafixConfigFilePath = Registry.GetDefaultRtGrafixConfigurationFile();
                    Registry.ClearUserRtGrafixConfigurationFile();
                }, () => this.IsNotDefaultGrafixConfigFile); //CanExecute
            }
        }

        /// <summary>
        /// A save dialog picks the target, suggesting the default file's name in the user
        /// directory. The default configuration is copied into the new path, which then becomes
        /// active.
        /// </summary>
        public ICommand GrafixConfigFileCreater
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    var suggestedDir = Registry.GetUserDirectoryPath();
                    var suggestedFile = Path.GetFileName(Registry.GetDefaultRtGrafixConfigurationFile());
                    var filter = "(*.xml)|*.xml|(*.*)|*.*";
                    var createdFile = this.CreateFile(suggestedDir, suggestedFile, filter);
                    // On cancel, CreateFile returns an empty string. The setter would ignore it,
                    // but without this return the copy would still run with an empty path.
                    if (string.IsNullOrEmpty(createdFile))
                    {
                        return;
                    }
                    // Copying before the setter runs means its File.Exists check already sees the
                    // new file, so the path counts as existing and passes the store condition.
                    Registry.CopyRtGrafixDefaultConfigFile(createdFile);
                    this.GrafixConfigFilePath = createdFile;
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public string TextsFilePath
        {
            get
            {
                return this.textsFilePath;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != this.textsFilePath)
                {
                    this.textsFilePath = value;
                    // The texts path is stored before the flags are computed, whether or not it is
                    // the default or exists.
                    Registry.SetUserTextsVaultFile(this.textsFilePath);
                    this.IsNotDefaultTextsFilePath = this.textsFilePath != Registry.GetDefaultTextsVaultFile();
                    this.ExistsTextsFilePath = System.IO.File.Exists(this.textsFilePath);
                    this.OnPropertyChanged("TextsFilePath");
                }
            }
        }

        public bool IsNotDefaultTextsFilePath
        {
            get
            {
                return this.isNotDefaultTextsFilePath;
            }
            set
            {
                if (value != this.isNotDefaultTextsFilePath)
                {
                    this.isNotDefaultTextsFilePath = value;
                    this.OnPropertyChanged("IsNotDefaultTextsFilePath");
                }
            }
        }

        public bool ExistsTextsFilePath
        {
            get
            {
                return this.existsTextsFilePath;
            }
            set
            {
                if (value != this.existsTextsFilePath)
                {
                    this.existsTextsFilePath = value;
                    this.OnPropertyChanged("ExistsTextsFilePath");
                }
            }
        }

        public ICommand TextsFilePathChooser
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    var suggestedDir = this.IsNotDefaultTextsFilePath ? Path.GetDirectoryName(this.TextsFilePath) : Registry.GetUserDirectoryPath();
                    var suggestedFile = this.IsNotDefaultTextsFilePath ? Path.GetFileName(this.TextsFilePath) : ""; //no suggestion to file name if default
                    var filter = "(*.xml)|*.xml|(*.*)|*.*";
                    // Uses the same suggestion rule as the Grafix chooser. No clearing step
                    // follows, because this setter has already stored whatever was chosen.
                    this.TextsFilePath = this.ChooseFile(suggestedDir, suggestedFile, filter);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public ICommand TextsFilePathResetter
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    this.TextsFilePath = Registry.GetDefaultTextsVaultFile();
                    // Clearing must come after the setter, because the setter itself stores the
                    // default path it receives.
                    Registry.ClearUserTextsVaultFile();
                }, () => this.IsNotDefaultTextsFilePath); //CanExecute
            }
        }

        public ICommand TextsFilePathCreater
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    var suggestedDir = Registry.GetUserDirectoryPath();
                    // The suggested name comes from Constants rather than from the default vault
                    // file's name.
                    var suggestedFile = Constants.textsVaultDefaultFileName; //Default file name
                    var filter = "(*.xml)|*.xml|(*.*)|*.*";
                    var createdFile = this.CreateFile(suggestedDir, suggestedFile, filter);
                    // Cancel yields an empty string, and returning here keeps the vault from being
                    // created with no path.
                    if (string.IsNullOrEmpty(createdFile))
                    {
                        return;
                    }
                    this.TextsFilePath = createdFile;
                    Registry.CreateEmptyTextsVault(this.TextsFilePath);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public string LayoutsUserDir
        {
            get
            {
                return this.layoutsUserDir;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != this.layoutsUserDir)
                {
                    this.layoutsUserDir = value;
                    // Stored even when the folder does not exist; only the existence flag records
                    // that.
                    Registry.SetUserLayoutsUserDir(this.layoutsUserDir);
                    this.IsNotDefaultLayoutsUserDir = this.layoutsUserDir != Registry.GetDefaultLayoutsUserDir();
                    // Directory.Exists is used here because this location is a folder, not a file.
                    this.ExistsLayoutsUserDir = System.IO.Directory.Exists(this.layoutsUserDir);
                    this.OnPropertyChanged("LayoutsUserDir");
                }
            }
        }

        public bool IsNotDefaultLayoutsUserDir
        {
            get
            {
                return this.isNotDefaultLayoutsUserDir;
            }
            set
            {
                if (value != this.isNotDefaultLayoutsUserDir)
                {
                    this.isNotDefaultLayoutsUserDir = value;
                    this.OnPropertyChanged("IsNotDefaultLayoutsUserDir");
                }
            }
        }

        public bool ExistsLayoutsUserDir
        {
            get
            {
                return this.existsLayoutsUserDir;
            }
            set
            {
                if (value != this.existsLayoutsUserDir)
                {
                    this.existsLayoutsUserDir = value;
                    this.OnPropertyChanged("ExistsLayoutsUserDir");
                }
            }
        }

        public ICommand LayoutsUserDirChooser
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // GetDirectoryName of a folder gives its parent, so a current value of
                    // C:\Reports\Layouts suggests C:\Reports and the browser opens one level up.
                    var suggestedDir = this.IsNotDefaultLayoutsUserDir ? Path.GetDirectoryName(this.LayoutsUserDir) : Registry.GetUserDirectoryPath();
                    // ChooseDirectory returns null on cancel, which the setter leaves unchanged.
                    this.LayoutsUserDir = this.ChooseDirectory(suggestedDir);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public ICommand LayoutsUserDirResetter
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    this.LayoutsUserDir = Registry.GetDefaultLayoutsUserDir();
                    // As with the other resetters, the clear follows the setter so the stored
                    // default is removed, not re-stored.
                    Registry.ClearUserLayoutsUserDir();
                }, () => this.IsNotDefaultLayoutsUserDir); //CanExecute
            }
        }

        public string LayoutsCompanyDir
        {
            get
            {
                return this.layoutsCompanyDir;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != this.layoutsCompanyDir)
                {
                    this.layoutsCompanyDir = value;
                    // Uses the same store-then-flag order as LayoutsUserDir, compared against the
                    // company default.
                    Registry.SetUserLayoutsCompanyDir(this.layoutsCompanyDir);
                    this.IsNotDefaultLayoutsCompanyDir = this.layoutsCompanyDir != Registry.GetDefaultLayoutsCompanyDir();
                    this.ExistsLayoutsCompanyDir = System.IO.Directory.Exists(this.layoutsCompanyDir);
                    this.OnPropertyChanged("LayoutsCompanyDir");
                }
            }
        }

        public bool IsNotDefaultLayoutsCompanyDir
        {
            get
            {
                return this.isNotDefaultLayoutsCompanyDir;
            }
            set
            {
                if (value != this.isNotDefaultLayoutsCompanyDir)
                {
                    this.isNotDefaultLayoutsCompanyDir = value;
                    this.OnPropertyChanged("IsNotDefaultLayoutsCompanyDir");
                }
            }
        }

        public bool ExistsLayoutsCompanyDir
        {
            get
            {
                return this.existsLayoutsCompanyDir;
            }
            set
            {
                if (value != this.existsLayoutsCompanyDir)
                {
                    this.existsLayoutsCompanyDir = value;
                    this.OnPropertyChanged("ExistsLayoutsCompanyDir");
                }
            }
        }

        public ICommand LayoutsCompanyDirChooser
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // With no custom value, this suggests the company directory rather than the
                    // user directory.
                    var suggestedDir = this.IsNotDefaultLayoutsCompanyDir ? Path.GetDirectoryName(this.LayoutsCompanyDir) : Registry.GetCompanyDirectoryPath();
                    this.LayoutsCompanyDir = this.ChooseDirectory(suggestedDir);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public ICommand LayoutsCompanyDirResetter
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    this.LayoutsCompanyDir = Registry.GetDefaultLayoutsCompanyDir();
                    // Clearing after the setter again removes the value the setter has just
                    // stored.
                    Registry.ClearUserLayoutsCompanyDir();
                }, () => this.IsNotDefaultLayoutsCompanyDir); //CanExecute
            }
        }

        public string PageMasterUserFile
        {
            get
            {
                return this.pageMasterUserFile;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != this.pageMasterUserFile)
                {
                    this.pageMasterUserFile = value;
                    // Stored on every accepted change, including the default itself.
                    Registry.SetUserPageMasterUserFile(this.pageMasterUserFile);
                    this.IsNotDefaultPageMasterUserFile = this.pageMasterUserFile != Registry.GetDefaultPageMasterUserFile();
                    this.ExistsPageMasterUserFile = File.Exists(this.pageMasterUserFile);
                    this.OnPropertyChanged("PageMasterUserFile");
                }
            }
        }

        public bool IsNotDefaultPageMasterUserFile
        {
            get
            {
                return this.isNotDefaultPageMasterUserFile;
            }
            set
            {
                if (value != this.isNotDefaultPageMasterUserFile)
                {
                    this.isNotDefaultPageMasterUserFile = value;
                    this.OnPropertyChanged("IsNotDefaultPageMasterUserFile");
                }
            }
        }

        public bool ExistsPageMasterUserFile
        {
            get
            {
                // The flag is held in the hasPageMasterUserFile field.
                return this.hasPageMasterUserFile;
            }
            set
            {
                if (value != this.hasPageMasterUserFile)
                {
                    this.hasPageMasterUserFile = value;
                    this.OnPropertyChanged("ExistsPageMasterUserFile");
                }
            }
        }

        public ICommand PageMasterUserFileChooser
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // With the default active, this suggests the default page master user
                    // directory and the file name of the shared default page master.
                    var suggestedDir = this.IsNotDefaultPageMasterUserFile ? Path.GetDirectoryName(this.PageMasterUserFile) : Registry.GetDefaultPageMasterUserDir();
                    var suggestedFile = this.IsNotDefaultPageMasterUserFile ? Path.GetFileName(this.PageMasterUserFile) : Path.GetFileName(Registry.GetPageMasterDefaultFile());
                    // Formats to the filter (*.rtpm)|*.rtpm, so only page master files are listed.
                    var filter = string.Format("(*{0})|*{0}", ".rtpm");
                    this.PageMasterUserFile = this.ChooseFile(suggestedDir, suggestedFile, filter);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public ICommand PageMasterUserFileResetter
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    this.PageMasterUserFile = Registry.GetDefaultPageMasterUserFile();
                    // The clear follows the setter so the default path the setter stored is
                    // removed.
                    Registry.ClearUserPageMasterUserFile();
                }, () => this.IsNotDefaultPageMasterUserFile); //CanExecute
            }
        }

        public ICommand PageMasterUserFileCreater
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    var suggestedDir = Registry.GetUserDirectoryPath();
                    // Suggests the user directory together with the default page master's file
                    // name.
                    var suggestedFile = Path.GetFileName(Registry.GetPageMasterDefaultFile()); //Default file name in default location
                    var filter = string.Format("(*{0})|*{0}", ".rtpm");
                    var createdFile = this.CreateFile(suggestedDir, suggestedFile, filter);
                    // Cancel yields an empty string, and returning skips both the setter and the
                    // copy.
                    if (string.IsNullOrEmpty(createdFile))
                    {
                        return;
                    }
                    this.PageMasterUserFile = createdFile;
                    // Fills the new file with a copy of the default page master.
                    Registry.CopyPageMasterDefaultFile(this.PageMasterUserFile);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public string PageMasterCompanyFile
        {
            get
            {
                return this.pageMasterCompanyFile;
            }
            set
            {
                if (!string.IsNullOrEmpty(value) && value != this.pageMasterCompanyFile)
                {
                    this.pageMasterCompanyFile = value;
                    // Stored on every accepted change, default included, exactly like the user
                    // page master.
                    Registry.SetUserPageMasterCompanyFile(this.pageMasterCompanyFile);
                    this.IsNotDefaultPageMasterCompanyFile = this.pageMasterCompanyFile != Registry.GetDefaultPageMasterCompanyFile();
                    this.ExistsPageMasterCompanyFile = File.Exists(this.pageMasterCompanyFile);
                    this.OnPropertyChanged("PageMasterCompanyFile");
                }
            }
        }

        public bool IsNotDefaultPageMasterCompanyFile
        {
            get
            {
                return this.isNotDefaultPageMasterCompanyFile;
            }
            set
            {
                if (value != this.isNotDefaultPageMasterCompanyFile)
                {
                    this.isNotDefaultPageMasterCompanyFile = value;
                    this.OnPropertyChanged("IsNotDefaultPageMasterCompanyFile");
                }
            }
        }

        public bool ExistsPageMasterCompanyFile
        {
            get
            {
                return this.existsPageMasterCompanyFile;
            }
            set
            {
                if (value != this.existsPageMasterCompanyFile)
                {
                    this.existsPageMasterCompanyFile = value;
                    this.OnPropertyChanged("ExistsPageMasterCompanyFile");
                }
            }
        }

        public ICommand PageMasterCompanyFileChooser
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // With the default active, this suggests the default page master company
                    // directory instead of the user one.
                    var suggestedDir = this.IsNotDefaultPageMasterCompanyFile ? Path.GetDirectoryName(this.PageMasterCompanyFile) : Registry.GetDefaultPageMasterCompanyDir();
                    var suggestedFile = this.IsNotDefaultPageMasterCompanyFile ? Path.GetFileName(this.PageMasterCompanyFile) : Path.GetFileName(Registry.GetPageMasterDefaultFile());
                    var filter = string.Format("(*{0})|*{0}", ".rtpm");
                    this.PageMasterCompanyFile = this.ChooseFile(suggestedDir, suggestedFile, filter);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }

        public ICommand PageMasterCompanyFileResetter
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    this.PageMasterCompanyFile = Registry.GetDefaultPageMasterCompanyFile();
                    // Clearing after the setter removes the company value the setter has just
                    // stored.
                    Registry.ClearUserPageMasterCompanyFile();
                }, () => this.IsNotDefaultPageMasterCompanyFile); //CanExecute
            }
        }

        public ICommand PageMasterCompanyFileCreater
        {
            get
            {
                return new DelegateCommand(() => { //Execute
                    // Company creation starts in the company directory, unlike the user creator,
                    // which starts in the user directory.
                    var suggestedDir = Registry.GetCompanyDirectoryPath();
                    var suggestedFile = Path.GetFileName(Registry.GetPageMasterDefaultFile()); //Default file name in default location
                    var filter = string.Format("(*{0})|*{0}", ".rtpm");
                    var createdFile = this.CreateFile(suggestedDir, suggestedFile, filter);
                    if (string.IsNullOrEmpty(createdFile))
                    {
                        return;
                    }
                    this.PageMasterCompanyFile = createdFile;
                    // Copies the default page master to the new company path after the setter has
                    // accepted it.
                    Registry.CopyPageMasterDefaultFile(this.PageMasterCompanyFile);
                }, App.ViewModel.CommandAlwaysCanExecute);
            }
        }


        /// <summary>
        /// Open dialog with CheckFileExists and CheckPathExists set, so OK only returns a path to
        /// an existing file. Cancel returns null.
        /// </summary>
        private string ChooseFile(string suggestedDir, string suggestedFile, string filter)
        {
            var p = new System.Windows.Forms.OpenFileDialog();
            p.FileName = suggestedFile;
            p.InitialDirectory = suggestedDir;
            p.CheckFileExists = true;
            p.CheckPathExists = true;
            p.Filter = filter;
            if (p.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return p.FileName;
            }
            return null;
        }

        /// <summary>
        /// Save dialog, so the chosen file need not exist, and the dialog itself writes nothing.
        /// Cancel returns an empty string, which every creator command tests before writing.
        /// </summary>
        private string CreateFile(string suggestedDir, string suggestedFile, string filter)
        {
            var p = new System.Windows.Forms.SaveFileDialog();
            p.InitialDirectory = suggestedDir;
            p.FileName = suggestedFile;
            p.Filter = filter;
            if (p.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return p.FileName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Folder browser that preselects the suggested path and allows new folders. Cancel returns
        /// null.
        /// </summary>
        private string ChooseDirectory(string suggestedDir)
        {
            var folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.SelectedPath = suggestedDir;
            folderBrowser.ShowNewFolderButton = true;
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return folderBrowser.SelectedPath;
            }
            return null;
        }

        /// <summary>
        /// Bindings subscribe here. Each setter raises this event only when its value actually
        /// changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Callers pass property names as literal strings, so renaming a property means updating
        /// its string as well, or bound views stop refreshing.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(property));
        }

    }
}
