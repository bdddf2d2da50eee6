using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using SolreVex.Report;
using SolreVex.Report.Utils;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// Base for the undo and redo histories. Each queued entry names a snapshot folder under
    /// PageMasterDir; the queue keeps the oldest snapshot at the front, so trimming always removes
    /// the oldest first.
    /// </summary>
    class PageMasterList
    {
        protected Queue<PageMasterInfo> list = null;
        public int Capacity { get; set; }
        protected PageMasterList()
        {
            list = new Queue<PageMasterInfo>();
        }
        /// <summary>
        /// Derived on every read from the active page master user file, so the snapshot root
        /// follows whichever file is currently active.
        /// </summary>
        public string WorkingPageMasterDir
        {
            get
            {
                FileInfo fileInfo = new FileInfo(Registry.GetActivePageMasterUserFile());
                return fileInfo.DirectoryName;
            }
        }
        public int ListCount { get { return list.Count; } }
        public virtual string PageMasterDir { get { return WorkingPageMasterDir; } }
        /// <summary>
        /// Removes the entry from the queue before deleting its folder, so when the delete fails
        /// the entry is already gone and the folder is left on disk while the error propagates.
        /// </summary>
        protected void Dequeue(string pageMasterDir)
        {
            PageMasterInfo pageMasterInfo = list.Dequeue();
            string deleteDirPath = Path.Combine(pageMasterDir, pageMasterInfo.FolderName); ;
            try
            {
                // Delete the directory associated with the info and the directory's contents.
                Directory.Delete(deleteDirPath, true);
            }
            catch (Exception e)
            {
                App.DebugInfo(string.Format("Error: A page master undo/redo error. Cannot delete directory \"{0}\", at source {1}, message {2}.",
                        deleteDirPath, e.Source, e.Message));
                int ERR_MASTER4008_CANNOT_UNDO_REDO = 4008;
                string message = EncodedException.DecodeMessage(ERR_MASTER4008_CANNOT_UNDO_REDO, new string[] { deleteDirPath });
                throw new EncodedException(ERR_MASTER4008_CANNOT_UNDO_REDO, message);
            }
        }
        /// <summary>
        /// With bInit the queue is trimmed down to Capacity entries. Otherwise it is trimmed to
        /// Capacity - 1, leaving room for the one state the caller enqueues next. With Capacity 5
        /// and 7 entries, bInit removes 2 and the normal path removes 3.
        /// </summary>
        public void Dequeues(bool bInit)
        {
            // Initial state, we may have multiple undo/redo
            // dequeue their alias directories.
            if (bInit)
            {
                while (list.Count > Capacity)
                {
                    Dequeue(PageMasterDir);
                }
            }
            // Normal state, we had exactly 1-undo/redo. During this state when
            // user makes changes, we remove all the undo/redo states
            // Then we restore the target PageMaster state into the PageMaster, and we save some of its
            // state. Here in the PageMasterList class, we removed and deleted all the undo/redo states. We
            // must remove the currentStateDir (this is done below) because, we enqueue another state directory
            // with the same content as the one that was removed.
            else
            {
                while (list.Count >= Capacity)
                {
                    Dequeue(PageMasterDir);
                }
            }
        }
        /// <summary>
        /// Deletes every snapshot folder; stops at the first folder that cannot be deleted, leaving
        /// the rest queued.
        /// </summary>
        public void DequeuesAll()
        {
            while (list.Count > 0)
            {
                Dequeue(PageMasterDir);
            }
        }
        public void Enqueue(PageMasterInfo info)
        {
            list.Enqueue(info);
        }
        public void Clear()
        {
            list.Clear();
        }
        /// <summary>
        /// Removes the newest entry, the back of the queue, which Queue cannot do directly.
        /// Reversing, dequeuing and reversing back keeps the remaining order, e.g. A,B,C returns C
        /// and leaves A,B. Throws InvalidOperationException when empty, and its folder is not
        /// deleted.
        /// </summary>
        public PageMasterInfo DequeueTop()
        {
            list = new Queue<PageMasterInfo>(list.Reverse());
            PageMasterInfo info = list.Dequeue();
            list = new Queue<PageMasterInfo>(list.Reverse());
            return info;
        }
    }
    /// <summary>
    /// Undo history; its snapshot folders live in the "Prevs" subfolder of the working directory.
    /// Single shared instance, created lazily without locking.
    /// </summary>
    class PrevList : PageMasterList
    {
        protected static PrevList current = null;
        private readonly string prevDirName = "Prevs";
        private PrevList() { }
        public static PrevList GetInstance()
        {
            if (current == null)
            {
                current = new PrevList();
            }
            return current;
        }
        public override string PageMasterDir { get { return Path.Combine(WorkingPageMasterDir, prevDirName); } }
    }
    /// <summary>
    /// Redo history, kept in the "Nexts" subfolder; shared the same way as PrevList.
    /// </summary>
    class NextList : PageMasterList
    {
        protected static NextList current = null;
        private readonly string nextDirName = "Nexts";
        private NextList() { }
        public static NextList GetInstance()
        {
            if (current == null)
            {
                current = new NextList();
            }
            return current;
        }
        public override string PageMasterDir { get { return Path.Combine(WorkingPageMasterDir, nextDirName); } }
    }
}
