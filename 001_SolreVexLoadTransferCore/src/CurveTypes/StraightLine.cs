/*
 * The simplest curve: only the inherited start and end point ids, with the StraightLine type.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.CurveTypes
{
    public class StraightLine : Curve
    {
        public StraightLine()
        {
        }

        public override CurveType CurveType => CurveType.StraightLine;
    }
}
