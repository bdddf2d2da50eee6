/*
 * Holds a two-axis offset in which X and Y each keep a value and a unit in their own SingleOffset.
 * It becomes a Vector by asking each axis to calculate with the same length and scale.
 */
using System.Windows;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Vector in double
    /// </summary>
    struct Offset
    {
        /// <summary>
        /// The axes are stored separately, so X and Y may use different units. The UnitX, UnitY, X
        /// and Y setters write into these fields directly.
        /// </summary>
        SingleOffset _lengthX;
        SingleOffset _lengthY;

        #region Create

        /// <summary>
        /// Copies both values and both units into new SingleOffset fields.
        /// </summary>
        public Offset(Offset rhs) : this(rhs.X, rhs.Y, rhs.UnitX, rhs.UnitY)
        { }

        public Offset(double xy, UnitType unitXY = UnitType.None) : this(xy, xy, unitXY, unitXY)
        { }

        public Offset(double x, double y, UnitType unitX = UnitType.None, UnitType unitY = UnitType.None)
        {
            _lengthX = new SingleOffset(x, unitX);
            _lengthY = new SingleOffset(y, unitY);
        }

        /// <summary>
        /// Both axes are zero with UnitType.None, and every read builds a new value.
        /// </summary>
        public static Offset Zero
        {
            get { return new Offset(0.0, UnitType.None); }
        }

        public static Offset CreateInMm(double x, double y)
        { return new Offset(x, y, UnitType.Millimeter, UnitType.Millimeter); }

        #endregion

        public SingleOffset LengthX
        { get { return _lengthX; } }

        public SingleOffset LengthY
        { get { return _lengthY; } }

        public UnitType UnitX
        {
            get { return _lengthX.Unit; }
            set { _lengthX.Unit = value; }
        }

        public UnitType UnitY
        {
            get { return _lengthY.Unit; }
            set { _lengthY.Unit = value; }
        }

        /// <summary>
        /// Offset is a struct, so this setter and the others change only the variable they are
        /// called on; a copy that was taken earlier keeps its old values.
        /// </summary>
        public double X
        {
            get { return _lengthX.Value; }
            set { _lengthX.Value = value; }
        }

        public double Y
        {
            get { return _lengthY.Value; }
            set { _lengthY.Value = value; }
        }

        public double CalcX(double length, double scale)
        { return LengthX.Calculate(length, scale); }

        public double CalcY(double length, double scale)
        { return LengthY.Calculate(length, scale); }

        public Vector Calculate(double length, double scale)
        { return new Vector(CalcX(length, scale), CalcY(length, scale)); }
    }
}
