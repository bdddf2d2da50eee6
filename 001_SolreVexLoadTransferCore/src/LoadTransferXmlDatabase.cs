/*
 * Holds a load-transfer model in lists and saves it to and loads it from an XML file with
 * XmlSerializer. The model covers points, curves, beams, shells, supports, load cases,
 * combinations, superpositions and their results. Serialize writes the current instance under a
 * LoadTransferDatabase root element. Deserialize reads a file into a separate instance, and only
 * on success does Initialize move that instance's contents onto this one. When Deserialize returns
 * false, the lists held before the call are left in place.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore
{
    [XmlRoot("LoadTransferDatabase")]
    public class LoadTransferXmlDatabase
    {
        /// <summary>
        /// XmlSerializer ignores these private backing fields. The public properties below set the
        /// element names.
        /// </summary>
        List<Point> points;
        List<Curve> curves;
        List<Beam> beams;
        List<Shell> shells;
        List<PointSupport> pointSupports;
        List<CurveSupport> curveSupports;
        List<LoadCase> loadCases;
        List<LoadCombination> loadCombinations;
        List<LoadSuperposition> loadSuperpositions;
        List<LoadCaseResult> _loadCaseResults;
        List<LoadCombinationResult> _loadCombinationResults;
        List<LoadCombinationResult> foundationDesignCombinationResults;
        List<LoadSuperpositionResult> _loadSuperpositionResults;
        List<LoadSuperpositionResult> foundationDesignSuperpositionResults;

        /// <summary>
        /// Every list starts empty rather than null, so a new database can be filled or serialized
        /// at once.
        /// </summary>
        internal LoadTransferXmlDatabase()
        {
            LoadTransferInfo = new LoadTransferInfo();
            Points = new List<Point>();
            Beams = new List<Beam>();
            Shells = new List<Shell>();
            Curves = new List<Curve>();
            PointSupports = new List<PointSupport>();
            CurveSupports = new List<CurveSupport>();
            LoadCases = new List<LoadCase>();
            LoadCombinations = new List<LoadCombination>();
            LoadSuperpositions = new List<LoadSuperposition>();
            _loadCaseResults = new List<LoadCaseResult>();
            _loadCombinationResults = new List<LoadCombinationResult>();
            _loadSuperpositionResults = new List<LoadSuperpositionResult>();
            FoundationDesignCombinationResults = new List<LoadCombinationResult>();
            FoundationDesignSuperpositionResults = new List<LoadSuperpositionResult>();

        }

        /// <summary>
        /// Assigns references without copying any list. After the call, this object holds the lists
        /// built during deserialization, and the temporary instance is dropped.
        /// </summary>
        void Initialize(LoadTransferXmlDatabase XmlData)
        {
            LoadTransferInfo = XmlData.LoadTransferInfo;
            Points = XmlData.Points;
            Beams = XmlData.Beams;
            Shells = XmlData.Shells;
            Curves = XmlData.Curves;
            PointSupports = XmlData.PointSupports;
            CurveSupports = XmlData.CurveSupports;
            LoadCases = XmlData.LoadCases;
            LoadCombinations = XmlData.LoadCombinations;
            LoadSuperpositions = XmlData.LoadSuperpositions;
            _loadCaseResults = XmlData._loadCaseResults;
            _loadCombinationResults = XmlData._loadCombinationResults;
            _loadSuperpositionResults = XmlData._loadSuperpositionResults;
            FoundationDesignCombinationResults = XmlData.FoundationDesignCombinationResults;
            FoundationDesignSuperpositionResults = XmlData.FoundationDesignSuperpositionResults;
        }

        /// <summary>
        /// XmlWriter.Create replaces any existing file at filePath. Disposing the writer at the end
        /// of the using block flushes the output. Indent only affects the layout, not the content.
        /// </summary>
        public void Serialize(string filePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LoadTransferXmlDatabase));
                serializer.Serialize(writer, this);
            }
        }

        /// <summary>
        /// Any exception is turned into false and not rethrown. That covers a missing file,
        /// malformed XML or elements that don't match the types.
        /// </summary>
        public bool Deserialize(string filePath)
        {
            try
            {
                LoadTransferXmlDatabase data;
                using (StreamReader reader = new StreamReader(filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LoadTransferXmlDatabase));
                    data = (LoadTransferXmlDatabase)serializer.Deserialize(reader);

                }
                // Runs only after the whole file has parsed and the reader is closed. A failed
                // read therefore never leaves this instance half replaced.
                Initialize(data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Written as a General element, not under the property name.
        /// </summary>
        [XmlElement("General")]
        public LoadTransferInfo LoadTransferInfo { get; set; }
        public List<Point> Points { get => points; set => points = value; }
        public List<Curve> Curves { get => curves; set => curves = value; }
        public List<Beam> Beams { get => beams; set => beams = value; }
        public List<Shell> Shells { get => shells; set => shells = value; }
        public List<PointSupport> PointSupports { get => pointSupports; set => pointSupports = value; }
        public List<CurveSupport> CurveSupports { get => curveSupports; set => curveSupports = value; }
        public List<LoadCase> LoadCases { get => loadCases; set => loadCases = value; }
        public List<LoadCombination> LoadCombinations { get => loadCombinations; set => loadCombinations = value; }
        public List<LoadSuperposition> LoadSuperpositions { get => loadSuperpositions; set => loadSuperpositions = value; }
        /// <summary>
        /// The result lists are serialized under these property names, whatever the backing fields
        /// are called.
        /// </summary>
        public List<LoadCaseResult> LoadCaseResults { get => _loadCaseResults; set => _loadCaseResults = value; }
        public List<LoadCombinationResult> LoadCombinationResults { get => _loadCombinationResults; set => _loadCombinationResults = value; }
        /// <summary>
        /// Uses the same element type as LoadCombinationResults, but is stored and serialized as a
        /// separate list.
        /// </summary>
        public List<LoadCombinationResult> FoundationDesignCombinationResults { get => foundationDesignCombinationResults; set => foundationDesignCombinationResults = value; }
        public List<LoadSuperpositionResult> LoadSuperpositionResults { get => _loadSuperpositionResults; set => _loadSuperpositionResults = value; }
        public List<LoadSuperpositionResult> FoundationDesignSuperpositionResults { get => foundationDesignSuperpositionResults; set => foundationDesignSuperpositionResults = value; }
    }
}
