/*
 * Context that reads one stored value per pixel and passes the image's own palette to its base.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class ActivatorSet : OutlineContext
	{
		internal ActivatorSet(PdfVisualImage image, DeviceDesigner transform, StubAttribute source, byte alpha)
			: base(image, transform, source, image.Palette, alpha)
		{
			userDataHandle = 1;
		}

		/// <summary>
		/// Clamps both coordinates to the last valid column and row before indexing.
		/// </summary>
		internal override int SplitAssistant(int x, int y)
		{
			if (x < 0)
				x = 0;
			if (x >= wrapperToken)
				x = wrapperToken - 1;
			if (y < 0)
				y = 0;
			if (y >= uriInstance)
				y = uriInstance - 1;
			return childUri[y * idCount.Width + x];
		}
	}
}
