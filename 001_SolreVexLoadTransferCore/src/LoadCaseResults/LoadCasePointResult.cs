using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Specific partial result for a point and a load case.
	/// </summary>
	public class LoadCasePointResult : ILoadCase, IPoint, IPointSupport
    {
		/// <summary>
		/// Database representation of the load case
		/// </summary>
		private LoadCase loadCase;

		/// <summary>
		/// Database representation of the point
		/// </summary>
		private Point point;

		/// <summary>
		/// Database representation of the load case on the point
		/// </summary>		
		private PointResultTheory1stOrder pointResult;

		/// <summary>
		/// Database representation of the point support
		/// </summary>
		private PointSupport pointSupport;

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCasePointResult"/> class.
		/// </summary>
		public LoadCasePointResult()
		{
			// Every field gets a fresh object, so a default record reads zero and null values
			// without throwing, and setters fill in new, unshared data.
			this.point = new Point();
			this.loadCase = new LoadCase();
			this.pointResult = new PointResultTheory1stOrder();
			this.pointSupport = new PointSupport();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCasePointResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="pt">Database representation of the point</param>
		/// <param name="ptRes">Database representation of the load case on the point</param>
		/// <param name="ptSupport">Database representation of the point support</param>
		public LoadCasePointResult(LoadCase lc, Point pt, PointResultTheory1stOrder ptRes, PointSupport ptSupport)
		{
			// Null arguments are not checked, so a null here shows up only later, as an exception
			// in the matching property.
			this.loadCase = lc;
			this.point = pt;
			this.pointResult = ptRes;
			this.pointSupport = ptSupport;
		}

		/// <summary>
		/// Gets or sets the load case number.
		/// </summary>
		/// <value>The load case number.</value>
		public int LoadCaseNumber
		{
			get { return this.loadCase.LoadCaseNumber; }
			set { this.loadCase.LoadCaseNumber = value; }
		}

		/// <summary>
		/// Gets or sets the state of a load case.
		/// </summary>
		/// <value>The state of the load case.</value>
		public StateAttribute LoadCaseStateAttribute
		{
			get { return this.loadCase.StateAttribute; }
			set { this.loadCase.StateAttribute = value; }
		}

		/// <summary>
		/// Gets or sets the load case description.
		/// </summary>
		/// <value>The load case description.</value>
		public string LoadCaseDescription
		{
			get { return this.loadCase.Description; }
			set { this.loadCase.Description = value; }
		}

		/// <summary>
		/// Gets or sets the point number.
		/// </summary>
		/// <value>The point number.</value>
		public int PointNumber
		{
			// Number, name and coordinates all come from one point object, so changes here apply
			// to every record holding that point.
			get { return this.point.PointNumber; }
			set { this.point.PointNumber = value; }
		}

		/// <summary>
		/// Gets or sets the name of the point.
		/// </summary>
		/// <value>The name of the point.</value>
		public string PointName
		{
			get { return this.point.PointName; }
			set { this.point.PointName = value; }
		}

		/// <summary>
		/// Gets or sets the x coordinate of the point.
		/// </summary>
		/// <value>The x coordinate of the point.</value>
		public double PointX
		{
			get { return this.point.X; }
			set { this.point.X = value; }
		}
		
		/// <summary>
		/// Gets or sets the y coordinate of the point.
		/// </summary>
		/// <value>The y coordinate of the point.</value>
		public double PointY
		{
			get { return this.point.Y; }
			set { this.point.Y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the point.
		/// </summary>
		/// <value>The z coordinate of the point.</value>
		public double PointZ
		{
			get { return this.point.Z; }
			set { this.point.Z = value; }
		}

		/// <summary>
		/// Gets or sets the Ax coordinate of the point result.
		/// </summary>
		/// <value>The Ax coordinate of the point result.</value>
		public double PointResultAx
		{
			// Force components Ax, Ay, Az and moments Mx, My, Mz at the point, as stored in the
			// point result.
			get { return this.pointResult.Ax; }
			set { this.pointResult.Ax = value; }
		}

		/// <summary>
		/// Gets or sets the Ay coordinate of the point result.
		/// </summary>
		/// <value>The Ay coordinate of the point result.</value>
		public double PointResultAy
		{
			get { return this.pointResult.Ay; }
			set { this.pointResult.Ay = value; }
		}

		/// <summary>
		/// Gets or sets the Az coordinate of the point result.
		/// </summary>
		/// <value>The Az coordinate of the point result.</value>
		public double PointResultAz
		{
			get { return this.pointResult.Az; }
			set { this.pointResult.Az = value; }
		}

		/// <summary>
		/// Gets or sets the Mx coordinate of the point result.
		/// </summary>
		/// <value>The Mx coordinate of the point result.</value>
		public double PointResultMx
		{
			get { return this.pointResult.Mx; }
			set { this.pointResult.Mx = value; }
		}

		/// <summary>
		/// Gets or sets the My coordinate of the point result.
		/// </summary>
		/// <value>The My coordinate of the point result.</value>
		public double PointResultMy
		{
			get { return this.pointResult.My; }
			set { this.pointResult.My = value; }
		}

		/// <summary>
		/// Gets or sets the Mz coordinate of the point result.
		/// </summary>
		/// <value>The Mz coordinate of the point result.</value>
		public double PointResultMz
		{
			get { return this.pointResult.Mz; }
			set { this.pointResult.Mz = value; }
		}

		/// <summary>
		/// Gets or sets the type of the support.
		/// </summary>
		/// <value>The type of the support.</value>
		public SupportType SupportType
		{
			// Writes go into the shared support object and change the support type for every
			// record that uses it.
			get { return this.pointSupport.SupportType; }
			set { this.pointSupport.SupportType = value; }
		}
	}
}
