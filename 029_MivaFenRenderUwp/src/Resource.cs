/*
 * Reads one 8-bit palette index per pixel, with a row stride equal to the layer width, and samples
 * with the layer's own palette.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class Resource : WindowTree
	{
		internal Resource(PdfVisualImage layer, VectorStack timer, byte opacity) : base(layer, timer, layer.Palette, opacity)
		{
			this.rootTimer = 1;
		}

		internal override int AddResource(int x, int y)
		{
			return ((PdfImageStream)this.objState.ImageStream).Strips[0][y * this.objState.Width + x];
		}
	}
}
