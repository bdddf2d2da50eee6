using System;
using System.Collections.Generic;
using System.Linq;

namespace SolreVex.Report.PageMaster
{
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// Manages the Undo Redo stacks.
    /// </summary>
    internal class PageMasterUndoRedoStack
    {
        /// <summary>
        /// Depth caps each command stack; Limit caps the number of recorded Begin/End groups. Each
        /// group may hold several commands, so both limits apply independently.
        /// </summary>
        private static int UndoRedoStackDepth = 2048;
        private static int UndoRedoStackLimit = 1024;
        private System.Windows.Controls.Grid grdContainer;
        /// <summary>
        /// iCurrentIndex counts how many groups in levelList are currently applied; groups at and
        /// after it are redoable.
        /// </summary>
        private int iCurrentIndex;
        /// <summary>
        /// Number of commands saved since the last Begin; End stores it as one group so one Undo
        /// reverts them together.
        /// </summary>
        private int iIndexCount;
        private System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand> undoStack = new System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand>(UndoRedoStackDepth);
        private System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand> redoStack = new System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand>(UndoRedoStackDepth);
        private System.Collections.Generic.List<Int32> levelList = new System.Collections.Generic.List<int>(UndoRedoStackLimit);

        public PageMasterUndoRedoStack(Grid container)
        {
            this.grdContainer = container;
        }
        /// <summary>
        /// Only clears managed collections; the GC would release them anyway.
        /// </summary>
        ~PageMasterUndoRedoStack()
        {
            this.ResetStack();
        }

        /// <summary>
        /// Resets the undo and redo stacks.
        /// </summary>
        public void ResetStack()
        {
            this.undoStack.Clear();
            this.redoStack.Clear();
            this.levelList.Clear();
            this.iIndexCount = 0;
            this.iCurrentIndex = 0;
        }

        /// <summary>
        /// Gets the count of stack.
        /// </summary>
        /// <returns>Total count number.</returns>
        private int GetStackTotalCount()
        {
            int count = 0;
            foreach (int levelCount in this.levelList)
            {
                count = count + levelCount;
            }
            return count;
        }

        /// <summary>
        /// Undoes the action after the Undo button is clicked.
        /// </summary>
        /// <returns>True if there is still command in the undostack.</returns>
        public bool Undo()
        {
            if (this.iCurrentIndex > 0)
                if (this.iCurrentIndex <= this.levelList.Count)
                {
                    // Groups are indexed from zero, so the most recent applied group is at
                    // iCurrentIndex - 1.
                    int itemToPop = this.levelList[this.iCurrentIndex - 1];
                    this.Undo(itemToPop);
                    --this.iCurrentIndex;

                    if (this.iCurrentIndex < 0)
                    {
                        this.iCurrentIndex = 0;
                    }
                    return true;
                }
            return false;
        }

        /// <summary>
        /// The actual action of undo..
        /// </summary>
        /// <param name="iLevel">Level of action to be undone.</param>
        private void Undo(int iLevel)
        {
            // Pops up to iLevel commands; if the stack holds fewer, the rest are silently skipped
            // and the group count still moves.
            for (int i = 1; i <= iLevel; i++)
            {
                if (!this.IsUndoEmpty())
                {
                    SolreVex.Report.PageMaster.IUndoRedoCommand cmdUndo = this.undoStack.Pop();
                    cmdUndo.UnExecute();
                    this.InsertIntoRedoStack(cmdUndo);
                }
            }
        }

        /// <summary>
        /// Redoes the action when the Redo button is cliked.
        /// </summary>
        /// <returns>True if there is still command in the redo stack.</returns>
        public bool Redo()
        {
            if (iCurrentIndex >= 0)
                if (this.iCurrentIndex < this.levelList.Count)
                {
                    // The next redoable group sits at iCurrentIndex itself, the one just past the
                    // last applied group.
                    int itemToPop = this.levelList[this.iCurrentIndex];
                    this.Redo(itemToPop);
                    ++iCurrentIndex;

                    if (this.iCurrentIndex > this.levelList.Count)
                    {
                        this.iCurrentIndex = this.levelList.Count;
                    }
                    return true;
                }
            return false;
        }

