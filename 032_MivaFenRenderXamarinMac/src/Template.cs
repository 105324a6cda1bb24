/*
 * Reads 8-bit values from a single image strip, one byte per pixel, and passes the image's palette
 * to the base class. Pixel (x, y) sits at y*Width + x.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class Template : SelectionAttribute
	{
		internal Template(PdfVisualImage nextData, TextFileSettings pathCache, byte managerAvailable)
		 : base(nextData, pathCache, nextData.Palette, managerAvailable)
		{
			activeReason = 1;
		}

		internal override int PrintEditor(int nextData, int pathCache)
		{
			byte[] pixels = (byte[])((PdfImageStream) valuesHandle.ImageStream).Strips[0];
			return pixels[pathCache * valuesHandle.Width + nextData];
		}
	}
}
