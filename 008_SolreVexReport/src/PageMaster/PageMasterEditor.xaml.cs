/*
 * Edits a page master file, an XML document whose Styles, PageSettings, Header, Footer and Origin
 * child elements are loaded into a style dictionary, font and image style lists, table and page
 * settings bound to the controls, and raw header and footer markup strings. Loading runs
 * ResetPageMasterSetting, InsertDefaultStyles, LoadPageMasterFile and then LoadHeaderFooter for
 * both bands, in that order, because each step reads what the one before it set. Saving writes the
 * same elements back into an existing file through OverwritePageMasterFile, and
 * ApplyPageMasterFile can then reopen the current report. The collections, the two markup strings,
 * ImagePath and Origin are fields that all these paths share. PageSettingsDatum, the table preview
 * and the save code read element 0 of their lists, so they need a loaded file with at least one
 * PageSettings entry and an IMAGE style.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Win32;

using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.ComponentModel;

using System.Text.RegularExpressions;

using System.Threading;
using System.Globalization;

using System.Xml;
using System.Xml.Linq;
using System.Windows.Xps.Packaging;
using System.Linq;

using SolreVex.Report.Output;
using SolreVex.Report.PageMaster.ViewModel;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using SolreVex.Report.ViewModel;
using EncodedException  = SolreVex.Report.Utils.EncodedException;
using Registry          = SolreVex.Report.Utils.Registry;

using Path = System.IO.Path;
using Color = System.Windows.Media.Color;
using File = SolreVex.Utensils.File;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// PageMaster Editor
    /// </summary>
    public partial class PageMasterEditor : BaseWindow, INotifyPropertyChanged
    {
        // String value for regex to check that the short numeric entries are 2 digits or less 
        private const string TwoDigitsNumberPattern = @"^(\d{2}|\d{1})$";
        
        #region Variable

        // Changes the position and size of footerOverview and headerOverview when the screen size changes, in relation to the document size
        private const double SCALEQUOTIENTY0 = 0.000600;

        // Maximum length of margins, in mm
        private const int MaxMarginInMm = 25;

        // Maximum length of header and footer heights, in mm
        private const int MaxHeaderFooterHeightInMm = 50;

        /// <summary>
        /// Text a box held at its last key press, recorded by SetBeforeString and put back by
        /// ValidateNumberRegion when new text fails the pattern. Being static, it is one value
        /// shared by every text box and every editor instance, so it always holds whatever the most
        /// recent key press in any box saw.
        /// </summary>
        private static string beforeString;

        /// <summary>
        /// Dictionary parsed from the Styles element. The font and image style entries wrap its
        /// Style objects, the preview sample reads from it, and OverwritePageMasterFile serialises
        /// it back to the file.
        /// </summary>
        private ResourceDictionary dictStyleResources;
        /// <summary>
        /// These lists stay null until a file is loaded; ResetPageMasterSetting empties them but
        /// keeps the objects.
        /// </summary>
        private ObservableCollection<FontStyleData> collFontStyle;
        private ObservableCollection<ImageStyleData> collImageStyle;
        private ObservableCollection<TableSettings> collTableSetting;
        /// <summary>
        /// Page settings read from the PageSettings element, one per element child. Element 0
        /// supplies margins and band heights through PageSettingsDatum.
        /// </summary>
        private ObservableCollection<PageSettings> pageSettingsData;
        /// <summary>
        /// Backing list for ImageAlignments, built on first read.
        /// </summary>
        private ObservableCollection<TextAlignment> imageAlignments;

        /// <summary>
        /// Inner XML of the Header element. It is drawn into headerOverview, handed to
        /// HeaderFooterEditor, and replaced by that dialog's output when OpenHeaderDialog passes
        /// this field by reference.
        /// </summary>
        private string headSettingString = string.Empty;
        /// <summary>
        /// Inner XML of the Footer element, handled in the same way as headSettingString but for
        /// the footer band.
        /// </summary>
        private string footSettingString = string.Empty;
        /// <summary>
        /// Path of the last file loaded with doBackup false. It is passed to the header/footer
        /// helpers and to the save routine along with the band markup.
        /// </summary>
        private string imagePath = string.Empty;
        #endregion

        #region Color List

        /// <summary>
        /// Colours put into each colour combo box at window load. Items are stored as strings from
        /// ColorToString, so a colour read from a file that matches none of these is appended later
        /// as an extra string item.
        /// </summary>
        private readonly Color[] InitialComboBoxColors =
        {
            Colors.Black,
            Colors.White,
            Colors.Red,
            Colors.Yellow,
            Colors.Green,
            Colors.Cyan,
            Colors.Blue,
            Colors.Magenta
        };

        /// <summary>
        /// Colour list used only for the highlight background combo box; every other colour combo
        /// box gets InitialComboBoxColors.
        /// </summary>
        private readonly Color[] InitialHighlightColors = {
            Colors.Yellow,
            (Color)ColorConverter.ConvertFromString("#88FFFF00"),
            Colors.Green,
            (Color)ColorConverter.ConvertFromString("#8800FF00"),
            Colors.Cyan,
            (Color)ColorConverter.ConvertFromString("#8800FFFF"),
            Colors.Magenta,
            (Color)ColorConverter.ConvertFromString("#88FF00FF"),
            Colors.Red,
            (Color)ColorConverter.ConvertFromString("#88FF0000"),
            Colors.Black,
            Colors.Transparent
        };

        #endregion

        #region Constructor
        /// <summary>
        /// The dictionary is created before InitializeComponent so StyleResources is not null while
        /// the window is being built. The lists are created only when a file is loaded.
        /// </summary>
        public PageMasterEditor()
        {
            dictStyleResources = new ResourceDictionary();
            InitializeComponent();
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name when at least one handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Property
        /// <summary>
        /// Private wrappers over the header, footer and image path fields. OpenHeaderDialog and
        /// OpenFooterDialog bypass them and pass the fields by reference.
        /// </summary>
        private string HeadSettingString
        {
            get { return headSettingString; }
            set { headSettingString = value; }
        }
        private string FootSettingString
        {
            get { return footSettingString; }
            set { footSettingString = value; }
        }
        private string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }

        /// <summary>
        /// The setter clears the old dictionary before dropping it. Because Clear acts on the
        /// object itself, any FontStyleData or other holder that still refers to the old dictionary
        /// sees it emptied.
        /// </summary>
        public ResourceDictionary StyleResources
        {
            get { return dictStyleResources; }
            set
            {
                if (dictStyleResources != null)
                {
                    dictStyleResources.Clear();
                    dictStyleResources = null;
                }
                dictStyleResources = value;
            }
        }

        /// <summary>
        /// Like the other list setters, it clears the previous list in place, stores the new one
        /// and notifies bindings by property name. LoadPageMasterFile fills a new list first and
        /// assigns it afterwards, so the new list is never the one being cleared.
        /// </summary>
        public ObservableCollection<FontStyleData> FontStyleDatas
        {
            get { return collFontStyle; }
            set
            {
                if (collFontStyle != null)
                {
                    collFontStyle.Clear();
                    collFontStyle = null;
                }
                collFontStyle = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FontStyleDatas"));
                }
            }
        }

        /// <summary>
        /// Same clear-replace-notify pattern as FontStyleDatas, for the image style list.
        /// </summary>
        public ObservableCollection<ImageStyleData> ImageStyleDatas
        {
            get { return collImageStyle; }
            set
            {
                if (collImageStyle != null)
                {
                    collImageStyle.Clear();
                    collImageStyle = null;
                }
                collImageStyle = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ImageStyleDatas"));
                }
            }
        }

        /// <summary>
        /// LoadPageMasterFile writes collTableSetting directly rather than through this setter, so
        /// loading raises no TableSettingDatas notification.
        /// </summary>
        public ObservableCollection<TableSettings> TableSettingDatas
        {
            get { return collTableSetting; }
            set
            {
                if (collTableSetting != null)
                {
                    collTableSetting.Clear();
                    collTableSetting = null;
                }
                collTableSetting = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TableSettingDatas"));
                }
            }
        }

        /// <summary>
        /// LoadPageMasterFile also assigns pageSettingsData directly, so this setter's clear and
        /// notify steps run only for outside callers.
        /// </summary>
        public ObservableCollection<PageSettings> PageSettingsData
        {
            get { return pageSettingsData; }
            set
            {
                if (pageSettingsData != null)
                {
                    pageSettingsData.Clear();
                    pageSettingsData = null;
                }

                pageSettingsData = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PageSettingsData"));
                }
            }
        }

        /// <summary>
        /// Element 0 of PageSettingsData. Reading it before a PageSettings element has been loaded
        /// throws, either on the null list or on the empty index.
        /// </summary>
        public PageSettings PageSettingsDatum
        {
            get { return PageSettingsData[0]; }
        }

        /// <summary>
        /// Offers Center, Left and Right in that order. UpdateTableImageView converts the chosen
        /// value to HorizontalAlignment by name, and these three names exist in both enums.
        /// </summary>
        public ObservableCollection<TextAlignment> ImageAlignments
        {
            get
            {
                if (imageAlignments == null)
                {
                    imageAlignments = new ObservableCollection<TextAlignment>();
                    imageAlignments.Add(TextAlignment.Center);
                    imageAlignments.Add(TextAlignment.Left);
                    imageAlignments.Add(TextAlignment.Right);
                }

                return imageAlignments;
            }
        }

        /// <summary>
        /// Provenance of the loaded file. LoadPageMasterFile sets it, and OverwritePageMasterFile
        /// writes it back when it is not null.
        /// </summary>
        private Origin Origin { get; set; }
        #endregion

        #region MethodReseted

        /// <summary>
        /// Empties every list and the style dictionary without replacing the objects, so current
        /// bindings remain attached to the empty lists. It also nulls the header and footer
        /// strings. ImagePath and Origin are left as they were. It runs before every load and when
        /// the window closes.
        /// </summary>
        public void ResetPageMasterSetting()
        {
            if (dictStyleResources != null)
            {
                dictStyleResources.Clear();
            }
            if (collFontStyle != null)
            {
                collFontStyle.Clear();
            }

            if (collImageStyle != null)
            {
                collImageStyle.Clear();
            }
            if (collTableSetting != null)
            {
                collTableSetting.Clear();
            }
            if (pageSettingsData != null)
            {
                pageSettingsData.Clear();
            }

            HeadSettingString = null;
            FootSettingString = null;

            App.CollectGarbage();
        }
        #endregion

        #region MethodLoadPageMasterFile
        /// <summary>
        /// Applies the smaller of the two scales to both overviews so the header and footer are
        /// drawn at the same size. For example, 0.82 and 0.79 make both bands 0.79.
        /// </summary>
        private void RecalculateScale(double scale1, double scale2)
        {
            double setScale = Math.Min(scale1, scale2);

            headerOverview.LayoutTransform = new ScaleTransform(setScale, setScale);
            footerOverview.LayoutTransform = new ScaleTransform(setScale, setScale);
        }

        /// <summary>
        /// Header band margins in pixels: the page's left, top and right margins converted from mm,
        /// with the bottom fixed at 2 px instead of the page's bottom margin.
        /// </summary>
        private Thickness HeaderTruncatedPageMargins
        {
            get
            {
                double marginLeft = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.MarginLeft);
                double marginTop = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.MarginTop);
                double marginRight = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.MarginRight);
                
                return new Thickness(marginLeft, marginTop, marginRight, 2);
            }
        }

        /// <summary>
        /// Mirror of HeaderTruncatedPageMargins for the footer: the page's left, bottom and right
        /// margins, with the top fixed at 2 px.
        /// </summary>
        private Thickness FooterTruncatedPageMargins
        {
            get
            {
                double marginLeft = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.MarginLeft);
                double marginBottom = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.MarginBottom);
                double marginRight = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.MarginRight);

                return new Thickness(marginLeft, 2, marginRight, marginBottom);
            }
        }

        /// <summary>
        /// Draws one band into its overview and returns a suggested scale. It works out the
        /// printable width, builds the overview from the stored markup (or from a default 3x3 table
        /// when that fails), and subtracts a height penalty from the fit-to-window scale. Any type
        /// other than Header or Footer returns 1.0 and draws nothing.
        /// </summary>
        private double LoadHeaderFooter(HeaderFooterType type)
        {
            double returnScale = 1.0;

            if (type == HeaderFooterType.Header)
            {
                PageConfig pageConfig = App.DataModel.Configuration.PageConfig;
                double tempHeaderHeight = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.HeaderHeight);
                Thickness tempHeaderPageMargins = this.HeaderTruncatedPageMargins;
                double tempHeaderWidth = 0;

                if (pageConfig != null)
                {
                    // In landscape the page's height becomes the band's width. For example, a page
                    // size of 794x1123 with 76 px side margins gives a width of 642 in portrait
                    // and 971 in landscape.
                    if (portraitRadio.IsChecked.Value)
                    {
                        tempHeaderWidth = pageConfig.PageSize.Width - tempHeaderPageMargins.Left -
                                          tempHeaderPageMargins.Right;
                    }
                    else
                    {
                        tempHeaderWidth = pageConfig.PageSize.Height - tempHeaderPageMargins.Left - tempHeaderPageMargins.Right;
                    }
                }
                else
                {
                    // Fixed fallback width used when no page configuration is available.
                    tempHeaderWidth = 600;
                }

                Size headerContentSize = new Size(0, 0);

                // SetHeaderFooterOverview fills headerContentSize through ref when it succeeds; a
                // false result leads to the default table, whose size is used instead.
                if (!HeaderFooterEditorHelper.SetHeaderFooterOverview(
                    HeaderFooterHelpers.ConvertTypeToTag(type),
                    HeadSettingString,
                    ImagePath,
                    headerOverview,
                    ref headerContentSize,
                    tempHeaderPageMargins,
                    tempHeaderHeight,
                    tempHeaderWidth))
                {
                    //If there's no setting, just try and create a default table.
                    headerContentSize = HeaderFooterEditorHelper.CreateTable(3, 3, headerOverview, tempHeaderPageMargins, tempHeaderWidth, tempHeaderHeight);
                }

                // Fits the content width into the window width less 50, then reduces the scale by
                // 0.0006 per pixel of band height plus top margin. For example, a fit of 0.9 with
                // height 76 and top 57 gives 0.9 - 133*0.0006 = 0.8202.
                double tempScale2 = HeaderFooterEditorHelper.CalculateLengthScale(headerContentSize.Width, this.ActualWidth - 50);
                const double tempTemp0 = SCALEQUOTIENTY0;
                returnScale = tempScale2 - (((tempHeaderHeight + tempHeaderPageMargins.Top) * tempTemp0));
            }
            else if (type == HeaderFooterType.Footer)
            {
                // Same steps as the header branch, but with the footer markup, the footer margins
                // and the bottom margin in the penalty.
                PageConfig pageConfig = App.DataModel.Configuration.PageConfig;
                double tempFooterHeight = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.FooterHeight);
                Thickness tempFooterPageMargins = this.FooterTruncatedPageMargins;
                double tempFooterWidth = 0;

                if (pageConfig != null)
                {
                    if (portraitRadio.IsChecked.Value)
                    {
                        tempFooterWidth = pageConfig.PageSize.Width - tempFooterPageMargins.Left -
                                          tempFooterPageMargins.Right;
                    }
                    else
                    {
                        tempFooterWidth = pageConfig.PageSize.Height - tempFooterPageMargins.Left - tempFooterPageMargins.Right;
                    }
                }
                else
                {
                    tempFooterWidth = 600;
                }

                Size footerContentSize = new Size(0, 0);

                if (!HeaderFooterEditorHelper.SetHeaderFooterOverview(
                    HeaderFooterHelpers.ConvertTypeToTag(type), 
                    FootSettingString,
                    ImagePath,
                    footerOverview, 
                    ref footerContentSize,
                    tempFooterPageMargins, 
                    tempFooterHeight, 
                    tempFooterWidth))
                {
                    //If there's no setting, just try and create the default table.
                    footerContentSize = HeaderFooterEditorHelper.CreateTable(3, 3, footerOverview, tempFooterPageMargins, tempFooterWidth, tempFooterHeight);
                }

                // Taller footers or larger bottom margins lower the returned scale in the same way
                // as the header penalty.
                double tempScale4 = HeaderFooterEditorHelper.CalculateLengthScale(footerContentSize.Width, this.ActualWidth - 50);
                const double tempTemp1 = SCALEQUOTIENTY0;
                returnScale = tempScale4 - ((tempFooterHeight + tempFooterPageMargins.Bottom) * tempTemp1);
            }

            return returnScale;
        }

        /// <summary>
        /// Brings the file's style block up to date with DefaultStylist before the editor reads it.
        /// An XML parse error is logged and rethrown as EncodedException 2000 with its line and
        /// position. Only the first Styles element is looked at, and only its first child node is
        /// passed on. When DefaultStylist reports a change, the file on disk is first copied to the
        /// same path with ".bak" appended and then overwritten with the updated document.
        /// </summary>
        private void InsertDefaultStyles(string pageMasterFilePath)
        {
            XDocument xdoc = null;
            XElement root = null;

            try
            {
                xdoc = SolreVex.Utensils.Xml.LoadXDocument(pageMasterFilePath);
                // The root is taken as the document's first node.
                root = (XElement) xdoc.FirstNode;
            }
            catch (XmlException exception)
            {
                App.DebugInfo(string.Format("Error: Failed to load XML file \"{0}\", at line {1}, pos {2}",
                                            pageMasterFilePath,
                                            exception.LineNumber,
                                            exception.LinePosition));

                throw new EncodedException(2000, exception.Message, exception.LineNumber, exception.LinePosition, null, exception);
            }

            // Stays false when the file has no Styles element, so an unchanged file is neither
            // backed up nor rewritten.
            bool changed = false;
            foreach (XNode node in root.Nodes())
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XElement child = (XElement) node;
                    if (child.Name.LocalName == "Styles")
                    {
                        changed = DefaultStylist.InsertDefaultStyles((XElement) child.FirstNode);
                        break;
                    }
                }
            }
            if (changed)
            {
                System.IO.File.Copy(pageMasterFilePath, pageMasterFilePath + ".bak");

                xdoc.Save(pageMasterFilePath);
            }

            xdoc = null;
        }

        /// <summary>
        /// Reads the file into the editor's state. doBackup is true for loads from the
        /// previous/next queue. Those loads leave ImagePath, the title and the save menu alone and
        /// keep any Origin read from the file. Normal loads set ImagePath and replace Origin with
        /// the given path and the current time.
        /// </summary>
        private void LoadPageMasterFile(string pageMasterFilePath, bool doBackup)
        {
            if (!doBackup)
                ImagePath = pageMasterFilePath;
            

            XmlDocument xdoc = new XmlDocument();
            SolreVex.Utensils.Xml.Load(xdoc, pageMasterFilePath);

            XmlNode xmlNode = xdoc.FirstChild;
            // Skips a leading non-element node such as the XML declaration by taking the next
            // sibling as the root.
            XmlElement root = (xmlNode.NodeType == XmlNodeType.Element) ? (XmlElement)xmlNode : (XmlElement)xmlNode.NextSibling;

            // Cleared so that a file without an Origin element leaves Origin null on backup loads.
            Origin = null;
            foreach (XmlNode child in root.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;

                if (child.Name == "Styles")
                {
                    #region FonterStyleDatas
                    // The first child of Styles is parsed as XAML into a ResourceDictionary, and
                    // assigning it through StyleResources clears the dictionary loaded before.
                    string xamlStyles = ((XmlElement)((XmlElement)child).FirstChild).OuterXml;
                    StyleResources = (ResourceDictionary)System.Windows.Markup.XamlReader.Parse(xamlStyles);

                    ObservableCollection<FontStyleData> tmpListFontStyleData = new ObservableCollection<FontStyleData>();

                    // One entry per known text style key. A key missing from the dictionary is
                    // logged and skipped, so the list can be shorter than the key set. Each entry
                    // reports edits to UpdateFontSettingSample so the sample text follows them.
                    foreach (String fontStyleKey in Constants.StyleKeysText)
                    {
                        object objStyle = StyleResources[fontStyleKey];
                        if (objStyle != null)
                        {
                            Style objStyleInResource = (Style)objStyle;
                            var newFontStyleData = new FontStyleData(StyleResources, fontStyleKey, objStyleInResource);
                            newFontStyleData.notifySampleEventHandler += new FontStyleData.FontEventHandler(UpdateFontSettingSample);

                            tmpListFontStyleData.Add(newFontStyleData);
                        }
                        else
                        {
                            App.DebugInfo(string.Format("Error: Cannot find style resource for key \"{0}\"", fontStyleKey));
                            //Styles structure does not match, this should not happen unless it is a problem with the PageMaster-Styles.xsd file
                        }
                    }
                    FontStyleDatas = tmpListFontStyleData;
                    #endregion

                    #region ImageStyleDatas
                    // Only the IMAGE style is wrapped. If it is missing, the list stays empty and
                    // the DataContext assignment below throws on index 0.
                    string[] imageStyleKeys = { "IMAGE" };

                    ObservableCollection<ImageStyleData> tmpListImageStyleData = new ObservableCollection<ImageStyleData>();

                    foreach (string imageStyleKey in imageStyleKeys)
                    {
                        object objStyle = StyleResources[imageStyleKey];
                        if (objStyle != null)
                        {
                            Style objStyleInResource = (Style)objStyle;
                            var newImageStyleData = new ImageStyleData(StyleResources, imageStyleKey, objStyleInResource);
                            tmpListImageStyleData.Add(newImageStyleData);
                        }
                        else
                        {
                            App.DebugInfo(string.Format("Error: Cannot find style resource for key \"{0}\"", imageStyleKey));
                            // styles structure does not match, this should not happen unless it is a problem with the PageMaster-Styles.xsd file
                        }
                    }
                    ImageStyleDatas = tmpListImageStyleData;
                    #endregion

                    grdImage.DataContext = ImageStyleDatas[0];
                }

                // This runs for every element child, not only Styles, and selects the first
                // display item each time. That selection fires lsbDisplayItem_SelectionChanged,
                // which refreshes the font combo boxes and the sample.
                lsbDisplayItem.SelectedItem = lsbDisplayItem.Items[0];
                lsbDisplayItem.Focus();

                if (child.Name == "PageSettings")
                {
                    #region TableSettingsDatas
                    // Fresh lists are stored straight into the fields. Only the first element
                    // child of PageSettings becomes a TableSettings, while every element child
                    // becomes a PageSettings.
                    collTableSetting = new ObservableCollection<TableSettings>();
                    pageSettingsData = new ObservableCollection<PageSettings>();
                    bool firstTable = true;

                    // TableSettings to collection
                    foreach (XmlNode subchild in child.ChildNodes)
                    {
                        if (subchild.NodeType == XmlNodeType.Element)
                        {
                            if (firstTable)
                            {
                                TableSettings newTableSettings = new TableSettings(dictStyleResources, (XmlElement) subchild);
                                collTableSetting.Add(newTableSettings);
                                firstTable = false;
                            }

                            PageSettings newPageSettings = new PageSettings((XmlElement) subchild, StyleResources);
                            // Any entry whose IsPortrait text is "false" in any letter case checks
                            // the landscape radio. Nothing here checks the portrait radio, so a
                            // portrait file keeps whatever radio state the window already had.
                            if (newPageSettings.IsPortrait.ToLower().Equals("false"))
                            {
                                landscapeRadio.IsChecked = true;
                            }
                            pageSettingsData.Add(newPageSettings);
                        }
                    }
                    #endregion

                    // The table, page and highlight panels are all bound to element 0 of their
                    // lists.
                    grdTable.DataContext = collTableSetting[0];
                    grdTableImagePage.DataContext = collTableSetting[0];

                    grdPage.DataContext = PageSettingsData[0];
                    panelHightlightSettings.DataContext = PageSettingsData[0];

                    //Add missing color into combobox items.
                    if (!this.cboTableOddRowForeground.Items.Contains(collTableSetting[0].OddRowForeground))
                    {
                        // The combo boxes hold colour strings. A loaded colour that is not already
                        // an item is appended so the bound selection can show it; this and the
                        // checks below repeat the same rule for each colour field.
                        this.cboTableOddRowForeground.Items.Add(collTableSetting[0].OddRowForeground);
                    }

                    if (!this.cboTableOddRowBackground.Items.Contains(collTableSetting[0].OddRowBackground))
                    {
                        this.cboTableOddRowBackground.Items.Add(collTableSetting[0].OddRowBackground);
                    }

                    if (!this.cboTableEvenRowForeground.Items.Contains(collTableSetting[0].EvenRowForeground))
                    {
                        this.cboTableEvenRowForeground.Items.Add(collTableSetting[0].EvenRowForeground);
                    }

                    if (!this.cboTableEvenRowBackground.Items.Contains(collTableSetting[0].EvenRowBackground))
                    {
                        this.cboTableEvenRowBackground.Items.Add(collTableSetting[0].EvenRowBackground);
                    }

                    if (!this.cboTableBackground.Items.Contains(collTableSetting[0].TableBackground))
                    {
                        this.cboTableBackground.Items.Add(collTableSetting[0].TableBackground);
                    }
                    // Only the table background combo box gets its selection set explicitly here.
                    this.cboTableBackground.SelectedItem = collTableSetting[0].TableBackground;

                    //Add missing color into combobox items of highlight settings.
                    if (!this.cboHighlightBackgroundColor.Items.Contains(pageSettingsData[0].HighlightBackground))
                    {
                        this.cboHighlightBackgroundColor.Items.Add(pageSettingsData[0].HighlightBackground);
                    }
                    if (!this.cboHighlightForegroundColor.Items.Contains(pageSettingsData[0].HighlightForeground))
                    {
                        this.cboHighlightForegroundColor.Items.Add(pageSettingsData[0].HighlightForeground);
                    }
                }

                if (child.Name == "Header")
                {
                    // The band markup is kept as raw inner XML and is only parsed when
                    // LoadHeaderFooter or the dialog uses it.
                    HeadSettingString = child.InnerXml;
                }
                if (child.Name == "Footer")
                {
                    FootSettingString = child.InnerXml;
                }

                if (child.Name == "Origin")
                {
                    // An Origin element in the file is read here; on normal loads it is replaced
                    // after the loop.
                    Origin = new Origin();
                    Origin.Read((XmlElement) child);
                }
            }

            if (!doBackup)
            {
                Origin = new Origin { 
                    SourcePath = pageMasterFilePath, 
                    CopyDate = DateTime.Now
                };
            }


            // The title and the save menu follow the file only for normal loads of a path that
            // exists.
            if (System.IO.File.Exists(pageMasterFilePath) && !doBackup)
            {
                SetTitle(pageMasterFilePath);
                SetSaveEnabled(pageMasterFilePath);
            }
        }

        /// <summary>
        /// Window title is the PMMainTitle resource followed by the path. A missing resource yields
        /// null, which string.Format renders as empty text.
        /// </summary>
        private void SetTitle(string pageMasterFilePath)
        {
            Title
                = string.Format("{0} - {1}",
                                Application.Current.TryFindResource("PMMainTitle") as string,
                                pageMasterFilePath);
        }

        /// <summary>
        /// The Save menu item is enabled only when File.CanWrite reports the path as writable.
        /// </summary>
        private void SetSaveEnabled(string pageMasterFilePath)
        {
            meuSave.IsEnabled = File.CanWrite(pageMasterFilePath);
        }

        /// <summary>
        /// Creates a bare page master at the path and then fills it as if overwriting. Returns
        /// false without writing any content when the bare file cannot be created.
        /// </summary>
        private bool WriteNewPageMasterFile(string pageMasterFilePath)
        {
            if (!PageMasterHelper.CreateShallowPageMaster(pageMasterFilePath))
            {
                return false;
            }

            return OverwritePageMasterFile(pageMasterFilePath);
        }

        /// <summary>
        /// Writes the editor's state into a page master that already exists. The file is loaded,
        /// the inner XML of its Styles, PageSettings, Header and Footer elements is replaced,
        /// Origin is set, and the file is saved. Elements missing from the file are not added. Load
        /// errors propagate, while save errors return false.
        /// </summary>
        private bool OverwritePageMasterFile(string pageMasterFilePath)
        {
            XmlDocument xdoc = new XmlDocument();

            SolreVex.Utensils.Xml.Load(xdoc, pageMasterFilePath);

            XmlNode xmlNode = xdoc.FirstChild;
            XmlElement root = (xmlNode.NodeType == XmlNodeType.Element) ? (XmlElement)xmlNode : (XmlElement)xmlNode.NextSibling;

            //Make changes to this document (xdoc).

            foreach (XmlNode child in root.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;

                XmlElement xmlChild = (XmlElement) child;

                if (xmlChild.Name == "Styles")
                {
                    #region UpdateResourceDictionary
                    // The saved styles differ from the edited ones. CELL is left out when the grid
                    // is on, and ODDROW/EVENROW are added when zebra is off and neither is
                    // present. The dictionary is serialised in that state and then the changes are
                    // reversed in memory, so the editor keeps its own set of styles.
                    Style cellStyle = (Style) StyleResources["CELL"];
                    if (TableSettingDatas[0].TableGrid == "True")
                    {
                        StyleResources.Remove("CELL");
                    }

                    if (TableSettingDatas[0].TableZebra == "False")
                    {
                        if (!StyleResources.Contains("ODDROW") && !StyleResources.Contains("EVENROW"))
                        {
                            StyleResources.Add("ODDROW", TableSettingDatas[0].OddRow);
                            StyleResources.Add("EVENROW", TableSettingDatas[0].EvenRow);
                        }
                    }

                    string styleString = System.Windows.Markup.XamlWriter.Save(StyleResources);
                    xmlChild.InnerXml = styleString;

                    if (TableSettingDatas[0].TableGrid == "True")
                    {
                        StyleResources.Add("CELL", cellStyle);
                    }

                    if (TableSettingDatas[0].TableZebra == "False")
                    {
                        StyleResources.Remove("ODDROW");
                        StyleResources.Remove("EVENROW");
                    }
                    #endregion
                }

                if (xmlChild.Name == "PageSettings")
                {
                    #region WritePageSettings

                    // Every PageSettings entry writes its own XML, each combined with table
                    // settings element 0, and the pieces are joined in list order.
                    string resultXml = string.Empty;
                    for (int i = 0; i < PageSettingsData.Count; i++)
                    {
                        PageSettings pageSetting = PageSettingsData[i];
                        resultXml += pageSetting.WritePageSettingData(TableSettingDatas[0]);
                    }
                    xmlChild.InnerXml = resultXml;


                    #endregion
                }

                // The page size in pixels comes from the paper type combo text and is passed to
                // the band save calls below.
                Size sizeInPx = new Size();
                HeaderFooterEditorHelper.GetPageSizeInPx(GetPageType(), out sizeInPx);

                if (xmlChild.Name == "Header")
                {
                    // The header markup is saved together with its height, side margins,
                    // orientation, page size and both the image and target paths.
                    xmlChild.InnerXml = HeaderFooterEditorHelper.SaveHeaderFooterWidthHeight(HeadSettingString, ResolutionHelper.RoundMmToPx(PageSettingsDatum.HeaderHeight), HeaderTruncatedPageMargins.Left, HeaderTruncatedPageMargins.Right, portraitRadio.IsChecked.Value, sizeInPx, true, ImagePath, pageMasterFilePath);
                }

                if (xmlChild.Name == "Footer")
                {
                    xmlChild.InnerXml = HeaderFooterEditorHelper.SaveHeaderFooterWidthHeight(FootSettingString, ResolutionHelper.RoundMmToPx(PageSettingsDatum.FooterHeight), FooterTruncatedPageMargins.Left, FooterTruncatedPageMargins.Right, portraitRadio.IsChecked.Value, sizeInPx, true, ImagePath, pageMasterFilePath);
                }
            }

            // Origin is written only when it is set; it is null after a backup load of a file that
            // had no Origin element.
            if (Origin != null)
            {
                PageMasterHelper.SetOriginInDocument(xdoc, Origin);
            }


            //Save the changes to xdoc onto disk (a XML file).
            try
            {
                xdoc.Save(pageMasterFilePath);
                return true;
            }
            catch
            {
                // Any exception from Save gives false, which ApplyPageMasterFile treats as a
                // failed apply.
                return false;
            }
        }

        #endregion

        #region MethodLoadingPageMasterFile

        /// <summary>
        /// The previous and next menu items are enabled only when the shared PageMasterHelper queue
        /// can move in that direction.
        /// </summary>
        private void EnablePrevNextMenus()
        {
            meuPrev.IsEnabled = PageMasterHelper.GetInstance().CanGetPrev();
            meuNext.IsEnabled = PageMasterHelper.GetInstance().CanGetNext();
        }

        /// <summary>
        /// Refreshes the previous/next state before opening the load menu below the clicked button.
        /// </summary>
        private void btnLoadSetting_Click(object sender, RoutedEventArgs e)
        {
            EnablePrevNextMenus();

            menuLoad.PlacementTarget = sender as UIElement;
            menuLoad.Placement = PlacementMode.Bottom;
            menuLoad.IsOpen = true;
        }

        /// <summary>
        /// Marks the right-button press as handled so the routed event is not processed further up
        /// the tree.
        /// </summary>
        private void btnLoadSetting_MouseRightButtonDown( object sender, MouseButtonEventArgs e )
        {
            e.Handled = true;
        }

        /// <summary>
        /// A null path makes LoadSetting ask the user for a file.
        /// </summary>
        private void meuLoadFromDisk_Click(object sender, RoutedEventArgs e)
        {
            LoadSetting(null);
        }

        private void meuLoadFromUserDir_Click(object sender, RoutedEventArgs e)
        {
            LoadSetting(Registry.GetActivePageMasterUserFile());
        }

        private void meuLoadFromCompanyDir_Click(object sender, RoutedEventArgs e)
        {
            LoadSetting(Registry.GetActivePageMasterCompanyFile());
        }

        /// <summary>
        /// Loads with doBackup true, so ImagePath, Origin, the title and the save state stay as
        /// they were. A path that does not exist is ignored.
        /// </summary>
        private void meuPrev_Click(object sender, RoutedEventArgs e)
        {
            string path = PageMasterHelper.GetInstance().GetPrev();
            if (System.IO.File.Exists(path))
            {
                LoadPageMasterMethod(path, true);
            }
        }

        private void meuNext_Click(object sender, RoutedEventArgs e)
        {
            string path = PageMasterHelper.GetInstance().GetNext();
            if (System.IO.File.Exists(path))
            {
                LoadPageMasterMethod(path, true);
            }
        }

        /// <summary>
        /// Loads a page master from a path, or from a file chosen in a dialog when the path is
        /// null; cancelling the dialog changes nothing. On failure the error is logged, and the
        /// configured PageMasterPath is reloaded instead. If that file is missing, code 4002 is
        /// thrown and then rewrapped, so any failure of the fallback surfaces as EncodedException
        /// 4003. The original failure, wrapped as 4000, is never thrown.
        /// </summary>
        private void LoadSetting(string rtpmPath)
        {
            if (rtpmPath == null)
            {
                var dlg = new OpenFileDialog();
                var title = (string)Application.Current.TryFindResource("PMMainFilter");
                // With a filter title T, the dialog filter becomes "T (*.rtpm)| *.rtpm".
                var filter = string.Format("(*{0})| *{0}", ".rtpm");
                dlg.Filter = string.Format("{0} {1}", title, filter);

                // Show open file dialog box
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    rtpmPath = dlg.FileName;
                }
                else
                {
                    return;
                }
            }

            EncodedException encodedException = null;

            try
            {
                LoadPageMasterMethod(rtpmPath, false);
            }
            catch (Exception exception)
            {
                App.DebugInfo(string.Format("Error: An error occurred while loading page master from file \"{0}\", Source=\"{1}\", Message=\"{2}\"",
                                            rtpmPath,
                                            exception.Source,
                                            exception.Message));

                encodedException = new EncodedException(4000, exception);
            }
            finally
            {
                if (encodedException != null)
                {
                    try
                    {
                        // The fallback runs in finally so the editor is not left holding the
                        // partly reset state of the failed load.
                        if (System.IO.File.Exists(App.DataModel.Configuration.PageMasterPath))
                        {
                            LoadPageMasterMethod(App.DataModel.Configuration.PageMasterPath, false);
                        }
                        else
                        {
                            App.DebugInfo(string.Format("Error: Error with page master file \"{0}\"",
                                                        App.DataModel.Configuration.PageMasterPath));

                            const int code = 4002;
                            string message = EncodedException.DecodeMessage(code, App.DataModel.Configuration.PageMasterPath);
                            throw new EncodedException(code, message);
                        }
                    }
                    catch (Exception exception2)
                    {
                        App.DebugInfo(string.Format("Error: An error occurred while loading page master file \"{0}\"",
                                                    App.DataModel.Configuration.PageMasterPath));

                        throw new EncodedException(4003, exception2);
                    }
                }
            }
        }

        /// <summary>
        /// The order matters: reset empties the old state, default styles are merged into the file
        /// on disk, the file is read, and only then can the bands be drawn from the new markup and
        /// margins. Finally the previous/next menus are refreshed.
        /// </summary>
        private void LoadPageMasterMethod(string pageMasterFilePath, bool doBackup)
        {
            ResetPageMasterSetting();

            InsertDefaultStyles(pageMasterFilePath);

            LoadPageMasterFile(pageMasterFilePath, doBackup);

            // C# evaluates arguments left to right, so the header is drawn before the footer.
            RecalculateScale(LoadHeaderFooter(HeaderFooterType.Header),
                LoadHeaderFooter(HeaderFooterType.Footer));

            EnablePrevNextMenus();
        }

        #endregion

        #region MethodSavingPageMasterFile
        /// <summary>
        /// Opens the save menu below the clicked button.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            menuSave.PlacementTarget = sender as UIElement;
            menuSave.Placement = PlacementMode.Bottom;
            menuSave.IsOpen = true;
        }

        /// <summary>
        /// Asks for a target using the same .rtpm filter as loading, writes a new page master
        /// there, and then points the title and save state at the chosen path.
        /// </summary>
        private void meuSaveToDisk_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog();
            var title = (string)Application.Current.TryFindResource("PMMainFilter");
            var filter = string.Format("(*{0})| *{0}", ".rtpm");
            dlg.Filter = string.Format("{0} {1}", title, filter);

            // Show save file dialog box
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                WriteNewPageMasterFile(dlg.FileName);
                SetTitle(dlg.FileName);
                SetSaveEnabled(dlg.FileName);
            }
        }

        /// <summary>
        /// Writes to the active user page master path, and updates the title and save state only
        /// when the write succeeds.
        /// </summary>
        private void meuSaveToUserDir_Click(object sender, RoutedEventArgs e)
        {
            string path = Registry.GetActivePageMasterUserFile();
            if (WriteNewPageMasterFile(path))
            {
                SetTitle(path);
                SetSaveEnabled(path);
            }
        }

        /// <summary>
        /// Same as saving to the user file, but with the active company page master path.
        /// </summary>
        private void meuSaveToCompanyDir_Click(object sender, RoutedEventArgs e)
        {
            string path = Registry.GetActivePageMasterCompanyFile();
            if (WriteNewPageMasterFile(path))
            {
                SetTitle(path);
                SetSaveEnabled(path);
            }
        }
        /// <summary>
        /// Applies to the configured page master path, which may trigger the first-time save dialog
        /// when that path is the default file.
        /// </summary>
        private void meuSave_Click(object sender, RoutedEventArgs e)
        {
            ApplyPageMasterFile(App.DataModel.Configuration.PageMasterPath);
        }
        #endregion

        #region Button click event of canceling/applying/OKing page master pageMasterFilePath
        /// <summary>
        /// Closes without saving; OnClosed still clears the loaded state.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            ApplyOrOk(false);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ApplyOrOk(true);
        }

        /// <summary>
        /// When the open document has unsaved changes, the user must confirm before applying, and
        /// any answer other than Yes leaves everything as it is. The window closes only for OK and
        /// only when the apply succeeded.
        /// </summary>
        private void ApplyOrOk(bool doClose)
        {
            if (App.DataModel.Document.IsDocumentModified)
            {
                string title = (string)Application.Current.TryFindResource("PMAMWTitle");
                string message = (string)Application.Current.TryFindResource("PMAMWMessage");
                string btnTrue = (string)Application.Current.TryFindResource("PMAMWContinue");
                string btnFalse = (string)Application.Current.TryFindResource("PMAMWCancel");

                var dialog = new YesNoMessageBox(message, title, btnTrue, btnFalse);

                dialog.ShowDialog();

                if (dialog.Result == YesNoMessageBox.ResultOption.Yes)
                {
                    bool success = ApplyPageMasterFile(App.DataModel.Configuration.PageMasterPath);

                    if (doClose && success)
                        this.Close();
                }
            }
            else
            {
                bool success = ApplyPageMasterFile(App.DataModel.Configuration.PageMasterPath);

                if (doClose && success)
                    this.Close();
            }
        }

        /// <summary>
        /// Saves the editor's state into the given page master and refreshes the report. If the
        /// path is the default file, the first-time dialog must return Okay. Its User or Company
        /// choice picks the target, otherwise the default path stays. The choice is stored in the
        /// configuration, the default file is copied there and the title is updated.
        /// </summary>
        private bool ApplyPageMasterFile(string pageMasterPath)
        {
            if (pageMasterPath == Registry.GetPageMasterDefaultFile())
            {
                var dialog = new FirstTimeSaveDialog();
                dialog.ShowDialog();

                if (dialog.Result != FirstTimeSaveDialog.ResultOption.Okay)
                {
                    return false;
                }

                if (dialog.PageMaster == FirstTimeSaveDialog.PageMasterOption.User)
                {
                    pageMasterPath = Registry.GetActivePageMasterUserFile();
                }
                else if (dialog.PageMaster == FirstTimeSaveDialog.PageMasterOption.Company)
                {
                    pageMasterPath = Registry.GetActivePageMasterCompanyFile();
                }

                // Save pageMasterPath
                App.DataModel.Configuration.PageMasterPath = pageMasterPath;

                Registry.CopyPageMasterDefaultFile(pageMasterPath);

                SetTitle(pageMasterPath);
            }

            // The overwrite is bracketed by Begin and End on the shared helper; End runs even when
            // the save returns false, but not when it throws.
            PageMasterHelper.GetInstance().Begin();

            bool saved = OverwritePageMasterFile(pageMasterPath);

            PageMasterHelper.GetInstance().End();

            if (!saved)
                return false;

            // ConfirmSaving is always asked first. The report is reopened from the stored data,
            // iterator and mask paths only when it returns true and a data file path is set.
            if (App.DataModel.Document.ConfirmSaving() && App.DataModel.Configuration.HasDataFilePath)
            {
                App.LayoutsModule.OpenReport(
                    App.DataModel.Configuration.DataFilePath,
                    App.DataModel.Configuration.DataFileRootIterator,
                    App.DataModel.Configuration.MaskFilePath,
                    false);
            }
            
            EnablePrevNextMenus();

            return true;
        }
        #endregion

        #region Tab selection and window load event
        /// <summary>
        /// SelectionChanged also bubbles up from selectors inside the tabs, such as combo boxes, so
        /// each branch checks both that the tab item was added and the selected index. The
        /// header/footer tab redraws and rescales both bands, and the table/image tab refreshes its
        /// preview.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //switch between header/footer.
            if (e.AddedItems.Contains(this.tabHeaderFooter))
            {
                if (this.tabControl1.SelectedIndex == 3)
                {
                    RecalculateScale(LoadHeaderFooter(HeaderFooterType.Header), LoadHeaderFooter(HeaderFooterType.Footer));
                }
            }

            //Table image pages
            if (e.AddedItems.Contains(this.tabTableImagePage))
            {
                if (this.tabControl1.SelectedIndex == 1)
                {
                    this.UpdateTableImageView();
                }
            }
        }

        /// <summary>
        /// Fills the font, size, style, weight, decoration and colour lists, enables Apply only for
        /// a paid licence, and loads the configured page master. If that load fails, the default
        /// page master is loaded instead, with the same 4002/4003 error path as LoadSetting.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App.CollectGarbage();

            foreach (FontFamily oFontFamily in Fonts.SystemFontFamilies.OrderBy(f => f.Source))
            {
                cboFontFamily.Items.Add(oFontFamily.Source);
            }

            // Starts at index 3, so the first three entries of the sorted size list are never
            // offered. A list of 20 sizes adds 17.
            for (int iSizeIndex = 3; iSizeIndex < HeaderFooterEditorHelper.asortedFontSizes.Count(); iSizeIndex++)
            {
                this.cboFontSize.Items.Add(HeaderFooterEditorHelper.asortedFontSizes[iSizeIndex]);
            }

            cboFontStyle.Items.Add(FontStyles.Normal);
            cboFontStyle.Items.Add(FontStyles.Italic);
            cboFontStyle.Items.Add(FontStyles.Oblique);

            cboFontWeight.Items.Add(FontWeights.Thin);
            cboFontWeight.Items.Add(FontWeights.UltraLight);
            cboFontWeight.Items.Add(FontWeights.Light);
            cboFontWeight.Items.Add(FontWeights.Normal);
            cboFontWeight.Items.Add(FontWeights.Medium);
            cboFontWeight.Items.Add(FontWeights.SemiBold);
            cboFontWeight.Items.Add(FontWeights.Bold);
            cboFontWeight.Items.Add(FontWeights.UltraBold);
            cboFontWeight.Items.Add(FontWeights.Black);
            cboFontWeight.Items.Add(FontWeights.UltraBlack);

            cboTextDecoration.Items.Add(SolreVex.Report.Utils.TextDecoration.None);
            cboTextDecoration.Items.Add(SolreVex.Report.Utils.TextDecoration.Underline);
            cboTextDecoration.Items.Add(SolreVex.Report.Utils.TextDecoration.OverLine);
            cboTextDecoration.Items.Add(SolreVex.Report.Utils.TextDecoration.Strikethrough);
            cboTextDecoration.Items.Add(SolreVex.Report.Utils.TextDecoration.Baseline);

            InitColorComboBox(cboFontForeground);
            InitColorComboBox(cboFontBackground);

            InitColorComboBox(cboHighlightBackgroundColor, this.InitialHighlightColors);
            InitColorComboBox(cboHighlightForegroundColor);

            lsbDisplayItem.SelectionMode = SelectionMode.Single;

            InitColorComboBox(cboTableOddRowForeground);
            InitColorComboBox(cboTableOddRowBackground);
            InitColorComboBox(cboTableEvenRowForeground);
            InitColorComboBox(cboTableEvenRowBackground);

            InitColorComboBox(cboTableBackground);

            if (SoftwareLicense.Paid == App.DataModel.Configuration.License)
            {
                btnApply.IsEnabled = true;
            }
            else
            {
                btnApply.IsEnabled = false;
            }

            EncodedException encodedException = null;

            try
            {
                // The page master queue is initialised only when this first load succeeds; the
                // fallback path below does not initialise it.
                LoadPageMasterMethod(App.DataModel.Configuration.PageMasterPath, false);

                //Init PageMaster queue
                PageMasterHelper.GetInstance().InitPageMasterManager();
            }
            catch (Exception exception)
            {
                App.DebugInfo(string.Format("Error: An error occurred when loading page master \"{0}\"",
                                            App.DataModel.Configuration.PageMasterPath));

                encodedException = new EncodedException(4000, exception);
            }
            finally
            {
                if (encodedException != null)
                {
                    string fileName = Registry.GetPageMasterDefaultFile();
                    try
                    {
                        if (System.IO.File.Exists(fileName))
                        {
                            LoadPageMasterMethod(fileName, false);
                        }
                        else
                        {
                            App.DebugInfo(string.Format("Error: no file.{0}",
                                                        fileName));

                            const int code = 4002;
                            string message = EncodedException.DecodeMessage(code, fileName);
                            throw new EncodedException(code, message);
                        }
                    }
                    catch (Exception exception2)
                    {
                        App.DebugInfo(string.Format("Error: An error occurred when load pagemaster.{0}",
                                                    fileName));

                        throw new EncodedException(4003, exception2);
                    }
                }
            }
        }
        #endregion

        #region ListBox Event
        /// <summary>
        /// Refreshes the font controls for the chosen style. Clearing the family items can reset
        /// the bound FontFamily, so the name is saved first and written back afterwards. CONTENT
        /// and CONTENTSMALL are limited to fixed-pitch families, or to three common monospace names
        /// when none are found. Every other style gets all system families, sorted by name.
        /// </summary>
        private void lsbDisplayItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.CollectGarbage();

            if (lsbDisplayItem.SelectedItem == null)
            {
                return;
            }
            FontStyleData currentItem = (FontStyleData)lsbDisplayItem.SelectedItem;

            //To limit the choose of Font family of various items.
            string firstFontFamilyName = currentItem.FontFamily;
            cboFontFamily.Items.Clear();
            currentItem.FontFamily = firstFontFamilyName;

            if (currentItem.StyleName == "CONTENT" || currentItem.StyleName == "CONTENTSMALL")
            {
                var listFixedFontDic = Utils.FixedPitchFonts.GetFixedPitchSystemFontFamilies();
                List<FontFamily> listFixedFontFamily = new List<FontFamily>();

                listFixedFontFamily.AddRange(listFixedFontDic);
                if (listFixedFontFamily.Count == 0)
                {
                    //If no Fixed-Pitch font, add some common fonts in case of an fatal error.
                    string[] commonFonts = { "Consolas", "Courier New", "DejaVu Sans Mono", };

                    foreach (string fontName in commonFonts)
                    {
                        cboFontFamily.Items.Add(fontName);
                    }
                }
                else
                {

                    foreach (FontFamily oFontFamily in listFixedFontFamily.OrderBy(f => f.Source))
                    {
                        cboFontFamily.Items.Add(oFontFamily.Source);
                    }
                }
            }
            else
            {
                cboFontFamily.Items.Clear();
                foreach (FontFamily oFontFamily in Fonts.SystemFontFamilies.OrderBy(f => f.Source))
                {
                    cboFontFamily.Items.Add(oFontFamily.Source);
                }
            }
            cboFontFamily.SelectedItem = currentItem.FontFamily;

            #region Foreground
            // The item's colour is added to the list only when that colour is enabled for the
            // style, so that the binding has an item to select.
            if (currentItem.EnableForeground == "True")
            {
                if (!cboFontForeground.Items.Contains(currentItem.Foreground))
                {
                    cboFontForeground.Items.Add(currentItem.Foreground);
                }
            }
            #endregion

            #region Background
            if (currentItem.EnableBackground == "True")
            {
                if (!cboFontBackground.Items.Contains(currentItem.Background))
                {
                    cboFontBackground.Items.Add(currentItem.Background);
                }
            }
            #endregion

            // The sample is rebuilt last, after the font and colour lists match the new item.
            this.UpdateFontSettingSample();
        }
        #endregion
        #region convert Style for sample

        /// <summary>
        /// Restyles the sample text from the selected display item's style. It is also the handler
        /// every FontStyleData calls on edits, and it needs a FontStyleData to be selected.
        /// </summary>
        public void UpdateFontSettingSample()
        {
            Style fontStyleForSample = TranslateStyleToTextBlock(((FontStyleData)lsbDisplayItem.SelectedItem).StyleName);
            txtbkSample.Style = fontStyleForSample;
        }

        /// <summary>
        /// Copies the named style's setters into a new style that targets TextBlock, so the sample
        /// can use them whatever type the stored style targets. The name must exist in
        /// StyleResources.
        /// </summary>
        private Style TranslateStyleToTextBlock(string strFontStyleName)
        {
            Style oStyle = (Style)StyleResources[strFontStyleName];

            Style oStyleForPresentation = new Style(typeof(TextBlock));
            foreach (Setter setter in oStyle.Setters)
            {
                oStyleForPresentation.Setters.Add(setter);
            }

            return oStyleForPresentation;
        }
        #endregion

        #region color setting
        /// <summary>
        /// Adds each colour as its ColorToString text; the combo boxes compare and select by these
        /// strings.
        /// </summary>
        private void InitColorComboBox(System.Windows.Controls.ComboBox combo, Color[] colors)
        {
            foreach (Color color in colors)
            {
                combo.Items.Add(color.ColorToString());
            }
        }
        private void InitColorComboBox(System.Windows.Controls.ComboBox combo)
        {
            InitColorComboBox(combo, InitialComboBoxColors);
        }
        /// <summary>
        /// Opens the colour dialog seeded with the current selection. A null dialog result falls
        /// back to that same string converted back to a colour, so the selection does not change. A
        /// new colour string is appended, then selected.
        /// </summary>
        private void SetColorInComboBox(System.Windows.Controls.ComboBox combo)
        {
            string colorString = (string)combo.SelectedItem;

            Color? dialogColor = Utils.Color.CallColorDialog(colorString);
            Color color = dialogColor ?? Utils.Color.TranslateColorFromHtml((ColorHtml)colorString);
            if (!combo.Items.Contains(color.ColorToString()))
            {
                combo.Items.Add(color.ColorToString());
            }
            combo.SelectedItem = color.ColorToString();
        }
        
        private void btnColorSelect_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // Finds the target combo box by replacing the first three characters of the button's
            // name: "btnFontForeground" targets "cboFontForeground". It therefore relies on button
            // and combo names that differ only in that prefix.
            string strLogicalNodeName = "cbo" + btn.Name.Substring(3);
            ComboBox logicalTargetComboBox = (System.Windows.Controls.ComboBox)System.Windows.LogicalTreeHelper.FindLogicalNode(this, strLogicalNodeName);

            this.SetColorInComboBox(logicalTargetComboBox);
        }

        /// <summary>
        /// Each of these handlers opens the colour dialog for one fixed combo box.
        /// </summary>
        private void btnHighlightBackgroundColor_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboHighlightBackgroundColor);
        }

        private void btnHighlightForegroundColor_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboHighlightForegroundColor);
        }

        private void btnTableOddRowBackground_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboTableOddRowBackground);
        }

        private void btnTableOddRowForeground_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboTableOddRowForeground);
        }

        private void btnTableEvenRowBackground_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboTableEvenRowBackground);
        }

        private void btnTableEvenRowForeground_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboTableEvenRowForeground);
        }

        private void btnTableBackground_Click(object sender, RoutedEventArgs e)
        {
            this.SetColorInComboBox(this.cboTableBackground);
        }
        #endregion

        #region footer
        /// <summary>
        /// Hovering shows the overlay rectangle with a blue gradient and border at 0.7 opacity;
        /// leaving sets its opacity to 0. The sender must be a Rectangle.
        /// </summary>
        private void footerOverview_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as System.Windows.Shapes.Rectangle).Fill = new LinearGradientBrush(Color.FromArgb(255, 232, 245, 253), Color.FromArgb(255, 170, 219, 246), 90);
            (sender as System.Windows.Shapes.Rectangle).Stroke = new SolidColorBrush(Color.FromArgb(255, 60, 127, 177));
            (sender as System.Windows.Shapes.Rectangle).Opacity = 0.7;
        }

        private void footerOverview_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as System.Windows.Shapes.Rectangle).Opacity = 0;
        }

        /// <summary>
        /// A double click on the overlay opens the footer editor, as the Edit button does.
        /// </summary>
        private void footerOverview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                OpenFooterDialog();
            }
        }

        private void btnFooterEdit_Click(object sender, RoutedEventArgs e)
        {
            OpenFooterDialog();
        }

        /// <summary>
        /// Passes the footer field by reference, so an accepted dialog replaces footSettingString
        /// directly.
        /// </summary>
        public void OpenFooterDialog()
        {
            double footerHeight = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.FooterHeight);
            Thickness footerPageMargins = FooterTruncatedPageMargins;

            OpenHeaderFooterDialog(footerHeight, footerPageMargins, ref this.footSettingString, HeaderFooterType.Footer);
        }
        #endregion

        #region header
        private void headerOverview_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as System.Windows.Shapes.Rectangle).Fill = new LinearGradientBrush(Color.FromArgb(255, 232, 245, 253), Color.FromArgb(255, 170, 219, 246), 90);
            (sender as System.Windows.Shapes.Rectangle).Stroke = new SolidColorBrush(Color.FromArgb(255, 60, 127, 177));
            (sender as System.Windows.Shapes.Rectangle).Opacity = 0.7;
        }

        private void headerOverview_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as System.Windows.Shapes.Rectangle).Opacity = 0;
        }

        /// <summary>
        /// A double click on the overlay opens the header editor, as the Edit button does.
        /// </summary>
        private void headerOverview_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                OpenHeaderDialog();
            }
        }

        private void btnHeaderEdit_Click(object sender, RoutedEventArgs e)
        {
            OpenHeaderDialog();
        }

        /// <summary>
        /// Passes the header field by reference, so an accepted dialog replaces headSettingString
        /// directly.
        /// </summary>
        public void OpenHeaderDialog()
        {
            double headerHeight = ResolutionHelper.RoundMmToPx(this.PageSettingsDatum.HeaderHeight);
            Thickness headerPageMargins = HeaderTruncatedPageMargins;

            OpenHeaderFooterDialog(headerHeight, headerPageMargins, ref this.headSettingString, HeaderFooterType.Header);
        }

        /// <summary>
        /// Opens the band editor with the same width rule as LoadHeaderFooter: width minus margins
        /// in portrait, height minus margins in landscape, 600 without a page configuration. On OK,
        /// the output is stored through the ref parameter and the band is redrawn; the scale it
        /// returns is not applied here, so both overviews keep their previous transform. Cancel
        /// leaves the string unchanged.
        /// </summary>
        private void OpenHeaderFooterDialog(double pageHeight, Thickness pageMargins, ref string settingString, HeaderFooterType headerFooterType)
        {
            PageConfig pageConfig = App.DataModel.Configuration.PageConfig;
            double pageWidth = 0;

            if (pageConfig != null)
            {
                if (this.portraitRadio.IsChecked.Value)
                {
                    pageWidth = pageConfig.PageSize.Width - pageMargins.Left - pageMargins.Right;
                }
                else
                {
                    pageWidth = pageConfig.PageSize.Height - pageMargins.Left - pageMargins.Right;
                }
            }
            else
            {
                pageWidth = 600;
            }

            var dialog = new HeaderFooterEditor(headerFooterType, settingString, ImagePath, pageWidth, pageHeight, pageMargins);
            dialog.Owner = this;
            bool? result = dialog.ShowDialog();

            if (result == true)
            {
                settingString = dialog.GetOutputString();
                LoadHeaderFooter(headerFooterType);
                dialog.DisposeHeaderFooterSetting();
                App.CollectGarbage();
            }
        }
        #endregion

        #region PageLandscape
        /// <summary>
        /// Mouse events on the orientation pictures are raised again on the matching radio button,
        /// so clicking a picture behaves like clicking its radio.
        /// </summary>
        private void landscapeCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.landscapeRadio.RaiseEvent(e);
        }

        private void portraitCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.portraitRadio.RaiseEvent(e);
        }

        private void landscapeCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.landscapeRadio.RaiseEvent(e);
        }

        private void portraitCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.portraitRadio.RaiseEvent(e);
        }

        /// <summary>
        /// Orientation is stored as the text "True" or "False" on every PageSettings entry, not
        /// only on element 0.
        /// </summary>
        private void portraitRadio_Unchecked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < PageSettingsData.Count; i++)
            {
                PageSettingsData[i].IsPortrait = "False";
            }
        }

        private void portraitRadio_Checked(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < PageSettingsData.Count; i++)
            {
                PageSettingsData[i].IsPortrait = "True";
            }
        }
        #endregion

        #region margin value check event
        /// <summary>
        /// Margin boxes allow at most MaxMarginInMm; height boxes below allow at most
        /// MaxHeaderFooterHeightInMm.
        /// </summary>
        private void txtPageMaginLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.CollectGarbage();
            ValidateNumberRegion(sender as System.Windows.Controls.TextBox, e, MaxMarginInMm, TwoDigitsNumberPattern);
        }

        private void txtHeaderFooterHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateNumberRegion(sender as System.Windows.Controls.TextBox, e, MaxHeaderFooterHeightInMm, TwoDigitsNumberPattern);
        }

        /// <summary>
        /// Keeps a box holding one or two digits no larger than the maximum. For example, "30" with
        /// a maximum of 25 becomes "25", "7" stays, and "123" or "a" reverts to beforeString.
        /// Setting Text raises TextChanged again, and the clamped value then passes unchanged.
        /// Empty text fails the pattern and also reverts. It sets the current thread's culture to
        /// en-US, which stays in effect after it returns.
        /// </summary>
        public static void ValidateNumberRegion(System.Windows.Controls.TextBox textbox, TextChangedEventArgs e, double dMaxNumber, string strPattern)
        {
            if (textbox == null)
            {
                return;
            }
            Regex re = new Regex(strPattern);

            string strRowText = textbox.Text.Trim();
            e.Handled = true;

            if (re.Match(strRowText).Success)
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                double dNumber = Double.Parse(strRowText.Trim());

                if (dNumber < 0)
                {
                    textbox.Text = 0.ToString();
                }

                if (dNumber > dMaxNumber)
                {
                    textbox.Text = dMaxNumber.ToString();
                }
            }
            else
            {
                // beforeString was captured at PreviewKeyDown before the key changed the text, so
                // typing "3" into "12" brings back "12".
                textbox.Text = beforeString;
            }
        }

        /// <summary>
        /// Runs before the key changes the text, so the value recorded is the one to restore.
        /// </summary>
        private void txtPageMaginLeft_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            SetBeforeString(sender as System.Windows.Controls.TextBox);
        }

        public static void SetBeforeString(System.Windows.Controls.TextBox textbox)
        {
            if (textbox != null)
            {
                beforeString = textbox.Text.Trim();
            }
        }
        #endregion

        #region paper size setting

        /// <summary>
        /// Shows the chosen paper type's size in pixels and in mm. A type the helper does not know
        /// falls back to its default sizes.
        /// </summary>
        private void comboPaperType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.CollectGarbage();

            String pixel = Application.Current.TryFindResource("PMMainPxSize") as String;
            Size sizePx = this.GetPageSizeInPx();
            this.pixelSize.Content = string.Format("{0} {1} x {2} px", pixel, sizePx.Width, sizePx.Height);

            String actualMM = Application.Current.TryFindResource("PMMainActualSize") as String;
            Size sizeMm = this.GetPageSizeInMm();
            this.actualSize.Content = string.Format("{0} {1} x {2} mm", actualMM, sizeMm.Width, sizeMm.Height);
        }

        /// <summary>
        /// The lookup key for page sizes is the paper combo text, trimmed and upper-cased.
        /// </summary>
        private string GetPageType()
        {
            return this.comboPaperType.Text.Trim().ToUpper();
        }

        private Size GetPageSizeInPx()
        {
            Size size;

            if (!HeaderFooterEditorHelper.GetPageSizeInPx(this.GetPageType(), out size))
            {
                size = HeaderFooterEditorHelper.defaultPageSizeInPx;
            }

            return size;
        }

        private Size GetPageSizeInMm()
        {
            Size size;

            if (!HeaderFooterEditorHelper.GetPageSizeInMm(this.GetPageType(), out size))
            {
                size = HeaderFooterEditorHelper.defaultPageSizeInMm;
            }

            return size;
        }

        #endregion

        /// <summary>
        /// Empties the loaded lists and dictionary before the base close handling runs.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            ResetPageMasterSetting();

            base.OnClosed(e);
        }

        #region Table and Image view

        /// <summary>
        /// Draws a scaled preview of the table and image settings. Rows 1 and 3 use the odd-row
        /// colours and rows 2 and 4 the even-row colours when zebra is on; otherwise the rows are
        /// transparent with black text. Boolean.Parse needs TableZebra to be "True" or "False", in
        /// any letter case.
        /// </summary>
        private void UpdateTableImageView()
        {
            // Every margin and padding is multiplied by this factor. A table left margin of 10
            // becomes about 4.28 in the preview.
            double scale = 0.4276094276094276;

            TableSettings oTableSettings = TableSettingDatas[0];
            ImageStyleData oImageStyleData = ImageStyleDatas[0];

            SolidColorBrushStringConverter converter = new SolidColorBrushStringConverter();

            this.tableView.Margin = new Thickness(scale * oTableSettings.MarginLeft, scale * oTableSettings.MarginTop, scale * oTableSettings.MarginRight, scale * oTableSettings.MarginBottom);
            if (Boolean.Parse(oTableSettings.TableZebra))
            {
                this.tableViewFirst.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.OddRowBackground));
                this.tableViewSecond.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.EvenRowBackground));
                this.tableViewThird.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.OddRowBackground));
                this.tableViewFourth.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.EvenRowBackground));

                this.tableViewFirst.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.OddRowForeground));
                this.tableViewSecond.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.EvenRowForeground));
                this.tableViewThird.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.OddRowForeground));
                this.tableViewFourth.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(oTableSettings.EvenRowForeground));
            }
            else
            {
                this.tableViewFirst.Background = Brushes.Transparent;
                this.tableViewSecond.Background = Brushes.Transparent;
                this.tableViewThird.Background = Brushes.Transparent;
                this.tableViewFourth.Background = Brushes.Transparent;

                this.tableViewFirst.Foreground = Brushes.Black;
                this.tableViewSecond.Foreground = Brushes.Black;
                this.tableViewThird.Foreground = Brushes.Black;
                this.tableViewFourth.Foreground = Brushes.Black;
            }
            this.tableView.Padding = new Thickness(scale * oTableSettings.PaddingLeft, scale * oTableSettings.PaddingTop, scale * oTableSettings.PaddingRight, scale * oTableSettings.PaddingBottom);

            // The image's top margin adds the table's vertical margins and padding so the image
            // sits below the scaled table.
            this.imageView.Margin = new Thickness(scale * oImageStyleData.MarginLeft, scale * (oImageStyleData.MarginTop + oTableSettings.MarginBottom + oTableSettings.MarginTop + oTableSettings.PaddingTop + oTableSettings.PaddingBottom), scale * oImageStyleData.MarginRight, scale * oImageStyleData.MarginBottom);
            // The TextAlignment value is converted to HorizontalAlignment by its name, so Left,
            // Center and Right map to the members of the same name.
            this.imageView.HorizontalAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), oImageStyleData.Alignment.ToString());            
        }

        /// <summary>
        /// Binding updates inside the table/image tab redraw the preview.
        /// </summary>
        private void tabTableImagePage_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            this.UpdateTableImageView();
        }

        /// <summary>
        /// A new image alignment redraws the preview so its position follows the choice.
        /// </summary>
        private void cboImageAlignment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateTableImageView();
        }
        #endregion
    }
}
