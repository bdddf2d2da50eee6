/*
 * Undoable command with Execute, UnExecute and a CommandString label.
 */
namespace SolreVex.Report.PageMaster
{
    public interface IUndoRedoCommand
    {
        void Execute();
        void UnExecute();
        string CommandString { get; }
    }
}
