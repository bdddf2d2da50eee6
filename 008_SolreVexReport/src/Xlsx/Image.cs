using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace SolreVex.Report.Xlsx
{
	/// <summary>
	/// Pictures of the XLSX export: the image part type of a file, the cell fitted to the picture
	/// and the drawing anchor that places it on the cell.
	/// </summary>
	public static class Image
	{
		/// <summary>
		/// Excel's default column unit is the width of a digit of the default font, 7 pixels at
		/// 96 dpi for Calibri 11, with 5 pixels of padding.
		/// </summary>
		private const double DigitWidthPixels = 7.0;
		private const double ColumnPaddingPixels = 5.0;
		private const double PointsPerInch = 72.0;
		private const double PixelsPerInch = 96.0;

		/// <summary>
		/// The part type of a file extension (with its dot, any case); null when unknown.
		/// </summary>
		public static ImagePartType? GetImagePartType(string extension)
		{
			switch ((extension ?? "").ToLowerInvariant())
			{
				case ".bmp": return ImagePartType.Bmp;
				case ".gif": return ImagePartType.Gif;
				case ".jpg":
				case ".jpeg":
				case ".jpe":
				case ".jfif": return ImagePartType.Jpeg;
				case ".png": return ImagePartType.Png;
				case ".tif":
				case ".tiff": return ImagePartType.Tiff;
				case ".ico": return ImagePartType.Icon;
				case ".pcx": return ImagePartType.Pcx;
				case ".emf": return ImagePartType.Emf;
				case ".wmf": return ImagePartType.Wmf;
				default: return null;
			}
		}

		/// <summary>
		/// True for pixel formats, false for the metafiles (EMF, WMF).
		/// </summary>
		public static bool IsBitmapImagePartType(ImagePartType imagePartType)
		{
			return imagePartType != ImagePartType.Emf && imagePartType != ImagePartType.Wmf;
		}

		/// <summary>
		/// Sets the height of the cell's row to the picture's height (dots at dpi) in points.
		/// </summary>
		public static void SetRowHeight(Cell cell, double height, double dpi)
		{
			var row = cell.Parent as Row;
			if (row == null || dpi <= 0)
			{
				return;
			}
			row.Height = height / dpi * PointsPerInch;
			row.CustomHeight = true;
		}

		/// <summary>
		/// Sets the width of the cell's column to the picture's width (dots at dpi) in Excel's
		/// character units.
		/// </summary>
		public static void SetColumnWidth(Cell cell, double width, double dpi)
		{
			Worksheet worksheet = cell.Ancestors<Worksheet>().FirstOrDefault();
			if (worksheet == null || dpi <= 0)
			{
				return;
			}
			uint columnNumber = Helper.CellReferenceToRowColumnIndices(cell.CellReference.Value).Item2 + 1;
			double pixels = width / dpi * PixelsPerInch;
			double columnWidth = Math.Truncate((pixels + ColumnPaddingPixels) / DigitWidthPixels * 256.0) / 256.0;

			Columns columns = worksheet.GetFirstChild<Columns>();
			if (columns == null)
			{
				columns = new Columns();
				worksheet.InsertBefore(columns, worksheet.GetFirstChild<SheetData>());
			}
			Column column = columns.Elements<Column>().FirstOrDefault(c => c.Min <= columnNumber && c.Max >= columnNumber);
			if (column == null)
			{
				column = new Column { Min = columnNumber, Max = columnNumber };
				Column next = columns.Elements<Column>().FirstOrDefault(c => c.Min > columnNumber);
				if (next != null)
				{
					columns.InsertBefore(column, next);
				}
				else
				{
					columns.Append(column);
				}
			}
			column.Width = columnWidth;
			column.CustomWidth = true;
		}

		/// <summary>
		/// Anchor of the picture (cx by cy EMU) at the top left corner of the cell in row (one-based)
		/// and column (zero-based); id numbers the shape within the drawing.
		/// </summary>
		public static Xdr.OneCellAnchor CreateImage(ImagePart imagePart, string relationshipId, uint id, uint row, uint column, long cx, long cy)
		{
			string name = Path.GetFileName(imagePart.Uri.OriginalString);
			return new Xdr.OneCellAnchor(
				new Xdr.FromMarker(
					new Xdr.ColumnId(column.ToString()),
					new Xdr.ColumnOffset("0"),
					new Xdr.RowId((row - 1).ToString()),
					new Xdr.RowOffset("0")),
				new Xdr.Extent { Cx = cx, Cy = cy },
				new Xdr.Picture(
					new Xdr.NonVisualPictureProperties(
						new Xdr.NonVisualDrawingProperties { Id = id, Name = name },
						new Xdr.NonVisualPictureDrawingProperties(new A.PictureLocks { NoChangeAspect = true })),
					new Xdr.BlipFill(
						new A.Blip { Embed = relationshipId },
						new A.Stretch(new A.FillRectangle())),
					new Xdr.ShapeProperties(
						new A.Transform2D(
							new A.Offset { X = 0L, Y = 0L },
							new A.Extents { Cx = cx, Cy = cy }),
						new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })),
				new Xdr.ClientData());
		}
	}
}
