/*
 * Feeds NodeTable's bilinear palette blend with 8-bit palette indices, one byte per pixel from the
 * image's first strip.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActionDictionary : NodeTable
	{
		internal ActionDictionary(PdfVisualImage image, 
								 EditorSerializer interpolator, 
								 byte alpha) :
			base(image, interpolator, image.Palette, alpha)
		{
			this.pathToken = 1;
		}

		/// <summary>
		/// Does no bounds check; NodeTable clamps x and y before calling.
		/// </summary>
		internal override int SelectTextFile(int x, 
											 int y)
		{
			// image scanning pixel 
			return (this.windowHeader.ImageStream as PdfImageStream).Strips[0][(y * this.windowHeader.Width) + x];
		}
	}
}
