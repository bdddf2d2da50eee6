/*
 * Tracks a closed interval widened by Update. The default constructor makes an inverted range, so
 * the first Update sets both bounds, and until then Contains is false for every value.
 */
using System;
using System.Linq;

namespace SolreVex.Grafix
{
	class Range
	{
		public double Lower { get; private set; }
		public double Upper { get; private set; }

		public Range(double lower = Double.MaxValue, double upper = Double.MinValue)
		{
			Lower = lower;
			Upper = upper;
		}

		public void Update(double lower, double upper)
		{
			Lower = Math.Min(Lower, lower);
			Upper = Math.Max(Upper, upper);
		}

		public bool Contains(double value)
		{
			return value >= Lower && value <= Upper;
		}

		public bool IsLess(double value)
		{
			return value < Lower;
		}

		public bool IsGreater(double value)
		{
			return value > Upper;
		}
	}
}
