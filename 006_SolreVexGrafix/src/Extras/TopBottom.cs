/*
 * Holds a top and a bottom value of any value type. The single-argument constructor sets both to
 * the same value. IsUniform compares them with Equals, so for doubles two NaN values count as
 * equal.
 */
namespace SolreVex.Grafix.Extras
{
    /// <summary>
    /// A struct, so assigning it copies both values and changes to a copy do not reach the
    /// original.
    /// </summary>
    internal struct TopBottom<T>
        where T : struct
    {
        private T _top;
        private T _bottom;

        public TopBottom(T all)
        {
            _top = all;
            _bottom = all;
        }

        public TopBottom(T top, T bottom)
        {
            _top = top;
            _bottom = bottom;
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
                return _top.Equals(_bottom);
            }
        }
    }
}
