/*
 * Turns a WPF TextBox from a header or footer layout into an Open XML paragraph inside a Word
 * table cell. ParseHeaderFooterElement must run first: it copies the box's text, alignment,
 * padding and font into this object's properties, and it replaces the prefix and suffix
 * placeholders, which do not change from page to page, with plain text. AppendToTableCell then
 * writes the cell shading and the paragraph properties. It hands the text to
 * ReplaceDynamicPlaceholders, which splits it with DecomposeText and emits styled runs for literal
 * text and Word field codes for the page-count and page-number placeholders.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using SolreVex.Report.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Docx
{
	class HeaderFooterParagraph : IHeaderFooterElement
	{
		public String Text { get; set; }
		public System.Windows.TextAlignment ParagraphHorizontalAlignment { get; set; }
		public System.Windows.VerticalAlignment ParagraphVerticalAlignment { get; set; }

		public ParagraphStyle ParagraphStyle { get; set; }

		/// <summary>
		/// Padding taken from the source box in WPF device-independent units; AppendToTableCell
		/// converts it to indentation and line spacing in twentieths of a point.
		/// </summary>
		Thickness Padding { get; set; }

		/// <summary>
		/// Replaces only the first occurrence found by IndexOf, keeping the text before and after
		/// it; callers check Contains first, so the start index is never -1 here. For example, with
		/// Text = "ab" + markup + "cd" the start is 2, the end is 2 plus the markup length, and the
		/// result is "ab" + replacementText + "cd".
		/// </summary>
		void ReplaceStaticPlaceholderWithText(string placeholderMarkup, string replacementText)
		{
			string old = Text;
			int idxPlaceholderStart = old.IndexOf(placeholderMarkup);
			int idxPlaceholderEnd = idxPlaceholderStart + placeholderMarkup.Length;

			Text = "";
			if (idxPlaceholderStart != 0)
			{
				Text = old.Substring(0, idxPlaceholderStart);
			}
			Text += replacementText;
			if (idxPlaceholderEnd != Text.Length)
			{
				Text += old.Substring(idxPlaceholderEnd, old.Length - idxPlaceholderEnd);
			}
		}

		/// <summary>
		/// Resolves the prefix and suffix placeholders directly into Text; a null value from the
		/// page numbering module becomes an empty string, so the placeholder is simply removed.
		/// </summary>
		void ReplaceStaticPlaceholders(int pageCount)
		{
			string key = Utils.Placeholders.Markupify("U", "PageNumberPrefix");
			if (Text.Contains(key))
			{
				string replacementText = App.PageNumberingModule.GetPageNumberPrefix();
				if (replacementText == null)
				{
					replacementText = "";
				}
				ReplaceStaticPlaceholderWithText(key, replacementText);
			}
			key = Utils.Placeholders.Markupify("U", "PageNumberSuffix");
			if (Text.Contains(key))
			{
				string replacementText = App.PageNumberingModule.GetPageNumberSuffix();
				if (replacementText == null)
				{
					replacementText = "";
				}
				ReplaceStaticPlaceholderWithText(key, replacementText);
			}
		}

		/// <summary>
		/// Expects uieContent to be a TextBox, and the cast result is used without a check. Static
		/// placeholders are replaced right after Text is read, so later steps see only the
		/// page-dependent placeholders.
		/// </summary>
		public void ParseHeaderFooterElement(UIElement uieContent, int pageCount, double columnWidth, double rowHeight)
		{
			TextBox texbAppElement = uieContent as TextBox;
			Text = texbAppElement.Text;

			ReplaceStaticPlaceholders(pageCount);

			ParagraphHorizontalAlignment = texbAppElement.TextAlignment;
			ParagraphVerticalAlignment = texbAppElement.VerticalContentAlignment;
			Padding = texbAppElement.Padding;

			ParagraphStyle = new ParagraphStyle();
			ParagraphStyle.FontFamily = texbAppElement.FontFamily.ToString();
			ParagraphStyle.FontSize = texbAppElement.FontSize;
			// Any weight heavier than Normal, such as SemiBold, counts as bold, and any style
			// other than Normal, including Oblique, counts as italic.
			ParagraphStyle.IsBold = (texbAppElement.FontWeight > FontWeights.Normal);
			ParagraphStyle.IsItalic = (texbAppElement.FontStyle != FontStyles.Normal);
			ParagraphStyle.TextDecoration = SolreVex.Report.Utils.Text.TextDecorationCollectionToDecoration(texbAppElement.TextDecorations);
			ParagraphStyle.Background = SolreVex.Report.Utils.Color.ExtractRgb(texbAppElement.Background.ToString());
			ParagraphStyle.Foreground = SolreVex.Report.Utils.Color.ExtractRgb(texbAppElement.Foreground.ToString());
		}

		public void AppendToTableCell(TableCell wTableCell)
		{
			Paragraph wPara = new Paragraph();

			// The shading goes into the cell properties rather than the paragraph, so the whole
			// cell is filled; the Clear pattern with an automatic pattern colour shows just the
			// fill colour. The properties are appended before the paragraph because the Word
			// schema expects them as the cell's first child.
			TableCellProperties wTCP = new TableCellProperties();
			if (!String.IsNullOrEmpty(ParagraphStyle.Background))
			{
				Shading shading = new Shading()
				{
					Val = ShadingPatternValues.Clear,
					Color = "auto",
					Fill = ParagraphStyle.Background
				};
				wTCP.Append(shading);
			}
			wTableCell.Append(wTCP);

			ParagraphProperties wParaProps = new ParagraphProperties();

			Justification wJustification = Helper.CreateJustificationFromTextAlignment(ParagraphHorizontalAlignment);
			wParaProps.Append(wJustification);

			// Multiplying by 15 turns WPF units of 1/96 inch into twips: 1/96 inch is 0.75 point,
			// which is 15 twentieths of a point, so a left padding of 4 becomes an indentation of
			// 60.
			Indentation wIndentation = new Indentation()
			{
				Left = Helper.ToInvariantString(Padding.Left * 15),
				Right = Helper.ToInvariantString(Padding.Right * 15)
			};
			wParaProps.Append(wIndentation);

			SpacingBetweenLines wSpacing = new SpacingBetweenLines()
			{
				Before = Helper.ToInvariantString(Padding.Top * 15),
				After = Helper.ToInvariantString(Padding.Bottom * 15)
			};
			wParaProps.Append(wSpacing);

			// Paragraph properties must precede the runs, so they are appended before
			// ReplaceDynamicPlaceholders adds any text or fields.
			wPara.Append(wParaProps);

			ReplaceDynamicPlaceholders(wPara);

			wTableCell.Append(wPara);
		}

		void AppendRunToParagraph(Paragraph wPara, string text)
		{
			Run wRun = new Run();

			StyleRunProperties wRunStyle = new StyleRunProperties();
			Helper.GenerateDocxRunStyle(wRunStyle, ParagraphStyle);

			wRun.Append(wRunStyle);
			Helper.AppendTextToRun(wRun, text);

			wPara.Append(wRun);
		}

		/// <summary>
		/// Splits the text into a list where each page placeholder found stands as its own entry
		/// between the literal pieces around it. A text that starts or ends with a placeholder
		/// yields an empty literal entry at that end. auxCounter marks where the current literal
		/// piece began.
		/// </summary>
		List<string> DecomposeText(string originalText)
		{
			string[] searchKeys = {
				Utils.Placeholders.Markupify("A", "AmountOfPages"),
				Utils.Placeholders.Markupify("A", "PageNumber"),
				Utils.Placeholders.Markupify("U", "PageNumberGlobal")
			};

			List<string> hopefullyNowDecomposedText = new List<string>();
			int auxCounter = 0;
			for (int i = 0; i < originalText.Length; ++i)
			{
				foreach (var key in searchKeys)
				{
					// String.Compare with an index and a length checks whether the key occurs at
					// position i without building a substring.
					if (String.Compare(originalText, i, key, 0, key.Length) == 0)
					{
						hopefullyNowDecomposedText.Add(originalText.Substring(auxCounter, i - auxCounter)); // (substr start, substr length)
						hopefullyNowDecomposedText.Add(key);
						i += key.Length;
						auxCounter = i;
					}
				}
			}
			hopefullyNowDecomposedText.Add(originalText.Substring(auxCounter, originalText.Length - auxCounter));
			return hopefullyNowDecomposedText;
		}

		// use docx fields
		void ReplaceDynamicPlaceholders(Paragraph wPara)
		{
			List<string> hopefullyNowDecomposedText = DecomposeText(Text);

			string key_AmountOfPages = Utils.Placeholders.Markupify("A", "AmountOfPages");
			string key_PageNumber = Utils.Placeholders.Markupify("A", "PageNumber");
			string key_PageNumberGlobal = Utils.Placeholders.Markupify("U", "PageNumberGlobal");

			// Literal pieces become styled runs and placeholder pieces become fields; the global
			// page number placeholder is dropped with no output when the page numbering module has
			// no value.
			foreach (string resTextComponent in hopefullyNowDecomposedText)
			{
				if (resTextComponent == key_AmountOfPages)
				{
					AppendFieldToParagraph("NUMPAGES", wPara);
				}
				else if (resTextComponent == key_PageNumber)
				{
					AppendFieldToParagraph("PAGE", wPara);
				}
				else if (resTextComponent == key_PageNumberGlobal)
				{
					if (App.PageNumberingModule.GetPageNumberGlobal().HasValue)
					{
						AppendFieldPlusValueToParagraph("PAGE", App.PageNumberingModule.GetPageNumberGlobal().Value, wPara);
					}
				}
				else
				{
					AppendRunToParagraph(wPara, resTextComponent);
				}
			}
		}

		/// <summary>
		/// Writes a simple Word field as three runs: a begin marker, a styled run holding the
		/// instruction such as PAGE or NUMPAGES, and an end marker. No result run is written, so
		/// the shown value appears only when the field is evaluated.
		/// </summary>
		void AppendFieldToParagraph(string key, Paragraph wPara)
		{
			Run fldCharBegin = new Run(
				new FieldChar()
				{
					FieldCharType = FieldCharValues.Begin
				}
			);

			Run instrText = new Run();
			StyleRunProperties instrTextStyle = new StyleRunProperties();
			Helper.GenerateDocxRunStyle(instrTextStyle, this.ParagraphStyle);
			instrText.Append(instrTextStyle);
			instrText.Append(
				new FieldCode()
				{
					Text = key
				}
			);

			Run fldCharEnd = new Run(
				new FieldChar()
				{
					FieldCharType = FieldCharValues.End
				}
			);

			wPara.Append(fldCharBegin);
			wPara.Append(instrText);
			wPara.Append(fldCharEnd);
		}

		/// <summary>
		/// Builds a nested formula field { = { key } +offset }, where the outer field evaluates an
		/// expression whose first operand is the inner field's result. With key PAGE and offset 10,
		/// page 3 shows 13. The seven runs must be appended in exactly this order so the begin and
		/// end markers pair up.
		/// </summary>
		void AppendFieldPlusValueToParagraph(string key, int offset, Paragraph wPara)
		{
			Run run_fldCharBegin = new Run(
				new FieldChar()
				{
					FieldCharType = FieldCharValues.Begin
				}
			);
			Run run_instrText_Equal = new Run();
			StyleRunProperties style_instrText_Equal = new StyleRunProperties();
			Helper.GenerateDocxRunStyle(style_instrText_Equal, this.ParagraphStyle);
			run_instrText_Equal.Append(style_instrText_Equal);
			run_instrText_Equal.Append(
				new FieldCode()
				{
					Text = "="
				}
			);
			Run run_fldCharInnerBegin = new Run(
				new FieldChar()
				{
					FieldCharType = FieldCharValues.Begin
				}
			);
			Run run_instrText_Field = new Run();
			StyleRunProperties style_instrText_Field = new StyleRunProperties();
			Helper.GenerateDocxRunStyle(style_instrText_Field, this.ParagraphStyle);
			run_instrText_Field.Append(style_instrText_Field);
			run_instrText_Field.Append(
				new FieldCode()
				{
					Text = key
				}
			);
			Run run_fldCharInnerEnd = new Run(
				new FieldChar()
				{
					FieldCharType = FieldCharValues.End
				}
			);
			Run run_instrText_plus = new Run();
			StyleRunProperties style_instrText_plus = new StyleRunProperties();
			Helper.GenerateDocxRunStyle(style_instrText_plus, this.ParagraphStyle);
			run_instrText_plus.Append(style_instrText_plus);
			run_instrText_plus.Append(
				new FieldCode()
				{
					Text = "+" + offset.ToString()
				}
			);
			Run run_fldCharEnd = new Run(
				new FieldChar()
				{
					FieldCharType = FieldCharValues.End
				}
			);

			wPara.Append(run_fldCharBegin);
			wPara.Append(run_instrText_Equal);
			wPara.Append(run_fldCharInnerBegin);
			wPara.Append(run_instrText_Field);
			wPara.Append(run_fldCharInnerEnd);
			wPara.Append(run_instrText_plus);
			wPara.Append(run_fldCharEnd);
		}
	}
}
