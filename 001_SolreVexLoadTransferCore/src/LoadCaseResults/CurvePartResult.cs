using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Base class for the result of a load case on a curve member, specific to the curve type.
	/// </summary>
	public abstract class CurvePartResult
	{
		/// <summary>
		/// Database representation of the curve support
		/// </summary>
		private DatabaseRepresentation.CurveSupport curveSupport;

		/// <summary>
		/// Database representation of the curve
		/// </summary>
		private CurveTypes.Curve curve;

		/// <summary>
		/// Database representation of the start point
		/// </summary>
		private DatabaseRepresentation.Point startPoint;

		/// <summary>
		/// Database representation of the end point
		/// </summary>
		private DatabaseRepresentation.Point endPoint;

		/// <summary>
		/// Default constructor
		/// </summary>
		internal CurvePartResult() {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.CurvePartResult"/> class.
		/// </summary>
		/// <param name="curveSupport">Database representation of the curve support</param>
		/// <param name="curve">Database representation of the curve</param>
		/// <param name="startPoint">Database representation of the start point</param>
		/// <param name="endPoint">Database representation of the end point</param>
		internal CurvePartResult(DatabaseRepresentation.CurveSupport curveSupport,
								 CurveTypes.Curve curve,
								 DatabaseRepresentation.Point startPoint,
								 DatabaseRepresentation.Point endPoint)
		{
			// The record keeps references to the objects it is given rather than copies, so every
			// setter below writes straight through to them, and anything else holding the same
			// objects sees the change.
			this.curveSupport = curveSupport;
			this.curve = curve;
			this.startPoint = startPoint; 
			this.endPoint = endPoint;
		}

		/// <summary>
		/// Gets the type of the curve.
		/// </summary>
		/// <value>The type of the curve.</value>
		public CurveType CurveType
		{
			// Read-only because the curve type is fixed by which curve object was stored; the
			// derived classes store the same object again under its specific type.
			get { return this.curve.CurveType; }
		}
		
		/// <summary>
		/// Gets or sets the curve number.
		/// </summary>	
		/// <value>The curve number.</value>
		public int CurveNumber
		{
			// Reads and writes go to the shared curve object, so renumbering here renumbers the
			// curve for every record built on it.
			get { return this.curve.CurveNumber; }
			set { this.curve.CurveNumber = value; }
		}

		/// <summary>
		/// Gets or sets the name of the curve.
		/// </summary>
		/// <value>The name of the curve.</value>
		public string CurveName
		{
			get { return this.curve.CurveName; }
			set { this.curve.CurveName = value; }
		}

		/// <summary>
		/// Gets or sets the id of the start point.
		/// </summary>
		/// <value>The id of the start point.</value>
		public int StartPointId
		{
			// This id lives on the curve, apart from the stored start point, so changing it does
			// not move the coordinates below, and changing the coordinates does not change the id.
			get { return this.curve.StartPointId; }
			set { this.curve.StartPointId = value; }
		}

		/// <summary>
		/// Gets or sets the id of the end point.
		/// </summary>
		/// <value>The id of the end point.</value>
		public int EndPointId
		{
			// As with the start point, this id and the end point coordinates are stored apart and
			// can drift out of step if only one is updated.
			get { return this.curve.EndPointId; }
			set { this.curve.EndPointId = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the start point.
		/// </summary>
		/// <value>The x coordinate of the start point.</value>
		public double StartPointX
		{
			// The default constructor of this class sets no fields, so these accessors throw
			// NullReferenceException unless a derived constructor passes real objects to the other
			// constructor.
			get { return this.startPoint.X; }
			set { this.startPoint.X = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate of the start point.
		/// </summary>
		/// <value>The y coordinate of the start point.</value>
		public double StartPointY
		{
			get { return this.startPoint.Y; }
			set { this.startPoint.Y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the start point.
		/// </summary>
		/// <value>The z coordinate of the start point.</value>
		public double StartPointZ
		{
			get { return this.startPoint.Z; }
			set { this.startPoint.Z = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the end point.
		/// </summary>
		/// <value>The x coordinate of the end point.</value>
		public double EndPointX
		{
			// When the end point is the same object as the start point, setting an end coordinate
			// also changes the start coordinate.
			get { return this.endPoint.X; }
			set { this.endPoint.X = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate of the end point.
		/// </summary>
		/// <value>The y coordinate of the end point.</value>
		public double EndPointY
		{
			get { return this.endPoint.Y; }
			set { this.endPoint.Y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the end point.
		/// </summary>
		/// <value>The z coordinate of the end point.</value>
		public double EndPointZ
		{
			get { return this.endPoint.Z; }
			set { this.endPoint.Z = value; }
		}
		
		/// <summary>
		/// Gets or sets the type of the curve support.
		/// </summary>
		/// <value>The type of the curve support.</value>
		public SupportType CurveSupportType
		{
			// Writes go into the shared support object, so every curve record built on that
			// support sees the new type.
			get { return this.curveSupport.SupportType; }
			set { this.curveSupport.SupportType = value; }
		}
	}
}
