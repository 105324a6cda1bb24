/*
 * Holds a blend mode, defaulting to Normal, and a loader; copying builds a new loader from the
 * source's and keeps its mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class BlendState
	{
		internal string name;
		internal MethodLoader loader;
		internal PdfBlendMode blendMode;

		internal BlendState()
		{
			this.blendMode = PdfBlendMode.Normal;
		}

		internal BlendState(BlendState source)
		{
			this.loader = new MethodLoader(source.loader);
			this.blendMode = source.blendMode;
		}
	}
}
