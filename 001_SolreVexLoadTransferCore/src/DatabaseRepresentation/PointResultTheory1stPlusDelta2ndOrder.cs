/*
 * Carries a point result with six delta values, DAx to DMz, next to the forces and moments
 * inherited from PointResult. The XML serializer skips each double; a lowercase string wrapper
 * with the matching attribute name converts it through XMLTools when writing and reading.
 */
using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class representing a design result in a single point for the point idealization using
	/// theory 1st order plus delta 2nd order
	/// </summary>
	public class PointResultTheory1stPlusDelta2ndOrder : PointResult
	{
		public PointResultTheory1stPlusDelta2ndOrder() : base()
		{
		}

		#region properties

		/// <summary>
		/// Skipped by the XML serializer; this value reaches the file only through the dAx wrapper
		/// below.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double DAx { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public double DAy  { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public double DAz  { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public double DMx  { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public double DMy  { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public double DMz  { get; set; }

		#endregion

		#region serialization

		/// <summary>
		/// The attribute name matches the double property's name, so the file shows DAx even though
		/// the wrapper is lowercase.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAx")]
		public string dAx
		{
			get { return XMLTools.DoubleToStringInvariant(DAx); }
			set { DAx = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAy")]
		public string dAy
		{
			get { return XMLTools.DoubleToStringInvariant(DAy); }
			set { DAy = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "DAz")]
		public string dAz
		{
			get { return XMLTools.DoubleToStringInvariant(DAz); }
			set { DAz = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMx")]
		public string dMx
		{
			get { return XMLTools.DoubleToStringInvariant(DMx); }
			set { DMx = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMy")]
		public string dMy
		{
			get { return XMLTools.DoubleToStringInvariant(DMy); }
			set { DMy = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName = "DMz")]
		public string dMz
		{
			get { return XMLTools.DoubleToStringInvariant(DMz); }
			// Reading goes through this setter, so a file without a DMz attribute leaves DMz at
			// zero.
			set { DMz = XMLTools.DoubleParseInvariant(value); }
		}

		#endregion
	}
}
