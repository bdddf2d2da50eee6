/*
 * Exposes one part of a circular-arc curve for a load superposition as flat properties. The
 * superposition and part values come from LoadSuperpositionCurvePartResult. This class adds the
 * arc centre: its id is taken from the arc and its coordinates from a separate point. Every
 * property reads or writes straight through to a stored object, with no checks or conversion.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public class LoadSuperpositionCircularArcPartResult : LoadSuperpositionCurvePartResult, SolreVex.LoadTransferCore.Interfaces.ICircularArc, SolreVex.LoadTransferCore.Interfaces.ICurve
	{
		/// <summary>
		/// Also handed to the base as its curve; it is kept here with its arc type because that is
		/// where CentrePointId is read and written.
		/// </summary>
		private CircularArc circularArc;

		private SolreVex.LoadTransferCore.DatabaseRepresentation.Point centrePoint;

		/// <summary>
		/// The id lives on the arc and the coordinates on centrePoint; setting one does not change
		/// the other, and nothing here keeps them in step.
		/// </summary>
		public int CentrePointId
		{
			get
			{
				return circularArc.CentrePointId;
			}
			set
			{
				circularArc.CentrePointId = value;
			}
		}

		public double CentrePointX
		{
			get
			{
				return centrePoint.X;
			}
			set
			{
				centrePoint.X = value;
			}
		}

		public double CentrePointY
		{
			get
			{
				return centrePoint.Y;
			}
			set
			{
				centrePoint.Y = value;
			}
		}

		public double CentrePointZ
		{
			get
			{
				return centrePoint.Z;
			}
			set
			{
				centrePoint.Z = value;
			}
		}

		public LoadSuperpositionCircularArcPartResult()
			: this(new LoadSuperposition(), new CircularArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Start and end go to the base, while the centre point is stored only here. No argument is
		/// checked for null.
		/// </summary>
		internal LoadSuperpositionCircularArcPartResult(LoadSuperposition lc, CircularArc ca, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point centre)
			: base(lc, ca, cs, prt, start, end)
		{
			circularArc = ca;
			centrePoint = centre;
		}
	}
}
