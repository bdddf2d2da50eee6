/*
 * Keeps a name-to-block cache for one flow document so that named blocks can be found without
 * searching the tree each time. Assigning a different document to FlowDocument rebuilds the cache
 * by handing LogicalTree.ActDown an action that records each Block with a non-empty Name.
 * FindBlock and Update act only when passed the cached document; for any other document FindBlock
 * returns null.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Generic;

namespace SolreVex.Report.Utils
{
	public class BlockFinder // Fast finding of blocks in flow documents
	{
		public System.Windows.Documents.FlowDocument FlowDocument
		{
			get
			{
				return(flowDocument);
			}
			set
			{
				if (value != flowDocument)
				{
					flowDocument = value;
					// The rebuild runs only when a different instance is assigned, so setting the
					// same document again keeps the existing map.
					InitialiseNameToBlockMap();
				}
			}
		}

		void InitialiseNameToBlockMap()
		{
			if (flowDocument != null)
			{
				nameToBlock = new Dictionary<string, Block>();
				Action<object> action =
					item =>
					{
						Block block = item as Block;
						if (block != null)
						{
							string blockName = block.Name;
							if (!string.IsNullOrEmpty(blockName))
							{
								// If two blocks share a name, the one the walk reaches last
								// replaces the earlier entry.
								nameToBlock[blockName] = block;
							}
						}
					};
				LogicalTree.ActDown(flowDocument, action);
			}
			else
			{
				nameToBlock = null;
			}
		}
		public Block FindBlock(FlowDocument flowDoc, string blockName)
		{
			Block block = null;

			if (flowDoc == flowDocument)
			{
				if (nameToBlock != null)
				{
					nameToBlock.TryGetValue(blockName, out block);
				}

				if (block == null)
				{
					// A name missing from the cache falls back to a full logical-tree search of
					// the same document.
					block = (Block)LogicalTreeHelper.FindLogicalNode(flowDoc, blockName);
				}
			}
			return block;
		}
		public void Update(FlowDocument flowDoc, Block blockReplacement)
		{
			// Only names already in the map are replaced; a replacement under a new name is not
			// added.
			if (flowDoc == flowDocument && nameToBlock.ContainsKey(blockReplacement.Name))
			{
				nameToBlock[blockReplacement.Name] = blockReplacement;
			}
		}

		FlowDocument						flowDocument;
		Dictionary<string, Block>			nameToBlock;
	}
}
