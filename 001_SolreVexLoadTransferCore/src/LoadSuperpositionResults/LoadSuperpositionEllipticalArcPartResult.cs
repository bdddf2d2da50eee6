/*
 * Exposes one part of an elliptical-arc curve for a load superposition as flat properties,
 * building on LoadSuperpositionCurvePartResult. The arc supplies the centre point id and the start
 * and end angles. A separate point supplies the centre coordinates. All members pass values
 * through without validation.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public class LoadSuperpositionEllipticalArcPartResult : LoadSuperpositionCurvePartResult, SolreVex.LoadTransferCore.Interfaces.IEllipticalArc, SolreVex.LoadTransferCore.Interfaces.ICurve
	{
		/// <summary>
		/// Also handed to the base as its curve; it is kept here with its arc type because
		/// CentrePointId, StartAngle and EndAngle live on it.
		/// </summary>
		private EllipticalArc ellipticalArc;

		private SolreVex.LoadTransferCore.DatabaseRepresentation.Point centrePoint;

		public int CentrePointId
		{
			get
			{
				return ellipticalArc.CentrePointId;
			}
			set
			{
				ellipticalArc.CentrePointId = value;
			}
		}

		/// <summary>
		/// Returned and stored exactly as held on the arc; this class neither normalises nor
		/// range-checks angles.
		/// </summary>
		public double StartAngle
		{
			get
			{
				return ellipticalArc.StartAngle;
			}
			set
			{
				ellipticalArc.StartAngle = value;
			}
		}

		public double EndAngle
		{
			get
			{
				return ellipticalArc.EndAngle;
			}
			set
			{
				ellipticalArc.EndAngle = value;
			}
		}

		/// <summary>
		/// The coordinates come from centrePoint, not the arc; changing CentrePointId does not move
		/// them, and nothing here keeps the two in step.
		/// </summary>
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

		public LoadSuperpositionEllipticalArcPartResult()
			: this(new LoadSuperposition(), new EllipticalArc(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Start and end go to the base, while the centre point is stored only here. No argument is
		/// checked for null.
		/// </summary>
		internal LoadSuperpositionEllipticalArcPartResult(LoadSuperposition lc, EllipticalArc ea, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point centre)
			: base(lc, ea, cs, prt, start, end)
		{
			ellipticalArc = ea;
			centrePoint = centre;
		}
	}
}
