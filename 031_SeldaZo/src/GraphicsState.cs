using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SWMMatrix = System.Windows.Media.Matrix;
using SWMPoint = System.Windows.Point;
using SWMRect = System.Windows.Rect;
using SWMSize = System.Windows.Size;

namespace SeldaZo
{
	/// <summary>
	/// Graphics state.
	/// </summary>
	internal class GraphicsState
	{
		/// <summary>
		/// Subtype.
		/// </summary>
		internal string subtype;

		/// <summary>
		/// Native drawing context.
		/// </summary>
		internal NativeDrawingContext drawingContext;

		/// <summary>
		/// Blend mode.
		/// </summary>
		internal PdfBlendMode blendMode;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal GraphicsState()
		{
			blendMode = PdfBlendMode.Normal;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="state"></param>
		internal GraphicsState(GraphicsState state)
		{
			// The copy gets its own NativeDrawingContext, so clip changes to it do not alter the
			// source state; subtype is not copied.
			drawingContext = new NativeDrawingContext(state.drawingContext);
			blendMode = state.blendMode;
		}
	}
}
