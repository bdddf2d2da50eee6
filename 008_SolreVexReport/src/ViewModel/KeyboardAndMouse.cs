/*
 * Builds ribbon control descriptors for the help actions and for preview highlighting, and caches
 * each one in App.ViewModel.DataCollection under a fixed string key while holding
 * App.ViewModel.LockObject. The help commands build a PDF path from the installation directory,
 * fall back to the parent of the report directory, and open the file; the info command shows
 * version details of the executing assembly. The highlight module keeps a color gallery whose
 * selected item drives the split button icon, the report control's highlight state and the color
 * stored in the registry. Reading SelectedColor goes through ColorGallery, so the gallery is built
 * on first use.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SolreVex.Report.Language;
using SolreVex.Report.Output;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
	/// <summary>
	/// Consist open help module which holds available commands.
	/// </summary>
	internal class HelpModule
	{
		/// <summary>
		/// Open help manual.
		/// </summary>
		public ControlData OpenHelpManual
		{
			get
			{
				lock (App.ViewModel.LockObject)
				{
					const string key = "Open Help Manual";
					// Only the first read builds the item, and later reads return the cached
					// instance, so the command and its settings are fixed at first access.
					if (!App.ViewModel.DataCollection.ContainsKey(key))
					{
						App.ViewModel.DataCollection[key] = new MenuItemData
						{
							LabelIsKey = true,
							Label = "MFHGManual",
							LargeImage = AssemblyUri.CreateRelativeUri("Images/help_manual.png"),
							ToolTipTitleIsKey = true,
							ToolTipTitle = "MFHGManualToolTip",
							ToolTipDescriptionIsKey = true,
							ToolTipDescription = "MFHGManualToolTipDescription",
							KeyTipIsKey = true,
							KeyTip = "MFHGManualKeyTip",
							ShortcutKey = new ShortcutKey(Key.F1),
							Command = new DelegateCommand(
								() =>
								{
									string jalrivoDirectoryPath = SolreVex.Utensils.JalrivoRegistry.GetJalrivoInstallationDirectoryPath();

									// The same relative path from the application resources is
									// tried under both base directories.
									string manualRelativePath = App.Current.TryFindResource("ManualRelativePath") as string;
									string path = System.IO.Path.Combine(jalrivoDirectoryPath, manualRelativePath);
									// If the file is not under the installation directory, the
									// path is rebuilt one level above the report directory, and
									// that path is opened without a second existence check.
									if (!System.IO.File.Exists(path))
									{
										path = System.IO.Path.Combine(System.IO.Directory.GetParent(SolreVex.Report.Utils.Registry.GetReportDirectoryPath()).FullName, manualRelativePath);
									}
									SolreVex.Report.Output.Helper.OpenPdfFile(path);
								},
								App.ViewModel.CommandAlwaysCanExecute),
						};
					}
					return App.ViewModel.DataCollection[key];
				}
			}
		}

		/// <summary>
		/// Open help info window which is an about window.
		/// </summary>
		public ControlData OpenHelpInfo
		{
			get
			{
				lock (App.ViewModel.LockObject)
				{
					const string key = "Open Help Info";
					if (!App.ViewModel.DataCollection.ContainsKey(key))
					{
						App.ViewModel.DataCollection[key] = new MenuItemData
						{
							LabelIsKey = true,
							Label = "MFHGInfo",
							LargeImage = AssemblyUri.CreateRelativeUri("Images/help_info.png"),
							ToolTipTitleIsKey = true,
							ToolTipTitle = "MFHGInfoToolTip",
							ToolTipDescriptionIsKey = true,
							ToolTipDescription = "MFHGInfoToolTipDescription",
							KeyTipIsKey = true,
							KeyTip = "MFHGInfoKeyTip",
							Command = new DelegateCommand(
								() =>
								{
									// Version data comes from the file of the executing assembly;
									// the title uses OriginalFilename without its extension, so
									// "Report.exe" gives "About Report".
									System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
									var windowTitle = "About ";
									windowTitle += System.IO.Path.GetFileNameWithoutExtension(fileVersionInfo.OriginalFilename);
									System.Windows.MessageBox.Show(
										"" +
											fileVersionInfo.ProductName + "\n" +
											string.Format("Version {0}", fileVersionInfo.ProductVersion) + "\n" +
											fileVersionInfo.LegalCopyright,
										windowTitle,
										System.Windows.MessageBoxButton.OK,
										System.Windows.MessageBoxImage.Information);

								},
								App.ViewModel.CommandAlwaysCanExecute),
						};
					}
					return App.ViewModel.DataCollection[key];
				}
			}
		}

		/// <summary>
		/// Uses the same lookup and fallback as the manual command but for the reinforcement tables
		/// resource, and it has no shortcut key or key tip.
		/// </summary>
		public ControlData OpenSupplementsReinforcementTables
		{
			get
			{
				lock (App.ViewModel.LockObject)
				{
					const string key = "Open Supplements Reinforcement Tables";
					if (!App.ViewModel.DataCollection.ContainsKey(key))
					{
						App.ViewModel.DataCollection[key] = new MenuItemData
						{
							LabelIsKey = true,
							Label = "MFHSReinforcementTables",
							LargeImage = AssemblyUri.CreateRelativeUri("Images/supplements_reinforcementtables.png"),
							ToolTipTitleIsKey = true,
							ToolTipTitle = "MFHSReinforcementTablesToolTip",
							ToolTipDescriptionIsKey = true,
							ToolTipDescription = "MFHSReinforcementTablesToolTipDescription",
							Command = new DelegateCommand(
								() =>
								{
									string jalrivoDirectoryPath = SolreVex.Utensils.JalrivoRegistry.GetJalrivoInstallationDirectoryPath();

									string reinforcementTablesRelativePath = App.Current.TryFindResource("ReinforcementTablesRelativePath") as string;
									string path = System.IO.Path.Combine(jalrivoDirectoryPath, reinforcementTablesRelativePath);
									if (!System.IO.File.Exists(path))
									{
										path = System.IO.Path.Combine(System.IO.Directory.GetParent(SolreVex.Report.Utils.Registry.GetReportDirectoryPath()).FullName, reinforcementTablesRelativePath);
									}
									SolreVex.Report.Output.Helper.OpenPdfFile(path);
								},
								App.ViewModel.CommandAlwaysCanExecute),
						};
					}
					return App.ViewModel.DataCollection[key];
				}
			}
		}
	}

	/// <summary>
	/// Consist highlighting module which holds available commands and Ustrings.
	/// </summary>
	internal class HighlightModule
	{
		/// <summary>
		/// The first entry is white, which the commands treat as "highlighting off". The sixth
		/// entry comes from the registry default. whiteHtml is static, so it is set before this
		/// instance initializer runs.
		/// </summary>
		readonly ColorHtml[] initialColors = new ColorHtml[]
		{
			whiteHtml,
			(ColorHtml)"#ffe2e6d6",
			(ColorHtml)"#ffc3e5f8",
			(ColorHtml)"#ffa2dafa",
			(ColorHtml)"#ff90b6c8",
			(ColorHtml)Utils.Registry.GetDefaultPreviewHighlightColor(),
			(ColorHtml)"#ffa0cbad",
			(ColorHtml)"#ffacc99e"
		};

		/// <summary>
		/// The color which is used to reset highlighting of text.
		/// </summary>
		static readonly ColorHtml whiteHtml = (ColorHtml)"#ffffffff";

		/// <summary>
		/// Take the selected highlighting color and highlight all locations with text matching the search pattern.
		/// </summary>
		public ControlData SelectColor
		{
			get
			{
				lock (App.ViewModel.LockObject)
				{
					const string key = "Select Highlight Color";
					if (!App.ViewModel.DataCollection.ContainsKey(key))
					{
						// The main button part opens the color dialog. Its icon is rendered from
						// SelectedColor, which forces the gallery to be built first. The button is
						// disabled when startup arguments turn highlighting off.
						App.ViewModel.DataCollection[key] = new SplitButtonData
						{
							LabelIsKey = true,
							Label = "MFPreviewHighlightColor",
							LargeImageSource = RenderLargeImageSource(),
							ToolTipTitleIsKey = true,
							ToolTipTitle = "MFPreviewHighlightColorToolTip",
							ToolTipDescriptionIsKey = true,
							ToolTipDescription = "MFPreviewHighlightColorDescription",
							KeyTipIsKey = true,
							KeyTip = "MFPreviewHighlightColorKeyTip",
							Command = new DelegateCommand(
								() =>
								{
	                                // The order matters here. Editing updates the gallery
	                                // selection first, so the icon, the highlight switch, the
	                                // report color and the stored value all read the new color.
	                                EditSelectedColor();

	                                SelectColor.LargeImageSource = RenderLargeImageSource();
	                                App.ReportControl.EnableHighlight = (SelectedColor != whiteHtml);
	                                App.ReportControl.ChangeHighlightColor(SelectedColor);
	                                StoreSelectedColor();
								},
								App.ViewModel.CommandAlwaysCanExecute),
							IsEnabled = !App.StartupArguments.IsNotHighlighting,
						};
						(App.ViewModel.DataCollection[key] as SplitButtonData).DropDownButtonData.ToolTipTitleIsKey = true;
						(App.ViewModel.DataCollection[key] as SplitButtonData).DropDownButtonData.ToolTipTitle = "MFPreviewHighlightColorToolTip";
						(App.ViewModel.DataCollection[key] as SplitButtonData).DropDownButtonData.ToolTipDescriptionIsKey = true;
						(App.ViewModel.DataCollection[key] as SplitButtonData).DropDownButtonData.ToolTipDescription = "MFPreviewHighlightColorDescription";
					}
					return App.ViewModel.DataCollection[key];
				}
			}
		}

		/// <summary>
		/// Draws a new 32x32 icon at the system default DPI on each call. It has a white panel with
		/// a gray border, a band filled with the selected color from y=6 to y=15, and a line at
		/// y=24.
		/// </summary>
		ImageSource RenderLargeImageSource()
		{
			BitmapImage bitmapSource = new BitmapImage();
			bitmapSource.BeginInit();
			bitmapSource.UriSource = AssemblyUri.CreateAbsoluteUri("Images/highlight_color_pointer.png");
			bitmapSource.EndInit();

			double dpi = Constants.SYSTEM_DEFAULT_DPI;
			RenderTargetBitmap largeImageSource = new RenderTargetBitmap(32, 32, dpi, dpi, PixelFormats.Pbgra32);
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				Brush brush = new SolidColorBrush(Utils.Color.TranslateColorFromHtml(SelectedColor));
				Brush brushBackground = new SolidColorBrush(Colors.White);
				Pen pen = new Pen(new SolidColorBrush(Colors.DarkGray), 1.0);
				drawingContext.DrawRectangle(brushBackground, pen, new System.Windows.Rect(1.0, 2.0, 24.0, 29.0));
				drawingContext.DrawRectangle(brush, pen, new System.Windows.Rect(1.0, 6.0, 24.0, 9.0));
				drawingContext.DrawLine(pen, new System.Windows.Point(1.0, 24.0), new System.Windows.Point(25.0, 24.0));
				// The pointer image is drawn last so that it sits on top of the color swatch.
				drawingContext.DrawImage(bitmapSource, new System.Windows.Rect(0.0, 0.0, 32.0, 32.0));
			}
			largeImageSource.Render(drawingVisual);
			return largeImageSource;
		}

		/// <summary>
		/// The color which currently is selected.
		/// </summary>
		public ColorHtml SelectedColor
		{
			get
			{
				return ((GalleryData<ColorHtml>)ColorGallery).SelectedItem;
			}
		}

		/// <summary>
		/// Edit the selected color manually with wpf or windows forms color dialog.
		/// </summary>
		void EditSelectedColor()
		{
			// The dialog starts at the current gallery color. Its result is adjusted before any
			// selection changes.
			ColorHtml initial = ((GalleryData<ColorHtml>)ColorGallery).SelectedItem;
			System.Windows.Media.Color before = Utils.Color.TranslateColorFromHtml(initial);
			System.Windows.Media.Color after = before;
			var color = Utils.Color.CallColorDialog(initial.ToString());
			// A null result leaves the color unchanged, so nothing is selected.
			if (color == null)
			{
				after = before;
			}
			else if (IsTooDark(color.Value))
			{
				// Zero channels are raised: alpha 0 becomes 255 and any zero RGB channel becomes
				// 1. For example, opaque pure red FF FF 00 00 becomes FF FF 01 01.
				byte alpha = color.Value.A == 0 ? (byte)0xFF : color.Value.A;
				byte red = color.Value.R == 0 ? (byte)0x01 : color.Value.R;
				byte green = color.Value.G == 0 ? (byte)0x01 : color.Value.G;
				byte blue = color.Value.B == 0 ? (byte)0x01 : color.Value.B;
				after = System.Windows.Media.Color.FromArgb(alpha, red, green, blue);
			}
			else
			{
				after = color.Value;
			}
			// The gallery changes only for a different color. SelectInGallery appends it when it
			// is new, so custom colors remain available later.
			if (after != before)
			{
				SelectInGallery((GalleryData<ColorHtml>)ColorGallery, (ColorHtml)Utils.Color.ColorToString(after));
			}
		}

		/// <summary>
		/// Saves the selected color to the Registry.
		/// </summary>
		void StoreSelectedColor()
		{
            // Persists the string form of the gallery selection, which ColorGallery reads back on
            // the next start.
            Utils.Registry.PreviewHighlightColor = SelectedColor.ToString();
		}

		/// <summary>
		/// This is just to prevent the color to be too dark.
		/// One color channel being too low would result in blackish colors.
		/// Because the A channel value 255 makes colors opaque(hiding search result).
		/// So if a wpf color is still too dark after set to preferred values, it will result in blackish colors
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		bool IsTooDark(System.Windows.Media.Color color)
		{
			// Returns true when any single channel, alpha included, is zero, whatever the overall
			// brightness; #FF808000 counts as too dark.
			if (color.R == 0 || color.G == 0 || color.B == 0 || color.A == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Register an a amount of colors together with the selected one to be able to select them again.
		/// </summary>
		public ControlData ColorGallery
		{
			get
			{
				lock (App.ViewModel.LockObject)
				{
					const string key = "Select Highlight Color Gallery";
					if (!App.ViewModel.DataCollection.ContainsKey(key))
					{
						// Picking an item runs the same update steps as the split button, without
						// opening the dialog.
						App.ViewModel.DataCollection[key] = new GalleryData<ColorHtml>
						{
							LabelIsKey = true,
							Label = Register.UsedCulture,
							LargeImage = AssemblyUri.CreateRelativeUri("Images/language_globe.png"),
							Command = new DelegateCommand(
								() =>
								{
									SelectColor.LargeImageSource = RenderLargeImageSource();
									App.ReportControl.EnableHighlight = SelectedColor != whiteHtml;
									App.ReportControl.ChangeHighlightColor(SelectedColor);
									StoreSelectedColor();
								},
								App.ViewModel.CommandAlwaysCanExecute),
						};
						GalleryData<ColorHtml> galleryData = (GalleryData<ColorHtml>)App.ViewModel.DataCollection[key];
						// Exactly one category is kept, because SelectInGallery always works on
						// category index 0.
						galleryData.CategoryDataCollection.Clear();
						galleryData.CategoryDataCollection.Add(PopulatedColorGalleryCategory());
						// The active color from the registry is selected; it is appended first if
						// it is not one of the initial colors.
						SelectInGallery(galleryData, (ColorHtml)Utils.Registry.GetActivePreviewHighlightColor());
					}
					return App.ViewModel.DataCollection[key];
				}
			}
		}

		/// <summary>
		/// Copies initialColors in order into a new category, so the white reset color always comes
		/// first.
		/// </summary>
		GalleryCategoryData<ColorHtml> PopulatedColorGalleryCategory()
		{
			GalleryCategoryData<ColorHtml> colorGalleryCategoryData = new GalleryCategoryData<ColorHtml>();
			foreach (ColorHtml colorHtml in initialColors)
			{
				colorGalleryCategoryData.GalleryItemDataCollection.Add(colorHtml);
			}
			return colorGalleryCategoryData;
		}

		static void SelectInGallery<T>(GalleryData<T> galleryData, T item)
		{
			// Contains relies on ColorHtml equality, so the same color added twice stays a single
			// entry.
			ObservableCollection<T> items = galleryData.CategoryDataCollection[0].GalleryItemDataCollection;
			// Adds the item if the item doesn't already exist
			if (!items.Contains(item))
			{
				items.Add(item);
			}
			galleryData.SelectedItem = item;
		}
	}
}
