/*
 * Hosts a WPF viewer that loads a configuration file and an XML data file, lists the data file's
 * named pictures in a combo box, and draws the selected one onto a canvas through Parse and Tools.
 * Loading runs configuration first and data second: LoadConfigFile empties the canvas, picture
 * list and info list, then LoadDataFile refills the picture list, and a selection change runs
 * comboPic_SelectionChanged, which parses, draws and appends size and scale lines to the info
 * list. The info list follows a fixed layout: item 0 is the configuration path, item 1 the data
 * path, and later items describe the current picture. The window also exports pictures to XPS,
 * EMF, PNG or a printer. Its canvas handlers share mouse state fields to provide wheel zoom, drag
 * panning and a two-click distance measure.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;
using System.Xml;
using SolreVex.Utensils;
using Cursors = System.Windows.Input.Cursors;
using File = System.IO.File;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;

namespace SolreVex.Grafix.Gui
{
    /// <summary>
    /// ViewerWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewerWindow : Window
    {
        #region Private Properties
        /// <summary>
        /// コンフィグファイルパス
        /// </summary>
        private string ConfigFilePath;

        /// <summary>
        /// データファイルパス
        /// </summary>
        private string DataFilePath;

        /// <summary>
        /// コンフィグファイルを解析したなら真
        /// </summary>
        private bool HaveParsedConfig;

        /// <summary>
        /// コンボボックスのインデックス
        /// </summary>
        private int CurrentComboIndex;
        #endregion

        /// <summary>
        /// Last pointer position in scroll viewer coordinates while a left-button pan is under way;
        /// null when no pan is active, which is how the move and button-up handlers know whether to
        /// act.
        /// </summary>
        private System.Windows.Point? _dragStartPoint;
        /// <summary>
        /// Set by the insert-measure button and cleared after the second measuring click; while
        /// true, left clicks and moves on the canvas build a measurement instead of panning.
        /// </summary>
        private bool _isMeasuring;
        /// <summary>
        /// Canvas position of the first measuring click; null means the next click starts a
        /// measurement, non-null means it finishes one.
        /// </summary>
        private System.Windows.Point? _firstMeasurePoint;
        /// <summary>
        /// Line shown between the first click and the pointer during a measurement; after the
        /// second click it is moved into _measureElements and this field is reset to null.
        /// </summary>
        private System.Windows.Shapes.Line _measureRubber;
        /// <summary>
        /// Pairs a finished measurement line with its distance label so the clear-measures button
        /// can take both off the canvas together.
        /// </summary>
        private class MeasureElement
        {
            internal System.Windows.Shapes.Line Line { get; set; }
            internal System.Windows.Controls.TextBlock TextBlock { get; set; }
        }
        /// <summary>
        /// Finished measurements in the order they were made; only btnClearMeasures_Click empties
        /// it.
        /// </summary>
        private readonly System.Collections.Generic.List<MeasureElement> _measureElements = new System.Collections.Generic.List<MeasureElement>();

        public ViewerWindow()
        {
            // The configuration path comes from the application object, with Tools' default file
            // used when that is null or empty.
            this.ConfigFilePath = ((App)Application.Current).ConfigFilePath;
            if (string.IsNullOrEmpty(this.ConfigFilePath))
            {
                this.ConfigFilePath = Tools.GetDefaultGrafixConfigurationFile();
            }

            this.InitializeComponent();

            // Start with no parsed configuration and no selected picture; -1 matches the combo
            // box's no-selection index.
            this.HaveParsedConfig = false;
            this.CurrentComboIndex = -1;

            this.DataFilePath = ((App)Application.Current).DataFilePath;
            // The data file is read only when a configuration path exists and LoadConfigFile found
            // the file; otherwise the picture list stays empty.
            if (this.ConfigFilePath != null)
            {
                if (this.LoadConfigFile())
                {
                    if (this.DataFilePath != null)
                    {
                        this.LoadDataFile();
                    }
                }
            }

            // The three background names are matched as literal strings in
            // comboPic_SelectionChanged, so renaming one here needs the same change there.
            this.backgroundPattern.Items.Add("Solid grey");
            this.backgroundPattern.Items.Add("Solid white");
            this.backgroundPattern.Items.Add("Checker board");
            this.backgroundPattern.SelectedIndex = 0;

            var verInfo = this.GetVersionInfo();
            // Only the major and minor parts of the executable's product version appear in the
            // title, e.g. 2.3 for product version 2.3.1.0.
            this.Title = $"RtGrafixGUI {verInfo.ProductMajorPart}.{verInfo.ProductMinorPart}";
        }

        /// <summary>
        /// Empties the drawn picture, the picture name list and the info list; used before a
        /// configuration load and by Reload when a path is missing.
        /// </summary>
        private void Clear()
        {
            this.myCanvas.Children.Clear();
            this.comboPic.Items.Clear();
            this.listBoxInfo.Items.Clear();
        }

        /// <summary>
        /// Returns false only when the configuration file does not exist, after telling the user; a
        /// file that exists but fails to parse still returns true, with the parse outcome kept in
        /// HaveParsedConfig for btnOpen_Click.
        /// </summary>
        private bool LoadConfigFile()
        {
            // Because the view is cleared first, a configuration load also drops the picture list,
            // so callers read the data file afterwards to show pictures again.
            this.Clear();

            if (!File.Exists(this.ConfigFilePath))
            {
                MessageBox.Show(
                    $"Configuration file \"{this.ConfigFilePath}\" was not found.\n"
                    + "Perhaps the file name is not correct.\nYou can check it again or manually load a configuration file.",
                    "Error loading configuration file");
                return false;
            }

            App.DebugInfo($"Info: Using RtGrafix configuration file \"{this.ConfigFilePath}\"");

            this.HaveParsedConfig = Parse.ParseConfigFile(this.ConfigFilePath);

            // This becomes item 0 of the info list, since Clear just emptied it.
            this.listBoxInfo.Items.Add("Configuration File:\n" + this.ConfigFilePath);

            return true;
        }

        /// <summary>
        /// Fills the picture combo box with the name attribute of each element child of the first
        /// pictures element in the data file, then selects a picture; an empty path or a missing
        /// file is reported and leaves the lists untouched.
        /// </summary>
        private void LoadDataFile()
        {
            if (string.IsNullOrEmpty(this.DataFilePath))
            {
                var errMsg = "Error: Data file path is null or empty";
                MessageBox.Show(errMsg, "Error loading data file");

                App.DebugInfo($"Error: {errMsg}");

                return;
            }

            if (!File.Exists(this.DataFilePath))
            {
                var errMsg = $"Error: Cannot find data file path \"{this.DataFilePath}\"";
                MessageBox.Show(errMsg, "Error loading data file");

                App.DebugInfo($"Error: {errMsg}");

                return;
            }

            App.DebugInfo($"Info: Reading pictures from data file \"{this.DataFilePath}\"");

            try
            {
                var doc = new XmlDocument();
                SolreVex.Utensils.Xml.Load(doc, this.DataFilePath);

                // Keeps only item 0, the configuration line, so the data line added next is always
                // item 1 even when an earlier data file or picture details were listed; with five
                // items, four removals at index 1 leave one.
                while (this.listBoxInfo.Items.Count >= 2)
                {
                    this.listBoxInfo.Items.RemoveAt(1);
                }
                this.listBoxInfo.Items.Add("Data File:\n" + this.DataFilePath);

                // The first pictures element anywhere below the root is used; if none exists
                // SelectSingleNode returns null and the resulting exception is caught below.
                XmlNodeList nodes = doc.DocumentElement.SelectSingleNode("descendant::pictures").ChildNodes;

                this.comboPic.Items.Clear();

                foreach (XmlNode node in nodes)
                {
                    // Whitespace, comments and other non-element children are skipped; an element
                    // without a name attribute raises an exception that ends the loop in the catch
                    // block.
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        this.comboPic.Items.Add(node.Attributes["name"].Value);
                    }
                }

                // _lastPictureIndex is non-negative only during Refresh, which lets a reload
                // return to the picture that was shown; an index past the new list, e.g. 7 when
                // only 5 names remain, falls back to the first picture.
                if (_lastPictureIndex >= 0 && _lastPictureIndex < this.comboPic.Items.Count)
                {
                    this.comboPic.SelectedIndex = _lastPictureIndex;
                }
                else
                {
                    this.comboPic.SelectedIndex = 0;
                }
                this.CurrentComboIndex = comboPic.SelectedIndex;
            }
            catch (Exception e)
            {
                // Any failure while reading shows the message and stack trace; the combo box keeps
                // whatever names were added before the failure.
                MessageBox.Show("Exception occur:" + e.Message + "\n\n" + e.StackTrace);
            }
        }

        private void Reload()
        {
            // Rereads both files when both paths are known; with either path missing it only
            // empties the view.
            if (this.ConfigFilePath != null && this.DataFilePath != null)
            {
                this.LoadConfigFile();
                this.LoadDataFile();
            }
            else
            {
                this.Clear();
            }
        }

        #region Event Handling

        /// <summary>
        /// Processes the button.Click event to show Open configuration Dialog.
        /// Reloads if the configuration file and data file are both chosen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenConfiguration_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.Filter = "XML Files (*.xml)|*.xml|All files (*.*)|*.*";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.ConfigFilePath = dlg.FileName;

                // LoadConfigFile empties the picture list, so an already chosen data file is read
                // again to refill it.
                this.LoadConfigFile();

                if (this.DataFilePath != null)
                {
                    this.LoadDataFile();
                }
            }
        }

        /// <summary>
        /// Processes the button.Click event to show Open a data file Dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // LoadConfigFile clears the canvas and lists before the dialog opens, so cancelling
            // the dialog leaves the view empty.
            if (!this.HaveParsedConfig)
            {
                this.LoadConfigFile(); // If configuration file was not ready, try to find it again.
            }

            var dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.Filter = "RTGX Files (*.rtgx)|*.rtgx|XML Files (*.xml)|*.xml|All files (*.*)|*.*";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.DataFilePath = dlg.FileName;

                this.LoadDataFile();
            }
        }

        /// <summary>
        /// Processes the button.Click event to export the displayed picture to an XPS file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrintXps_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.SaveFileDialog();

            dlg.Filter = "XPS Files (*.xps)|*.xps|All files (*.*)|*.*";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The whole canvas visual is written as the document content, including any
                // measurement lines and labels placed on it.
                using (var pkg = new XpsDocument(dlg.FileName, FileAccess.Write))
                {
                    XpsDocument.CreateXpsDocumentWriter(pkg).Write(this.myCanvas);
                    pkg.Close();
                }
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {

            // Printing needs a selected picture because its name forms the print job title.
            if (this.comboPic.SelectedItem != null)
            {
                var dlg = new PrintDialog();

                // A4 portrait is set on the ticket before the dialog opens, so it is the default
                // the user sees and may change.
                dlg.PrintTicket.PageMediaSize = new PageMediaSize(PageMediaSizeName.ISOA4);
                dlg.PrintTicket.PageOrientation = PageOrientation.Portrait;
                var res = dlg.ShowDialog();
                if (res == true)
                {
                    var pictureName = this.comboPic.SelectedItem as string;
                    // For data file plans.rtgx and picture Floor1 the job title is "plans -
                    // Floor1".
                    var aTitle = Path.GetFileNameWithoutExtension(this.DataFilePath) + " - " + pictureName;

                    dlg.PrintVisual(this.myCanvas, aTitle);
                }
            }
        }

        private void btnExportEmf_Click(object sender, RoutedEventArgs e)
        {
            // A null selection yields a null name, which ExportToEmf ignores.
            var pictureName = this.comboPic.SelectedItem as string;

            this.ExportToEmf(pictureName);
        }

        private void btnExportAllEmf_Click(object sender, RoutedEventArgs e)
        {
            // Each listed name is parsed again from the data file and exported on its own; the
            // picture shown on screen is not used.
            foreach (var item in this.comboPic.Items)
            {
                var pictureName = item as string;
                this.ExportToEmf(pictureName);
            }
        }

        /// <summary>
        /// Reparses the named picture straight from the data file and writes it into that file's
        /// folder under the picture's name; empty names and pictures Parse cannot build are skipped
        /// without a message.
        /// </summary>
        private void ExportToEmf(string pictureName)
        {
            if (!string.IsNullOrEmpty(pictureName))
            {
                Picture pic = Parse.ParseDataFile(DataFilePath, pictureName);

                if (pic != null)
                {
                    GrafixToEmf.WritePictureToEmf(pic, Path.GetDirectoryName(this.DataFilePath), pictureName);
                }
            }
        }

        private void btnExportPng_Click(object sender, RoutedEventArgs e)
        {
            var pictureName = this.comboPic.SelectedItem as string;

            this.ExportToPng(pictureName);
        }

        private void btnExportAllPng_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in this.comboPic.Items)
            {
                var pictureName = item as string;
                this.ExportToPng(pictureName);
            }
        }

        /// <summary>
        /// Same flow as ExportToEmf, but it writes through WritePictureToPng into the data file's
        /// folder.
        /// </summary>
        private void ExportToPng(string pictureName)
        {
            if (!string.IsNullOrEmpty(pictureName))
            {
                Picture pic = Parse.ParseDataFile(this.DataFilePath, pictureName);

                if (pic != null)
                {
                    GrafixToEmf.WritePictureToPng(pic, Path.GetDirectoryName(this.DataFilePath), pictureName);
                }
            }
        }

        /// <summary>
        /// Processes the button.Click event to reload the configuration and data file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReload_Click(object sender, RoutedEventArgs e)
        {
            this.Reload();
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Picture index for the next LoadDataFile to restore; -1 outside Refresh means select the
        /// first picture.
        /// </summary>
        private int _lastPictureIndex = -1;

        /// <summary>
        /// True while comboPic_SelectionChanged is reloading after a failed parse, so the selection
        /// changes caused by that reload do not start another one.
        /// </summary>
        private bool _isReloadingForFailedPicture;

        /// <summary>
        /// Remembers the shown picture, reloads both files, then resets the index so later loads,
        /// such as opening a new data file, start at the first picture.
        /// </summary>
        private void Refresh()
        {
            this._lastPictureIndex = this.comboPic.SelectedIndex;
            this.Reload();
            this._lastPictureIndex = -1;
        }

        /// <summary>
        /// Processes the ComboBox.SelectionChanged event to display the corresponding picture.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboPic_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The local variable shadows the comboPic field; both refer to the control that raised
            // the event.
            var comboPic = sender as ComboBox;

            var pictureName = comboPic.SelectedItem as string;
            // A null name, as happens while the list is being cleared, leaves CurrentComboIndex at
            // its previous value.
            if (pictureName != null)
            {
                this.CurrentComboIndex = comboPic.SelectedIndex;
            }

            // The picture is parsed afresh from the data file on every selection change.
            Picture pic = Parse.ParseDataFile(this.DataFilePath, pictureName);

            if (pic != null)
            {
                // Drops the details of the previous picture while keeping the configuration and
                // data lines at items 0 and 1.
                while (this.listBoxInfo.Items.Count > 2)
                {
                    this.listBoxInfo.Items.RemoveAt(2);
                }
                double actualScale = 0;
                this.myCanvas.Children.Clear();

                // Light grey is the default and stays for "Solid grey" or no selection; the other
                // two names override it.
                this.myCanvas.Background = new SolidColorBrush(Colors.LightGray);

                if (this.backgroundPattern.SelectedItem != null)
                {
                    if (this.backgroundPattern.SelectedItem.Equals("Solid white"))
                    {
                        this.myCanvas.Background = new SolidColorBrush(Colors.White);
                    }

                    if (this.backgroundPattern.SelectedItem.Equals("Checker board"))
                    {
                        // Checker squares are 5 mm wide, converted to WPF units by
                        // CreateCheckerBoardBrush.
                        this.myCanvas.Background = this.CreateCheckerBoardBrush(5);
                    }
                }

                // If drawing throws, the canvas is redrawn with an error figure built from the
                // exception text, so the info lines below are still added.
                try
                {
                    Tools.DrawPicture(pic, this.myCanvas, out actualScale);
                }
                catch (Exception ex)
                {
                    var aMsg = $"{ex}";
                    // The error figure size comes from Parse.GetPictureSizeInCm with a 5 by 5
                    // argument.
                    var size = Parse.GetPictureSizeInCm(new Size(5, 5));
                    pic = Tools.MakeErrorFigure(aMsg, pictureName, size);

                    actualScale = 0;
                    this.myCanvas.Children.Clear();
                    // This second DrawPicture call has no try block, so an exception here leaves
                    // the handler.
                    Tools.DrawPicture(pic, this.myCanvas, out actualScale);
                }

                // Dimensions, units and scale type are read from Parse rather than from pic;
                // Actual Scale shows the value DrawPicture returned through actualScale.
                var aWidthInfo = $"Width: {Parse.GetPictureWidthInWpf()}";
                var aHeightInfo = $"Height: {Parse.GetPictureHeightInWpf()}";
                var aContentWidthInfo = $"Content Width: {Parse.GetContentWidthInWpf()}";
                var aContentHeightInfo = $"Content Height: {Parse.GetContentHeightInWpf()}";
                var aForceInfo = $"Force: {Parse.GetPictureForceUnitName()}";
                var aUnitInfo = $"Unit To MM : {Parse.GetUnitInFileToMillimeterScaleFactor()}";
                var aTypeInfo = $"Scale: {Parse.GetPictureScaleType()}";
                var aActualScaleInfo = $"Actual Scale: {actualScale}";

                this.listBoxInfo.Items.Add(aWidthInfo);
                this.listBoxInfo.Items.Add(aHeightInfo);
                this.listBoxInfo.Items.Add(aContentWidthInfo);
                this.listBoxInfo.Items.Add(aContentHeightInfo);
                this.listBoxInfo.Items.Add(aForceInfo);
                this.listBoxInfo.Items.Add(aUnitInfo);
                this.listBoxInfo.Items.Add(aTypeInfo);
                this.listBoxInfo.Items.Add(aActualScaleInfo);
            }
            else
            {
                // When the selected picture cannot be parsed but names are still listed,
                // everything is reloaded once. If parsing still fails after the reload, the
                // picture is left empty.
                if (comboPic.Items.Count > 0 && !this._isReloadingForFailedPicture)
                {
                    // Reload refills the combo box and changes its selection, which calls this
                    // handler again; the flag keeps a picture that never parses from reloading
                    // without end.
                    this._isReloadingForFailedPicture = true;
                    this.Reload();
                    this._isReloadingForFailedPicture = false;
                }
            }
        }

        /// <summary>
        /// Processes the ComboBox.SelectionChanged event to redraw the picture with the selected background.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundPattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rereads both files and keeps the shown picture through Refresh, since the background
            // brush is applied only while a picture is drawn.
            this.Refresh();
        }

        /// <summary>
        /// Builds a square tile 2·sz wide: dark grey underneath, with light grey squares in the
        /// top-left and bottom-right quarters; with sz = 10 the tile is 20 by 20 and the light
        /// squares cover (0,0)-(10,10) and (10,10)-(20,20).
        /// </summary>
        private DrawingBrush CreateCheckerBoardBrush(double lengthInMm)
        {
            var sz = ScaleHelper.LengthFromMmToWpf(lengthInMm);

            var darkGeometry = new GeometryDrawing
            {
                Geometry = new RectangleGeometry(new Rect(0, 0, 2 * sz, 2 * sz)),
                Brush = new SolidColorBrush(Colors.DarkGray)
            };
            var whiteGeometry = new GeometryGroup();
            whiteGeometry.Children.Add(new RectangleGeometry(new Rect(0, 0, sz, sz)));
            whiteGeometry.Children.Add(new RectangleGeometry(new Rect(sz, sz, sz, sz)));
            var whiteDrawing = new GeometryDrawing
            {
                Geometry = whiteGeometry,
                Brush = new SolidColorBrush(Colors.LightGray)
            };
            var darkGroup = new DrawingGroup();
            darkGroup.Children.Add(darkGeometry);
            darkGroup.Children.Add(whiteDrawing);
            // Absolute viewport units fix the tile at 2·sz in canvas coordinates, so squares keep
            // their size as the canvas grows, while the layout transform zoom scales them with the
            // picture.
            var brush = new DrawingBrush
            {
                Drawing = darkGroup,
                Stretch = Stretch.None,
                TileMode = TileMode.Tile,
                Viewport = new Rect(0, 0, 2 * sz, 2 * sz),
                ViewportUnits = BrushMappingMode.Absolute
            };

            return brush;
        }

        #endregion

        /// <summary>
        /// Reads the version resource of the file the executing assembly was loaded from; the title
        /// and the About box both use it.
        /// </summary>
        private FileVersionInfo GetVersionInfo()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        }

        private void btnInsertMeasure_Click(object sender, RoutedEventArgs e)
        {
            // Only arms measure mode; the first measuring click on the canvas then sets the start
            // point.
            this._isMeasuring = true;
            this.myCanvas.Cursor = Cursors.Cross;
        }

        private void btnClearMeasures_Click(object sender, RoutedEventArgs e)
        {
            // Removes the line and label of each finished measurement from the canvas before the
            // list is emptied and measure mode is left.
            foreach (var aElement in this._measureElements)
            {
                this.myCanvas.Children.Remove(aElement.Line);
                this.myCanvas.Children.Remove(aElement.TextBlock);
            }

            this._measureElements.Clear();
            this._isMeasuring = false;
            this.myCanvas.Cursor = null;
        }

        private void btnShowAbout_Click(object sender, RoutedEventArgs e)
        {
            var aAssembly = this.GetVersionInfo();

            var aCaption = "About ";
            aCaption += Path.GetFileNameWithoutExtension(aAssembly.OriginalFilename);

            MessageBox.Show(@""
                            + $"{aAssembly.ProductName}\n" 
                            + $"Version {aAssembly.ProductVersion}" + "\n"
                            + aAssembly.LegalCopyright, aCaption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        #region myCanvasのイベント

        //縮尺
        private void myCanvas_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            //マウスが Canvas の上にある場合だけ特別な処理(制御)を行う　カーソルの移動を基点にズームイン・アウト
            if (this.myCanvas.IsMouseOver)
            {
                // p is the pointer in canvas coordinates and q in scroll viewer coordinates; p is
                // the content point to keep under the pointer after scaling.
                Point p = e.GetPosition(this.myCanvas);
                Point q = e.GetPosition(this.myScrollViewer);

                // ScaleTransform を Canvas にセットして、都度、ScaleX と ScaleY のステータスを変更する
                var s = this.myCanvas.LayoutTransform as ScaleTransform;
                // A ScaleTransform is created on first use and reused afterwards, so each wheel
                // step multiplies the current scale.
                if (s == null) 
                {
                    s = new ScaleTransform();
                    this.myCanvas.LayoutTransform = s;
                }
                // ホイール方向の正負に合わせて拡大縮小する 都度、ScaleX と ScaleY のステータスを変更する
                if (e.Delta > 0)
                {
                    // Zooming in multiplies by 1.25 up to 64, e.g. 1 → 1.25 → 1.5625; zooming out
                    // multiplies by 0.8 down to 1, so the picture never shrinks below its unscaled
                    // size, and 1.25 × 0.8 returns exactly to the previous step.
                    s.ScaleX = Math.Min(64, 1.25 * s.ScaleX);
                    s.ScaleY = Math.Min(64, 1.25 * s.ScaleY);
                }
                else
                {
                    s.ScaleX = Math.Max(1, .8 * s.ScaleX);
                    s.ScaleY = Math.Max(1, .8 * s.ScaleY);
                }

                // Scrolling to the origin and updating the layout first makes TranslatePoint
                // measure p with zero offset, and that position minus q is the offset needed.
                this.myScrollViewer.ScrollToHorizontalOffset(0);
                this.myScrollViewer.ScrollToVerticalOffset(0); 
                this.UpdateLayout();

                //p の拡大率の位置に Canvas の p の位置が依るように表示位置を調整する
                var ar = this.myCanvas.TranslatePoint(p, this.myScrollViewer) - q;
                // Example: if p lies at (300, 200) in the viewer at zero offset and the pointer is
                // at q = (100, 50), scrolling to (200, 150) puts p back under the pointer.
                this.myScrollViewer.ScrollToHorizontalOffset(ar.X);
                this.myScrollViewer.ScrollToVerticalOffset(ar.Y);
                this.UpdateLayout();

                //Canvas 上でこのマウスを原因とした標準の操作を行わないようにイベントをマークする
                e.Handled = true;
            }
        }

        //移動 or 計測モードなら距離のメジャー機能
        private void myCanvas_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Canvas shape)
            {
                //距離のメジャー機能
                if (this._isMeasuring)
                {
                    // Second click: the on-screen vector between the clicks is converted to
                    // picture units by scaling each axis by picture size over canvas size, then
                    // shown ×10 with an mm suffix; a 100-unit horizontal drag on a 400-unit-wide
                    // canvas with picture width 20 gives 100 × 20 / 400 = 5, labelled 50.00mm.
                    if (this._firstMeasurePoint != null)
                    {
                        var vector = e.GetPosition(shape) - this._firstMeasurePoint.Value;
                        var center = this._firstMeasurePoint.Value + 0.5 * vector;
                        var pictureSize = Parse.GetPictureSizeInCm(new Size(5, 5));
                        var shapeWidth = shape.Width;
                        var shapeHeight = shape.Height;
                        var distance = new Vector(vector.X * pictureSize.Width / shapeWidth, vector.Y * pictureSize.Height / shapeHeight);

                        var myDropShadowEffect = new DropShadowEffect
                        {
                            ShadowDepth = .5,
                            Direction = 330,
                            Color = Colors.Black,
                            Opacity = 0.8,
                            BlurRadius = 1
                        };

                        var aText = new TextBlock
                        {
                            Text = $"{(distance.Length * 10):0.00}mm",
                            FontSize = 8,
                            Foreground = new SolidColorBrush(Colors.Red),
                            Effect = myDropShadowEffect
                        };
                        // The label's top-left corner sits at the midpoint of the line.
                        Canvas.SetLeft(aText, center.X);
                        Canvas.SetTop(aText, center.Y);
                        shape.Children.Add(aText);

                        // One shadow effect instance is shared by the label and the finished line.
                        this._measureRubber.Effect = myDropShadowEffect;
                        this._measureElements.Add(new MeasureElement
                        {
                            Line = this._measureRubber,
                            TextBlock = aText
                        });

                        // Finishing resets all measure state, so another measurement needs the
                        // insert-measure button again.
                        shape.ReleaseMouseCapture();
                        shape.Cursor = null;
                        this._isMeasuring = false;
                        this._firstMeasurePoint = null;
                        this._measureRubber = null;
                    }
                    else
                    {
                        // First click: a zero-length red line is added at the click point, and
                        // myCanvas_OnMouseMove stretches its end to the pointer until the second
                        // click.
                        var aCurrentPoint = e.GetPosition(shape);

                        this._firstMeasurePoint = aCurrentPoint;

                        shape.Cursor = Cursors.Cross;

                        this._measureRubber = new System.Windows.Shapes.Line
                        {
                            X1 = aCurrentPoint.X,
                            Y1 = aCurrentPoint.Y,
                            X2 = aCurrentPoint.X,
                            Y2 = aCurrentPoint.Y,
                            StrokeThickness = 1,
                            Stroke = new SolidColorBrush(Colors.Red)
                        };

                        shape.Children.Add(this._measureRubber);

                    }

                    // Returning here keeps measuring clicks from also starting a pan.
                    return;
                }

                //移動 Canvas上で左クリックした瞬間の記録
                Point point = e.GetPosition(this.myScrollViewer);

                // The point is taken in scroll viewer coordinates so it can be compared with the
                // viewport size; presses beyond it, such as on the scroll bars, start no pan.
                if (point.X <= this.myScrollViewer.ViewportWidth && point.Y < this.myScrollViewer.ViewportHeight) //Canvas以外もクリックできちゃう為
                {
                    shape.Cursor = Cursors.SizeAll;

                    //これから移動で、移動の原因が左クリックだった最初の記録
                    this._dragStartPoint = point;

                    // Capturing the mouse keeps move and button-up events coming to the canvas if
                    // the pointer leaves it during the drag.
                    Mouse.Capture(this.myCanvas);
                }
            }
        }

        //移動 or 計測モードなら距離のメジャー機能
        private void myCanvas_OnMouseMove(object sender, MouseEventArgs e)
        {
            //距離のメジャー機能
            if (sender is Canvas shape)
            {
                if (this._isMeasuring)
                {
                    Point aCurrentPoint = e.GetPosition(shape);

                    // Only moves after the first measuring click have a line to stretch; before
                    // that click, moves in measure mode do nothing.
                    if (this._measureRubber != null)
                    {
                        this._measureRubber.X2 = aCurrentPoint.X;
                        this._measureRubber.Y2 = aCurrentPoint.Y;
                    }

                    return;
                }

                //移動 左クリックをし続けていて移動中の場合
                if (this._dragStartPoint != null)
                {
                    // Pan deltas are taken in scroll viewer coordinates, which stay put as the
                    // content scrolls; a 10-unit move right lowers the horizontal offset by 10, so
                    // the content follows the pointer.
                    Point p = e.GetPosition(this.myScrollViewer);

                    // 左クリックをし続けていて移動中の場合
                    var x = p.X - this._dragStartPoint.Value.X;
                    var y = p.Y - this._dragStartPoint.Value.Y;

                    //次の移動に備えて現時点を記録
                    this._dragStartPoint = p;

                    // マウスが動いた分だけ反対方向へスクロールを移動
                    this.myScrollViewer.ScrollToHorizontalOffset(this.myScrollViewer.HorizontalOffset - x);
                    this.myScrollViewer.ScrollToVerticalOffset(this.myScrollViewer.VerticalOffset - y);
                }
            }
        }

        //移動の終了
        private void myCanvas_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //移動
            if (sender is Canvas shape)
            {
                // Only ends a pan; measure mode never sets _dragStartPoint, so measuring clicks
                // change nothing here.
                if (this._dragStartPoint != null)
                {
                    // マウスのキャプチャーを解除
                    shape.Cursor = null;
                    shape.ReleaseMouseCapture();

                    // ドラッグ開始点をクリアにして他の操作に備える
                    this._dragStartPoint = null;
                }
            }
        }
        #endregion
    }
}
