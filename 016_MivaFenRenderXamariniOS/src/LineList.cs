/*
 * Supplies AssemblyDesigner's nearest-palette lookup with 8-bit indices, one byte per pixel from
 * the image's first strip, using the image's own palette.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class LineList : AssemblyDesigner
	{
		

		internal LineList(PdfVisualImage image, 
								 EditorSerializer interpolator, 
								 byte alpha) :
			base(image, interpolator, image.Palette, alpha) 
		{
			this.pathToken = 1;
		}

		internal override int SelectTextFile(int x, 
											 int y)
		{
			// image scanning pixel 
			return (this.windowHeader.ImageStream as PdfImageStream).Strips[0][(y * this.windowHeader.Width) + x];
		}
	}
}
