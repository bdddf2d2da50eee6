/*
 * Draws all its children into one sub-group whose transform is Matrix. The children receive an
 * argument with PenScale and SizeFactor divided by Scale.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix {
	class Group : IGrafix {
		#region Properties (2)

		private Matrix _matrix;
		public Matrix Matrix {
			get {
				return this._matrix;
			}
			set {
				this._matrix = value;
			}
		}

		public double Scale {
			get {
				return this._scale;
			}
			set {
				this._scale = value;
			}
		}

		#endregion Properties

		#region Methods (3)

		// Public Methods (3) 

		public void DrawSelf(DrawingGroup drawing, DrawingArgument argument) {
			var drawingGroup = new DrawingGroup();
			drawingGroup.Transform = new MatrixTransform(_matrix);

			var modifiedArg = argument;
			// Scale defaults to 1, which leaves both factors unchanged. With Scale 2 and PenScale
			// 1, children stroke with 0.5, so a matrix enlarging by 2 restores the original width.
			// Scale must be non-zero.
			modifiedArg.PenScale /= _scale;
			modifiedArg.SizeFactor /= _scale;

			foreach (var grafix in _grafices) {
				grafix.DrawSelf(drawingGroup, modifiedArg);
			}

			drawing.Children.Add(drawingGroup);
		}

		public void Add(IGrafix gfx) {
			_grafices.Add(gfx);
		}

		public void AddRange(List<IGrafix> grafices) {
			_grafices.AddRange(grafices);
		}
		#endregion Methods

		private List<IGrafix> _grafices = new List<IGrafix>();

		private double _scale = 1;
	} // end of class Group
}
