/*
 * Holds a bitmap placed in a header/footer cell, scaled to fit inside the cell less the image's
 * margins, and writes it into the cell as a centered picture paragraph with those margins kept.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using W = DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace SolreVex.Report.Docx
{
    class HeaderFooterImage : IHeaderFooterElement
    {
        public System.Windows.Media.Imaging.BitmapImage Image { get; set; }
        public double ScaleRatio { get; set; }
        private Thickness Margin { get; set; }
        public void ParseHeaderFooterElement(UIElement uieContent, int pageCount, double columnWidth, double rowHeight)
        {
            Image = (uieContent as System.Windows.Controls.Image).Source as System.Windows.Media.Imaging.BitmapImage;
            Margin = (uieContent as System.Windows.Controls.Image).Margin;
            // Fit ratio per axis; the smaller keeps the aspect ratio while fitting both. Example:
            // a 180 by 60 space and a 100 by 100 image give 1.8 and 0.6, so 0.6.
            double xScaleRatio = (columnWidth - Margin.Left - Margin.Right) / Image.Width;
            double yScaleRatio = (rowHeight - Margin.Top - Margin.Bottom) / Image.Height;
            ScaleRatio = Math.Min(xScaleRatio, yScaleRatio);
        }

        public void AppendToTableCell(W.TableCell wTableCell)
        {
            // The field is changed in place to EMU per pixel: at ratio 0.6 it becomes 5715, so a
            // 100-pixel side is 571500 EMU.
            ScaleRatio *= 9525;  //9525 EMU is 1 pixel in word
            String imageRelationshipId = ImageHelper.NewImageRelationshipId();
            // The picture is stored as a PNG under the writer's current parent part with a fresh
            // relationship id, which the run below references.
            ImageHelper.InsertPixelImagePart(App.OutputModule.DocxWriting.Writer.ParentPart, imageRelationshipId, Image, ImagePartType.Png);
            W.Paragraph paragraph = new W.Paragraph();
            W.ParagraphProperties paraProperty = new W.ParagraphProperties();
            paraProperty.Append(new W.Justification() { Val = W.JustificationValues.Center });
            // Margins become paragraph indentation and spacing in twips (15 per pixel), so the
            // image keeps its offsets inside the cell.
            paraProperty.Append(new W.Indentation() { Left = Helper.ToInvariantString(Margin.Left * 15), Right = Helper.ToInvariantString(Margin.Right * 15) });
            paraProperty.Append(new W.SpacingBetweenLines() { Before = Helper.ToInvariantString(Margin.Top * 15), After = Helper.ToInvariantString(Margin.Bottom * 15) });
            paragraph.Append(paraProperty);
            paragraph.Append(ImageHelper.GenerateImageRun((int)(Image.Width * ScaleRatio), (int)(Image.Height * ScaleRatio), imageRelationshipId));
            wTableCell.Append(paragraph);
        }
    }
}
