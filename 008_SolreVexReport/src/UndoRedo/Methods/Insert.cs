using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Markup;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;
using SolreVex.Report.ViewModel;
using Section = System.Windows.Documents.Section;

namespace SolreVex.Report.UndoRedo.Methods
{
    internal class Insert
    {
        public void Run(InsertInfoBase insertInfo)
        {
            SetOutlineNode(insertInfo);
            
            if (App.DataModel.Configuration.IsFixed)
                SetFxSection(insertInfo);           // New Section should be added to both InserteInfo<>, UserInsertInfo (Not There Yet).
                                                    // I mean INFO for user.
            else
                SetXamlNode(insertInfo);            // New Xaml Node should be added to both FlowDoc & InserteInfo<>.
                                                    // I mean INFO for user.
        }

        //
        // When Document is Fixed (not Xaml Sample Add to FlowDocument.
        private static void SetFxSection( InsertInfoBase insertInfo )
        {
            // If User Insert duplicated ReportCard again, previous inserted Card must drop from UserInsertInfoS.
            if( App.DataModel.Document.UserInsertedInfos.ContainsKey( insertInfo.InsertedId ) )
            {
                App.DataModel.Document.UserInsertedInfos.Remove( insertInfo.InsertedId );
            }

            // Out there to DataModel Document.
            App.DataModel.Document.UserInsertedInfos.Add( insertInfo.InsertedId, insertInfo );
            App.DataModel.Document.IsDocumentModified = true; // Save
        }

        internal static void ReFillCorrespondingUserModifications( InsertInfoBase insertInfo )
        {
            InsertInfoNode insertInfoNode = (InsertInfoNode)insertInfo;

            // Walks back to the head of the Previous chain first, so the forward search below
            // covers every linked node.
            while ( insertInfoNode.Previous != null ) // Move to the first site of Insert node. (Set Into Previous Direction/
            {
                insertInfoNode = insertInfoNode.Previous;
            }

            /*
             * Because Do & Undo can be executed in order.
             * (NOT sort by the inserted order which inserts a report to previous page and another one to "next" page,)
             * So We Should Find Very First Inserted Report( Which We Call "Root").
             */
            while ( insertInfoNode.Next != null ) // Move to Root Node.
            {
                // Pass That Root Node into "Inserted" Node.
                    if ( App.DataModel.Document.InsertedNodeInfos.ContainsValue( insertInfoNode ) )
                    {
                        break;
                    }

                insertInfoNode = insertInfoNode.Next;
            }

            // A fresh modification replaces the stored one, keeping only grouping, filtering and
            // sorting from an existing entry with the same target id.
            UserModification userModification = new UserModification
            {
                IDPath = insertInfo.TargetItemId
            };

            if (App.DataModel.Configuration.ModificationHolder.TryGetValue(insertInfo.TargetItemId, out UserModification defaultModification))
            {
                userModification.GroupBys = defaultModification.GroupBys;
                userModification.Filters = defaultModification.Filters;
                userModification.Sorts = defaultModification.Sorts;
            }

            if ( insertInfoNode.Previous != null ) // If Inserted Start-point exist
            {
                DocumentModule.ConstructInsertBeforeUserModificationList( userModification, insertInfoNode.Previous );
            }

            if ( insertInfoNode.Next != null ) // If Inserted End-point exist.
            {
                DocumentModule.ConstructInsertAfterUserModificationList( userModification, insertInfoNode.Next );
            }

            // The holder is written only when the chosen node has a neighbour; a lone node leaves
            // the stored modification unchanged.
            if ( insertInfoNode.Previous != null || insertInfoNode.Next != null )
            {
                App.DataModel.Configuration.ModificationHolder[ userModification.IDPath ] = userModification; // Update & Save
            }
        }

        private static Section MakeXamlSection(InsertInfoBase infoInsertedBase)
        {
            LayoutElements.Section sectionInserted = infoInsertedBase.CreateUserInsertedSection();

            XDocument xmlDocSection = new XDocument();
            List<Action> postParseBehaviors = new List<Action>();

            XElement flowDocNode = Facility.GenerateXamlNodeFlowDocWithStyles();
            DataIterator iterForIncludeRpt = new DataIterator
            {
                RtmlIter = App.DataModel.Configuration.DataFileRootIterator,
            };

            sectionInserted.GenerateXamlNode(
                    flowDocNode,
                    iterForIncludeRpt ); // Generate XamlNode. - Do not generate ID to ContentElement.

            xmlDocSection.Add(flowDocNode);
            postParseBehaviors.AddRange(iterForIncludeRpt.PostParseXaml);

            // The section is built as XML and parsed inside a whole FlowDocument so that style
            // resources resolve during parsing.
            var flowDoc = XamlReader.Parse(xmlDocSection.ToString(SaveOptions.DisableFormatting)) as FlowDocument;

            Section xamlSectionToIncludeRpt = flowDoc.Blocks.FirstBlock as Section;
            // A block can belong to only one document, so it is detached from the temporary one
            // before being placed in the report.
            flowDoc.Blocks.Remove(xamlSectionToIncludeRpt);

            // Styles parsed against the temporary document's resources are repointed to the live
            // report's resources, which stay after the temporary document is dropped.
            Facility.RebindStyleResources(
                    xamlSectionToIncludeRpt,
                    flowDoc.Resources,
                    App.ReportControl.flowDocReader.Document.Resources);

            // Post parse behaviors
                postParseBehaviors.ForEach(act => { act?.Invoke(); });

            return xamlSectionToIncludeRpt;
        }

