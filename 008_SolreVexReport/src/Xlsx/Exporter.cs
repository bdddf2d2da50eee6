/*
 * Exports the generator module's current container to an XLSX file on a BackgroundWorker, sending
 * progress to the status bar and opening the output folder with the file selected when done.
 * Export disposes any earlier worker and starts a new one. Its DoWork handler sets the worker
 * thread's culture and runs CreateExcel. CreateExcel builds a workbook with an empty Sheets
 * element and a fixed stylesheet, resets XlsxSheetId to 1, then hands the workbook part to the
 * container. The singleton instance, XlsxSheetId and the worker property are shared across
 * exports, so every export reuses and resets them.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using SolreVex.Report.LayoutElements;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using Color = DocumentFormat.OpenXml.Spreadsheet.Color;

namespace SolreVex.Report.Xlsx
{
	/// <summary>
	/// Central class for XLSX export. Singleton.
	/// </summary>
	public class Exporter
	{
		/// <summary>
		/// Created on the first read of Instance and reused by every later export.
		/// </summary>
		private static Exporter instance;
		public static Exporter Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Exporter();
				}
				return instance;
			}
		}

		private Exporter()
		{
		}

		/// <summary>
		/// Reset to 1 by CreateExcel on every export, after the workbook and before the container
		/// writes its content.
		/// </summary>
		public UInt32Value XlsxSheetId { get; set; }

		/// <summary>
		/// Replaced on each Export call; the completion handler disposes it whether or not the
		/// export failed.
		/// </summary>
		private BackgroundWorker ExcelBackgroundWorker { get; set; }

		/// <summary>
		/// Returns at once; the path travels to DoWork as the worker argument and comes back as its
		/// Result.
		/// </summary>
		public void Export(string filePath)
		{
			DisposeBackgroundWorker();

			ExcelBackgroundWorker = new BackgroundWorker();
			// ReportProgress throws InvalidOperationException unless this is true, so
			// CreateExcel's progress calls depend on it.
			ExcelBackgroundWorker.WorkerReportsProgress = true;
			ExcelBackgroundWorker.RunWorkerCompleted += excelBackgroundWorker_RunWorkerCompleted;
			ExcelBackgroundWorker.DoWork += excelBackgroundWorker_DoWork;
			ExcelBackgroundWorker.ProgressChanged += excelBackgroundWorker_ProgressChanged;

			ExcelBackgroundWorker.RunWorkerAsync(filePath);
		}

		private void excelBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Receives the fixed steps CreateExcel reports, in order 6, 15, 68, 75 and 100.
			StatusBarHelpers.SetProgressValue(e.ProgressPercentage);
		}

		private void excelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Worker threads come from the thread pool and may be reused, and a thread's Name can
			// be set only once, so a second assignment would throw.
			if (Thread.CurrentThread.Name == null)
			{
				Thread.CurrentThread.Name = ("ExcelBackgroundWorkerThread");
			}
			// Formatting done while the content is generated follows Constants.Culture, not the
			// pool thread's default culture.
			Thread.CurrentThread.CurrentCulture = Constants.Culture;

			string filePath = e.Argument as string;
			CreateExcel(filePath);
			e.Result = filePath;
		}

		private void excelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Reset before the error check so the status bar leaves its busy state even when the
			// export failed.
			StatusBarHelpers.SetStatus(AppStatus.Ready);

			if (e.Error != null)
			{
				DisposeBackgroundWorker();
				// Rethrows the DoWork exception, normally the EncodedException from CreateExcel,
				// on the thread handling completion; the worker is disposed first because this
				// path never reaches the final dispose.
				throw e.Error;
			}

			// Result holds the path only after DoWork finished; the existence check means Explorer
			// is opened only for a file that was written.
			if (System.IO.File.Exists(e.Result as string))
			{
				Utensils.Explorer.OpenFolderAndSelectFile(e.Result as string);
			}

			DisposeBackgroundWorker();
		}

		private void ReportStatusProgress(int progressValue)
		{
			// The null check lets CreateExcel run even when no worker has been created.
			if(ExcelBackgroundWorker != null)
			{
				ExcelBackgroundWorker.ReportProgress(progressValue);
			}
		}

		public void DisposeBackgroundWorker()
		{
			if (ExcelBackgroundWorker != null)
			{
				ExcelBackgroundWorker.Dispose();
			}
		}

		private void CreateExcel(string xlsxFilePath)
		{
			// create the excel
			ReportStatusProgress(6);

			SpreadsheetDocument spreadsheet = null;

			try
			{
				// Every later part is added to this package; nothing is written to disk until the
				// finally block disposes it.
				spreadsheet = SpreadsheetDocument.Create(xlsxFilePath, SpreadsheetDocumentType.Workbook);
				ReportStatusProgress(15);

				var workbookPart = spreadsheet.AddWorkbookPart();
				GenerateWorkbookPartContent(workbookPart);

				XlsxSheetId = 1;

				// Fixed relationship id linking the workbook to its single styles part.
				var styleRelationShipId = "rIdStyle1";
				var workbookStylesPart = workbookPart.AddNewPart<WorkbookStylesPart>(styleRelationShipId);
				GenerateWorkbookStylesPartContent(workbookStylesPart);

				var container = App.GeneratorModule.DataIteratorAtSearchedId.Container;
				var dataIterator = App.GeneratorModule.DataIteratorAtSearchedId;
				ReportStatusProgress(68);

				// Only Section and PositionFrame produce sheets; for any other container a warning
				// is logged and the saved file keeps the empty Sheets element.
				if (container is Section || container is PositionFrame)
				{
					container.GenerateXlsxContent(workbookPart, dataIterator, true);
				}
				else
				{
					App.DebugInfo(String.Format("Warning: XLSX export is not available for \"{0}\"", container.GetType().ToString()));
				}

				// 75 is followed at once by 100, since no work remains between them.
				ReportStatusProgress(75);

				ReportStatusProgress(100);
			}
			catch (Exception exc)
			{
				// Any failure, including Create failing on a locked or invalid path, is logged
				// with its source and message, then replaced by EncodedException 6013 built with
				// the file path as its argument.
				App.DebugInfo(String.Format("Error: Failed to access file \"{0}\"; at source {1}, with message {2}", xlsxFilePath, exc.Source, exc.Message));
				var encodedId = 6013;
				var newMessage = EncodedException.DecodeMessage(encodedId, new string[] { xlsxFilePath });
				throw new EncodedException(encodedId, newMessage);
			}
			finally
			{
				// Disposing saves and closes the package; spreadsheet is still null when Create
				// itself threw, so there is nothing to close.
				if (spreadsheet != null)
				{
					(spreadsheet as IDisposable).Dispose();
				}
			}
		}


		// Generates content of workbookPart (Workbook Part)
		private void GenerateWorkbookPartContent(WorkbookPart workbookPart)
		{
			// The r and x prefixes are declared on the root so child elements can use them.
			var workbook = new Workbook();
			workbook.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			workbook.AddNamespaceDeclaration("x", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
			// Starts empty; this method adds no sheet.
			Sheets sheets = new Sheets();

			workbook.Append(sheets);

			workbookPart.Workbook = workbook;
		}

		// Generates content of workbookStylesPart (WorkbookStylesPart)
		private void GenerateWorkbookStylesPartContent(WorkbookStylesPart workbookStylesPart)
		{
			// Children are appended in the order the SpreadsheetML schema requires: numFmts,
			// fonts, fills, borders, cellStyleXfs, cellXfs, cellStyles.
			var stylesheet = new Stylesheet();
			stylesheet.AddNamespaceDeclaration("x", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");

			workbookStylesPart.Stylesheet = stylesheet;

			// Each Count matches the number of children appended: here 1, then fonts 1, fills 2,
			// borders 1, cellStyleXfs 2, cellXfs 2 and cellStyles 1.
			NumberingFormats numberingFormats = new NumberingFormats() { Count = (UInt32Value)1U };
			NumberingFormat numberingFormat = new NumberingFormat() { NumberFormatId = (UInt32Value)0U, FormatCode = "" };

			numberingFormats.Append(numberingFormat);

			stylesheet.Append(numberingFormats);

			Fonts fonts = new Fonts() { Count = (UInt32Value)1U };

			Font font = new Font();
			VerticalTextAlignment verticalTextAlignment = new VerticalTextAlignment() { Val = VerticalAlignmentRunValues.Baseline };
			FontSize fontSize = new FontSize() { Val = 11D };
			// ARGB value: opaque black.
			Color color = new Color() { Rgb = "FF000000" };
			FontName fontName = new FontName() { Val = "Calibri" };
			FontFamilyNumbering fontFamilyNumbering = new FontFamilyNumbering() { Val = 2 };

			font.Append(verticalTextAlignment);
			font.Append(fontSize);
			font.Append(color);
			font.Append(fontName);
			font.Append(fontFamilyNumbering);

			fonts.Append(font);

			stylesheet.Append(fonts);

			// Index 0 (None) and index 1 (Gray125) are the pair spreadsheet applications expect at
			// the start of the fill list, so real fills must start at index 2.
			Fills fills = new Fills() { Count = (UInt32Value)2U };

			Fill fill = new Fill();
			PatternFill patternFill = new PatternFill() { PatternType = PatternValues.None };

			fill.Append(patternFill);

			fills.Append(fill);

			Fill fill1 = new Fill();
			PatternFill patternFill1 = new PatternFill() { PatternType = PatternValues.Gray125 };

			fill1.Append(patternFill1);

			fills.Append(fill1);

			stylesheet.Append(fills);

			Borders borders = new Borders() { Count = (UInt32Value)1U };

			// The single border entry, index 0, has no visible side; every cell format points to
			// it.
			Border border = new Border() { DiagonalUp = false, DiagonalDown = false };
			LeftBorder leftBorder = new LeftBorder() { Style = BorderStyleValues.None };
			Color color1 = new Color() { Rgb = "FF000000" };

			leftBorder.Append(color1);
			RightBorder rightBorder = new RightBorder() { Style = BorderStyleValues.None };
			Color color2 = new Color() { Rgb = "FF000000" };

			rightBorder.Append(color2);
			TopBorder topBorder = new TopBorder() { Style = BorderStyleValues.None };
			Color color3 = new Color() { Rgb = "FF000000" };

			topBorder.Append(color3);
			BottomBorder bottomBorder = new BottomBorder() { Style = BorderStyleValues.None };
			Color color4 = new Color() { Rgb = "FF000000" };

			bottomBorder.Append(color4);
			DiagonalBorder diagonalBorder = new DiagonalBorder() { Style = BorderStyleValues.None };
			Color color5 = new Color() { Rgb = "FF000000" };

			diagonalBorder.Append(color5);

			border.Append(leftBorder);
			border.Append(rightBorder);
			border.Append(topBorder);
			border.Append(bottomBorder);
			border.Append(diagonalBorder);

			borders.Append(border);

			stylesheet.Append(borders);

			// Two identical entries; cell formats and the Normal style refer only to index 0.
			CellStyleFormats cellStyleFormats = new CellStyleFormats() { Count = (UInt32Value)2U };
			CellFormat cellFormat = new CellFormat() { NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, ApplyNumberFormat = false, ApplyFill = true, ApplyBorder = false, ApplyAlignment = false, ApplyProtection = true };
			Protection protection = new Protection() { Locked = true, Hidden = false };

			cellFormat.Append(protection);

			cellStyleFormats.Append(cellFormat);

			CellFormat cellFormat1 = new CellFormat() { NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, ApplyNumberFormat = false, ApplyFill = true, ApplyBorder = false, ApplyAlignment = false, ApplyProtection = true };
			Protection protection1 = new Protection() { Locked = true, Hidden = false };

			cellFormat1.Append(protection1);

			cellStyleFormats.Append(cellFormat1);

			stylesheet.Append(cellStyleFormats);

			// Index 0 aligns left and centered without wrapping; index 1 differs only in WrapText,
			// so a cell with StyleIndex 1 wraps its text and one with StyleIndex 0 does not.
			CellFormats cellFormats = new CellFormats() { Count = (UInt32Value)2U };

			CellFormat cellFormat2 = new CellFormat() { NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)0U, ApplyNumberFormat = false, ApplyFill = true, ApplyBorder = false, ApplyAlignment = false, ApplyProtection = true };
			Alignment alignment = new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center, TextRotation = (UInt32Value)0U, WrapText = false, Indent = (UInt32Value)0U, RelativeIndent = 0, JustifyLastLine = false, ShrinkToFit = false, ReadingOrder = (UInt32Value)0U };

			cellFormat2.Append(alignment);
			Protection protection2 = new Protection() { Locked = true, Hidden = false };

			cellFormat2.Append(protection2);

			cellFormats.Append(cellFormat2);

			CellFormat cellFormat3 = new CellFormat() { NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)0U, ApplyNumberFormat = false, ApplyFill = true, ApplyBorder = false, ApplyAlignment = false, ApplyProtection = true };
			Alignment alignment1 = new Alignment() { Horizontal = HorizontalAlignmentValues.Left, Vertical = VerticalAlignmentValues.Center, TextRotation = (UInt32Value)0U, WrapText = true, Indent = (UInt32Value)0U, RelativeIndent = 0, JustifyLastLine = false, ShrinkToFit = false, ReadingOrder = (UInt32Value)0U };

			cellFormat3.Append(alignment1);
			Protection protection3 = new Protection() { Locked = true, Hidden = false };

			cellFormat3.Append(protection3);

			cellFormats.Append(cellFormat3);

			stylesheet.Append(cellFormats);

			CellStyles cellStyles = new CellStyles() { Count = (UInt32Value)1U };
			// The Normal style points at cellStyleXfs index 0; BuiltinId 0 marks it as the
			// built-in Normal style.
			CellStyle cellStyle = new CellStyle() { Name = "Normal", FormatId = (UInt32Value)0U, BuiltinId = (UInt32Value)0U };

			cellStyles.Append(cellStyle);

			stylesheet.Append(cellStyles);
		}
	}
}
