/*
 * Exposes a load-transfer model held in a LoadTransferXmlDatabase through ILoadTransferRepository:
 * it reads and writes that model as XML, gets or replaces its LoadTransferInfo, and answers
 * queries about supported points, supported curves and per-curve part results. Each query property
 * filters the database's support records by SupportType, then looks up the matching points or
 * curves by number. Every read rebuilds a new list from the database's current contents, so
 * results reflect the last deserialize or set call. The typed curve lists feed SupportedCurves,
 * which merges them by type.
 */
using System.Collections.Generic;
using System.Linq;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;

namespace SolreVex.LoadTransferCore.Repository
{
    public partial class XmlRepository : ILoadTransferRepository
    {
        /// <summary>
        /// Holds all repository state; every member reads or writes through this one database
        /// instance.
        /// </summary>
        private LoadTransferXmlDatabase xmlDatabase = null;
        public XmlRepository()
        {
            // The database is created up front so queries and serialize work even before any
            // deserialize call.
            this.xmlDatabase = new LoadTransferXmlDatabase();
        }

        public void serialize(string xmlFileName)
        {
            this.xmlDatabase.Serialize(xmlFileName);
        }

        public bool deserialize(string xmlFileName)
        {
            // Passes back the database's own success flag; the repository keeps no state of its
            // own to update.
            return (this.xmlDatabase.Deserialize(xmlFileName));
        }

        public LoadTransferInfo getLoadTransferInfo()
        {
            return (this.xmlDatabase.LoadTransferInfo);
        }

        public void setLoadTransferInfo(LoadTransferInfo info)
        {
            // Replaces the info object held in the database, so a later serialize writes the new
            // value.
            this.xmlDatabase.LoadTransferInfo = info;
        }

        public List<int> PointSupportNumbers
        {
            get
            {
                // Keeps only records marked SupportType.Support, leaving out Virtual ones, in the
                // order they appear in PointSupports.
                List<int> supportedPoints = this.xmlDatabase.PointSupports
                                            .Where(pt => pt.SupportType == SupportType.Support)
                                            .Select(pt => pt.PointNumber)
                                            .ToList();

                return (supportedPoints);
            }
        }

        public List<Point> SupportedPoints
        {
            get
            {
               List<Point> points = new List<Point>();
                // Walks the supported point numbers in PointSupports order, so the output keeps
                // that order.
                foreach (int number in this.xmlDatabase.PointSupports.Where(ps => ps.SupportType == SupportType.Support).Select(pt => pt.PointNumber))
                {
                    // Single requires exactly one point with this number, and throws if it is
                    // missing or duplicated.
                    Point point = this.xmlDatabase.Points.Where(p => p.PointNumber == number).Select(p => p).Single();
                    points.Add(point);
                }

                return points;
            }
         }

        public List<Curve> SupportedCurves
        {
            get
            {
                List<Curve> supportedCurves = new List<Curve>();
                // The list is built type by type, not in support order. For example, if curve 3 is
                // a supported CircularArc and curve 5 a supported StraightLine, the result is [5,
                // 3], because straight lines are added first.
                supportedCurves.AddRange(StraightLines);
                supportedCurves.AddRange(CircularArcs);
                supportedCurves.AddRange(CubicParabolas);
                supportedCurves.AddRange(QuadraticParabolas);
                supportedCurves.AddRange(EllipticalArcs);

                return (supportedCurves);
            }
        }

        public List<StraightLine> StraightLines
        {
            get
            {
                List<StraightLine> straightLines = new List<StraightLine>();

                // Each supported curve number is checked against the curves of one type; numbers
                // that belong to another type find no match and are skipped.
                foreach (int number in this.xmlDatabase.CurveSupports.Where(cs => cs.SupportType == SupportType.Support).Select(cs => cs.CurveNumber))
                {
                    // SingleOrDefault gives null when no straight line has this number, and throws
                    // if two do. The `as` cast also gives null for an object that is not a
                    // StraightLine, and the null check drops both cases.
                    StraightLine straight = this.xmlDatabase.Curves
                                            .Where(c => c.CurveNumber == number 
                                                 && c.CurveType == CurveType.StraightLine).Select(c => c as StraightLine).SingleOrDefault();
                    if (straight != null)
                        straightLines.Add(straight);
                }
                return (straightLines);
            }
        }

        public List<CircularArc> CircularArcs
        {
            get
            {
                List<CircularArc> circles = new List<CircularArc>();

                // Same lookup as StraightLines, with the curve type set to CircularArc.
                foreach (int number in this.xmlDatabase.CurveSupports.Where(cs => cs.SupportType == SupportType.Support).Select(cs => cs.CurveNumber))
                {
                    // Needs both the number and the CurveType to match. A null from no match or
                    // from the `as` cast leaves the arc out.
                    CircularArc circle = this.xmlDatabase.Curves.Where(c => c.CurveNumber == number
                                         && c.CurveType == CurveType.CircularArc).Select(c => c as CircularArc).SingleOrDefault();
                    if (circle != null)
                        circles.Add(circle);
                }
                
                return (circles);
            }
        }

        public List<CubicParabola> CubicParabolas
        {
            get
            {
                List<CubicParabola> cubics = new List<CubicParabola>();

                // Same lookup pattern with the curve type set to CubicParabola.
                foreach (int number in this.xmlDatabase.CurveSupports.Where(cs => cs.SupportType == SupportType.Support).Select(cs => cs.CurveNumber))
                {
                    CubicParabola cubic = this.xmlDatabase.Curves
                            .Where(c => c.CurveNumber == number
                                 && c.CurveType == CurveType.CubicParabola).Select(c => c as CubicParabola).SingleOrDefault();
                    if (cubic != null)
                        cubics.Add(cubic);
                }
                
                return (cubics);
            }
        }

