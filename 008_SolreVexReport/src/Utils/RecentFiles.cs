/*
 * Keeps the recent file list in a SolreVex.Utensils.RecentFiles store, under a key path built from
 * the report root key and capped at Constants.maxRecentFiles. GetRecentFiles hands out a copy of
 * the stored paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace SolreVex.Report.Utils
{
	public static class RecentFiles
	{
		private static readonly string recentFilesKeyPath = Path.Combine(Constants.reportRootKeyPath, Constants.recentFilesKey);

		public static  void ClearRecents()
		{
			recentFilesFiler.Clear();
		}

		public static List<string> GetRecentFiles()
		{
			return new List<string>(recentFilesFiler.GetPaths());
		}

		public static void InsertCurrentFile(string filePath)
		{
			recentFilesFiler.Insert(filePath);
		}

		/// <summary>
		/// Must stay declared after recentFilesKeyPath, since static fields initialize in text
		/// order and this one reads that path.
		/// </summary>
		private static SolreVex.Utensils.RecentFiles recentFilesFiler = new SolreVex.Utensils.RecentFiles(recentFilesKeyPath, Constants.maxRecentFiles);
	}
}
