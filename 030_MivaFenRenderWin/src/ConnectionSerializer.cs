/*
 * Reads a single pixel value from the first strip of the image stream, using row-major indexing:
 * with width 10, pixel (3, 2) is entry 2 * 10 + 3 = 23.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class ConnectionSerializer : EmulatorInvoker
	{
		internal ConnectionSerializer(PdfVisualImage outputToken, BitmapService idInstance, byte valuesEnabled)
			: base(outputToken, idInstance, outputToken.Palette, valuesEnabled)
		{
			this.urlCollection = 1;
		}

		internal override int DisableDomain(int outputToken, int idInstance)
		{
			return ((this.containerSet.ImageStream as PdfImageStream).Strips[0])[idInstance * this.containerSet.Width + outputToken];
		}
	}
}
