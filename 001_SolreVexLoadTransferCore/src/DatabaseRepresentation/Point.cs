using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Point class
	/// </summary>
	public class Point
	{
		private int pointNumber;
		private string pointName;

		public Point()
		{
		}

		/// <summary>
		/// gets or sets the point number of the model (not necessarly the enumeration but the number)
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int PointNumber
		{
			get
			{
				return pointNumber;
			}
			set
			{
				pointNumber = value;
			}
		}

		/// <summary>
		/// gets or sets the name of the point. may be empty or 0
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string PointName
		{
			get
			{
				// Only an empty name falls back to the number, for example 12 gives "12". A null
				// name is returned as null.
				if (pointName == string.Empty)
				{
					return pointNumber.ToString();
				}
				else
				{
					return pointName;
				}
			}
			set
			{
				pointName = value;
			}
		}

		/// <summary>
		/// gets or sets the x position of the point
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double X { get; set; }

		/// <summary>
		/// gets or sets the y position of the point
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Y { get; set; }

		/// <summary>
		/// gets or sets the z position of the point
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public double Z { get; set; }
		
		/// <summary>
		/// gets or sets the string value of the x position of the point
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "X")]
		public string sX
		{
			// Coordinates are written in the invariant format, like the force values.
			get { return XMLTools.DoubleToStringInvariant(X); }
			set { X = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// gets or sets the string value of the y-position of the point
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "Y")]
		public string sY
		{
			get { return XMLTools.DoubleToStringInvariant(Y); }
			set { Y = XMLTools.DoubleParseInvariant(value); }
		}

		/// <summary>
		/// gets or sets the string value of the z-position of the point
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(AttributeName = "Z")]
		public string sZ
		{
			get { return XMLTools.DoubleToStringInvariant(Z); }
			set { Z = XMLTools.DoubleParseInvariant(value); }
		}
	}
}