        public List<QuadraticParabola> QuadraticParabolas
        {
            get
            {
                List<QuadraticParabola> quadratics = new List<QuadraticParabola>();

                // Same lookup pattern with the curve type set to QuadraticParabola.
                foreach (int number in this.xmlDatabase.CurveSupports.Where(cs => cs.SupportType == SupportType.Support).Select(cs => cs.CurveNumber))
                {
                    QuadraticParabola quadratic = this.xmlDatabase.Curves
                                    .Where(c => c.CurveNumber == number
                                         && c.CurveType == CurveType.QuadraticParabola).Select(c => c as QuadraticParabola).SingleOrDefault();
                    if (quadratic != null)
                        quadratics.Add(quadratic);
                }
                
                return (quadratics);
            }
        }

        public List<EllipticalArc> EllipticalArcs
        {
            get
            {
                List<EllipticalArc> ellipses = new List<EllipticalArc>();

                // Same lookup pattern with the curve type set to EllipticalArc.
                foreach (int number in this.xmlDatabase.CurveSupports.Where(cs => cs.SupportType == SupportType.Support).Select(cs => cs.CurveNumber))
                {
                    EllipticalArc ellipse = this.xmlDatabase.Curves
                                    .Where(c => c.CurveNumber == number
                                         && c.CurveType == CurveType.EllipticalArc).Select(c => c as EllipticalArc).SingleOrDefault();
                    if (ellipse != null)
                        ellipses.Add(ellipse);
                }
               
                return (ellipses);
            }
        }

        public List<int> VirtualPointSupports
        {
            get
            {
                // Selects only the Virtual point records. These are kept apart from
                // PointSupportNumbers, which returns only the Support records.
                List<int> supportedPoints = this.xmlDatabase.PointSupports
                                            .Where(pt => pt.SupportType == SupportType.Virtual)
                                            .Select(pt => pt.PointNumber)
                                            .ToList();

                return (supportedPoints);
            }
        }

        public List<int> CurveSupportNumbers
        {
            get
            {
                // Returns the numbers of all supported curves of every type, in CurveSupports
                // order, without looking them up in Curves.
                List<int> supportedCurves = this.xmlDatabase.CurveSupports
                                            .Where(cv => cv.SupportType == SupportType.Support)
                                            .Select(cv => cv.CurveNumber)
                                            .ToList();

                return (supportedCurves);
            }
        }

        public List<int> VirtualCurveSupports
        {
            get
            {
                // Like CurveSupportNumbers, but for the curve records marked Virtual.
                List<int> supportedCurves = this.xmlDatabase.CurveSupports
                                            .Where(cv => cv.SupportType == SupportType.Virtual)
                                            .Select(cv => cv.CurveNumber)
                                            .ToList();

                return (supportedCurves);
            }
        }

        public List<int> StraightLineSupportNumbers
        {
            get
            {
                // Gives numbers only, unlike StraightLines, which returns the curve objects.
                IEnumerable<int> supports = this.xmlDatabase.CurveSupports
                                .Where(sls => sls.SupportType == SupportType.Support)
                                .Select(sls => sls.CurveNumber);

                List<int> lines = new List<int>();
                
                foreach (int supportId in supports)
                {
                    // SingleOrDefault on an int yields 0 when no straight line carries this
                    // number, and throws if several do.
                    int lineId = this.xmlDatabase.Curves
                                .Where(cs => cs.CurveNumber == supportId && cs.CurveType == CurveType.StraightLine)
                                .Select(cs => cs.CurveNumber).SingleOrDefault();

                    // A result of 0 marks a supported curve that is not a straight line, so it is
                    // not added.
                    if (lineId != 0)
                        lines.Add(lineId);
                }

                return (lines);
            }
        }

        public List<int> getPartNumbersForLoadcaseAndCurve(int loadCaseNumber, int curveNumber)
        {
            // Finds the single curve result for this load case and curve, then lists its parts'
            // numbers in stored order.
            CurveResult curveResult = getCurveResultByLoadCaseNumberAndCurveNumber(loadCaseNumber, curveNumber);

            List<int> partNumbers = new List<int>();
            // The explicit loop type makes foreach cast each part to PartTheory1stOrder.
            foreach (PartTheory1stOrder part in curveResult.Parts)
            {
                partNumbers.Add(part.PartNumber);
            }

            return (partNumbers);
        }

        private CurveResult getCurveResultByLoadCaseNumberAndCurveNumber(int loadCaseNumber, int curveNumber)
        {
            // Single requires exactly one LoadCaseResults entry with this load case number. A
            // second Single then requires exactly one curve result for the curve, and either call
            // throws otherwise.
            return this.xmlDatabase.LoadCaseResults.Where(lcr => lcr.LoadCaseNumber == loadCaseNumber)
                                                   .Select(lcr => lcr.CurveResults)
                                                   .Single()
                                                   .Where(cr => cr.CurveNumber == curveNumber)
                                                   .Single();
        }

        public List<int> getPartNumbersForLoadCombinationAndCurve(int loadCombinationNumber, int curveNumber)
        {
            // Finds the curve result through the load combination number instead of the load case
            // number.
            CurveResult curveResult = getCurveResultByLoadCombinationNumberAndCurveNumber(loadCombinationNumber, curveNumber);

            List<int> partNumbers = new List<int>();
            // Each part is cast to PartTheory1stPlusDelta2ndOrder. The load-case method above
            // casts to PartTheory1stOrder instead.
            foreach (PartTheory1stPlusDelta2ndOrder part in curveResult.Parts)
            {
                partNumbers.Add(part.PartNumber);
            }

            return (partNumbers);
        }
    }
}