        public static void SetXamlNode( InsertInfoBase insertInfo )
        {
            Section iterInclude = MakeXamlSection(insertInfo);

            // When Document is Xaml-style.
            SetFlowDocumentStatus( App.DataModel.Document.UserInsertedInfos, insertInfo, iterInclude );
        }

        protected static Tuple<EInsertDirection, OutlineItem> MakeOutlineParameters(InsertInfoBase infoInsertedBase)
        {
            LayoutElements.Section sectionInserted = infoInsertedBase.CreateUserInsertedSection();

            // Only the first element that GenerateOutlineContent writes under this throwaway
            // parent becomes the outline item.
            XElement elmAdding = new XElement( "Dummy" );

            DataIterator iterator = new DataIterator
            {
                XamlIdName = sectionInserted.UserModXamlIdName
            };
            string strHeaderAdding = "True";
            sectionInserted.GenerateOutlineContent( elmAdding, iterator, infoInsertedBase.IsChecked, strHeaderAdding );
            OutlineItem outNode = new OutlineItem( elmAdding.FirstNode as XElement );

            return new Tuple<EInsertDirection, OutlineItem>(
                infoInsertedBase.InsertDirection,
                outNode );
        }

        protected void SetOutlineNode( InsertInfoBase infoInsertedBase )
        {
            Tuple<EInsertDirection, OutlineItem> triPara = MakeOutlineParameters( infoInsertedBase );
            OutlineItem outnodeTarget = App.DataModel.Document.OutlineTree.FindOutlineItemByID( infoInsertedBase.TargetItemId );

            OutlineItem outNodeReference = GetInsertReferenceNode(infoInsertedBase);
            outNodeReference?.AddNodeCommand.Execute(triPara);
        }

        /// <summary>
        /// Before inserts relative to the Next neighbour and the other direction relative to the
        /// Previous one; returns null when that neighbour is missing, and the caller then adds no
        /// outline node.
        /// </summary>
        protected static OutlineItem GetInsertReferenceNode( InsertInfoBase infoInsertedBase )
        {
            OutlineItem outNodeReference = null;
            if ( infoInsertedBase.InsertDirection == EInsertDirection.Before )
            {
                if ( infoInsertedBase.Next != null ) // ...InsertedBefore( TargetItem, pageInfoInserting ) -> Enter into the Previous
                {
                    outNodeReference = App.DataModel.Document.OutlineTree.FindOutlineItemByID( infoInsertedBase.Next.InsertedId );
                }
            }
            else
            {
                if ( infoInsertedBase.Previous != null ) // ...InsertedAfter( TargetItem, pageInfoInserting ) -> Enter into the Next
                {
                    outNodeReference = App.DataModel.Document.OutlineTree.FindOutlineItemByID( infoInsertedBase.Previous.InsertedId );
                }
            }

            return outNodeReference;
        }

        protected static void SetFlowDocumentStatus(Dictionary<string, InsertInfoBase> dic, InsertInfoBase infoAddingBase, Section sectionInserted )
        {
            String strReference = "";
            // Unlike the outline lookup, a missing neighbour on the chosen side throws here
            // instead of being skipped.
            if( infoAddingBase.InsertDirection == EInsertDirection.Before )
            {
                strReference = infoAddingBase.Next.InsertedId;
            }
            else
            {
                strReference = infoAddingBase.Previous.InsertedId;
            }

            // An unchecked insert shows a placeholder in the document and keeps the built section
            // in UserHiddenDocContents, replacing any earlier entry with the same id.
            if ( string.Equals( infoAddingBase.IsChecked, "true", StringComparison.OrdinalIgnoreCase ) ) // Create Inserted Report if the flag is check.
            {
                AddUserInsertedContentIntoReport( sectionInserted, strReference, infoAddingBase.InsertDirection );
            }
            else // Instead show it up links to the unchecked flag  report.
            {
                AddUserInsertedContentIntoReport( Facility.GeneratePlaceholderSection( infoAddingBase.InsertedId, "Placeholder" ), strReference, infoAddingBase.InsertDirection );

                if ( App.DataModel.Document.UserHiddenDocContents.ContainsKey( infoAddingBase.InsertedId ) )
                {
                    App.DataModel.Document.UserHiddenDocContents.Remove( infoAddingBase.InsertedId );
                }
                App.DataModel.Document.UserHiddenDocContents.Add( infoAddingBase.InsertedId, sectionInserted );
            }
            
            // Remove then Add keeps a single entry per id; Add alone would throw on a repeated id.
            if( dic.ContainsKey( infoAddingBase.InsertedId ) ) // If User Insert duplicated ReportCard again, previous inserted Card must drop from UserInsertInfoS.
            {
                dic.Remove( infoAddingBase.InsertedId );
            }
            
            dic.Add( infoAddingBase.InsertedId, infoAddingBase );
            App.DataModel.Document.IsDocumentModified = true;
        }

        protected static void AddUserInsertedContentIntoReport(Block blockInsertedContent, String strReferenceId, EInsertDirection eDirection)
        {
            // The reference block is found by its logical name and must sit directly inside a
            // Section, or the Parent cast yields null.
            Block blockReference = LogicalTreeHelper.FindLogicalNode(App.ReportControl.flowDocReader.Document, strReferenceId) as Block;
            Section sectParent = blockReference.Parent as Section;

            // Before places the new block before the reference block, the other direction places it
            // after it.
            if (eDirection == EInsertDirection.Before)
            {
                sectParent.Blocks.InsertBefore(blockReference, blockInsertedContent);
            }
            else // case: eDirection == EInsertDirection.After
            {
                sectParent.Blocks.InsertAfter(blockReference, blockInsertedContent);
            }

            blockInsertedContent.BringIntoView();
        }
    }
}
