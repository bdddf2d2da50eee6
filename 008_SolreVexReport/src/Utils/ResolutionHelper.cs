using System;
using System.Windows;

namespace SolreVex.Report.Utils
{
    /// <summary>
    /// Hilfsfunktionen zur pixelgenauen Darstellung im Dokument.
    /// </summary>
    public static class ResolutionHelper
    {
        /// <summary>
        /// Ändert zu einem Millimeter-Wert gehörende die Anzahl der Pixel. Dabei wird in 1/96 Zoll je Pixel umgerechnet, so wie im NET Framework konstant angenommen.
        /// </summary>
        public static double RoundMmToPx(double mm, int digits = 0)
        {
            return Math.Round(mm * Constants.SYSTEM_DEFAULT_PIXELPERMM, digits);
        }
        /// <summary>
        /// Inverse of RoundMmToPx. With the default of 0 digits the result is whole millimetres, so
        /// converting to pixels and back can lose precision.
        /// </summary>
        public static double RoundPxToMm(double px, int digits = 0)
        {
            return Math.Round(px / Constants.SYSTEM_DEFAULT_PIXELPERMM, digits);
        }
    }
}
