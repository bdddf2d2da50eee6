using System.Diagnostics;
using System.IO;
using SolreVex.Report.ViewModel;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Licence gates of the output commands, the save-file dialog of the exports and opening an
	/// output file in its associated program.
	/// </summary>
	internal static class Helper
	{
		/// <summary>
		/// The licence comes only from the data file (ResultData/@License, read by
		/// DocumentGenerator); without a loaded configuration it counts as Trial.
		/// </summary>
		private static SoftwareLicense License
		{
			get
			{
				if (App.DataModel == null || App.DataModel.Configuration == null)
				{
					return SoftwareLicense.Trial;
				}
				return App.DataModel.Configuration.License;
			}
		}

		/// <summary>
		/// Trial allows no printing or XPS, PDF, T2W output and no preview.
		/// </summary>
		public static bool IsTrialLicense()
		{
			return License == SoftwareLicense.Trial;
		}

		/// <summary>
		/// Only Paid allows the editable exports (RTF, DOCX) and packing the project.
		/// </summary>
		public static bool IsPaidLicense()
		{
			return License == SoftwareLicense.Paid;
		}

		/// <summary>
		/// Save dialog proposing the given file (folder and name); a cancelled dialog gives null.
		/// </summary>
		public static string GetFilePath(string filter, FileInfo proposedFile)
		{
			var dialog = new Microsoft.Win32.SaveFileDialog
			{
				Filter = filter,
				OverwritePrompt = true,
				AddExtension = true
			};
			if (proposedFile != null)
			{
				dialog.InitialDirectory = proposedFile.DirectoryName;
				dialog.FileName = proposedFile.Name;
				dialog.DefaultExt = proposedFile.Extension;
			}
			if (dialog.ShowDialog() == true)
			{
				return dialog.FileName;
			}
			return null;
		}

		public static void OpenXpsFile(string xpsFilePath)
		{
			OpenFile(xpsFilePath);
		}

		public static void OpenPdfFile(string pdfFilePath)
		{
			OpenFile(pdfFilePath);
		}

		/// <summary>
		/// Opens the file with the program the shell associates with it.
		/// </summary>
		private static void OpenFile(string filePath)
		{
			Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
		}
	}
}
