/*
 * Undoable commands for user modifications, which are nodes chained through Previous and Next
 * links. Each command runs an insert, edit or remove operation on a node and relinks its
 * neighbours. When the configuration IsFixed, it also rebuilds the FxBuilder from the layout
 * containers and data file root iterator. CommandHistoryManager keeps an undo list and a redo list
 * and moves a command between them each time it is undone or redone.
 */
using System.Collections.Generic;

namespace SolreVex.Report.UndoRedo
{
    /// <summary>
    /// Replaces the original node by the edited one in the chain, and swaps them back on undo.
    /// </summary>
    class EditUserCommand : ICommandUndoable
    {
        UserModifications.InsertInfoBase _infoOriginal;
        UserModifications.InsertInfoBase _infoEdited;
        Methods.Edit _editMethods;

        public EditUserCommand(UserModifications.InsertInfoBase infoOriginal, UserModifications.InsertInfoBase infoEdited)
        {
            _infoOriginal = infoOriginal;
            _infoEdited = infoEdited;
            _editMethods = new Methods.Edit();
        }

        #region ICommandUndoable Members

        /// <summary>
        /// The edited node takes over the original's neighbours and they point back to it; the
        /// original is detached before Edit runs on the edited node.
        /// </summary>
        public void Execute()
        {
            _infoEdited.Previous = _infoOriginal.Previous;
            if (_infoEdited.Previous != null) _infoEdited.Previous.Next = _infoEdited;
            _infoEdited.Next = _infoOriginal.Next;
            if (_infoEdited.Next != null) _infoEdited.Next.Previous = _infoEdited;
            _infoOriginal.Previous = null;
            _infoOriginal.Next = null;
            _editMethods.Run(_infoEdited);
        }

        /// <summary>
        /// Mirror of Execute: the original node regains the neighbours the edited one holds now.
        /// </summary>
        public void Undo()
        {
            _infoOriginal.Previous = _infoEdited.Previous;
            if (_infoOriginal.Previous != null) _infoOriginal.Previous.Next = _infoOriginal;
            _infoOriginal.Next = _infoEdited.Next;
            if (_infoOriginal.Next != null) _infoOriginal.Next.Previous = _infoOriginal;
            _infoEdited.Previous = null;
            _infoEdited.Next = null;
            _editMethods.Run(_infoOriginal);
        }

        #endregion ICommandUndoable Members
    }

    class InsertUserCommand : ICommandUndoable
    {
        UserModifications.InsertInfoBase _infoInserted;

        Methods.Insert _insert;
        Methods.Remove _remove;

        public InsertUserCommand(UserModifications.InsertInfoBase info)
        {
            _infoInserted = info;
            _insert = new Methods.Insert();
            _remove = new Methods.Remove();
        }

        #region ICommandUndoable Members

        /// <summary>
        /// The inserted node's own Previous and Next must already be set; only the neighbours are
        /// pointed at it here, after the insert has run.
        /// </summary>
        public void Execute()
        {
            _insert.Run(_infoInserted);

            if (_infoInserted.Previous != null) _infoInserted.Previous.Next = _infoInserted;
            if (_infoInserted.Next != null) _infoInserted.Next.Previous = _infoInserted;

            // In a fixed configuration, user modifications are refilled for the node before the
            // builder is rebuilt.
            if (App.DataModel.Configuration.IsFixed)
            {
                Methods.Insert.ReFillCorrespondingUserModifications(_infoInserted);
                App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder,
                    App.DataModel.Configuration.LayoutContainers,
                    App.DataModel.Configuration.DataFileRootIterator);
            }
        }