        /// <summary>
        /// The actual action of redo.
        /// </summary>
        /// <param name="iLevel">Level of action to be redone.</param>
        private void Redo(int iLevel)
        {
            for (int i = 1; i <= iLevel; i++)
            {
                if (!this.IsRedoEmpty())
                {
                    SolreVex.Report.PageMaster.IUndoRedoCommand cmdRedo = this.redoStack.Pop();
                    cmdRedo.Execute();
                    this.InsertIntoUndoStack(cmdRedo);
                }
            }
        }

        /// <summary>
        /// Begins sampling action on undo stack.
        /// </summary>
        public void Begin()
        {
            this.iIndexCount = 0;
        }

        /// <summary>
        /// Ends sampling action on undo stack.
        /// </summary>
        public void End()
        {
            // Records the group even when no command was saved, giving a zero-length group that
            // Undo and Redo still count as a step.
            this.InsertIndex(this.iIndexCount);
        }

        /// <summary>
        /// Inserts count of stack.
        /// </summary>
        /// <param name="iLevelCount">Count of stacks.</param>
        private void InsertIndex(int iLevelCount)
        {
            // At the limit the oldest group is dropped, so it can no longer be undone, but its
            // commands stay in the undo stack.
            if (this.levelList.Count == UndoRedoStackLimit)
            {
                this.levelList.RemoveAt(0);
            }
            this.levelList.Add(iLevelCount);
            ++this.iCurrentIndex;
            // Once full, the index is pinned at the limit; for example with 1024 groups after
            // adding one, iCurrentIndex is 1024.
            if (this.levelList.Count >= UndoRedoStackLimit)
            {
                this.iCurrentIndex = UndoRedoStackLimit;
            }

        }

