/*
 * Helpers that build report FlowDocuments either as XAML XElement trees or as live WPF Block
 * objects, and swap regenerated blocks into a document that is already shown. GenerateXamlNode and
 * GenerateBlock first look up a user modification by xaml id in App.DataModel.Configuration, then
 * fall back to the layout container's own visibility. In place of hidden or deferred content they
 * emit a small tagged Section proxy, and deferred items are queued as iterator clones in
 * LazyGeneration. A second group resolves "{Binding ... XPath=...}" texts against the current RTML
 * iterator, the result data root, or a named external source whose iterator pair is kept and
 * rewritten in shared configuration. The rest evaluates condition strings, parses numbers, and
 * turns '@'-prefixed header text with '#{...}' markup into subscript and superscript Runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using SolreVex.Report.Tools;

namespace SolreVex.Report.Utils
{
	/// <summary>
	/// Every member is static and most read or write App-wide state (DataModel.Configuration,
	/// GeneratorModule), so that state must be set up before these methods are called.
	/// </summary>
	internal static class Facility
	{
		// 1 - create DataIterator that allow RTMLroot nodes access
		public static Report.LayoutElements.DataIterator CreateRootDataIterator(XPathNodeIterator rtmlRootIter)
		{
			// The root iterator has no XamlIdName and no Container; it serves only as the start
			// point handed to Find.
			LayoutElements.DataIterator dataIteratorRoot = new Report.LayoutElements.DataIterator
			{
				RtmlIter = rtmlRootIter,
				XamlIdName = null,
				Container = null
			};

			return dataIteratorRoot;
		}




		// 2 - id only exist in result data
		public static string GetIdThroughResultDataFile(XmlNode rtmlNode)
		{
			// A fresh root iterator over the data file root is built on each call, so the search
			// always starts from the top of the result data, not from any current position.
			LayoutElements.DataIterator dataIteratorRoot = CreateRootDataIterator( App.DataModel.Configuration.DataFileRootIterator );
			Func<LayoutElements.DataIterator, bool> match = delegate ( LayoutElements.DataIterator di )
			{
				// The match is by reference identity of the underlying XmlNode, not by content.
				// The cast needs a navigator that implements IHasXmlNode.
				return ( di != null && di.RtmlIter != null && ( (IHasXmlNode) di.RtmlIter.Current ).GetNode() == rtmlNode );
			} ;

			LayoutElements.DataIterator dataIteratorFound = null;
			// Sections are searched in configuration order and the first hit wins, so a node
			// reached under several containers yields the earliest section's id. The result is
			// null when no section finds it.
			foreach ( var section in App.DataModel.Configuration.LayoutContainers )
			{
				dataIteratorFound = section.Find( match, dataIteratorRoot );
				if ( dataIteratorFound != null )
					break;
			}

			if ( dataIteratorFound != null )
				return dataIteratorFound.XamlIdName;

			return null;
		}



		///////////////////////////////////////////////////////////////////////////////////




		// when content in this node exceed limit, we need create a proxy node to respond node.
		public static void GenerateXamlNodeLayoutProxy(XElement nodeXaml, string xamlIdName, string tag = "InLayout")
		{
			// The proxy is put in the WPF presentation namespace so XamlReader parses it as a
			// Section. Its Name is the xaml id, so name lookups such as FindBlock can locate it
			// later.
			XElement childSection = new XElement("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}" + "Section",
				new XAttribute("Name", xamlIdName),
				new XAttribute("FontSize", "0.0034"));

			childSection.Add(new XAttribute("Tag", tag));
			nodeXaml.Add(childSection);
		}

		/// <summary>
		/// Object-building twin of GenerateXamlNodeLayoutProxy, with the same name, font size and
		/// tag, so the XAML path and the Block path give matching trees. Parsing with
		/// InvariantCulture keeps the decimal point independent of the user's locale.
		/// </summary>
		public static void GenerateBlockLayoutProxy(BlockCollection blocks, string xamlIdName, string tag = "InLayout")
		{
			Section section = new Section()
			{
				Name = xamlIdName,
				FontSize = double.Parse( "0.0034", CultureInfo.InvariantCulture ),
				Tag = tag
			};

			blocks.Add( section );
		}

		/// <summary>
		/// For a modified node the order is: the modification's before-nodes, then a proxy or the
		/// real content, then its after-nodes, so user-inserted content surrounds the element
		/// either way. A hidden modification yields a proxy only while IsFirstOpen is true; after
		/// that, content is built or deferred as if it were visible.
		/// </summary>
		public static void GenerateXamlNode(XElement nodeXaml, Report.LayoutElements.DataIterator iter, bool addLazily = false)
		{
			string xamlIdName = iter.XamlIdName;
			Report.UserModifications.UserModification userModification;
			if ( App.DataModel.Configuration.ModificationHolder.TryGetValue( xamlIdName, out userModification ) )
			{
				userModification.GenerateXamlNodesBefore( nodeXaml, iter );

				if ( App.DataModel.Configuration.IsFirstOpen && !userModification.IsVisible )
					GenerateXamlNodeLayoutProxy( nodeXaml, xamlIdName );
				else if ( addLazily )
				{
					// A clone is queued so the stored entry keeps the current position even if
					// iter moves afterward, and the named proxy stands in the tree in place of the
					// content.
					LazyGeneration.Instance.LazyIterators.Add( iter.Clone() );
					GenerateXamlNodeLayoutProxy( nodeXaml, xamlIdName );
				}
				else
					iter.Container.GenerateXamlContent( nodeXaml, iter );

				userModification.GenerateXamlNodesAfter( nodeXaml, iter );
			}
			else
			{
				// Without a modification only the container's IsVisible decides. A hidden
				// container always gets a proxy regardless of IsFirstOpen, and this check comes
				// before addLazily, so hidden items are never queued.
				if ( !iter.Container.IsVisible == true )
				{
					GenerateXamlNodeLayoutProxy( nodeXaml, xamlIdName );
					return;
				}

				if ( addLazily )
				{
					LazyGeneration.Instance.LazyIterators.Add( iter.Clone() );
					GenerateXamlNodeLayoutProxy( nodeXaml, xamlIdName );
					return;
				}

				iter.Container.GenerateXamlContent( nodeXaml, iter );
			}
		}

		/// <summary>
		/// Mirrors GenerateXamlNode step for step but appends Block objects to parentBlocks instead
		/// of XElements. Both must be changed together to keep the two output paths alike.
		/// </summary>
		public static void GenerateBlock(BlockCollection parentBlocks, Report.LayoutElements.DataIterator iter, bool addLazily = false)
		{
			string xamlIdName = iter.XamlIdName;
			Report.UserModifications.UserModification userModification;
			if ( App.DataModel.Configuration.ModificationHolder.TryGetValue( xamlIdName, out userModification ) )
			{
				userModification.GenerateBlocksBefore( parentBlocks, iter );

				if ( App.DataModel.Configuration.IsFirstOpen && !userModification.IsVisible )
					GenerateBlockLayoutProxy( parentBlocks, xamlIdName );
				else if ( addLazily )
				{
					LazyGeneration.Instance.LazyIterators.Add( iter.Clone() );
					GenerateBlockLayoutProxy( parentBlocks, xamlIdName );
				}
				else
					iter.Container.GenerateBlockContent( parentBlocks, iter );

				userModification.GenerateBlocksAfter( parentBlocks, iter );
			}
			else
			{
				if ( !iter.Container.IsVisible )
				{
					GenerateBlockLayoutProxy( parentBlocks, xamlIdName );
					return;
				}

				if ( addLazily )
				{
					LazyGeneration.Instance.LazyIterators.Add( iter.Clone() );
					GenerateBlockLayoutProxy( parentBlocks, xamlIdName );
					return;
				}

				iter.Container.GenerateBlockContent( parentBlocks, iter );
			}
		}


		///////////////////////////////////////////////////////////////////////////////////

		// generate content for navigation panel
		public static void GenerateOutlineNode(XElement nodeParent, Report.LayoutElements.DataIterator iter)
		{
			// Unlike content generation, outline entries are produced for hidden items too. They
			// are only marked with a visibility string from Bool.ToCapitalFirst, taken from the
			// modification when one exists and from the container otherwise.
			string xamlIdName = iter.XamlIdName;
			Report.UserModifications.UserModification userModification;
			if ( App.DataModel.Configuration.ModificationHolder.TryGetValue( xamlIdName, out userModification ) )
			{
				userModification.GenerateOutlineNodesBefore( nodeParent, iter );

				// use modified visibility
				string isVisible = Bool.ToCapitalFirst( userModification.IsVisible );
				GenerateOutlineNodeSelf( nodeParent, iter, isVisible );

				userModification.GenerateOutlineNodesAfter( nodeParent, iter );
			}
			else
			{
				// use visibility of the container
				string isVisible = Bool.ToCapitalFirst( iter.Container.IsVisible );
				GenerateOutlineNodeSelf( nodeParent, iter, isVisible );
			}
		}

		private static void GenerateOutlineNodeSelf(XElement nodeParent, Report.LayoutElements.DataIterator iter, string isVisible)
		{
			string isEnabled = Bool.ToCapitalFirst( iter.Container.IsEnabled );
			// Containers with IsOutlined false add no entry of their own, although a
			// modification's before and after outline nodes are still generated around them.
			if ( iter.Container.IsOutlined )
				iter.Container.GenerateOutlineContent( nodeParent, iter, isVisible, isEnabled );
		}

		/// <summary>
		/// Same name, tiny font size and Tag pattern as the layout proxies, but the tag comes from
		/// the caller and the Section is returned instead of being added.
		/// </summary>
		public static Section GeneratePlaceholderSection(string xamlIdName, string placeholderTag)
		{
			Section s = new Section()
			{
				Name = xamlIdName,
				Tag = placeholderTag,
				FontSize = 0.0034
			};

			return s;
		}

		public static bool StartsWithSpecialCharacter(string text)
		{
			// Only an '@' at index 0 marks text for special parsing; null and empty text give
			// false.
			return !string.IsNullOrEmpty( text ) && text[0] == '@';
		}

		public static bool ContainsSubsetCharacter(string originText)
		{
			// The text starts with a special character, which is removed at first.
			int index = originText.Remove( 0, 1 ).IndexOf( '#' );
			var isContains = index != -1;

			return isContains;
		}

		// it is temp method, for special case import element.
		static public bool ExtractImportElement(string originalText, out String importantText)
		{
			// default value
			importantText = originalText;

			// The output is always the input unchanged and the return is always false, so callers
			// take their not-extracted path.
			return false;
		}

		/// <summary>
		/// Parses the new XAML, detaches its first block, optionally re-points that block's styles
		/// at the old document's resources, and then replaces the block with the same Name in
		/// flowDocOld.
		/// </summary>
		public static void ExchangeBlockInFlowDoc(FlowDocument flowDocOld, string flowDocNewText, bool exchangeStyles, BlockFinder blockFinder = null)
		{
			FlowDocument flowDocNew = XamlReader.Parse( flowDocNewText ) as FlowDocument;

			ResourceDictionary resourcesOld = flowDocOld.Resources;
			ResourceDictionary resourcesNew = flowDocNew.Resources;
			Block block = flowDocNew.Blocks.FirstBlock;
			// A WPF element can have only one logical parent, so the block must leave flowDocNew
			// before it can be inserted into flowDocOld.
			flowDocNew.Blocks.Remove( block );

			if ( exchangeStyles )
				RebindStyleResources( block, resourcesNew, resourcesOld );

			ReplaceBlockInFlowDoc( block, flowDocOld, blockFinder );
		}

		/// <summary>
		/// Runs two passes over the block's logical tree. The first records, for each
		/// FrameworkContentElement, the key in resourcesOfBlock that holds the very Style object it
		/// uses (reference equality). The second sets each recorded element's Style to the entry
		/// with the same key in resourcesToBind. Keys absent from resourcesToBind leave the old
		/// style in place.
		/// </summary>
		public static void RebindStyleResources(Block block, ResourceDictionary resourcesOfBlock, ResourceDictionary resourcesToBind)
		{
			ResourceDictionary resourcesFromBlock = block.Resources;

			// save style names
			Dictionary<FrameworkContentElement, string> styleNames = new Dictionary<FrameworkContentElement, string>();
			var saveStyleNames = new Action<object>( delegate ( object item )
			{
				var elem = item as FrameworkContentElement;
				if ( elem != null )
				{
					// The first matching key wins, so if two keys hold the same Style object, the
					// key that comes first in enumeration is recorded.
					foreach ( string key in resourcesOfBlock.Keys )
					{
						Style style = resourcesOfBlock[ key ] as Style;
						if ( style != null && style == elem.Style )
						{
							styleNames.Add( elem, key );
							break;
						}
					}
				}
			} );
			// All names are collected before any Style is changed, so the rebind pass works only
			// from this map and not from half-updated styles.
			LogicalTree.ActDown( block, saveStyleNames );

			// rebind styles in resource
			var rebindStyles = new Action<object>( delegate ( object item )
			{
				var elem = item as FrameworkContentElement;
				string styleName;
				if ( elem != null && styleNames.TryGetValue( elem, out styleName ) )
				{
					if ( resourcesToBind.Contains( styleName ) )
					{
						Style style = resourcesToBind[ styleName ] as Style;
						elem.Style = style;
					}
				}
			} );
			LogicalTree.ActDown( block, rebindStyles );
		}

		/// <summary>
		/// Looks up the target by blockReplacement.Name, through blockFinder first and then by
		/// LogicalTreeHelper. The swap happens only when the target's parent is a Section,
		/// TableCell or FlowDocument. For any other parent the result is null, and blockFinder is
		/// updated only after an actual swap. The return value is the block that was removed.
		/// </summary>
		public static Block ReplaceBlockInFlowDoc(Block blockReplacement, FlowDocument flowDoc, BlockFinder blockFinder = null)
		{
			Block blockExpulsed = null;
			if ( blockFinder != null )
				blockExpulsed = blockFinder.FindBlock( flowDoc, blockReplacement.Name );

			if ( blockExpulsed == null )
				blockExpulsed = (Block) LogicalTreeHelper.FindLogicalNode( flowDoc, blockReplacement.Name );

			Section section = blockExpulsed.Parent as Section;
			if ( section != null )
			{
				ReplaceBlockInBlocks( blockExpulsed, blockReplacement, section.Blocks );
			}
			else
			{
				TableCell tableCell = blockExpulsed.Parent as TableCell;
				if ( tableCell != null )
				{
					ReplaceBlockInBlocks( blockExpulsed, blockReplacement, tableCell.Blocks );
				}
				else
				{
					FlowDocument flowDocument = blockExpulsed.Parent as FlowDocument;
					if ( flowDocument != null )
					{
						ReplaceBlockInBlocks( blockExpulsed, blockReplacement, flowDocument.Blocks );
					}
					else
					{
						blockExpulsed = null;
					}
				}
			}

			if ( blockFinder != null && blockExpulsed != null )
				blockFinder.Update( flowDoc, blockReplacement );

			return blockExpulsed;
		}

		private static void ReplaceBlockInBlocks(Block blockExpulsed, Block blockReplacement, BlockCollection blocks)
		{
			// The replacement keeps the removed block's position. Example: with [A, B, C] and B
			// replaced by X, InsertAfter gives [A, B, X, C] and Remove gives [A, X, C]. A single
			// block is simply cleared and re-added.
			if (blocks.Count == 1)
			{
				blocks.Clear();
				blocks.Add(blockReplacement);
			}
			else
			{
				blocks.InsertAfter(blockExpulsed, blockReplacement);
				blocks.Remove(blockExpulsed);
			}
		}


		#region Xaml
///////////////////////////////////////////////////////////////////////////////////

		public static XElement GenerateXamlNodeFlowDoc()
		{
			// The default and x namespace declarations on the root let children in the
			// presentation namespace serialize without prefixes, which XamlReader.Parse then
			// accepts.
			XElement nodeFlowDoc = new XElement("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}" + "FlowDocument",
				new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"),
				new XAttribute( XNamespace.Xmlns + "x", "http://schemas.microsoft.com/winfx/2006/xaml" ));

			return nodeFlowDoc;
		}

		// default, all style resources are included
		public static XElement GenerateXamlNodeFlowDocWithStyles()
		{
			XElement xamlNode = GenerateXamlNodeFlowDoc();

			// Adds every configured style resource so that style references in the generated
			// content resolve when the text is parsed.
			xamlNode.Add( App.DataModel.Configuration.StyleResources.AllStyles );

			return xamlNode;
		}


		/// <summary>
		/// Needs App.GeneratorModule.DataIteratorAtSearchedId to be set.
		/// SaveOptions.DisableFormatting keeps indentation whitespace from being parsed as document
		/// text. The first block is detached so it can be inserted into another document.
		/// </summary>
		public static Block RegenerateMatterXamlNodeFromLayout()
		{
			XElement nodeFlowDoc = GenerateXamlNodeFlowDocWithStyles();
			App.GeneratorModule.DataIteratorAtSearchedId.Container.GenerateXamlMatter( nodeFlowDoc, App.GeneratorModule.DataIteratorAtSearchedId );
			FlowDocument flowDoc = (FlowDocument) XamlReader.Parse( nodeFlowDoc.ToString( SaveOptions.DisableFormatting ) );
			Block block = flowDoc.Blocks.ElementAt( 0 );
			flowDoc.Blocks.Remove( block );

			return block;
		}


		public static Block RegenerateXamlNodeFromLayout()
		{
			XElement nodeFlowDoc = GenerateXamlNodeFlowDocWithStyles();

			App.GeneratorModule.LongTableIds.Clear();

			var container = App.GeneratorModule.DataIteratorAtSearchedId.Container;
			container.GenerateXamlContent( nodeFlowDoc, App.GeneratorModule.DataIteratorAtSearchedId );

			FlowDocument flowDoc = (FlowDocument) XamlReader.Parse( nodeFlowDoc.ToString( SaveOptions.DisableFormatting ) );

			Block block = flowDoc.Blocks.ElementAt( 0 );

			// The table pass runs while the block is still inside the parsed document. On failure,
			// null is returned and the block is left there.
			bool isSucceed = RegenerateTableFromLayout( container, block );
			if ( !isSucceed )
				return null;

			flowDoc.Blocks.Remove( block );
			flowDoc = null;

			return block;
		}

		/// <summary>
		/// Object-building twin of RegenerateXamlNodeFromLayout: no XAML round trip, and the first
		/// generated block is returned, so the container must generate at least one block.
		/// </summary>
		public static Block RegenerateBlockFromLayout()
		{
			App.GeneratorModule.LongTableIds.Clear();

			var container = App.GeneratorModule.DataIteratorAtSearchedId.Container;
			List<Block> listBlocks = new List<Block>();
			container.GenerateBlockContent( listBlocks, App.GeneratorModule.DataIteratorAtSearchedId );

			Block block = listBlocks.First();

			bool isSucceed = RegenerateTableFromLayout( container, block );
			if ( !isSucceed )
				return null;

			return block;
		}

		/// <summary>
		/// Acts only when the container is a layout Section whose MainBodyContent is a layout
		/// Table. It finds the first WPF Table among the generated Section's direct children, wraps
		/// that table's ToolTip content in a custom-placed ToolTip, and for long tables swaps in a
		/// table built by CreateLongTableFromLayout. It returns false only for a layout Section
		/// with no MainBodyContent; every other case gives true.
		/// </summary>
		private static bool RegenerateTableFromLayout(Report.LayoutElements.IContainer containerAtSearchedId, Block block)
		{
			if ( containerAtSearchedId is Report.LayoutElements.Section)
			{
				Report.LayoutElements.Section section = containerAtSearchedId as Report.LayoutElements.Section;
				if ( section.MainBodyContent == null ) return false;

				if ( section.MainBodyContent is Report.LayoutElements.Table )
				{
					var tableLayout = section.MainBodyContent as Report.LayoutElements.Table;

					// find the table in the generated section
					var sectionFromXaml = block as Section;
					Table tableXaml = null;
					foreach ( Block childBlock in sectionFromXaml.Blocks )
					{
						tableXaml = childBlock as Table;
						if ( tableXaml != null )
							break;
					}

					if ( tableXaml != null )
					{
						// create tooltip
						var atp = new ToolTip
						{
							Content = tableXaml.ToolTip,
							Placement = PlacementMode.Custom
						};
						// The tooltip is built from the generated table before any swap, so a long
						// table receives the same tooltip content.
						App.LayoutsModule.SetToolTipsEvents( atp );

						if ( tableLayout.TableType == LayoutElements.TableType.Long )
						{
							// Bound nodes are resolved relative to the searched id's RTML
							// iterator. The long table is inserted right after the generated one,
							// which is then removed, so it takes the same position.
							XPathNodeIterator iter = EasyParseXPath( tableLayout.DataBindingXPathExpression, App.GeneratorModule.DataIteratorAtSearchedId.RtmlIter, false );
							Table tableLongtable = App.GeneratorModule.CreateLongTableFromLayout( tableLayout, iter );
							sectionFromXaml.Blocks.InsertAfter( tableXaml, tableLongtable );
							sectionFromXaml.Blocks.Remove( tableXaml );
							tableXaml = tableLongtable;
						}


						// add toolTip
						tableXaml.ToolTip = atp;
					}
				}
			}

			return true;
		}
		#endregion



		/// <summary>
		/// Returns true only when every child element has a Tag whose value is not "Placeholder".
		/// Any untagged child or any child tagged "Placeholder" makes it false. Text and comment
		/// nodes are skipped, so an item with no child elements gives true; children that are all
		/// "InLayout" proxies also give true.
		/// </summary>
		public static bool IsPlaceholderNestedItem(XElement nodeNestedItem)
		{
			bool isPlaceholder = true;
			foreach ( XNode i in nodeNestedItem.Nodes() )
			{
				if ( i.NodeType == XmlNodeType.Element )
				{
					XElement item = (XElement) i;
					if ( item.Attribute("Tag") == null || item.Attribute( "Tag" ).Value == "Placeholder" )
					{
						isPlaceholder = false;
						break;
					}
				}
			}

			return isPlaceholder;
		}

		/// <summary>
		/// A loose test: both substrings only need to appear somewhere, in any order, so "{Binding"
		/// followed by any later '}' counts.
		/// </summary>
		public static bool IsBindingXPathExpression(string textXPathExpression)
		{
			if ( string.IsNullOrEmpty( textXPathExpression ) )
				return false;
			

			if ( textXPathExpression.Contains( "{Binding" ) && textXPathExpression.Contains( "}" ) )
				return true;

			return false;
		}

		public static string ParseMultiXPathText(string textXPathExpression, XPathNodeIterator iterRtml)
		{
			List<string> listTextFragment = new List<string>();

			List<int> stackFlower = new List<int>();
			StringBuilder buildText = new StringBuilder();
			for ( int i = 0; i < textXPathExpression.Length; i++ )
			{
				char currentChar = textXPathExpression[ i ];
				if ( currentChar.ToString() == "{" )
				{
					if ( textXPathExpression.Substring( i ).StartsWith( "{Binding" ) )
					{
						if ( stackFlower.Count == 0 )
						{
							// Plain text is flushed only when an outermost binding opens. Text
							// that starts with a binding adds an empty fragment, which resolves to
							// an empty string.
							listTextFragment.Add( buildText.ToString() );
							buildText.Clear();
						}
						stackFlower.Add( i );
					}
					else if ( stackFlower.Count > 0 )
					{
						stackFlower.Add( i );
					}
					else
					{
						buildText.Append( currentChar );
					}
				}
				else if ( currentChar.ToString() == "}" )
				{
					if ( stackFlower.Count > 0 )
					{
						int last = stackFlower.Count - 1;
						int startIndex = stackFlower[last];
						int length = i - startIndex + 1;
						// Closing a nested non-binding brace only pops its index; text is emitted
						// only when the brace pairs with a "{Binding" start.
						if ( textXPathExpression.Substring( startIndex ).StartsWith( "{Binding" ) )
							listTextFragment.Add( textXPathExpression.Substring( startIndex, length ) );
						stackFlower.RemoveAt( last );
					}
					else
					{
						buildText.Append( currentChar );
					}
				}
				else
				{
					if ( stackFlower.Count == 0 )
					{
						buildText.Append( currentChar );
					}
				}
			}

			if ( buildText.Length > 0 )
				listTextFragment.Add( buildText.ToString() );


			StringBuilder result = new StringBuilder();
			foreach ( var item in listTextFragment )
			{
				// An unresolved binding gives null, and StringBuilder.Append of a null string adds
				// nothing, so that fragment simply drops out of the result.
				result.Append( ParseXPathText( item, iterRtml ) );
			}

			return result.ToString();
		}

		/// <summary>
		/// Only texts containing both "{Binding" and "@" are resolved; everything else, plain
		/// fragments included, comes back unchanged. The value is the attribute at the selection's
		/// current node. The result is null when nothing is selected or that node is not an
		/// XmlAttribute.
		/// </summary>
		public static string ParseXPathText(string textXPathExpression, XPathNodeIterator iterRtml)
		{
			string resultText = textXPathExpression;
			// here need parse value
			if ( textXPathExpression.Contains( "{Binding" ) && textXPathExpression.Contains( "@" ) )
			{
				XPathNodeIterator iter = EasyParseXPath( textXPathExpression, iterRtml, false );
				if ( iter == null )
					return null;

				// get attribute name
				XmlAttribute attrNode = ( (IHasXmlNode) iter.Current ).GetNode() as XmlAttribute;
				if ( attrNode == null )
					return null;

				resultText = attrNode.Value;
			}

			return resultText;
		}

		public static XPathNodeIterator EasyParseXPath(string xPathExpression, XPathNodeIterator iterRtml, bool doTry = false)
		{
			if ( string.IsNullOrEmpty( xPathExpression ) ) return iterRtml;

			int startIndex = xPathExpression.IndexOf( "XPath=" ) + "XPath=" .Length;
			int length = xPathExpression.Length - startIndex - "}" .Length;
			string strXPath = xPathExpression.Substring( startIndex, length );

			string ex = "Source={StaticResource ";
			int sourceIndex = xPathExpression.IndexOf( ex );
			XPathNodeIterator result = iterRtml;

			bool isInExternalDataSource = false;

			string sourceName = string.Empty;
			var doubleKey = new KeyValuePair<XPathNodeIterator, XPathNodeIterator>(null, null);
			if ( sourceIndex != -1 )
			{
				// The source name lies between "Source={StaticResource " and the next "},".
				// Example: "{Binding Source={StaticResource Ext}, XPath=Row}" gives "Ext" and the
				// path "Row".
				int numBindingEndIndex = xPathExpression.IndexOf( "}," , sourceIndex );
				sourceName = xPathExpression.Substring( sourceIndex + ex.Length, numBindingEndIndex - sourceIndex - ex.Length );
				
				isInExternalDataSource = App.DataModel.Configuration.MultiExternalDataSourcePairs.TryGetValue( sourceName, out doubleKey );
			}


			// For an external source, Key is the source's own iterator and Value is the iterator
			// last handed out for it, or null. With no Value, the path is selected from Key and
			// the result is stored as Value. Otherwise, if Key's first match has the same
			// non-empty OuterXml as Value's current node, the stored Value is returned without
			// being advanced. If not, the path is selected relative to Value's current node.
			if ( isInExternalDataSource )
			{
				if ( doubleKey.Value == null )
				{
					result = doubleKey.Key.Current.Select( XPathExpression.Compile(strXPath) );
					// KeyValuePair is immutable, so the entry is rewritten by Remove and Add. The
					// stored result is the same object moved by MoveNext below, so the stored
					// Value sits on its first node.
					App.DataModel.Configuration.MultiExternalDataSourcePairs.Remove( sourceName );
					App.DataModel.Configuration.MultiExternalDataSourcePairs.Add( sourceName, new KeyValuePair<XPathNodeIterator, XPathNodeIterator>(doubleKey.Key, result) );
				}
				else
				{
					XPathNodeIterator tempOutter = doubleKey.Key.Current.Select( XPathExpression.Compile( strXPath ) );
					tempOutter.MoveNext();
					if ( tempOutter.Current.OuterXml.Equals( doubleKey.Value.Current.OuterXml ) 
						&& !string.IsNullOrEmpty( tempOutter.Current.OuterXml ) )
					{
						return doubleKey.Value;
					}

					result = doubleKey.Value.Current.Select( XPathExpression.Compile( strXPath ));

					// When Value stands on its last node, the pair is reset to a null Value so the
					// next call starts again from Key.
					if ( doubleKey.Value.CurrentPosition == doubleKey.Value.Count )
					{
						App.DataModel.Configuration.MultiExternalDataSourcePairs.Remove( sourceName );
						App.DataModel.Configuration.MultiExternalDataSourcePairs.Add( sourceName, new KeyValuePair<XPathNodeIterator, XPathNodeIterator>( doubleKey.Key, null)  );
					}
				}
			}
			else if (strXPath.StartsWith("/ResultData"))
			{				
				var expressionNormalResult = XPathExpression.Compile( strXPath );
				result = App.DataModel.Configuration.DataFileRootNavigator.Select( expressionNormalResult );
			}
			else
			{
				result = iterRtml.Current.Select( XPathExpression.Compile(strXPath) );
			}

			// The result is moved onto its first node before being returned, so callers read
			// Current directly. An empty selection gives null, which EvaluateCondition treats as
			// false.
			if ( result != null )
			{
				result.MoveNext();
				if ( result.Count == 0 )
				{
					return null;
				}

				return result;
			}

			return iterRtml;
		}

		/// <summary>
		/// Splits the binding at its first '@'. Example: "{Binding XPath=Item@id}" gives the
		/// relative path "Item" and strAttributeName "id". When '@' comes right after "XPath=", the
		/// path is empty and iter is returned unmoved. A path containing "ResultData" anywhere is
		/// evaluated from the data root.
		/// </summary>
		public static XPathNodeIterator ParseXPath(string strXPathExpression, XPathNodeIterator iter, ref string strAttributeName)
		{
			XPathNodeIterator result = iter;

			int startIndex = strXPathExpression.IndexOf( "XPath=" ) + "XPath=" .Length;
			int endIndex = strXPathExpression.IndexOf( "@" ) + 1;

			// relative route no need to select
			string strRelativeXPath = strXPathExpression.Substring( startIndex, endIndex - startIndex - 1 );
			strAttributeName = strXPathExpression.Substring( endIndex, strXPathExpression.Length - endIndex - 1 );

			if ( startIndex != strXPathExpression.IndexOf( "@" ) )
			{
				if ( strRelativeXPath.Contains( "ResultData" ) )
				{
					XPathExpression expressionResult = XPathExpression.Compile( strRelativeXPath );
					result = App.DataModel.Configuration.DataFileRootNavigator.Select( expressionResult );
				}
				else
				{
					XPathExpression expressionStandard = XPathExpression.Compile( strRelativeXPath );
					result = iter.Current.Select( expressionStandard );
				}

				result.MoveNext();
			}


			// The selection must end on a node named like the path's last step; otherwise the
			// result is null.
			if ( !GetCorrectXPathIterator( result.Current.Name, strRelativeXPath ) )
			{
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Compares the node name with the text after the last '/', or with the whole path when it
		/// has no slash. Example: ("Row", "Table/Row") gives true. An empty path always gives true.
		/// </summary>
		public static bool GetCorrectXPathIterator(string strCurrentName, string strXPath)
		{
			if ( string.IsNullOrEmpty( strXPath ) )
				return true;

			bool isLastXPath = false;

			int lastSlash = strXPath.LastIndexOf( "/" );
			if ( lastSlash == -1 )
			{
				isLastXPath = strCurrentName == strXPath;
			}
			else if ( lastSlash != -1 )
			{
				isLastXPath = strCurrentName == strXPath.Substring( lastSlash + 1, strXPath.Length - lastSlash - 1 );
			}

			return isLastXPath;
		}

		public static string ExtractAttributeInBinding(string bindingText)
		{
			string attributeName = bindingText;
			// remove prefix
			if ( attributeName.StartsWith( "{Binding" ) )
			{
				attributeName = attributeName.Substring( "{Binding" .Length + 1);
			}

			// strip suffix
			if ( !string.IsNullOrEmpty( attributeName ) && attributeName.EndsWith( "}" ) )
			{
				attributeName = attributeName.TrimEnd( "}" [ 0 ] );
			}

			// obtain attribute
			if ( !string.IsNullOrEmpty( attributeName ) && attributeName.LastIndexOf( "@" ) != -1 )
			{
				attributeName = attributeName.Substring( attributeName.LastIndexOf( "@" ) + 1 );
			}

			return attributeName;
		}

		public static bool EvaluateCondition(string condition, XPathNodeIterator iterRtml)
		{
			if ( condition == null )
				return false;

			int indexEvenCharacter = -1;
			for ( int index = 0; index < condition.Length && indexEvenCharacter < 0; index++ )
			{
				if ( condition[ index ] == "{Binding" [ 0 ] )
					indexEvenCharacter--;
				else if ( condition[ index ] == "}" [ 0 ] )
					indexEvenCharacter++;
				else if ( condition[ index ] == '=' && indexEvenCharacter == -1 )
					indexEvenCharacter = index;
			}

			if ( indexEvenCharacter < 0 )
			{
				if ( IsBindingXPathExpression( condition ) )
				{
					return EasyParseXPath( condition, iterRtml, false ) != null;
				}
				else
				{
					if ( condition.ToLower() == "true" )
						return true;
					else if ( condition.ToLower() == "false" )
						return false;	
					
					return false;
				}
			}

			string termLeft = condition.Substring( 0, indexEvenCharacter ).Trim();
			string termRight = condition.Substring( indexEvenCharacter + 1 ).Trim();

			string valueLeft = EvaluateConditionTerm( termLeft, iterRtml );
			string valueRight = EvaluateConditionTerm( termRight, iterRtml );

			// Empty or unresolved sides never compare equal, so "'' = ''" is false.
			if ( !string.IsNullOrEmpty( valueLeft ) && !string.IsNullOrEmpty( valueRight ) )
			{
				return valueLeft == valueRight;
			}

			return false;
		}

		/// <summary>
		/// A binding side yields a value only when its first selected node is an attribute. A
		/// quoted side loses one quote at each end, so "'x'" gives "x". Any other side gives null.
		/// </summary>
		private static string EvaluateConditionTerm(string term, XPathNodeIterator iterRtml)
		{
			string quoteSymbol = '\'' .ToString();
			string quoteSymbolSecond = '\'' .ToString();
			string termValue = null;
			if ( IsBindingXPathExpression( term ) )
			{
				XPathNodeIterator iterXPath = EasyParseXPath( term, iterRtml, false );
				if ( iterXPath != null && iterXPath.Current.NodeType == XPathNodeType.Attribute )
				{
					termValue = iterXPath.Current.Value;
				}
			}
			else if (term.StartsWith(quoteSymbol) && term.EndsWith(quoteSymbolSecond))
			{
				int startIndex = quoteSymbol.Length;
				int len = term.Length - quoteSymbol.Length - quoteSymbolSecond.Length;
				termValue = term.Substring( startIndex, len );
			}

			return termValue;
		}	




		/// <summary>
		/// en-US with NumberStyles.Any accepts thousands separators, currency signs and
		/// parenthesised negatives, independent of the user's culture. So "1,234.5" gives 1234.5
		/// and "(5)" gives -5, which is clamped to 0. Unparsable input gives null.
		/// </summary>
		public static Double? StringToPositiveDouble(string s)
		{
			Double d = Double.NegativeInfinity;
			CultureInfo ci = new CultureInfo("en-US", false);
			bool b = Double.TryParse(s, NumberStyles.Any, ci, out d);
			if (b)
			{
				if (d < 0)
					d = 0;

				return d;
			}
			return null;
		}

		/// <summary>
		/// Shallow: only the element name and its attributes are copied; child nodes and text are
		/// left out.
		/// </summary>
		public static XNode CopyXmlNode(XmlNode xmlNode)
		{
			XElement xElement = new XElement( xmlNode.Name );
			foreach ( XmlAttribute item in xmlNode.Attributes )
			{
				xElement.Add( new XAttribute(item.Name, item.Value) );
			}

			return xElement;
		}


		/// <summary>
		/// Without a '#', the whole text becomes one Normal string after the Grafix tools'
		/// ParseStringWithUnicode. With '#', the text is split on '#' and empty pieces are dropped.
		/// A piece starting with '{' holds a subset part up to its first '}' plus normal text after
		/// it. Example: "H#{_2}O" gives Normal "H", Normal "", Subscript "2" and Normal "O".
		/// </summary>
		public static void ParseStringWithSpecialCharacter(string strOriginText, List<StyledString> listParsedText)
		{
			// I - no special character
			if ( strOriginText.IndexOf( '#' ) == -1 )
			{
				string strParsedText = SolreVex.Grafix.Tools.ParseStringWithUnicode( strOriginText );
				listParsedText.Add( new StyledString( strParsedText, StyledString.StyleType.Normal ) );
			}
			else
			{
				// II - special character, string should be splited
				char[] delimiterHash = new char[] { '#' };
				string[] textsAfterSplitHashes = strOriginText
					.Split( delimiterHash, StringSplitOptions.RemoveEmptyEntries );

				// III.3, IV - 分离significant元素
				foreach ( string textAfterSplitHash in textsAfterSplitHashes )
				{
					// IV.1 - 如果是以左大括号开始，左大小写处理方式不同 
					if ( textAfterSplitHash[ 0 ] == '{' )
					{
						// find the right brace matched with left brace
						int significantCharIndex = textAfterSplitHash.IndexOf( '}' );

						// IV.1.1 - 分离右大括号内左右括号的处理
						ParseStringWithSubset(
							textAfterSplitHash.Substring( 1, significantCharIndex - 1 ), listParsedText );

						// IV.1.2 - 分离右大括号后的处理
						string strNormalText = SolreVex.Grafix.Tools.ParseStringWithUnicode(
							textAfterSplitHash.Substring( significantCharIndex + 1, textAfterSplitHash.Length - significantCharIndex - 1 ) );
						listParsedText.Add( new StyledString( strNormalText, StyledString.StyleType.Normal ) );

					}
					// IV.2 - 普通字符串仍然按照normal类型存储
					else
					{
						string strParsedText = SolreVex.Grafix.Tools.ParseStringWithUnicode( textAfterSplitHash );
						listParsedText.Add( new StyledString( strParsedText, StyledString.StyleType.Normal ) );
					}
				}

			}
		}

		public static void ParseStringWithSubset(string strOrigin, List<StyledString> listParsedText)
		{
			// Fields are split at both '_' and '^' in order, so the second field is always the
			// subscript and the third the superscript. Example: "x_i^2" gives x, subscript i,
			// superscript 2, and "x^2" gives superscript "2".
			if ( strOrigin.IndexOf( '^' ) != -1 && strOrigin.IndexOf( '_' ) == -1 )
				strOrigin = strOrigin.Insert( strOrigin.IndexOf( '^' ), "_" );
			// Fields are set by position, not by which marker precedes them. So "x^2_i" gives
			// subscript "2" and superscript "i", and fields after the third are dropped.
			string[] subsets = strOrigin.Split( new char[] { '_', '^' } );

			// 普通文本
			string strParsedText = SolreVex.Grafix.Tools.ParseStringWithUnicode( subsets[ 0 ] );
			listParsedText.Add( new StyledString( strParsedText, StyledString.StyleType.Normal ) );

			// 下标
			if ( subsets.Length > 1 && !string.IsNullOrEmpty( subsets[ 1 ] ) )
			{
				string strSubScriptText = SolreVex.Grafix.Tools.ParseStringWithUnicode( subsets[ 1 ] );
				listParsedText.Add( new StyledString( strSubScriptText, StyledString.StyleType.Subscript ) );
			}

			// 上标
			if ( subsets.Length > 2 && !string.IsNullOrEmpty( subsets[ 2 ] ) )
			{
				string strSuperScriptText = SolreVex.Grafix.Tools.ParseStringWithUnicode( subsets[ 2 ] );
				listParsedText.Add( new StyledString( strSuperScriptText, StyledString.StyleType.Superscript ) );
			}

		}

		public static string ParseStringWithUnicode(string inputText)
		{
			int unicodeLength = 4;
			string patUnicode = "\\\\u[0-9a-fA-F]{" + unicodeLength + "}";
			string result = Regex.Replace( inputText, patUnicode,
				new MatchEvaluator( delegate ( Match match )
				{
					return ( (char) int.Parse( match.Value.Substring( 2, unicodeLength ), System.Globalization.NumberStyles.HexNumber ) )
						.ToString();
				} )
			);
			return result;
		}

		/// <summary>
		/// For '@'-prefixed text, the prefix is removed and each parsed piece becomes a Run.
		/// Subscript and superscript pieces take the SUBSCRIPT and SUPERSCRIPT resource styles;
		/// normal pieces get no style. Any other text becomes a single plain Run.
		/// </summary>
		public static List<Run> ParseSpecialCharacterAndGenerateRuns(string strHeader)
		{
			var listRun = new List<Run>();
			if ( StartsWithSpecialCharacter( strHeader ) )
			{
				Style headerStyle = FlowDocumentHelper.GetResourceStyle( "HEADER" );

				Style subScriptStyle = FlowDocumentHelper.GetResourceStyle( "SUBSCRIPT" );
				Style superScriptStyle = FlowDocumentHelper.GetResourceStyle( "SUPERSCRIPT" );

				List<StyledString> listHeaderStrings = new List<StyledString>();

				// I - parse the hash subscript header and IV-generate xaml node based on parsed text
				strHeader = strHeader.Remove( 0, 1 );
				ParseStringWithSpecialCharacter( strHeader, listHeaderStrings );

				foreach ( StyledString item in listHeaderStrings )
				{
					Run textRun = null;
					if ( item.Style == StyledString.StyleType.Normal )
					{
						textRun = new Run() { Text = item.Content };
					}
					else if ( item.Style == StyledString.StyleType.Subscript )
					{
						textRun = new Run() { Text = item.Content, Style = subScriptStyle };
					}
					else if ( item.Style == StyledString.StyleType.Superscript )
					{
						textRun = new Run() { Text = item.Content, Style = superScriptStyle };
					}

					if ( textRun != null )
						listRun.Add( textRun );
				}
			}
			else
			{
				listRun.Add( new Run() { Text = strHeader } );
			}

			return listRun;
		}

		/// <summary>
		/// The file goes into ProjectDirectory, and FileMode.Create overwrites an existing file
		/// with the same name.
		/// </summary>
		public static void WriteFlowDocToProjectDir(FlowDocument flowDoc, string fileName)
		{
			string flowDocPath = Path.Combine( App.DataModel.Configuration.ProjectDirectory, fileName );
			using ( FileStream writeStream = new FileStream( @flowDocPath, FileMode.Create ) )
			{
				XmlWriter writer = XmlWriter.Create( writeStream, new XmlWriterSettings { Indent = true } );
				System.Windows.Markup.XamlWriter.Save( flowDoc, writer );
				writeStream.Close();
			}
		}

		/// <summary>
		/// The document's BlockFinder is used only when it belongs to this reader's document. On a
		/// miss, a LogicalTreeHelper name search starts from the reader. The result is null when
		/// nothing is found or the named element is not a Block.
		/// </summary>
		public static Block FindBlock(FlowDocumentReader flowDocReader, string blockName)
		{
			Block block = null;

			if ( App.DataModel.Document.BlockFinder != null && App.DataModel.Document.BlockFinder.FlowDocument == flowDocReader.Document )
				block = App.DataModel.Document.BlockFinder.FindBlock( flowDocReader.Document, blockName );

			if ( block == null )
				block = LogicalTreeHelper.FindLogicalNode( flowDocReader, blockName ) as Block;

			return block;
		}

		/// <summary>
		/// Same lookup as the reader overload, but the name search starts from the FlowDocument
		/// itself.
		/// </summary>
		public static Block FindBlock(FlowDocument flowDoc, string blockName)
		{
			Block block = null;

			if ( App.DataModel.Document.BlockFinder != null && App.DataModel.Document.BlockFinder.FlowDocument == flowDoc )
				block = App.DataModel.Document.BlockFinder.FindBlock( flowDoc, blockName );

			if ( block == null )
				block = LogicalTreeHelper.FindLogicalNode( flowDoc, blockName ) as Block;

			return block;
		}
	}
}
