/*
 * Exposes one part of a cubic-parabola curve for a load superposition as flat properties. The
 * superposition, part, support and end-point data come from LoadSuperpositionCurvePartResult. This
 * class adds two further points: their ids are read from and written to the parabola, and their
 * coordinates to two separate point objects. No property validates or converts its value.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;

namespace SolreVex.LoadTransferCore.LoadSuperpositionResults
{
	public class LoadSuperpositionCubicParabolaPartResult : LoadSuperpositionCurvePartResult, SolreVex.LoadTransferCore.Interfaces.ICubicParabola, SolreVex.LoadTransferCore.Interfaces.ICurve
	{
		/// <summary>
		/// Also handed to the base as its curve; it is kept here with its parabola type because
		/// that is where Point2Id and Point3Id live.
		/// </summary>
		private CubicParabola cubicParabola;

		/// <summary>
		/// Coordinates only; the matching id is held on cubicParabola, not here.
		/// </summary>
		private SolreVex.LoadTransferCore.DatabaseRepresentation.Point point2;

		/// <summary>
		/// Coordinates only; the matching id is held on cubicParabola, not here.
		/// </summary>
		private SolreVex.LoadTransferCore.DatabaseRepresentation.Point point3;

		/// <summary>
		/// Changing an id does not move the coordinates in point2 or point3, and nothing here keeps
		/// the two sides in step.
		/// </summary>
		public int Point2Id
		{
			get
			{
				return cubicParabola.Point2Id;
			}
			set
			{
				cubicParabola.Point2Id = value;
			}
		}

		public int Point3Id
		{
			get
			{
				return cubicParabola.Point3Id;
			}
			set
			{
				cubicParabola.Point3Id = value;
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

		public double Point3X
		{
			get
			{
				return point3.X;
			}
			set
			{
				point3.X = value;
			}
		}

		public double Point3Y
		{
			get
			{
				return point3.Y;
			}
			set
			{
				point3.Y = value;
			}
		}

		public double Point3Z
		{
			get
			{
				return point3.Z;
			}
			set
			{
				point3.Z = value;
			}
		}

		/// <summary>
		/// The fourth default point becomes pt3 and the third becomes pt2, so each property group
		/// starts on its own separate instance.
		/// </summary>
		public LoadSuperpositionCubicParabolaPartResult()
			: this(new LoadSuperposition(), new CubicParabola(), new CurveSupport(), new PartTheory1stPlusDelta2ndOrder(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point(), new SolreVex.LoadTransferCore.DatabaseRepresentation.Point())
		{
		}

		/// <summary>
		/// Start and end go to the base; pt2 and pt3 are stored only here. No argument is checked
		/// for null.
		/// </summary>
		internal LoadSuperpositionCubicParabolaPartResult(LoadSuperposition lc, CubicParabola cp, CurveSupport cs, PartTheory1stPlusDelta2ndOrder prt, SolreVex.LoadTransferCore.DatabaseRepresentation.Point start, SolreVex.LoadTransferCore.DatabaseRepresentation.Point end, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt2, SolreVex.LoadTransferCore.DatabaseRepresentation.Point pt3)
			: base(lc, cp, cs, prt, start, end)
		{
			cubicParabola = cp;
			point2 = pt2;
			point3 = pt3;
		}
	}
}
