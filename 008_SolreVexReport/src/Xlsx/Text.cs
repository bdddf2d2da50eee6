/*
 * Writes text into spreadsheet cells through the OpenXML model. AddContentToCell either appends
 * plain text to the cell value, or, for input starting with '@' or for cells already of
 * shared-string type, appends formatted runs to the shared string item that the cell refers to by
 * index. Special input loses its '@' and is cut at '#' marks. Braced parts are then split at '_'
 * and '^' into subscript and superscript runs, and every run is built by PlainStringToExcelRun.
 */
using SolreVex.Report.Utils;
using SolreVex.Utensils;
using System;
using System.Collections.Generic;
using System.Linq;
using A = DocumentFormat.OpenXml.Spreadsheet;

namespace SolreVex.Report.Xlsx
{
	internal static class Text
	{
		public static void AddContentToCell(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, A.Cell xlsxCell, string inputText)
		{
			if (xlsxCell.CellValue == null)
			{
				xlsxCell.Append(new A.CellValue());
			}

			A.CellValue cellValue = xlsxCell.CellValue;

			A.CellValues? isSpecial = null;

			// Only a leading '@' marks the input as special; any other text takes the plain or
			// existing shared-string path.
			if (inputText.StartsWith('@'.ToString()))
			{
				isSpecial = A.CellValues.SharedString;
			}

			if ((isSpecial != null && isSpecial == A.CellValues.SharedString) || xlsxCell.DataType == A.CellValues.SharedString)
			{
				// speciale del
				A.SharedStringTable sharedStrings = Helper.FindOrCreateSharedStringTable(worksheetPart);
				A.SharedStringItem sharedStringItem = null;
				// This is the first shared-string write to this cell, so its existing text is
				// moved into a new item and kept ahead of the runs added below.
				if (xlsxCell.DataType != A.CellValues.SharedString)
				{
					// è la prima, devo mettere nella cella il riferimento ad una stringa compresa nella table
					string oldValue = cellValue.Text;
					xlsxCell.DataType = A.CellValues.SharedString;

					// The index equals the element count before the append, so it points to the
					// item added next: with 3 items the cell gets "3" and the new item lands at
					// index 3.
					cellValue.Text = sharedStrings.Elements().Count().ToString();

					sharedStringItem = new A.SharedStringItem();
					sharedStrings.Append(sharedStringItem);

					if (!string.IsNullOrEmpty(oldValue))
					{
						List<A.Run> runs = new List<A.Run>();
						PlainStringToExcelRun(oldValue, runs);
						foreach (A.Run run in runs)
						{
							sharedStringItem.Append(run);
						}
					}
				}
				else
				{
					// la string è già presente nella tabella, recupero il numero di item
					int position = Int32.Parse(cellValue.Text);

					// prendo l'elemento stringa indicato
					sharedStringItem = sharedStrings.Elements().ElementAt(position) as A.SharedStringItem;
				}

				// Runs are appended rather than replacing the item's content, so repeated calls
				// build up one shared string.
				List<A.Run> speciales = new List<A.Run>();
				if (isSpecial != null && isSpecial == A.CellValues.SharedString)
				{
					ParseSpecialStringToExcelRun(inputText, speciales);
				}
				else
				{
					PlainStringToExcelRun(inputText, speciales);
				}

				foreach (A.Run opx in speciales)
				{
					sharedStringItem.Append(opx);
				}
			}
			else
			{
				// A Number cell that receives text which does not parse as a double is switched to
				// String, and the change is logged.
				if (xlsxCell.DataType == A.CellValues.Number && double.TryParse(inputText, out _) == false)
				{
					xlsxCell.DataType = A.CellValues.String;
					App.DebugInfo($"Error: XLSX export: \"{inputText}\" was given in column with {nameof(A.Cell.DataType)}=\"{"number"}\". Cell type forced to Excel.CellValues.String.");
				}

				// Plain text also accumulates across repeated calls instead of overwriting the
				// value.
				if (cellValue.Text == null)
				{
					cellValue.Text = inputText;
				}
				else
				{
					cellValue.Text += inputText;
				}
			}
		}

		public static void PlainStringToExcelRun(string plainText, List<A.Run> runs, A.RunProperties runProperties = null)
		{
			A.Run run = new A.Run();
			if (runProperties != null)
			{
				run.RunProperties = runProperties;
			}

			run.Text = new A.Text(plainText);
			// Preserve keeps leading and trailing spaces of the run text.
			run.Text.Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve;
			runs.Add(run);
		}

		private static void ParseStringWithSubsetToExcelRun(string inputText, List<A.Run> runs)
		{
			List<string> tmp = inputText.SplitAndKeep(new char[] { '_', '^' });

			PlainStringToExcelRun(SolreVex.Grafix.Tools.ParseStringWithUnicode(tmp[0]), runs);
			// The list is read as a leading text followed by pairs of marker and text; a pair
			// whose text is empty adds no run.
			for (int i = 1; i < tmp.Count; i += 2)
			{
				if (!string.IsNullOrEmpty(tmp[i + 1]))
				{
					string subsetString = SolreVex.Grafix.Tools.ParseStringWithUnicode(tmp[i + 1]);

					// A marker other than '_' or '^' leaves the alignment null, so its text gets a
					// run without properties.
					A.VerticalTextAlignment alignment = 
						(tmp[i][0] == '_') ? new A.VerticalTextAlignment() { Val = A.VerticalAlignmentRunValues.Subscript } :
						(tmp[i][0] == '^') ? new A.VerticalTextAlignment() { Val = A.VerticalAlignmentRunValues.Superscript } :
						null;

					if (alignment != null)
					{
						A.RunProperties runProperties = new A.RunProperties(alignment);
						PlainStringToExcelRun(subsetString, runs, runProperties);
					} 
					else
					{
						PlainStringToExcelRun(subsetString, runs);
					}
				}
			}
		}

		public static void ParseSpecialStringToExcelRun(string specialText, List<A.Run> runs)
		{
			// Drops the single leading '@'.
			specialText = specialText.Remove(0, '@'.ToString().Length);

			if (specialText.IndexOf('#') == -1)
			{
				PlainStringToExcelRun(SolreVex.Grafix.Tools.ParseStringWithUnicode(specialText), runs);
				return;
			}

			// Empty pieces, from '##' or a '#' at either end, are dropped. For example,
			// "@A#{x^2}B" gives "A", which becomes a plain run, and "{x^2}B", where "x^2" goes
			// through the subset parse and "B" becomes a plain run.
			string[] esc = specialText.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string s in esc)
			{
				if (s[0].Equals('{'))
				{
					// Only the first '}' closes the braced part; any text after it becomes one
					// plain run.
					int tag1Index = s.IndexOf('}');
					ParseStringWithSubsetToExcelRun(s.Substring(1, tag1Index - 1), runs);
					int tag2 = s.Length - tag1Index - 1;
					if (tag2 > 0)
					{
						PlainStringToExcelRun(SolreVex.Grafix.Tools.ParseStringWithUnicode(s.Substring(tag1Index + 1, tag2)), runs);
					}
				}
				else
				{
					PlainStringToExcelRun(SolreVex.Grafix.Tools.ParseStringWithUnicode(s), runs);
				}
			}
		}
	}
}
