/*
 * Renders a picture held in an XML file into the report's outputs: XAML nodes, FlowDocument
 * blocks, fx entries, docx paragraphs and xlsx metafile data. The layout supplies PictureName,
 * either literal or a binding evaluated against the current data node, and the base class supplies
 * the file path. For XAML and block output, a file whose root lies in the WPF presentation
 * namespace is loaded as XAML and must be a Viewbox; any other file goes through
 * Parse.ParseDataFile and is drawn onto a Canvas. Docx and xlsx output always use
 * Parse.ParseDataFile and an EMF. Load failures become an EncodedException, and an error figure as
 * wide as the page content is drawn in the picture's place; if even that fails, the encoded
 * exception is thrown.
 */
namespace SolreVex.Report.LayoutElements
{
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using SolreVex.Grafix;
    using SolreVex.Report.Docx;
    using SolreVex.Report.Fx;
    using SolreVex.Report.Tools;
    using SolreVex.Report.UserModifications;
    using SolreVex.Report.Utils;
    using SolreVex.Utensils;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Facility = SolreVex.Report.Utils.Facility;
    using File = System.IO.File;
    using Style = System.Windows.Style;

    /// <summary>XML image</summary>
    internal sealed class XmlImage : Image
    {
        /// <summary>Attribute handler</summary>
        public string PictureNameXPathExpression { get; set; }

        /// <summary>Read Xml content</summary>
        protected override void ReadLayoutNodeInner(XmlNode nodeImage)
        {
            // PictureName is required: XmlAttributeCollection's indexer returns null for a missing
            // attribute, and reading Value then throws. The raw text is stored and evaluated later
            // by GetPictureName.
            this.PictureNameXPathExpression = nodeImage.Attributes["PictureName"].Value;
        }

