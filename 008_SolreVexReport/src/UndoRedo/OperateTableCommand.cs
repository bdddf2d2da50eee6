/*
 * An undoable table operation that holds the table state before and after a user change. Execute
 * applies the current state through the view model's command and Undo applies the previous one.
 * Each then stores the applied info in UserOperatedTableInfos under its TableId.
 */
using System.Collections.Generic;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.UndoRedo
{
    class OperateTableCommand : ICommandUndoable
    {
        private UserOperatedTableInfo _previousOperation;
        private UserOperatedTableInfo _currentOperation;

        public OperateTableCommand(UserOperatedTableInfo prevOperation, UserOperatedTableInfo currOperation)
        {
            _previousOperation = prevOperation;
            _currentOperation = currOperation;

        }

        public void Execute()
        {
            App.ViewModel.OperateTableCommand.Execute(_currentOperation);

            var operation = _currentOperation;
            // The stored entry is swapped only when the TableId is already a key; an unknown
            // TableId is not added here. Remove followed by Add gives the same result as
            // overwriting the value.
            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(operation.TableId))
            {
                App.DataModel.Document.UserOperatedTableInfos.Remove(operation.TableId);
                App.DataModel.Document.UserOperatedTableInfos.Add(operation.TableId, operation);
            }
        }

        public void Undo()
        {
            App.ViewModel.OperateTableCommand.Execute(_previousOperation);

            var operation = _previousOperation;
            if (App.DataModel.Document.UserOperatedTableInfos.ContainsKey(operation.TableId))
            {
                App.DataModel.Document.UserOperatedTableInfos.Remove(operation.TableId);
                App.DataModel.Document.UserOperatedTableInfos.Add(operation.TableId, operation);
            }

        }
    }
}
