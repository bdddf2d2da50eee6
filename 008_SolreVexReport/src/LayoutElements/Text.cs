/*
 * Represents one piece of paragraph text in a report layout and renders it to several outputs:
 * XAML markup, WPF inlines, builder items, Word runs and spreadsheet cells. ReadLayoutNode sorts
 * the layout's Content attribute into three kinds: literal text, a binding to an XML attribute, or
 * a column sum over a table. It also keeps the optional ShowContent and IsHighlighted conditions.
 * Each Generate method with a body evaluates ShowContent, resolves the text for the current data
 * position and emits runs. Literal text marked with a leading '@' is first split into plain,
 * subscript and superscript parts. The GetTextString family returns the same text as a plain
 * string instead of formatted runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using SolreVex.Report.Fx;
using SolreVex.Report.UserModifications;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolreVex.Report.Utils;
using SolreVex.Report.Tools;
using SolreVex.Utensils;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using X = DocumentFormat.OpenXml.Spreadsheet;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using P = DocumentFormat.OpenXml.Presentation;
using Facility = SolreVex.Report.Utils.Facility;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.LayoutElements
{
	public sealed class Text : IParagraphContent
	{
		public string Content { get; set; }
		public string ContentXPathExpression { get; set; }
		public string AttributeName { get; set; }
		public TextKind Kind { get; set; }
		/// <summary>
		/// Condition evaluated against the data iterator; when it is set and evaluates false, every
		/// generator with a body emits nothing and GetTextString returns an empty string.
		/// </summary>
		private string ShowContent { get; set; }
		/// <summary>
		/// Condition that, when present, replaces the highlight inherited from iter.Heritage for
		/// this element.
		/// </summary>
		private string IsHighlighted { get; set; }
		/// <summary>
		/// Per-call state assigned at the start of each generate call and read by the run helpers,
		/// so a helper must only run after the flag is set; the next call overwrites it.
		/// </summary>
		private bool DoHighlight { get; set; }
		private bool DoEmphasise { get; set; }


		public string DataBindingXPathExpression
		{
			get { return null; }
		}

		public void ReadLayoutNode(XmlNode nodeText)
		{
			// The Content attribute must exist, otherwise this throws. A value containing both
			// '{Binding' and '}' is tested first, so it takes precedence over the Sum form.
			string binding = nodeText.Attributes["Content"].Value;
			if (binding.Contains("{Binding") && binding.Contains("}"))
			{
				Kind = TextKind.Binding;
				// AttributeName is the text after the last '@' minus the final character, so
				// '{Binding XPath=../@Total}' gives 'Total'. Without any '@' the index becomes 0
				// and the whole string except its last character is taken.
				int index = binding.LastIndexOf("@") + 1;
				AttributeName = binding.Substring(index, binding.Length - index - 1);
				ContentXPathExpression = binding;
			}
			else if (binding.Contains("{Sum") && binding.Contains("}"))
			{
				Kind = TextKind.Sum;
				int index = binding.LastIndexOf("@") + 1;
				AttributeName = binding.Substring(index, binding.Length - index - 1);
				ContentXPathExpression = binding;
			}
			else
			{
				Kind = TextKind.Normal;
				Content = binding;
			}
			if (nodeText.Attributes["ShowContent"] != null) ShowContent = nodeText.Attributes["ShowContent"].Value;
			if (nodeText.Attributes["IsHighlighted"] != null) IsHighlighted = nodeText.Attributes["IsHighlighted"].Value;
		}

		public InsertInfoBase CreateUserInsertInfo()
		{
			return null;
		}

		/// <summary>
		/// doRecurse is not read. Normal text counts as resolved; bound and summed text count only
		/// when their XPath reaches an attribute node.
		/// </summary>
		public bool IsBindingResolved(bool doRecurse, DataIterator iter)
		{
			if (Kind == TextKind.Sum)
			{
				if (GetSumAttributeNode(iter) == null) return false;
			}
			else if (Kind == TextKind.Binding)
			{
				if (GetBindingTextAttributeNode(iter) == null) return false;
			}
			return true;
		}

		public void GenerateXamlNode(XElement nodeXaml, DataIterator iter)
		{
			if (ShowContent != null)
			{
				if (!Facility.EvaluateCondition(ShowContent, iter.RtmlIter))
					return;
			}

			// Flags are assigned before any run is built because the GenerateRun overloads read
			// DoHighlight. DoEmphasise is set here but the XAML run helpers do not use it.
			DoHighlight = iter.Heritage.IsHighlighted;
			if (IsHighlighted != null)
			{
				DoHighlight = Facility.EvaluateCondition(IsHighlighted, iter.RtmlIter);
			}

			DoEmphasise = iter.Heritage.IsEmphasised;

			if (Kind == TextKind.Sum)
			{
				string textIdReferringToTable;
				string textOutput = GetSumResultText(out textIdReferringToTable, iter);
				if (textOutput == null) return;
				// The generated sum id is recorded on the document and also written as the run's
				// Name attribute.
				App.DataModel.Document.SumTextIDNames.Add(textIdReferringToTable);
				GenerateRun(textIdReferringToTable, nodeXaml, textOutput);
			}
			else
			{
				if (Kind == TextKind.Binding)
				{
                    string textOutput = GetBindingResultText(iter);
                    if (textOutput == null) return;
                    // Content is overwritten with the bound value, so after this call it holds the
                    // last resolved text. A missing attribute yields an empty string, which the
                    // check below skips.
                    Content = textOutput;
				}

				if (!String.IsNullOrEmpty(Content))
				{
					ParseSpecialCharactersAndGenerateText(Content, nodeXaml);
				}
			}
		}

		public void GenerateBlock(BlockCollection parentBlocks, DataIterator iter)
		{
		}

		public void GenerateInlines(ICollection<Inline> parentInlines, string parentStyle, DataIterator iter)
		{
			if (ShowContent != null)
			{
				if (!Facility.EvaluateCondition(ShowContent, iter.RtmlIter))
					return;
			}

			DoHighlight = iter.Heritage.IsHighlighted;
			if (IsHighlighted != null)
			{
				DoHighlight = Facility.EvaluateCondition(IsHighlighted, iter.RtmlIter);
			}

			DoEmphasise = iter.Heritage.IsEmphasised;

			if (Kind == TextKind.Sum)
			{
				string textIdReferringToTable;
				string textOutput = GetSumResultText(out textIdReferringToTable, iter);
				if (textOutput == null) return;
				App.DataModel.Document.SumTextIDNames.Add(textIdReferringToTable);
				GenerateRun(textIdReferringToTable, parentInlines, textOutput);
			}
			else
			{
				if (Kind == TextKind.Binding)
				{
                    string textOutput = GetBindingResultText(iter);
                    if (textOutput == null) return;
                    Content = textOutput;
				}

				if (!String.IsNullOrEmpty(Content))
				{
					ParseSpecialCharactersAndGenerateText(Content, parentInlines, parentStyle);
				}
			}
		}

		public void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
		{
		}

		public void GenerateFxItems(Builder builder, ICollection<Item> parentItems, string parentStyleKey, DataIterator iter)
		{
			// Checked first so that a cancelled build adds no items.
			if (builder.IsCancellationRequested) return;
			if (ShowContent != null)
			{
				if (!Facility.EvaluateCondition(ShowContent, iter.RtmlIter))
					return;
			}


			DoHighlight = iter.Heritage.IsHighlighted;
			if (IsHighlighted != null)
			{
				DoHighlight = Facility.EvaluateCondition(IsHighlighted, iter.RtmlIter);
			}

			DoEmphasise = iter.Heritage.IsEmphasised;

			if (Kind == TextKind.Sum)
			{
				string textIdReferringToTable;
				string textOutput = GetSumResultText(out textIdReferringToTable, iter);
				if (textOutput == null) return;
				App.DataModel.Document.SumTextIDNames.Add(textIdReferringToTable);
				// Sum output gets only the parent style and is not parsed for '@' markup or sub
				// and superscript parts.
				GenerateFxRun(builder, parentItems, textOutput, builder.GetResourceStyle(parentStyleKey));
			}
			else
			{
				if (Kind == TextKind.Binding)
				{
                    string textOutput = GetBindingResultText(iter);
                    if (textOutput == null) return;
                    Content = textOutput;
				}

				if (!String.IsNullOrEmpty(Content))
				{
					// With a list supplied, the parser collects parts instead of emitting runs, so
					// each part can receive its own combined style below.
					List<TextPart> textParts = new List<TextPart>();
					ParseSpecialCharactersAndGenerateText(Content, null, textParts);

					foreach (TextPart textPart in textParts)
					{
						Style style;
						// An explicit parent key is combined as a regular style. Otherwise the
						// inherited heritage style key is extracted, passed through
						// RemoveStyleForTextElement and combined as a text-element style. With
						// neither, the run gets no style.
						if (!String.IsNullOrEmpty(parentStyleKey))
						{
							style = CombineStyle(builder, parentStyleKey, textPart.StyleKey, false);
						}
						else if (iter.Heritage.Style != null)
						{
							var extractedKey = StyleResourceHelper.ExtractKey(iter.Heritage.Style);
							var purifiedKey = StyleResourceHelper.RemoveStyleForTextElement(extractedKey);
							style = CombineStyle(builder, purifiedKey, textPart.StyleKey, true);
						}
						else
						{
							style = null;
						}

						GenerateFxRun(builder, parentItems, textPart.Text, style);
					}
				}
			}
		}

		/// <summary>
		/// Returns the builder's existing combined style when there is one. Otherwise a new style
		/// is created only when a part key exists, so a plain part with no cached combination gets
		/// null.
		/// </summary>
		private Style CombineStyle(Builder builder, string parentStyleKey, string partStyleKey, bool isTextElement)
		{
			if (parentStyleKey == null) return null;

			Style style = null;
			if (isTextElement)
			{
				style = builder.GetCombinedResourceTextElementStyle(parentStyleKey, partStyleKey);
			}
			else
			{
				style = builder.GetCombinedResourceStyle(parentStyleKey, partStyleKey);
			}
			if (style != null) return style;
			if (partStyleKey == null) return null;

			// Creation goes through UiThreadUtil.Invoke when Builder.DoDocumentResources is set,
			// otherwise it runs on the calling thread.
			Func<Style> action = (() =>
			   {
				   return isTextElement ? builder.AddCombinedResourceTextElementStyle(parentStyleKey, partStyleKey) : builder.AddCombinedResourceStyle(parentStyleKey, partStyleKey);
			   });
			style = null;
			if (Builder.DoDocumentResources)
			{
				style = UiThreadUtil.Invoke(action);
			}
			else
			{
				style = action();
			}
			return style;
		}

		public void GenerateDocxElement(OpenXmlElement docxElement, DataIterator iter)
		{
			if (ShowContent != null)
			{
				if (!Facility.EvaluateCondition(ShowContent, iter.RtmlIter))
					return;
			}


			DoHighlight = iter.Heritage.IsHighlighted;
			if (IsHighlighted != null)
			{
				DoHighlight = Facility.EvaluateCondition(IsHighlighted, iter.RtmlIter);
			}

			DoEmphasise = iter.Heritage.IsEmphasised;

			// The element is cast with as, so callers must pass a W.Paragraph for the run helpers
			// to append to.
			W.Paragraph paragraph = docxElement as W.Paragraph;

			if (Kind == TextKind.Sum)
			{
				string textIdReferringToTable;
				string textOutput = GetSumResultText(out textIdReferringToTable, iter);
				if (textOutput == null) return;
				// Sum output goes straight to a single run, so its newlines are not turned into
				// breaks and its id is not added to SumTextIDNames.
				GenerateDocxRun(paragraph, textOutput, null);
			}
			else
			{
				if (Kind == TextKind.Binding)
				{
                    string textOutput = GetBindingResultText(iter);
                    if (textOutput == null) return;
                    Content = textOutput;
				}

				if (!String.IsNullOrEmpty(Content))
				{
					List<TextPart> textParts = new List<TextPart>();
					ParseSpecialCharactersAndGenerateText(Content, null, textParts);

					foreach (TextPart textPart in textParts)
					{
						// Each part goes through the long-run helper so embedded newlines become
						// W.Break elements.
						GenerateDocxRunLong(paragraph, textPart.Text, textPart.StyleKey);
					}
				}
			}

		}

		public void GenerateXlsxCell(WorksheetPart worksheetPart, X.Cell xlsxCell, DataIterator iter)
		{
			if (ShowContent != null)
			{
				if (!Facility.EvaluateCondition(ShowContent, iter.RtmlIter))
					return;
			}

			// Spreadsheet cells take unstyled text. Normal content is passed as written without
			// the '@' parsing, and highlight or emphasis is not applied.
			string textOutput = null;
			if (Kind == TextKind.Sum)
			{
				string textIdReferringToTable;
				textOutput = GetSumResultText(out textIdReferringToTable, iter);
			}
			else if (Kind == TextKind.Binding)
			{
				textOutput = GetBindingResultText(iter);
			}
			else
			{
				textOutput = Content;
			}
			if (textOutput == null) return;

			Xlsx.Text.AddContentToCell(worksheetPart, xlsxCell, textOutput);
		}

		/// <summary>
		/// Builds a Run element in the WPF presentation namespace, with the text carried as an
		/// attribute.
		/// </summary>
		private void GenerateRun(XElement nodeXaml, string runText)
		{
			XElement nodeRun = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Run",
				new XAttribute("Text", runText));
			if (DoHighlight)
			{
				HighlightRun(nodeRun);
			}
			nodeXaml.Add(nodeRun);
		}

		/// <summary>
		/// The Style value is written as given; ParseStringWithSubset passes a key already wrapped
		/// by StyleResourceHelper.EmbraceKey.
		/// </summary>
		private XElement GenerateRun(XElement nodeXaml, string runText, string runStyle)
		{
			XElement nodeRun = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Run",
				new XAttribute("Text", runText),
				new XAttribute("Style", runStyle)
				);
			if (DoHighlight)
			{
				HighlightRun(nodeRun);
			}
			nodeXaml.Add(nodeRun);
			return nodeRun;
		}

		private void GenerateRun(string runIdName, XElement nodeXaml, string runText)
		{
			XElement nodeRun = new XElement((XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml/presentation" + "Run",
				new XAttribute("Text", runText),
				new XAttribute("Name", runIdName));
			if (DoHighlight)
			{
				HighlightRun(nodeRun);
			}
			nodeXaml.Add(nodeRun);
		}

		/// <summary>
		/// Configured colour strings are copied verbatim onto XAML attributes; the WPF overload
		/// below parses the same strings into brushes.
		/// </summary>
		private void HighlightRun(XElement nodeRun)
		{
			if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
			{
				nodeRun.Add(new XAttribute("Background", App.DataModel.Configuration.PageConfig.HighlightBackground));
			}
			if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
			{
				nodeRun.Add(new XAttribute("Foreground", App.DataModel.Configuration.PageConfig.HighlightForeground));
			}
		}

		private void GenerateRun(ICollection<Inline> inlines, string runText)
		{
			Run run = new Run(runText);
			if (DoHighlight)
			{
				HighlightRun(run);
			}
			inlines.Add(run);
		}

		private Run GenerateRun(ICollection<Inline> inlines, string runText, string runStyleKey)
		{
			Run run = new Run(runText);
			// A resource reference resolves the key dynamically; the else branch looks the style
			// up once and assigns it directly.
			if (Flags.UseDynamicStyleResource)
			{
				run.SetResourceReference(Run.StyleProperty, runStyleKey); // Time consuming
			}
			else
			{
				run.Style = FlowDocumentHelper.GetResourceStyle(runStyleKey);
			}
			if (DoHighlight)
			{
				HighlightRun(run);
			}
			inlines.Add(run);
			return run;
		}

		private void GenerateRun(string runIdName, ICollection<Inline> inlines, string runText)
		{
			Run run = new Run()
			{
				Text = runText,
				Name = runIdName
			};
			if (DoHighlight)
			{
				HighlightRun(run);
			}
			inlines.Add(run);
		}

		private void HighlightRun(Run run)
		{
			if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
			{
				// ConvertFromString throws when the configured string is not a recognisable
				// colour.
				Color colorBackground = (Color) ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightBackground);
				run.Background = new SolidColorBrush(colorBackground);
			}
			if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
			{
				Color colorForeground = (Color) ColorConverter.ConvertFromString(App.DataModel.Configuration.PageConfig.HighlightForeground);
				run.Foreground = new SolidColorBrush(colorForeground);
			}
		}

		private void ParseSpecialCharactersAndGenerateText(string inputText, XElement nodeXaml, List<TextPart> textParts = null)
		{
			if (inputText[0] == '@')
			{
				inputText = inputText.Remove(0, '@'.ToString().Length);
				if (inputText.IndexOf('#') == -1)
				{
					string outputParsed = Facility.ParseStringWithUnicode(inputText);
					if (textParts == null)
					{
						GenerateRun(nodeXaml, outputParsed);
					}
					else
					{
						textParts.Add(new TextPart() { Text = outputParsed });
					}
				}
				else
				{
					// RemoveEmptyEntries drops empty pieces, so consecutive '#' characters add
					// nothing.
					string[] splitText = inputText.Split(new char[1] { '#' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string textPart in splitText)
					{
						if (textPart[0] == '{')
						{
							// Only the first '}' ends the subset. For '{x_2} b' the index is 4,
							// the subset is 'x_2', and the remaining length 7 - 4 - 1 = 2 gives '
							// b'.
							int indexOfRightCurlyBracket = textPart.IndexOf('}');
							string inputSubText = textPart.Substring(1, indexOfRightCurlyBracket - 1);
							ParseStringWithSubset(inputSubText, nodeXaml, textParts);
							int remainedTextLength = textPart.Length - indexOfRightCurlyBracket - 1;
							if (remainedTextLength > 0)
							{
								string outputRemainedParsed = textPart.Substring(indexOfRightCurlyBracket + 1, remainedTextLength);
                                outputRemainedParsed = Facility.ParseStringWithUnicode(outputRemainedParsed);
								if (textParts == null)
								{
									GenerateRun(nodeXaml, outputRemainedParsed);
								}
								else
								{
									textParts.Add(new TextPart() { Text = outputRemainedParsed });
								}
							}
						}
						else
						{
							string outputWholeParsed = Facility.ParseStringWithUnicode(textPart);
							if (textParts == null)
							{
								GenerateRun(nodeXaml, outputWholeParsed);
							}
							else
							{
								textParts.Add(new TextPart() { Text = outputWholeParsed });
							}
						}
					}
				}
			}
			else
			{
				if (textParts == null)
				{
					GenerateRun(nodeXaml, inputText);
				}
				else
				{
					textParts.Add(new TextPart() { Text = inputText });
				}
			}
		}

		/// <summary>
		/// Same parsing as the XAML overload, but it emits WPF Runs; parentStyle is passed on so
		/// subset parts can size themselves from it.
		/// </summary>
		private void ParseSpecialCharactersAndGenerateText(string inputText, ICollection<Inline> parentInlines, string parentStyle, List<TextPart> textParts = null)
		{
			if (inputText[0] == '@')
			{
				inputText = inputText.Remove(0, '@'.ToString().Length);
				if (inputText.IndexOf('#') == -1)
				{
					string outputParsed = Facility.ParseStringWithUnicode(inputText);
					if (textParts == null)
					{
						GenerateRun(parentInlines, outputParsed);
					}
					else
					{
						textParts.Add(new TextPart() { Text = outputParsed });
					}
				}
				else
				{
					string[] splitText = inputText.Split(new char[1] { '#' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string textPart in splitText)
					{
						if (textPart[0] == '{')
						{
							int indexOfRightCurlyBracket = textPart.IndexOf('}');
							string inputSubText = textPart.Substring(1, indexOfRightCurlyBracket - 1);
							ParseStringWithSubset(inputSubText, parentInlines, parentStyle, textParts);
							int remainedTextLength = textPart.Length - indexOfRightCurlyBracket - 1;
							if (remainedTextLength > 0)
							{
								string outputRemainedParsed = textPart.Substring(indexOfRightCurlyBracket + 1, remainedTextLength);
                                outputRemainedParsed = Facility.ParseStringWithUnicode(outputRemainedParsed);
								if (textParts == null)
								{
									GenerateRun(parentInlines, outputRemainedParsed);
								}
								else
								{
									textParts.Add(new TextPart() { Text = outputRemainedParsed });
								}
							}
						}
						else
						{
							string outputWholeParsed = Facility.ParseStringWithUnicode(textPart);
							if (textParts == null)
							{
								GenerateRun(parentInlines, outputWholeParsed);
							}
							else
							{
								textParts.Add(new TextPart() { Text = outputWholeParsed });
							}
						}
					}
				}
			}
			else
			{
				if (textParts == null)
				{
					GenerateRun(parentInlines, inputText);
				}
				else
				{
					textParts.Add(new TextPart() { Text = inputText });
				}
			}
		}

		/// <summary>
		/// The SplitAndKeep result is read as leading text followed by delimiter/text pairs. Entry
		/// 0 is plain; each odd entry starts with '_' or '^' and the entry after it is styled
		/// SUBSCRIPT or SUPERSCRIPT. For entries x, _, 2 this emits x plainly and 2 as subscript.
		/// </summary>
		private void ParseStringWithSubset(string inputText, XElement nodeXaml, List<TextPart> textParts)
		{
			// Then parse for subscript or superscript
			char[] delimiters = new[] { '_', '^' };
			List<string> splitTextStrings = inputText.SplitAndKeep(delimiters);

            string fontSizeResourceKey = null;
            // Walks from nodeXaml up through its ancestors and keeps the first Style attribute
            // found. The search runs before any sub/superscript run is added, and the value is
            // expected in '{StaticResource Key}' form for the size lookup below.
            for (XElement tempParent = nodeXaml; tempParent != null && fontSizeResourceKey == null; tempParent = tempParent.Parent)
            {
                if (tempParent.Attribute("Style") != null)
                {
                    fontSizeResourceKey = tempParent.Attribute("Style").Value;
                }
            }

			var outputParsed = Facility.ParseStringWithUnicode(splitTextStrings[0]);
			if (textParts == null)
			{
				GenerateRun(nodeXaml, outputParsed);
			}
			else
			{
				textParts.Add(new TextPart { Text = outputParsed });
			}

			for (int c = 1; c < splitTextStrings.Count; c += 2)
			{
				// A pair whose following text is empty is skipped, so a delimiter with nothing
				// after it emits nothing.
				if (!String.IsNullOrEmpty(splitTextStrings[c + 1]))
				{
					var styleKey = splitTextStrings[c][0] == '_' ? "SUBSCRIPT" : (splitTextStrings[c][0] == '^' ? "SUPERSCRIPT" : "");
					var outputSubParsed = Facility.ParseStringWithUnicode(splitTextStrings[c + 1]);
					XElement nodeRun = null;
					if (textParts == null)
					{
						nodeRun = GenerateRun(nodeXaml, outputSubParsed, StyleResourceHelper.EmbraceKey(styleKey));
					}
					else
					{
						textParts.Add(new TextPart() { Text = outputSubParsed, StyleKey = styleKey });
					}
					// Resize sub/super

                    if (nodeRun != null && fontSizeResourceKey != null)
					{
                        // Strips the '{StaticResource ' prefix and the closing brace, so
                        // '{StaticResource Body}' gives 'Body'.
                        var resourceKey = fontSizeResourceKey.Substring("{StaticResource ".Length, fontSizeResourceKey.Length - "{StaticResource ".Length - "}".Length);
                        var fontSize = StyleResourceHelper.GetFontSizeOfPageMasterStyle(resourceKey);
						if (fontSize != null)
						{
							// Sub and superscript runs get 70 percent of the inherited size, so 10
							// becomes 7. In collection mode no run exists, so no size is set.
							var subSize = 0.7 * (double)fontSize;
							nodeRun.SetAttributeValue("FontSize", subSize);
						}
						else
						{
							App.DebugInfo(String.Format("Warning: Cannot find font size of style \"{0}\"", resourceKey));
						}
					}
				}
			}
		}

		private void ParseStringWithSubset(string inputText, ICollection<Inline> parentInlines, string parentResourceStyle, List<TextPart> textParts)
		{
			// Then parse for subscript or superscript
			char[] delimiters = new[] { '_', '^' };
			List<string> splitTextStrings = inputText.SplitAndKeep(delimiters);

			var outputParsed = Facility.ParseStringWithUnicode(splitTextStrings[0]);
			if (textParts == null)
			{
				GenerateRun(parentInlines, outputParsed);
			}
			else
			{
				textParts.Add(new TextPart { Text = outputParsed });
			}

			for (int c = 1; c < splitTextStrings.Count; c += 2)
			{
				if (!String.IsNullOrEmpty(splitTextStrings[c + 1]))
				{
					var styleKey = splitTextStrings[c][0] == '_' ? "SUBSCRIPT" : (splitTextStrings[c][0] == '^' ? "SUPERSCRIPT" : "");
					var outputSubParsed = Facility.ParseStringWithUnicode(splitTextStrings[c + 1]);
					Run run = null;
					if (textParts == null)
					{
						run = GenerateRun(parentInlines, outputSubParsed, styleKey);
					}
					else
					{
						textParts.Add(new TextPart() { Text = outputSubParsed, StyleKey = styleKey });
					}

					// Resize sub/super
					if (run != null && parentResourceStyle != null)
					{
                        // Same prefix and brace stripping as the XAML overload, applied to the
                        // parent style passed down from the caller.
                        var resourceKey = parentResourceStyle.Substring("{StaticResource ".Length, parentResourceStyle.Length - "{StaticResource ".Length - "}".Length);
                        var fontSize = StyleResourceHelper.GetFontSizeOfPageMasterStyle(resourceKey);
						if (fontSize != null)
						{
							var subSize = 0.7 * (double)fontSize;
							run.FontSize = subSize;
						}
						else
						{
							App.DebugInfo(String.Format("Warning: Cannot find font size of style \"{0}\"", resourceKey));
						}
					}
				}
			}
		}

		/// <summary>
		/// The three public variants differ only in flags. GetTextString flattens markup;
		/// GetFieldTextString also replaces bindings with a field placeholder; GetSpecialTextString
		/// returns literal Content with its markup intact.
		/// </summary>
		public string GetTextString(XPathNodeIterator iter)
		{
			return GetTextString(iter, true, false);
		}

		public string GetFieldTextString(XPathNodeIterator iter)
		{
			return GetTextString(iter, true, true);
		}

		public string GetSpecialTextString(XPathNodeIterator iter)
		{
			return GetTextString(iter, false, false);
		}

		/// <summary>
		/// Needs no data iterator. Bindings give an empty string and literal text is flattened; the
		/// Sum kind produces text only if Content was set.
		/// </summary>
		public string TryGetTextString()
		{
			string outputText = "";
			if (Kind == TextKind.Binding)
			{
				return "";
			}
			else
			{
				if (!String.IsNullOrEmpty(Content))
				{
					outputText = PlainifySpecialText(Content);
				}
			}
			return outputText;
		}

		private string GetTextString(XPathNodeIterator iter, bool makePlain, bool keepFields)
		{
			if (ShowContent != null)
			{
				if (!Facility.EvaluateCondition(ShowContent, iter))
					return "";
			}

			string outputText = "";
			if (Kind == TextKind.Binding)
			{
				if (keepFields)
				{
					// With keepFields, the binding is not evaluated; its attribute name is
					// extracted and wrapped by Placeholders.Fieldify instead.
					outputText = Placeholders.Fieldify(Facility.ExtractAttributeInBinding(ContentXPathExpression));
				}
				else
				{
					XPathNodeIterator iteratorText = Facility.EasyParseXPath(ContentXPathExpression, iter, false);
					if (iteratorText == null) return "";

					// Reads the iterator's Current node. A node that is not an attribute yields an
					// empty string.
					XmlAttribute resultText = ((IHasXmlNode)(iteratorText.Current)).GetNode() as XmlAttribute;
					if (resultText == null) return "";

					outputText = resultText.Value;
				}
			}
			else
			{
				if (!String.IsNullOrEmpty(Content))
				{
					if (makePlain)
					{
						outputText = PlainifySpecialText(Content);
					}
					else
					{
						outputText = Content;
					}
				}
			}
			return outputText;
		}

		/// <summary>
		/// Flattens markup to plain text, appending sub and superscript parts without any styling.
		/// Input that does not start with '@' returns this.Content itself.
		/// </summary>
		private string PlainifySpecialText(string inputText)
		{
			string outputText = null;
			if (inputText[0] != '@')
			{
				outputText = this.Content;
			}
			else
			{
				inputText = inputText.Remove(0, '@'.ToString().Length);
				if (inputText.IndexOf('#') == -1)
				{
					outputText = Facility.ParseStringWithUnicode(inputText);
				}
				else
				{
					string[] splitText = inputText.Split(new char[1] { '#' }, StringSplitOptions.RemoveEmptyEntries);
					outputText = "";
					foreach (string textPart in splitText)
					{
						if (textPart[0] == '{')
						{
							int indexOfRightCurlyBracket = textPart.IndexOf('}');
							string inputSubText = textPart.Substring(1, indexOfRightCurlyBracket - 1);
							outputText += PlainifySpecialSubsetText(inputSubText);
							int remainedTextLength = textPart.Length - indexOfRightCurlyBracket - 1;
							if (remainedTextLength > 0)
							{
								string outputRemainedParsed = textPart.Substring(indexOfRightCurlyBracket + 1, remainedTextLength);
								outputText += Facility.ParseStringWithUnicode(outputRemainedParsed);
							}
						}
						else
						{
							outputText += Facility.ParseStringWithUnicode(textPart);
						}
					}
				}
			}
			return outputText;
		}

		/// <summary>
		/// Keeps the leading text and each non-empty text after a delimiter, dropping the '_' and
		/// '^' marks, so entries x, _, 2 become 'x2'.
		/// </summary>
		private string PlainifySpecialSubsetText(string inputText)
		{
			string outputText = null;
			// Then parse for subscript or superscript
			char[] delimiters = new[] { '_', '^' };
			List<string> splitTextStrings = inputText.SplitAndKeep(delimiters);
			outputText = Facility.ParseStringWithUnicode(splitTextStrings[0]);
			for (int c = 1; c < splitTextStrings.Count; c += 2)
			{
				if (!String.IsNullOrEmpty(splitTextStrings[c + 1]))
				{
					string outputSubParsed = Facility.ParseStringWithUnicode(splitTextStrings[c + 1]);
					outputText += outputSubParsed;
				}
			}
			return outputText;
		}

		/// <summary>
		/// Highlight and emphasis are carried on the item as flags, together with the builder's
		/// StyleCloner, rather than applied here.
		/// </summary>
		private void GenerateFxRun(Builder builder, ICollection<Item> items, string text, Style style)
		{
			RunItem run = new RunItem()
			{
				Text = text,
				IsHighlighted = this.DoHighlight,
				IsEmphasised = this.DoEmphasise,
				Style = style,
				StyleCloner = builder.StyleCloner
			};
			items.Add(run);
		}

		private void AppendStyleToRunProperties(W.RunProperties wRunProperties, string styleKey)
		{
			if (styleKey == "SUPERSCRIPT")
			{
				wRunProperties.Append(new W.VerticalTextAlignment { Val = W.VerticalPositionValues.Superscript });
			}
			else if (styleKey == "SUBSCRIPT")
			{
				wRunProperties.Append(new W.VerticalTextAlignment { Val = W.VerticalPositionValues.Subscript });
			}
		}

		private void AppendHighlightColorsToRunProperties(W.RunProperties wRunProperties)
		{
			if (App.DataModel.Configuration.PageConfig.UseHighlightBackground)
			{
				// In Word output, highlight colours come from the theme slots in Docx.Theme, not
				// from the configured colour strings.
				wRunProperties.Shading = new W.Shading()
				{
					Val = W.ShadingPatternValues.Clear,
					Color = "auto",
					ThemeFill = Docx.Theme.HighlightBackground
				};
			}
			if (App.DataModel.Configuration.PageConfig.UseHighlightForeground)
			{
				wRunProperties.Color = new W.Color() { ThemeColor = Docx.Theme.HighlightForeground };
			}
		}

		private void AppendEmphasisToRunProperties(W.RunProperties wRunProperties)
		{
			wRunProperties.Bold = new W.Bold();
		}

		/// <summary>
		/// Example: 'a\r\nb' normalises to 'a\nb'. The capturing group keeps the separator, giving
		/// 'a', '\n', 'b', which are emitted as run, break, run. Empty pieces between adjacent
		/// newlines are skipped.
		/// </summary>
		private void GenerateDocxRunLong(W.Paragraph wdParagraph, string text, string styleKey)
		{
			if (text.Length > 0)
			{
				if (text.Contains("\n"))
				{
					string normalized = text.Replace("\r\n", "\n")
							.Replace("\r", "\n");
					string[] parts = Regex.Split(normalized, @"(\n)");
					foreach (string part in parts)
					{
						if (part == "\n")
						{
							wdParagraph.Append(new W.Break());
							continue;
						}
						if (part.Length <= 0) continue;
						GenerateDocxRun(wdParagraph, part, styleKey);
					}
					return;
				}
			}
			GenerateDocxRun(wdParagraph, text, styleKey);
		}

		private void GenerateDocxRun(W.Paragraph wdParagraph, string text, string styleKey)
		{
			// Preserve keeps leading and trailing spaces in the text, such as the ' b' left after
			// a subset.
			W.Text wText = new W.Text() { Text = text, Space = SpaceProcessingModeValues.Preserve };
			W.RunProperties wRunProperties = new W.RunProperties();

			if (styleKey != null)
			{
				AppendStyleToRunProperties(wRunProperties, styleKey);
			}
			if (DoHighlight)
			{
				AppendHighlightColorsToRunProperties(wRunProperties);
			}
			if (DoEmphasise)
			{
				AppendEmphasisToRunProperties(wRunProperties);
			}
			W.Run wRun = new W.Run();
			// Run properties are appended before the text, the order WordprocessingML requires
			// inside a run.
			wRun.Append(wRunProperties);
			wRun.Append(wText);
			wdParagraph.Append(wRun);
		}

		public XElement SerializeToXElement()
		{
			XElement element = new XElement("Text");
			// Only Content is written: the XPath expression for bindings and sums, the literal
			// otherwise. ShowContent and IsHighlighted are not serialized.
			element.Add(new XAttribute("Content", Kind == TextKind.Normal ? this.Content : this.ContentXPathExpression));
			return element;
		}

		private XmlAttribute GetSumAttributeNode(DataIterator iter)
		{
			XPathNodeIterator iteratorSummation = Facility.EasyParseXPath(ContentXPathExpression, iter.RtmlIter, false);
			if (iteratorSummation == null) return null;

			XmlAttribute attributeSummation = ((IHasXmlNode)(iteratorSummation.Current)).GetNode() as XmlAttribute;
			return attributeSummation;
		}
		/// <summary>
		/// Finds the summed attribute and maps its owner element to a table id. It then searches
		/// the layout for that id and sums the column. SearchContentInLayout must run first because
		/// DataIteratorAtSearchedId is read right after it.
		/// </summary>
		private string GetSumResultText(out string textIdReferringToTable, DataIterator iter)
		{
			textIdReferringToTable = null;
			XmlAttribute attributeSummation = GetSumAttributeNode(iter);
			if (attributeSummation == null) return null;

			string idTable = Facility.GetIdThroughResultDataFile(attributeSummation.OwnerElement);
			if (idTable == null)
			{
				// Braces are doubled so the expression passes through String.Format as literal
				// text.
				App.DebugInfo(String.Format("Info: Layout element \"{0}\": Cannot find table to \"{1}\"", GetType().Name, ContentXPathExpression.Replace("{", "{{").Replace("}", "}}")));
				return null;
			}
			textIdReferringToTable = TableHelpers.NewSumTextId(idTable, AttributeName);
			App.DataModel.Configuration.SearchContentInLayout(idTable);
			Section current = (Section) App.GeneratorModule.DataIteratorAtSearchedId.Container;
			if (current == null || current.MainBodyContent == null) return null;
			string textOutput = null;
			Table currentTable = current.MainBodyContent as Table;

			if (currentTable != null)
			{
				if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(idTable))
				{
					currentTable.UserFilters = App.DataModel.Document.UserOperatedTableInfos[idTable].Conditions.Filters;
				}
				// The XPath is cut before its last '@', so '../row/@Amount' selects the rows and
				// AttributeName names the column. User filters stored for this table id are set on
				// the table before summing.
				textOutput = TableHelpers.GetSumResultTableColumn(
					Facility.EasyParseXPath(ContentXPathExpression.Substring(0, ContentXPathExpression.LastIndexOf("@")), iter.RtmlIter, false),
					currentTable,
					AttributeName
					).ToString();
			}

			return textOutput;
		}

		private XmlAttribute GetBindingTextAttributeNode(DataIterator iter)
		{
			XPathNodeIterator iteratorText = Facility.EasyParseXPath(ContentXPathExpression, iter.RtmlIter, false);
			if (iteratorText == null) return null;

			XmlAttribute attributeText = ((IHasXmlNode)(iteratorText.Current)).GetNode() as XmlAttribute;
			return attributeText;
		}

		private string GetBindingResultText(DataIterator iter)
		{
			string textOutput = null;
			XmlAttribute attributeText = GetBindingTextAttributeNode(iter);
			// A missing attribute gives an empty string rather than null, so callers continue and
			// simply emit nothing.
			if (attributeText == null)
			{
				App.DebugInfo(String.Format("Warning: Empty text node \"{0}\".", ContentXPathExpression.Replace("{", "{{").Replace("}", "}}")));
				textOutput = "";
			}
			else
			{
				textOutput = attributeText.Value;
			}
			return textOutput;
		}


		#region Class TextPart

		/// <summary>
		/// One parsed piece of text; StyleKey is null for plain parts and SUBSCRIPT or SUPERSCRIPT
		/// for subset parts.
		/// </summary>
		private class TextPart
		{
			public string Text { get; set; }
			public string StyleKey { get; set; }
		}

		#endregion
	}
}
