/*
 * Builds a closed four-corner path from a rect array read as x0, y0, x1, y1, writing directly into
 * the base class's point and operator buffers.
 */
namespace MivaFen.Render.Xamarin.Mac {
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	using CoreGraphics;
	using Foundation;
	using ImageIO;

	class RectanglePath : ExtensibleGraphicPath {

		private const int MoveTo = 0;
		private const int LineTo = 1;
		private const int ClosePath = 5;

		/// <summary>
		/// rect needs at least four entries. Example: {0, 0, 10, 5} gives the points (0,0), (10,0),
		/// (10,5), (0,5), followed by MoveTo, three LineTo operators and ClosePath.
		/// </summary>
		internal RectanglePath(double[] rect) : base(8) {
			points[0] = rect[0]; points[1] = rect[1];
			points[2] = rect[2]; points[3] = rect[1];
			points[4] = rect[2]; points[5] = rect[3];
			points[6] = rect[0]; points[7] = rect[3];

			pointsCount = points.Length;
			pointsStart = 0;

			operators[0] = MoveTo;
			operators[1] = LineTo;
			operators[2] = LineTo;
			operators[3] = LineTo;
			operators[4] = ClosePath;

			operatorsCount = 5;
			operatorsStart = 0;
		}

		internal override void DisconnectForm() {
		}

	}//class RectanglePath
}//namespace MivaFen.Render.Xamarin.Mac
