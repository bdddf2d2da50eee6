using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Result of one load case on an elliptical arc. Unlike the circular arc, it also exposes start
	/// and end angles, which are kept on the curve object.
	/// </summary>
	public class LoadCaseEllipticalArcPartResult : LoadCaseCurvePartResult, IEllipticalArc, ICurve
    {
		/// <summary>
		/// Database representation of the curve
		/// </summary>
		private EllipticalArc ellipticalArc;

		/// <summary>
		/// Database representation of the central point
		/// </summary>
		private Point centrePoint;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult"/> class.
		/// </summary>
		public LoadCaseEllipticalArcPartResult()
			: this(new LoadCase(), new EllipticalArc(), new CurveSupport(),
					 new PartTheory1stOrder(), new Point(), new Point(), new Point()) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseEllipticalArcPartResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="ea">Database representation of the curve</param>
		/// <param name="cs">Database representation of the curve support</param>
		/// <param name="prt">Database representation of the load case on the curve</param>
		/// <param name="start">Database representation of the start point</param>
		/// <param name="end">Database representation of the end point</param>
		/// <param name="centre">Database representation of the central point</param>
		internal LoadCaseEllipticalArcPartResult(LoadCase lc, EllipticalArc ea, CurveSupport cs,
													PartTheory1stOrder prt, Point start, Point end, Point centre)
			: base(lc, ea, cs, prt, start, end)
		{
			// Should be the same object given to the base constructor, so that the angles and
			// centre id belong to the curve the base describes.
			this.ellipticalArc = ea;
			this.centrePoint = centre;
		}

		/// <summary>
		/// Gets or sets the id of the centre point.
		/// </summary>
		/// <value>The id of the centre point.</value>
		public int CentrePointId
		{
			// The centre id is held on the arc and the coordinates on a separate point object; the
			// two can drift apart.
			get { return this.ellipticalArc.CentrePointId; }
			set { this.ellipticalArc.CentrePointId = value; }
		}

		/// <summary>
		/// Gets or sets the start angle.
		/// </summary>
		/// <value>The start angle.</value>
		public double StartAngle
		{
			// The unit and direction of the angles are whatever the stored arc uses; nothing here
			// converts them or checks that the angles agree with the start and end points.
			get { return this.ellipticalArc.StartAngle; }
			set { this.ellipticalArc.StartAngle = value; }
		}

		/// <summary>
		/// Gets or sets the end angle.
		/// </summary>
		/// <value>The end angle.</value>
		public double EndAngle
		{
			get { return this.ellipticalArc.EndAngle; }
			set { this.ellipticalArc.EndAngle = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the centre point.
		/// </summary>
		/// <value>The x coordinate of the centre point.</value>
		public double CentrePointX
		{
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
