/*
 * A straight-line part result of a load combination needs nothing beyond its base, since a
 * straight line has only the start and end points that the base already takes.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class LoadCombinationStraightLinePartResult : LoadCombinationCurvePartResult, IStraightLine
    {
        /// <summary>
        /// Builds empty objects so the base properties have targets.
        /// </summary>
        public LoadCombinationStraightLinePartResult() : this(new LoadCombination(), new StraightLine(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new Point(), new Point())
        {
        }
        internal LoadCombinationStraightLinePartResult(LoadCombination lc, StraightLine sl, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end)
            : base(lc, sl, cs, prt, start, end)
        {
        }
    }
}
