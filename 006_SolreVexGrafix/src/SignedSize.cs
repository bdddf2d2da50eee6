/*
 * A plain mutable pair of width and height, shown as "width;height" in the debugger. Nothing here
 * restricts the values, so either may be negative.
 */
using System.Diagnostics;

namespace SolreVex.Grafix {
	[DebuggerDisplay("{Width};{Height}")]
	struct SignedSize {
		#region Properties (2)

		public double Width {
			get {
				return this._width;
			}
			set {
				this._width = value;
			}
		}

		public double Height {
			get {
				return this._height;
			}
			set {
				this._height = value;
			}
		}

		#endregion Properties

		#region Constructors (2)

		public SignedSize(double width, double height) {
			this._width = width;
			this._height = height;
		}

		#endregion Constructors

		#region Fields (2)

		private double _width;
		private double _height;

		#endregion Fields
	} // end of struct SignedSize
}
