/*
 * Flattens a quadratic-parabola part result of a load combination. Point2Id forwards to the
 * wrapped QuadraticParabola, while the coordinates of that point come from a separate Point
 * object, which the caller must match to the id.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class LoadCombinationQuadraticParabolaPartResult : LoadCombinationCurvePartResult, IQuadraticParabola
    {
        private QuadraticParabola quadraticParabola;
        private Point point2;

        /// <summary>
        /// Fresh objects, with three Points for start, end and point 2, keep every property usable
        /// after construction with no arguments.
        /// </summary>
        public LoadCombinationQuadraticParabolaPartResult() : this(new LoadCombination(), new QuadraticParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new Point(), new Point(), new Point())
        {
        }
        /// <summary>
        /// The same QuadraticParabola is passed to the base and kept here for Point2Id.
        /// </summary>
        internal LoadCombinationQuadraticParabolaPartResult(LoadCombination lc, QuadraticParabola qp, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point pt2)
            : base(lc, qp, cs, prt, start, end)
        {
            quadraticParabola = qp;
            point2 = pt2;
        }

        public int Point2Id
        {
            get => quadraticParabola.Point2Id;
            set => quadraticParabola.Point2Id = value;
        }
        public double Point2X
        {
            get => point2.X;
            set => point2.X = value;
        }
        public double Point2Y
        {
            get => point2.Y;
            set => point2.Y = value;
        }
        public double Point2Z
        {
            get => point2.Z;
            set => point2.Z = value;
        }
    }
}
