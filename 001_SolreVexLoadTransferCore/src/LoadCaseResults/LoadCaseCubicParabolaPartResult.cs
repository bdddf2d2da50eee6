using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Result of one load case on a cubic parabola, which carries two extra points besides start
	/// and end; the curve object is also stored in the base class, so both references see every
	/// change.
	/// </summary>
	public class LoadCaseCubicParabolaPartResult : LoadCaseCurvePartResult, ICubicParabola, ICurve
    {
		/// <summary>
		/// Database representation of the curve
		/// </summary>
		private CubicParabola cubicParabola;

		/// <summary>
		/// Database representation of the second point
		/// </summary>
		private Point point2;

		/// <summary>
		/// Database representation of the third point
		/// </summary>
		private Point point3;
		
		/// <summary>
        /// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult"/> class.
		/// </summary>
		public LoadCaseCubicParabolaPartResult()
            : this(new LoadCase(), new CubicParabola(), new CurveSupport(),
                     new PartTheory1stOrder(), new Point(), new Point(), new Point(), new Point()) {}

		/// <summary>
        /// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseCubicParabolaPartResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="cp">Database representation of the curve</param>
		/// <param name="cs">Database representation of the curve support</param>
		/// <param name="prt">Database representation of the load case on the curve</param>
		/// <param name="start">Database representation of the start point</param>
		/// <param name="end">Database representation of the end point</param>
		/// <param name="pt2">Database representation of the second point</param>
		/// <param name="pt3">Database representation of the third point</param>
        internal LoadCaseCubicParabolaPartResult(LoadCase lc, CubicParabola cp, CurveSupport cs,
                                                 PartTheory1stOrder prt, Point start, Point end, Point pt2, Point pt3)
			: base(lc, cp, cs, prt, start, end)
		{
			// Should be the same object passed to the base constructor, so that the base curve
			// properties and the ids below refer to one curve.
			this.cubicParabola = cp;
			this.point2 = pt2;
			this.point3 = pt3;
		}
		
		/// <summary>
		/// Gets or sets the id of the second point.
		/// </summary>
		/// <value>The id of the second point.</value>
		public int Point2Id
		{
			// Ids come from the curve while coordinates come from point2 and point3; updating one
			// side leaves the other unchanged.
			get { return this.cubicParabola.Point2Id; }
			set { this.cubicParabola.Point2Id = value; }
		}

		/// <summary>
		/// Gets or sets the id of the third point.
		/// </summary>
		/// <value>The id of the third point.</value>
		public int Point3Id
		{
			get { return this.cubicParabola.Point3Id; }
			set { this.cubicParabola.Point3Id = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the second point.
		/// </summary>
		/// <value>The x coordinate of the second point.</value>
		public double Point2X
		{
			// Writes go into the shared point object; if point2 and point3 are one object, setting
			// one also changes the other.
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

		/// <summary>
		/// Gets or sets the x coordinate of the third point.
		/// </summary>
		/// <value>The x coordinate of the third point.</value>
		public double Point3X
		{
			get { return this.point3.X; }
			set { this.point3.X = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate of the third point.
		/// </summary>
		/// <value>The y coordinate of the third point.</value>
		public double Point3Y
		{
			get { return this.point3.Y; }
			set { this.point3.Y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the third point.
		/// </summary>
		/// <value>The z coordinate of the third point.</value>
		public double Point3Z
		{
			get { return this.point3.Z; }
			set { this.point3.Z = value; }
		}
	}
}
