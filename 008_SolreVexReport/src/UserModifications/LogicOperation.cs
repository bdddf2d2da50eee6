/*
 * Joins conditions with a logical And or Or.
 */
namespace SolreVex.Report.UserModifications
{
    public enum LogicOperation
    {
        And,
        Or
    }
}
