/*
 * Builds and edits the table-shaped header/footer layouts of a WPF page master, and reads and
 * writes their stored form. CreateTable and SetHeaderFooterOverview fill a container Grid with an
 * inner grid of read-only text boxes, images and black GridSplitters that draw the cell lines.
 * SaveHeaderFooterWidthHeight re-serializes the stored markup, which is a wrapper holding a Frame
 * with one XAML Grid plus optional Images and Placeholders elements, and can copy the referenced
 * image files along with it. The editor-side helpers compute the selection rectangle from laid-out
 * row and column sizes, widen a selection to cover spanned cells, and copy or compare text box
 * formatting. All shared state is static read-only tables and constants.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using SolreVex.Report.Utils;
using System.IO;
using System.Xml;
using SolreVex.Report.Output;
using System.Xml.Linq;
using System.Text;
using Path = System.IO.Path;
using Xml = SolreVex.Utensils.Xml;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.PageMaster
{
    public static class HeaderFooterEditorHelper
    {
        /// <summary>
        /// The static initializers run in textual order, so these three fields must stay above
        /// paperTypeSizes; otherwise the dictionary would be built from still-unset defaults.
        /// </summary>
        public static readonly string defaultPaperType = "A4";
        public static readonly Size defaultPageSizeInPx = new Size(
            ResolutionHelper.RoundMmToPx(210), ResolutionHelper.RoundMmToPx(297));
        public static readonly Size defaultPageSizeInMm = new Size(210, 297);

        /// <summary>
        /// Maps a paper type name to a tuple of (size in pixels, size in millimetres). The
        /// dictionary uses the default ordinal, case-sensitive comparer, and "A4" is its only
        /// entry.
        /// </summary>
        public static readonly Dictionary<string, Tuple<Size, Size>> paperTypeSizes =
            new Dictionary<string, Tuple<Size, Size>>()
        {
            {defaultPaperType, new Tuple<Size, Size>(defaultPageSizeInPx, defaultPageSizeInMm)}
        };
        /// <summary>
        /// Font sizes kept as strings in ascending numeric order, from 5 up to 72.
        /// </summary>
        public static readonly string[] asortedFontSizes = 
            {"5", "6", "7", "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72"};

        /// <summary>
        /// Inclusive bounds of 1 to 16 for row and column counts, checked by
        /// IsNumberInRowColumnRanges; CreateTable does not check them itself.
        /// </summary>
        public const int MinRow = 1;
        public const int MaxRow = 16;
        public const int MinColumn = 1;
        public const int MaxColumn = 16;
        /// <summary>
        /// Z-index levels: splitters (2) are drawn above text boxes and images (0) that share the
        /// same cell, so cell lines stay visible over the content.
        /// </summary>
        private const int levelSplitter = 2;
        private const int levelTextImage = 0;
        /// <summary>
        /// Thickness of every splitter line. SetRegionSelection also uses it in integer arithmetic,
        /// where 2 * 1 / 2 gives 1.
        /// </summary>
        private const int splitterDefaultWidthHeight = 2;

        /// <summary>get page size in pixel </summary>
        public static bool GetPageSizeInPx(string paperType, out Size pageSize)
        {
            // TryGetValue sets s to null on a miss, so the starting tuple is never used; the
            // ternary supplies the A4 pixel size instead and the method returns false. A null
            // paperType makes TryGetValue throw ArgumentNullException.
            Tuple<Size, Size> s = new Tuple<Size, Size>(defaultPageSizeInPx, defaultPageSizeInMm);
            bool success = paperTypeSizes.TryGetValue(paperType, out s);
            pageSize = success ? s.Item1 : defaultPageSizeInPx;
            return success;
        }

        /// <summary>get page size in mm </summary>
        public static bool GetPageSizeInMm(string paperType, out Size pageSize)
        {
            // Same lookup as GetPageSizeInPx, but it takes the millimetre half of the tuple and
            // falls back to 210 x 297.
            Tuple<Size, Size> s = new Tuple<Size, Size>(defaultPageSizeInPx, defaultPageSizeInMm);
            bool success = paperTypeSizes.TryGetValue(paperType, out s);
            pageSize = success ? s.Item2 : defaultPageSizeInMm;
            return success;
        }

        /// <summary>
        /// Replaces the container's content with a fresh iRow x iColumn table and returns its outer
        /// size, margins included. For example, 3 rows and 2 columns give 6 text boxes, 4 row
        /// splitters, 3 column splitters and 4 border splitters, 17 children in all. Counts below 1
        /// would give CreateBorder a span of 0 and a negative last index, so callers keep the
        /// counts within MinRow..MaxRow and MinColumn..MaxColumn.
        /// </summary>
        public static Size CreateTable(int iRow, int iColumn,
            Grid grdContainer, Thickness tknMargin, double dWidth, double dHeight)
		{
			if (grdContainer == null)
			{
				return new Size();
			}

            // Children and row and column definitions are all cleared, so the container only hosts
            // the new inner grid and keeps no stale layout.
            grdContainer.Children.Clear();
			grdContainer.RowDefinitions.Clear();
			grdContainer.ColumnDefinitions.Clear();
			App.CollectGarbage();

            Grid grdMain = new Grid();
            grdMain.Height = dHeight;
            grdMain.Margin = new Thickness(tknMargin.Left, tknMargin.Top, tknMargin.Right, tknMargin.Bottom);
            grdMain.Width = dWidth;

            grdMain.HorizontalAlignment = HorizontalAlignment.Stretch;
            grdMain.VerticalAlignment = VerticalAlignment.Top;

            // add row definitons
            for (int i = 0; i < iRow; i++)
            {
                RowDefinition rd = new RowDefinition();
                // Star sizing splits the fixed height evenly, so 3 rows in a height of 90 get 30
                // each. MinHeight 1 keeps a row from collapsing to zero when a splitter is
                // dragged.
                rd.Height = new GridLength(1, GridUnitType.Star);
                rd.MinHeight = 1;
                grdMain.RowDefinitions.Add(rd);
            }
            // add column definitions
            for (int j = 0; j < iColumn; j++)
            {
                ColumnDefinition rd = new ColumnDefinition();
                rd.Width = new GridLength(1, GridUnitType.Star);
                rd.MinWidth = 1;
                grdMain.ColumnDefinitions.Add(rd);
            }
            // fill in texts
            for (int i = 0; i < iRow; i++)
            {
                for (int j = 0; j < iColumn; j++)
                {
                    TextBox tb = new TextBox();
                    tb.Text = "";
                    // WPF element names must be valid identifiers, and a GUID string contains '-',
                    // so the hyphens become underscores. That makes each generated name unique and
                    // legal.
                    tb.Name = "Text" + Guid.NewGuid().ToString().Replace('-', '_');
                    tb.Background = Brushes.White;
                    tb.AcceptsReturn = true;
                    tb.AcceptsTab = true;
                    tb.IsReadOnly = true;
                    tb.TextWrapping = TextWrapping.Wrap;
                    tb.TextDecorations = null;
                    tb.HorizontalAlignment = HorizontalAlignment.Stretch;
                    tb.VerticalAlignment = VerticalAlignment.Stretch;
                    tb.VerticalContentAlignment = VerticalAlignment.Center;
                    // Padding depends on the cell position; SetPaddingToUi gives the first row and
                    // column extra inset.
                    SetPaddingToUi(i, j, tb);

                    Grid.SetColumn(tb, j);
                    Grid.SetRow(tb, i);
                    grdMain.Children.Add(tb);

                    // on the bottom level
                    Panel.SetZIndex(tb, levelTextImage);
                }
            }
            // fill in splitters in rows
            for (int i = 0; i < iRow - 1; i++)
            {
                // One horizontal splitter per cell of every row except the last, aligned to the
                // cell's bottom edge. The last row's bottom line comes from the bottom border
                // splitter in CreateBorder.
                for (int j = 0; j < iColumn; j++)
                {
                    GridSplitter spt = new GridSplitter();
                    spt.Background = Brushes.Black;
                    spt.Height = splitterDefaultWidthHeight;
                    spt.HorizontalAlignment = HorizontalAlignment.Stretch;
                    spt.VerticalAlignment = VerticalAlignment.Bottom;
                    spt.Name = "RowSplitter" + Guid.NewGuid().ToString().Replace('-', '_');

                    Grid.SetRow(spt, i);
                    Grid.SetColumn(spt, j);
                    Grid.SetColumnSpan(spt, 1);
                    grdMain.Children.Add(spt);

                    // on the upper level
                    Panel.SetZIndex(spt, levelSplitter);
                }
            }
            // fill in splitters in columns
            for (int j = 0; j < iColumn - 1; j++)
            {
                // One vertical splitter per cell of every column except the last, aligned to the
                // cell's right edge; the right border splitter draws the last column's edge.
                for (int i = 0; i < iRow; i++)
                {
                    GridSplitter spt = new GridSplitter();
                    spt.Background = Brushes.Black;
                    spt.Width = splitterDefaultWidthHeight;
                    spt.HorizontalAlignment = HorizontalAlignment.Right;
                    spt.VerticalAlignment = VerticalAlignment.Stretch;
                    spt.Name = "ColumnSplitter" + Guid.NewGuid().ToString().Replace('-', '_');

                    Grid.SetRow(spt, i);
                    Grid.SetColumn(spt, j);
                    Grid.SetRowSpan(spt, 1);
                    grdMain.Children.Add(spt);

                    // on the upper level
                    Panel.SetZIndex(spt, levelSplitter);
                }
            }

            // create border
            CreateBorder(iRow, iColumn, grdMain);

            // The container and the returned size both include the margins. For example, an inner
            // width of 500 with 10 on the left and right gives 520.
            Size tableSize = new Size();
            grdContainer.Children.Add(grdMain);
            grdContainer.Width = grdMain.Width + grdMain.Margin.Left + grdMain.Margin.Right;
            grdContainer.Height = grdMain.Height + grdMain.Margin.Top + grdMain.Margin.Bottom;
            tableSize.Width = grdMain.Width + grdMain.Margin.Left + grdMain.Margin.Right;
            tableSize.Height = grdMain.Height + grdMain.Margin.Top + grdMain.Margin.Bottom;
            // Turning off hit testing on the inner grid excludes it and all of its cells and
            // splitters from mouse hit testing, so the splitters cannot be dragged directly in
            // this table.
            grdMain.IsHitTestVisible = false;

            return tableSize;
        }

        /// <summary>
        /// Adds the four outer lines as splitters with fixed names. The left and right lines span
        /// every row, and the top and bottom lines span every column. Each name is added once per
        /// grid, so it is unique within that grid.
        /// </summary>
        private static void CreateBorder(int iRow, int iColumn, Grid grdContainer)
        {
            if (grdContainer == null)
			{
				return;
			}

			GridSplitter gsVertical = new GridSplitter();
			gsVertical.Background = Brushes.Black;
			gsVertical.Width = splitterDefaultWidthHeight;
			gsVertical.HorizontalAlignment = HorizontalAlignment.Left;
			gsVertical.VerticalAlignment = VerticalAlignment.Stretch;
			gsVertical.Name = "LeftBorderSplitter";
			Grid.SetRow(gsVertical, 0);
			Grid.SetColumn(gsVertical, 0);
			Grid.SetRowSpan(gsVertical, iRow);

			GridSplitter gsHorizontal = new GridSplitter();
			gsHorizontal.Background = Brushes.Black;
			gsHorizontal.Height = splitterDefaultWidthHeight;
			gsHorizontal.HorizontalAlignment = HorizontalAlignment.Stretch;
			gsHorizontal.VerticalAlignment = VerticalAlignment.Top;
			gsHorizontal.Name = "TopBorderSplitter";
			Grid.SetRow(gsHorizontal, 0);
			Grid.SetColumn(gsHorizontal, 0);
			Grid.SetColumnSpan(gsHorizontal, iColumn);

			GridSplitter gsVerticalRight = new GridSplitter();
			gsVerticalRight.Background = Brushes.Black;
			gsVerticalRight.Width = splitterDefaultWidthHeight;
			gsVerticalRight.HorizontalAlignment = HorizontalAlignment.Right;
			gsVerticalRight.VerticalAlignment = VerticalAlignment.Stretch;
			gsVerticalRight.Name = "RightBorderSplitter";
			Grid.SetRow(gsVerticalRight, 0);
			// The right and bottom lines sit in the last column and last row, which is why
			// CreateTable stops its interior splitters one short of each count.
			Grid.SetColumn(gsVerticalRight, iColumn - 1);
			Grid.SetRowSpan(gsVerticalRight, iRow);

			GridSplitter gsHorizontalBottom = new GridSplitter();
			gsHorizontalBottom.Background = Brushes.Black;
			gsHorizontalBottom.Height = splitterDefaultWidthHeight;
			gsHorizontalBottom.HorizontalAlignment = HorizontalAlignment.Stretch;
			gsHorizontalBottom.VerticalAlignment = VerticalAlignment.Bottom;
			gsHorizontalBottom.Name = "BottomBorderSplitter";
			Grid.SetRow(gsHorizontalBottom, iRow - 1);
			Grid.SetColumn(gsHorizontalBottom, 0);
			Grid.SetColumnSpan(gsHorizontalBottom, iColumn);

            grdContainer.Children.Add(gsVertical);
			Panel.SetZIndex(gsVertical, levelSplitter);
            grdContainer.Children.Add(gsHorizontal);
			Panel.SetZIndex(gsHorizontal, levelSplitter);
            grdContainer.Children.Add(gsVerticalRight);
			Panel.SetZIndex(gsVerticalRight, levelSplitter);
            grdContainer.Children.Add(gsHorizontalBottom);
			Panel.SetZIndex(gsHorizontalBottom, levelSplitter);
			App.CollectGarbage();
        }

        public static bool SetHeaderFooterOverview(string strName, string strSetting,
			string pageMasterPath, Grid gridContainer, ref Size tableSize, 
			Thickness marginThickness, double height, double width)
        {
            // Fails early when there is no container or the setting is blank. In that case and in
            // every later false return, the container keeps its previous content.
            if (gridContainer == null || strSetting == null || strSetting.Trim().Equals(""))
            {
                return false;
            }

            // Angle brackets are stripped from the name and it wraps the setting. For example,
            // "Header" with "<Frame>…</Frame><Images>…</Images>" becomes
            // "<Header><Frame>…</Frame><Images>…</Images></Header>".
            string str = strName.Replace("<", "").Replace(">", "");
            StringBuilder contents = new StringBuilder("<");
            contents.Append(str);
            contents.Append(">");
            contents.Append(strSetting);
            contents.Append("</");
            contents.Append(str);
            contents.Append(">");

            // Malformed XML makes XElement.Parse throw an XmlException, which is not caught here
            // and reaches the caller.
            XElement root = XElement.Parse(contents.ToString());
            if (root == null)
            {
				App.CollectGarbage();
                return false;
            }
            XElement elem = root.Element("Frame");
            if (elem == null)
            {
				App.CollectGarbage();
                return false;
            }

            // The first child node of Frame must be the serialized Grid. The Images element is
            // optional and, when present, supplies the file names of image cells.
            XNode node = elem.FirstNode;
            XElement imageinfos = root.Element("Images");

            if (node == null)
            {
				App.CollectGarbage();
                return false;
            }

            Grid grdMain = null;
            try
            {
                // A XAML parse error is logged with its line and position and returns false. Any
                // other parse exception is not caught here.
                grdMain = XamlReader.Parse(node.ToString(), true) as Grid;
            }
            catch (System.Windows.Markup.XamlParseException ex)
            {
                App.DebugInfo(string.Format("Warning: Can't parse header footer grid string. " +
                    "At line {0}, pos {1}", ex.LineNumber, ex.LinePosition));
                return false;
            }

            if (grdMain == null)
            {
				App.CollectGarbage();
                return false;
            }
            if (grdMain.Children.Count == 0)
            {
				App.CollectGarbage();
                return false;
            }

            // Only TextBox and Image children are post-processed; splitters are kept exactly as
            // they were stored.
            foreach (UIElement uie in grdMain.Children)
            {
                if (uie is TextBox)
                {
                    TextBox tb = (TextBox)uie;
                    tb.Text = tb.Text.DecodeWhiteEntities();
                    // Text that is whitespace only after decoding is stored as an empty string.
                    if (tb.Text.Trim().Equals(""))
                    {
                        tb.Text = "";
                    }
                    // Padding is reapplied from the cell's row and column, so it follows the
                    // position rather than whatever the stored markup held.
                    SetPaddingToUi(Grid.GetRow(tb), Grid.GetColumn(tb), tb);
                }
                else if (uie is Image)
                {
                    Image img = (Image)uie;
                    // Each Image element links to an Image control through its ImageName attribute
                    // and the control's Name. Entries without ImageFileName are skipped. If
                    // several entries match the same name, the last one loaded sets the source.
                    if (imageinfos != null && imageinfos.HasElements)
                    {
                        foreach (XElement imageinfo in imageinfos.Elements("Image"))
                        {
                            if (imageinfo == null)
                            {
                                continue;
                            }

                            string strImageName = imageinfo.Attribute("ImageName").Value;
                            XAttribute attrFilename = imageinfo.Attribute("ImageFileName");

                            if (attrFilename == null)
                            {
                                continue;
                            }
                            if (!strImageName.Equals(img.Name))
                            {
                                continue;
                            }

                            string strImageFilename = attrFilename.Value;
                            BitmapImage bmpImage = null;

                            // The file name is resolved against the page master's resource
                            // location before it is loaded.
                            string strPicFullPath =
                                ResourceHelper.GetResourcePath(pageMasterPath, strImageFilename, true);
                            BinaryReader binReader = null;
                            FileInfo fileLength = null;
                            try
                            {
                                bmpImage = new BitmapImage();
                                bmpImage.CacheOption = BitmapCacheOption.Default;

                                // The bytes are read into memory and decoded from a MemoryStream.
                                // The file handle is closed in finally, and the bitmap keeps only
                                // the in-memory copy.
                                binReader = new BinaryReader(
                                    File.Open(strPicFullPath, FileMode.Open, FileAccess.Read));
                                fileLength = new FileInfo(strPicFullPath);

                                byte[] imgBytes = binReader.ReadBytes((int)fileLength.Length);
                                bmpImage.BeginInit();
                                bmpImage.StreamSource = new MemoryStream(imgBytes);
                                bmpImage.EndInit();
                            }
                            catch
                            {
                                // When reading or decoding fails, a bundled "no picture" image is
                                // shown and an error is logged, instead of the cell being left
                                // empty.
                                bmpImage = new BitmapImage(AssemblyUri.CreateRelativeUri(
                                    "Images/NoPic_100x100.PNG"));

                                App.DebugInfo(string.Format("Error: Cannot load image \"{0}\".", strPicFullPath));
                            }
                            finally
                            {
                                if (binReader != null)
                                {
                                    binReader.Close();
                                    binReader = null;
                                }
                                fileLength = null;
                                // Source and Tag are set in finally, so Tag holds the resolved
                                // file path even when the placeholder image was used.
                                img.Source = bmpImage;
                                img.Tag = strPicFullPath;
                            }
                        }
                    }
                }
            }

            // The new grid is sized and swapped in only after parsing succeeded. tableSize is then
            // updated with the margins included, the same way CreateTable computes it.
            grdMain.Margin = new Thickness
                (marginThickness.Left, marginThickness.Top, marginThickness.Right, marginThickness.Bottom);
            grdMain.Height = height;
            grdMain.Width = width;
            gridContainer.Children.Clear();
            gridContainer.Children.Add(grdMain);
            tableSize.Width = grdMain.Width + grdMain.Margin.Left + grdMain.Margin.Right;
            tableSize.Height = grdMain.Height + grdMain.Margin.Top + grdMain.Margin.Bottom;
            grdMain.IsHitTestVisible = false;

			App.CollectGarbage();
            return true;
        }

        /// <summary>
        /// Insets depend on the cell position: (3,2,3,2) at row 0 and column 0, (0,2,3,2) for the
        /// rest of row 0, (3,0,2,2) for the rest of column 0, and (0,0,3,2) elsewhere. For example,
        /// row 1 and column 0 get left 3, top 0, right 2, bottom 2. An Image gets these values as
        /// Margin and a TextBox gets them as Padding.
        /// </summary>
        public static void SetPaddingToUi(int iRow, int iColumn, UIElement uie)
        {
            if (uie == null)
            {
                return;
            }

            Image img = uie as Image;
            if (img != null)
            {
                if (iRow == 0 && iColumn == 0)
                {
                    img.Margin = new Thickness(3, 2, 3, 2);
                }
                else if (iRow == 0)
                {
                    img.Margin = new Thickness(0, 2, 3, 2);
                }
                else if (iColumn == 0)
                {
                    img.Margin = new Thickness(3, 0, 2, 2);
                }
                else
                {
                    img.Margin = new Thickness(0, 0, 3, 2);
                }
            }

            TextBox tb = uie as TextBox;
            if (tb != null)
            {
                if (iRow == 0 && iColumn == 0)
                {
                    tb.Padding = new Thickness(3, 2, 3, 2);
                }
                else if (iRow == 0)
                {
                    tb.Padding = new Thickness(0, 2, 3, 2);
                }
                else if (iColumn == 0)
                {
                    tb.Padding = new Thickness(3, 0, 2, 2);
                }
                else
                {
                    tb.Padding = new Thickness(0, 0, 3, 2);
                }
            }
        }

        /// <summary>
        /// Copies a resource file and returns the path it actually used. When ignoreNonUnique is
        /// false, a free name is chosen first; when it is true, an existing target is overwritten.
        /// Any failure is logged and rethrown as EncodedException 4007.
        /// </summary>
        public static string CopyResourceFile(string srcFilePath, string dstFilePath, bool ignoreNonUnique)
        {
            string fileName = Path.GetFileName(srcFilePath);
            string dirName = Path.GetDirectoryName(dstFilePath);

            try
            {
                if (!ignoreNonUnique)
                {
                    // The new name is built from the source file's base name and extension in the
                    // target directory, not from the target name. For example, a source "logo.png"
                    // with an existing target becomes "logo_<guid>.png", and the loop repeats
                    // until no file has that name.
                    while (File.Exists(dstFilePath))
                    {
                        string fileNameNoExt = Path.GetFileNameWithoutExtension(fileName);
                        string guidStr = Guid.NewGuid().ToString();
                        string newFileName = fileNameNoExt + "_" + guidStr + Path.GetExtension(fileName);
                        dstFilePath = Path.Combine(dirName, newFileName);
                    }
                }

                // The copy is skipped when source and target are the same path ignoring case, or
                // when the source is missing. The chosen target path is still returned.
                if (srcFilePath.ToLower() != dstFilePath.ToLower() && File.Exists(srcFilePath))
                {
                    App.DebugInfo(string.Format("Info: Copy page master resource from \"{0}\" to \"{1}\".",
                        srcFilePath, dstFilePath));
                    File.Copy(srcFilePath, dstFilePath, true);
                }
            }
            catch (Exception ex)
            {
                App.DebugInfo(
                    string.Format("Error: Error copying page master resource from \"{0}\" to \"{1}\". " +
                    "At source {2}, message {3}.", srcFilePath, dstFilePath, ex.Source, ex.Message));
                throw new EncodedException(4007, ex);
            }

            return dstFilePath;
        }

        /// <summary>
        /// Walks % delimiters in pairs and adds the trimmed text between each pair. For example,
        /// "Page %PageNumber% of %AmountOfPages%" yields PageNumber and AmountOfPages. A lone
        /// trailing % is ignored, and each pair found adds one level of recursion.
        /// </summary>
        private static void GetNameList(string strSrc, int beginIndex, ref List<string> listName)
        {
            string src = strSrc;

            int iBegin = src.IndexOf("%", beginIndex);
            int iEnd = src.IndexOf("%", iBegin + 1);
            if (iBegin != -1 && iEnd != -1)
            {
                string fieldname = src.Substring(iBegin + 1, iEnd - iBegin - 1);
                if (!listName.Contains(src))
                {
                    listName.Add(fieldname.Trim());
                }
                // Scanning resumes just after the closing %, so the closing % of one field is
                // never read as the opening % of the next.
                if (iEnd <= src.Length)
                {
                    GetNameList(src, iEnd + 1, ref listName);
                }
            }
        }

        /// <summary>
        /// Replaces each field found by GetNameList with its placeholder markup. Names for which
        /// BuildPlaceholderMarkup returns null or empty are left as written.
        /// </summary>
        public static string GetPlaceholderText(string inputString)
        {
            string result = inputString;
            string src = inputString;
            List<string> listFieldName = new List<string>();
            GetNameList(src, 0, ref listFieldName);
            foreach (string strFieldName in listFieldName)
            {
                string placeholderMarkup = Placeholders.BuildPlaceholderMarkup(strFieldName);
                if (!string.IsNullOrEmpty(placeholderMarkup))
                {
                    result = result.Replace(Placeholders.Fieldify(strFieldName), placeholderMarkup);
                }
            }
            return result;
        }

        /// <summary>
        /// The field names offered for placeholders, in display order. The "-" entries sit between
        /// the groups and are returned unchanged by GetFieldsWithSeparators.
        /// </summary>
        private static readonly List<string> PlaceholderFields = new List<string> {
                "ReportDate",
                "ReportTime",
                "PathToReport",
                "AmountOfPages",
                "PageNumber",
                "PageNumberGlobal",
                "PageNumberPrefix",
                "PageNumberSuffix",
                "-",
                "ProjectKey",
                "ProjectName",
                "ProjectDescription",
                "ProjectAddress",
                "ProjectPosition",
                "ProjectMember",
                "-",
                "InputPath",
                "InputFile",
                "-",
                "Author",
                "-",
                "Standard",
                "ProgName",
                "ProgramVersion",
                "ProgramBuild",
                "CALBETOCompany",
            };
        /// <summary>
        /// Returns a new list, so callers can add or remove entries without changing the shared
        /// static list.
        /// </summary>
        public static List<string> GetFieldsWithSeparators()
        {
            List<string> FieldList = new List<string>();
            FieldList.AddRange(PlaceholderFields);
            return FieldList;
        }

        /// <summary>
        /// Both counts must lie in 1..16 inclusive. For example, (16,1) passes, while (0,5) and
        /// (17,3) fail.
        /// </summary>
        public static bool IsNumberInRowColumnRanges(int iRow, int iColumn)
        {
            if (iRow < MinRow || iColumn < MinColumn)
            {
                return false;
            }
            if (iRow > MaxRow || iColumn > MaxColumn)
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Re-sizes the stored grid and rebuilds the header/footer string, optionally copying its
		/// images to the destination page master. Blank input and any failure inside the try return
		/// the input unchanged.
		/// </summary>
		public static string SaveHeaderFooterWidthHeight(
			string headerFooterContent, double height, double marginLeft, double marginRight, 
			bool isPortrait, Size pageSize, bool doCopyImages, 
			string srcPageMasterFilePath, string destPageMasterFilePath)
		{
			if (headerFooterContent == null || headerFooterContent.Trim().Equals(""))
			{
                return headerFooterContent;
			}

			string elementName = "HeaderFooter";
			// This parse is outside the try, so malformed content throws to the caller instead of
			// returning the original string.
			XElement root = XElement.Parse("<" + elementName + ">" + headerFooterContent + "</" + elementName + ">");
			if (root == null)
			{
				return headerFooterContent;
			}
			XElement elem = root.Element("Frame");
			if (elem == null)
			{
				return headerFooterContent;
			}
			XNode node = elem.FirstNode;
			XElement images = root.Element("Images");
			XElement placeholders = root.Element("Placeholders");
			if (node == null)
			{
				return headerFooterContent;
			}

            StringBuilder sb = null;
            try
            {
                Grid grdMain = XamlReader.Parse(node.ToString(), true) as Grid;
                if (grdMain == null)
                {
                    return headerFooterContent;
                }

                PageConfig pageConfig = App.DataModel.Configuration.PageConfig;

                grdMain.Height = height;
                // Width is recomputed only when a page configuration exists. It is the page width
                // in portrait or the page height in landscape, minus both side margins. For
                // example, 210 x 297 with margins of 20 and 20 gives 170 in portrait and 257 in
                // landscape.
                if (pageConfig != null)
                {
                    if (isPortrait)
                    {
                        grdMain.Width = pageSize.Width - marginLeft - marginRight;
                    }
                    else
                    {
                        grdMain.Width = pageSize.Height - marginLeft - marginRight;
                    }
                }

                // Each listed image present at the source is copied under the same file name.
                // Passing true to CopyResourceFile overwrites instead of renaming, so the
                // ImageFileName attributes stay valid in the destination.
                if (doCopyImages && images != null)
                {
                    foreach (XElement imageinfo in images.Elements("Image"))
                    {
                        if (imageinfo == null)
                        {
                            continue;
                        }
                        if (imageinfo.Attribute("ImageFileName") == null)
                        {
                            continue;
                        }

                        string strImageFileName = imageinfo.Attribute("ImageFileName").Value;
                        string srcImageFilePath = ResourceHelper.GetResourcePath(
                            srcPageMasterFilePath, strImageFileName, false);
                        if (File.Exists(srcImageFilePath))
                        {
                            string dstImageFilePath = ResourceHelper.GetResourcePath(
                                destPageMasterFilePath, strImageFileName, true);
							dstImageFilePath = CopyResourceFile(srcImageFilePath, dstImageFilePath, true);
                        }
                    }
                }

                sb = new StringBuilder();
                // The output is the new Frame followed by the original Images and Placeholders
                // elements. Any other top-level elements of the input are not carried over.
                XElement xeGrdMain = XElement.Parse(XamlWriter.Save(grdMain));
                XElement xeFrame = new XElement("Frame", xeGrdMain);
                sb.Append(xeFrame.ToString());
                if (images != null)
                {
                    sb.Append(images.ToString());
                }
                if (placeholders != null)
                {
                    sb.Append(placeholders.ToString());
                }
            }
            catch (Exception ex)
            {
                App.DebugInfo(string.Format("Warning: Failed to reset header footer width and height, " +
                    "source {0}, message {1}", ex.Source, ex.Message));
                return headerFooterContent;
            }

            if (sb != null)
            {
                return sb.ToString();
            }

			return headerFooterContent;
		}

        /// <summary>
        /// Gives the ratio of the smaller length to the larger one, whatever the argument order.
        /// For example, 150 and 300 give 0.5. A zero in either length gives 1.
        /// </summary>
        public static double CalculateLengthScale(double length1, double length2)
        {
            if (Math.Max(length1, length2).Equals(0) || Math.Min(length1, length2).Equals(0))
            {
                return 1;
            }

            return Math.Min(length1, length2) / Math.Max(length1, length2);
        }

        /// <summary>
        /// Adds the existing image files referenced by the Header and Footer sections of a page
        /// master file to imagePaths. The HashSet ignores duplicates, and a missing page master
        /// adds nothing.
        /// </summary>
        public static void GetPageMasterImages(string pageMasterPath, HashSet<string> imagePaths)
        {
            FileInfo fi = new FileInfo(pageMasterPath);
            if (fi.Exists)
            {
                XmlDocument doc = new XmlDocument();
                Xml.Load(doc, pageMasterPath);

                XmlNode nodeDocRoot = doc.FirstChild;
                XmlElement root;
                // When the first node is not an element, as with an XML declaration, the next
                // sibling is taken as the root element.
                if (nodeDocRoot.NodeType != XmlNodeType.Element)
                {
                    root = (XmlElement)nodeDocRoot.NextSibling;
                }
                else
                {
                    root = (XmlElement)nodeDocRoot;
                }

                XmlNodeList elemHeaders = root.GetElementsByTagName("Header");
                XmlNodeList elemFooters = root.GetElementsByTagName("Footer");

                GetHeaderFooterImages(imagePaths, fi, elemHeaders);
                GetHeaderFooterImages(imagePaths, fi, elemFooters);
            }
        }

        /// <summary>
        /// Acts only when exactly one matching Header or Footer element exists anywhere below the
        /// root and it holds exactly one Images element. Each child element's ImageFileName is
        /// resolved in the page master's resource directory and added only if that file exists.
        /// </summary>
        private static void GetHeaderFooterImages(HashSet<string> images,
            FileInfo pageMasterInfo, XmlNodeList nodelist)
        {
            if (nodelist.Count == 1 && nodelist.Item(0).NodeType == XmlNodeType.Element)
            {
                XmlNodeList childNodes = ((XmlElement)nodelist.Item(0)).GetElementsByTagName("Images");
                if (childNodes.Count == 1)
                {
                    foreach (XmlNode node in ((XmlElement)childNodes.Item(0)).ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            string fileName = ((XmlElement)node).GetAttribute("ImageFileName");
                            string fullPath = Path.Combine(
                                ResourceHelper.GetResourceDirectory(pageMasterInfo.FullName), fileName);
                            if (File.Exists(fullPath))
                            {
                                images.Add(fullPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Positions and sizes the selection rectangle over a cell region from the rows' and
        /// columns' ActualHeight and ActualWidth. Those values are only set after layout, so the
        /// grid must already have been measured and arranged. Span indices are not bounds-checked,
        /// so start plus span must stay within the grid's rows and columns.
        /// </summary>
        public static void SetRegionSelection(Grid grid, Rectangle selectionrect,
			int iStartRow, int iEndRow, int iStartColumn, int iEndColumn, 
			int iRowSpan, int iColumnSpan, double dLastSplitterHeight, double dLastSplitterWidth, 
			bool bAnimation, GridSplitter gsLeftBorder, GridSplitter gsTopBorder, Color selectionColor)
        {
            double height = 0, width = 0;
            double left = grid.Margin.Left;
            double top = grid.Margin.Top;

            // Rows before the start move the top edge down, and rows from the start to the end add
            // to the height. For example, row heights 20, 30 and 40, a top margin of 5 and rows 1
            // to 2 give top 25 and height 70.
            for (int i = 0; i <= iEndRow && i < grid.RowDefinitions.Count; i++)
            {
                if (i < iStartRow)
                {
                    top += grid.RowDefinitions[i].ActualHeight;
                }
                else
                {
                    height += grid.RowDefinitions[i].ActualHeight;
                }
            }
            for (int i = 0; i <= iEndColumn && i < grid.ColumnDefinitions.Count; i++)
            {
                if (i < iStartColumn)
                {
                    left += grid.ColumnDefinitions[i].ActualWidth;
                }
                else
                {
                    width += grid.ColumnDefinitions[i].ActualWidth;
                }
            }

			// An exact 0 means the region touches the left edge with no margin. The rectangle is
			// moved right by the border width minus 1 (2 * 1 / 2 in integer arithmetic) and
			// narrowed by the border width, so it lies inside the left border. The top edge is
			// treated the same way.
			if (left.Equals(0))
			{
				left += gsLeftBorder.ActualWidth - splitterDefaultWidthHeight * 1 / 2;
				width -= gsLeftBorder.ActualWidth;
			}
			if (top.Equals(0))
			{
				top += gsTopBorder.ActualHeight - splitterDefaultWidthHeight * 1 / 2;
				height -= gsTopBorder.ActualHeight;
			}

            // add row of spanned cells
            for (int index = iStartRow + 1; index < iStartRow + iRowSpan; index++)
            {
                // Rows covered by the start cell's span are added on top of the start-to-end
                // range. For example, start 1, end 1 and span 2 give the heights of rows 1 and 2.
                height += grid.RowDefinitions[index].ActualHeight;
            }
            // add column of spanned cells
            for (int index = iStartColumn + 1; index < iStartColumn + iColumnSpan; index++)
            {
                width += grid.ColumnDefinitions[index].ActualWidth;
            }

            Canvas.SetLeft(selectionrect, left);
            Canvas.SetTop(selectionrect, top);
            selectionrect.Visibility = Visibility.Visible;
            // The passed splitter sizes are taken off the far edges, so the rectangle does not
            // cover the closing line of the region.
            selectionrect.Width = width - dLastSplitterWidth;
            selectionrect.Height = height - dLastSplitterHeight;

            // When bAnimation is false, the fill starts at alpha 200 of the selection color and
            // animates to the full selection color over 80 ms.
            if (!bAnimation)
            {
                SolidColorBrush scb = new SolidColorBrush();
                scb.Color = Color.FromArgb(200, selectionColor.R, selectionColor.G, selectionColor.B);
                selectionrect.Fill = scb;

                // RegisterName lets the storyboard resolve the brush by name. Begin resolves the
                // target at once, so the name can be unregistered right after. Otherwise a second
                // call would fail, because the same name cannot be registered twice.
                selectionrect.RegisterName("rectangle_selcolor", scb);
                ColorAnimation ca = new ColorAnimation();
                ca.From = scb.Color;
                ca.To = selectionColor;
                ca.Duration = new Duration(TimeSpan.FromMilliseconds(80));
                Storyboard sb = new Storyboard();
                sb.Children.Add(ca);
                Storyboard.SetTargetName(ca, "rectangle_selcolor");
                Storyboard.SetTargetProperty(ca, new PropertyPath(SolidColorBrush.ColorProperty));
                sb.Begin(selectionrect);
                selectionrect.UnregisterName("rectangle_selcolor");
            }
        }

        public static void GetNewStartEnd(Grid grdMain, TextBox moveTextBox, 
			int iOldStartRow, int iOldEndRow, int iOldStartColumn, int iOldEndColumn,
            out int iNewStartRow, out int iNewEndRow, out int iNewStartColumn, out int iNewEndColumn)
        {
            // return new start row end row of region selection and new start column and end column
            // iNewStartRow should be less than or equal to iOldStartRow and greater than or equal to 0
            // iNewEndRow should be greater than or equal to iOldEndRow
            // iNewStartColumn should be smaller than or equal to iOldStartColumn and greater than or equal to 0
            // iNewEndColumn should be greater than or equal to iOldEndColumn
            iNewStartRow = iOldStartRow;
            iNewEndRow = iOldEndRow;
            iNewStartColumn = iOldStartColumn;
            iNewEndColumn = iOldEndColumn;
            foreach (UIElement uie in grdMain.Children)
            {
                // Every Image counts, and every TextBox except moveTextBox counts; splitters are
                // ignored.
                if ((uie is TextBox && uie != moveTextBox) || uie is Image)
                {
                    int iUieRow = Grid.GetRow(uie);
                    int iUieRowSpan = Grid.GetRowSpan(uie);
                    int iUieColumn = Grid.GetColumn(uie);
                    int iUieColumnSpan = Grid.GetColumnSpan(uie);

                    // cases of spanned cell starting before the selection region
                    if (iUieRow < iOldStartRow && (iUieRow + iUieRowSpan - 1) >= iNewStartRow && 
						iUieColumn <= iOldEndColumn && (iUieColumn + iUieColumnSpan - 1) >= iOldStartColumn &&
                        iUieRowSpan != 1)
                    {
                        // A multi-row cell that starts above the old region, overlaps its columns
                        // and reaches the current start pulls the start up to its first row. For
                        // example, old rows 2 to 3 with a cell at row 1 of span 2 give a new start
                        // row of 1. The column tests use the old bounds, so the widening works
                        // from the old region.
                        iNewStartRow = iUieRow;
                    }
                    if (iUieColumn < iOldStartColumn && (iUieColumn + iUieColumnSpan - 1) >= iNewStartColumn &&
						iUieRow <= iOldEndRow && (iUieRow + iUieRowSpan - 1) >= iOldStartRow &&
                        iUieColumnSpan != 1)
                    {
                        iNewStartColumn = iUieColumn;
                    }

                    // cases of cell with a row or column span end in selection region, from within the selection region
                    if (iUieRow <= iOldEndRow && (iUieRow + iUieRowSpan - 1) >= iNewEndRow &&
                        iUieColumn <= iOldEndColumn && iUieColumn >= iOldStartColumn && iUieRowSpan != 1)
                    {
                        // A multi-row cell that starts at or before the old end, has its first
                        // column inside the old columns and ends at or past the current end pushes
                        // the end down to its last row. For example, a cell at row 3 of span 3
                        // gives an end row of 5.
                        iNewEndRow = iUieRow + iUieRowSpan - 1;
                    }
                    if (iUieColumn <= iOldEndColumn && (iUieColumn + iUieColumnSpan - 1) >= iNewEndColumn &&
                        iUieRow <= iOldEndRow && iUieRow >= iOldStartRow && iUieColumnSpan != 1)
                    {
                        iNewEndColumn = iUieColumn + iUieColumnSpan - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the edit box's formatting onto the other box, reducing each property to the
        /// values the editor uses.
        /// </summary>
        public static void CopyFontStatusFromMoveEditBox(ref TextBox textboxNormal, TextBox textboxMove)
        {
            textboxNormal.FontFamily = textboxMove.FontFamily;
            textboxNormal.FontSize = textboxMove.FontSize;

            // Only Bold is kept as a weight and only Italic as a style; any other value becomes
            // Normal.
            if (textboxMove.FontWeight.Equals(FontWeights.Bold))
            {
                textboxNormal.FontWeight = FontWeights.Bold;
            }
            else
            {
                textboxNormal.FontWeight = FontWeights.Normal;
            }

            if (textboxMove.FontStyle.Equals(FontStyles.Italic))
            {
                textboxNormal.FontStyle = FontStyles.Italic;
            }
            else
            {
                textboxNormal.FontStyle = FontStyles.Normal;
            }

            // Alignments other than Center and Right become Left, and vertical content alignments
            // other than Top and Bottom become Center.
            if (textboxMove.TextAlignment.Equals(TextAlignment.Center))
            {
                textboxNormal.TextAlignment = TextAlignment.Center;
            }
            else if (textboxMove.TextAlignment.Equals(TextAlignment.Right))
            {
                textboxNormal.TextAlignment = TextAlignment.Right;
            }
            else
            {
                textboxNormal.TextAlignment = TextAlignment.Left;
            }

            if (textboxMove.VerticalContentAlignment.Equals(VerticalAlignment.Top))
            {
                textboxNormal.VerticalContentAlignment = VerticalAlignment.Top;
            }
            else if (textboxMove.VerticalContentAlignment.Equals(VerticalAlignment.Bottom))
            {
                textboxNormal.VerticalContentAlignment = VerticalAlignment.Bottom;
            }
            else
            {
                textboxNormal.VerticalContentAlignment = VerticalAlignment.Center;
            }

            // TextDecorations are compared by reference, so only the shared
            // TextDecorations.Underline collection counts as underlined. Any other collection
            // clears the decorations.
            if (textboxMove.TextDecorations == TextDecorations.Underline)
            {
                textboxNormal.TextDecorations = TextDecorations.Underline;
            }
            else
            {
                textboxNormal.TextDecorations = null;
            }

            if (textboxMove.Foreground != null)
            {
                // The brushes are cloned, so later changes to one box's brush do not affect the
                // other. A null brush on the source leaves the target's brush unchanged.
                textboxNormal.Foreground = textboxMove.Foreground.Clone();
            }

            if (textboxMove.Background != null)
            {
                textboxNormal.Background = textboxMove.Background.Clone();
            }
        }

        /// <summary>
        /// Text and background, the latter compared through ToString, must match first. Two equal
        /// whitespace-only texts are then treated as equal whatever their fonts. Otherwise
        /// alignment, decorations by reference, family, size, style, weight and foreground must all
        /// match.
        /// </summary>
        public static bool EqualTextAndFont(TextBox textboxNormal, TextBox textboxMove)
        {
            if (!textboxMove.Text.Equals(textboxNormal.Text))
            {
                return false;
            }
            else if (!textboxMove.Background.ToString().Equals(textboxNormal.Background.ToString()))
            {
                return false;
            }
            else if (textboxMove.Text.Equals(textboxNormal.Text) && textboxMove.Text.Trim().Equals(""))
            {
                return true;
            }

            if (!textboxMove.TextAlignment.Equals(textboxNormal.TextAlignment))
            {
                return false;
            }
            else if (!textboxMove.VerticalContentAlignment.Equals(textboxNormal.VerticalContentAlignment))
            {
                return false;
            }
            else if (textboxMove.TextDecorations != textboxNormal.TextDecorations)
            {
                return false;
            }
            else if (!textboxMove.FontFamily.Equals(textboxNormal.FontFamily))
            {
                return false;
            }
            else if (!textboxMove.FontSize.Equals(textboxNormal.FontSize))
            {
                return false;
            }
            else if (!textboxMove.FontStyle.Equals(textboxNormal.FontStyle))
            {
                return false;
            }
            else if (!textboxMove.FontWeight.Equals(textboxNormal.FontWeight))
            {
                return false;
            }
            else if (!textboxMove.Foreground.ToString().Equals(textboxNormal.Foreground.ToString()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the logical descendant named HeaderFooterEditor.grdMainName and returns it
        /// serialized as a XAML string by XamlWriter.
        /// </summary>
        public static string GetgrdMain(DependencyObject depObj)
        {
            object obj = LogicalTreeHelper.FindLogicalNode(depObj, HeaderFooterEditor.grdMainName);
            string strGrdMain = XamlWriter.Save(obj);
            return strGrdMain;
        }
    }
}
