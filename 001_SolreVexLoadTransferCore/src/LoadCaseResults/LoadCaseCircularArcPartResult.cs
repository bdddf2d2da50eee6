using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Result of one load case on a circular arc; the arc is stored both here under its specific
	/// type and in the base class as a general curve, so changes made through either reference show
	/// in both.
	/// </summary>
	public class LoadCaseCircularArcPartResult : LoadCaseCurvePartResult, ICircularArc, ICurve
    {
		/// <summary>
		/// Database representation of the curve
		/// </summary>
		private CircularArc circularArc;

		/// <summary>
		/// Database representation of the central point
		/// </summary>
		private Point centrePoint;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult"/> class.
		/// </summary>
		public LoadCaseCircularArcPartResult()
			: this(new LoadCase(), new CircularArc(), new CurveSupport(),
					 new PartTheory1stOrder(), new Point(), new Point(), new Point()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseCircularArcPartResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="ca">Database representation of the curve</param>
		/// <param name="cs">Database representation of the curve support</param>
		/// <param name="prt">Database representation of the load case on the curve</param>
		/// <param name="start">Database representation of the start point</param>
		/// <param name="end">Database representation of the end point</param>
		/// <param name="centre">Database representation of the central point</param>
		internal LoadCaseCircularArcPartResult(LoadCase lc, CircularArc ca, CurveSupport cs,
											   PartTheory1stOrder prt, Point start, Point end, Point centre)
			: base(lc, ca, cs, prt, start, end)
		{
			// Must be the same object passed to the base constructor, or the base curve properties
			// and CentrePointId would describe different arcs.
			this.circularArc = ca;
			this.centrePoint = centre;
		}
		
		/// <summary>
		/// Gets or sets the id of the centre point.
		/// </summary>
		/// <value>The id of the centre point.</value>
		public int CentrePointId
		{
			// The id is held on the arc, while the centre coordinates come from a separate point
			// object; nothing here keeps the two consistent.
			get { return this.circularArc.CentrePointId; }
			set { this.circularArc.CentrePointId = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the centre point.
		/// </summary>
		/// <value>The x coordinate of the centre point.</value>
		public double CentrePointX
		{
			// Centre coordinates are written into the shared centre point object, so any other
			// curve using that point moves with it.
			get { return this.centrePoint.X; }
			set { this.centrePoint.X = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate of the centre point.
		/// </summary>
		/// <value>The y coordinate of the centre point.</value>
		public double CentrePointY
		{
			get { return this.centrePoint.Y; }
			set { this.centrePoint.Y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the centre point.
		/// </summary>
		/// <value>The z coordinate of the centre point.</value>
		public double CentrePointZ
		{
			get { return this.centrePoint.Z; }
			set { this.centrePoint.Z = value; }
		}
	}
}
