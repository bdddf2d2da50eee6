/*
 * A straight-line load combination part result that adds nothing to its base and exists as a
 * separate type; both constructors only pass their objects on.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class FoundationDesignCombinationStraightLinePartResult : LoadCombinationStraightLinePartResult
    {
        /// <summary>
        /// With no arguments, fresh empty objects are built so the forwarded properties have
        /// targets.
        /// </summary>
        public FoundationDesignCombinationStraightLinePartResult() : this(new LoadCombination(), new StraightLine(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new Point(), new Point())
        {
        }
        internal FoundationDesignCombinationStraightLinePartResult(LoadCombination lc, StraightLine sl, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end)
            : base(lc, sl, cs, prt, start, end)
        {
        }
    }
}
