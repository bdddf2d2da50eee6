/*
 * Builds layout (.rtxa) file paths from the configuration's LayoutName, ApplicationGroup and
 * ApplicationName, either in the project directory or under the user, company or default layouts
 * directory obtained from Registry. It also creates the group and application folders inside the
 * user or company layouts directory. Every layouts path has the form
 * layoutsDir\ApplicationGroup\ApplicationName\LayoutName.rtxa, matching the folders the create
 * methods make.
 */
using System;
using System.IO;
using SolreVex.Utensils;
using SystemIO = System.IO;

namespace SolreVex.Report.Utils
{
	public static class Layouts
	{
		public static string LayoutFileName
		{
			get
			{
				// The extension is fixed; Masks uses the same layout name with .rtum.
				return App.DataModel.Configuration.LayoutName + ".rtxa";
			}
		}
		private static string LayoutInLayoutsDir(string layoutDirPath)
		{
			// E.g. layouts dir L, group G, application A and layout Beam give L\G\A\Beam.rtxa.
			return SystemIO.Path.Combine(layoutDirPath, App.DataModel.Configuration.ApplicationGroup, App.DataModel.Configuration.ApplicationName, LayoutFileName);
		}
		public static string LayoutInProjectDir
		{
			get
			{
				return System.IO.Path.Combine(App.DataModel.Configuration.ProjectDirectory, LayoutFileName);
			}
		}

		public static string LayoutInLayoutsUserDir
		{
			get
			{
				return LayoutInLayoutsDir(Registry.GetActiveLayoutsUserDir());
			}
		}

		public static string LayoutInLayoutsCompanyDir
		{
			get
			{
				return LayoutInLayoutsDir(Registry.GetActiveLayoutsCompanyDir());
			}
		}

		public static string LayoutInLayoutsDefaultDir
		{
			get
			{
				return LayoutInLayoutsDir(Registry.GetLayoutsDefaultDir());
			}
		}

		public static void CreateAppDirInLayoutsUserDir()
		{
			CreateAppDirInLayoutsDir(Registry.GetActiveLayoutsUserDir());
		}

		public static void CreateAppDirInLayoutsCompanyDir()
		{
			CreateAppDirInLayoutsDir(Registry.GetActiveLayoutsCompanyDir());
		}

		private static void CreateAppDirInLayoutsDir(string layoutDirectory)
		{
			// The group folder is made first so the application folder nests inside it; an
			// existing folder is left as it is.
			CreateGroupDirInLayoutsDir(layoutDirectory);
			CreateAppDirInGroupDir(layoutDirectory);
		}

		private static void CreateGroupDirInLayoutsDir(string layoutDirectory)
		{
			string dirGroupName = App.DataModel.Configuration.ApplicationGroup;
			string groupDirPath = SystemIO.Path.Combine(layoutDirectory, dirGroupName);
			try
			{
				if (false == System.IO.Directory.Exists(groupDirPath))
				{
					System.IO.Directory.CreateDirectory(groupDirPath);
				}
			}
			catch(Exception exc)
			{
				App.DebugInfo(string.Format("Error: Cannot create sub-directory \"{0}\" in directory \"{1}\",\n error at {2},\n message {3}", layoutDirectory, dirGroupName, exc.Source, exc.Message));
				// Creation failures are logged and rethrown as EncodedException 2000 wrapping the
				// original exception.
				throw new EncodedException(2000, exc);
			}
		}

		private static void CreateAppDirInGroupDir(string layoutDirectory)
		{
			string dirGroupName = App.DataModel.Configuration.ApplicationGroup;
			string dirAppName = App.DataModel.Configuration.ApplicationName;
			string appDirPath = SystemIO.Path.Combine(layoutDirectory, dirGroupName, dirAppName);
			try
			{
				if (false == System.IO.Directory.Exists(appDirPath))
				{
					System.IO.Directory.CreateDirectory(appDirPath);
				}
			}
			catch (Exception exc)
			{
				App.DebugInfo(string.Format("Error: Cannot create sub-directory \"{0}\" in directory \"{1}\",\n error at {2},\n message {3}", layoutDirectory, dirAppName, exc.Source, exc.Message));
				throw new EncodedException(2000, exc);
			}
		}

	}
}
