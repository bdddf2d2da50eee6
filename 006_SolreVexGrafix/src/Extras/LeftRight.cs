/*
 * Holds a left and a right value of any value type. The single-argument constructor sets both
 * sides to the same value. IsUniform compares the two with Equals, so for doubles two NaN values
 * count as equal.
 */
namespace SolreVex.Grafix.Extras
{
    /// <summary>
    /// A struct, so assigning it copies both values and changes to a copy do not reach the
    /// original.
    /// </summary>
    internal struct LeftRight<T>
    where T : struct
    {
        private T _left;
        private T _right;

        public LeftRight(T all)
        {
            _left = all;
            _right = all;
        }

        public LeftRight(T left, T right)
        {
            _left = left;
            _right = right;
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
        public bool IsUniform
        {
            get
            {
                return _left.Equals(_right);
            }
        }
    }
}
