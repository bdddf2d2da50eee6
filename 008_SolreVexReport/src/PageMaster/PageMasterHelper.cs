using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// File work of the page master editor, and its history of applied page masters.
    /// </summary>
    /// <remarks>
    /// Every Apply first copies the page master file (with its resource folder) into a snapshot
    /// folder of PrevList. "Previous" hands out the newest snapshot for loading into the editor
    /// and keeps the state it came from in NextList; "Next" goes the other way. The state on show
    /// (Current) is in neither list while the editor displays it. Loading only fills the editor;
    /// the page master file changes on the next Apply.
    /// </remarks>
    class PageMasterHelper
    {
        /// <summary>Most snapshots kept per list; older ones are deleted.</summary>
        private const int HistoryCapacity = 10;

        /// <summary>Every snapshot folder holds its copy under this one name.</summary>
        private static readonly string SnapshotFileName = Constants.pageMasterDefaultFileName;

        private static PageMasterHelper current = null;

        private PageMasterInfo currentInfo;
        private string currentDir;

        private PageMasterHelper()
        {
            PrevList.GetInstance().Capacity = HistoryCapacity;
            NextList.GetInstance().Capacity = HistoryCapacity;
        }

        public static PageMasterHelper GetInstance()
        {
            if (current == null)
            {
                current = new PageMasterHelper();
            }
            return current;
        }

        /// <summary>The page master file that Apply writes.</summary>
        private static string LivePageMasterPath
        {
            get { return App.DataModel.Configuration.PageMasterPath; }
        }

        /// <summary>
        /// Rebuilds the lists when the editor opens. Snapshots of earlier sessions stay available
        /// as previous states (oldest trimmed beyond the capacity); next states of an earlier
        /// session are deleted, since the page master file has not moved since.
        /// </summary>
        public void InitPageMasterManager()
        {
            currentInfo = null;
            currentDir = null;

            PrevList prevs = PrevList.GetInstance();
            NextList nexts = NextList.GetInstance();
            Reload(prevs);
            Reload(nexts);
            prevs.Dequeues(true);
            nexts.DequeuesAll();
        }

        public bool CanGetPrev()
        {
            return PrevList.GetInstance().ListCount > 0;
        }

        public bool CanGetNext()
        {
            return NextList.GetInstance().ListCount > 0;
        }

        /// <summary>
        /// Path of the previous page master to load, or null when there is none.
        /// </summary>
        public string GetPrev()
        {
            if (!CanGetPrev())
            {
                return null;
            }
            PushCurrent(NextList.GetInstance());
            return PopCurrent(PrevList.GetInstance());
        }

        /// <summary>
        /// Path of the next page master to load, or null when there is none.
        /// </summary>
        public string GetNext()
        {
            if (!CanGetNext())
            {
                return null;
            }
            PushCurrent(PrevList.GetInstance());
            return PopCurrent(NextList.GetInstance());
        }

        /// <summary>
        /// Called before Apply overwrites the page master file: keeps the file's present state as
        /// the newest previous state. A state on show from the history is what is applied now, so
        /// its folder is dropped.
        /// </summary>
        public void Begin()
        {
            if (currentInfo != null)
            {
                Directory.Delete(Path.Combine(currentDir, currentInfo.FolderName), true);
                currentInfo = null;
                currentDir = null;
            }

            if (File.Exists(LivePageMasterPath))
            {
                PrevList prevs = PrevList.GetInstance();
                prevs.Dequeues(false);
                prevs.Enqueue(Snapshot(prevs.PageMasterDir, LivePageMasterPath));
            }
        }

        /// <summary>
        /// Called after Apply: a new state starts a new line of history, so the next states go.
        /// </summary>
        public void End()
        {
            NextList.GetInstance().DequeuesAll();
        }

        private void PushCurrent(PageMasterList target)
        {
            target.Dequeues(false);
            if (currentInfo == null)
            {
                target.Enqueue(Snapshot(target.PageMasterDir, LivePageMasterPath));
            }
            else
            {
                Directory.CreateDirectory(target.PageMasterDir);
                Directory.Move(Path.Combine(currentDir, currentInfo.FolderName),
                               Path.Combine(target.PageMasterDir, currentInfo.FolderName));
                target.Enqueue(currentInfo);
            }
        }

        private string PopCurrent(PageMasterList source)
        {
            currentInfo = source.DequeueTop();
            currentDir = source.PageMasterDir;
            return Path.Combine(currentDir, currentInfo.FolderName, SnapshotFileName);
        }

        /// <summary>
        /// Copies the page master and its resources into a new folder named by the time stamp, so
        /// folder names sort in the order they were made.
        /// </summary>
        private static PageMasterInfo Snapshot(string listDir, string pageMasterPath)
        {
            DateTime now = DateTime.Now;
            string folderName = now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            while (Directory.Exists(Path.Combine(listDir, folderName)))
            {
                now = now.AddMilliseconds(1);
                folderName = now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            }

            CopyFileAndResources(pageMasterPath, Path.Combine(listDir, folderName, SnapshotFileName));

            return new PageMasterInfo
            {
                FolderName = folderName,
                ModificationDate = now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Refills a list from the snapshot folders on disk, oldest first.
        /// </summary>
        private static void Reload(PageMasterList list)
        {
            list.Clear();
            if (!Directory.Exists(list.PageMasterDir))
            {
                return;
            }
            foreach (string folderName in Directory.GetDirectories(list.PageMasterDir)
                                                   .Select(Path.GetFileName)
                                                   .OrderBy(name => name, StringComparer.Ordinal))
            {
                list.Enqueue(new PageMasterInfo { FolderName = folderName, ModificationDate = folderName });
            }
        }

        /// <summary>
        /// Writes the skeleton that OverwritePageMasterFile fills: the root with its version and
        /// the empty Styles, PageSettings, Header and Footer sections. An existing file is
        /// replaced. False when the file cannot be written.
        /// </summary>
        public static bool CreateShallowPageMaster(string pageMasterFilePath)
        {
            try
            {
                string directoryPath = Path.GetDirectoryName(pageMasterFilePath);
                if (!string.IsNullOrEmpty(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                XElement root = new XElement(Constants.RTPM_PAGEMASTER,
                    new XAttribute(Constants.RTPM_PAGEMASTER_VERSION, Constants.RTPM_PAGEMASTER_VERSION_1_0),
                    new XElement(Constants.RTPM_STYLES),
                    new XElement(Constants.RTPM_PAGESETTINGS),
                    new XElement(Constants.RTPM_HEADERFOOTER_HEADER),
                    new XElement(Constants.RTPM_HEADERFOOTER_FOOTER));
                new XDocument(root).Save(pageMasterFilePath);
                return true;
            }
            catch (Exception exception)
            {
                App.DebugInfo(string.Format("Error: Cannot create page master file \"{0}\", Source=\"{1}\", Message=\"{2}\"",
                                            pageMasterFilePath, exception.Source, exception.Message));
                return false;
            }
        }

        /// <summary>
        /// Writes the origin into the root's Origin element, which is added when missing.
        /// </summary>
        public static void SetOriginInDocument(XmlDocument xdoc, Origin origin)
        {
            XmlElement root = xdoc.DocumentElement;
            XmlElement originElement = root[Constants.RTPM_ORIGIN];
            if (originElement == null)
            {
                originElement = xdoc.CreateElement(Constants.RTPM_ORIGIN);
                root.AppendChild(originElement);
            }
            origin.Write(originElement);
        }

        /// <summary>
        /// Copies a page master file and, when it exists, its resource folder
        /// ("&lt;file&gt;.resources", images of header and footer) next to the destination.
        /// Existing files at the destination are overwritten; missing folders are created.
        /// </summary>
        public static void CopyFileAndResources(string sourceFilePath, string destinationFilePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(destinationFilePath));
            File.Copy(sourceFilePath, destinationFilePath, true);

            string sourceResourceDir = ResourceHelper.GetResourceDirectory(sourceFilePath);
            if (Directory.Exists(sourceResourceDir))
            {
                CopyDirectory(sourceResourceDir, ResourceHelper.GetResourceDirectory(destinationFilePath));
            }
        }

        private static void CopyDirectory(string sourceDir, string destinationDir)
        {
            Directory.CreateDirectory(destinationDir);
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                File.Copy(file, Path.Combine(destinationDir, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(sourceDir))
            {
                CopyDirectory(dir, Path.Combine(destinationDir, Path.GetFileName(dir)));
            }
        }
    }
}