        public void Undo()
        {
            _remove.Run(_infoInserted);

            // Unlinks by joining the neighbours to each other; the node keeps its own links, so a
            // later Execute can reattach it.
            if (_infoInserted.Previous != null) _infoInserted.Previous.Next = _infoInserted.Next;
            if (_infoInserted.Next != null) _infoInserted.Next.Previous = _infoInserted.Previous;

            if (App.DataModel.Configuration.IsFixed)
                App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder,
                    App.DataModel.Configuration.LayoutContainers,
                    App.DataModel.Configuration.DataFileRootIterator);
        }

        #endregion ICommandUndoable Members
    }

    class RemoveUserCommand : ICommandUndoable
    {
        UserModifications.InsertInfoBase _infoRemoved;

        Methods.Remove _remove;
        Methods.Insert _insert;

        public RemoveUserCommand(UserModifications.InsertInfoBase info)
        {
            _infoRemoved = info;
            _remove = new Methods.Remove();
            _insert = new Methods.Insert();
        }

        #region ICommandUndoable Members

        public void Execute()
        {
            _remove.Run(_infoRemoved);

            // Same unlinking as InsertUserCommand.Undo; the node keeps its links so Undo can
            // restore it.
            if (_infoRemoved.Previous != null) _infoRemoved.Previous.Next = _infoRemoved.Next;
            if (_infoRemoved.Next != null) _infoRemoved.Next.Previous = _infoRemoved.Previous;

            if (App.DataModel.Configuration.IsFixed)
                App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder,
                    App.DataModel.Configuration.LayoutContainers,
                    App.DataModel.Configuration.DataFileRootIterator);
        }

        public void Undo()
        {
            _insert.Run(_infoRemoved);

            // Relinks the neighbours to the node using the links it kept when it was removed.
            if (_infoRemoved.Previous != null) _infoRemoved.Previous.Next = _infoRemoved;
            if (_infoRemoved.Next != null) _infoRemoved.Next.Previous = _infoRemoved;

            if (App.DataModel.Configuration.IsFixed)
            {
                Methods.Insert.ReFillCorrespondingUserModifications(_infoRemoved);

                App.GeneratorModule.RebuildFxBuilder(App.DataModel.Document.FxBuilder,
                    App.DataModel.Configuration.LayoutContainers,
                    App.DataModel.Configuration.DataFileRootIterator);
            }
        }

        #endregion ICommandUndoable Members
    }

    /// <summary>
    /// Undo and redo stacks, with the newest command last.
    /// </summary>
    public class CommandHistoryManager
    {
        List<ICommandUndoable> undoList;
        List<ICommandUndoable> redoList;

        public List<ICommandUndoable> UndoList
        {
            get { return undoList; }
        }

        public List<ICommandUndoable> RedoList
        {
            get { return redoList; }
        }

        public CommandHistoryManager()
        {
            undoList = new List<UndoRedo.ICommandUndoable>();
            redoList = new List<UndoRedo.ICommandUndoable>();
        }

        /// <summary>
        /// Only records the command: it is not executed and the redo list is left as is, so callers
        /// clear it with ClearRedoCommands when needed.
        /// </summary>
        public void StoreCommand(ICommandUndoable cmd)
        {
            undoList.Add(cmd);
        }

        public void ClearAllCommands()
        {
            undoList.Clear();
            redoList.Clear();
        }

        public void ClearRedoCommands()
        {
            redoList.Clear();
        }

        /// <summary>
        /// Takes the newest command, undoes it and moves it to the redo list; does nothing when the
        /// undo list is empty.
        /// </summary>
        public void Undo()
        {
            if (undoList.Count <= 0) return;

            App.ReportControl.FadeHighlightedNode();

            ICommandUndoable cmd = undoList[undoList.Count - 1];

            cmd.Undo();

            undoList.Remove(cmd);
            redoList.Add(cmd);
        }

        /// <summary>
        /// Re-executes the newest undone command and moves it back to the undo list; does nothing
        /// when the redo list is empty.
        /// </summary>
        public void Redo()
        {
            if (redoList.Count <= 0) return;

            App.ReportControl.FadeHighlightedNode();

            ICommandUndoable cmd = redoList[redoList.Count - 1];

            cmd.Execute();

            redoList.Remove(cmd);
            undoList.Add(cmd);
        }
    }
}
