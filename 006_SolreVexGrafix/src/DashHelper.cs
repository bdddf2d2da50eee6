using System.Windows.Media;

namespace SolreVex.Grafix
{
    static class DashHelper
    {
        /// <summary>
        /// Maps a line pattern to the WPF dash style; Solid and Custom draw solid lines.
        /// </summary>
        public static DashStyle CreateDashStyle(DashType pattern)
        {
            switch (pattern)
            {
                case DashType.Dash: return DashStyles.Dash;
                case DashType.DashDot: return DashStyles.DashDot;
                case DashType.DashDotDot: return DashStyles.DashDotDot;
                case DashType.Dot: return DashStyles.Dot;
                default: return DashStyles.Solid;
            }
        }
    }
}
