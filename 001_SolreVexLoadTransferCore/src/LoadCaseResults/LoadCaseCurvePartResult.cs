using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadCaseResults
{
	/// <summary>
	/// Specific partial result for a curve and a load case.
	/// </summary>
	public abstract class LoadCaseCurvePartResult : CurvePartResult, ILoadCase
	{
		/// <summary>
		/// Database representation of the load case
		/// </summary>
		private LoadCase loadCase;

		/// <summary>
		/// Database representation of the load case on the curve
		/// </summary>
		private PartTheory1stOrder part;

		/// <summary>
		/// Default constructor
		/// </summary>
		internal LoadCaseCurvePartResult() {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadTransferCore.LoadCaseResults.LoadCaseCurvePartResult"/> class.
		/// </summary>
		/// <param name="lc">Database representation of the load case</param>
		/// <param name="cv">Database representation of the curve</param>
		/// <param name="cs">Database representation of the curve support</param>
		/// <param name="prt">Database representation of the load case on the curve</param>
		/// <param name="start">Database representation of the start point</param>
		/// <param name="end">Database representation of the end point</param>
		internal LoadCaseCurvePartResult(LoadCase lc, CurveTypes.Curve cv, CurveSupport cs, PartTheory1stOrder prt, Point start, Point end)
			: base (cs, cv, start, end)
		{
			// Load case and part are kept by reference, so the setters below change the stored
			// objects that other records may share.
			this.loadCase = lc;
			this.part = prt;
		}
		
		/// <summary>
		/// Gets or sets the load case number.
		/// </summary>
		/// <value>The load case number.</value>
		public int LoadCaseNumber
		{
			// Load case values come from the shared load case; changing them here changes them for
			// every result of that case.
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
		/// Gets or sets the part number.
		/// </summary>
		/// <value>The part number.</value>
		public int PartNumber
		{
			// The part holds the internal forces and moments of one section of the curve, from
			// XStartPosition to XEndPosition; nothing here checks that start lies before end.
			get { return this.part.PartNumber; }
			set { this.part.PartNumber = value; }
		}

		/// <summary>
		/// Gets or sets the part x start position.
		/// </summary>
		/// <value>The part x start position.</value>
		public double PartXStartPosition
		{
			// Position along the member where this part begins; the start force and moment values
			// below belong to this position.
			get { return this.part.XStartPosition; }
			set { this.part.XStartPosition = value; }
		}

		/// <summary>
		/// Gets or sets the part ax start.
		/// </summary>
		/// <value>The part ax start.</value>
		public double PartAxStart
		{
			// Force components at the start are named Ax, Ay, Az and moments Mx, My, Mz, as in the
			// stored part.
			get { return this.part.AxStart; }
			set { this.part.AxStart = value; }
		}

		/// <summary>
		/// Gets or sets the part ay start.
		/// </summary>
		/// <value>The part ay start.</value>
		public double PartAyStart
		{
			get { return this.part.AyStart; }
			set { this.part.AyStart = value; }
		}

		/// <summary>
		/// Gets or sets the part az start.
		/// </summary>
		/// <value>The part az start.</value>
		public double PartAzStart
		{
			get { return this.part.AzStart; }
			set { this.part.AzStart = value; }
		}

		/// <summary>
		/// Gets or sets the part Mx start.
		/// </summary>
		/// <value>The part Mx start.</value>
		public double PartMxStart
		{
			get { return this.part.MxStart; }
			set { this.part.MxStart = value; }
		}

		/// <summary>
		/// Gets or sets the part My start.
		/// </summary>
		/// <value>The part My start.</value>
		public double PartMyStart
		{
			get { return this.part.MyStart; }
			set { this.part.MyStart = value; }
		}

		/// <summary>
		/// Gets or sets the part Mz start.
		/// </summary>
		/// <value>The part Mz start.</value>
		public double PartMzStart
		{
			get { return this.part.MzStart; }
			set { this.part.MzStart = value; }
		}

		/// <summary>
		/// Gets or sets the part x end position.
		/// </summary>
		/// <value>The part x end position.</value>
		public double PartXEndPosition
		{
			// The end values below belong to this position, matching the start values above.
			get { return this.part.XEndPosition; }
			set { this.part.XEndPosition = value; }
		}

		/// <summary>
		/// Gets or sets the part ax end.
		/// </summary>
		/// <value>The part ax end.</value>
		public double PartAxEnd
		{
			get { return this.part.AxEnd; }
			set { this.part.AxEnd = value; }
		}

		/// <summary>
		/// Gets or sets the part ay end.
		/// </summary>
		/// <value>The part ay end.</value>
		public double PartAyEnd
		{
			get { return this.part.AyEnd; }
			set { this.part.AyEnd = value; }
		}

		/// <summary>
		/// Gets or sets the part az end.
		/// </summary>
		/// <value>The part az end.</value>
		public double PartAzEnd
		{
			get { return this.part.AzEnd; }
			set { this.part.AzEnd = value; }
		}

		/// <summary>
		/// Gets or sets the part Mx end.
		/// </summary>
		/// <value>The part Mx end.</value>
		public double PartMxEnd
		{
			get { return this.part.MxEnd; }
			set { this.part.MxEnd = value; }
		}

		/// <summary>
		/// Gets or sets the part My end.
		/// </summary>
		/// <value>The part My end.</value>
		public double PartMyEnd
		{
			get { return this.part.MyEnd; }
			set { this.part.MyEnd = value; }
		}

		/// <summary>
		/// Gets or sets the part Mz end.
		/// </summary>
		/// <value>The part Mz end.</value>
		public double PartMzEnd
		{
			get { return this.part.MzEnd; }
			set { this.part.MzEnd = value; }
		}
	}
}
