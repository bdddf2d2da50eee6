/*
 * Flattens a cubic-parabola part result of a load combination. Point2Id and Point3Id forward to
 * the wrapped CubicParabola, while the coordinates of those two points come from two separate
 * Point objects passed in. Ids and coordinates are stored apart and nothing here keeps them
 * matching, so a caller must supply the Point objects that the ids refer to.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.LoadCombinationResults
{
    public class LoadCombinationCubicParabolaPartResult : LoadCombinationCurvePartResult, ICubicParabola
    {
        private CubicParabola cubicParabola;
        private Point point2, point3;

        /// <summary>
        /// Four fresh Points fill start, end, point 2 and point 3 in that order, keeping every
        /// forwarded property usable after construction with no arguments.
        /// </summary>
        public LoadCombinationCubicParabolaPartResult() : this(new LoadCombination(), new CubicParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new Point(), new Point(), new Point(), new Point())
        {
        }
        /// <summary>
        /// The CubicParabola given here is the one passed to the base, and pt2 and pt3 back the
        /// Point2 and Point3 coordinate properties.
        /// </summary>
        internal LoadCombinationCubicParabolaPartResult(LoadCombination lc, CubicParabola cp, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, Point start, Point end, Point pt2, Point pt3)
            : base(lc, cp, cs, prt, start, end)
        {
            cubicParabola = cp;
            point2 = pt2;
            point3 = pt3;
        }

        public int Point2Id
        {
            get => cubicParabola.Point2Id;
            set => cubicParabola.Point2Id = value;
        }
        public int Point3Id
        {
            get => cubicParabola.Point3Id;
            set => cubicParabola.Point3Id = value;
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
        public double Point3X
        {
            get => point3.X;
            set => point3.X = value;
        }
        public double Point3Y
        {
            get => point3.Y;
            set => point3.Y = value;
        }
        public double Point3Z
        {
            get => point3.Z;
            set => point3.Z = value;
        }
    }
}
