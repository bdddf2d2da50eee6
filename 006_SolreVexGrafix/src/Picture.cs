using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix {
    /// <summary>
    /// Extension of an IGrafix into a Picture, which has a Drawing root element as main access.
    /// </summary>
    /// <see cref="IGrafix"/>
	public class Picture : IGrafix {
		#region Methods (4)

		/// <summary>
		/// Called by the parent IGrafix for generating a System.Windows.Media.Drawing element.
		/// </summary>
		/// <param name="drawing">The parent System.Windows.Media.DrawingGroup of the current object.</param>
		/// <param name="argument">The extended interface sharing especial rendering parameters with further subtrees of an IGrafix "tree".</param>
		public void DrawSelf(DrawingGroup drawing, DrawingArgument argument) {
			var drawingGroup = new DrawingGroup();

			// separation for aside rendering process
			var innerArg = argument;
			// Inner graphics run without an aside list, so their side fields draw in place instead
			// of being collected here.
			innerArg.Asides = null;
			foreach (var grafix in _grafices) {
				grafix.DrawSelf(drawingGroup, innerArg);
			}

			var outerArg = argument;
			// Fields are placed after the graphics because they need the finished bounds of
			// everything drawn so far.
			outerArg.InnerBounds = drawingGroup.Bounds;
			foreach (var field in _fields) {
				field.DrawSelf(drawingGroup, outerArg);
			}

			drawing.Children.Add(drawingGroup);
		}

		/// <summary>
		/// Adds a further child IGrafix into the subtree of the current IGrafix.
		/// </summary>
		/// <param name="gfx">IGrafix to be added.</param>
		public void Add(IGrafix gfx) {
			_grafices.Add(gfx);
		}

		public void AddRange(List<IGrafix> grafices) {
			_grafices.AddRange(grafices);
		}

		/// <summary>
		/// Adds further child Fields into the subtree of the current IGrafix.
		/// </summary>
		/// <param name="fields">Fields to be added.</param>
		internal void AddFields(List<Field> fields) {
			_fields.AddRange(fields);
		}

		#endregion Methods

		#region Fields (2)

		/// <summary>
		/// Contains all child IGrafix-objects.
		/// </summary>
		private List<IGrafix> _grafices = new List<IGrafix>();

		/// <summary>
		/// Contains all actual Field objects.
		/// </summary>
		private List<Field> _fields = new List<Field>();

		#endregion Fields
	} // end of class Picture
}
