/*
 * Composites coverage spans and whole regions onto a 32-bit integer surface, always through
 * containerID.ChangeBitmap. Each target index is computed relative to the surface bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProjectService : SymbolList
	{

		private PdfIntRenderingSurface surface;

		internal ProjectService(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override void TestVector(FileType scanLine)
		{
			int clipRow = scanLine.ConnectMemory;
			int bands = scanLine.FormatWindow();

			for (int i = 1; i <= bands; ++i)
			{
				ResourceOptions range = scanLine.containerDisposed[i];

				// The colors come from scanLine.parentUri and the alpha from captionSet at the
				// band's offset.
				containerID.ChangeBitmap(this.surface.Bitmap, (clipRow - this.surface.Bounds.Y1) * this.surface.syncObjectAvailable +
					(range.activeWindow - this.surface.Bounds.X1), range.optionsAvailable, scanLine.parentUri, scanLine.captionSet, range.handler);
			}
		}

		internal override void DetachFunction(int x, int y, int length, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
		{
			this.containerID.ChangeBitmap(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.syncObjectAvailable + (x - this.surface.Bounds.X1), length, colors, colorOffset, alpha, alphaOffset);
		}

		/// <summary>
		/// Copies a width×height block from an integer source surface row by row. The alpha for
		/// each row comes from the mask, or is fully opaque when no mask is given.
		/// </summary>
		internal override void SelectAspect(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskRow)
		{
			int[] oldBitmap = ((PdfIntRenderingSurface)source).Bitmap;

			int clearClipBitOffset = sourceX;
			int clearClipStride = source.syncObjectAvailable;
			byte[] clearClipBitmap;
			// With no mask, one row of 255 bytes is used with stride 0 and offset 0, so every row
			// reads the same opaque alpha.
			if (mask == null)
			{
				clearClipBitOffset = 0;
				clearClipStride = 0;
				clearClipBitmap = new byte[source.syncObjectAvailable];
				for (int i = 0; i < source.syncObjectAvailable; ++i)
				{
					clearClipBitmap[i] = 255;
				}
			}
			else
			{
				clearClipBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
			}

			for (int i = 0; i < height; ++i)
			{
				// Row i of the source starts at (i + sourceY - Y1)·stride + (sourceX - X1). The
				// mask row is indexed by i alone, not by sourceY.
				this.containerID.ChangeBitmap(this.surface.Bitmap, (i + targetY - this.surface.Bounds.Y1) * this.surface.syncObjectAvailable + (targetX - this.surface.Bounds.X1), width, oldBitmap, (i + sourceY - source.Bounds.Y1) * source.syncObjectAvailable + (sourceX - source.Bounds.X1), clearClipBitmap, i * clearClipStride + clearClipBitOffset);
			}
		}
	}
}
