using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Packs the files of the open report into one ZIP so it can be opened elsewhere: the data
	/// file with its external files and images, and the layout, mask, page master and Grafix
	/// configuration under the names the program looks for first in a project folder
	/// (&lt;Layout&gt;.rtxa, &lt;Layout&gt;.rtum, PageConfiguration.rtpm, the default Grafix
	/// configuration name), each with its resource folder.
	/// </summary>
	internal static class ZipHelper
	{
		public static void Pack()
		{
			var allString = (string)Application.Current.TryFindResource("MFAllFilter");
			var zipString = (string)Application.Current.TryFindResource("MFZIPFilter");
			var filter = string.Format("(*{0})| *{0}", Constants.FILE_EXTENSION_ZIP);
			string zipPath = Helper.GetFilePath(string.Format("{0} {1}|{2} (*.*)|*.*", zipString, filter, allString),
			                                    Files.ProposeFileInInputDirectory(Constants.FILE_EXTENSION_ZIP));
			if (string.IsNullOrEmpty(zipPath))
			{
				return;
			}
			var entries = CollectEntries();
			try
			{
				if (File.Exists(zipPath))
				{
					File.Delete(zipPath);
				}
				using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
				{
					foreach (var entry in entries)
					{
						archive.CreateEntryFromFile(entry.Value, entry.Key);
					}
				}
			}
			catch (IOException exc)
			{
				App.DebugInfo(string.Format("Error: Packing ZIP error at {0}, message {1}", exc.Source, exc.Message));
				int errorCode = 6001;
				string message = EncodedException.DecodeMessage(errorCode, new string[] { zipPath });
				throw new EncodedException(errorCode, message);
			}
			App.DebugInfo(string.Format("Info: Packed {0} files into \"{1}\"", entries.Count, zipPath));
			SolreVex.Utensils.Explorer.OpenFolderAndSelectFile(zipPath);
		}

		/// <summary>
		/// Entry name to file path; the first file for a name wins.
		/// </summary>
		private static Dictionary<string, string> CollectEntries()
		{
			var configuration = App.DataModel.Configuration;
			string projectDirectory = configuration.ProjectDirectory;
			var entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			AddFile(entries, projectDirectory, configuration.DataFilePath, null);
			if (configuration.DataFileRootIterator != null)
			{
				XPathNodeIterator files = configuration.DataFileRootIterator.Current.Clone().Select("Externals/Ext/@File");
				while (files.MoveNext())
				{
					AddFile(entries, projectDirectory, Path.Combine(projectDirectory, files.Current.Value), null);
				}
			}
			foreach (string imagePath in App.DataModel.Document.ImagePaths)
			{
				AddFile(entries, projectDirectory, imagePath, null);
			}

			AddFile(entries, projectDirectory, configuration.LayoutFilePath, configuration.LayoutName + Constants.FILE_EXTENSION_RTXA);

			// ConfirmSaving has just saved a modified mask into the project folder.
			string maskPath = File.Exists(Masks.MaskInProjectDir) ? Masks.MaskInProjectDir : configuration.MaskFilePath;
			if (AddFile(entries, projectDirectory, maskPath, Masks.MaskFileName))
			{
				AddDirectory(entries, UserModifications.ResourceHelpers.GetResourceDirectory(maskPath), Masks.MaskFileName + Constants.maskResourceDirSuffix);
			}

			string pageMasterPath = configuration.PageMasterPath;
			if (AddFile(entries, projectDirectory, pageMasterPath, Constants.pageMasterDefaultFileName))
			{
				AddDirectory(entries, PageMaster.ResourceHelper.GetResourceDirectory(pageMasterPath), Constants.pageMasterDefaultFileName + Constants.pageMasterResourceDirSuffix);
				// Header and footer images lying next to the page master.
				foreach (XAttribute imageFileName in Utensils.Xml.LoadXDocument(pageMasterPath).Root.Descendants().Attributes("ImageFileName"))
				{
					string imagePath = Path.Combine(Path.GetDirectoryName(pageMasterPath), imageFileName.Value);
					AddFile(entries, projectDirectory, imagePath, imageFileName.Value);
				}
			}

			AddFile(entries, projectDirectory, configuration.CurrentRtGrafixConfig, Registry.GetDefaultRtGrafixConfigurationFileName());
			return entries;
		}

		/// <summary>
		/// Adds an existing file under the given name, or else under its path relative to the
		/// project folder (its file name when it lies outside).
		/// </summary>
		private static bool AddFile(Dictionary<string, string> entries, string projectDirectory, string filePath, string entryName)
		{
			if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
			{
				return false;
			}
			if (string.IsNullOrEmpty(entryName))
			{
				string relativePath = string.IsNullOrEmpty(projectDirectory) ? ".." : Path.GetRelativePath(projectDirectory, filePath);
				entryName = relativePath.StartsWith("..") || Path.IsPathRooted(relativePath) ? Path.GetFileName(filePath) : relativePath;
			}
			entryName = entryName.Replace('\\', '/');
			if (!entries.ContainsKey(entryName))
			{
				entries.Add(entryName, Path.GetFullPath(filePath));
			}
			return true;
		}

		private static void AddDirectory(Dictionary<string, string> entries, string directoryPath, string entryDirectoryName)
		{
			if (!Directory.Exists(directoryPath))
			{
				return;
			}
			foreach (string filePath in Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories))
			{
				string entryName = entryDirectoryName + "/" + Path.GetRelativePath(directoryPath, filePath);
				AddFile(entries, null, filePath, entryName);
			}
		}
	}
}
