using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
    /// <summary>
    /// Class for superposition results at a point.
    /// </summary>
    public class FoundationDesignSuperpositionPointResult : LoadSuperpositionPointResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FoundationDesignSuperpositionPointResult()
            : this(new LoadSuperposition(), new Point(), new PointResultTheory1stPlusDelta2ndOrder(), new PointSupport()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FoundationDesignSuperpositionPointResult"/> class.
        /// </summary>
        /// <param name="lc">Database representation of the load superposition.</param>
        /// <param name="pt">Database representation of the point.</param>
        /// <param name="ptRes">Database representation of the superposition result on the point.</param>
        /// <param name="ptSupport">Database representation of the point support.</param>
        public FoundationDesignSuperpositionPointResult(LoadSuperposition lc, Point pt, PointResultTheory1stPlusDelta2ndOrder ptRes, PointSupport ptSupport)
            : base(lc, pt, ptRes, ptSupport) { }
    }
}
