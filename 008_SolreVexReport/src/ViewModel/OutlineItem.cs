using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.ViewModel
{
	/// <summary>
	/// One node of the outline tree, read from an &lt;Outline Id Title Type IsChecked IsEnabled&gt;
	/// element and its nested &lt;Outline&gt; elements (written by the layout elements'
	/// GenerateOutlineContent and DocumentGenerator.GenerateOutlineDocument).
	/// </summary>
	public class OutlineItem : INotifyPropertyChanged
	{
		public OutlineItem(XElement outlineNode)
		{
			ID = (string)outlineNode.Attribute("Id");
			Name = (string)outlineNode.Attribute("Title");
			type = (string)outlineNode.Attribute("Type");
			isChecked = ParseBool((string)outlineNode.Attribute("IsChecked"));
			isEnabled = ParseBool((string)outlineNode.Attribute("IsEnabled")) ?? true;

			Children = new ObservableCollection<OutlineItem>();
			foreach (XElement childNode in outlineNode.Elements("Outline"))
			{
				OutlineItem child = new OutlineItem(childNode);
				child.Parent = this;
				Children.Add(child);
			}

			addNodeCommand = new AddNodeCommandImpl(this);
			deleteNodeCommand = new DeleteNodeCommandImpl();
		}

		/// <summary>
		/// "True"/"False" in any case; anything else is null.
		/// </summary>
		private static bool? ParseBool(string text)
		{
			if (string.Equals(text, "true", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (string.Equals(text, "false", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			return null;
		}

		/// <summary>
		/// XAML id of the report block this node stands for ("Root" for the tree root).
		/// </summary>
		public string ID { get; }

		/// <summary>
		/// Title shown in the tree.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// "NoType" (root), "Level", "NestedItem", "PositionFrame", "Image", "StaticTable", the
		/// table types of TableHelpers, "UserInsertedText", "UserInsertedImage", "UserInsertedRef",
		/// "UserInsertedMark", ...
		/// </summary>
		public string Type
		{
			get { return type; }
			set { type = value; OnPropertyChanged(nameof(Type)); }
		}

		/// <summary>
		/// Setting true or false passes the value to every descendant. Each parent then takes
		/// the common value of its children, or null when they differ. The value is passed down
		/// even when it does not change, so re-setting an unchecked node unchecks its subtree.
		/// </summary>
		public bool? IsChecked
		{
			get { return isChecked; }
			set { SetIsChecked(value, true, true); }
		}

		private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
		{
			bool changed = isChecked != value;
			isChecked = value;

			if (updateChildren && value.HasValue)
			{
				foreach (OutlineItem child in Children)
				{
					child.SetIsChecked(value, true, false);
				}
			}

			if (updateParent && Parent != null)
			{
				Parent.VerifyCheckState();
			}

			if (changed)
			{
				OnPropertyChanged(nameof(IsChecked));
			}
		}

		private void VerifyCheckState()
		{
			bool? state = null;
			for (int i = 0; i < Children.Count; ++i)
			{
				bool? current = Children[i].IsChecked;
				if (i == 0)
				{
					state = current;
				}
				else if (state != current)
				{
					state = null;
					break;
				}
			}
			SetIsChecked(state, false, true);
		}

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; OnPropertyChanged(nameof(IsEnabled)); }
		}

		/// <summary>
		/// Expanding a node expands its parents too, so the node can be seen and selected.
		/// </summary>
		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
					OnPropertyChanged(nameof(IsExpanded));
				}
				if (isExpanded && Parent != null)
				{
					Parent.IsExpanded = true;
				}
			}
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					OnPropertyChanged(nameof(IsSelected));
				}
			}
		}

		/// <summary>
		/// Null for the root.
		/// </summary>
		public OutlineItem Parent { get; private set; }

		public ObservableCollection<OutlineItem> Children { get; }

		/// <summary>
		/// Parameter Tuple&lt;EInsertDirection, OutlineItem&gt;: the new node is put among this
		/// node's siblings, right before this node for Before and right after it for After.
		/// </summary>
		public ICommand AddNodeCommand
		{
			get { return addNodeCommand; }
		}

		/// <summary>
		/// Parameter: the node to take out of its parent's children.
		/// </summary>
		public ICommand DeleteNodeCommand
		{
			get { return deleteNodeCommand; }
		}

		/// <summary>
		/// Ids of the direct children.
		/// </summary>
		public static string[] CollectChildIds(OutlineItem item)
		{
			return item.Children.Select(child => child.ID).ToArray();
		}

		/// <summary>
		/// Parent, grandparent, ... up to the root.
		/// </summary>
		public List<OutlineItem> CollectParents()
		{
			List<OutlineItem> parents = new List<OutlineItem>();
			for (OutlineItem parent = Parent; parent != null; parent = parent.Parent)
			{
				parents.Add(parent);
			}
			return parents;
		}

		private class AddNodeCommandImpl : ICommand
		{
			public AddNodeCommandImpl(OutlineItem referenceItem)
			{
				this.referenceItem = referenceItem;
			}
			public bool CanExecute(object parameter)
			{
				return true;
			}
			event EventHandler ICommand.CanExecuteChanged { add { } remove { } }
			public void Execute(object parameter)
			{
				Tuple<EInsertDirection, OutlineItem> insertion = (Tuple<EInsertDirection, OutlineItem>)parameter;
				OutlineItem parent = referenceItem.Parent;
				int index = parent.Children.IndexOf(referenceItem);
				if (insertion.Item1 == EInsertDirection.After)
				{
					++index;
				}
				insertion.Item2.Parent = parent;
				parent.Children.Insert(index, insertion.Item2);
			}
			private readonly OutlineItem referenceItem;
		}

		private class DeleteNodeCommandImpl : ICommand
		{
			public bool CanExecute(object parameter)
			{
				return true;
			}
			event EventHandler ICommand.CanExecuteChanged { add { } remove { } }
			public void Execute(object parameter)
			{
				OutlineItem item = (OutlineItem)parameter;
				item.Parent.Children.Remove(item);
				item.Parent = null;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private string type;
		private bool? isChecked;
		private bool isEnabled;
		private bool isExpanded;
		private bool isSelected;
		private readonly ICommand addNodeCommand;
		private readonly ICommand deleteNodeCommand;
	}
}
