/*
 * Enumerations for scaling, units, tick placement and type, scale relation and XY label anchoring;
 * each member takes its position number, starting at 0.
 */
namespace SolreVex.Grafix
{
    public enum ScalingType
    {
        Fix,
        Select,
        Auto,
    }

    public enum UnitType
    {
        /// <summary>
        /// None is 0, so an unset field of this type reads as None.
        /// </summary>
        None,
        Percent,
        Millimeter,
        Centimeter,
    }

    public enum LengthUnit
    {
        Millimeter,
        Centimeter,
    }

    public enum TickPlacement
    {
        Mid,
        In,
        Out
    }

    public enum TickType
    {
        Axis,
        Border
    }

    public enum ScaleRelationType
    {
        Absolute,
        Relative,
    }

    public enum XyLabelType
    {
        Axis,
        Border
    }
}
