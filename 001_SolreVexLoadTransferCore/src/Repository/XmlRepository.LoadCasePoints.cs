/*
 * Reads and writes load-case and superposition results held in the in-memory lists of xmlDatabase.
 * The getters build composite result objects by chaining lookups and return null at the first
 * missing record. The setters take a composite result and add points, supports, curves, load cases
 * and result entries only where no record with the same number exists, then attach the point or
 * part result. Lookups use SingleOrDefault, so a number that matches two records throws
 * InvalidOperationException instead of picking one. Part writes replace by part number, while
 * point result writes keep an existing entry.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCaseResults;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;
using System.Collections.Generic;
using System.Linq;

namespace SolreVex.LoadTransferCore.Repository
{
	public partial class XmlRepository : ILoadTransferRepository
	{
		/// <summary>
		/// Goes from the curve to its geometry and results: the curve must resolve as a
		/// CubicParabola, then come its P2, P3, start and end points, the superposition, the curve
		/// support, the superposition result, that result's curve entry and finally the part whose
		/// X start position matches. The first lookup that yields null ends the method with null,
		/// so callers get either a fully assembled result or nothing.
		/// </summary>
		public FoundationDesignSuperpositionCubicParabolaPartResult getFoundationDesignSuperpositionCubicParabolaPartResultByPartXStartPosition(int loadSuperpositionNumber, int curveNumber, double partXStartPosition)
		{
			CubicParabola cp = getCurveByCurveNumber<CubicParabola>(curveNumber);
			if (cp == null)
				return null;
			Point cPointP2 = getPointByPointNumber(cp.Point2Id);
			if (cPointP2 == null)
				return null;

			Point cPointP3 = getPointByPointNumber(cp.Point3Id);
			if (cPointP3 == null)
				return null;

			Point cPointStart = getPointByPointNumber(cp.StartPointId);
			if (cPointStart == null)
				return null;
			Point cPointEnd = getPointByPointNumber(cp.EndPointId);
			if (cPointEnd == null)
				return null;

			LoadSuperposition lsuper = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
			if (lsuper == null)
				return null;

			CurveSupport csupp = getCurveSupportByCurveNumber(curveNumber);
			if (csupp == null)
				return null;

			LoadSuperpositionResult fdsr = getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
			if (fdsr == null)
				return null;

			CurveResult cr = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, fdsr);
			if (cr == null)
				return null;

			PartTheory1stPlusDelta2ndOrder part1stD2nd = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, cr);
			if (part1stD2nd == null)
				return null;

			return new FoundationDesignSuperpositionCubicParabolaPartResult(lsuper, cp, csupp, part1stD2nd, cPointStart, cPointEnd, cPointP2, cPointP3);
		}


		public List<int> LoadCaseNumbers
		{
			get
			{
				// Projects a new list on every read, so adding to the returned list does not
				// change the stored load cases.
				return xmlDatabase.LoadCases.Select(lc => lc.LoadCaseNumber).ToList<int>();
			}
		}

		public List<LoadCase> LoadCases
		{
			get
			{
				// Returns the stored list itself, not a copy; adding or removing through it
				// changes xmlDatabase.LoadCases directly.
				return xmlDatabase.LoadCases;
			}
		}

		private static CurveResult getCurveResultFromLoadCaseResultByCurveNumber(int curveNumber, LoadCaseResult loadCaseResult)
		{
			// SingleOrDefault gives null when the load case result has no entry for the curve, and
			// throws when it has two.
			return loadCaseResult.CurveResults.Where(cr => cr.CurveNumber == curveNumber).SingleOrDefault();
		}

		private LoadCaseResult getLoadCaseResultByLoadCaseNumber(int loadCaseNumber)
		{
			return xmlDatabase.LoadCaseResults.Where(lcResult => lcResult.LoadCaseNumber == loadCaseNumber).SingleOrDefault();
		}
		private LoadCase getLoadCaseByLoadCaseNumber(int loadCaseNumber)
		{
			return xmlDatabase.LoadCases.Where(lc => lc.LoadCaseNumber == loadCaseNumber).SingleOrDefault();
		}

		/// <summary>
		/// The point, the load case, that load case's result, the point's entry in it and the
		/// point's support must all exist; any missing one returns null. The support is checked
		/// last, so a stored point result without a support still yields null.
		/// </summary>
		public LoadCasePointResult getLoadCasePointResult(int loadCaseNumber, int pointNumber)
		{
			Point point = getPointByPointNumber(pointNumber);
			if (point == null)
				return null;

			LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
			if (loadCase == null)
				return null;

			LoadCaseResult loadCaseResult = xmlDatabase.LoadCaseResults.Where(lcResult => lcResult.LoadCaseNumber == loadCaseNumber).SingleOrDefault();
			if (loadCaseResult == null)
				return null;

			PointResultTheory1stOrder pointResult = loadCaseResult.PointResults.Where(ptResult => ptResult.PointNumber == pointNumber).SingleOrDefault();
			if (pointResult == null)
				return null;

			PointSupport pointSupport = getPointSupportByPointNumber(pointNumber);
			if (pointSupport == null)
				return null;

			return new LoadCasePointResult(loadCase, point, pointResult, pointSupport);
		}

		private PointSupport getPointSupportByPointNumber(int pointNumber)
		{
			return xmlDatabase.PointSupports.Where(ptSupp => ptSupp.PointNumber == pointNumber).SingleOrDefault();
		}

		/// <summary>
		/// Makes sure the point, its support and the load case exist before touching results, then
		/// adds the point result. When the load case result already holds an entry for this point
		/// number, that entry is kept as is and the new values are dropped; for example, writing Az
		/// for point 4 twice leaves the first Az stored.
		/// </summary>
		public void setLoadCasePointResult(LoadCasePointResult loadCasePointResult)
		{
			createPointIfNotAlreadyThere(loadCasePointResult);
			createPointSupportIfNotAlreadyThere(loadCasePointResult);

			createLoadCaseIfNotAlreadyThere(loadCasePointResult);
			LoadCaseResult loadCaseResult = xmlDatabase.LoadCaseResults.Where(lcr => lcr.LoadCaseNumber == loadCasePointResult.LoadCaseNumber).SingleOrDefault();
			if (loadCaseResult == null)
			{
				// A new load case result starts with this point's result as its only point entry.
				loadCaseResult = new LoadCaseResult();
				loadCaseResult.LoadCaseNumber = loadCasePointResult.LoadCaseNumber;

				PointResultTheory1stOrder pointResult = new PointResultTheory1stOrder();
				initPointResult(loadCasePointResult, pointResult);

				loadCaseResult.PointResults.Add(pointResult);
				xmlDatabase.LoadCaseResults.Add(loadCaseResult);
			}
			else
			{
				PointResultTheory1stOrder pointResult = loadCaseResult.PointResults.Where(ptRes => ptRes.PointNumber == loadCasePointResult.PointNumber).SingleOrDefault();
				if (pointResult == null)
				{
					pointResult = new PointResultTheory1stOrder();
					initPointResult(loadCasePointResult, pointResult);
					loadCaseResult.PointResults.Add(pointResult);
				}
			}
		}

		/// <summary>
		/// Copies the point number, the name and the six Ax to Mz values; nothing else from the
		/// input goes into the point result.
		/// </summary>
		private static void initPointResult(LoadCasePointResult loadCasePointResult, PointResultTheory1stOrder pointResult)
		{
			pointResult.PointNumber = loadCasePointResult.PointNumber;
			pointResult.PointName = loadCasePointResult.PointName;
			pointResult.Ax = loadCasePointResult.PointResultAx;
			pointResult.Ay = loadCasePointResult.PointResultAy;
			pointResult.Az = loadCasePointResult.PointResultAz;
			pointResult.Mx = loadCasePointResult.PointResultMx;
			pointResult.My = loadCasePointResult.PointResultMy;
			pointResult.Mz = loadCasePointResult.PointResultMz;
		}

		public Point getStartPointByCurveNumber(int curveNumber)
		{
			// When no curve has this number, SingleOrDefault on the int projection yields 0, so
			// the lookup that follows searches for point number 0. For a missing curve 7 it
			// returns point 0 if one is stored, otherwise null. Two curves with the same number
			// throw.
			int startPointID = xmlDatabase.Curves.Where<SolreVex.LoadTransferCore.CurveTypes.Curve>(c => c.CurveNumber == curveNumber).Select(c => c.StartPointId).SingleOrDefault();
			return xmlDatabase.Points.Where(p => p.PointNumber == startPointID).SingleOrDefault();
		}

		public Point getEndPointByCurveNumber(int curveNumber)
		{
			// Same fallback as the start point: a missing curve leads to a lookup of point number
			// 0.
			int endPointID = xmlDatabase.Curves.Where<SolreVex.LoadTransferCore.CurveTypes.Curve>(c => c.CurveNumber == curveNumber).Select(c => c.EndPointId).SingleOrDefault();
			return xmlDatabase.Points.Where(p => p.PointNumber == endPointID).SingleOrDefault();
		}

		/// <summary>
		/// Attaches the part to the result tree under its load case and curve, creating the load
		/// case result and curve result entries on the way when they are absent.
		/// </summary>
		private void createLoadCaseResultDependenciesIfNotAlreadyThere(LoadCaseCurvePartResult cpResult)
		{
			LoadCaseResult loadCaseResult = xmlDatabase.LoadCaseResults.Where(lcr => lcr.LoadCaseNumber == cpResult.LoadCaseNumber).SingleOrDefault();
			if (loadCaseResult == null)
			{
				loadCaseResult = new LoadCaseResult();
				loadCaseResult.LoadCaseNumber = cpResult.LoadCaseNumber;

				CurveResult curveResult = new CurveResult();
				curveResult.CurveNumber = cpResult.CurveNumber;
				insertNewPartTheory1stOrder(cpResult, curveResult);

				loadCaseResult.CurveResults.Add(curveResult);

				xmlDatabase.LoadCaseResults.Add(loadCaseResult);
			}
			else
			{
				CurveResult curveResult = loadCaseResult.CurveResults.Where(cr => cr.CurveNumber == cpResult.CurveNumber).SingleOrDefault();
				if (curveResult == null)
				{
					curveResult = new CurveResult();
					curveResult.CurveNumber = cpResult.CurveNumber;
					insertNewPartTheory1stOrder(cpResult, curveResult);
					loadCaseResult.CurveResults.Add(curveResult);
				}
				else
				{
					// An existing curve result gets the part; a stored part with the same number
					// is replaced, so repeated writes leave no duplicates.
					insertNewPartTheory1stOrder(cpResult, curveResult);
				}
			}
		}

		/// <summary>
		/// Only a missing load case is created; an existing one keeps its description and state
		/// attribute even when the input carries different values.
		/// </summary>
		private void createLoadCaseIfNotAlreadyThere(ILoadCase result)
		{
			LoadCase loadCase = xmlDatabase.LoadCases.Where(lc => lc.LoadCaseNumber == result.LoadCaseNumber).SingleOrDefault();
			if (loadCase == null)
			{
				loadCase = new LoadCase();
				loadCase.LoadCaseNumber = result.LoadCaseNumber;
				loadCase.Description = result.LoadCaseDescription;
				loadCase.StateAttribute = result.LoadCaseStateAttribute;
				xmlDatabase.LoadCases.Add(loadCase);
			}
		}

		/// <summary>
		/// An existing support for the curve is left untouched, so a different CurveSupportType in
		/// the input is not applied.
		/// </summary>
		private void createCurveSupportIfNotAlreadyThere(CurvePartResult cpResult)
		{
			CurveSupport curveSupport = xmlDatabase.CurveSupports.Where(cs => cs.CurveNumber == cpResult.CurveNumber).SingleOrDefault();
			if (curveSupport == null)
			{
				curveSupport = new CurveSupport();
				curveSupport.CurveNumber = cpResult.CurveNumber;
				curveSupport.SupportType = cpResult.CurveSupportType;
				xmlDatabase.CurveSupports.Add(curveSupport);
			}
		}

		private void createStartPointIfNotAlreadyThere(CurvePartResult cpResult)
		{
			// Coordinates are taken from the input only when the point is new; a stored point with
			// this number keeps its X, Y and Z.
			Point startPoint = xmlDatabase.Points.Where(pt => pt.PointNumber == cpResult.StartPointId).SingleOrDefault();
			if (startPoint == null)
			{
				startPoint = new Point();
				startPoint.PointNumber = cpResult.StartPointId;
				startPoint.X = cpResult.StartPointX;
				startPoint.Y = cpResult.StartPointY;
				startPoint.Z = cpResult.StartPointZ;
				xmlDatabase.Points.Add(startPoint);
			}
		}

		private void createEndPointIfNotAlreadyThere(CurvePartResult cpResult)
		{
			// As with the start point, an existing end point keeps its stored coordinates.
			Point endPoint = xmlDatabase.Points.Where(pt => pt.PointNumber == cpResult.EndPointId).SingleOrDefault();
			if (endPoint == null)
			{
				endPoint = new Point();
				endPoint.PointNumber = cpResult.EndPointId;
				endPoint.X = cpResult.EndPointX;
				endPoint.Y = cpResult.EndPointY;
				endPoint.Z = cpResult.EndPointZ;
				xmlDatabase.Points.Add(endPoint);
			}
		}

		/// <summary>
		/// Builds a first-order part from the input's start and end positions and the six Ax to Mz
		/// values at each end.
		/// </summary>
		private void insertNewPartTheory1stOrder(LoadCaseCurvePartResult cpResult, CurveResult curveResult)
		{
			PartTheory1stOrder part = new PartTheory1stOrder();
			part.PartNumber = cpResult.PartNumber;
			part.XStartPosition = cpResult.PartXStartPosition;

			part.AxStart = cpResult.PartAxStart;
			part.AyStart = cpResult.PartAyStart;
			part.AzStart = cpResult.PartAzStart;
			part.MxStart = cpResult.PartMxStart;
			part.MyStart = cpResult.PartMyStart;
			part.MzStart = cpResult.PartMzStart;

			part.XEndPosition = cpResult.PartXEndPosition;

			part.AxEnd = cpResult.PartAxEnd;
			part.AyEnd = cpResult.PartAyEnd;
			part.AzEnd = cpResult.PartAzEnd;
			part.MxEnd = cpResult.PartMxEnd;
			part.MyEnd = cpResult.PartMyEnd;
			part.MzEnd = cpResult.PartMzEnd;

			// Removing before adding keeps the new values and moves the part to the end of the
			// list: with parts 1, 2, 3 stored, rewriting part 2 leaves the order 1, 3, 2.
			curveResult.Parts.RemoveAll(p => p.PartNumber == part.PartNumber);
			curveResult.Parts.Add(part);
		}

		/// <summary>
		/// Shared write path for curve part results: it adds the end points, the curve support and
		/// the load case where they are absent, and only then stores the part result.
		/// </summary>
		private void createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere(LoadCaseCurvePartResult cpResult)
		{
			createStartPointIfNotAlreadyThere(cpResult);
			createEndPointIfNotAlreadyThere(cpResult);
			createCurveSupportIfNotAlreadyThere(cpResult);
			createLoadCaseIfNotAlreadyThere(cpResult);
			createLoadCaseResultDependenciesIfNotAlreadyThere(cpResult);
		}

		public void setLoadCaseStraightLinePartResult(LoadCaseStraightLinePartResult slpResult)
		{
			// The curve record is created first, then the shared points, support, load case and
			// part result follow.
			createStraightLineIfNotAlreadyThere(slpResult);
			createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere(slpResult);
		}

		private void createStraightLineIfNotAlreadyThere(IStraightLine slpResult)
		{
			// A match needs both the StraightLine curve type and the curve number.
			StraightLine sl = xmlDatabase.Curves.Where((SolreVex.LoadTransferCore.CurveTypes.Curve curve) => curve.CurveType == CurveType.StraightLine && curve.CurveNumber == slpResult.CurveNumber).SingleOrDefault() as StraightLine;

			if (sl == null)
			{
				sl = new StraightLine();
				sl.CurveNumber = slpResult.CurveNumber;
				sl.CurveName = slpResult.CurveName;
				sl.StartPointId = slpResult.StartPointId;
				sl.EndPointId = slpResult.EndPointId;
				xmlDatabase.Curves.Add(sl);
			}
		}

		/// <summary>
		/// Follows the same chain of lookups as the superposition getter, but picks the part by its
		/// part number within the load case result; any missing link returns null.
		/// </summary>
		public LoadCaseStraightLinePartResult getLoadCaseStraightLinePartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber)
		{
			StraightLine sl = getCurveByCurveNumber<StraightLine>(curveNumber);

			if (sl == null)
				return null;

			Point startPoint = getPointByPointNumber(sl.StartPointId);
			if (startPoint == null)
				return null;

			Point endPoint = getPointByPointNumber(sl.EndPointId);
			if (endPoint == null)
				return null;

			LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
			if (loadCase == null)
				return null;

			CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
			if (curveSupport == null)
				return null;

			LoadCaseResult lcr = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
			if (lcr == null)
				return null;

			CurveResult cr = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, lcr);
			if (cr == null)
				return null;

			PartTheory1stOrder part = getPart1stOrderFromCurveResultByPartNumber(partNumber, cr);
			if (part == null)
				return null;


			return new LoadCaseStraightLinePartResult(loadCase, sl, curveSupport, part, startPoint, endPoint);
		}
	}
}
