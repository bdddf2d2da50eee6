/*
 * Builds small XLSX and DOCX packages in memory with the report library's helpers and runs each
 * one through the OpenXML validator, next to plain checks of the helpers' conversions. The sheet
 * test puts a shared-string cell, a merged header row and a picture on one worksheet. It then
 * checks the references handed out in creation order (A1, A2:C2, A3), so each reference depends on
 * how many rows exist when that cell is made. The document tests add a theme part, picture runs,
 * and a header produced by an internal frame type reached through reflection. Each
 * package-building test validates inside its using block, while the package is still open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Validation;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;
using XlsxHelper = SolreVex.Report.Xlsx.Helper;
using XlsxImage = SolreVex.Report.Xlsx.Image;

namespace Report.Tests
{
    /// <summary>
    /// The OpenXML side of the XLSX table export and the DOCX export (the parts of RTreport that
    /// run without WPF): cell references, merged ranges, sheet names, shared strings and picture
    /// anchors of a sheet, the theme part and picture runs of a document. Each document is built
    /// the way the layout elements build it and must pass the OpenXML validator.
    /// </summary>
    public class ExportTests
    {
        // Image bytes are stored as they are; the validator checks the parts, not the picture.
        private static readonly byte[] onePixelPng = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        private static void AssertValid(OpenXmlPackage package)
        {
            // Each error becomes its XPath plus description, so a failing assertion prints every
            // error in one message. When Path is null, the line simply starts with the colon.
            var errors = new OpenXmlValidator().Validate(package).Select(e => e.Path?.XPath + ": " + e.Description).ToList();
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void TableSheetWithMergedHeaderParagraphAndPictureIsValid()
        {
            // The stream outlives the package: the inner using closes the package first, and
            // validation runs before that while the package is still open.
            using var stream = new MemoryStream();
            using (var spreadsheet = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                // As Exporter and Section.GenerateXlsxContent set the workbook and sheet up.
                WorkbookPart workbookPart = spreadsheet.AddWorkbookPart();
                // The workbook starts with an empty Sheets list. The Sheet entry added below
                // reaches the worksheet only through "rSheetId1", which has to match the id given
                // to AddNewPart on the next line.
                workbookPart.Workbook = new Workbook(new Sheets());
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>("rSheetId1");
                worksheetPart.Worksheet = new Worksheet(new SheetData());
                workbookPart.Workbook.Sheets.Append(new Sheet { Name = XlsxHelper.CreateDefaultSheetName(), SheetId = 1U, Id = "rSheetId1" });
                SheetData sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
                // Exporter's style sheet has the two cell formats (1 wraps) that the cells use.
                workbookPart.AddNewPart<WorkbookStylesPart>("rIdStyle1").Stylesheet = new Stylesheet(
                    new Fonts(new Font()) { Count = 1U },
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2U },
                    new Borders(new Border()) { Count = 1U },
                    new CellFormats(new CellFormat(), new CellFormat(new Alignment { WrapText = true })) { Count = 2U });

                // A paragraph gets a new cell in a new row; its text goes into the shared strings
                // as Xlsx.Text.AddContentToCell (which needs WPF) writes it, after it has asked the
                // new cell whether it already holds a shared string.
                Cell paragraphCell = XlsxHelper.CreateCell(worksheetPart);
                // A freshly created cell must come back without the SharedString type; this is the
                // check the text writer makes before it appends a new item.
                Assert.True(paragraphCell.DataType != CellValues.SharedString);
                SharedStringTable sharedStrings = XlsxHelper.FindOrCreateSharedStringTable(worksheetPart);
                sharedStrings.Append(new SharedStringItem(new DocumentFormat.OpenXml.Spreadsheet.Text("Results")));
                // The appended item is the table's first, so its index is 0. A cell typed
                // SharedString holds that index, not the text.
                paragraphCell.DataType = CellValues.SharedString;
                paragraphCell.CellValue = new CellValue("0");
                // A second lookup must find the table created above instead of adding another one,
                // or the index stored in the cell would point into a different table.
                Assert.Same(sharedStrings, XlsxHelper.FindOrCreateSharedStringTable(worksheetPart));

                // A table header row (as TableRow.GenerateXlsxTableRow2): row 2, a cell spanning
                // the three columns.
                var row = new Row();
                // The row is appended before the rows are counted, so rowIndex is this row's
                // 1-based number. With the paragraph's row already present, Count() gives 2.
                sheetData.Append(row);
                int rowIndex = sheetData.Elements<Row>().Count();
                for (int column = 0; column < 3; column++)
                {
                    // CalculateColumnIndex maps a 0-based column to its letters, so columns 0 to 2
                    // give A2, B2 and C2.
                    row.Append(new Cell { CellReference = XlsxHelper.CalculateColumnIndex(column) + rowIndex, DataType = CellValues.String, CellValue = new CellValue("h" + column) });
                }
                // The range joins the first and last cell of the row, giving "A2:C2".
                string range = XlsxHelper.CalculateColumnIndex(0) + rowIndex + ":" + XlsxHelper.CalculateColumnIndex(2) + rowIndex;
                XlsxHelper.AppendMergedCellsToWorksheet(worksheetPart.Worksheet, new List<string> { range });

                // A picture in a new cell (as LayoutElements.Image.GenerateXlsxCell).
                Cell imageCell = XlsxHelper.CreateCell(worksheetPart);
                // The drawing part belongs to the worksheet and the image part to the drawing
                // part. So the Drawing element uses the worksheet's id for the drawing part, and
                // the picture uses the drawing part's id for the image.
                var drawingsPart = worksheetPart.AddNewPart<DrawingsPart>();
                // The upper-case ".PNG" is accepted. GetImagePartType returns null for an unknown
                // extension, as the size test shows for ".xyz", and .Value would then throw.
                ImagePart imagePart = drawingsPart.AddImagePart(XlsxImage.GetImagePartType(".PNG").Value);
                imagePart.FeedData(new MemoryStream(onePixelPng));
                worksheetPart.Worksheet.Append(new Drawing { Id = worksheetPart.GetIdOfPart(drawingsPart) });
                var worksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing();
                // Both sizes are given in dots at 96 dpi. 96 dots at 96 dpi is one inch, which is
                // 72 points, the row height asserted below.
                XlsxImage.SetRowHeight(imageCell, 96, 96);
                XlsxImage.SetColumnWidth(imageCell, 96, 96);
                // Item1 is the 1-based row and Item2 the 0-based column; for A3 that is 3 and 0.
                var indices = XlsxHelper.CellReferenceToRowColumnIndices(imageCell.CellReference);
                // The extent is 96 by 48 dots at 96 dpi, which is 914400 by 457200 EMU.
                worksheetDrawing.Append(XlsxImage.CreateImage(imagePart, drawingsPart.GetIdOfPart(imagePart), 1025U, indices.Item1, indices.Item2,
                                                              XlsxHelper.ConvertDotsToEmu(96, 96), XlsxHelper.ConvertDotsToEmu(48, 96)));
                // The drawing tree was built detached from the part, so it only reaches the part
                // when it is saved here.
                worksheetDrawing.Save(drawingsPart);

                Assert.Equal("A1", paragraphCell.CellReference.Value);
                Assert.Equal("A2:C2", range);
                Assert.Equal("A3", imageCell.CellReference.Value);
                // The row is reached through the cell's parent, so CreateCell must have placed the
                // image cell inside a Row of the sheet data.
                Assert.Equal(72.0, ((Row)imageCell.Parent).Height.Value);
                AssertValid(spreadsheet);
            }
        }

        [Fact]
        public void ColumnLettersAndCellReferencesAreInverse()
        {
            // Columns are 0-based, in bijective base 26: 25 is Z and 26 starts two letters at AA.
            // 701 is 26 + 26*26 - 1, the last two-letter column ZZ, and 702 is AAA.
            Assert.Equal(new[] { "A", "Z", "AA", "AZ", "ZZ", "AAA" },
                         new[] { 0, 25, 26, 51, 701, 702 }.Select(XlsxHelper.CalculateColumnIndex));
            // The row comes back unsigned, hence 12U. The column has to be cast to int before it
            // goes back into CalculateColumnIndex; AB is column 27.
            var indices = XlsxHelper.CellReferenceToRowColumnIndices("AB12");
            Assert.Equal(12U, indices.Item1);
            Assert.Equal("AB", XlsxHelper.CalculateColumnIndex((int)indices.Item2));
        }

        [Fact]
        public void SheetNamesFollowExcelsRules()
        {
            // Each of / : * [ ] ? becomes an underscore and letters pass through, so the result
            // keeps the input's length of eleven.
            Assert.Equal("a_b_c__d__e", XlsxHelper.ReplaceIllegalCharsInSheetName("a/b:c*[d]?e"));
            string longName = new string('x', 40);
            // 31 characters is Excel's limit for sheet names; the 40 x's are cut down to it.
            Assert.Equal(31, XlsxHelper.ShortenSheetNameToPermissibleLength(longName).Length);
            // The same input gives two different names, so the result depends on more than the
            // argument. With a full-length input, whatever tells the names apart still has to fit
            // within 31 characters.
            string first = XlsxHelper.CreateUniqueSheetName(longName.Substring(0, 31));
            string second = XlsxHelper.CreateUniqueSheetName(longName.Substring(0, 31));
            Assert.NotEqual(first, second);
            Assert.True(first.Length <= 31 && second.Length <= 31);
        }

        [Fact]
        public void PictureSizesAndTypes()
        {
            // There are 914400 EMU per inch: 96 dots at 96 dpi is one inch, and 150 dots at 300
            // dpi is half an inch, 457200.
            Assert.Equal(914400L, XlsxHelper.ConvertDotsToEmu(96, 96));
            Assert.Equal(457200L, XlsxHelper.ConvertDotsToEmu(150, 300));
            Assert.Equal(ImagePartType.Jpeg, XlsxImage.GetImagePartType(".JPG"));
            // EMF does not count as a bitmap and PNG does. An unknown extension yields null
            // instead of throwing.
            Assert.False(XlsxImage.IsBitmapImagePartType(XlsxImage.GetImagePartType(".emf").Value));
            Assert.True(XlsxImage.IsBitmapImagePartType(ImagePartType.Png));
            Assert.Null(XlsxImage.GetImagePartType(".xyz"));
        }

        [Fact]
        public void DocumentWithDefaultThemeHighlightColoursAndPicturesIsValid()
        {
            using var stream = new MemoryStream();
            using (var document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                MainDocumentPart mainPart = document.AddMainDocumentPart();
                // As Docx.Writer.GenerateThemePart: the default theme, Dark 2 and Light 2 replaced.
                ThemePart themePart = mainPart.AddNewPart<ThemePart>();
                // The theme XML is fed as UTF-8 bytes. Reading themePart.Theme then loads it, and
                // the colour changes below are made on that loaded tree, which is saved with the
                // package.
                themePart.FeedData(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(SolreVex.Report.Docx.Theme.GetDefaultXml())));
                themePart.Theme.ThemeElements.ColorScheme.Dark2Color = new A.Dark2Color(new A.RgbColorModelHex { Val = "FFE7A2" });
                themePart.Theme.ThemeElements.ColorScheme.Light2Color = new A.Light2Color(new A.RgbColorModelHex { Val = "000000" });

                // Both picture runs refer to the image through the caller-chosen relationship id
                // "RtImage1".
                ImagePart imagePart = mainPart.AddImagePart(ImagePartType.Png, "RtImage1");
                imagePart.FeedData(new MemoryStream(onePixelPng));
                // Sizes are in EMU at 9525 per pixel at 96 dpi, so 96 by 48 pixels is 914400 by
                // 457200 EMU. The second run is 10 by 10 pixels of the same image.
                W.Run first = SolreVex.Report.Docx.ImageHelper.GenerateImageRun(9525L * 96, 9525L * 48, "RtImage1");
                W.Run second = SolreVex.Report.Docx.ImageHelper.GenerateImageRun(9525L * 10, 9525L * 10, "RtImage1");
                // Val and Color stay "auto", and the library's theme-colour constants name the
                // slots that supply the actual colours.
                var highlighted = new W.Run(new W.RunProperties(
                    new W.Color { Val = "auto", ThemeColor = SolreVex.Report.Docx.Theme.HighlightForeground },
                    new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", ThemeFill = SolreVex.Report.Docx.Theme.HighlightBackground }),
                    new W.Text("highlighted"));
                mainPart.Document = new W.Document(new W.Body(new W.Paragraph(first), new W.Paragraph(second), new W.Paragraph(highlighted)));

                // Two pictures in one document need distinct drawing ids, so each GenerateImageRun
                // call must produce a new DocProperties id, even for the same image part.
                Assert.NotEqual(first.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>().Single().Id.Value,
                                second.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>().Single().Id.Value);
                AssertValid(document);
            }
        }

        [Fact]
        public void HeaderFrameWithOuterBordersAndEmptyCellsIsValid()
        {
            // As Docx.Writer.GenerateHeaderFooterPartContent, with the frame as ParseHeaderFooter
            // leaves it for a two-column header grid whose bottom outer splitter and column
            // splitter are visible, and one row holding no cell, so every column gets an empty
            // cell. HeaderFooterFrame and its rows are internal, so they are reached by reflection.
            var report = typeof(SolreVex.Report.Docx.Theme).Assembly;
            // Passing true makes a type that cannot be found throw here instead of returning null.
            Type frameType = report.GetType("SolreVex.Report.Docx.HeaderFooterFrame", true);
            Type rowType = report.GetType("SolreVex.Report.Docx.HeaderFooterRow", true);
            Type cellType = report.GetType("SolreVex.Report.Docx.HeaderFooterCell", true);
            Type borderType = report.GetType("SolreVex.Report.Docx.FrameBorderInfo", true);

            // The lists must be List<T> of the internal types so the typed properties accept them.
            // The two border entries match the two column widths.
            var borders = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(borderType));
            borders.Add(Activator.CreateInstance(borderType));
            borders.Add(Activator.CreateInstance(borderType));
            // Only the first column's right grid line gets a width; this is the visible column
            // splitter. The second entry keeps its defaults.
            borderType.GetProperty("RightGridLineWidth").SetValue(borders[0], 1.0);
            object row = Activator.CreateInstance(rowType);
            rowType.GetProperty("RowHeight").SetValue(row, 20.0);
            // FrameCells is an empty list, so the generator has to fill both columns with empty
            // cells; the count of two table cells below checks this.
            rowType.GetProperty("FrameCells").SetValue(row, Activator.CreateInstance(typeof(List<>).MakeGenericType(cellType)));
            rowType.GetProperty("CellBorders").SetValue(row, borders);
            var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rowType));
            rows.Add(row);

            object frame = Activator.CreateInstance(frameType);
            frameType.GetProperty("ColumnWidths").SetValue(frame, new List<double> { 100, 200 });
            frameType.GetProperty("FrameRows").SetValue(frame, rows);
            // NaN marks the left, top and right outer lines as absent, and only the bottom line
            // gets a width.
            foreach (string side in new[] { "Left", "Top", "Right" })
            {
                frameType.GetProperty(side + "GridLineWidth").SetValue(frame, double.NaN);
            }
            frameType.GetProperty("BottomGridLineWidth").SetValue(frame, 1.0);

            using var stream = new MemoryStream();
            using (var document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                MainDocumentPart mainPart = document.AddMainDocumentPart();
                HeaderPart headerPart = mainPart.AddNewPart<HeaderPart>("rIdHeader1");
                var header = new W.Header();
                // The frame writes into the header passed in, and the header is attached to its
                // part only afterwards.
                frameType.GetMethod("GenerateHeaderFooterDocx").Invoke(frame, new object[] { header });
                headerPart.Header = header;
                // SectionProperties comes last in the body, as the schema orders it, and links the
                // header through "rIdHeader1".
                mainPart.Document = new W.Document(new W.Body(new W.Paragraph(),
                    new W.SectionProperties(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = "rIdHeader1" })));

                // The table borders hold a single child, a bottom border, so none of the NaN sides
                // produced a border element.
                Assert.IsType<W.BottomBorder>(header.Descendants<W.TableBorders>().Single().Single());
                // Two cells for the two columns, although the row's cell list is empty.
                Assert.Equal(2, header.Descendants<W.TableCell>().Count());
                AssertValid(document);
            }
        }
    }
}
