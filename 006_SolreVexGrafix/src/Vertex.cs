/*
 * A two-dimensional point whose y axis points up. ToPoint and FromPoint negate Y to convert to and
 * from WPF points, whose y axis points down, so Vertex (3,4) becomes Point (3,-4).
 */
using System.Diagnostics;
using System.Windows;

namespace SolreVex.Grafix {
	[DebuggerDisplay("{X};{Y}")]
	struct Vertex {
		#region Properties (2)

		public double X {
			get {
				return this._x;
			}
			set {
				this._x = value;
			}
		}

		public double Y {
			get {
				return this._y;
			}
			set {
				this._y = value;
			}
		}

		#endregion Properties

		#region Constructors (2)

		public Vertex(double x, double y) {
			this._x = x;
			this._y = y;
		}

		#endregion Constructors

		#region Methods (2)

		// Public Methods (2) 

		public Point ToPoint() {
			return new Point(this.X, -this.Y);
		}

		public static Vertex FromPoint(Point point) {
			return new Vertex(point.X, -point.Y);
		}

		#endregion Methods

		#region Fields (2)

		private double _x;
		private double _y;

		#endregion Fields

		/// <summary>
		/// The difference is taken in vertex space, so the resulting Vector keeps the upward y
		/// direction rather than WPF's.
		/// </summary>
		public static Vector operator-(Vertex point1, Vertex point2) {
			return new Vector(point1.X - point2.X, point1.Y - point2.Y);
		}

		public static Vertex operator-(Vertex point, Vector vector) {
			return new Vertex(point.X - vector.X, point.Y - vector.Y);
		}

		public static Vertex operator+(Vertex point, Vector vector) {
			return new Vertex(point.X + vector.X, point.Y + vector.Y);
		}

	} // end of struct Vertex
}
