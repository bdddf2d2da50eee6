/*
 * Picks whether a projection line position is World or Diagram based.
 */
namespace SolreVex.Grafix
{
    public enum ProjectionLinePositionType
    {
        World,
        Diagram,
    }
}
