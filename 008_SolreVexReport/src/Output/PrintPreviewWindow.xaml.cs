using System;
using System.IO;
using System.Windows;
using System.Windows.Xps.Packaging;
using SolreVex.Report.Ui;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Shows the XPS file at XpsPath; the file is released when the window closes, so the caller
	/// can delete it after ShowDialog.
	/// </summary>
	public partial class PrintPreviewWindow : BaseWindow
	{
		private XpsDocument xpsDocument;

		public PrintPreviewWindow()
		{
			InitializeComponent();
			Title = (string)Application.Current.TryFindResource("MFPGPreview") ?? Constants.reportName;
			Owner = Application.Current.MainWindow;
		}

		public string XpsPath { get; set; }

		private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
		{
			xpsDocument = new XpsDocument(XpsPath, FileAccess.Read);
			documentViewer.Document = xpsDocument.GetFixedDocumentSequence();
			documentViewer.FitToWidth();
		}

		private void BaseWindow_Closed(object sender, EventArgs e)
		{
			documentViewer.Document = null;
			if (xpsDocument != null)
			{
				xpsDocument.Close();
				xpsDocument = null;
			}
		}
	}
}
