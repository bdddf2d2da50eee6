using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SolreVex.Report.Xlsx
{
	/// <summary>
	/// Cell references, merged ranges, sheet names and the shared string table of the XLSX
	/// export. Column indices are zero-based (0 is column "A"), row numbers one-based as in a
	/// cell reference.
	/// </summary>
	public static class Helper
	{
		private static readonly char[] illegalSheetNameChars = { ':', '\\', '/', '?', '*', '[', ']' };
		private static int sheetNameCounter;

		/// <summary>
		/// Adds the ranges ("B3:D4") to the worksheet's merged cells, which follow its sheet data.
		/// </summary>
		public static void AppendMergedCellsToWorksheet(Worksheet worksheet, List<string> mergedCellReferences)
		{
			if (mergedCellReferences == null || mergedCellReferences.Count == 0)
			{
				return;
			}
			MergeCells mergeCells = worksheet.GetFirstChild<MergeCells>();
			if (mergeCells == null)
			{
				mergeCells = new MergeCells();
				worksheet.InsertAfter(mergeCells, worksheet.GetFirstChild<SheetData>());
			}
			foreach (string reference in mergedCellReferences)
			{
				mergeCells.Append(new MergeCell { Reference = reference });
			}
			mergeCells.Count = (uint)mergeCells.Elements<MergeCell>().Count();
		}

		/// <summary>
		/// Column letters of a zero-based column index: 0 gives "A", 25 "Z", 26 "AA".
		/// </summary>
		public static string CalculateColumnIndex(int columnIndex)
		{
			var letters = new StringBuilder();
			int remaining = columnIndex + 1;
			while (remaining > 0)
			{
				int digit = (remaining - 1) % 26;
				letters.Insert(0, (char)('A' + digit));
				remaining = (remaining - 1) / 26;
			}
			return letters.ToString();
		}

		/// <summary>
		/// Row number (Item1, one-based) and zero-based column index (Item2) of a reference such
		/// as "C7" (7, 2).
		/// </summary>
		public static Tuple<uint, uint> CellReferenceToRowColumnIndices(string cellReference)
		{
			int split = 0;
			uint column = 0;
			while (split < cellReference.Length && char.IsLetter(cellReference[split]))
			{
				column = column * 26 + (uint)(char.ToUpperInvariant(cellReference[split]) - 'A' + 1);
				split++;
			}
			uint row = uint.Parse(cellReference.Substring(split));
			return new Tuple<uint, uint>(row, column - 1);
		}

		/// <summary>
		/// EMU of a length given in dots at a resolution (914400 EMU per inch).
		/// </summary>
		public static long ConvertDotsToEmu(double dots, double dpi)
		{
			return (long)Math.Round(dots / dpi * Constants.UNIT_EMU);
		}

		/// <summary>
		/// A new cell in column A of a new row below the rows already on the sheet.
		/// </summary>
		public static Cell CreateCell(WorksheetPart worksheetPart)
		{
			SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
			uint rowIndex = (uint)sheetData.Elements<Row>().Count() + 1;
			var row = new Row { RowIndex = rowIndex };
			sheetData.Append(row);
			var cell = new Cell { CellReference = CalculateColumnIndex(0) + rowIndex.ToString(), StyleIndex = 1U, DataType = CellValues.String };
			row.Append(cell);
			return cell;
		}

		/// <summary>
		/// Name for a sheet whose headline is empty.
		/// </summary>
		public static string CreateDefaultSheetName()
		{
			return "Sheet";
		}

		/// <summary>
		/// The name with a running number, e.g. "Results (2)", kept within the permitted length.
		/// </summary>
		public static string CreateUniqueSheetName(string sheetName)
		{
			string suffix = " (" + Interlocked.Increment(ref sheetNameCounter).ToString() + ")";
			int maxBaseLength = Constants.XLSX_SHEET_NAME_MAXLENGTH - suffix.Length;
			if (sheetName.Length > maxBaseLength)
			{
				sheetName = sheetName.Substring(0, maxBaseLength);
			}
			return sheetName + suffix;
		}

		/// <summary>
		/// Replaces the characters Excel forbids in sheet names (: \ / ? * [ ]) by "_".
		/// </summary>
		public static string ReplaceIllegalCharsInSheetName(string sheetName)
		{
			var result = new StringBuilder(sheetName);
			for (int i = 0; i < result.Length; i++)
			{
				if (illegalSheetNameChars.Contains(result[i]))
				{
					result[i] = '_';
				}
			}
			return result.ToString();
		}

		public static string ShortenSheetNameToPermissibleLength(string sheetName)
		{
			if (sheetName.Length > Constants.XLSX_SHEET_NAME_MAXLENGTH)
			{
				return sheetName.Substring(0, Constants.XLSX_SHEET_NAME_MAXLENGTH);
			}
			return sheetName;
		}

		/// <summary>
		/// The workbook's shared string table, created on first use.
		/// </summary>
		public static SharedStringTable FindOrCreateSharedStringTable(WorksheetPart worksheetPart)
		{
			WorkbookPart workbookPart = worksheetPart.GetParentParts().OfType<WorkbookPart>().First();
			SharedStringTablePart sharedStringTablePart = workbookPart.SharedStringTablePart;
			if (sharedStringTablePart == null)
			{
				sharedStringTablePart = workbookPart.AddNewPart<SharedStringTablePart>(Constants.XLSX_SHAREDSTRINGTABLE_ID);
			}
			if (sharedStringTablePart.SharedStringTable == null)
			{
				sharedStringTablePart.SharedStringTable = new SharedStringTable();
			}
			return sharedStringTablePart.SharedStringTable;
		}
	}
}
