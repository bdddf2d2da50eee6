using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolreVex.Report.Utils
{
	internal static class Highlighter
	{
		/// <summary>
		/// Backgrounds as they were before tinting. A highlight channel of 0 (pure yellow has no
		/// blue) wipes that channel, so only the kept brush can give it back.
		/// </summary>
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<TextElement, Brush> untintedBackgrounds =
			new System.Runtime.CompilerServices.ConditionalWeakTable<TextElement, Brush>();

		/// <summary>
		/// Tints every text element in the logical subtree below and including the node.
		/// </summary>
		public static void HighlightNode(DependencyObject selectedNode, SolidColorBrush highlightBrush)
		{
			Action<TextElement> tint = te => TintTextElement(te, highlightBrush);
			LogicalTree.ActDown(selectedNode, (i => TintOrBleach(i, tint)));
		}

		public static void FadeNode(DependencyObject highlightedNode, SolidColorBrush highlightBrush)
		{
			Action<TextElement> bleach = te => BleachTextElement(te, highlightBrush);
			LogicalTree.ActDown(highlightedNode, (i => TintOrBleach(i, bleach)));
		}

		/// <summary>
		/// All three branches hand over the item as a TextElement. Items that are not text elements
		/// arrive as null and are ignored.
		/// </summary>
		public static void TintOrBleach(object item, Action<TextElement>  tintingOrBleaching)
		{
			if (item is TableRowGroup)
			{
				TableRowGroup rowGroup = item as TableRowGroup;
				tintingOrBleaching(rowGroup as TextElement);
			}
			else if (item is System.Windows.Documents.Block)
			{
				Block block = item as Block;
				tintingOrBleaching(block as TextElement);
			}
			else
			{
				TextElement textElement = item as TextElement;
				tintingOrBleaching(textElement);
			}
		}
		/// <summary>
		/// Channels are multiplied in scRGB, e.g. a background red of 0.8 with a highlight red of
		/// 0.5 gives 0.4. Elements without a background are left as they are, because
		/// blendSingleRunColor is false.
		/// </summary>
		public static void TintTextElement(TextElement textElement, SolidColorBrush highlightBrush)
		{
			bool blendSingleRunColor = false;

			if (null != textElement)
			{
				//
				// Tint an element that has no background - for example named elements of converted tables
				//
				if (null == textElement.Background)
				{
					if (blendSingleRunColor)
					{
						textElement.Background = highlightBrush;
					}
					return;
				}
				//
				// Tint a TextElement that has a simple SolidColorBrush
				// 
				if (textElement.Background is System.Windows.Media.SolidColorBrush)
				{
					var background = textElement.Background as System.Windows.Media.SolidColorBrush;
					float alpha = background.Color.ScA * highlightBrush.Color.ScA;
					float red = background.Color.ScR * highlightBrush.Color.ScR;
					float green = background.Color.ScG * highlightBrush.Color.ScG;
					float blue = background.Color.ScB * highlightBrush.Color.ScB;
					untintedBackgrounds.AddOrUpdate(textElement, background);
					textElement.Background = new SolidColorBrush(System.Windows.Media.Color.FromScRgb(alpha, red, green, blue));
				}
			}
		}
		/// <summary>
		/// A tinted element gets its kept background back. Otherwise dividing by the highlight
		/// channels reverses the multiplication done when tinting, e.g. 0.4 / 0.5 gives back 0.8.
		/// </summary>
		public static void BleachTextElement(TextElement textElement, SolidColorBrush highlightBrush)
		{
			if (null != textElement)
			{
				//
				// Bleach an element that has an SolidColorBrush background - for example one of the TableCell elements of a table
				//
				if (textElement.Background != null)
				{
					if (textElement.Background is System.Windows.Media.SolidColorBrush)
					{
						// This is a reference comparison. Only the very brush instance that was
						// assigned is cleared.
						if (textElement.Background == highlightBrush)
						{
							textElement.Background = null; 
							return;
						}
						if (untintedBackgrounds.TryGetValue(textElement, out Brush untinted))
						{
							untintedBackgrounds.Remove(textElement);
							textElement.Background = untinted;
							return;
						}
						var background = textElement.Background as System.Windows.Media.SolidColorBrush;
						float alpha = background.Color.ScA / highlightBrush.Color.ScA;
						float red = background.Color.ScR / highlightBrush.Color.ScR;
						float green = background.Color.ScG / highlightBrush.Color.ScG;
						float blue = background.Color.ScB / highlightBrush.Color.ScB;
						textElement.Background = new SolidColorBrush(System.Windows.Media.Color.FromScRgb(alpha, red, green, blue));
					}
				}
			}
		}
	}
}
