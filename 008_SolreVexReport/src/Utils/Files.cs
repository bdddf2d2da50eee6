/*
 * Helpers for report files: copying a resource without overwriting an existing target, finding a
 * free numbered file name, writing text or XML into the configured project directory, and locating
 * the refinement input file named in the loaded data file. ExtractInputFileInfo reads the
 * InputPath and InputFile attributes through the shared data navigator in
 * App.DataModel.Configuration. ProposeFileInInputDirectory builds on it to name a sibling of that
 * input with another extension.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using SystemIO = System.IO;

namespace SolreVex.Report.Utils
{
	public static class Files
	{
		/// <summary>
		/// Callers must use the returned path, which differs from dstFilePath after a collision
		/// rename. A missing source copies nothing but still returns that path.
		/// </summary>
		public static string CopyResourceFile(string srcFilePath, string dstFilePath, bool ignoreNonUnique)
		{
			string srcFileName = SystemIO.Path.GetFileName(srcFilePath);
			string srcDirectory = SystemIO.Path.GetDirectoryName(dstFilePath);
			try
			{
				// If dstFilePath file exists, by default then an incremented variant is chosen. 
				// Pass an argument ignoreNonUnique=true to avoid the incrementation.
				if (false == ignoreNonUnique)
				{
					// Each pass tries a new GUID-based name built from the source file name, e.g.
					// logo.png copied onto an existing C:\p\logo.png gives C:\p\logo_<guid>.png.
					while (SystemIO.File.Exists(dstFilePath))
					{
						string srcFileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(srcFileName);
						string guid = Guid.NewGuid().ToString();
						string nonUniqueIdentification = srcFileNameWithoutExtension + "_" + guid;
						string nonUniqueFileName = nonUniqueIdentification + SystemIO.Path.GetExtension(srcFileName);
						dstFilePath = SystemIO.Path.Combine(srcDirectory, nonUniqueFileName);
					}
				}
				// Skips copying a file onto itself, comparing the paths without case as Windows
				// does.
				if (srcFilePath.ToLower() != dstFilePath.ToLower())
				{
					if (SystemIO.File.Exists(srcFilePath))
					{
						App.DebugInfo(string.Format("Info: Copy resource file from \"{0}\" to \"{1}\".", srcFilePath, dstFilePath));
						SystemIO.File.Copy(srcFilePath, dstFilePath, true);
					}
				}
			}
			catch (Exception exc)
			{
				App.DebugInfo(string.Format("Error: Error copying resource from \"{0}\" to \"{1}\". At source {2}, message {3}.", srcFilePath, dstFilePath, exc.Source, exc.Message));
				// Any failure, including one in the renaming loop, is logged and rethrown as
				// EncodedException 7031 with both paths as message arguments.
				int codeLoad = 7031;
				string msgLoad = EncodedException.DecodeMessage(codeLoad, new string[] { srcFilePath, dstFilePath });
				throw new EncodedException(codeLoad, msgLoad);
			}
			return dstFilePath;
		}
		/// <summary>
		/// "Report.rtxa" becomes "Report(1).rtxa" and in case of collision "Report(2).rtxa" etc.
		/// </summary>
		/// <param name="rootedFilePath">Rooted file path</param>
		/// <returns>incremented file</returns>
		public static string IncrementToNotExistingFilePath(string rootedFilePath)
		{
			if (false == SystemIO.Path.IsPathRooted(rootedFilePath))
			{
				return null;
			}
			string dirPart = SystemIO.Path.GetDirectoryName(rootedFilePath);
			string extensionPart = Path.GetExtension(rootedFilePath);
			// The name is re-read from the last candidate on each pass, so counters climb: if
			// Report(1) exists, Report(2) is tried next.
			while (SystemIO.File.Exists(rootedFilePath))
			{
				string namePart = Path.GetFileNameWithoutExtension(rootedFilePath);
				int openingParenthesisIndex = namePart.LastIndexOf(Constants.incrementedFileNameOpeningParenthesis);
				int closingParenthesisIndex = namePart.LastIndexOf(Constants.incrementedFileNameClosingParenthesis);
				string preString = null;
				uint postNUmber = 0;
				// A counter is recognised only if the opening marker is not the first character
				// and something lies between the markers. Otherwise (1) is appended to the whole
				// name, e.g. (3).rtxa becomes (3)(1).rtxa.
				if ((openingParenthesisIndex > 0) && (closingParenthesisIndex > (openingParenthesisIndex + Constants.incrementedFileNameOpeningParenthesis.Length)))
				{
					int numberBegin = openingParenthesisIndex + Constants.incrementedFileNameOpeningParenthesis.Length;
					int numberLength = closingParenthesisIndex - numberBegin;
					string preNumber = namePart.Substring(numberBegin, numberLength);
					try
					{
						// Text that is not an unsigned 32-bit number throws and lands in the
						// catch, so Report(a) becomes Report(a)(1).
						postNUmber = Convert.ToUInt32(preNumber) + 1;
						preString = namePart.Substring(0, openingParenthesisIndex);
					}
					catch
					{
						postNUmber = 1;
						preString = namePart;
					}
				}
				else
				{
					postNUmber = 1;
					preString = namePart;
				}
				namePart = preString + Constants.incrementedFileNameOpeningParenthesis + postNUmber.ToString() + Constants.incrementedFileNameClosingParenthesis + extensionPart;
				rootedFilePath = System.IO.Path.Combine(dirPart, namePart);
			}
			return rootedFilePath;
		}

		public static void WriteTextToProjectDir(string text, string fileName)
		{
			// FileMode.Create truncates an existing file, so any earlier content is replaced.
			FileStream fs = new FileStream(SystemIO.Path.Combine(App.DataModel.Configuration.ProjectDirectory, fileName), FileMode.Create);
			StreamWriter sw = new StreamWriter(fs);
			sw.Write(text);
			sw.Close();
			fs.Close();
		}

		public static void WriteDocumentToProjectDir(XDocument doc, string fileName)
		{
			FileStream fs = new FileStream(SystemIO.Path.Combine(App.DataModel.Configuration.ProjectDirectory, fileName), FileMode.Create);
			doc.Save(fs);
			fs.Close();
		}
		/// <summary>
		/// Obtain the path to the rooted Report refinement - usually an .rtxa path
		/// </summary>
		public static SystemIO.FileInfo ExtractInputFileInfo()
		{
			string directoryPath = null;
			string trialFileName = null;
			if (App.DataModel.Configuration.DataFileRootNavigator != null)
			{
				// Works on a clone so the shared navigator keeps its position; only the first
				// ProjectInfo match is read.
				XPathNodeIterator iterator = App.DataModel.Configuration.DataFileRootNavigator.Clone().Select("/ResultData/ProjectInfo");
				if (iterator.MoveNext())
				{
					XmlElement e = iterator.Current.UnderlyingObject as XmlElement;
					if (e.HasAttribute("InputPath"))
					{
						directoryPath = e.GetAttribute("InputPath");
					}
					if (e.HasAttribute("InputFile"))
					{
						trialFileName = e.GetAttribute("InputFile");
					}
				}
			}
			// Null unless both attributes were found; the file's existence is not checked.
			if ((null != directoryPath) && (null != trialFileName))
			{
				return new SystemIO.FileInfo(SystemIO.Path.Combine(directoryPath, trialFileName));
			}
			return null;
		}
		/// <summary>
		/// Create a proper .rtum or .rtxa file object for a Report refinement - usually, though not guaranteed to exist.
		/// </summary>
		/// <param name="extension">extension with leading '.' dot</param>
		public static SystemIO.FileInfo ProposeFileInInputDirectory(string extension)
		{
			SystemIO.FileInfo targetFile = null;
			SystemIO.FileInfo sourceFile = ExtractInputFileInfo();
			if (null != sourceFile)
			{
				// E.g. D:\in\Beam.rtxa with extension .rtum gives D:\in\Beam.rtum in the same
				// folder.
				string namePart = System.IO.Path.GetFileNameWithoutExtension(sourceFile.Name) + extension;
				targetFile = new SystemIO.FileInfo(System.IO.Path.Combine(sourceFile.DirectoryName, namePart));
			}
			return targetFile;
		}
	}
}
