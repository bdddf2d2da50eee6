using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Result of one load case on a quadratic parabola, which adds one intermediate point; the
	/// curve object is stored both here and in the base class.
	/// </summary>
	public class LoadCaseQuadraticParabolaPartResult : LoadCaseCurvePartResult, IQuadraticParabola, ICurve
    {
		/// <summary>
		/// Database representation of the curve
		/// </summary>
		private QuadraticParabola quadraticParabola;

		/// <summary>
		/// Database representation of the second point
		/// </summary>
		private Point point2;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult"/> class.
		/// </summary>
		public LoadCaseQuadraticParabolaPartResult()
			: this(new LoadCase(), new QuadraticParabola(), new CurveSupport(),
				     new PartTheory1stOrder(), new Point(), new Point(), new Point()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseQuadraticParabolaPartResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="qp">Database representation of the curve</param>
		/// <param name="cs">Database representation of the curve support</param>
		/// <param name="prt">Database representation of the load case on the curve</param>
		/// <param name="start">Database representation of the start point</param>
		/// <param name="end">Database representation of the end point</param>
		/// <param name="pt2">Database representation of the second point</param>
		internal LoadCaseQuadraticParabolaPartResult(LoadCase lc, QuadraticParabola qp, CurveSupport cs, 
                                                     PartTheory1stOrder prt, Point start, Point end, Point pt2)
			: base(lc, qp, cs, prt, start, end)
		{
			// Should be the same object passed to the base constructor, so that the base curve
			// properties and Point2Id refer to one curve.
			this.quadraticParabola = qp;
			this.point2 = pt2;
		}
		
		/// <summary>
		/// Gets or sets the id of the second point.
		/// </summary>
		/// <value>The id of the second point.</value>
		public int Point2Id
		{
			// The id is on the curve and the coordinates on point2; changing one does not update
			// the other.
			get { return this.quadraticParabola.Point2Id; }
			set { this.quadraticParabola.Point2Id = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the second point.
		/// </summary>
		/// <value>The x coordinate of the second point.</value>
		public double Point2X
		{
			// Writes go into the shared point object, so any other curve that uses it is moved as
			// well.
			get { return this.point2.X; }
			set { this.point2.X = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate of the second point.
		/// </summary>
		/// <value>The y coordinate of the second point.</value>
		public double Point2Y
		{
			get { return this.point2.Y; }
			set { this.point2.Y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the second point.
		/// </summary>
		/// <value>The z coordinate of the second point.</value>
		public double Point2Z
		{
			get { return this.point2.Z; }
			set { this.point2.Z = value; }
		}
	}
}
