using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
    /// <summary>
    /// Class for superposition result of an elliptical arc.
    /// </summary>
    public class FoundationDesignSuperpositionEllipticalArcPartResult : LoadSuperpositionEllipticalArcPartResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FoundationDesignSuperpositionEllipticalArcPartResult()
            : this(new LoadSuperposition(), new EllipticalArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(),
                   new Point(), new Point(), new Point()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoundationDesignSuperpositionEllipticalArcPartResult"/> class.
        /// </summary>
        /// <param name="lc">Database representation of the load superposition.</param>
        /// <param name="ea">Database representation of the curve.</param>
        /// <param name="cs">Database representation of the curve support.</param>
        /// <param name="prt">Database representation of the load superposition on the curve.</param>
        /// <param name="start">Database representation of the start point.</param>
        /// <param name="end">Database representation of the end point.</param>
        /// <param name="centre">Database representation of the central point.</param>
        internal FoundationDesignSuperpositionEllipticalArcPartResult(LoadSuperposition lc, EllipticalArc ea, CurveSupport cs,
                                                                      PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point centre)
            : base(lc, ea, cs, prt, start, end, centre) { }
    }
}
