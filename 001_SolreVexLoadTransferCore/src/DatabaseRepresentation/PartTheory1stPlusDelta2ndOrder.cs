using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class to describe a single part
	/// </summary>
	public class PartTheory1stPlusDelta2ndOrder :  Part
	{
		/// <summary>
		/// The XmlSerializer needs this public parameterless constructor to create the type while
		/// reading.
		/// </summary>
		public PartTheory1stPlusDelta2ndOrder() : base()
		{
		}

		#region properties

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ax at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAxStart { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ay at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAyStart { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Az at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAzStart { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mx at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DMxStart { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta My at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DMyStart { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mz at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DMzStart { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ax at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAxEnd { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ay at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAyEnd { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Az at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAzEnd { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mx at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DMxEnd { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta My at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DMyEnd { get; set; }

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mz at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DMzEnd { get; set; }
	
		#endregion

		#region serialization

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ax at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAxStart")]
		public string dAxStart
		{
			// The attribute name DAxStart matches the ignored property, so files written by other
			// programs keep that name. Writing goes through the invariant format so the text does
			// not depend on the machine culture.
			get { return XMLTools.DoubleToStringInvariant(DAxStart); }
			// Reading uses the invariant parser, so a file written on a machine with a comma
			// decimal separator still reads back the same.
			set { DAxStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ay at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAyStart")]
		public string dAyStart
		{
			// Every delta attribute below follows the same pattern: the double stays ignored and
			// only this string form goes into the XML.
			get { return XMLTools.DoubleToStringInvariant(DAyStart); }
			set { DAyStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Az at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAzStart")]
		public string dAzStart
		{
			get { return XMLTools.DoubleToStringInvariant(DAzStart); }
			set { DAzStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mx at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMxStart")]
		public string dMxStart
		{
			get { return XMLTools.DoubleToStringInvariant(DMxStart); }
			set { DMxStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta My at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMyStart")]
		public string dMyStart
		{
			get { return XMLTools.DoubleToStringInvariant(DMyStart); }
			set { DMyStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mz at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMzStart")]
		public string dMzStart
		{
			get { return XMLTools.DoubleToStringInvariant(DMzStart); }
			set { DMzStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ax at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAxEnd")]
		public string dAxEnd
		{
			// The end values mirror the start values, so a part always carries six delta
			// components at each end.
			get { return XMLTools.DoubleToStringInvariant(DAxEnd); }
			set { DAxEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Ay at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAyEnd")]
		public string dAyEnd
		{
			get { return XMLTools.DoubleToStringInvariant(DAyEnd); }
			set { DAyEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Az at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAzEnd")]
		public string dAzEnd
		{
			get { return XMLTools.DoubleToStringInvariant(DAzEnd); }
			set { DAzEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mx at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMxEnd")]
		public string dMxEnd
		{
			get { return XMLTools.DoubleToStringInvariant(DMxEnd); }
			set { DMxEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta My at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMyEnd")]
		public string dMyEnd
		{
			get { return XMLTools.DoubleToStringInvariant(DMyEnd); }
			set { DMyEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// PartTheory1stPlusDelta2ndOrder the delta Mz at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMzEnd")]
		public string dMzEnd
		{
			get { return XMLTools.DoubleToStringInvariant(DMzEnd); }
			// The setter overwrites the typed property, so reading a file replaces any value set
			// before deserialization.
			set { DMzEnd = XMLTools.DoubleParseInvariant(value); }
		}

		#endregion
	}
}
