/*
 * Exposes one part of a quadratic-parabola curve for a load superposition as flat properties,
 * building on LoadSuperpositionCurvePartResult. It adds one extra point: the parabola holds the
 * point's id and a separate point object holds its coordinates. Values pass through unchanged.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public class LoadSuperpositionQuadraticParabolaPartResult : LoadSuperpositionCurvePartResult, SolreVex.LoadTransferCore.Interfaces.IQuadraticParabola, SolreVex.LoadTransferCore.Interfaces.ICurve
	{
		/// <summary>
		/// Also handed to the base as its curve; it is kept here with its parabola type because
		/// that is where Point2Id lives.
		/// </summary>
		private QuadraticParabola quadraticParabola;

		private SolreVex.LoadTransferCore.DatabaseRepresentation.Point point2;

		/// <summary>
		/// Setting the id does not move point2's coordinates, and nothing here keeps the id and the
		/// coordinates in step.
		/// </summary>
		public int Point2Id
		{
			get
			{
				return quadraticParabola.Point2Id;
			}
			set
			{
				quadraticParabola.Point2Id = value;
			}
		}

		public double Point2X
		{
			get
			{
				return point2.X;
			}
			set
			{
				point2.X = value;
			}
		}

		public double Point2Y
		{
			get
			{
				return point2.Y;
			}
			set
			{
				point2.Y = value;
			}
		}

		public double Point2Z
		{
			get
			{
				return point2.Z;
			}
			set
			{
				point2.Z = value;
			}
		}

		public LoadSuperpositionQuadraticParabolaPartResult()
			: this(new LoadSuperposition(), new QuadraticParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Start and end go to the base; pt2 is stored only here. No argument is checked for null.
		/// </summary>
		internal LoadSuperpositionQuadraticParabolaPartResult(LoadSuperposition lc, QuadraticParabola qp, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt2)
			: base(lc, qp, cs, prt, start, end)
		{
			quadraticParabola = qp;
			point2 = pt2;
		}
	}
}
