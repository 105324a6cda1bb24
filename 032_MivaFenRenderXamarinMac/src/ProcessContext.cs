/*
 * Feeds VectorConverter's bilinear palette blend from an image that holds one 8-bit palette index
 * per byte. It uses the image's own palette and a row stride equal to the image width.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessContext : VectorConverter
	{
		internal ProcessContext(PdfVisualImage image, AssistantAttribute transformation, byte background) : base(image, transformation, image.Palette, background)
		{
			this.lockCount = 1;
		}

		internal override int OpenOutline(int x, int y)
		{
			return ((PdfImageStream)base.FreeServer.ImageStream).Strips[0][y * base.FreeServer.Width + x];
		}
	}
}
