using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class to describe a single part
	/// </summary>
	[System.Xml.Serialization.XmlInclude(typeof(PartTheory1stOrder))]
	[System.Xml.Serialization.XmlInclude(typeof(PartTheory1stPlusDelta2ndOrder))]
	public abstract class Part
	{
		/// <summary>
		/// Part is abstract, so the serializer only builds the types named in XmlInclude; a new
		/// subtype must be added there too.
		/// </summary>
		public Part()
		{
		}

		/// <summary>
		/// gets or sets the part number
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int PartNumber{ get;set;}

		#region properties

		/// <summary>
		/// Part x-start position
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double XStartPosition { get; set; }

		/// <summary>
		/// Part Ax at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double AxStart { get; set; }

		/// <summary>
		/// Part Ay at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double AyStart { get; set; }

		/// <summary>
		/// Part Az at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double AzStart { get; set; }

		/// <summary>
		/// Part Mx at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double MxStart { get; set; }

		/// <summary>
		/// Part My at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double MyStart { get; set; }

		/// <summary>
		/// Part Mz at the start of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double MzStart { get; set; }

		/// <summary>
		/// Part x-end position
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double XEndPosition { get; set; }

		/// <summary>
		/// Part Ax at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double AxEnd { get; set; }

		/// <summary>
		/// Part Ay at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double AyEnd { get; set; }

		/// <summary>
		/// Part Az at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double AzEnd { get; set; }

		/// <summary>
		/// Part Mx at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double MxEnd { get; set; }

		/// <summary>
		/// Part My at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double MyEnd { get; set; }

		/// <summary>
		/// Part Mz at the end of the part
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double MzEnd { get; set; }
		#endregion

		#region serialization

		/// <summary>
		/// Part x-start position for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "XStartPosition")]
		public string xStartPosition
		{
			// Positions and forces are written as invariant strings so the file reads the same on
			// every culture. The attribute names match the ignored double properties.
			get { return XMLTools.DoubleToStringInvariant(XStartPosition); }
			// A text that cannot be parsed fails here, while the XML is being read, not later.
			set { XStartPosition = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Ax at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "AxStart")]
		public string axStart
		{
			// Every start value below is written with the same invariant pattern.
			get { return XMLTools.DoubleToStringInvariant(AxStart); }
			set { AxStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Ay at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "AyStart")]
		public string ayStart
		{
			get { return XMLTools.DoubleToStringInvariant(AyStart); }
			set { AyStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Az at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "AzStart")]
		public string azStart
		{
			get { return XMLTools.DoubleToStringInvariant(AzStart); }
			set { AzStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Mx at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "MxStart")]
		public string mxStart
		{
			get { return XMLTools.DoubleToStringInvariant(MxStart); }
			set { MxStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part My at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "MyStart")]
		public string myStart
		{
			get { return XMLTools.DoubleToStringInvariant(MyStart); }
			set { MyStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Mz at the start of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "MzStart")]
		public string mzStart
		{
			get { return XMLTools.DoubleToStringInvariant(MzStart); }
			set { MzStart = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part x-end position for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "XEndPosition")]
		public string xEndPosition
		{
			// The end position and the end values follow the same pattern as the start values.
			get { return XMLTools.DoubleToStringInvariant(XEndPosition); }
			set { XEndPosition = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Ax at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "AxEnd")]
		public string axEnd
		{
			get { return XMLTools.DoubleToStringInvariant(AxEnd); }
			set { AxEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Ay at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "AyEnd")]
		public string ayEnd
		{
			get { return XMLTools.DoubleToStringInvariant(AyEnd); }
			set { AyEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Az at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "AzEnd")]
		public string azEnd
		{
			get { return XMLTools.DoubleToStringInvariant(AzEnd); }
			set { AzEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Mx at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "MxEnd")]
		public string mxEnd
		{
			get { return XMLTools.DoubleToStringInvariant(MxEnd); }
			set { MxEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part My at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "MyEnd")]
		public string myEnd
		{
			get { return XMLTools.DoubleToStringInvariant(MyEnd); }
			set { MyEnd = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// Part Mz at the end of the part for xml serialization
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "MzEnd")]
		public string mzEnd
		{
			get { return XMLTools.DoubleToStringInvariant(MzEnd); }
			// Removing one of these string properties drops that value from the file, because its
			// double is XmlIgnore.
			set { MzEnd = XMLTools.DoubleParseInvariant(value); }
		}

		#endregion
	}
}
