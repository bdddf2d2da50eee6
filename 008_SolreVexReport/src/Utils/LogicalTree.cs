/*
 * Walks the WPF logical tree. It applies an action to a node and then to all its descendants,
 * depth first with each parent before its children, or to all its ancestors up to the root. Items
 * that are not DependencyObjects, such as strings, are acted on but not descended into.
 */
using System;
using System.Windows;

namespace SolreVex.Report.Utils
{
	public static class LogicalTree
	{
		public static void ActDown(object current, Action<object> action)
		{
			action(current);

			DependencyObject dpo = current as DependencyObject;
			if (dpo != null)
			{
				foreach (var i in LogicalTreeHelper.GetChildren(dpo))
				{
					ActDown(i, action);
				}
			}
		}

		public static void ActUp(object current, Action<object> action)
		{
			action(current);

			DependencyObject dpo = current as DependencyObject;
			if (dpo != null)
			{
				// NB: GetParent() not to be confused with System.Windows.Media.VisualTreeHelper.GetParent()
				object parent = LogicalTreeHelper.GetParent(dpo);
				if(null != parent)
				{
					ActUp(parent, action);
				}
			}
		}
	}
}
