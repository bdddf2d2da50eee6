/*
 * Undo/redo command categories; grid operation is the only one.
 */
namespace SolreVex.Report.PageMaster
{
    public enum UndoRedoType
    {
        GridOperation
    }
}
