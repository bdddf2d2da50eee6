/*
 * Formats numbers with a default precision and style that magnitude thresholds can override.
 * AddThreshold keeps the list sorted ascending by AbsValue. WriteFormatted uses the first
 * threshold whose AbsValue exceeds the absolute value, or the defaults if none does.
 */
using System;
using System.Collections.Generic;

namespace SolreVex.Grafix
{
	class NumPrec
	{
		public enum Type
		{
			Fixed,
			Scientific
		}

		private class Threshold
		{
			public Threshold(double absValue, uint precision, Type type)
			{
				this.AbsValue = absValue;
				this.Precision = precision;
				this.Type = type;
			}

			public double AbsValue { get; private set; }
			public uint Precision { get; private set; }
			public Type Type { get; private set; }
		}

		public NumPrec(uint precision, Type type)
		{
			_precision = precision;
			_type = type;
			_thresholds = new List<Threshold>();
		}

		public void AddThreshold(double absValue, uint precision, Type type)
		{
			_thresholds.Add(new Threshold(absValue, precision, type));
			_thresholds.Sort(
				delegate(Threshold a, Threshold b)
				{
					return a.AbsValue.CompareTo(b.AbsValue);
				}
			);
		}

		public string WriteFormatted(double value)
		{
			Threshold th = this.FindThreshold(value);
			if (th != null)
				return NumPrec.FormatNumber(value, th.Precision, th.Type);
			return NumPrec.FormatNumber(value, _precision, _type);
		}

		private Threshold FindThreshold(double value)
		{
			foreach (Threshold th in _thresholds)
			{
				// Example: thresholds 1 (4 digits) and 1000 (2 digits). Then 0.5 uses 4 digits,
				// 500 uses 2, and 5000 or exactly 1000 use the defaults. NaN never matches.
				if (Math.Abs(value) < th.AbsValue)
					return th;
			}
			return null;
		}

		private static string FormatNumber(double number, uint precision, Type type)
		{
			switch (type)
			{
			case Type.Fixed:
				// Fixed rounds with Math.Round first (midpoint to even by default), then formats
				// with F and the precision. Both styles use DrawingCulture.
				return Math.Round(number, (int)precision).ToString(string.Format("F{0}", precision), Constants.DrawingCulture);
			case Type.Scientific:
				return number.ToString(string.Format("E{0}", precision), Constants.DrawingCulture);
			default:
				return number.ToString(Constants.DrawingCulture);
			}
		}

		private uint _precision;
		private Type _type;
		private List<Threshold> _thresholds;
	}
}