        /// <summary>Check whether all potential bindings are resolved</summary>
        /// <param name="doRecurse"> control data recursion</param>
        /// <param name="iter">iterator context</param>
        /// <returns></returns>
        public override bool IsBindingResolved(bool doRecurse, DataIterator iter)
        {
            // Base bindings are checked first; the picture name only adds a further requirement.
            if (!base.IsBindingResolved(doRecurse, iter))
            {
                return false;
            }

            // Fails only when the name is a binding expression whose XPath yields no node for the
            // current data; a literal or empty name never blocks resolution.
            if (!string.IsNullOrEmpty(this.PictureNameXPathExpression) &&
                Facility.IsBindingXPathExpression(this.PictureNameXPathExpression) &&
                Facility.EasyParseXPath(this.PictureNameXPathExpression, iter.RtmlIter, false) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>Generate Layout runtime state nodes</summary>
        /// <param name="nodeXaml">parent node</param>
        /// <param name="dataIter">parent data iterator</param>
        [STAThread]
        public override void GenerateXamlNodeInner(XElement nodeXaml, DataIterator dataIter)
        {
            XPathNodeIterator iter = dataIter.RtmlIter;
            string imagePath = this.GetImagePath(iter);
            // A missing file is logged and nothing is added, with no error figure; only load
            // failures below produce one.
            if (!File.Exists(imagePath))
            {
                App.DebugInfo(string.Format("Error: XML image does not exist: imagePath=\"{0}\"", imagePath));
                return;
            }

            string pictureName = this.GetPictureName(iter);
            // An empty name, including an unresolved binding for which GetPictureName returns
            // empty, ends generation before the file is opened, even for XAML files that never use
            // the name.
            if (string.IsNullOrEmpty(pictureName))
            {
                return;
            }

            EncodedException exc = null;
            UIElement uieImage = null;
            try
            {
                // The file is read only to learn its root namespace. An empty file gives null and
                // nothing is generated; malformed XML throws XmlException, which is caught below
                // as code 3003.
                XElement rootElement = this.ReadXmlFile(imagePath);
                if (rootElement == null)
                {
                    return;
                }

                bool isPureWpfXaml = false;
                // The WPF presentation namespace marks a file that XamlReader can load directly;
                // every other root is treated as a picture file for Parse.ParseDataFile.
                if (rootElement.Name.Namespace.NamespaceName.Equals("http://schemas.microsoft.com/winfx/2006/xaml/presentation"))
                {
                    isPureWpfXaml = true;
                }

                if (isPureWpfXaml)
                {
                    // xaml or xaml co-mingled with xml
                    XElement eleParsed;
                    // The file is opened a second time with whitespace ignored, so the text handed
                    // to XamlReader has no whitespace-only nodes; CloseInput makes the reader
                    // close the stream as well.
                    using (FileStream fsStr = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                    {
                        XmlReaderSettings setts = new XmlReaderSettings();
                        setts.IgnoreWhitespace = true;
                        setts.CloseInput = true;
                        using (XmlReader reader = XmlReader.Create(fsStr, setts))
                        {
                            eleParsed = XElement.Load(reader);
                        }
                    }
                    // The root must be a Viewbox. Any other element type fails this cast with
                    // InvalidCastException, which the general catch records as code 1000.
                    uieImage = (Viewbox)XamlReader.Parse(eleParsed.ToString());
                    this.ScaleImageWidth((Viewbox)uieImage);
                }
                else
                {
                    // wwMetafile xml
                    Picture grafixPic = Parse.ParseDataFile(imagePath, pictureName);
                    // Null means the named picture is not in the file; this is logged and returns
                    // without an error figure.
                    if (grafixPic == null)
                    {
                        App.DebugInfo(string.Format("Error: XML image picture is not there: imagePath=\"{0}\", pictureName=\"{1}\"", imagePath, pictureName));
                        return;
                    }

                    uieImage = new Canvas();
                    double height;
                    // The measured height is not needed here; width scaling follows.
                    SolreVex.Grafix.Tools.DrawPicture(grafixPic, (Canvas)uieImage, out height);
                    this.ScaleImageWidth((Canvas)uieImage);
                }

                this.AppendToXaml(nodeXaml, uieImage);
            }
            catch (XamlParseException e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber={2}, Exception.LinePosition={3}", imagePath, pictureName, e.LineNumber, e.LinePosition));
                // Catch order matters because the two specific types must come before the general
                // catch. XAML parse errors become code 3002 and XML syntax errors 3003, both
                // keeping line and position; any other exception becomes 1000.
                int code = 3002;
                string message = EncodedException.DecodeMessage(code, imagePath);
                exc = new EncodedException(code, message, e.LineNumber, e.LinePosition);
            }
            catch (XmlException e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber={2}, Exception.LinePosition={3}", imagePath, pictureName, e.LineNumber, e.LinePosition));
                int code = 3003;
                string message = EncodedException.DecodeMessage(code, imagePath);
                exc = new EncodedException(code, message, e.LineNumber, e.LinePosition);
            }
            catch (Exception e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", imagePath, pictureName, e.Source, e.Message));
                exc = new EncodedException(1000, e);
            }

            // Fallback: an error figure carrying the decoded message and picture name, sized from
            // GetDefaultErrorImageSizeInCm, replaces the picture so that the output shows where
            // loading failed.
            if (exc != null)
            {
                try
                {
                    Size figSize = Parse.GetPictureSizeInCm(GetDefaultErrorImageSizeInCm());
                    uieImage = null;
                    Picture grafixPic = SolreVex.Grafix.Tools.MakeErrorFigure(exc.DecodedMessage, pictureName, figSize);
                    if (grafixPic != null)
                    {
                        uieImage = new Canvas();
                        double height;
                        SolreVex.Grafix.Tools.DrawPicture(grafixPic, (Canvas)uieImage, out height);
                    }

                    if (uieImage != null)
                    {
                        this.AppendToXaml(nodeXaml, uieImage);
                    }
                }
                catch (Exception)
                {
                    // If drawing the error figure fails, the original load error is thrown and the
                    // drawing failure is discarded.
                    throw exc;
                }
            }
        }

        /// <summary>Generate Xaml code from this node</summary>
        /// <param name="nodeXaml">parent xaml node</param>
        /// <param name="uieImage">XML image object</param>
        private void AppendToXaml(XElement nodeXaml, UIElement uieImage)
        {
            XElement xeleXaml = null;

            // The image is wrapped in a Paragraph through an InlineUIContainer and serialized with
            // XamlWriter, so the drawn element tree becomes XAML text and then an XElement under
            // the parent node.
            System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph(new InlineUIContainer(uieImage));

            {
                string s = XamlWriter.Save(p); ;
                xeleXaml = XElement.Parse(s);
            }

            if (xeleXaml != null)
            {
                // The serialized paragraph gets a white background, and the layout's style, if one
                // is set, is added through AddStyle.
                xeleXaml.Add(new XAttribute("Background", "White"));
                if (!string.IsNullOrEmpty(Style))
                {
                    this.AddStyle(xeleXaml);
                }

                nodeXaml.Add(xeleXaml);
            }
        }

        /// <summary>Generate Block elements for Flowdocument</summary>
        /// <param name="parentBlocks">parent block container</param>
        /// <param name="dataIter">parent iterator</param>
        [STAThread]
        public override void GenerateBlockInner(BlockCollection parentBlocks, DataIterator dataIter)
        {
            // Follows the same loading and fallback steps as GenerateXamlNodeInner, but the
            // element goes into the block collection as a live Paragraph instead of being
            // serialized.
            XPathNodeIterator iter = dataIter.RtmlIter;
            string imagePath = this.GetImagePath(iter);
            if (!File.Exists(imagePath))
            {
                App.DebugInfo(string.Format("Error: XML image does not exist: imagePath=\"{0}\"", imagePath));
                return;
            }

            string pictureName = this.GetPictureName(iter);
            if (string.IsNullOrEmpty(pictureName))
            {
                return;
            }

            EncodedException exc = null;
            UIElement uieImage = null;
            try
            {
                XElement rootElement = this.ReadXmlFile(imagePath);
                if (rootElement == null)
                {
                    return;
                }

                bool isPureWpfXaml = false;
                if (rootElement.Name.Namespace.NamespaceName.Equals("http://schemas.microsoft.com/winfx/2006/xaml/presentation"))
                {
                    isPureWpfXaml = true;
                }

                if (isPureWpfXaml)
                {
                    // xaml or xaml co-mingled with xml
                    XElement eleParsed;
                    using (FileStream fsStr = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                    {
                        XmlReaderSettings setts = new XmlReaderSettings();
                        setts.IgnoreWhitespace = true;
                        setts.CloseInput = true;
                        using (XmlReader reader = XmlReader.Create(fsStr, setts))
                        {
                            eleParsed = XElement.Load(reader);
                        }
                    }
                    // The same Viewbox requirement applies here as in the XAML path.
                    uieImage = (Viewbox)XamlReader.Parse(eleParsed.ToString());
                    this.ScaleImageWidth((Viewbox)uieImage);
                }
                else
                {
                    // wwMetafile xml
                    Picture grafixPic = Parse.ParseDataFile(imagePath, pictureName);
                    if (grafixPic == null)
                    {
                        App.DebugInfo(string.Format("Error: XML image picture is not there: imagePath=\"{0}\", pictureName=\"{1}\"", imagePath, pictureName));
                        return;
                    }

                    uieImage = new Canvas();
                    double height;
                    SolreVex.Grafix.Tools.DrawPicture(grafixPic, (Canvas)uieImage, out height);
                    this.ScaleImageWidth((Canvas)uieImage);
                }

                this.AppendToBlock(parentBlocks, uieImage);
            }
            catch (XamlParseException e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber={2}, Exception.LinePosition={3}", imagePath, pictureName, e.LineNumber, e.LinePosition));
                int code = 3002;
                string message = EncodedException.DecodeMessage(code, imagePath);
                exc = new EncodedException(code, message, e.LineNumber, e.LinePosition);
            }
            catch (XmlException e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber={2}, Exception.LinePosition={3}", imagePath, pictureName, e.LineNumber, e.LinePosition));
                int code = 3003;
                string message = EncodedException.DecodeMessage(code, imagePath);
                exc = new EncodedException(code, message, e.LineNumber, e.LinePosition);
            }
            catch (Exception e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", imagePath, pictureName, e.Source, e.Message));
                exc = new EncodedException(1000, e);
            }

            if (exc != null)
            {
                try
                {
                    Size figSize = Parse.GetPictureSizeInCm(GetDefaultErrorImageSizeInCm());
                    uieImage = null;
                    Picture grafixPic = SolreVex.Grafix.Tools.MakeErrorFigure(exc.DecodedMessage, pictureName, figSize);
                    if (grafixPic != null)
                    {
                        uieImage = new Canvas();
                        double height;
                        SolreVex.Grafix.Tools.DrawPicture(grafixPic, (Canvas)uieImage, out height);
                    }

                    if (uieImage != null)
                    {
                        this.AppendToBlock(parentBlocks, uieImage);
                    }
                }
                catch (Exception)
                {
                    throw exc;
                }
            }
        }

        /// <summary>Generate flowdocument block node from this node</summary>
        /// <param name="parentBlocks">parent block container</param>
        /// <param name="uieImage">XML image object</param>
        private void AppendToBlock(BlockCollection parentBlocks, UIElement uieImage)
        {
            System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph(new InlineUIContainer(uieImage));

            if (p != null)
            {
                // Matches the white background that the XAML path adds.
                p.Background = new SolidColorBrush(Colors.White);
                if (!string.IsNullOrEmpty(Style))
                {
                    string resourceKey = StyleResourceHelper.ExtractKey(this.Style);
                    // A dynamic resource reference follows later changes to the style resource;
                    // otherwise the style is looked up once, here.
                    if (Flags.UseDynamicStyleResource)
                    {
                        p.SetResourceReference(FlowDocument.StyleProperty, resourceKey);
                    }
                    else
                    {
                        p.Style = FlowDocumentHelper.GetResourceStyle(resourceKey);
                    }
                }

                parentBlocks.Add(p);
            }
        }

        public static Size GetDefaultErrorImageSizeInCm()
        {
            // ContentSize.Width is in WPF device-independent units of 1/96 inch; dividing by 96
            // gives inches and multiplying by 2.54 gives centimetres. Example: 624 units → 6.5 in
            // → 16.51 cm. The height is fixed at 5 cm.
            double width = App.DataModel.Configuration.PageConfig.ContentSize.Width / 96.0 * 2.54;
            double height = 5.0f;

            return new Size(width, height);
        }

        /// <summary>Generate pseudo-xaml structure from this node</summary>
        /// <param name="builder">fx builder</param>
        /// <param name="entries">fx entries</param>
        /// <param name="iter">parent iterator</param>
        [STAThread]
        public override void GenerateFxInner(Builder builder, ICollection<Entry> entries, DataIterator iter)
        {
            // A style is resolved only when the layout names one; otherwise the extractors below
            // receive null, with Center passed as the alignment fallback.
            Style style = null;
            if (!string.IsNullOrEmpty(Style))
            {
                string resourceKey = StyleResourceHelper.ExtractKey(this.Style);
                style = builder.GetResourceStyle(resourceKey);
            }

            // The entry stores only the path, picture name and sizing settings; no file is read at
            // this stage.
            XmlImageEntry entry = new XmlImageEntry()
            {
                Path = this.GetImagePath(iter.RtmlIter),
                PictureName = this.GetPictureName(iter.RtmlIter),

                PageWidthPercent = this.PageWidthPercent,
                WidthFormat = this.Width,
                MaxWidthFormat = this.MaxWidth,

                Margin = builder.StyleExtractor.GetBlockMargin(style),
                Alignment = builder.StyleExtractor.GetBlockTextAlignment(style, TextAlignment.Center),
            };

            // When the caller supplies a collection, the entry goes there; otherwise it is added
            // to the builder directly under the iterator's XAML id.
            if (entries != null)
            {
                entries.Add(entry);
            }
            else
            {
                builder.AddImage(iter.XamlIdName, entry);
            }
        }

        private string GetPictureName(XPathNodeIterator iter)
        {
            string name = "";
            // Treated as a binding only when it contains both "{Binding" and "}"; anything else,
            // such as a plain picture name, is used verbatim.
            if (!this.PictureNameXPathExpression.Contains("{Binding") ||
                !this.PictureNameXPathExpression.Contains("}"))
            {
                name = this.PictureNameXPathExpression;
            }
            else
            {
                XPathNodeIterator itersm = Facility.EasyParseXPath(this.PictureNameXPathExpression, iter, false);
                // No node for the binding: logged and empty returned, which makes every caller
                // skip the image.
                if (itersm == null)
                {
                    App.DebugInfo(string.Format("Error: XML image load error no picture name {0}", this.PictureNameXPathExpression));
                    return string.Empty;
                }

                // The binding must select an attribute, whose value becomes the picture name;
                // selecting an element or a text node throws code 2002.
                XmlAttribute attr = ((IHasXmlNode)itersm.Current).GetNode() as XmlAttribute;
                if (attr == null)
                {
                    App.DebugInfo(string.Format("Error: XML image load error syntax {0}", this.PictureNameXPathExpression));
                    throw new EncodedException(2002);
                }

                name = attr.Value;
            }

            return name;
        }

        /// <summary>Generate docx structure from this node</summary>
        /// <param name="docxElement">parent docx element</param>
        /// <param name="iter">parent data iterator</param>
        public override void GenerateDocxElementInner(OpenXmlElement docxElement, DataIterator iter)
        {
            string imagePath = this.GetImagePath(iter.RtmlIter);
            if (!File.Exists(imagePath))
            {
                App.DebugInfo(string.Format("Error: XML image does not exist: imagePath=\"{0}\"", imagePath));
                return;
            }

            string pictureName = this.GetPictureName(iter.RtmlIter);
            if (string.IsNullOrEmpty(pictureName))
            {
                return;
            }

            EncodedException exc = null;
            try
            {
                XElement rootElement = this.ReadXmlFile(imagePath);
                if (rootElement == null)
                {
                    App.DebugInfo(string.Format("Error: XML image cannot be opened: imagePath=\"{0}\"", imagePath));
                    return;
                }

                // Docx output always parses the file as a picture, whatever its root namespace;
                // the root element was read only to reject empty files.
                Picture grafixPic = Parse.ParseDataFile(imagePath, pictureName);
                if (grafixPic == null)
                {
                    App.DebugInfo(string.Format("Error: XML image picture is not there: imagePath=\"{0}\", pictureName=\"{1}\"", imagePath, pictureName));
                    return;
                }

                this.AppendToDocx(docxElement, iter, grafixPic);
            }
            catch (XamlParseException e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber={2}, Exception.LinePosition={3}", imagePath, pictureName, e.LineNumber, e.LinePosition));
                // Here the path and inner exception go straight to EncodedException instead of a
                // pre-decoded message.
                exc = new EncodedException(3002, imagePath, e.LineNumber, e.LinePosition, null, e);
            }
            catch (XmlException e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.LineNumber={2}, Exception.LinePosition={3}", imagePath, pictureName, e.LineNumber, e.LinePosition));
                exc = new EncodedException(3003, imagePath, e.LineNumber, e.LinePosition, null, e);
            }
            catch (Exception e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", imagePath, pictureName, e.Source, e.Message));
                exc = new EncodedException(1000, e);
            }

            // Same fallback as the other outputs, except that the error figure is written as an
            // EMF into the document.
            if (exc != null)
            {
                try
                {
                    Size figSize = Parse.GetPictureSizeInCm(XmlImage.GetDefaultErrorImageSizeInCm());
                    Picture grafixPic = SolreVex.Grafix.Tools.MakeErrorFigure(exc.DecodedMessage, pictureName, figSize);
                    if (grafixPic != null)
                    {
                        this.AppendToDocx(docxElement, iter, grafixPic);
                    }
                }
                catch (Exception)
                {
                    throw exc;
                }
            }
        }

        /// <summary>Generates docx image element from grafix picture</summary>
        private void AppendToDocx(OpenXmlElement docxElement, DataIterator iter, Picture grafixPic)
        {
            // The picture is rendered to an EMF whose pixel size is the basis for scaling.
            System.Drawing.Imaging.Metafile emfPic = SolreVex.Grafix.Tools.DrawEmfPictureExpandScale(grafixPic);
            double imageWidth = emfPic.Width;
            double imageHeight = emfPic.Height;

            double computedImageWidthVU = ComputeWidth(imageWidth, this.MaxWidth);
            // Height keeps the aspect ratio. Example: a 400×300 EMF with computed width 200 gives
            // height 150.
            double computedImageHeightVU = computedImageWidthVU / imageWidth * imageHeight;

            // One fresh relationship id links the image part inserted next to the run built below.
            string imageRid = ImageHelper.NewImageRelationshipId();

            //insert emf picture
            App.OutputModule.DocxWriting.Writer.InsertVectorImagePart(imageRid, emfPic, ImagePartType.Emf, (int)computedImageWidthVU, (int)computedImageHeightVU);

            DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
            AppendDocxParagraphProperties(paragraph, iter);

            // Drawing sizes are in EMU; 9525 EMU is one pixel at 96 dpi (914400 per inch ÷ 96), so
            // 200×150 becomes 1,905,000×1,428,750.
            DocumentFormat.OpenXml.Wordprocessing.Run run = ImageHelper.GenerateImageRun((int)(computedImageWidthVU * 9525.0), (int)(computedImageHeightVU * 9525.0), imageRid);

            paragraph.Append(run);

            docxElement.Append(paragraph);
        }

        /// <summary>Xlsx image type getter</summary>
        protected override ImagePartType? GetXslxImagePartType(DataIterator iter)
        {
            // Always EMF, matching the metafile that FeedXlsxImageData records.
            return ImagePartType.Emf;
        }

        /// <summary>Feed metafile image data into xlsx image container element</summary>
        protected override void FeedXlsxImageData(MemoryStream data, ref double width, ref double height, ref double dpiX, ref double dpiY, DataIterator iter)
        {
            string imagePath = this.GetImagePath(iter.RtmlIter);
            string pictureName = this.GetPictureName(iter.RtmlIter);

            // A null picture returns early, leaving the data stream and the ref size and
            // resolution values untouched.
            Picture grafixPic = Parse.ParseDataFile(imagePath, pictureName);
            if (grafixPic == null)
            {
                return;
            }

            EncodedException exc = null;
            System.Drawing.Imaging.Metafile emfPic = null;
            try
            {
                emfPic = SolreVex.Grafix.Tools.DrawEmfPictureExpandScale(grafixPic);
            }
            catch (Exception e)
            {
                App.DebugInfo(string.Format("Error: XML image load error, imagePath=\"{0}\", pictureName=\"{1}\", Exception.Source=\"{2}\", Exception.Message=\"{3}\"", imagePath, pictureName, e.Source, e.Message));
                exc = new EncodedException(1000, e);
            }

            // On a rendering failure, the error figure is rendered instead; if that also fails,
            // the original error is thrown.
            if (exc != null)
            {
                Size figSize = Parse.GetPictureSizeInCm(XmlImage.GetDefaultErrorImageSizeInCm());
                grafixPic = SolreVex.Grafix.Tools.MakeErrorFigure(exc.DecodedMessage, pictureName, figSize);
                try
                {
                    emfPic = SolreVex.Grafix.Tools.DrawEmfPictureExpandScale(grafixPic);
                }
                catch (Exception)
                {
                    throw exc;
                }
            }

            if (emfPic != null)
            {
                // A bitmap of the EMF's size provides the reference device context for a new
                // metafile recorded into data. Drawing the EMF into it copies the picture into the
                // stream, and the bitmap's size and resolution are reported back through the ref
                // parameters.
                System.Drawing.Bitmap bmpDest = new System.Drawing.Bitmap(emfPic.Width, emfPic.Height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpDest);
                System.Drawing.Imaging.Metafile img = new System.Drawing.Imaging.Metafile(data, g.GetHdc());
                System.Drawing.Graphics newG = System.Drawing.Graphics.FromImage(img);
                newG.DrawImage(emfPic, 0, 0);
                newG.Save();
                width = (double)bmpDest.Width;
                height = (double)bmpDest.Height;
                dpiX = bmpDest.HorizontalResolution;
                dpiY = bmpDest.VerticalResolution;

                // Recording ends when the graphics and metafile are disposed, and only after that
                // is the reference device context released.
                newG.Dispose();
                img.Dispose();
                g.ReleaseHdc();
                g.Dispose();
                bmpDest.Dispose();
                emfPic.Dispose();
            }
        }

        /// <summary>Serialize to node</summary>
        protected override XElement SerializeImageToXElement()
        {
            return new XElement("XmlImage");
        }

        protected override void SerializeToXElementInner(XElement xnodeImage)
        {
            // Writes the raw expression back, mirroring ReadLayoutNodeInner, so bindings survive a
            // save.
            xnodeImage.Add(new XAttribute("PictureName", this.PictureNameXPathExpression));
        }

        public override InsertInfoBase CreateUserInsertInfo()
        {
            return null;
        }

        // helpers

        private void ScaleImageWidth(FrameworkElement fe)
        {
            if (fe != null)
            {
                // The scale is uniform, so the aspect ratio is kept. Example: Width 800 and a
                // computed width of 400 give a ratio of 0.5 on both axes, applied as a layout
                // transform so that layout sees the scaled size.
                double oriWidth = fe.Width;

                double scaleRatio = this.ComputeWidth(oriWidth, null) / oriWidth;

                fe.LayoutTransform = new ScaleTransform(scaleRatio, scaleRatio);
            }
        }

        private XElement ReadXmlFile(string imagePath)
        {
            FileStream fsStr = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
            XmlReader reader = XmlReader.Create(fsStr);
            // Read returns false only when the file holds no node at all; callers then get null
            // and skip the image. Otherwise XElement.Load takes the root element from the reader's
            // position.
            if (!reader.Read())
            {
                reader.Close();
                fsStr.Close();
                fsStr.Dispose();
                return null;
            }

            XElement rootElement = XElement.Load(reader);
            reader.Close();
            fsStr.Close();
            fsStr.Dispose();
            return rootElement;
        }
    }
}
