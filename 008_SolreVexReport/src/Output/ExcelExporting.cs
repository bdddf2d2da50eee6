namespace SolreVex.Report.Output
{
	/// <summary>
	/// Gate of the ribbon's "export marked table to Excel" button, whose click exports the table
	/// the outline last marked (ReportControl.SetupRibbonButton stores its id in the button's Tag).
	/// Like the context-menu item, the export has no licence gate.
	/// </summary>
	internal static class ExcelExporting
	{
		public static bool ExportTableCanExecute()
		{
			return App.ViewModel.DocumentIsReady()
				&& App.ReportControl != null
				&& !string.IsNullOrEmpty(App.ReportControl.ribbonBtnExportTableExcel.Tag as string);
		}
	}
}
