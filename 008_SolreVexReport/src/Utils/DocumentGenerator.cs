/*
 * Opens a report in two phases over state shared in App.DataModel.Configuration. GenerateReportI
 * loads the XML data file (or takes a supplied iterator), reads attributes of its ResultData
 * element and its external data files, and loads the page master. It then picks a layout and an
 * optional mask by searching directories in priority order and comparing dotted version numbers,
 * and reads layout containers and user modifications. GenerateReportII must run afterwards,
 * because it turns those containers and the data root iterator into either a fixed-page builder or
 * a XAML flow document string. Separately, long tables queued by ID are added one per
 * dispatcher-timer tick, and progress is posted to the status bar asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using SolreVex.Utensils;
using SolreVex.Report.ViewModel;
using SolreVex.Report.UserModifications;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Output;
using SolreVex.Report.Ui;
using SolreVex.Report.TableFormat;

namespace SolreVex.Report.Utils
{
    /// <summary>
    /// Holds per-open parse state; ResetLayoutParse restores TableLeftRightPaddingMarginSum and
    /// LongTableIds to their constructor values but leaves RtGrafixConfigLoad and
    /// TableHeaderNeedGenerated as they are.
    /// </summary>
    internal class DocumentGenerator
    {
        /// <summary>
        /// Timer for the long-table queue; AddLongTableDispatcherTimer_Tick stops it on the first
        /// tick that finds LongTableIds empty.
        /// </summary>
        public DispatcherTimer AddLongTableDispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Set by LoadRtGrafixConfiguration to the parse result of the last configuration file it
        /// tried.
        /// </summary>
        public bool RtGrafixConfigLoad { get; set; }
        public bool TableHeaderNeedGenerated { get; set; }

        /// <summary>
        /// Backing field reset to -1 both by the constructor and by ResetLayoutParse.
        /// </summary>
        private double tableLeftRightPaddingMarginSum;
        public double TableLeftRightPaddingMarginSum { get => tableLeftRightPaddingMarginSum; set => tableLeftRightPaddingMarginSum = value; }
        /// <summary>
        /// Queue of table IDs; the tick handler always takes index 0 and removes an ID only after
        /// its table was added to the document.
        /// </summary>
        public List<String> LongTableIds { get; set; }
        public SolreVex.Report.LayoutElements.DataIterator DataIteratorAtSearchedId { get; set; }

        public DocumentGenerator()
        {
            LongTableIds = new List<String>();
            this.RtGrafixConfigLoad = false;
            TableHeaderNeedGenerated = true;
            tableLeftRightPaddingMarginSum = -1;
        }


        /// <summary>
        /// Adds at most one queued long table per tick, so control returns to the dispatcher
        /// between tables. An ID stays at the head of the queue when GetTableInfoByID returns false
        /// or when OperateTableData yields null, so the same ID is tried again on the next tick.
        /// </summary>
        public void AddLongTableDispatcherTimer_Tick(object sender, EventArgs e)
        {
            if(LongTableIds.Count > 0)
            {
                // Always the front of the list, so tables are added in the order their IDs were
                // queued.
                int first = 0;
                String firstID = LongTableIds[first];
                LayoutElements.Table layoutTable = new LayoutElements.Table();
                List<String> attributeValueList = new List<string>(); 
                // Starts with no row highlight and an empty cell-highlight list; GetTableInfoByID
                // fills these through its ref parameters together with the layout table, attribute
                // names and data iterator.
                Tuple<String, List<String>> tableHighlightsTuple = new Tuple<string, List<string>>(null, new List<string>());
                XPathNodeIterator tableDataRootIter = null;
                if ( TableHelpers.GetTableInfoByID(firstID, ref layoutTable
                                                  , ref attributeValueList
                                                  , ref tableHighlightsTuple
                                                  , ref tableDataRootIter) )
                {
                    // Lets the table helpers replace the data iterator based on the layout table;
                    // a null result means there is no data to show.
                    tableDataRootIter = TableHelpers.OperateTableData(layoutTable, tableDataRootIter);
                    if(tableDataRootIter == null)
                    {
                        // Returns before RemoveAt and before InvalidateRequerySuggested, so the ID
                        // is kept and command states are not refreshed on this tick.
                        return;
                    }

                    List<List<ProcessedTableCell>> longTable1 = TableHelpers.ExtractTableDataFromResultDataFile(attributeValueList, tableHighlightsTuple, tableDataRootIter);
                    // The long-table format type depends on the layout table and the page
                    // configuration's PreviewZebra setting.
                    TableFormat.FormatType formatType = TableHelpers.GetLongTableFormatType(layoutTable, App.DataModel.Configuration.PageConfig.PreviewZebra); 
                    Controller tableCtrl = new Controller(longTable1, layoutTable, formatType);
                    TableHelpers.AddLongTableIntoDocument(firstID, tableCtrl);
                    // Removed only after AddLongTableIntoDocument has run, so a table that fails
                    // before this point is retried.
                    LongTableIds.RemoveAt(first);
                }
            }
            else
            {
                // Reached on the tick after the last ID was removed, so the timer runs once more
                // after the queue empties.
                AddLongTableDispatcherTimer.Stop();
            }

            // Asks WPF to re-evaluate command CanExecute states, because the queue content may
            // have changed what commands can run.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Builds a WPF Table directly from a layout table and its data. The first layout row acts
        /// as the template: its highlight flag, each cell's highlight flag, and the attribute names
        /// of Text items inside Paragraph contents, in cell order, drive data extraction. Requires
        /// TableRows to have at least one row, and requires Format to return at least two row
        /// groups.
        /// </summary>
        public System.Windows.Documents.Table CreateLongTableFromLayout(SolreVex.Report.LayoutElements.Table layoutTable, XPathNodeIterator tableDataRootIter)
        {
            System.Windows.Documents.Table longTable = new System.Windows.Documents.Table();
            longTable.CellSpacing = 0;
            List<String> attributeValueList = new List<string>();
            // Item1 holds row 0's highlight value; Item2 gets one entry per cell, while
            // attributeValueList gets one entry per Text item, so the two counts can differ. For
            // example, a cell holding two Text items adds two attribute names but only one
            // highlight entry.
            Tuple<String, List<String>> tableHighlightsTuple = new Tuple<string, List<string>>(layoutTable.TableRows[0].IsHighlighted, new List<string>());
            foreach (SolreVex.Report.LayoutElements.TableCell cell in layoutTable.TableRows[0].RowCells)
            {
                tableHighlightsTuple.Item2.Add(cell.IsHighlighted);
                // Only Paragraph contents are searched, and within them only Text items; other
                // content types add no attribute name.
                foreach (IContent content in cell.CellContents)
                {
                    LayoutElements.Paragraph par = content as LayoutElements.Paragraph;
                    if (par != null)
                    {
                        foreach (IParagraphContent pc in par.Contents)
                        {
                            SolreVex.Report.LayoutElements.Text tc = pc as SolreVex.Report.LayoutElements.Text;
                            if (tc != null)
                            {
                                attributeValueList.Add(tc.AttributeName);
                            }
                        }
                    }
                }
            }

            tableDataRootIter = TableHelpers.OperateTableData(layoutTable, tableDataRootIter);
            if (tableDataRootIter == null)
            {
                // Returns the bare table with CellSpacing 0 and no columns or rows when there is
                // no data.
                return longTable;
            }

            List<List<ProcessedTableCell>> table = TableHelpers.ExtractTableDataFromResultDataFile(attributeValueList, tableHighlightsTuple, tableDataRootIter);
            FormatType firstFormatType = TableHelpers.GetLongTableFormatType(layoutTable, App.DataModel.Configuration.PageConfig.PreviewZebra);
            Controller tableCtrl = new Controller(table, layoutTable, firstFormatType);
            // Styles come from the resources of the document in the report control's flow document
            // reader, so that document must already be loaded.
            TableStyleCollection tableStyles = TableStyleCollection.Create(App.ReportControl.flowDocReader.Document.Resources);
            tableCtrl.SetTableStyle(tableStyles);
            List<System.Windows.Documents.TableRowGroup> trGroups = tableCtrl.Format();
            List<double> columnsWidth = new List<double>();
            // The list created on the line above is replaced by the controller's widths.
            columnsWidth = tableCtrl.GetColumnsWidth();
            longTable.CellSpacing = 0;
            longTable.Columns.Clear();
            // One fixed pixel column is created per width; widths of 120 and 80 give two columns
            // of 120 px and 80 px.
            for (int i = 0; i < columnsWidth.Count; i++)
            {
                var aColumn = new System.Windows.Documents.TableColumn();
                aColumn.Width = new GridLength(columnsWidth[i], GridUnitType.Pixel);
                longTable.Columns.Add(aColumn);
            }
            // Only the first two row groups that Format returned are added to the table.
            longTable.RowGroups.Add(trGroups[0]);
            longTable.RowGroups.Add(trGroups[1]);

            // Applies the document's "TABLE" resource; the as-cast yields null if that resource is
            // not a Style.
            longTable.Style = App.ReportControl.flowDocReader.Document.Resources["TABLE"] as System.Windows.Style;

            return longTable;
        }

        /// <summary>
        /// Clearing the old list and dictionary before replacing them also empties those instances
        /// for any code still holding a reference to them. The document is then marked as not
        /// modified.
        /// </summary>
        public void ResetLayoutParse()
        {
            this.TableLeftRightPaddingMarginSum = -1;
            if(LongTableIds != null)
            {
                LongTableIds.Clear();    
            }
            LongTableIds = new List<string>();
            if(App.DataModel.Document.LongTablePrintingInfos != null)
            {
                App.DataModel.Document.LongTablePrintingInfos.Clear();
            }
            App.DataModel.Document.LongTablePrintingInfos = new Dictionary<String, LongTablePrintingInfo>();
            App.DataModel.Document.IsDocumentModified = false;
        }

        /// <summary>
        /// Compares dotted versions one component at a time and fails as soon as a data component
        /// is greater than the layout component at the same position. Each component is judged on
        /// its own: data "1.5" against layout "2.0" fails, because 5 &gt; 0. Data "2.1" against
        /// layout "2.3.0" passes, since 2 ≤ 2 and 1 ≤ 3, and the extra layout component is ignored.
        /// Data "2.1" against layout "2" fails because the layout has no second component. An empty
        /// data version has no components and always passes. Int32.Parse throws on a non-numeric
        /// component.
        /// </summary>
        public bool CheckLayoutVersion(string dataVersion, string layoutVersion)
        {
            char[] separator = { '.' };
            // RemoveEmptyEntries drops empty parts, so "1..2" is treated as the two components 1
            // and 2.
            string[] strdataV = dataVersion.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            string[] strlayoutV = layoutVersion.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            bool isMatched = true;
            for (int idx = 0; idx < strdataV.Length; idx++)
            {
                int dataV = 0;
                if (!string.IsNullOrEmpty(strdataV[idx]))
                {
                    dataV = Int32.Parse(strdataV[idx]);
                }
                int layoutV = 0;
                if (idx < strlayoutV.Length && !string.IsNullOrEmpty(strlayoutV[idx]))
                {
                    layoutV = Int32.Parse(strlayoutV[idx]);
                }
                else
                {
                    isMatched = false;
                    break;
                }
                if (dataV > layoutV)
                {
                    isMatched = false;
                    break;
                }
            }

            // Reported after every comparison, whether it matched or not.
            ReportOpenStatusProgress(43);
            return isMatched;
        }

        /// <summary>
        /// Loads the layout file, finds its root element and compares its LayoutVersion attribute
        /// with strVersion. A malformed file raises EncodedException 2000 with line and position,
        /// and a missing attribute raises 2020. Callers inside the directory search get these
        /// exceptions rather than a false result, so such a file ends the search instead of moving
        /// on to the next directory.
        /// </summary>
        public bool CheckLayoutVersionFromFile(string strVersion, string strLayoutFile)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                Utensils.Xml.Load(doc, strLayoutFile);

                ReportOpenStatusProgress(38);
            }
            catch (XmlException e)
            {
                App.DebugInfo( string.Format(@"Error: Failed to load file ""{3}"", at {0}, {1}, {2}", e.Source, e.LineNumber, e.LinePosition, strLayoutFile) );
                throw new EncodedException(2000, $@"line {e.LineNumber}, pos {e.LinePosition}", e);
            }
            // Skips leading non-element nodes such as the XML declaration and comments to reach
            // the root element.
            XmlNode rootNode = doc.FirstChild;
            while (rootNode.NodeType != XmlNodeType.Element)
            {
                rootNode = rootNode.NextSibling;
            }

            ReportOpenStatusProgress(40);

            // check
            string layoutVersion = "";
            if (rootNode.Attributes["LayoutVersion"] != null)
            {
                layoutVersion = rootNode.Attributes["LayoutVersion"].Value;
            }
            else
            {
                App.DebugInfo(string.Format("Error: layout version check error at {0}, no layout version.", rootNode));
                throw new EncodedException(2020);
            }

            ReportOpenStatusProgress(41);

            return CheckLayoutVersion(strVersion, layoutVersion);
        }

        
        /// <summary>
        /// Returns the node's xsi:noNamespaceSchemaLocation value, or an empty string when the
        /// attribute is absent. The attribute indexer matches the prefixed qualified name. Any
        /// exception restores the data model status and is wrapped as EncodedException 2000.
        /// </summary>
        public string GetLayoutPartXsdFilePath(XmlNode nodeLayoutPart)
        {
            string sXsdPath;
            try
            {
                string xsdFilePath = "";
                if (nodeLayoutPart.Attributes["xsi:noNamespaceSchemaLocation"] != null)
                {
                    xsdFilePath = nodeLayoutPart.Attributes["xsi:noNamespaceSchemaLocation"].Value;
                }
                sXsdPath = xsdFilePath;
            }
            catch (Exception e)
            {
                App.DataModel.RestoreStatus();
                App.DebugInfo(string.Format("Error: Layout XSD attribute error at {0}, {1}", e.Source, e.Message));
                throw new EncodedException(2000, e);
            }

            return sXsdPath;
        }

        /// <summary>
        /// Same lookup as GetLayoutPartXsdFilePath, applied to the document's root element after
        /// skipping the nodes before it.
        /// </summary>
        public string GetLayoutXsdDocument(XmlDocument layoutDoc)
        {
            string sXsdPath;
            try
            {
                XmlNode rootNode = layoutDoc.FirstChild;
                while (rootNode.NodeType != XmlNodeType.Element)
                {
                    rootNode = rootNode.NextSibling;
                }
                string xsdFilePath = "";
                if (rootNode.Attributes["xsi:noNamespaceSchemaLocation"] != null)
                {
                    xsdFilePath = rootNode.Attributes["xsi:noNamespaceSchemaLocation"].Value;
                }
                sXsdPath = xsdFilePath;
            }
            catch (Exception e)
            {
                App.DataModel.RestoreStatus();
                App.DebugInfo(string.Format("Error: Layout XSD attribute error, at {0}, {1}", e.Source, e.Message));
                throw new EncodedException(2000, e);
            }

            return sXsdPath;
        }

        /// <summary>
        /// Reloads and parses the file on every call and validates it when a schema file can be
        /// found. It then returns the first direct child of a top-level RtReport element whose name
        /// equals xmlPartName, or null. SelectAndReadLayoutFile calls this up to three times on the
        /// same mask file, so each call repeats loading and validation. Any exception, including
        /// from validation, restores status and is wrapped as EncodedException 2000.
        /// </summary>
        private XmlNode GetPartInLayoutXmlFile(string xmlFilePath, string xmlPartName)
        {
            // The using statement covers the whole try/catch, so the reader is disposed whether
            // the method returns a node, returns null or throws.
            using (var reader = System.IO.File.OpenText(xmlFilePath))
               try
               {
                   XmlDocument docLayout = new XmlDocument();
                   docLayout.Load(reader);

                   string xsdFileName = GetLayoutXsdDocument(docLayout);
                   // A schema path that is not found as given is resolved against the XML file's
                   // directory; Path.Combine returns the schema path unchanged when it is rooted.
                   if (!System.IO.File.Exists(xsdFileName))
                   {
                       System.IO.FileInfo fiRtx = new System.IO.FileInfo(xmlFilePath);
                       xsdFileName = System.IO.Path.Combine(fiRtx.DirectoryName, xsdFileName);
                   }
                   // Without a schema attribute, or when neither location exists, validation is
                   // skipped and parsing continues.
                   if (System.IO.File.Exists(xsdFileName))
                   {
                       App.DebugInfo(string.Format("Info: Validating XML contents with XSD scheme \"{0}\"", xsdFileName));
                       var validator = new XmlSchemaValidator();
                       // Validation is handed the file path and schema path, not the document
                       // already loaded above.
                       validator.Handle(null, xmlFilePath, xsdFileName);
                   }

                   // Only document-level elements named RtReport are searched, and only their
                   // direct children are matched against the part name.
                   foreach (XmlNode _nodeChild in docLayout.ChildNodes)
                   {
                       if (_nodeChild.NodeType == XmlNodeType.Element)
                       {
                           XmlElement eleRtReport = (XmlElement) _nodeChild;
                           if (eleRtReport.Name == "RtReport")
                           {
                               foreach (XmlNode _nodeLayer2 in eleRtReport.ChildNodes)
                               {
                                   if (_nodeLayer2.NodeType == XmlNodeType.Element)
                                   {
                                       XmlElement eleDocPart = (XmlElement) _nodeLayer2;
                                       if (eleDocPart.Name == xmlPartName)
                                       {
                                           return eleDocPart;
                                       }
                                   }
                               }
                           }
                       }
                   }
               }
               catch (Exception e)
               {
                   App.DataModel.RestoreStatus();
                   App.DebugInfo(string.Format("Error: Layout file parse error, at {0}, {1}", e.Source, e.Message));
                   throw new EncodedException(2000, e);
               }
            // Reached when no RtReport child carries the requested name.
            return null;
        }

        /// <summary>
        /// Tries the project directory, then the user, company and default layout directories, and
        /// returns the first file that exists and passes the version check. If the default file
        /// also fails, the method throws EncodedException 2017 with a logged reason. Exceptions
        /// from loading or reading a candidate file propagate immediately instead of falling
        /// through to the next directory.
        /// </summary>
        public string SelectRtxaLayoutFile(string dataFileVersion)
        {
            string filePath = Layouts.LayoutInProjectDir;
            if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
            {
                filePath = Layouts.LayoutInLayoutsUserDir;
                if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
                {
                    filePath = Layouts.LayoutInLayoutsCompanyDir;
                    if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
                    {
                        filePath = Layouts.LayoutInLayoutsDefaultDir;
                        if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
                        {
                            // Distinguishes a missing default file from a version mismatch only
                            // for the log; both paths throw the same code 2017, and the mismatch
                            // path runs the version check on the default file a second time.
                            if (!System.IO.File.Exists(filePath))
                            {
                                App.DebugInfo(string.Format("Error: Layout file not found: \"{0}\"", filePath));
                                throw new EncodedException(2017);
                            }
                            else if (!CheckLayoutVersionFromFile(dataFileVersion, filePath))
                            {
                                App.DebugInfo(string.Format(
                                                  "Error: Layout file versions do not match. rtxaFilePath=\"{0}\", rtmlLayoutVersion=\"{1}\""
                                                , filePath
                                                , dataFileVersion));
                                throw new EncodedException(2017);
                            }

                            filePath = null;                            
                       }
                    }
                }
            }

            // Logs the chosen path when selection succeeded.
            if (filePath != null)
            {
                App.DebugInfo(string.Format("Info: Using layout file \"{0}\"", filePath));
            }
            return filePath;
        }

        /// <summary>
        /// Unlike the layout search, a mask is optional, so exhausting every location returns null
        /// instead of throwing. An empty configured path disables masks. A null configured path is
        /// treated as unspecified, because File.Exists(null) returns false and the directory search
        /// runs.
        /// </summary>
        public string SelectRtumMaskFile(string dataFileVersion)
        {
            // From file, based on priority
            // 1. Explicitly defined
            // 2. File in working directory
            // 3. File in layouts/user directory
            // 4. File in layouts/company directory
            string filePath = App.DataModel.Configuration.MaskFilePath;
            // No explicitly defined mask file -> user wants to disable masks
            if (String.Empty.Equals(filePath))
            {
                filePath = null;
            }
            else if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
            {
                filePath = Masks.MaskInProjectDir;
                if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
                {
                    filePath = Masks.MaskInLayoutsUserDir;
                    if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
                    {
                        filePath = Masks.MaskInLayoutsCompanyDir;
                        if (!System.IO.File.Exists(filePath) || !CheckLayoutVersionFromFile(dataFileVersion, filePath))
                        {
                            filePath = null;
                        }
                    }
                }
            }

            // The project-directory copy is the normal working file, so only masks taken from
            // another source are logged here.
            if (filePath != null && filePath != Masks.MaskInProjectDir)
            {
                App.DebugInfo(string.Format(@"Info: Source mask file ""{0}""", filePath));
            }
            return filePath;
        }

        /// <summary>
        /// Selects the layout, reads its FlowDocument part, then prepares the mask. A mask from
        /// elsewhere is copied with its resources into the project directory, and only that copy is
        /// read afterwards. The mask supplies Origin, PageNumbering and UserModifications. Layout
        /// containers are read last, and a missing FlowDocument part raises EncodedException 2017
        /// only after mask handling has finished.
        /// </summary>
        private void SelectAndReadLayoutFile(string dataFileVersion)
        {
            // Select and read layout file
            string layoutFilePath = SelectRtxaLayoutFile(dataFileVersion);
            // Change of RTML layout file and reset fixed flag
            if (layoutFilePath != App.DataModel.Configuration.LayoutFilePath)
            {
                App.DataModel.Configuration.LayoutFilePath = layoutFilePath;
                string _name;
                string _version;
                bool? _isFixed;
                Report.UserModifications.RtumHelper.ReadRtxaAttributes(out _name, out _version, out _isFixed);
                // Can only switch the report to fixed mode; a layout not marked fixed leaves an
                // earlier IsFixed value unchanged.
                if (_isFixed != null && _isFixed.Value == true)
                {
                    App.DataModel.Configuration.IsFixed = true;
                }
            }
            XmlNode nodeLayout = GetPartInLayoutXmlFile(layoutFilePath, "FlowDocument");

            string maskFilePath = SelectRtumMaskFile(dataFileVersion);
            // SelectRtumMaskFile returns either null or a path that exists, so this branch runs
            // whenever some mask was found.
            if (!string.IsNullOrEmpty(maskFilePath))
            {
                if (maskFilePath != Masks.MaskInProjectDir)
                {
                    // Copies the mask and its resources into the project directory and records the
                    // source path in the copy, so the copy is what gets read and reused later.
                    Report.UserModifications.RtumHelper.CopyMaskWithResources(maskFilePath, Masks.MaskInProjectDir);
                    Report.UserModifications.RtumHelper.WriteOrigin(maskFilePath, Masks.MaskInProjectDir);
                }
                // From here on the project-directory copy is the mask, both for this method and
                // for later opens through the configuration.
                maskFilePath = Masks.MaskInProjectDir;
                App.DataModel.Configuration.MaskFilePath = Masks.MaskInProjectDir;
            }
            if (maskFilePath != null)
            {
                XmlElement eleOrigin = GetPartInLayoutXmlFile(maskFilePath, "Origin") as XmlElement;
                // LayoutsModule.OpenReport shows both in the ribbon once the open has ended.
                App.DataModel.Configuration.MaskOrigin.Read(eleOrigin);

                XmlElement elePageNumbering = GetPartInLayoutXmlFile(maskFilePath, "PageNumbering") as XmlElement;
                App.DataModel.Configuration.PageNumbering.Read(elePageNumbering);
            }
            XmlNode nodeUserModifications = null;
            if (maskFilePath != null)
            {
                App.DebugInfo(string.Format("Info: Using mask file \"{0}\"", maskFilePath));
                nodeUserModifications = GetPartInLayoutXmlFile(maskFilePath, "UserModifications");
            }
            // User modifications must be in ModificationHolder before
            // DeleteUnusedMaskImageResources runs, because that cleanup keeps only image files
            // referenced by those modifications.
            if (nodeUserModifications != null)
            {
                ReadRtumUserModifications(nodeUserModifications);
                DeleteUnusedMaskImageResources(maskFilePath);
            }

            ReportOpenStatusProgress(45);

            if (nodeLayout == null)
            {
                throw new EncodedException(2017);
            }
            ReadRtxaFlowDocument(nodeLayout);
        }

        /// <summary>
        /// First phase of opening. It returns silently when the data file does not exist and no
        /// data iterator is supplied. It stores paths, loads the graphics configuration, the data
        /// and its externals, and the page master, then chooses and reads layout and mask. Progress
        /// advances from 3 to 60 in fixed steps.
        /// </summary>
        public void GenerateReportI(GeneratorParams gp)
        {
            try
            {
                if (!System.IO.File.Exists(gp.DataFilePath) && gp.DataFileRootIterator == null)
                {
                    return;
                }

                bool firstOpen = gp.ShowProgressBarWindow;
                // ProjectDirectory comes from DataFilePath even when a supplied iterator is used,
                // and LoadExternals resolves external file names against it.
                System.IO.FileInfo fiRtml = new System.IO.FileInfo(gp.DataFilePath);
                App.DataModel.Configuration.DataFilePath = gp.DataFilePath;
                App.DataModel.Configuration.ProjectDirectory = fiRtml.DirectoryName;
                App.DataModel.Configuration.MaskFilePath = gp.MaskFilePath;

                ReportOpenStatusProgress(3);

                LoadRtGrafixConfiguration();

                ReportOpenStatusProgress(10);

                // An existing data file takes priority over a supplied iterator.
                App.DataModel.Configuration.DataFileRootIterator = System.IO.File.Exists(gp.DataFilePath)
                                                                       ? LoadDataFile(gp.DataFilePath)
                                                                       : gp.DataFileRootIterator;

                // Must run before SelectAndReadLayoutFile, because it sets DataFileVersion used
                // for layout and mask selection and may set IsFixed.
                ParseDataFile(App.DataModel.Configuration.DataFileRootIterator);

                var pageMaster = new PageMaster.PageMasterStyle();
                ReportOpenStatusProgress(25);

                // read styles and page configurations
                pageMaster.Read(App.DataModel.Configuration.PageMasterPath);
                App.DataModel.Configuration.StyleResources.PageMasterStyles = pageMaster.ResourcesNode;
                App.DataModel.Configuration.PageConfig = pageMaster.PageConfiguration;
                // Replaces the stored page master path with the one the reader reports.
                App.DataModel.Configuration.PageMasterPath = pageMaster.PageMasterFilePath;
                App.DataModel.Configuration.PageOrigin = pageMaster.Origin;

                ReportOpenStatusProgress(35);

                // The layout read here may still switch IsFixed to true, which decides the output
                // form in GenerateReportII.
                SelectAndReadLayoutFile(App.DataModel.Configuration.DataFileVersion);

                ReportOpenStatusProgress(60);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        

        /// <summary>
        /// Second phase, which needs the containers and data iterator left by GenerateReportI.
        /// Fixed mode stores a builder in gp.FxBuilder, and otherwise a XAML string goes into
        /// gp.ResultFlowDocumentXamlCode. The cancellation token is used only on the fixed path.
        /// </summary>
        public void GenerateReportII(GeneratorParams gp, System.Threading.CancellationToken? cancellationToken)
        {
            try
            {
                if (App.DataModel.Configuration.IsFixed)
                {
                    gp.FxBuilder = GenerateFxBuilderOuter(cancellationToken);
                }
                else
                {
                    gp.ResultFlowDocumentXamlCode = GenerateXamlContent();
                }
                ReportOpenStatusProgress(100);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Switches the status bar to indeterminate while the builder runs, then back, so progress
        /// jumps from 61 to 99.
        /// </summary>
        private Report.Fx.Builder GenerateFxBuilderOuter(System.Threading.CancellationToken? cancellationToken)
        {
            ReportOpenStatusProgress(61);
            ReportOpenStatusIndeterminate(true);
            Report.Fx.Builder fxBuilder = GenerateFxBuilder( App.DataModel.Configuration.LayoutContainers
                                                           , App.DataModel.Configuration.DataFileRootIterator
                                                           , cancellationToken );
            ReportOpenStatusIndeterminate(false);
            ReportOpenStatusProgress(99);
            return fxBuilder;
        }

        /// <summary>
        /// Converts the layout into a single-line XAML string and clears IsFirstOpen once
        /// generation has succeeded.
        /// </summary>
        private string GenerateXamlContent()
        {
            ReportOpenStatusProgress(61);
            XDocument xamlDocument = GenerateXamlFromLayout(App.DataModel.Configuration.LayoutContainers, App.DataModel.Configuration.DataFileRootIterator);
            ReportOpenStatusProgress(94);
            App.DataModel.Configuration.IsFirstOpen = false;
            ReportOpenStatusProgress(96);

            ReportOpenStatusProgress(99);
            return xamlDocument.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Uses the containers and data root iterator that GenerateReportI stored in the
        /// configuration.
        /// </summary>
        public XDocument GenerateOutline()
        {
            // generate outline
            return GenerateOutlineDocument(App.DataModel.Configuration.DataFileRootIterator, App.DataModel.Configuration.LayoutContainers);
        }


        /// <summary>
        /// Adds one UserModification per element child, keyed by IDPath. When a key already exists,
        /// the later entry is logged and skipped, so the first entry read wins. ModificationHolder
        /// is not cleared here, so entries added earlier also win.
        /// </summary>
        private void ReadRtumUserModifications(XmlNode nodeUserModifications)
        {
            foreach (XmlNode nodeUserModification in nodeUserModifications.ChildNodes)
            {
                if (nodeUserModification.NodeType == XmlNodeType.Element)
                {
                    var userModification = new UserModification();
                    userModification.ReadRtumNode(nodeUserModification);
                    if (App.DataModel.Configuration.ModificationHolder.ContainsKey(userModification.IDPath))
                    {
                        App.DebugInfo("Warning: Multi-user modification target to same node, it will be ignored.");
                        continue;
                    }
                    App.DataModel.Configuration.ModificationHolder.Add(userModification.IDPath, userModification);
                }
            }
        }

        /// <summary>
        /// Deletes every file in the mask's resource directory whose name is not referenced by an
        /// inserted image with a non-rooted path. Matching compares the bare file name with the
        /// stored path string exactly, so only references that are plain file names keep their
        /// files. Files are collected first and deleted after the enumeration ends.
        /// </summary>
        private static void DeleteUnusedMaskImageResources(string maskFilePath)
        {
            var dirMi = new System.IO.DirectoryInfo(ResourceHelpers.GetResourceDirectory(maskFilePath));
            if (dirMi.Exists)
            {
                List<string> pathsInMmt = CollectInsertedMaskImagePaths( true );
                var filesToDelete = new List<System.IO.FileInfo>();
                foreach (System.IO.FileInfo fi in dirMi.GetFiles())
                {
                    if (!pathsInMmt.Contains(fi.Name))
                    {
                        filesToDelete.Add(fi);
                    }
                }

                foreach (System.IO.FileInfo fi in filesToDelete)
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Walks the sections inserted before and after each user modification and collects the
        /// FileNameXPathExpression of top-level Image contents only; images nested deeper are not
        /// visited. With skipRootedPaths set, absolute paths are left out.
        /// </summary>
        private static List<string> CollectInsertedMaskImagePaths(bool skipRootedPaths)
        {
            var result = new List<string>();
            foreach (KeyValuePair<string, UserModification> pair in App.DataModel.Configuration.ModificationHolder)
            {
                var sections = new List<LayoutElements.Section>();
                sections.AddRange(pair.Value.InsertedBefore);
                sections.AddRange(pair.Value.InsertedAfter);
                foreach (LayoutElements.Section sec in sections)
                {
                    foreach (IContent content in sec.Contents)
                    {
                        LayoutElements.Image image = content as LayoutElements.Image;
                        if (image != null)
                        {
                            string path = image.FileNameXPathExpression;
                            if ( !skipRootedPaths || !System.IO.Path.IsPathRooted(path) )
                            {
                                result.Add(path);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a content object for each element child by its element name and keeps only those
        /// that implement IContainer, after each reads its own layout node. Unknown names and
        /// non-container contents are skipped silently. Containers are appended to
        /// LayoutContainers, which is not cleared here.
        /// </summary>
        private void ReadRtxaFlowDocument(XmlNode rtxaNodeFlowDocument)
        {
            ReportOpenStatusProgress(48);

            foreach (XmlNode nodeChild in rtxaNodeFlowDocument.ChildNodes)
            {
                if (nodeChild.NodeType == XmlNodeType.Element)
                {
                    IContent content = ReflectionHelpers.CreateContent(nodeChild.Name);
                    if (content != null)
                    {
                        IContainer container = content as IContainer;
                        if (container != null)
                        {
                            container.ReadLayoutNode(nodeChild);
                            App.DataModel.Configuration.LayoutContainers.Add(container);
                        }
                    }
                }
            }
            ReportOpenStatusProgress(58);
        }

        /// <summary>
        /// Loads the data file, keeps the document navigator in the configuration, and returns an
        /// iterator positioned on the top-level ResultData element. Any failure restores status and
        /// is wrapped as EncodedException 3000.
        /// </summary>
        private XPathNodeIterator LoadDataFile(string dataFilePath)
        {
            try
            {
                XmlDocument docRtml = new XmlDocument();
                Utensils.Xml.Load(docRtml, dataFilePath);
                App.DataModel.Configuration.DataFileRootNavigator = docRtml.CreateNavigator();
                XPathExpression rtmlexpr = XPathExpression.Compile("ResultData");
                XPathNodeIterator rtmlIterRoot = App.DataModel.Configuration.DataFileRootNavigator.Select(rtmlexpr);
                rtmlIterRoot.MoveNext();
                ReportOpenStatusProgress(15);
                return rtmlIterRoot;
            }
            catch (Exception ex)
            {
                App.DataModel.RestoreStatus();
                App.DebugInfo(string.Format("Error: Data file opening error, at {0}, {1}", ex.Source, ex.Message));
                throw new EncodedException(3000, ex);
            }
        }

        /// <summary>
        /// Reads settings from the ResultData element. The IHasXmlNode cast relies on the iterator
        /// coming from an XmlDocument navigator, as LoadDataFile creates. Attributes that are
        /// absent leave their settings untouched, except DataFileVersion, which is reset to empty
        /// first. A missing MinLayoutVersion therefore lets any layout pass CheckLayoutVersion.
        /// </summary>
        private void ParseDataFile(XPathNodeIterator iterRoot)
        {
            XmlNode nodeRR = ((System.Xml.IHasXmlNode) iterRoot.Current).GetNode();
            if (nodeRR.Attributes["License"] != null)
            {
                string strLicense = nodeRR.Attributes["License"].Value;
                // Any License value other than the four names below, compared case-insensitively,
                // falls back to Trial; an absent attribute keeps the current license.
                App.DataModel.Configuration.License = SoftwareLicense.Trial;
                if (String.Equals(strLicense, "Student", StringComparison.OrdinalIgnoreCase))
                    App.DataModel.Configuration.License = SoftwareLicense.Student;
                else if (String.Equals(strLicense, "University", StringComparison.OrdinalIgnoreCase))
                    App.DataModel.Configuration.License = SoftwareLicense.University;
                else if (String.Equals(strLicense, "Demo", StringComparison.OrdinalIgnoreCase))
                    App.DataModel.Configuration.License = SoftwareLicense.Demo;
                else if (String.Equals(strLicense, "Paid", StringComparison.OrdinalIgnoreCase))
                    App.DataModel.Configuration.License = SoftwareLicense.Paid;
            }

            if (nodeRR.Attributes["DeleteFile"] != null)
            {
                string strDeleteRtml = nodeRR.Attributes["DeleteFile"].Value;
                // Case-insensitive match; any value other than "true" turns deletion off.
                App.DataModel.Configuration.DeleteDataFileAndResources = strDeleteRtml.ToLower() == "true";
            }

            if (nodeRR.Attributes["ApplicationName"] != null)
            {
                App.DataModel.Configuration.ApplicationName = nodeRR.Attributes["ApplicationName"].Value;
            }

            if (nodeRR.Attributes["ApplicationGroup"] != null)
            {
                App.DataModel.Configuration.ApplicationGroup = nodeRR.Attributes["ApplicationGroup"].Value;
            }
            if (nodeRR.Attributes["Layout"] != null)
            {
                App.DataModel.Configuration.LayoutName = nodeRR.Attributes["Layout"].Value;
            }

            App.DataModel.Configuration.DataFileVersion = string.Empty;
            if (nodeRR.Attributes["MinLayoutVersion"] != null)
            {
                App.DataModel.Configuration.DataFileVersion = nodeRR.Attributes["MinLayoutVersion"].Value;
            }

            if (nodeRR.Attributes["IsFixed"] != null)
            {
                string sFixed = nodeRR.Attributes["IsFixed"].Value;
                // Unlike the layout attribute, this can set IsFixed back to false.
                App.DataModel.Configuration.IsFixed = sFixed.ToLower().Equals("true");
            }

            ReportOpenStatusProgress(16);

            LoadExternals(iterRoot);

            ReportOpenStatusProgress(23);
        }

        /// <summary>
        /// For each Ext element under Externals, loads the file named by File, resolved against
        /// ProjectDirectory, and stores an iterator positioned on that file's root element, keyed
        /// by Id. An empty string is used when Id is absent. Ext entries without File or whose file
        /// does not exist are skipped.
        /// </summary>
        private void LoadExternals(XPathNodeIterator iterRoot)
        {
            XPathExpression exprExts = XPathExpression.Compile("Externals");
            XPathNodeIterator iterExts = iterRoot.Current.Select(exprExts);
            if (iterExts != null)
            {
                iterExts.MoveNext();
                XPathExpression exprExt = XPathExpression.Compile("Ext");
                XPathNodeIterator iterExt = iterExts.Current.Select(exprExt);
                while (iterExt.MoveNext())
                {
                    XmlNode nodeExt = ((System.Xml.IHasXmlNode) iterExt.Current).GetNode();
                    string id = string.Empty;
                    if (nodeExt.Attributes["Id"] != null)
                    {
                        id = nodeExt.Attributes["Id"].Value;
                    }
                    if (nodeExt.Attributes["File"] != null)
                    {
                        string file = nodeExt.Attributes["File"].Value;
                        string filePath = System.IO.Path.Combine(App.DataModel.Configuration.ProjectDirectory, file);
                        if (System.IO.File.Exists(filePath))
                        {
                            XElement rootNode = SolreVex.Utensils.Xml.LoadXDocument(filePath).Root;
                            // The path starts empty, so the root element's name is always used as
                            // the XPath selecting that element from the document.
                            string xPathToRootNode = string.Empty;
                            if (string.IsNullOrEmpty(xPathToRootNode))
                            {
                                xPathToRootNode = rootNode.Name.ToString();
                            }

                            // The file is loaded a second time as an XmlDocument, because the
                            // iterator needs an XmlDocument navigator while the root name came
                            // from the XDocument load.
                            XmlDocument externalDoc = new XmlDocument();
                            Utensils.Xml.Load(externalDoc, filePath);
                            XPathExpression externalExpression = XPathExpression.Compile(xPathToRootNode);
                            XPathNodeIterator externalIter = ((System.Xml.XPath.IXPathNavigable) externalDoc).CreateNavigator().Select(externalExpression);
                            externalIter.MoveNext();
                            App.DataModel.Configuration.MultiExternalDataSourcePairs.Add(id, new KeyValuePair<XPathNodeIterator, XPathNodeIterator>(externalIter, null));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries the project's graphics configuration first and falls back to the active one when
        /// the project file is missing or fails to parse. RtGrafixConfigLoad ends up as the result
        /// of the last parse, and the file path is recorded only on success. Exceptions restore
        /// status before being rethrown.
        /// </summary>
        private void LoadRtGrafixConfiguration()
        {
            try
            {
                string rtGrafixConfigFile = Registry.GetProjectRtGrafixConfigurationFile();
                if (System.IO.File.Exists(rtGrafixConfigFile))
                {
                    RtGrafixConfigLoad = Grafix.Parse.ParseConfigFile(rtGrafixConfigFile);
                }
                if(!System.IO.File.Exists(rtGrafixConfigFile) || !RtGrafixConfigLoad)
                {
                    rtGrafixConfigFile = Registry.GetActiveRtGrafixConfigurationFile();
                    RtGrafixConfigLoad = Grafix.Parse.ParseConfigFile(rtGrafixConfigFile);
                }
                if (RtGrafixConfigLoad)
                {
                    App.DataModel.Configuration.CurrentRtGrafixConfig = rtGrafixConfigFile;
                    App.DebugInfo(string.Format("Info: Loaded RTGrafix configuration file \"{0}\"", rtGrafixConfigFile));
                }
            }
            catch (Exception ex)
            {
                App.DataModel.RestoreStatus();
                App.DebugInfo(string.Format("Error: Failed loading RTGrafixConfigure error at {0}, {1}", ex.Source, ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// Posts the update to the UI dispatcher with BeginInvoke, so it can be called from a
        /// worker thread and does not wait for the status bar.
        /// </summary>
        private void ReportOpenStatusProgress(int progressValue)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { StatusBarHelpers.SetProgressValue(progressValue); }));
        }

        private void ReportOpenStatusIndeterminate(bool isIndeterminate)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { StatusBarHelpers.SetIndeterminate(isIndeterminate); }));
        }

        /// <summary>
        /// Builds the XAML FlowDocument, with its styles, around one Section in the WPF
        /// presentation namespace, and every container writes its nodes into that Section against
        /// the root data iterator. Lazy adding follows Flags.IsLazyGeneration while the containers
        /// run and is switched off afterwards.
        /// </summary>
        private XDocument GenerateXamlFromLayout(List<IContainer> layoutContainers, XPathNodeIterator rtmlIterRoot)
        {
            XDocument xamlDocument = new XDocument();
            try
            {
                XElement nodeFlowDoc = Facility.GenerateXamlNodeFlowDocWithStyles();
                ReportOpenStatusProgress(68);

                XNamespace xNamespacePresentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
                XElement nodeSection = new XElement(xNamespacePresentation + "Section");
                nodeFlowDoc.Add(nodeSection);
                ReportOpenStatusProgress(70);

                var iteratorRoot = Facility.CreateRootDataIterator(rtmlIterRoot);
                var originalIfLazyGeneration = Flags.IsLazyGeneration;
                LazyGeneration.Instance.IsAddLazily = originalIfLazyGeneration;
                // Add content to section
                foreach (var container in layoutContainers)
                {
                    container.GenerateXamlNode(nodeSection, iteratorRoot);
                }
                LazyGeneration.Instance.IsAddLazily = false;

                ReportOpenStatusProgress(89);

                xamlDocument.Add(nodeFlowDoc);
                ReportOpenStatusProgress(91);
            }
            catch (Exception ex)
            {
                App.DataModel.RestoreStatus();
                App.DebugInfo(string.Format("Error: Generating XAML error, at {0}, {1}", ex.Source, ex.Message));
                throw ex;
            }

            return xamlDocument;
        }

        /// <summary>
        /// Takes pending rebuild info from the reload state once and clears it there, then builds
        /// entries on the calling thread. ReloadFixedPages then runs through UiThreadUtil.Invoke.
        /// Errors restore status, are logged and are rethrown.
        /// </summary>
        private Report.Fx.Builder GenerateFxBuilder( List<IContainer> layoutContainers
                                                   , XPathNodeIterator rtmlIterRoot
                                                   , System.Threading.CancellationToken? cancellationToken )
        {
            Report.Fx.Builder fxBuilder = new Report.Fx.Builder();
            if (App.ReloadState.FxRebuildInfo != null)
            {
                fxBuilder.RebuildInfo = App.ReloadState.FxRebuildInfo;
                App.ReloadState.FxRebuildInfo = null;
            }
            try
            {
                BuildFxBuilder(fxBuilder, layoutContainers, rtmlIterRoot, cancellationToken);
                Report.Fx.UiThreadUtil.Invoke(
                    new Action(
                        delegate
                        {
                            fxBuilder.ReloadFixedPages();
                        }
                    )
                );

                ReportOpenStatusProgress(89);
                ReportOpenStatusProgress(91);
            }
            catch (Exception ex)
            {
                App.DataModel.RestoreStatus();
                App.DebugInfo(string.Format("Error: Generating XAML error, at {0}, {1}", ex.Source, ex.Message));
                throw ex;
            }

            return fxBuilder;
        }

        /// <summary>
        /// Generates all fixed entries, then highlights the selected container on the UI thread,
        /// then stamps the final page count on each header and footer. The cancellation token is
        /// attached only while the containers generate their entries. The temporary page list
        /// exists only when smart page breaks are on; otherwise containers receive null.
        /// </summary>
        public void BuildFxBuilder(Report.Fx.Builder fxBuilder, List<IContainer> layoutContainers, XPathNodeIterator rtmlIterRoot, System.Threading.CancellationToken? cancellationToken)
        {
            fxBuilder.CancellationToken = cancellationToken;

            List<Report.Fx.Entry> allTemporaryPages = null;
            if (Report.Fx.Builder.DoSmartPageBreaks)
            {
                allTemporaryPages = new List<Report.Fx.Entry>();
            }

            var iteratorRoot = Facility.CreateRootDataIterator(rtmlIterRoot);

            foreach (IContainer container in layoutContainers)
                container.GenerateFxEntry(fxBuilder, allTemporaryPages, null, iteratorRoot);

            Report.Fx.UiThreadUtil.Invoke(
                new Action(
                    delegate
                    {
                        fxBuilder.HighlightSelectedContainer( App.ReloadState.SelectedXamlIdName
                                                            , isReload: true
                                                            , doPreserveOffset: false );
                    }
                )        
            );

            fxBuilder.CancellationToken = null;

            // Counted only after all entries exist; 12 pages with a PageCountOffset of 2 give 14
            // on every header and footer.
            int publishedPageCount = fxBuilder.Pages.Count + fxBuilder.PageCountOffset;
            
            foreach (var page in fxBuilder.Pages)
            {
                if (page.Header != null)
                {
                    page.Header.PublishedPageCount = publishedPageCount;
                }
                if (page.Footer != null)
                {
                    page.Footer.PublishedPageCount = publishedPageCount;
                }
            }
        }

        /// <summary>
        /// Stores the reload state first, so the rebuild info it holds is moved into the builder
        /// before LayoutsModule reassembles the fixed document.
        /// </summary>
        public void RebuildFxBuilder(Report.Fx.Builder fxBuilder, List<IContainer> layoutContainers, XPathNodeIterator rtmlIterRoot)
        {
            var documentViewer = App.ReportControl.fixedDocViewer;

            App.ReloadState.Store();

            if (App.ReloadState.FxRebuildInfo != null)
            {
                fxBuilder.RebuildInfo = App.ReloadState.FxRebuildInfo;
                App.ReloadState.FxRebuildInfo = null;
            }

            App.LayoutsModule.ReassambleFx( fxBuilder, layoutContainers, rtmlIterRoot );
        }

        /// <summary>
        /// Creates an Outline root titled with the application name, whose IsEnabled attribute
        /// follows Flags.IsEnabledOutlineRoot, and lets each container add its outline nodes under
        /// it using the root data iterator.
        /// </summary>
        private XDocument GenerateOutlineDocument(XPathNodeIterator iterRoot, List<IContainer> layoutContainers)
        {
            var outlineRoot = new XElement( "Outline"
                                          , new XAttribute("Id", "Root")
                                          , new XAttribute("Title", App.DataModel.Configuration.ApplicationName)
                                          , new XAttribute("Type", "NoType")
                                          , new XAttribute("IsChecked", "True") );

            if (Flags.IsEnabledOutlineRoot)
            {
                outlineRoot.Add(new XAttribute("IsEnabled", "True"));
            }
            else
            {
                outlineRoot.Add(new XAttribute("IsEnabled", "False"));
            }

            SolreVex.Report.LayoutElements.DataIterator rootDataIterator = Facility.CreateRootDataIterator(iterRoot);
            foreach (var container in layoutContainers)
            {
                container.GenerateOutlineNode(outlineRoot, rootDataIterator);
            }

            var outlineDocument = new XDocument();
            outlineDocument.Add(outlineRoot);
            return outlineDocument;
        }
    }
}
