/*
 * Writes coverage bytes straight into an 8-bit gray surface, one byte per pixel, and returns that
 * same surface from ConnectRegistry as a mask surface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class SolutionQueue : SolutionSettings
	{
		private PdfGray8StripRenderingSurface surface;

		internal SolutionQueue(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface ConnectRegistry() 
		{
			return surface;
		}

		internal override void ShowDisk(DiskLoader scanline)
		{
			int y = scanline.DisableNetwork;
			int index;
			int total = scanline.CleanOptions();

            for (index = 1; index <= total; index++)
            {
                IconType span = scanline.colorEnabled[index];
                // BlockCopy copies span.reasonPosition bytes from categoryEnabled, starting at
                // span.messageToken, into the row at the span's x less Bounds.X1; it replaces the
                // bytes rather than blending them.
                Buffer.BlockCopy(scanline.categoryEnabled, span.messageToken, surface.Bitmap[y - surface.Bounds.Y1], span.fontHeader - surface.Bounds.X1, span.reasonPosition);
            }
		}
	}
}
