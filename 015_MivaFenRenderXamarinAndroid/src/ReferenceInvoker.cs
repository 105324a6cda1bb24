/*
 * Draws through nodeCache.ConnectForm into a flat byte surface at four bytes per pixel, at
 * destination index (row * Width + column) << 2 relative to surface.Bounds. PrintDockingPane
 * handles a scanline's 1-based spans, and UpdateQueue repacks ARGB ints into red, green, blue,
 * alpha byte order in a reused buffer. FindCommand copies a rectangle from another byte surface
 * with the same four-byte layout.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceInvoker : DeploymentDesigner
	{
		#region Fields
		private PdfByteRenderingSurface surface;

		private byte[] buffer;

		private const int MaxPixels = 1 << 15;
		#endregion

		internal ReferenceInvoker(PdfByteRenderingSurface surface)
		{
			this.surface = surface;

			// Room for 32768 pixels of four bytes each, which is the UpdateQueue span limit.
			this.buffer = new byte[MaxPixels << 2];
		}


		internal override void PrintDockingPane(MenuItemDesigner scanline)
		{
			int y = scanline.SplitXmlFile;

			int count = scanline.UncheckPane();

			for (int i = 1; i <= count; i++) 
			{
				XmlFile document = scanline.rootCancel[i];

				nodeCache.ConnectForm(this.surface.Bitmap,
					((y - this.surface.Bounds.Y1)*this.surface.Width + (document.versionCache - this.surface.Bounds.X1)) << 2,
					document.currentHandler, scanline.rootReason, scanline.messageHandle, document.activeTimer);
			}
		}


		internal override void UpdateQueue(int x, int y, int length, int[] source, int offset, byte[] mask, int maskOffset)
		{
			for (int p = 0; p < length; p++)
			{
				// Alpha from bits 24-31 goes last, while red, green and blue fill the first three
				// bytes.
				this.buffer[(p << 2) + 3] = (byte)(source[offset + p] >> 24 & 0xff);
				this.buffer[p << 2] = (byte)(source[offset + p] >> 16 & 0xff);
				this.buffer[(p << 2) + 1] = (byte)(source[offset + p] >> 8 & 0xff);
				this.buffer[(p << 2) + 2] = (byte)(source[offset + p] & 0xff);
			}

			this.nodeCache.ConnectForm(this.surface.Bitmap, ((y - this.surface.Bounds.Y1)*this.surface.Width + (x - this.surface.Bounds.X1)) << 2,
				length, this.buffer, 0, mask, maskOffset);
		}

		internal override void FindCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, 
			int y, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] drawArea = (source as PdfByteRenderingSurface).Bitmap;
			
			int drawOffset = sourceX;
			int maskInc = source.Width;
			byte[] maskRef;
			// A missing mask becomes one 255-filled row reused for all rows. A given mask is
			// indexed at i * source.Width + sourceX.
			if (mask == null)
			{
				maskOffset = 0;
				
				drawOffset = 0;

				maskInc = 0;
				
				maskRef = new byte[source.Width];
				
				int c = 0;
				while (c < maskRef.Length)
				{
					maskRef[c] = 255;
					c++;
				}
			}
			else
			{
				maskRef = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				// Here source x is not offset by source.Bounds.X1; only the source rows are
				// offset, by Bounds.Y1.
				this.nodeCache.ConnectForm(this.surface.Bitmap, ((i + y - this.surface.Bounds.Y1)*this.surface.Width + (x - this.surface.Bounds.X1)) << 2,
					width, drawArea, ((i + sourceY - source.Bounds.Y1)*source.Width + sourceX) << 2, maskRef, i*maskInc + drawOffset);
			}
		}
	}
}
