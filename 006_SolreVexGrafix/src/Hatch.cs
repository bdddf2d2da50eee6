/*
 * Abstract base that holds a hatch pattern's spacing, angle, pen thickness and two colors.
 * Subclasses turn these into a WPF brush and a GDI+ brush, and CreateBrush records each WPF brush
 * it returns in a shared static map back to its hatch.
 */
using System.Collections.Generic;
using System.Windows.Media;
using BB = System.Drawing.Brush;
using RR = System.Windows;

namespace SolreVex.Grafix {
  internal abstract class Hatch {
    protected SingleOffset Distance { get; private set; }
    public double Angle { get; private set; }
    protected double Thickness { get; private set; }
    public Color Stroke { get; private set; }
    public Color Fill { get; private set; }

    /// <summary>
    /// Filled only by CreateBrush, so a brush made by calling CreateHatchBrush directly is not
    /// found here.
    /// </summary>
    public static Dictionary<Brush, Hatch> BrushToHatch = new Dictionary<Brush, Hatch>();

    public abstract Brush CreateHatchBrush(double sizeFactor=1, double penScale=1);
    public abstract BB CreateGdiBrush(RR.Rect bounds, double opacity);

    protected Hatch(SingleOffset distance, double angle, double thickness, Color strokeColor, Color fillColor) {
      Distance = distance;
      Angle = angle;
      Thickness = thickness;
      Stroke = strokeColor;
      Fill = fillColor;
    }

    /// <summary>
    /// Parameter order is (penScale, sizeFactor), the reverse of CreateHatchBrush. A null brush is
    /// returned without being recorded.
    /// </summary>
    public Brush CreateBrush(double penScale, double sizeFactor) {
      var brush = CreateHatchBrush(sizeFactor, penScale);
      if (brush != null) {
        BrushToHatch[brush] = this;
      }

      return brush;
    }
  }
}
