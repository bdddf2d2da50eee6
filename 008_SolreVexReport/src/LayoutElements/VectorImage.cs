/*
 * Turns a metafile, whose path comes from the data iterator, into output for each target: a
 * preview for user inserts, XAML, a FlowDocument block, an Fx entry, a DOCX run and XLSX image
 * data. Every sized output goes through ComputeTargetSize, which takes the width from the base
 * width rules and scales the height to match. The XAML and block paths fall back to a 100×100
 * placeholder picture when loading fails, while the DOCX path only logs and writes nothing. The
 * XAML path hands a clean-up action to the data iterator, which must run it only after the
 * generated XAML is parsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using SolreVex.Report.Docx;
using SolreVex.Report.Fx;
using SolreVex.Report.Tools;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using Size = System.Windows.Size;
using Style = System.Windows.Style;
using Metafile = System.Drawing.Imaging.Metafile;
using DocxRun = DocumentFormat.OpenXml.Wordprocessing.Run;
using DocxParagraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Represents a metafile (EMF/WMF) image, drawn as vector graphics on screen and in print and
    /// embedded as a metafile in DOCX and XLSX.
    /// </summary>
    internal sealed class VectorImage : Image
    {
        /// <summary>
        /// A vector image has no attributes beyond those of every image.
        /// </summary>
        protected override void ReadLayoutNodeInner(XmlNode nodeImage)
        {
        }

        /// <summary>
        /// The preview is read on the application dispatcher, like the pixel image's. A missing
        /// file is logged and leaves the preview empty.
        /// </summary>
        public override InsertInfoBase CreateUserInsertInfo()
        {
            // The preview resolves the file name expression directly, with no data iterator,
            // unlike the other outputs, which go through GetImagePath.
            string rootedImagePath = ResourceHelpers.RootedResourcePath(base.FileNameXPathExpression, false);
            ImageSource vectorSource = null;
            if (File.Exists(rootedImagePath))
            {
                // Invoke is synchronous, so vectorSource is already set when the return below
                // reads it.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                                                      {
                                                                          vectorSource = new EmfHelper().GetDrawingImage(rootedImagePath);
                                                                      });
            }
            else
            {
                App.DebugInfo(string.Format(@"Error: no file at ""{0}""", rootedImagePath));
            }
            // ImageFilePath keeps the unresolved expression rather than the rooted path, and
            // ImageSource stays null when the file was missing.
            return new InsertInfoImage()
            {
                ImageFilePath = base.FileNameXPathExpression,
                ImageSource = vectorSource,
                PageWidthPercent = base.PageWidthPercent,
                IsVector = true
            };
        }

        /// <summary>
        /// Writes the metafile as XAML inside a Viewbox of the computed size. Bitmaps embedded in
        /// the metafile are written to temporary files; their clean-up runs after the XAML is
        /// parsed (DataIterator.PostParseXaml).
        /// </summary>
        public override void GenerateXamlNodeInner(XElement nodeXaml, DataIterator dataIter)
        {
            string imagePath = GetImagePath(dataIter.RtmlIter);
            XNamespace pNs = @"http://schemas.microsoft.com/winfx/2006/xaml/presentation";

            try
            {
                // Item1 is the XAML text, Item2 an optional clean-up action and Item3 the
                // metafile's natural size used for scaling.
                Tuple<string, Action, Size> imageXaml = new EmfHelper().GetImageXaml(imagePath);
                if (imageXaml.Item2 != null)
                {
                    // The clean-up is queued rather than run here because the temporary bitmap
                    // files must still exist when the XAML that refers to them is parsed.
                    dataIter.PostParseXaml.Add(imageXaml.Item2);
                }
                // Unlike the DOCX path, no MaxWidth mode is passed here.
                Size targetSize = ComputeTargetSize(imageXaml.Item3.Width, imageXaml.Item3.Height, null);

                // The Uniform Viewbox scales the metafile drawing into the target box while
                // keeping its aspect ratio; invariant culture keeps a value like 150.5 from being
                // written as "150,5" on other locales.
                XElement xnodeViewbox = new XElement(pNs + "Viewbox",
                                                     new XAttribute("Width", targetSize.Width.ToString(CultureInfo.InvariantCulture)),
                                                     new XAttribute("Height", targetSize.Height.ToString(CultureInfo.InvariantCulture)),
                                                     new XAttribute("Stretch", "Uniform"));
                // Malformed XAML makes Parse throw, which lands in the catch below and yields the
                // placeholder instead.
                xnodeViewbox.Add(XElement.Parse(imageXaml.Item1));
                AddXamlParagraph(nodeXaml, xnodeViewbox);
            }
            catch (Exception ex)
            {
                // The placeholder takes the page-percent width at the height of a square picture.
                Size placeholderSize = ComputeTargetSize(100.0, 100.0, null);
                // The placeholder source is a relative resource string, since it is written as
                // XAML text rather than set on a live object.
                XElement xnodeImage = new XElement(pNs + "Image",
                                                   new XAttribute("Width", placeholderSize.Width.ToString(CultureInfo.InvariantCulture)),
                                                   new XAttribute("Height", placeholderSize.Height.ToString(CultureInfo.InvariantCulture)),
                                                   new XAttribute("Source", AssemblyUri.CreateRelativeResourceString("Images/NoPic_100x100.PNG")));
                AddXamlParagraph(nodeXaml, xnodeImage);

                App.DebugInfo(string.Format("Error: load vector image error. {0}, \n message {1}", ex.Source, ex.Message));
            }
        }

        public override void GenerateBlockInner(BlockCollection parentBlocks, DataIterator dataIter)
        {
            string imagePath = GetImagePath(dataIter.RtmlIter);
            System.Windows.Controls.Image image;

            try
            {
                // Any failure here, including a missing file or an image without a Source, falls
                // to the catch and the placeholder.
                image = new EmfHelper().GetDrawingImage2(imagePath);
                // The source's width and height are the drawing's natural size, which
                // ComputeTargetSize scales to the layout width.
                Size targetSize = ComputeTargetSize(image.Source.Width, image.Source.Height, null);
                image.Width = targetSize.Width;
                image.Height = targetSize.Height;
                image.Stretch = Stretch.Uniform;
            }
            catch (Exception ex)
            {
                Size placeholderSize = ComputeTargetSize(100.0, 100.0, null);
                image = new System.Windows.Controls.Image()
                {
                    Width = placeholderSize.Width,
                    Height = placeholderSize.Height,
                    Source = Images.LoadBitmapImage(AssemblyUri.CreateAbsoluteUri("Images/NoPic_100x100.PNG"))
                };

                App.DebugInfo(string.Format("Error: load vector image error. {0}, \n message {1}", ex.Source, ex.Message));
            }

            System.Windows.Documents.Paragraph para = new System.Windows.Documents.Paragraph();
            // The white background matches the paragraph AddXamlParagraph writes for the XAML
            // path.
            para.Background = new SolidColorBrush(Colors.White);
            para.Inlines.Add(new InlineUIContainer(image));
            if (string.IsNullOrEmpty(base.Style) == false)
            {
                // Only the resource key is used, whereas the XAML path writes the style string
                // unchanged.
                string styleKey = StyleResourceHelper.ExtractKey(base.Style);
                if (Flags.UseDynamicStyleResource)
                {
                    // A dynamic reference follows later changes to the style resource, while the
                    // branch below resolves the style once, now.
                    para.SetResourceReference(System.Windows.Documents.Paragraph.StyleProperty, styleKey);
                }
                else
                {
                    para.Style = FlowDocumentHelper.GetResourceStyle(styleKey);
                }
            }
            parentBlocks.Add(para);
        }

        public override void GenerateFxInner(Fx.Builder builder, ICollection<Entry> entries, DataIterator iter)
        {
            // With no style, null is passed to the extractor calls below, so margin and alignment
            // come from their defaults.
            Style style = null;
            if (!string.IsNullOrEmpty(Style))
            {
                string styleKey = StyleResourceHelper.ExtractKey(Style);
                style = builder.GetResourceStyle(styleKey);
            }

            // Width and MaxWidth are kept as their format strings; the Fx builder sizes the image
            // later, and Center is passed as the alignment to fall back on.
            var entry = new VectorImageEntry
                        {
                            Path             = GetImagePath(iter.RtmlIter),
                            PageWidthPercent = PageWidthPercent,
                            WidthFormat      = Width,
                            MaxWidthFormat   = MaxWidth,
                            Margin           = builder.StyleExtractor.GetBlockMargin(style),
                            Alignment        = builder.StyleExtractor.GetBlockTextAlignment(style, TextAlignment.Center)
                        };
            // A given collection gathers the entry for the caller; otherwise the image goes
            // straight to the builder under the iterator's XAML id.
            if (entries != null)
            {
                entries.Add(entry);
            }
            else
            {
                builder.AddImage(iter.XamlIdName, entry);
            }
        }

        /// <summary>
        /// The metafile itself goes into the document; its size is taken in WPF units (1/96 inch)
        /// from the metafile's own resolution.
        /// </summary>
        public override void GenerateDocxElementInner(OpenXmlElement docxElement, DataIterator iter)
        {
            string imagePath = GetImagePath(iter.RtmlIter);

            try
            {
                using (Metafile metafile = new Metafile(imagePath))
                {
                    // Pixel size divided by the metafile's DPI gives inches, times 96 gives WPF
                    // units; for example 1000 pixels at 300 DPI become 1000 × 96 / 300 = 320.
                    Size targetSize = ComputeTargetSize(metafile.Width * 96.0 / metafile.HorizontalResolution,
                                                        metafile.Height * 96.0 / metafile.VerticalResolution,
                                                        base.MaxWidth);

                    // A fresh relationship id links the embedded part to the run that shows it.
                    string relId = ImageHelper.NewImageRelationshipId();
                    // The part gets whole-unit sizes, so 320.7 is cut to 320, while the run below
                    // scales the unrounded value.
                    App.OutputModule.DocxWriting.Writer.InsertVectorImagePart(relId, metafile, ImagePartType.Emf, (int)targetSize.Width, (int)targetSize.Height);

                    DocxParagraph paragraph = new DocxParagraph();
                    AppendDocxParagraphProperties(paragraph, iter);
                    // 9525 EMUs per WPF unit, as for the other images.
                    DocxRun imageRun = ImageHelper.GenerateImageRun((int)(targetSize.Width * 9525.0),
                                                                    (int)(targetSize.Height * 9525.0),
                                                                    relId);
                    paragraph.Append(imageRun);
                    docxElement.Append(paragraph);
                }
            }
            catch (Exception ex)
            {
                // Nothing is appended on failure, so the DOCX simply lacks the image; there is no
                // placeholder as in the XAML and block paths.
                App.DebugInfo(string.Format("Error: Load vector image error. {0}, \n message {1}", ex.Source, ex.Message));
            }
        }

        protected override ImagePartType? GetXslxImagePartType(DataIterator iter)
        {
            // The extension includes its leading dot, for example ".emf", which is what
            // GetImagePartType receives.
            string ext = Path.GetExtension(Path.GetFileName(GetImagePath(iter.RtmlIter)));
            ImagePartType? type = SolreVex.Report.Xlsx.Image.GetImagePartType(ext);
            // Only a known bitmap type is rejected; the metafile types pass.
            if (type != null && SolreVex.Report.Xlsx.Image.IsBitmapImagePartType((ImagePartType)type))
            {
                App.DebugInfo(string.Format(@"Error: Image extension ""{0}"" appears incompatible with {1} for exporting to XLSX", ext, nameof(VectorImage)));
                return null;
            }
            // An unknown extension yields null, which is returned unchanged.
            return type;
        }

        /// <summary>
        /// The metafile bytes are written unchanged; size and resolution come from its header.
        /// </summary>
        protected override void FeedXlsxImageData(MemoryStream data, ref double width, ref double height, ref double dpiX, ref double dpiY, DataIterator iter)
        {
            string imagePath = GetImagePath(iter.RtmlIter);
            // The raw bytes are copied first and the metafile is then opened separately for its
            // header; both are disposed before returning.
            using (FileStream file = File.OpenRead(imagePath))
            {
                file.CopyTo(data);
            }
            using (Metafile metafile = new Metafile(imagePath))
            {
                // Width and height stay in pixels here, and the DPI values let the caller turn
                // them into physical size.
                width = metafile.Width;
                height = metafile.Height;
                dpiX = metafile.HorizontalResolution;
                dpiY = metafile.VerticalResolution;
            }
        }

        protected override XElement SerializeImageToXElement()
        {
            // Only the element name marks a vector image, since SerializeToXElementInner adds no
            // attributes.
            return new XElement(Constants.RTXA_VECTORIMAGE);
        }

        protected override void SerializeToXElementInner(XElement xnodeImage)
        {
        }

        /// <summary>
        /// Width from the layout's width rules; the height keeps the aspect ratio and is held one
        /// unit under the content height, as for pixel images.
        /// </summary>
        private Size ComputeTargetSize(double imageWidth, double imageHeight, MaxWidthMode? maxWidthMode)
        {
            // For an 800×600 image that ComputeWidth sets to 400 wide, the height is 400 / 800 ×
            // 600 = 300.
            double targetWidth = base.ComputeWidth(imageWidth, maxWidthMode);
            double targetHeight = targetWidth / imageWidth * imageHeight;
            double maxHeight = App.DataModel.Configuration.PageConfig.ContentSize.Height;
            // If the content height were 250, the height becomes 249; the width is not reduced, so
            // the box then differs from the image's aspect ratio and the Uniform stretch fits the
            // picture inside it.
            if (targetHeight > maxHeight)
            {
                targetHeight = maxHeight - 1;
            }
            return new Size(targetWidth, targetHeight);
        }

        private void AddXamlParagraph(XElement nodeXaml, XElement xnodeElement)
        {
            // The presentation namespace makes these elements parse as WPF types.
            XNamespace pNs = @"http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement xnodeInlineContainer = new XElement(pNs + "InlineUIContainer");
            xnodeInlineContainer.Add(xnodeElement);

            XElement xnodeParagraph = new XElement(pNs + "Paragraph");
            xnodeParagraph.Add(new XAttribute("Background", "White"));
            xnodeParagraph.Add(xnodeInlineContainer);
            // The style string is written unchanged as an attribute, so it must be text XAML can
            // read there, unlike the block path, which extracts a key first.
            if (string.IsNullOrEmpty(base.Style) == false)
            {
                xnodeParagraph.Add(new XAttribute("Style", base.Style));
            }
            nodeXaml.Add(xnodeParagraph);
        }
    }
}
