/*
 * Minimal undoable command with Execute and Undo.
 */
namespace SolreVex.Report.UndoRedo
{
    public interface ICommandUndoable
    {
        void Execute();
        void Undo();
    }
}
