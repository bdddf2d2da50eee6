/*
 * Builds an OutlineItem tree from an XML root and offers collection by level, forward and reverse
 * depth-first searches, and a startup command that adjusts check state. The root is the only
 * member of FirstGeneration, which the searches and the command iterate. Each search returns the
 * first item matching its predicate, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Linq;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
	public class RowColumnCount
	{
		public int					RowCount;
		public int					ColumnCount;
	}

	public class OutlineTree
	{
		public OutlineItem RootItem
		{
			get { return rootItem; }
			private set { rootItem = value; }
		}
		public ObservableCollection<OutlineItem> FirstGeneration
		{
			get { return firstGeneration; }
			private set { firstGeneration = value; }
		}
		public OutlineTree(XElement root)
		{
			RootItem = new OutlineItem(root);
			RootItem.IsEnabled = Flags.IsEnabledOutlineRoot;

			FirstGeneration = new ObservableCollection<OutlineItem>();
			FirstGeneration.Add(RootItem);

			initialCheckedStateCommand = new InitialCheckedStateCommand(this);
		}

		/// <summary>
		/// Entry n lists every item at depth n. For example, level 2 gives {0: [root], 1: the
		/// root's children, 2: their children}. A level of 0 or less returns only the root.
		/// </summary>
		public Dictionary<int, List<OutlineItem>> CollectItemsUpToLevel(int level)
		{
			Dictionary<int, List<OutlineItem>> items = new Dictionary<int, List<OutlineItem>>();

			// level 0 contains the root
			items.Add(0, new List<OutlineItem>());
			items[0].Add(RootItem);

			for (int i = 1; i <= level; i++)
			{
				items.Add(i, new List<OutlineItem>());
				foreach (OutlineItem item in items[i - 1])
				{
					items[i].AddRange(item.Children);
				}
			}
			return items;
		}
		// at application startup set checked state of all outline items to false unless they specifically say they're checked
		public ICommand InitialCheckedCommand
		{
			get { return initialCheckedStateCommand; }
		}
		private class InitialCheckedStateCommand : ICommand
		{
			public InitialCheckedStateCommand(OutlineTree outlineTree)
			{
				this.outlineTree = outlineTree;
			}
			public bool CanExecute(object parameter)
			{
				return true;
			}
			/// <summary>
			/// CanExecute is always true, so subscribers are never stored and no change is raised.
			/// </summary>
			event	EventHandler		ICommand.CanExecuteChanged { add { } remove { } }
			public void Execute(object parameter)
			{
				outlineTree.PerformInitialChecked();
			}
			private readonly OutlineTree	outlineTree;
		}

		// at application startup set checked state of all outline items to false unless they specifically say they're checked
		void PerformInitialChecked()
		{
			foreach (OutlineItem item in FirstGeneration)
			{
				FindUncheckedOutlineItem(item);
			}
		}
		/// <summary>
		/// Only items whose IsChecked already equals false are assigned false, and their subtrees
		/// are not visited. Items that are true or null stay unchanged, and their children are
		/// searched.
		/// </summary>
		void FindUncheckedOutlineItem(OutlineItem item)
		{
			if (item.IsChecked.Equals(false))
			{
				item.IsChecked = false;
			}
			else
			{
				foreach (OutlineItem child in item.Children)
				{
					FindUncheckedOutlineItem(child);
				}
			}
		}

		public OutlineItem FindOutlineItemByID(string itemId)
		{
			// With duplicate IDs, the one found first in parent-before-child, first-child-first
			// order is returned.
			Func<OutlineItem, bool> predicate = item => item.ID == itemId;
			return FindOutlineItem(predicate);
		}

		public OutlineItem FindOutlineItem(Func<OutlineItem, bool> predicate)
		{
			foreach (OutlineItem item in FirstGeneration)
			{
				OutlineItem outlineItem = SearchItem(item, predicate);
				if (outlineItem != null)
				{
					return outlineItem;
				}
			}
			return null;
		}

		OutlineItem SearchItem(OutlineItem item, Func<OutlineItem, bool> predicate)
		{
			if (predicate(item))
			{
				return item;
			}
			else
			{
				foreach (OutlineItem childItem in item.Children)
				{
					OutlineItem result = SearchItem(childItem, predicate);
					if (result != null)
					{
						return result;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Siblings are visited last to first, but each parent is still tested before its children,
		/// so a matching ancestor is returned ahead of any matching descendant.
		/// </summary>
		public OutlineItem ReverseFindOutlineItem(Func<OutlineItem, bool> predicate)
		{
			for (int i = FirstGeneration.Count - 1; i >= 0; --i)
			{
				OutlineItem item = FirstGeneration[i];
				OutlineItem outlineItem = ReverseSearchItem(item, predicate);
				if (outlineItem != null)
				{
					return outlineItem;
				}
			}
			return null;
		}

		OutlineItem ReverseSearchItem(OutlineItem item, Func<OutlineItem, bool> predicate)
		{
			if (predicate(item))
			{
				return item;
			}
			else
			{
				Collection<OutlineItem> children = item.Children;
				for (int i = children.Count - 1; i >= 0; --i)
				{
					OutlineItem childItem = children[i];
					OutlineItem result = ReverseSearchItem(childItem, predicate);
					if (result != null)
					{
						return result;
					}
				}
				return null;
			}
		}

		private OutlineItem						rootItem;
		private readonly	ICommand			initialCheckedStateCommand;
		private ObservableCollection<OutlineItem>	firstGeneration;
	}
}
