/*
 * Holds a number with a unit that Calculate resolves against a reference length and a scale. None
 * returns the value as is, and Percent takes that share of the length. Millimeter and Centimeter
 * multiply by the scale times 1 or 10.
 */
using System.Windows;

namespace SolreVex.Grafix
{
	struct SingleOffset
	{
		#region Constructors (2)

		public SingleOffset(SingleOffset rhs)
			: this(rhs.Value, rhs.Unit)
		{
		}

		public SingleOffset(double value, UnitType unit = UnitType.None)
		{
			this._value = value;
			this._unit = unit;
		}

		#endregion Constructors

		#region Methods (2)

		// Private Methods (2) 

		private static double Calc(double length, double scale, double val, UnitType unit)
		{
			// Example: Percent 25 with length 200 gives 50, and Centimeter 3 with scale 2 gives
			// 60.
			if (unit == UnitType.None)
				return val;
			if (unit == UnitType.Percent)
				return (length * val) / 100.0;
			// Units other than None, Percent, Millimeter and Centimeter multiply by the scale
			// alone.
			double lengthScale = scale;
			switch (unit)
			{
			case UnitType.Millimeter: lengthScale *= 1.0; break;
			case UnitType.Centimeter: lengthScale *= 10.0; break;
			}
			return val * lengthScale;
		}

		#endregion Methods

		#region Properties (3)

		public static SingleOffset Zero
		{
			get
			{
				return new SingleOffset(0.0, UnitType.None);
			}
		}

		public double Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
			}
		}

		public UnitType Unit
		{
			get
			{
				return this._unit;
			}
			set
			{
				this._unit = value;
			}
		}

		#endregion Properties

		#region Methods (2)

		// Public Methods (2) 

		public double Calculate(double length, double scale)
		{
			return SingleOffset.Calc(length, scale, this.Value, this.Unit);
		}

		public static SingleOffset CreateInMm(double value)
		{
			return new SingleOffset(value, UnitType.Millimeter);
		}

		#endregion Methods

		#region Fields (2)

		private double _value;
		private UnitType _unit;

		#endregion Fields
	} // end of struct SingleOffset
}
