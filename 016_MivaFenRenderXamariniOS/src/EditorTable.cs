/*
 * Plugs 8-bit palette indices, one byte per pixel, into AddinSerializer's filtered palette blend,
 * using the image's own palette.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class EditorTable : AddinSerializer
	{
		internal EditorTable(PdfVisualImage image, 
								  EditorSerializer interpolator, 
								  NodeOptions options, 
								  byte alpha) :
			base(image, interpolator, options, image.Palette, alpha)
		{
			this.pathToken = 1;
		}

		/// <summary>
		/// Clamps both coordinates, because AddinSerializer passes tap positions that may lie
		/// outside the image.
		/// </summary>
		internal override int SelectTextFile(int x, int y)
		{
			// image scanning
			if (x < 0) x = 0; 
			if (x >= this.nextReason) x = this.nextReason - 1; 
                
			if (y < 0) y = 0; 
			if (y >= this.handlerSet) y = this.handlerSet - 1; 

			return this.lastManager[(y*this.windowHeader.Width)+x]; 
		}
	}
}
