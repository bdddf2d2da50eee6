/*
 * Abstract base for everything placed on a report page: it declares sizing, positioning,
 * colouring, visitor dispatch, and output to a FixedPage or a ContainerVisual.
 */
using System.Windows;
using System.Windows.Documents;

using System.Windows.Media;
namespace SolreVex.Report.Fx {
public abstract class Entry {
public abstract UIElement FixedElement { get; }

public abstract void SetForeground(Color brush);
public abstract void SetBackground(Color brush);

public abstract double MaxWidth { get; set; }
public abstract double MaxHeight { get; set; }
public abstract Point LeftTop { get; set; }

public abstract Size Measure();
public abstract void ResetMeasure();
public abstract Rect Position { get; }

/// <summary>
/// Each subclass calls the visitor overload for its own type.
/// </summary>
public abstract void Accept(IEntryVisitor visitor);

/// <summary>
/// Reports the stored flag only when IsDelayedFixed is set; otherwise it returns false.
/// </summary>
public virtual bool IsInitialLoad {
get {
if (!IsDelayedFixed)
return false;
return _isInitialLoad;
}
set {
_isInitialLoad = value;
}
}
private bool _isInitialLoad = true;

public abstract void AddTo(FixedPage fixedPage);
public abstract void RemoveFrom(FixedPage fixedPage);
public abstract void DrawTo(ContainerVisual cv);

private static readonly bool IsDelayedFixed;
}
}
