/*
 * Models one report section: a headline paragraph followed by body contents read from a layout XML
 * node, rendered into XAML, WPF flow blocks, Fx entries, DOCX, XLSX worksheets and an outline
 * tree. Each per-call render path first derives an inner DataIterator for the section, then skips
 * the section unless its bindings resolve, its IsUsed condition holds and the derived id is
 * non-empty. Past those checks it hands off to a format-specific Facility helper. The Content
 * methods emit the section's own wrapper and pass the received iterator unchanged to every child.
 * ReadLayoutNode must run first, since the other members assume Contents holds the headline and at
 * least one more item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml;

using SolreVex.Utensils;
using SolreVex.Report.Utils;
using SolreVex.Report.UserModifications;

using System.Windows.Documents;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SolreVex.Report.Fx;
using DocumentFormat.OpenXml;
using SolreVex.Report.Docx;
using SolreVex.Report.Xlsx;
using System.Diagnostics.Contracts;

namespace SolreVex.Report.LayoutElements
{
    public sealed class Section : IContainer, IContent, IXmlSerialisable
    {
        /// <summary>
        /// Types that can count as the section's main body, checked by exact runtime type with
        /// GetType, so subclasses of these types do not match here.
        /// </summary>
        static readonly Type[] SlackenedMainBodyTypes =    new Type[]
                                                            {
                                                                typeof(Table), typeof(StaticTable),
                                                                typeof(PixelImage), typeof(VectorImage), typeof(XmlImage)
                                                            };

        /// <summary>
        /// Index 0 is expected to be the headline Paragraph and later entries the body;
        /// ReadLayoutNode appends to this list and never clears it.
        /// </summary>
        private List<IContent> contents = new List<IContent>();
        private string userXamlIdName = string.Empty;
        private bool isVisible = true;
        private bool isOutlined = true;
        private bool isUserInserted;

        public bool IsUserInserted

        { 

            get { return isUserInserted; }
            set { isUserInserted = value; }
        }

        /// <summary>
        /// The private setter copies items into the existing list instead of replacing it, and
        /// ignores a null value.
        /// </summary>
        public List<IContent> Contents
        {
            get { return contents; }
            private set
            {
                if ( value != null )
                {
                    foreach ( var con in value ) contents.Add( con );
                }
            }
        }

        /// <summary>
        /// Yields null rather than throwing when the first content is not a Paragraph, and throws
        /// when Contents is empty.
        /// </summary>
        public Paragraph HeadParagraph
        {
            get { return ( Contents[ 0 ] as Paragraph ); }
        }

        /// <summary>
        /// Scans in list order and returns the first content whose type is listed in
        /// SlackenedMainBodyTypes. For example, contents [Paragraph, Paragraph, Table] yield the
        /// Table, while [Paragraph, Paragraph] yield the second Paragraph through the fallback.
        /// </summary>
        public IContent MainBodyContent
        {
            get
            {
                IContent retVal = null;
                foreach ( var content in Contents )
                {
                    if ( SlackenedMainBodyTypes.Contains( content.GetType() ) )
                    {
                        retVal = content; break;
                    }
                }
                // if main content not found try to pick second content
                if ( retVal == null && Contents.Count >= 2 ) retVal = Contents[ 1 ];
                // null can be returned
                return retVal;
            }
        }

        /// <summary>
        /// Raw condition text from the IsUsed attribute; null means the section is always used.
        /// </summary>
        private string IsUsedExpression
        {
            get;
            set;
        }

        private bool HasNewPage
        {
            get;
            set;
        }

        /// <summary>
        /// Delegates to the main body, so this throws when MainBodyContent is null.
        /// </summary>
        public string DataBindingXPathExpression
        {
            get
            { 
                return MainBodyContent.DataBindingXPathExpression;
            }
        }

        /// <summary>
        /// Boolean attributes count as true only when their lower-cased value equals "true", so
        /// "True" gives true but "1" or "yes" gives false. IsEnabled, IsOutlined, IsUsedExpression
        /// and HasNewPage are reset to their defaults on each call. IsVisible keeps its previous
        /// value when the attribute is absent.
        /// </summary>
        public void ReadLayoutNode( XmlNode nodeSection )
        {
            LocalIndex = XamlIdNameHelpers.GetLocalIndex( nodeSection as XmlElement );
            // Read data written by RReport in the 'UserModification' section
            // to later write it back to the XAML layout upon generating it anew
            IsUserInserted = nodeSection.IsDescendant( "UserModification" );
            if ( nodeSection.Attributes[ "Name" ] != null )
                UserModXamlIdName = nodeSection.Attributes[ "Name" ].Value;
            if ( nodeSection.Attributes[ "IsVisible" ] != null )
                IsVisible = nodeSection.Attributes[ "IsVisible" ].Value.ToLower() == "true";
            IsEnabled = true;
            if ( nodeSection.Attributes[ "IsEnabled" ] != null )
                IsEnabled = nodeSection.Attributes[ "IsEnabled" ].Value.ToLower() == "true";
            IsOutlined = true;
            if ( nodeSection.Attributes[ "IsOutlined" ] != null )
                IsOutlined = nodeSection.Attributes[ "IsOutlined" ].Value.ToLower() == "true";
            IsUsedExpression = null;
            if ( nodeSection.Attributes[ "IsUsed" ] != null )
                IsUsedExpression = nodeSection.Attributes[ "IsUsed" ].Value;
            HasNewPage = false;
            if ( nodeSection.Attributes[ "HasNewPage" ] != null )
                HasNewPage = nodeSection.Attributes[ "HasNewPage" ].Value.ToLower() == "true";
            // Counts every element child, including names that CreateContent cannot map. A
            // headline plus an unknown element therefore passes the check below even though only
            // one content is added.
            int contentCount = 0;
            foreach ( XmlNode nodeChild in nodeSection.ChildNodes )
            {
                if ( nodeChild.NodeType == XmlNodeType.Element )
                {
                    var newContent = ReflectionHelpers.CreateContent( nodeChild.Name );
                    if ( newContent != null )
                    {
                        newContent.ReadLayoutNode( nodeChild ); Contents.Add( newContent );
                    }
                    contentCount++;
                }
            }
            // Fewer than two element children means there is no headline-plus-body pair, so
            // reading fails with error code 2018.
            if ( contentCount < 2 )
            {
                int errorCode = 2018;
                throw new EncodedException( errorCode, EncodedException.DecodeMessage( errorCode ) );
            }
        }

        /// <summary>
        /// Builds the insert description from the main body, then copies the headline text, its
        /// extracted style key, the section's user id and the headline visibility onto it. The
        /// headline text is read with a null data iterator. Returns null when the main body
        /// produces no insert info.
        /// </summary>
        public InsertInfoBase CreateUserInsertInfo()
        {
            var headlineParagraph = HeadParagraph;
            var headline = headlineParagraph.GetTextString( null, false, false );
            var headlineStyleKey = headlineParagraph.Style;
            var headlineStyle = string.IsNullOrEmpty( headlineStyleKey ) ? "" : Utils.StyleResourceHelper.ExtractKey( headlineStyleKey );
            var insertInfo = MainBodyContent.CreateUserInsertInfo();
            if ( insertInfo != null )
            {
                insertInfo.Headline = headline;
                insertInfo.HeadlineStyle = headlineStyle;
                insertInfo.InsertedId = UserModXamlIdName;
                insertInfo.ShowHeadlinePreview = HeadParagraph.IsVisible;
            }
            return insertInfo;
        }

        /// <summary>
        /// A section that is not user-inserted needs a data node (RtmlIter) to count as resolved.
        /// With recursion, every child must also resolve against the same inner iterator, and the
        /// first failure short-circuits to false.
        /// </summary>
        private bool IsBindingResolvedInner

            (
              bool doRecurse, DataIterator iterInner )
        {
            if ( !IsUserInserted && iterInner.RtmlIter == null ) return false;
            if ( doRecurse )
            {
                foreach ( var content in Contents )
                {
                    if ( !content.IsBindingResolved( true, iterInner ) ) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Public entry that first derives this section's inner iterator, so callers pass their own
        /// outer iterator.
        /// </summary>
        public bool IsBindingResolved

            (
              bool doRecurse, DataIterator iter )
        {
            DataIterator iterInner = GetInnerIterator( iter );
            return IsBindingResolvedInner( doRecurse, iterInner );
        }

        /// <summary>
        /// After the checks, any PostParseXaml entries collected on the inner iterator are appended
        /// to the caller's iterator, so they stay reachable after the inner iterator is discarded.
        /// </summary>
        public void GenerateXamlNode( XElement nodeXaml, DataIterator iter )
        {
            DataIterator iterInner = GetInnerIterator( iter );
            if ( !IsBindingResolvedInner( true, iterInner ) ) return;
            if ( !IsUsedResolved( true, iterInner ) ) return;
            if ( String.IsNullOrEmpty( iterInner.XamlIdName ) ) return;
            // The lazy-add flag is read from the shared LazyGeneration singleton at call time, not
            // stored on the section.
            bool isAddLazily = LazyGeneration.Instance.IsAddLazily;
            Utils.Facility.GenerateXamlNode( nodeXaml, iterInner, isAddLazily );
            iter.PostParseXaml.AddRange( iterInner.PostParseXaml );
        }

        /// <summary>
        /// Wraps all children in a XAML Section element tagged "Content" and named with the
        /// iterator's id; it is added to the parent only after every child has written into it.
        /// Children get the same iterator without any resolution checks here.
        /// </summary>
        public void GenerateXamlContent( XElement nodeXaml, DataIterator iter )
        {
            XElement nodeContent = new XElement( XNamespace.Get( "http://schemas.microsoft.com/winfx/2006/xaml/presentation" ) + "Section" );
            nodeContent.Add( new XAttribute( "Tag", "Content" ), new XAttribute( "Name", iter.XamlIdName ) );
            nodeContent.Add( new XAttribute( "FontSize", "0.0034" ) );
            foreach ( var content in Contents )
            {
                content.GenerateXamlNode( nodeContent, iter );
            }
            nodeXaml.Add( nodeContent );
        }

        /// <summary>
        /// A section contributes nothing to this pass.
        /// </summary>
        public void GenerateXamlMatter( XElement nodeXaml, DataIterator iter )
        {
        }

        public void GenerateBlock( System.Windows.Documents.BlockCollection parentBlocks, DataIterator iter )
        {
        }

        /// <summary>
        /// Adds the section's Fx entries with no level entries, then records the section's id on
        /// the collection. The id is computed the same way GenerateFxEntry computes it.
        /// </summary>
        public void GenerateFxFrameEntry( SolreVex.Report.Fx.Builder builder, SectionEntryCollection entryCollection, DataIterator iter )
        {
            GenerateFxEntry( builder, null, entryCollection.Entries, iter );
            DataIterator iterInner = GetInnerIterator( iter );
            entryCollection.XamlIdName = iterInner.XamlIdName;
        }

        public void GenerateFxEntry( SolreVex.Report.Fx.Builder builder, IList<Fx.Entry> levelEntries, IList<Fx.Entry> entries, DataIterator iter )
        {
            // Honours builder cancellation before any work, so a cancelled build adds nothing for
            // this section.
            if ( builder.IsCancellationRequested ) return;
            DataIterator iterInner = GetInnerIterator( iter );
            if ( !IsBindingResolvedInner( true, iterInner ) ) return;
            if ( !IsUsedResolved( true, iterInner ) ) return;
            if ( String.IsNullOrEmpty( iterInner.XamlIdName ) ) return;
            Fx.Facility.GenerateFxEntry( builder, levelEntries, entries, iterInner );
        }

        public void GenerateDocxElement( OpenXmlElement docxElement, DataIterator iter )
        {
            DataIterator iterInner = GetInnerIterator( iter );
            if ( !IsBindingResolvedInner( true, iterInner ) ) return;
            if ( !IsUsedResolved( true, iterInner ) ) return;
            if ( String.IsNullOrEmpty( iterInner.XamlIdName ) ) return;

            Docx.Facility.GenerateDocxElement( docxElement, iterInner );
        }

        public void GenerateXlsxCell( WorksheetPart worksheetPart, Cell cell, DataIterator iter )
        {
        }

        public string UserModXamlIdName
        {
            get { return userXamlIdName; }
            set { userXamlIdName = value; }
        }

        public int LocalIndex
        {
            get;
            private set;
        }

        public bool IsVisible
        {
            get { return isVisible; }
            private set { isVisible = value; }
        }

        public bool IsEnabled
        {
            get;
            private set;
        }

        public bool IsOutlined
        {
            get { return isOutlined; }
            private set { isOutlined = value; }
        }

        #region IContainer members
        public string GetIdAcronym()
        {
            return "S";
        }
        #endregion

        /// <summary>
        /// The doRecurse flag is not used; only this section's own condition is evaluated against
        /// the iterator's data node.
        /// </summary>
        public bool IsUsedResolved( bool doRecurse, DataIterator iter )
        {

            return IsUsedExpression == null || Utils.Facility.EvaluateCondition( IsUsedExpression, iter.RtmlIter );
        }

        #region Outline members
        public void GenerateOutlineNode( XElement nodeParent, DataIterator iter )
        {
            DataIterator iterInner = GetInnerIterator( iter );
            if ( !IsBindingResolvedInner( true, iterInner ) ) return;
            if ( !IsUsedResolved( true, iterInner ) ) return;
            if ( String.IsNullOrEmpty( iterInner.XamlIdName ) ) return;
            Utils.Facility.GenerateOutlineNode( nodeParent, iterInner );
        }

        /// <summary>
        /// Uses the headline evaluated against the current data node as the outline title. When the
        /// section is neither user-inserted nor bound to a node, a fixed placeholder title is used
        /// instead. Type comes from GetOutlineSectionType, and the id comes from the iterator as
        /// given.
        /// </summary>
        public void GenerateOutlineContent( XElement nodeParent, DataIterator iter, string isChecked, string isEnabled )
        {
            string sectionHeadline = null;

            if ( IsUserInserted ||  iter.RtmlIter != null )
                sectionHeadline = HeadParagraph.GetTextString( iter.RtmlIter, false, false );
            else
                sectionHeadline ="SOMETHING ROTTEN";

            string sectionType = GetOutlineSectionType( iter );
            XElement nodeOutlineContent = new XElement( "Outline" );
            nodeOutlineContent.Add( new XAttribute( "Id", iter.XamlIdName ), new XAttribute( "Title", sectionHeadline ),
                            new XAttribute( "Type", sectionType ), new XAttribute( "IsChecked", isChecked ), new XAttribute( "IsEnabled", isEnabled ) );
            nodeParent.Add( nodeOutlineContent );
        }
        #endregion

        /// <summary>
        /// The binding check receives the outer iterator because IsBindingResolved derives the
        /// inner one itself. The predicate is tried first on the section's own iterator. It is then
        /// tried on a new iterator whose data node is the result of evaluating the main body's
        /// binding XPath relative to that iterator. Returns null when neither matches.
        /// </summary>
        public DataIterator Find( Func<DataIterator, bool> predicate, DataIterator iter )
        {

            DataIterator iterInner = GetInnerIterator( iter );
            if ( !IsBindingResolved( true, iter ) ) return null;
            if ( predicate( iterInner ) ) return iterInner;
            DataIterator iterNew = new DataIterator(){RtmlIter = Utils.Facility.EasyParseXPath( DataBindingXPathExpression,iterInner.RtmlIter, true )

            ,XamlIdName = iterInner.XamlIdName
            ,Container = this};
            if ( predicate( iterNew ) )
            {

                return iterNew;
            }
            return null;
        }

        /// <summary>
        /// WPF counterpart of GenerateXamlContent. The font size is parsed with the invariant
        /// culture so "0.0034" reads the same under any locale decimal separator.
        /// </summary>
        public void GenerateBlockContent( System.Collections.Generic.ICollection<System.Windows.Documents.Block> parentBlocks, DataIterator iter )
        {
            var nodeSection = new System.Windows.Documents.Section()
            {
                Tag = "Content",
                Name = iter.XamlIdName,
                FontSize = double.Parse( "0.0034", CultureInfo.InvariantCulture )
            };
            foreach ( var content in Contents )
            {
                content.GenerateBlock( nodeSection.Blocks, iter );
            }
            parentBlocks.Add( nodeSection );
        }

        /// <summary>
        /// With smart page breaks and no level entries, children write straight into entries. With
        /// level entries, children fill a fresh list that is handed to AddSection with the level
        /// entries and the HasNewPage flag. Without smart page breaks, the section is registered
        /// first and children then write into the caller's lists.
        /// </summary>
        public void GenerateFxContent( SolreVex.Report.Fx.Builder builder, IList<Fx.Entry> levelEntries, IList<Fx.Entry> entries, DataIterator iter )
        {
            if ( Fx.Builder.DoSmartPageBreaks )
            {
                if ( levelEntries == null )
                {
                    GenerateFxContentInner( builder, null, entries, iter );
                }
                else
                {
                    var sectionEntries = new List<Fx.Entry>();
                    GenerateFxContentInner( builder, null, sectionEntries, iter );
                    builder.AddSection( iter.XamlIdName, HasNewPage, levelEntries, sectionEntries );
                }
            }
            else
            {
                builder.AddSection( iter.XamlIdName, HasNewPage );
                GenerateFxContentInner( builder, levelEntries, entries, iter );
            }
        }

        private void GenerateFxContentInner( Fx.Builder builder, IList<Fx.Entry> levelEntries, IList<Fx.Entry> entries, DataIterator iter )
        {
            foreach ( var content in Contents )
            {
                content.GenerateFxEntry( builder, levelEntries, entries, iter );
            }
        }

        /// <summary>
        /// The page break paragraph is appended before any child output, so the section starts on a
        /// new page in the DOCX body.
        /// </summary>
        public void GenerateDocxContent( OpenXmlElement docxElement, DataIterator iterSection )
        {
            if ( HasNewPage )
            {
                docxElement.AppendPageBreakParagraph();
            }
            foreach ( var content in Contents )
            {
                content.GenerateDocxElement( docxElement, iterSection );
            }
        }

        /// <summary>
        /// A root section uses the given iterator directly and skips every resolution check. A
        /// nested section derives its own iterator and returns early on the usual checks.
        /// </summary>
        public void GenerateXlsxContent( WorkbookPart workbookPart, DataIterator iter, bool isRoot )
        {
            DataIterator iterInner = null;
            if ( isRoot )
            {
                iterInner = iter;
            }
            else
            {
                iterInner = GetInnerIterator( iter );
                if ( !IsBindingResolvedInner( true, iterInner ) ) return;
                if ( !IsUsedResolved( true, iterInner ) ) return;
                if ( String.IsNullOrEmpty( iterInner.XamlIdName ) ) return;
            }
            // The sheet name starts as the headline text. An empty result gets a default name, and
            // the name is then passed through illegal-character replacement, trimming and length
            // shortening. Trimming runs before shortening, so the length limit is applied to the
            // trimmed text.
            var sheetName = HeadParagraph.GetTextString( iterInner.RtmlIter, false, false );
            if ( String.IsNullOrEmpty( sheetName ) )
            {
                sheetName = Xlsx.Helper.CreateDefaultSheetName();
            }
            sheetName = Xlsx.Helper.ReplaceIllegalCharsInSheetName( sheetName );
            sheetName = sheetName.Trim();
            sheetName = Xlsx.Helper.ShortenSheetNameToPermissibleLength( sheetName );
            // Names are compared with ordinal ==. A clash with an existing sheet name triggers
            // CreateUniqueSheetName, and a case-only difference does not count as a clash.
            if ( workbookPart.Workbook.Sheets.Elements<Sheet>().FirstOrDefault( s => s.Name == sheetName ) != null )
            {
                sheetName = Xlsx.Helper.CreateUniqueSheetName( sheetName );
            }
            // The id is the current sheet count plus one and also forms the relationship id. For
            // example, with two sheets present the new sheet gets SheetId 3 and relationship
            // "rSheetId3", which then names the added WorksheetPart.
            var sheetId = workbookPart.Workbook.Sheets.Count() + 1;
            var rIdName = "rSheetId" + sheetId.ToString();
            var sheet = new Sheet() { Name = sheetName, SheetId = (UInt32)sheetId, Id = rIdName };
            workbookPart.Workbook.Sheets.Append( sheet );
            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>( rIdName );
            GenerateXlsxWorksheet( worksheetPart, iterInner );
        }

        /// <summary>
        /// Creates an empty worksheet with the relationship and spreadsheet namespace prefixes
        /// declared and assigns it to the part before children write cells. Each child receives a
        /// null cell and the worksheet part.
        /// </summary>
        private void GenerateXlsxWorksheet( WorksheetPart worksheetPart, DataIterator iterInner )
        {
            var worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet();
            worksheet.AddNamespaceDeclaration( "r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships" );
            worksheet.AddNamespaceDeclaration( "x", "http://schemas.openxmlformats.org/spreadsheetml/2006/main" );
            worksheetPart.Worksheet = worksheet;
            var sheetData = new SheetData();
            worksheet.Append( sheetData );

            // Createa rest of contents (skip Headline Paragraph)
            for ( int index = 1; index < Contents.Count; index++ )
            {
                Contents[index].GenerateXlsxCell( worksheetPart, null, iterInner );
            }
        }

        /// <summary>
        /// Branches are tested in order and the first match wins, so MarkParagraph and RefParagraph
        /// are checked before the general Paragraph test. An unmatched main body, including null,
        /// yields an empty string. Non-static tables get their type from the table itself, keyed by
        /// the iterator's id.
        /// </summary>
        private string GetOutlineSectionType( DataIterator iter )
        {
            string sectionType = "";

            if ( IsUserInserted )
            {
                if ( MainBodyContent is MarkParagraph )
                {
                    sectionType = "UserInsertedMark";
                }
                else
                    if ( MainBodyContent is RefParagraph )
                    {

                        sectionType = "UserInsertedRef";
                    }
                    else
                        if ( MainBodyContent is Paragraph )
                        {
                            sectionType = "UserInsertedText";
                        }
                        else
                            if ( MainBodyContent is Image )
                            {
                                sectionType = "UserInsertedImage";
                            }
            }
            else
            {
                if ( MainBodyContent is Paragraph )
                {
                    sectionType = "Paragraph";
                }
                else
                    if ( MainBodyContent is Image )
                    {
                        sectionType = "Image";
                    }
                    else
                        if ( MainBodyContent is Table )
                        {
                            var table = MainBodyContent as Table;
                            if ( table.TableType == TableType.Static )
                            {
                                sectionType = "StaticTable";
                            }
                            else
                            {
                                sectionType = table.FilterAndSorterOutlineType( iter.XamlIdName );
                            }
                        }
                        else
                            if ( MainBodyContent is StaticTable )
                            {
                                sectionType = "StaticTable";
                            }
            }
            return sectionType;
        }

        /// <summary>
        /// Keeps the caller's data node and heritage and points the container at this section. A
        /// user-inserted section uses its stored name as the id; any other section appends its own
        /// id part to the parent's id.
        /// </summary>
        private DataIterator GetInnerIterator( DataIterator iter )
        {
            var iterInner = new DataIterator()
            {
                RtmlIter = iter.RtmlIter,
                XamlIdName = IsUserInserted ? UserModXamlIdName : XamlIdNameHelpers.ConcatenateXamlId( iter.XamlIdName, this ),
                Container = this,
                Heritage = iter.Heritage
            };
            return iterInner;
        }

        /// <summary>
        /// Only the headline and the main body are written, the body only when it implements
        /// IXmlSerialisable, so any further contents are dropped. The Name attribute is always
        /// present for a section that never had a name set, since the default value is an empty
        /// string rather than null.
        /// </summary>
        public XElement SerializeToXElement()
        {
            XElement result = new XElement( "Section" );
            if ( UserModXamlIdName != null )
            {
                result.Add( new XAttribute( "Name", UserModXamlIdName ) );
            }
            result.Add( HeadParagraph.SerializeToXElement() );
            var xmlProductElement = MainBodyContent as IXmlSerialisable;
            if ( xmlProductElement != null )
            {
                result.Add( xmlProductElement.SerializeToXElement() );
            }
            return result;
        }
    }
}
