/*
 * Defines the abstract base for image layout elements: it reads shared image settings from a
 * layout XML node, then produces output for XAML, WPF flow-document blocks, the Fx entry tree,
 * DOCX and XLSX. Most public Generate methods first settle whether the element belongs to user
 * modifications and then hand off to an abstract Inner method that derived classes implement.
 * GenerateXlsxCell instead wires the spreadsheet parts itself and asks derived classes only for
 * the image part type and the image bytes. GetImagePath turns the file name into a rooted path,
 * taking it either literally or from an XPath evaluated against the data. ComputeWidth and
 * ComputeFormattedWidth turn Width or PageWidthPercent into pixels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using SolreVex.Report.Docx;
using SolreVex.Report.Fx;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using SolreVex.Report.Xlsx;
using SolreVex.Utensils;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using WordFx = DocumentFormat.OpenXml.Wordprocessing;
using Facility = SolreVex.Report.Utils.Facility;
using File = System.IO.File;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// image element
    /// </summary>
    internal abstract class Image : IContent, IXmlSerialisable
    {
        #region members

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        public string Style { get; set; }

        /// <summary>
        /// Gets or sets the file pathname xpath expression.
        /// </summary>
        /// <value>
        /// The file pathname xpath expression.
        /// </value>
        public string FileNameXPathExpression { get; set; }

        /// <summary>
        /// Gets or sets the width of the page in percent.
        /// </summary>
        /// <value>
        /// The width of the page in percent.
        /// </value>
        public double PageWidthPercent { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public string Width { get; set; }

        /// <summary>
        /// Gets or sets the max width.
        /// </summary>
        /// <value>
        /// The max width.
        /// </value>
        public MaxWidthMode MaxWidth { get; set; }

        ///<exclude/>
        private bool? IsUserModification { get; set; }

        /// <summary>
        /// Gets or sets the data binding x path expression.
        /// </summary>
        /// <value>
        /// The data binding x path expression.
        /// </value>
        public string DataBindingXPathExpression { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Reads the layout nodes of image.
        /// </summary>
        /// <param name="nodeImage">The image layout node</param>
        public void ReadLayoutNode(XmlNode nodeImage)
        {
            // Nodes nested under a UserModifications element are marked here. Otherwise
            // IsUserModification stays null, so SetIsUserModification can still decide it later
            // from the iterator's id.
            if (nodeImage.IsDescendant("UserModifications"))
            {
                IsUserModification = true;
            }

            // Style
            if (nodeImage.Attributes["Style"] != null)
            {
                string styleKey = nodeImage.Attributes["Style"].Value;
                // The style is kept only when the helper reports that it suits the "Image" target
                // type. Any other key clears Style to null. When the attribute is absent, Style
                // keeps its previous value.
                if (StyleResourceHelper.HasSuitableTargetType(styleKey, "Image"))
                {
                    Style = styleKey;
                }
                else
                {
                    Style = null;
                }
            }

            // FileName
            FileNameXPathExpression = nodeImage.Attributes["FileName"].Value;

            // PageWidthPercent
            PageWidthPercent = 100;
            // PageWidthPercent defaults to 100. A value the helper rejects (null result) also
            // falls back to 100, and anything above 100 is clamped to 100 with a warning. For
            // example, "150" becomes 100, while "40" stays 40.
            if (nodeImage.Attributes["PageWidthPercent"] != null)
            {
                double? s = Facility.StringToPositiveDouble(nodeImage.Attributes["PageWidthPercent"].Value);
                double widthPercent = s.HasValue ? s.Value : 100;
				if (widthPercent > 100)
                {
                    App.DebugInfo($"Warning: the image with in percent of page width is lager than 100, {(nodeImage.Attributes["FileName"].Value)}");
                    widthPercent = 100;
                }
                PageWidthPercent = widthPercent;
			}

            // Width
            Width = null;
            if (nodeImage.Attributes["Width"] != null)
            {
                Width = nodeImage.Attributes["Width"].Value;
            }

            // MaxWidth
            MaxWidth = MaxWidthMode.Content;
            // Only the exact lowercase strings "content" and "page" are recognised. Any other
            // value logs a warning and keeps the Content default.
            if (nodeImage.Attributes["MaxWidth"] != null)
            {
                string maxWidth = nodeImage.Attributes["MaxWidth"].Value;
                if (maxWidth == "content")
                {
                    MaxWidth = MaxWidthMode.Content;
                }
                else if (maxWidth == "page")
                {
                    MaxWidth = MaxWidthMode.Page;
                }
                else
                {
                    App.DebugInfo($"Warning: the image attribute {"MaxWidth"} has an unknown value {maxWidth}");
                }
            }

            // Derived classes read their own attributes after the shared ones are set, so they can
            // rely on them.
            ReadLayoutNodeInner(nodeImage);
        }

        /// <summary>
        /// Reads the layout node of image in inherited class.
        /// </summary>
        /// <param name="nodeImage">The image layout node</param>
        protected abstract void ReadLayoutNodeInner(XmlNode nodeImage);

        /// <summary>
        /// Returns false only when the file name is a binding XPath expression that EasyParseXPath
        /// cannot evaluate against the current data. Literal and empty file names count as
        /// resolved.
        /// </summary>
        public virtual bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            if (!string.IsNullOrEmpty(FileNameXPathExpression) && Facility.IsBindingXPathExpression(FileNameXPathExpression)
               && Facility.EasyParseXPath(FileNameXPathExpression, iter.RtmlIter, false) == null)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region export
        ///<exclude/>
        private void SetIsUserModification(DataIterator iter)
        {
            // Only fills in a still-undecided flag. A true value set by ReadLayoutNode is never
            // overwritten, and an id that is not a user-modification id leaves the flag null.
            if (IsUserModification == null && IdHelpers.IsUserModificationId(iter.XamlIdName))
            {
                IsUserModification = true;
            }
        }

        /// <exclude/>
        public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
        {
            // This has to run before the inner call because GetImagePath reads IsUserModification
            // to choose where a relative path is resolved.
            SetIsUserModification(iter);

            GenerateXamlNodeInner(nodeXaml, iter);
        }

        /// <exclude/>
        public abstract void GenerateXamlNodeInner(XElement nodeXaml, DataIterator iter);

        /// <exclude/>
        public void GenerateBlock(System.Windows.Documents.BlockCollection parentBlocks, DataIterator iter)
        {
            SetIsUserModification(iter);

            GenerateBlockInner(parentBlocks, iter);
        }

        /// <exclude/>
        public abstract UserModifications.InsertInfoBase CreateUserInsertInfo();

        /// <exclude/>
        public abstract void GenerateBlockInner(System.Windows.Documents.BlockCollection parentBlocks, DataIterator iter);

        /// <exclude/>
        public void GenerateFxEntry(SolreVex.Report.Fx.Builder builder, IList<Fx.Entry> levelEntries, IList<Fx.Entry> entries, DataIterator iter)
        {
            // When the builder has been cancelled, the image adds no entry at all.
            if (builder.IsCancellationRequested)
            {
                return;
            }
            SetIsUserModification(iter);

            GenerateFxInner(builder, entries, iter);
        }

        /// <exclude/>
        public abstract void GenerateFxInner(SolreVex.Report.Fx.Builder builder, ICollection<Fx.Entry> entries, DataIterator iter);

        /// <exclude/>
        public void GenerateXlsxCell(WorksheetPart worksheetPart, Cell cell, DataIterator iter)
        {
            bool isCellNew = false;
            // When the caller passes no cell, a new one is created. For such a cell, the column
            // width is also sized to the image further down.
            if (cell == null)
            {
                isCellNew = true;
                cell = Xlsx.Helper.CreateCell(worksheetPart);
            }
            // If the resolved file does not exist, nothing is written to the sheet. GetImagePath
            // has already added the path to the document's image list in that case.
            if (!File.Exists(GetImagePath(iter.RtmlIter)))
            {
                return;
            }

            // Get the image path and source.
            var imagePartType = GetXslxImagePartType(iter);
            // Derived classes return null for an image format they cannot map to an ImagePartType.
            if (!imagePartType.HasValue)
            {
                App.DebugInfo($"Error: Cannot identify ImagePartType for exporting to XLSX");
                return;
            }

            DrawingsPart drawingsPart;
            ImagePart imagePart;
            WorksheetDrawing worksheetDrawing;
            GetXlsxImagePart(worksheetPart, imagePartType.Value, out imagePart, out drawingsPart, out worksheetDrawing);
            var stream = new MemoryStream();
            
            double w = 0, h = 0;
            double dpiX = 0, dpiY = 0;
            // The derived class writes the image bytes into the stream and reports the pixel size
            // and dpi. The stream is rewound to 0 afterwards so that FeedData copies it from the
            // start.
            FeedXlsxImageData(stream, ref w, ref h, ref dpiX, ref dpiY, iter);
            stream.Position = 0;

            imagePart.FeedData(stream);
            stream.Close();

            // Convert pixel to EMU size(see http://msdn.microsoft.com/en-us/library/documentformat.openxml.drawing.extents.aspx);
            var extentsX = Xlsx.Helper.ConvertDotsToEmu(w, dpiX);
            // Pixel counts are converted with their own axis dpi into EMU, the unit used by Open
            // XML drawing extents.
            var extentsY = Xlsx.Helper.ConvertDotsToEmu(h, dpiY);

            // Set cell size
            Xlsx.Image.SetRowHeight(cell, h, dpiY);
            // The row height always follows the image height. The column width changes only for a
            // newly created cell, so existing columns keep their width.
            if (isCellNew)
            {
                Xlsx.Image.SetColumnWidth(cell, w, dpiX);
            }

            // Set the offsets properties of the anchors
            var numberOfImages = drawingsPart.ImageParts.Count();
            var imagePartRelationshipId = drawingsPart.GetIdOfPart(imagePart);
            // The cell reference is parsed into a (row, column) tuple, and the image is anchored
            // at that position.
            var rowIndex = Xlsx.Helper.CellReferenceToRowColumnIndices((String)cell.CellReference).Item1;
            var colIndex = Xlsx.Helper.CellReferenceToRowColumnIndices((String)cell.CellReference).Item2;
            // The third argument is 1024 plus the number of image parts now in this drawings part,
            // so it differs for each image added to the same sheet.
            var image = Xlsx.Image.CreateImage(imagePart, imagePartRelationshipId, (uint)(1024 + numberOfImages), rowIndex, colIndex, extentsX, extentsY);

            worksheetDrawing.Append(image);
            // The drawing is saved on every call, so each image is persisted to the drawings part
            // as it is added.
            worksheetDrawing.Save(drawingsPart);
        }
        /// <exclude/>
        protected abstract ImagePartType? GetXslxImagePartType(DataIterator iter);

        /// <exclude/>
        protected abstract void FeedXlsxImageData(MemoryStream data, ref double width, ref double height, ref double dpiX, ref double dpiY, DataIterator iter);

        /// <exclude/>
        public void GenerateDocxElement(OpenXmlElement docxElement, DataIterator iter)
        {
            SetIsUserModification(iter);
            
            GenerateDocxElementInner(docxElement, iter);
        }

        /// <exclude/>
        public abstract void GenerateDocxElementInner(OpenXmlElement docxElement, DataIterator iter);

        /// <exclude/>
        protected WordFx.ParagraphProperties AppendDocxParagraphProperties(WordFx.Paragraph wParagraph, DataIterator iter)
        {
            // Add Docx paragraph properties
            var wParagraphProperties = new WordFx.ParagraphProperties();
            // Uses the inherited text alignment when there is one; otherwise the image paragraph
            // is centred.
            if (iter.Heritage.TextAlignment.HasValue)
            {
                wParagraphProperties.Justification =
                    Docx.Helper.CreateJustificationFromTextAlignment(iter.Heritage.TextAlignment.Value);
            }
            else
            {
                wParagraphProperties.Justification = Docx.Helper.CreateJustificationFromTextAlignment(System.Windows.TextAlignment.Center);
            }

            if (MaxWidth == MaxWidthMode.Page)
            {
                // In Page mode, the left and right indentation are set to negative 15 times each
                // page margin, formatted as whole numbers. For example, a left margin of 20 gives
                // "-300".
                double left = -15d * App.DataModel.Configuration.PageConfig.Margins.Left;
                double right = -15d * App.DataModel.Configuration.PageConfig.Margins.Right;
                wParagraphProperties.Indentation = new WordFx.Indentation { Left = new StringValue(left.ToString("F0")), Right = new StringValue(right.ToString("F0")) };
            }

            // The properties are appended before being returned, so the caller can keep modifying
            // the same instance that is already in the paragraph.
            wParagraph.Append(wParagraphProperties);
            return wParagraphProperties;
        }

        /// <exclude/>
        protected void GetXlsxImagePart(WorksheetPart worksheetPart, ImagePartType imageType, out ImagePart imagePart, out DrawingsPart drawingsPart, out WorksheetDrawing worksheetDrawing)
        {
            // For the first image on a sheet, a new drawings part is created along with a new
            // WorksheetDrawing root. Later images reuse the existing part and its
            // WorksheetDrawing, so earlier anchors are kept.
            if (worksheetPart.DrawingsPart == null)
            {
                drawingsPart = worksheetPart.AddNewPart<DrawingsPart>();
                imagePart = drawingsPart.AddImagePart(imageType, worksheetPart.GetIdOfPart(drawingsPart));
                worksheetDrawing = new WorksheetDrawing();
            }
            else
            {

                drawingsPart = worksheetPart.DrawingsPart;
                imagePart = drawingsPart.AddImagePart(imageType);
                drawingsPart.CreateRelationshipToPart(imagePart);
                worksheetDrawing = drawingsPart.WorksheetDrawing;

            }
            // The Drawing reference is appended only when the worksheet's last child is not
            // already a Drawing, so repeated calls do not add a second one.
            if (!(worksheetPart.Worksheet.LastChild is Drawing))
            {
                var drawing = new Drawing();
                drawing.Id = drawingsPart.GetIdOfPart(imagePart);
                worksheetPart.Worksheet.Append(drawing);
            }
        }

        /// <exclude/>
        protected void AddStyle(XElement nodeImage)
        {
            // Style is written only on elements whose name contains "Paragraph", and only when a
            // style was accepted.
            if (nodeImage.Name.ToString().Contains("Paragraph") && Style != null)
                nodeImage.Add(new XAttribute("Style", Style));
        }

        /// <exclude/>
        protected string GetImagePath(XPathNodeIterator iter)
        {
            string imagePath = null;
            // A file name that is not a binding expression is used as the path literally.
            if (!Facility.IsBindingXPathExpression(FileNameXPathExpression))
            {
                imagePath = FileNameXPathExpression;
            }
            else
            {
                XPathNodeIterator fileNameNodesIter = Facility.EasyParseXPath(FileNameXPathExpression, iter, false);
                if (fileNameNodesIter == null)
                {
                    // If the XPath cannot be evaluated, the error is logged with braces doubled
                    // and an empty path is returned.
                    App.DebugInfo($"Error: XPath Expression error. \"{FileNameXPathExpression.Replace("{", "{{").Replace("}", "}}")}\"");
                    return string.Empty;
                }

                // The node at the iterator's Current must be an XmlAttribute, and its value
                // becomes the path. Any other node type throws an EncodedException.
                var fileNameNodes = ((IHasXmlNode)fileNameNodesIter.Current).GetNode() as XmlAttribute;
                if (fileNameNodes == null)
                {
                    App.DebugInfo($"Error: Image source node error. \"{FileNameXPathExpression}\"");
                    throw new EncodedException(2002);
                }
                imagePath = fileNameNodes.Value;
            }
            
            // A relative path resolves against the user-modification resources when the flag is
            // true. Otherwise it resolves against the project directory. When the flag allows it,
            // it then falls back to the layout resource directory and then to the layout file's
            // directory. If none of these files exist, the project-directory path is kept.
            if (!Path.IsPathRooted(imagePath))
            {
                string partialImagePath = imagePath;

                if (IsUserModification != null && IsUserModification.Value.Equals(true))
                {
                    imagePath = UserModifications.ResourceHelpers.RootedResourcePath(imagePath, false);
                }
                else
                {
                    imagePath = Path.Combine(App.DataModel.Configuration.ProjectDirectory, partialImagePath);
                    if (!File.Exists(imagePath) && Flags.FinallyLookForImagesInLayoutDirectories)
                    {
                        // 有关Flags.FinallyLookForImagesInLayoutDirectories的警示：注意，下面的地址都是硬编码的，如果修改layou文件的文件名，需要相应修改下列搜索路径
                        // 注意，此时搜寻路径是针对partialImage路径的，如果通过rtml指定了另一个路径存储图片，是不会被下列过程读取的。但是上一级的搜索过程仍然会发生。
                        string preferedImagePath = Path.Combine(App.DataModel.Configuration.LayoutFilePath + Constants.layoutsResourceDirSuffix, partialImagePath);

                        if (File.Exists(preferedImagePath))
                        {
                            imagePath = preferedImagePath;
                        }
                        else
                        {
                            preferedImagePath = Path.Combine(Path.GetDirectoryName(App.DataModel.Configuration.LayoutFilePath), partialImagePath);
                            if (File.Exists(preferedImagePath))
                            {
                                imagePath = preferedImagePath;
                            }
                        }
                    }

                }
            }

            // Only paths of elements that are not user modifications are recorded in the
            // document's ImagePaths, whether or not the file exists.
            if (IsUserModification == null || (IsUserModification != null && IsUserModification.Value.Equals(false)))
            {
                App.DataModel.Document.ImagePaths.Add(imagePath);
            }

            return imagePath;
        }

        /// <exclude/>
        protected double ComputeWidth(double originalWidthPx, MaxWidthMode? maxWidthMode)
        {
            // The limit is the content width unless the mode is Page; a null mode also uses the
            // content width.
            double maxWidth = App.DataModel.Configuration.PageConfig.ContentSize.Width;
            switch (maxWidthMode)
            {
                case MaxWidthMode.Page:
                    maxWidth = App.DataModel.Configuration.PageConfig.PageSize.Width;
                    break;
            }

            return ComputeFormattedWidth(originalWidthPx, Width, PageWidthPercent, maxWidth);
        }

        /// <exclude/>
        public static double ComputeFormattedWidth(double originalWidthPx, string widthFormat, double pageWidthPercent, double maxWidth)
        {
            // An explicit Width string takes precedence over PageWidthPercent. Spaces are removed
            // and the text is lowercased before it is parsed with the invariant culture. A string
            // that fails to parse leaves the image's original pixel width unchanged.
            double width = originalWidthPx;

            if (widthFormat != null)
            {
                NumberStyles styles = NumberStyles.Any;
                CultureInfo cultureInfo = CultureInfo.InvariantCulture;

                widthFormat = widthFormat.Replace(" ", "");
                widthFormat = widthFormat.ToLower();

                if (widthFormat.EndsWith("mm"))
                {
                    double inputLength;
                    if (double.TryParse(widthFormat.TrimEnd("mm".ToCharArray()), styles, cultureInfo, out inputLength))
                    {
                        // Millimetres are converted with Constants.SYSTEM_DEFAULT_PIXELPERMM, and
                        // centimetres are first multiplied by 10.
                        width = inputLength * Constants.SYSTEM_DEFAULT_PIXELPERMM;
                    }
                }
                else if (widthFormat.EndsWith("cm"))
                {
                    double inputLength;
                    if (double.TryParse(widthFormat.TrimEnd("cm".ToCharArray()), styles, cultureInfo, out inputLength))
                    {
                        width = inputLength * 10 * Constants.SYSTEM_DEFAULT_PIXELPERMM;
                    }
                }
                else if (widthFormat.EndsWith("%"))
                {
                    double inputRatio;
                    if (double.TryParse(widthFormat.TrimEnd("%".ToCharArray()), styles, cultureInfo, out inputRatio))
                    {
                        // A percentage is taken of the image's own width, not the page's. For
                        // example, "50 %" becomes "50%", which gives 0.5 times originalWidthPx.
                        width = inputRatio / 100 * originalWidthPx;
                    }
                }
                else
                {
                    double inputValue;
                    if (double.TryParse(widthFormat, styles, cultureInfo, out inputValue))
                    {
                        // A bare number is taken directly as a pixel width.
                        width = inputValue;
                    }
                }
            }
            else
            {
                // With no Width, the result is a share of the maximum width. For example, 40
                // percent of a maxWidth of 600 gives 240.
                width = pageWidthPercent / 100 * maxWidth;
            }
            return width;
        }
        #endregion

        #region IXmlSerialisable
        /// <summary>
        /// Serializes to x element.
        /// </summary>
        /// <returns></returns>
        public XElement SerializeToXElement()
        {
            // The derived class creates the element. Style is added only when set, while FileName
            // and PageWidthPercent are always written.
            XElement xnodeImage = SerializeImageToXElement();

            if (Style != null)
            {
                xnodeImage.Add(new XAttribute("Style", Style));
            }
            xnodeImage.Add(new XAttribute("FileName", FileNameXPathExpression));
            xnodeImage.Add(new XAttribute("PageWidthPercent", PageWidthPercent));

            // Derived classes append their own attributes last.
            SerializeToXElementInner(xnodeImage);

            return xnodeImage;
        }

        /// <summary>
        /// Serializes the image to x element.
        /// </summary>
        /// <returns></returns>
        protected abstract XElement SerializeImageToXElement();

        /// <summary>
        /// Serializes to x element inner.
        /// </summary>
        /// <param name="xnodeImage">The image layout node</param>
        protected abstract void SerializeToXElementInner(XElement xnodeImage);
        #endregion
    }
}
