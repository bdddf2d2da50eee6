/*
 * Holds one value per side of a rectangle, left, top, right and bottom, for any value type. One
 * constructor gives every side the same value, the other sets each side separately, and the
 * properties read or write a single side. IsUniform tells whether all four sides hold equal
 * values.
 */
namespace SolreVex.Grafix.Extras
{
    /// <summary>
    /// Being a struct, a Frame is copied on assignment, so setting a side through a copy leaves the
    /// original unchanged.
    /// </summary>
    internal struct Frame<T>
        where T : struct
    {
        private T _left;
        private T _top;
        private T _right;
        private T _bottom;

        public Frame(T all)
        {
            _left = all;
            _top = all;
            _right = all;
            _bottom = all;
        }

        public Frame(T left, T top, T right, T bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        public T Left
        {
            get
            {
                return _left;
            }
            set
            {
                _left = value;
            }
        }
        public T Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
            }
        }
        public T Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
            }
        }
        public T Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
            }
        }
        public bool IsUniform
        {
            get
            {
                // Each side is compared with Left through Equals, not ==; for doubles Equals
                // treats NaN as equal to NaN, so four NaN sides count as uniform.
                return _left.Equals(_top) && _left.Equals(_right) && _left.Equals(_bottom);
            }
        }
    }
}
