namespace SolreVex.Report.Ui
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using SolreVex.Report.Tools;
    using SolreVex.Report.UserModifications;
    using SolreVex.Report.Utils;

    /// <summary>
    /// Interaction logic for ImageInsertWindow.xaml
    /// </summary>
    public partial class ImageInsertWindow : BaseWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Image origins.
        /// </summary>
        private enum ImageOrigins
        {
            Disk,
            Clipboard
        }
        
        /// <summary>
        /// Vector image extensions.
        /// </summary>
        private static readonly string[] vectorExtension = new[]
        {
            ".emf"
        };

        /// <summary>
        /// Bitmap image extensions.
        /// </summary>
        private static readonly string[] bitmapExtensions = new[]
        {
            ".bmp", 
            ".gif", 
            ".jpeg", 
            ".jpg", ".jpe", ".jfif", 
            ".png", 
            ".tiff", ".tif", 
            ".wdp"
        };

        /// <summary>
        /// Extensions for filters in open file dialog.
        /// </summary>
        /// <returns>Filter string for the open file dialog.</returns>
        private static string ImageExtensionsFilter()
        {
            // If the resource is missing, the label part of the filter is empty.
            var description = (string)System.Windows.Application.Current.TryFindResource("UMImageFiles");
            var extSelected = vectorExtension
                .Concat(bitmapExtensions)
                .ToArray();

            // Example: "*.emf;*.bmp;*.gif;...;*.wdp". Aggregate needs the array to be non-empty,
            // which the fixed lists ensure.
            var filter = extSelected.Select(a => "*" + a)
                                    .Aggregate((a, b) => a + ";" + b);
            // Produces "label (patterns)|patterns". The part before "|" is the text shown in the
            // dialog, and the part after it is the pattern the dialog applies.
            return string.Format("{0} ({1})|{1}", description, filter);
        }

        #region Image properties

        /// <summary>
        /// Image path.
        /// </summary>
        private string imagePath;

        /// <summary>
        /// Image name.
        /// </summary>
        private string imageName;

        /// <summary>
        /// Image origin.
        /// </summary>
        private ImageOrigins imageOrigin;

        /// <summary>
        /// Image save to resource directory.
        /// </summary>
        private bool? doSaveToResourceDirectory;

        /// <summary>
        /// Image can save to directory.
        /// </summary>
        private bool canSaveToDirectory;

        /// <summary>
        /// Image is vector.
        /// </summary>
        private bool isVector;
       
        /// <summary>
        /// True, if existing image is able to delete.
        /// </summary>
        public bool haveImage;

        /// <summary>
        /// Headline
        /// </summary>
        private string headline = string.Empty;

        /// <summary>
        /// Headline style.
        /// </summary>
        private string headlineStyle;

        /// <summary>
        /// Headline styles.
        /// </summary>
        private ObservableCollection<string> headlineStyles = new ObservableCollection<string>();

        /// <summary>
        /// Headline is displayed in image preview.
        /// </summary>
        private bool hidePreviewHeadline;

        /// <summary>
        /// Page width in percent.
        /// </summary>
        private double pageWidthPercent;

        /// <summary>
        /// Page width in percent list.
        /// </summary>
        private ObservableCollection<double> pageWidthPercents = new ObservableCollection<double>();

        /// <summary>
        /// Image path.
        /// </summary>
        public string ImagePath
        {
            get { return this.imagePath; }

            set
            {
                if (value != this.imagePath)
                {
                    this.imagePath = value;

                    // path is only name, not path to save
                    this.ImageName = System.IO.Path.GetFileName(this.imagePath);

                    // Only a rooted path, such as one from the file dialog, can be copied into the
                    // resource directory. A bare file name counts as already being a resource.
                    this.CanSaveToDirectory = System.IO.Path.IsPathRooted(this.imagePath);

                    if (this.CanSaveToDirectory)
                    {
                        // The checkbox is switched on only when no choice has been made yet, so an
                        // earlier user choice is kept.
                        if (!this.DoSaveToResourceDirectory.HasValue)
                        {
                            this.DoSaveToResourceDirectory = true;
                        }
                    }

                    // HaveImage must be set before CreateImageSource runs, because that method
                    // reads it to choose between the file and the placeholder.
                    this.HaveImage = System.IO.File.Exists(ResourceHelpers.RootedResourcePath(this.imagePath, false));

                    // calculate image path again
                    this.ImageSource = this.CreateImageSource();
                    // Raised last, after the name, flags and preview are up to date.
                    this.OnPropertyChanged("ImagePath");
                }
            }
        }

        /// <summary>
        /// Image source.
        /// </summary>
        public System.Windows.Media.ImageSource ImageSource
        {
            // The image is stored on the preview control itself, so reading or writing it before
            // InitializeComponent fails. It raises no change notification.
            get { return this.previewImage.Source; }
            set { this.previewImage.Source = value; }
        }

        /// <summary>
        /// Image name.
        /// </summary>
        public string ImageName
        {
            get { return this.imageName; }

            set
            {
                if (value != this.imageName)
                {
                    this.imageName = value;
                    this.OnPropertyChanged("ImageName");
                }
            }
        }

        /// <summary>
        /// Set image origin.
        /// </summary>
        /// <param name="targetOrigin">Target origin.</param>
        private void SetImageOrigin(ImageOrigins targetOrigin)
        {
            this.imageOrigin = targetOrigin;
            if (this.imageOrigin == ImageOrigins.Clipboard)
            {
                // Passing quiet = false shows a message box when the clipboard holds no bitmap.
                BitmapSource clipboard = ClipboardImageSource(false);
                this.HaveImage = clipboard != null;
                if (this.HaveImage)
                {
                    this.ImageSource = clipboard;
                    // A clipboard image has no file behind it, so saving is forced on and Insert
                    // writes it out as a PNG.
                    this.DoSaveToResourceDirectory = true;
                    // The clipboard only yields a BitmapSource, so the image is never vector here.
                    this.IsVector = false;
                }
                else
                {
                    this.ImageSource = DefaultImageSource();
                }
            }
            else if (this.imageOrigin == ImageOrigins.Disk)
            {
                // With no path yet, the placeholder image is shown and Insert stays disabled.
                if (this.ImagePath != null)
                {
                    this.CanSaveToDirectory = System.IO.Path.IsPathRooted(this.ImagePath);
                    this.HaveImage = System.IO.File.Exists(ResourceHelpers.RootedResourcePath(this.ImagePath, false));
                    if (!this.CanSaveToDirectory && this.HaveImage)
                    {
                        // A null value means an existing resource-relative image.
                        // InsertButton_Click skips copying when the value is null.
                        this.DoSaveToResourceDirectory = null;
                    }

                    this.ImageSource = this.CreateImageSource();
                }
                else
                {
                    this.HaveImage = false;
                    this.ImageSource = DefaultImageSource();
                }
            }
        }

        /// <summary>
        /// Is image copied from clipboard.
        /// </summary>
        public bool IsClipboardImage
        {
            get { return this.imageOrigin == ImageOrigins.Clipboard; }

            set
            {
                // The assigned value is ignored, so any write selects clipboard origin. Both
                // notifications are raised because the two radio buttons use different group names
                // and rely on this to uncheck each other.
                this.SetImageOrigin(ImageOrigins.Clipboard);
                this.OnPropertyChanged("IsClipboardImage");
                this.OnPropertyChanged("IsDiskImage");
            }
        }

        /// <summary>
        /// Is image is coming from disk.
        /// </summary>
        public bool IsDiskImage
        {
            get { return this.imageOrigin == ImageOrigins.Disk; }

            set
            {
                // The assigned value is ignored, so any write selects disk origin and reruns the
                // checks against the current path.
                this.SetImageOrigin(ImageOrigins.Disk);
                this.OnPropertyChanged("IsClipboardImage");
                this.OnPropertyChanged("IsDiskImage");
            }
        }

        /// <summary>
        /// Do save to resource directory.
        /// </summary>
        public bool? DoSaveToResourceDirectory
        {
            get { return this.doSaveToResourceDirectory; }

            set
            {
                if (value != this.doSaveToResourceDirectory)
                {
                    this.doSaveToResourceDirectory = value;
                    this.OnPropertyChanged("DoSaveToResourceDirectory");
                }
            }
        }

        /// <summary>
        /// Can save to directory.
        /// </summary>
        public bool CanSaveToDirectory
        {
            get { return this.canSaveToDirectory; }

            set
            {
                if (value != this.canSaveToDirectory)
                {
                    this.canSaveToDirectory = value;
                    this.OnPropertyChanged("CanSaveToDirectory");
                }
            }
        }

        /// <summary>
        /// Is vector image.
        /// </summary>
        public bool IsVector
        {
            get { return this.isVector; }

            set
            {
                // No change notification is raised, and nothing in the window binds to this
                // property.
                this.isVector = value;
            }
        }

        /// <summary>
        /// Has image.
        /// </summary>
        public bool HaveImage
        {
            get { return this.haveImage; }

            set
            {
                if (value != this.haveImage)
                {
                    this.haveImage = value;
                    this.OnPropertyChanged("HaveImage");
                }
            }
        }

        /// <summary>
        /// Image headline.
        /// </summary>
        public string Headline
        {
            get 
            { 
                return this.headline; 
            }

            set
            {
                if (value != this.headline)
                {
                    this.headline = value;
                    this.OnPropertyChanged("Headline");
                }
            }   
        }

        /// <summary>
        /// Image headline style key list.
        /// </summary>
        public ObservableCollection<string> HeadlineStyles
        {
            get
            {
                return this.headlineStyles;
            }

            set
            {
                if (value != this.headlineStyles)
                {
                    this.headlineStyles = value;
                    this.OnPropertyChanged("HeadlineStyles");
                }
            }
        }

        /// <summary>
        /// Selected headline style.
        /// </summary>
        public string HeadlineStyle
        {
            get
            {
                return this.headlineStyle;
            }

            set
            {
                if (value != this.headlineStyle)
                {
                    this.headlineStyle = value;
                    this.OnPropertyChanged("HeadlineStyle");
                }
            }
        }
        
        /// <summary>
        /// Headline is displayed in image.
        /// </summary>
        public bool HidePreviewHeadline
        {
            get
            {
                return this.hidePreviewHeadline;
            }
            
            set
            {
                if (value != this.hidePreviewHeadline)
                {
                    this.hidePreviewHeadline = value;
                    this.OnPropertyChanged("HidePreviewHeadline");
                }
            }
        }

        /// <summary>
        /// Image width.
        /// </summary>
        public double PageWidthPercent
        {
            get
            {
                return this.pageWidthPercent;
            }
            
            set
            {
                if (value != this.pageWidthPercent)
                {
                    this.pageWidthPercent = value;
                    this.OnPropertyChanged("PageWidthPercent");
                }
            }
        }

        /// <summary>
        /// List of percent page width sizes.
        /// </summary>
        public ObservableCollection<double> PageWidthPercents
        {
            get
            {
                return this.pageWidthPercents;
            }

            set
            {
                if (value != this.pageWidthPercents)
                {
                    this.pageWidthPercents = value;
                    this.OnPropertyChanged("PageWidthPercents");
                }
            }
        }

        #endregion

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ImageInsertWindow()
        {
            this.InitializeComponent();

            // The XAML bindings resolve against this window's own properties.
            this.DataContext = this;

            // load defaut portrait
            this.previewImage.Source = DefaultImageSource();
            
            // initial selection from disk
            this.IsDiskImage = true;

            // init style
            this.InitPageWidthPercents();

            // Depends on InitPageWidthPercents having run first. With the default list, Count - 2
            // selects 80.
            this.PageWidthPercent = this.PageWidthPercents[this.PageWidthPercents.Count - 2];

            // init styles
            this.InitHeadlineStyles();
            // Needs at least two headline style keys, or the index throws.
            this.HeadlineStyle = this.HeadlineStyles[1];
            this.HidePreviewHeadline = false;
        }

        /// <summary>
        /// Editor constructor.
        /// </summary>
        /// <param name="infoEdit">Insert info.</param>
        public ImageInsertWindow(InsertInfoImage infoEdit)
        {
            this.InitializeComponent();
            this.DataContext = this;

            if (infoEdit == null)
            {
                // With null info the lists stay empty and the page width stays 0.
                return;
            }

            if (!string.IsNullOrEmpty(infoEdit.ImageFilePath))
            {
                // ImagePath is set before IsDiskImage so that SetImageOrigin sees the path when it
                // runs its checks.
                this.ImagePath = string.Copy(infoEdit.ImageFilePath);
                this.IsDiskImage = true;
            }
            
            // init style
            this.InitPageWidthPercents();

            // image width is any
            if (!this.PageWidthPercents.Contains(infoEdit.PageWidthPercent))
            {
                // A stored width that is not in the standard list, for example 50, is appended so
                // the editable combo box can show it.
                this.PageWidthPercents.Add(infoEdit.PageWidthPercent);
            }

            this.PageWidthPercent = infoEdit.PageWidthPercent;

            // init styles
            this.InitHeadlineStyles();
            this.HeadlineStyle = infoEdit.HeadlineStyle;
            this.Headline = infoEdit.Headline;
            // The stored flag means "show", so it is inverted for the hide checkbox.
            this.HidePreviewHeadline = !infoEdit.ShowHeadlinePreview;
        }
        
        /// <summary>
        /// Build image width percent list.
        /// </summary>
        private void InitPageWidthPercents()
        {
            this.PageWidthPercents.Clear();
            // Adds 20, 40, 60, 80 and 100 (i = 2, 4, 6, 8, 10, times 10).
            for (int i = 2; i < 10 || i == 10; i += 2)
            {
                this.PageWidthPercents.Add(i * 10);
            }
        }

        /// <summary>
        /// Build headline style key list.
        /// </summary>
        private void InitHeadlineStyles()
        {
            this.HeadlineStyles.Clear();
            foreach (var styleKey in Constants.StyleKeysHeadline)
            {
                this.HeadlineStyles.Add(styleKey);
            }
        }

        /// <summary>
        /// Default image source.
        /// </summary>
        /// <returns>Placeholder image.</returns>
        private static BitmapImage DefaultImageSource()
        {
            return new BitmapImage(AssemblyUri.CreateRelativeUri("Images/user_image_insert.png"));
        }

        /// <summary>
        /// Create image source.
        /// </summary>
        /// <returns>Image of the current path, or the placeholder image.</returns>
        private ImageSource CreateImageSource()
        {
            if (this.HaveImage)
            {
                string path = ResourceHelpers.RootedResourcePath(this.ImagePath, false);
                // The extension is compared in lowercase, so ".EMF" takes the vector path too.
                if (vectorExtension.Contains(System.IO.Path.GetExtension(path).ToLowerInvariant()))
                {
                    // IsVector is set here as a side effect of building the preview.
                    this.IsVector = true;
                    EmfHelper emf = new EmfHelper();
                    return emf.GetDrawingImage(path);
                }
                
                this.IsVector = false;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // Needs a rooted path, because the URI is built as absolute.
                bitmapImage.UriSource = new System.Uri(path, System.UriKind.Absolute);
                bitmapImage.EndInit();
                return bitmapImage;
            }

            return DefaultImageSource();
        }

        /// <summary>
        /// Cancel closes dialog.
        /// </summary>
        /// <param name="sender">Event calling.</param>
        /// <param name="e">Arguments.</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // reset to preview default
            this.IsDiskImage = true;
            
            // Closes the dialog with a false result after the origin has been reset.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Insert image information.
        /// </summary>
        /// <param name="sender">Event calling.</param>
        /// <param name="e">Arguments.</param>
        private void InsertButton_Click(object sender, RoutedEventArgs e)
        {
            // Without an image nothing happens and the dialog stays open.
            if (this.HaveImage)
            {
                // move file to user resource directory
                if (this.DoSaveToResourceDirectory.HasValue)                
                {
                    // When the value is null, the image is used where it is and nothing is copied.
                    if (this.DoSaveToResourceDirectory.Value)
                    {
                        // save from clipboard into user resource directory
                        if (this.IsClipboardImage)
                        {
                            string name = @"clipboard", ext = ".png";
                            string path = ResourceHelpers.RootedResourcePath(name + ext, true);
                            path = Files.IncrementToNotExistingFilePath(path);
                            var encoder = Images.CreateImageEncoder(ext);
                            // When the origin is clipboard, ImageSource is the BitmapSource set by
                            // SetImageOrigin, so the cast holds.
                            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)this.ImageSource));
                            // FileMode.Create replaces a file that already exists at this path.
                            using (var fileStream = new System.IO.FileStream(path, System.IO.FileMode.Create))
                            {
                                encoder.Save(fileStream);
                            }

                            // set relative path
                            this.ImagePath = System.IO.Path.GetFileName(path);
                        }

                        // selected from disk, overwrite existing with new name
                        if (this.IsDiskImage)
                        {
                            string toLocation = ResourceHelpers.RootedResourcePath(System.IO.Path.GetFileName(this.ImagePath), true);
                            toLocation = Files.IncrementToNotExistingFilePath(toLocation);
                            // Copies from the rooted source path before ImagePath is replaced by
                            // the bare name. File.Copy without overwrite throws if the target
                            // already exists.
                            System.IO.File.Copy(this.ImagePath, toLocation);
                            // After this assignment ImagePath is relative, so the setter turns
                            // CanSaveToDirectory off and reloads the preview from the resource
                            // path.
                            this.ImagePath = System.IO.Path.GetFileName(toLocation);
                        }
                    }
                }

                // The caller reads ImagePath, Headline, HeadlineStyle and PageWidthPercent after
                // the dialog returns true.
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// Get image from clipboard.
        /// </summary>
        /// <param name="quiet">Do not create message if clipboard is null.</param>
        private static BitmapSource ClipboardImageSource(bool quiet)
        {
            // Any clipboard content other than a BitmapSource gives null.
            var imageSource = System.Windows.Clipboard.GetDataObject().GetData("System.Windows.Media.Imaging.BitmapSource") as BitmapSource;
            if (imageSource == null && !quiet)
            {
                MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMImageCannotFindInClipboard"));
            }

            return imageSource;
        }

        /// <summary>
        /// Check and convert positive size format string to double number.
        /// </summary>
        /// <param name="text">Number as string.</param>
        /// <returns>If not valid return null.</returns>
        private double? IsValidPageWidthPercent(string text)
        {
            bool valid = true;
            double optNum = 0;
            // This changes the culture of the calling thread for everything that runs afterwards,
            // not only for this parse.
            System.Threading.Thread.CurrentThread.CurrentCulture =
                new System.Globalization.CultureInfo("en-US");
            // Parsed with en-US rules, so "." is the decimal separator.
            if (!double.TryParse(text, out optNum))
            {
                MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMImageNumChar"));
                valid = false;
            }

            if (valid && optNum < 0)
            {
                MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMImageNumNoNegative"));
                valid = false;
            }

            // The valid range is 0 to 100 inclusive. Only the first failing check shows a message.
            if (valid && optNum > 100)
            {
                MessageBox.Show((string)System.Windows.Application.Current.TryFindResource("UMImageNumNoTooLarge"));
                valid = false;
            }

            double? percent = null;
            if (valid)
            {
                percent = optNum;
            }
                
            return percent;
        }

        /// <summary>
        /// Get image path to set.
        /// </summary>
        /// <param name="sender">Event calling.</param>
        /// <param name="e">Arguments.</param>
        private void btnImagePath_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = ImageExtensionsFilter();
            dlg.InitialDirectory = App.DataModel.Configuration.ProjectDirectory;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog returns a full path, which enables the save-to-resource checkbox.
                this.ImagePath = dlg.FileName;
            }
        }

        /// <summary>
        /// Add new page width in percent.
        /// </summary>
        /// <param name="sender">Event calling.</param>
        /// <param name="e">Arguments.</param>
        private void btnPageWidthPercent_Click(object sender, RoutedEventArgs e)
        {
            // Duplicate widths are skipped. A new value outside 0 to 100 is refused with a
            // message.
            if (!this.PageWidthPercents.Contains(this.PageWidthPercent))
            {
                if (this.IsValidPageWidthPercent(this.PageWidthPercent.ToString()) != null)
                {
                    this.PageWidthPercents.Add(this.PageWidthPercent);
                }
            }
        }

        #region INotfifyPropertyChanged Members

        /// <summary>
        /// Dependency property changed eventhandler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// On dependency property changed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// On dependency property changed.
        /// </summary>
        /// <param name="property">Property name.</param>
        protected void OnPropertyChanged(string property)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(property));
        }

        #endregion
    }
}
