using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Base class representing results of loadtransfer per point
	/// </summary>
	[System.Xml.Serialization.XmlInclude(typeof(PointResultTheory1stOrder))]
	[System.Xml.Serialization.XmlInclude(typeof(PointResultTheory1stPlusDelta2ndOrder))]
	public abstract class PointResult
	{
		public PointResult()
		{
		}

		#region serialized properties

		/// <summary>
		/// Number of the point the results are calculated for
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int PointNumber { get;set;}

		/// <summary>
		/// Name of the point the results are calculated for
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string PointName { get; set; }
		#endregion

		#region properties

		/// <summary>
		/// gets or sets the calculated normal force in the point/beam
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Ax { get; set; }

		/// <summary>
		/// gets or sets the calculated horizontal shear force in the point/beam
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Ay { get; set; }

		/// <summary>
		/// gets or sets the calculated vertical shear force in the point/beam
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Az{ get; set; }

		/// <summary>
		/// gets or sets the calculated torsional moment in the point/beam
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Mx{ get; set; }

		/// <summary>
		/// gets or sets the calculated horizontal bending moment in the point/beam
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double My { get; set; }

		/// <summary>
		/// gets or sets the calculated vertical bending moment in the point/beam
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Mz{ get; set; }
		#endregion

		#region serialization

		/// <summary>
		/// The forces and moments are written as invariant strings under the same names as the
		/// ignored doubles.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName="Ax")]
		public string ax
		{
			// Both subclasses inherit these six attributes; the delta type adds six more.
			get { return XMLTools.DoubleToStringInvariant(Ax); }
			set { Ax = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="Ay")]
		public string ay
		{
			get { return XMLTools.DoubleToStringInvariant(Ay); }
			set { Ay = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="Az")]
		public string az
		{
			get { return XMLTools.DoubleToStringInvariant(Az); }
			set { Az = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="Mx")]
		public string mx
		{
			get { return XMLTools.DoubleToStringInvariant(Mx); }
			set { Mx = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="My")]
		public string my
		{
			get { return XMLTools.DoubleToStringInvariant(My); }
			set { My = XMLTools.DoubleParseInvariant(value); }
		}

		[System.Xml.Serialization.XmlAttribute(AttributeName="Mz")]
		public string mz
		{
			get { return XMLTools.DoubleToStringInvariant(Mz); }
			set { Mz = XMLTools.DoubleParseInvariant(value); }
		}
		#endregion
	}
}
