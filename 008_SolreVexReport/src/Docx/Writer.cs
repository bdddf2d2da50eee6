/*
 * Writes the report as a DOCX package. CreateDoc creates the file and then builds the styles part
 * (document defaults, named paragraph styles from the XAML resources, three table styles), a
 * theme, optional header and footer parts and finally the body, reporting progress as fixed
 * percentages. ParentPart is shared state: it names the part that receives images, set to each
 * header or footer part while that part is generated and to the main part before the body.
 * InsertVectorImagePart and InsertPixelImagePart therefore attach images to whichever part is
 * being written. Header and footer ids flow into the section properties placed at the end of the
 * body.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using SolreVex.Report.Output;
using SolreVex.Report.Utils;

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using DocumentFormat.OpenXml;

namespace SolreVex.Report.Docx
{
	/// <summary>
	/// Class that handles DOCX serialization
	/// </summary>
	public class Writer
	{
		/// <summary>
		/// Creates instance of the Writer class
		/// </summary>
		/// <param name="reportProgress"></param>
		public Writer(Action<int> reportProgress)
		{
			// The callback receives percentages between 10 and 100 at the points fixed by
			// CreateDoc and the header and footer builders.
			ReportProgressStatus = reportProgress;
		}

		private Action<int> ReportProgressStatus { get; set; }

		/// <summary>
		/// For compatibilty to start a generation of vector-based gdi image
		/// </summary>
		public OpenXmlPart ParentPart { get; set; }

		/// <summary>
		/// Creates a DOCX file at a given location
		/// </summary>
		/// <param name="docPath"></param>
		public void CreateDoc(String docPath)
		{
			WordprocessingDocument wDoc = null;
			try
			{
				// The package created at docPath is disposed in finally, so it is closed whether
				// generation succeeds or throws.
				wDoc = WordprocessingDocument.Create(docPath, WordprocessingDocumentType.Document);
				ReportProgressStatus(10);
				MainDocumentPart mainPart = wDoc.AddMainDocumentPart();

				ReportProgressStatus(15);

				var stylePart = mainPart.AddNewPart<StyleDefinitionsPart>(Constants.DocxStyleId);
				ReportProgressStatus(28);
				// Builds the styles first, which also fills TableStyles before any header, footer
				// or body content is written.
				GenerateStyleDefinitionsPartContent(stylePart);

				GenerateThemePart(mainPart);

				ReportProgressStatus(38);
				// An empty id comes back when no header is configured, and
				// GenerateSectionPropertiesForHeaderFooter then writes no header reference.
				string headerId = GenerateHeaderPart(mainPart);

				ReportProgressStatus(57);
				string footerId = GenerateFooterPart(mainPart);

				ReportProgressStatus(76);

				// Header and footer generation left ParentPart pointing at their own part;
				// resetting it to the main part makes images created for the body land there.
				ParentPart = mainPart;

				ReportProgressStatus(88);
				GenerateMainDocumentPartContent(mainPart, headerId, footerId);

				ReportProgressStatus(100);
			}
			catch (IOException ioexception)
			{
				App.DebugInfo(string.Format("Error: Export DOCX error at {0},\n message {1}", ioexception.Source, ioexception.Message));
				// Only IOException is turned into an EncodedException, with code 6001 and the path
				// as its argument; other exceptions propagate unchanged after the finally block.
				int errorCode = 6001;
				string message = EncodedException.DecodeMessage(errorCode, new string[] { docPath });
				throw new EncodedException(errorCode, message);
			}
			finally
			{
				if (null != wDoc)
				{
					wDoc.Dispose();
				}
			}
		}

		private void GenerateThemePart(MainDocumentPart mainDocumentPart)
		{
			mainDocumentPart.DeletePart(mainDocumentPart.ThemePart);
			// The theme is rebuilt from Theme.GetDefaultXml.
			ThemePart themePart1 = mainDocumentPart.AddNewPart<ThemePart>();

			MemoryStream ms = new MemoryStream();
			byte[] data = Encoding.UTF8.GetBytes(Theme.GetDefaultXml());
			ms.Write(data, 0, data.Length);
			// The stream is rewound because FeedData reads from the current position, which after
			// Write is the end.
			ms.Seek(0, SeekOrigin.Begin);
			themePart1.FeedData(ms);
			// The theme's second dark and light colours are then overwritten with the highlight
			// colours held by Theme.
			themePart1.Theme.ThemeElements.ColorScheme.Dark2Color = Theme.HighlightBackgroundColor;
			themePart1.Theme.ThemeElements.ColorScheme.Light2Color = Theme.HighlightForegroundColor;
		}

		private void GenerateDocDefaults(Styles stylesCollection)
		{
			// docDefaults supply the run settings every style inherits: theme minor fonts,
			// kerning, font sizes and languages from Constants.
			DocDefaults doc = new DocDefaults();

			RunPropertiesDefault runPropertiesDefault = new RunPropertiesDefault();

			RunPropertiesBaseStyle runPropertiesBaseStyle = new RunPropertiesBaseStyle();
			RunFonts runFonts = new RunFonts()
			{
				AsciiTheme = ThemeFontValues.MinorHighAnsi,
				HighAnsiTheme = ThemeFontValues.MinorHighAnsi,
				EastAsiaTheme = ThemeFontValues.MinorEastAsia,
				ComplexScriptTheme = ThemeFontValues.MinorBidi
			};
			Kern kern = new Kern()
			{
				Val = Constants.DocxDefaultKern
			};
			FontSize fontSize = new FontSize()
			{
				Val = Constants.DocxDefaultFontSize
			};
			FontSizeComplexScript fontSizeComplexScript = new FontSizeComplexScript()
			{
				Val = Constants.DocxDefaultFontSizeComplexScript
			};
			Languages languages = new Languages()
			{
				Val = Constants.DocxDefaultLanguage,
				EastAsia = Constants.DocxDefaultLanguageEastAsia,
				Bidi = Constants.DocxDefaultLanguageBidi
			};

			runPropertiesBaseStyle.Append(runFonts);
			runPropertiesBaseStyle.Append(kern);
			runPropertiesBaseStyle.Append(fontSize);
			runPropertiesBaseStyle.Append(fontSizeComplexScript);
			runPropertiesBaseStyle.Append(languages);

			runPropertiesDefault.Append(runPropertiesBaseStyle);

			ParagraphPropertiesDefault paragraphPropertiesDefault = new ParagraphPropertiesDefault();

			doc.Append(runPropertiesDefault);
			doc.Append(paragraphPropertiesDefault);
			stylesCollection.Append(doc);

			// The default paragraph style; NamedParagraphStyle bases each generated style on this
			// same Constants.DocxParagraphStyleId.
			Style style = new Style()
			{
				Type = StyleValues.Paragraph,
				StyleId = Constants.DocxParagraphStyleId,
				Default = true
			};
			StyleName styleName = new StyleName()
			{
				Val = Constants.DocxParagraphStyleId
			};
			PrimaryStyle primaryStyle = new PrimaryStyle();

			StyleParagraphProperties styleParagraphProperties = new StyleParagraphProperties();
			// Widow control is switched off explicitly, and justification comes from Constants.
			WidowControl widowControl = new WidowControl()
			{
				Val = false
			};
			Justification justification = new Justification()
			{
				Val = Constants.DocxDefaultJustification
			};

			styleParagraphProperties.Append(widowControl);
			styleParagraphProperties.Append(justification);

			style.Append(styleName);
			style.Append(primaryStyle);
			style.Append(styleParagraphProperties);
			stylesCollection.Append(style);
		}

		private void GenerateStyleDefinitionsPartContent(StyleDefinitionsPart styleDefinitionsPart)
		{
			Styles styles1 = new Styles();
			styles1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			styles1.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

			// Defaults are appended first, so docDefaults precedes every w:style element, as the
			// Styles schema requires.
			GenerateDocDefaults(styles1);

			GeneratePageMasterStyleDocx(App.DataModel.Configuration.StyleResources.AllStyles, styles1);

			styleDefinitionsPart.Styles = styles1;
		}

		public TableStyles TableStyles { get; private set; }

		private TableStyles TableContentSmallStyles { get; set; }

		private TableStyles StaticTableOnlyGridStyles { get; set; }

		private List<NamedParagraphStyle> NamedParagraphStyles { get; set; }

		private void GeneratePageMasterStyleDocx(System.Xml.Linq.XNode xnodePageStyle, Styles stylesColl)
		{
			// The XAML text is the element's first child node, and XamlReader parses it into a
			// ResourceDictionary.
			ResourceDictionary wResources = (ResourceDictionary)XamlReader.Parse((xnodePageStyle as System.Xml.Linq.XElement).FirstNode.ToString());

			List<string> stylesKey = new List<string>();
			foreach (string key in Constants.StyleKeysForParagraph)
			{
				stylesKey.Add(key);
			}
			foreach (string key in Constants.StyleKeysForTableRowGroup)
			{
				//For those styles are assigned via 'TargetType="{x:Type TextElement}"', its style key will added prefix 'FrameworkElement.' and suffix '%'
				stylesKey.Add(StyleResourceHelper.AddStyleKeyForTextElement(key));
			}

			NamedParagraphStyles = new List<NamedParagraphStyle>();
			foreach (string wStyleKey in stylesKey)
			{
				// A key with no entry in the dictionary yields null and is skipped, so styles
				// missing from the resources produce no w:style.
				var wStyle = ((System.Windows.Style)wResources[wStyleKey]);
				if (wStyle != null)
				{
					var paraStyle = new NamedParagraphStyle();
					paraStyle.ParseParagraphStyleNode(wStyle, wStyleKey);
					paraStyle.GenerateParagraphStyle(stylesColl);
					// Kept in NamedParagraphStyles after its w:style has been appended to the
					// collection.
					NamedParagraphStyles.Add(paraStyle);
				}
			}

			//Create table style
			this.TableStyles = new TableStyles();
			// Each table style is parsed from the same dictionary under its own id and appended to
			// the same Styles element.
			TableStyles.ParseTableStyle(wResources, Constants.DocxTableStyleId);
			TableStyles.GenerateTableStyle(stylesColl);

			TableContentSmallStyles = new TableStyles();
			TableContentSmallStyles.ParseTableStyle(wResources, Constants.DocxTableContentSmallStyleId);
			TableContentSmallStyles.GenerateTableStyle(stylesColl);

			StaticTableOnlyGridStyles = new TableStyles();
			StaticTableOnlyGridStyles.ParseTableStyle(wResources, Constants.DocxStaticTableOnlyGridStyleId);
			StaticTableOnlyGridStyles.GenerateTableStyle(stylesColl);
		}

		private string GenerateHeaderPart(MainDocumentPart mainDocumentPart)
		{
			string headerId = "";
			// A header part is added only when a header Grid is configured; otherwise headerId
			// stays empty.
			if (App.DataModel.Configuration.PageConfig.Header != null)
			{
				//-------adding header in document-------
				headerId = Constants.DocxHeaderId;
				HeaderPart headerPart = mainDocumentPart.AddNewPart<HeaderPart>(headerId);

				ReportProgressStatus(49);

				//Set header context
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					// The Grid is a WPF object, so it is read and converted inside
					// Dispatcher.Invoke, which runs the lambda on the UI thread and blocks until
					// it returns.
					Grid gridHeader = App.DataModel.Configuration.PageConfig.Header;
					GenerateHeaderFooterPartContent(headerPart, gridHeader);
				});
			}
			return headerId;
		}


		private string GenerateFooterPart(MainDocumentPart mainDocumentPart)
		{
			string footerId = "";
			// Works like GenerateHeaderPart, using the footer Grid and reporting 69.
			if (App.DataModel.Configuration.PageConfig.Footer != null)
			{
				//-------adding footer in document-------
				footerId = Constants.DocxFooterId;
				FooterPart footerPart = mainDocumentPart.AddNewPart<FooterPart>(footerId);

				ReportProgressStatus(69);

				//Set footer context;
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					Grid gridFooter = App.DataModel.Configuration.PageConfig.Footer;
					GenerateHeaderFooterPartContent(footerPart, gridFooter);
				});
			}
			return footerId;
		}

		private void GenerateHeaderFooterPartContent(OpenXmlPart partHeaderFooter, Grid gridHeaderFooter)
		{
			OpenXmlPartRootElement omeRootHeaderFooter = null;
			// The root type follows the part: Header for a HeaderPart, Footer for any other part.
			if (partHeaderFooter is HeaderPart)
			{
				omeRootHeaderFooter = new DocumentFormat.OpenXml.Wordprocessing.Header();
			}
			else
			{
				omeRootHeaderFooter = new DocumentFormat.OpenXml.Wordprocessing.Footer();
			}
			omeRootHeaderFooter.AddNamespaceDeclaration("ve", "http://schemas.openxmlformats.org/markup-compatibility/2006");
			omeRootHeaderFooter.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
			omeRootHeaderFooter.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			omeRootHeaderFooter.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
			omeRootHeaderFooter.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
			omeRootHeaderFooter.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
			omeRootHeaderFooter.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
			omeRootHeaderFooter.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			omeRootHeaderFooter.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");

			HeaderFooterFrame headerFooterFrame = new HeaderFooterFrame();
			// ParseHeaderFooter receives the page count of flowDocReader along with the grid.
			headerFooterFrame.ParseHeaderFooter(gridHeaderFooter, App.ReportControl.flowDocReader.PageCount);

			// Switched to this part before content is generated, so images met in the header or
			// footer become parts of it, with relationship ids local to it.
			ParentPart = partHeaderFooter;

			headerFooterFrame.GenerateHeaderFooterDocx(omeRootHeaderFooter);

			// The root is attached to its part only after it has been fully built.
			if (partHeaderFooter is HeaderPart)
			{
				Header hd = omeRootHeaderFooter as Header;
				(partHeaderFooter as HeaderPart).Header = hd;
			}
			else
			{
				Footer footer = omeRootHeaderFooter as Footer;
				(partHeaderFooter as FooterPart).Footer = footer;
			}
		}

		private SectionProperties GenerateSectionPropertiesForHeaderFooter(string headerId, string footerId)
		{
			SectionProperties spHeaderFooter = new SectionProperties();

			//------add reference to header------
			if (!string.IsNullOrEmpty(headerId))
			{
				// A reference is written only for a non-empty id, so an unconfigured header or
				// footer leaves no reference to a part that does not exist.
				HeaderReference hRef = new HeaderReference()
				{
					Type = HeaderFooterValues.Default,
					Id = headerId
				};
				spHeaderFooter.Append(hRef);
			}

			//------add reference to footer------
			if (!string.IsNullOrEmpty(footerId))
			{
				FooterReference fRef = new FooterReference()
				{
					Type = HeaderFooterValues.Default,
					Id = footerId
				};
				spHeaderFooter.Append(fRef);
			}

			PageConfig reportPageConfig = App.DataModel.Configuration.PageConfig;

			//---set page size & margin---
			PageSize ps = new PageSize()
			{
				Width = (uint)(reportPageConfig.PageSize.Width * Constants.UNIT_DXA_PER_WPFUNIT),
				Height = (uint)(reportPageConfig.PageSize.Height * Constants.UNIT_DXA_PER_WPFUNIT)
			};

			// The page size above and these margins are multiplied by
			// Constants.UNIT_DXA_PER_WPFUNIT and truncated by the casts; Top and Bottom are signed
			// in the schema, the rest unsigned. The header and footer distances reuse the top and
			// bottom margins.
			PageMargin pMargin = new PageMargin()
			{
				Top = (int)(reportPageConfig.Margins.Top * Constants.UNIT_DXA_PER_WPFUNIT),
				Right = (uint)(reportPageConfig.Margins.Right * Constants.UNIT_DXA_PER_WPFUNIT),
				Bottom = (int)(reportPageConfig.Margins.Bottom * Constants.UNIT_DXA_PER_WPFUNIT),
				Left = (uint)(reportPageConfig.Margins.Left * Constants.UNIT_DXA_PER_WPFUNIT),
				Header = (uint)(reportPageConfig.Margins.Top * Constants.UNIT_DXA_PER_WPFUNIT),
				Footer = (uint)(reportPageConfig.Margins.Bottom * Constants.UNIT_DXA_PER_WPFUNIT)
			};

			spHeaderFooter.Append(ps);
			spHeaderFooter.Append(pMargin);
			return spHeaderFooter;
		}

		private void GenerateMainDocumentPartContent(MainDocumentPart mainDocumentPart, string headerId, string footerId)
		{
			DocumentFormat.OpenXml.Wordprocessing.Document document1 = new DocumentFormat.OpenXml.Wordprocessing.Document();
			// The Document is attached to the part first, and the finished body is assigned at the
			// end.
			mainDocumentPart.Document = document1;
			document1.AddNamespaceDeclaration("ve", "http://schemas.openxmlformats.org/markup-compatibility/2006");
			document1.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
			document1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			document1.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
			document1.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
			document1.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
			document1.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
			document1.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			document1.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");

			DocumentFormat.OpenXml.Wordprocessing.Body body = new DocumentFormat.OpenXml.Wordprocessing.Body();

			// Content is produced while ParentPart points at the main part, which CreateDoc sets
			// before calling this method.
			GenerateBodyContent(body);

			// Section properties are appended after the body content, so they come last in the
			// body.
			body.Append(GenerateSectionPropertiesForHeaderFooter(headerId, footerId));

			mainDocumentPart.Document.Body = body;
		}

		private void GenerateBodyContent(DocumentFormat.OpenXml.Wordprocessing.Body wBody)
		{
			// One root data iterator is created from the configured root and shared by every
			// layout container, each appending its elements to the body in configuration order.
			var rootIterator = Utils.Facility.CreateRootDataIterator(App.DataModel.Configuration.DataFileRootIterator);
			foreach (var container in App.DataModel.Configuration.LayoutContainers)
				container.GenerateDocxElement(wBody, rootIterator);
		}

		/// <summary>
		/// Inserts a new vector-based image into the document as a new part IPictureIPart
		/// </summary>
		/// <param name="imageRelationshipId"></param>
		/// <param name="metaImage"></param>
		/// <param name="imageType"></param>
		/// <param name="imageWidth"></param>
		/// <param name="imageHeight"></param>
		public void InsertVectorImagePart(string imageRelationshipId, System.Drawing.Imaging.Metafile metaImage, ImagePartType imageType, int imageWidth, int imageHeight)
		{
			// The image becomes a child of whichever part ParentPart names at call time, so its
			// relationship id is only valid in that part's content.
			ImageHelper.InsertVectorImagePart(ParentPart, imageRelationshipId, metaImage, imageType, imageWidth, imageHeight);
		}

		/// <summary>
		/// Inserts a new pixel-based image into the document as a new part IImagePart
		/// </summary>
		/// <param name="imageRelationshipId"></param>
		/// <param name="img"></param>
		/// <param name="imageType"></param>
		public void InsertPixelImagePart(string imageRelationshipId, System.Windows.Media.Imaging.BitmapImage img, ImagePartType imageType)
		{
			// Depends on ParentPart in the same way as InsertVectorImagePart.
			ImageHelper.InsertPixelImagePart(ParentPart, imageRelationshipId, img, imageType);
		}
	}
}
