using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Media.Imaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using SolreVex.Report.Utils;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SolreVex.Report.Docx
{
    /// <summary>
    /// Pictures of the exported document: an image part under a relationship id of the part that
    /// shows it (main document, header or footer), and the inline drawing run that refers to it.
    /// </summary>
    public static class ImageHelper
    {
        private static int imageCounter;

        /// <summary>
        /// A relationship id not used before in this process ("RtImage1", "RtImage2", ...); it
        /// also numbers the drawing objects of GenerateImageRun.
        /// </summary>
        public static string NewImageRelationshipId()
        {
            return Constants.DocxImageRelationshipIdPrefix + Interlocked.Increment(ref imageCounter).ToString();
        }

        /// <summary>
        /// Encodes the bitmap in the given format into a new image part of the parent.
        /// </summary>
        public static void InsertPixelImagePart(OpenXmlPart parent, string relationshipId, BitmapSource image, ImagePartType imageType)
        {
            BitmapEncoder encoder = Images.CreateImageEncoder(ExtensionOf(imageType));
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Position = 0;
                AddImagePart(parent, imageType, relationshipId).FeedData(stream);
            }
        }

        /// <summary>
        /// Stores the metafile's EMF records in a new image part of the parent. The metafile
        /// cannot be used afterwards.
        /// </summary>
        public static void InsertVectorImagePart(OpenXmlPart parent, string relationshipId, System.Drawing.Imaging.Metafile metafile, ImagePartType imageType, int imageWidth, int imageHeight)
        {
            using (var stream = new MemoryStream())
            {
                byte[] bits = GetEnhancedMetafileBits(metafile);
                stream.Write(bits, 0, bits.Length);
                stream.Position = 0;
                AddImagePart(parent, imageType, relationshipId).FeedData(stream);
            }
        }

        /// <summary>
        /// An inline picture of cx by cy EMU showing the image of the relationship id.
        /// </summary>
        public static W.Run GenerateImageRun(long cx, long cy, string relationshipId)
        {
            uint id = (uint)Interlocked.Increment(ref imageCounter);
            string name = "Picture " + id.ToString();
            var inline = new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.EffectExtent { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new DW.DocProperties { Id = id, Name = name },
                new DW.NonVisualGraphicFrameDrawingProperties(new A.GraphicFrameLocks { NoChangeAspect = true }),
                new A.Graphic(
                    new A.GraphicData(
                        new PIC.Picture(
                            new PIC.NonVisualPictureProperties(
                                new PIC.NonVisualDrawingProperties { Id = 0U, Name = name },
                                new PIC.NonVisualPictureDrawingProperties()),
                            new PIC.BlipFill(
                                new A.Blip { Embed = relationshipId },
                                new A.Stretch(new A.FillRectangle())),
                            new PIC.ShapeProperties(
                                new A.Transform2D(
                                    new A.Offset { X = 0L, Y = 0L },
                                    new A.Extents { Cx = cx, Cy = cy }),
                                new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }))
                    ) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            {
                DistanceFromTop = 0U,
                DistanceFromBottom = 0U,
                DistanceFromLeft = 0U,
                DistanceFromRight = 0U
            };
            return new W.Run(new W.Drawing(inline));
        }

        private static ImagePart AddImagePart(OpenXmlPart parent, ImagePartType imageType, string relationshipId)
        {
            if (parent is MainDocumentPart mainDocumentPart)
            {
                return mainDocumentPart.AddImagePart(imageType, relationshipId);
            }
            if (parent is HeaderPart headerPart)
            {
                return headerPart.AddImagePart(imageType, relationshipId);
            }
            if (parent is FooterPart footerPart)
            {
                return footerPart.AddImagePart(imageType, relationshipId);
            }
            throw new ArgumentException("Images can be added to the main document, a header or a footer only.", nameof(parent));
        }

        private static string ExtensionOf(ImagePartType imageType)
        {
            switch (imageType)
            {
                case ImagePartType.Bmp: return ".bmp";
                case ImagePartType.Gif: return ".gif";
                case ImagePartType.Jpeg: return ".jpg";
                case ImagePartType.Tiff: return ".tif";
                case ImagePartType.Png: return ".png";
                default: return null;
            }
        }

        /// <summary>
        /// GDI+ has no EMF encoder (Image.Save writes PNG), so the records are taken from the
        /// metafile's handle.
        /// </summary>
        private static byte[] GetEnhancedMetafileBits(System.Drawing.Imaging.Metafile metafile)
        {
            IntPtr handle = metafile.GetHenhmetafile();
            try
            {
                uint size = GetEnhMetaFileBits(handle, 0, null);
                var bits = new byte[size];
                GetEnhMetaFileBits(handle, size, bits);
                return bits;
            }
            finally
            {
                DeleteEnhMetaFile(handle);
            }
        }

        [DllImport("gdi32.dll")]
        private static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, [Out] byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);
    }
}
