/*
 * Looks up pixels of an indexed image as palette indices: pixel (x, y) is the byte at y*Width + x
 * in the image's first strip, one byte per pixel.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Reads palette indices of an indexed image.
	/// </summary>
	internal class AssistantQueue : TemplateStream
	{
		internal AssistantQueue(PdfVisualImage image, VectorSerializer interpolator, byte alpha) : base(image, interpolator, image.Palette, alpha)
		{
			currentUri = 1;
		}

		internal override int ReduceTemplate(int x, int y)
		{
			return (idInstance.ImageStream as PdfImageStream).Strips[0][y*idInstance.Width + x];
		}
	}
}
