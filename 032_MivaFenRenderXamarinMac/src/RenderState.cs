/*
 * Holds a render state's name, mask state and blend mode, which starts as Normal. Copying gives
 * the copy its own MaskState, keeps the blend mode and leaves name unset.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	class RenderState
	{
		internal string name;
		internal MaskState maskState;
		internal PdfBlendMode blendMode;
		internal RenderState()
		{
			blendMode = PdfBlendMode.Normal;
		}
		internal RenderState(RenderState other)
		{
			maskState = new MaskState(other.maskState);
			blendMode = other.blendMode;
		}
	}
}