        /// <summary>
        /// Saves changing of action to undo stack.
        /// </summary>
        /// <param name="uieParam">The parameter of compared element.</param>
        public void SaveStatus(UndoRedoParam uieParam)
        {
            switch (uieParam.UndoRedoType)
            {
                case UndoRedoType.GridOperation:
                    IUndoRedoCommand cmdAdd = new GridOperationCommand(uieParam.PreviousHeaderFooterGrid,uieParam.PreviousHeaderFooterElements,uieParam.PreviousHeaderFooterElementProperties,uieParam.PreviousRowDefinitions,uieParam.PreviousColumnDefinitions,uieParam.PreviousHeaderFooterBackground);
                    this.InsertIntoUndoStack(cmdAdd);
                    // A new change invalidates everything redoable, so the redo stack is emptied
                    // after the push.
                    this.redoStack.Clear();
                    if (this.iCurrentIndex < this.levelList.Count)
                    {
                        this.levelList.RemoveRange(this.iCurrentIndex, this.levelList.Count - this.iCurrentIndex);
                    }
                    // Counted inside the GridOperation case only, so other types add nothing to
                    // the group.
                    ++this.iIndexCount;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Inserts last action into undo stack.
        /// </summary>
        /// <param name="item">The action item which needs to be sampled to undo stack.</param>
        private void InsertIntoUndoStack(IUndoRedoCommand item)
        {
            if (this.undoStack.Count == 0)
            {
                this.undoStack.Push(item);
            }
            else
            {
                IUndoRedoCommand peekedItem = this.undoStack.Peek();
                if (peekedItem != null)
                {
                    // A command equal to the top of the stack is not pushed again, which keeps an
                    // object from appearing twice in a row.
                    if (!peekedItem.Equals(item))
                    {
                        if (!this.IsUndoFull())
                        {
                            this.undoStack.Push(item);
                        }
                        else
                        {
                            // When full, the stack is reversed into a temporary one, its top (the
                            // oldest command) is dropped, and the rest are pushed back, so the
                            // newest item fits. For example at 2048 items, 2047 remain plus the
                            // new one.
                            System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand> tempCommandList = new System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand>(UndoRedoStackDepth);
                            int undoDepth = this.undoStack.Count;
                            for (int i = 0; i < undoDepth; i++)
                            {
                                tempCommandList.Push(this.undoStack.Pop());
                            }

                            tempCommandList.Pop();
                            undoDepth = tempCommandList.Count;

                            for (int i = 0; i < undoDepth; i++)
                            {
                                this.undoStack.Push(tempCommandList.Pop());
                            }
                            this.undoStack.Push(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts last action into redo stack.
        /// </summary>
        /// <param name="item">The action item which needs to be sampled to redo stack.</param>
        private void InsertIntoRedoStack(IUndoRedoCommand item)
        {
            if (this.redoStack.Count == 0)
            {
                this.redoStack.Push(item);
            }
            else
            {
                IUndoRedoCommand peekedItem = this.redoStack.Peek();
                if (peekedItem != null)
                {
                    if (!peekedItem.Equals(item))
                    {
                        if (!this.IsRedoFull())
                        {
                            this.redoStack.Push(item);
                        }
                        else
                        {
                            // Same oldest-drop rotation as the undo stack.
                            System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand> tempCommandList = new System.Collections.Generic.Stack<SolreVex.Report.PageMaster.IUndoRedoCommand>(UndoRedoStackDepth);
                            int redoDepth = this.redoStack.Count;
                            for (int i = 0; i < redoDepth; i++)
                            {
                                tempCommandList.Push(this.redoStack.Pop());
                            }
                            tempCommandList.Pop();
                            redoDepth = tempCommandList.Count;
                            for (int i = 0; i < redoDepth; i++)
                            {
                                this.redoStack.Push(tempCommandList.Pop());
                            }
                            this.redoStack.Push(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identifies if undo stack reach its limit.
        /// </summary>
        /// <returns>True if undo stack is full, false otherwise.</returns>
        private bool IsUndoFull()
        {
            if (this.undoStack.Count == UndoRedoStackDepth)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Identifies if redo stack reach its limit.
        /// </summary>
        /// <returns>True if the redo stack is full, false otherwise.</returns>
        private bool IsRedoFull()
        {
            if (this.redoStack.Count == UndoRedoStackDepth)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Identifies whether if undo stack is empty.
        /// </summary>
        /// <returns>True if the undo stack is empty, false otherwise.</returns>
        public bool IsUndoEmpty()
        {
            if (this.undoStack.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Identifies whether if redo stack is empty.
        /// </summary>
        /// <returns>True if the redo stack is empty, false otherwise.</returns>
        public bool IsRedoEmpty()
        {
            if (this.redoStack.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Identifies whether undo button will be enabled or disabled.
        /// </summary>
        /// <returns>True if the undo button will be enabled, false otherwise.</returns>
        public bool CanUndo()
        {
            if (this.iCurrentIndex == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Identifies whether redo button will be enabled or disabled.
        /// </summary>
        /// <returns>True if the redo button will be enabled, false otherwise.</returns>
        public bool CanRedo()
        {
            // Compares with the group limit, not the group count, so this reports true whenever
            // fewer than 1024 groups are applied, even with nothing to redo; Redo itself returns
            // false in that case.
            if (this.iCurrentIndex == UndoRedoStackLimit)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the content of the current undo stack.
        /// </summary>
        /// <param name="listCommands">The list of the string command.</param>
        public void GetUndoStackContent(ref List<string> listCommands)
        {
            // ToArray on a Stack yields the top first, so the list is most recent first.
            IUndoRedoCommand[] arrayUndostack = this.undoStack.ToArray();
            foreach (IUndoRedoCommand item in arrayUndostack)
            {
                listCommands.Add(item.CommandString);
            }

        }

        /// <summary>
        /// Gets the content of the current redo stack.
        /// </summary>
        /// <param name="listCommands">The list of the string command.</param>
        public void GetRedoStackContent(ref List<string> listCommands)
        {
            IUndoRedoCommand[] arrayRedostack = this.redoStack.ToArray();
            foreach (IUndoRedoCommand item in arrayRedostack)
            {
                listCommands.Add(item.CommandString);
            }

        }
    }
}
