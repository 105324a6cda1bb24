/*
 * Draws through nodeCache.ReduceOutline into a flat byte surface that holds three bytes per pixel,
 * at destination index (row * Width + column) * 3 with row and column relative to surface.Bounds.
 * UpdateQueue unpacks ARGB ints into four-byte red, green, blue, alpha groups in a reused buffer.
 * FindCommand also reads its source surface at four bytes per pixel, so only the destination uses
 * three.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessService : DeploymentDesigner
	{
		#region Fields
		private PdfByteRenderingSurface surface;

		private byte[] buffer;

		private const int MaxPixels = 1 << 14;
		#endregion

		internal ProcessService(PdfByteRenderingSurface surface)
		{
			this.surface = surface;

			// Four bytes per pixel, for up to 16384 pixels per UpdateQueue call.
			buffer = new byte[MaxPixels << 2];
		}

		internal override void PrintDockingPane(MenuItemDesigner scanline)
		{
			int y = scanline.SplitXmlFile;

			int count = scanline.UncheckPane();

			for (int i = 1; i <= count; i++) 
			{
				XmlFile document = scanline.rootCancel[i];

				nodeCache.ReduceOutline(this.surface.Bitmap,
					((y - this.surface.Bounds.Y1)*this.surface.Width + (document.versionCache - this.surface.Bounds.X1)) * 3, 
					document.currentHandler, scanline.rootReason, scanline.messageHandle, document.activeTimer);
			}
		}

		internal override void UpdateQueue(int x, int y, int length, 
			int[] source, int offset, byte[] mask, int maskOffset)
		{
			for (int p = 0; p < length; p++)
			{
				// 0x80112233 is stored as 0x11, 0x22, 0x33, 0x80, so alpha moves from the top byte
				// to the fourth slot.
				buffer[(p << 2) + 3] = (byte)(source[offset + p] >> 24 & 0xff);
				buffer[p << 2] = (byte)(source[offset + p] >> 16 & 0xff);
				buffer[(p << 2) + 1] = (byte)(source[offset + p] >> 8 & 0xff);
				buffer[(p << 2) + 2] = (byte)(source[offset + p] & 0xff);
			}

			this.nodeCache.ReduceOutline(this.surface.Bitmap, ((y - this.surface.Bounds.Y1)*this.surface.Width + (x - this.surface.Bounds.X1)) * 3,
				length, buffer, 0, mask, maskOffset);
		}

		internal override void FindCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, 
			int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] drawArea = (source as PdfByteRenderingSurface).Bitmap;

			int drawOffset = sourceX;

			int maskInc = source.Width;

			byte[] maskRef;

			// With no mask, a shared all-255 row is used with maskInc 0 and offset 0. A flat gray
			// mask is read at i * source.Width + sourceX.
			if (mask == null)
			{
				maskOffset = 0;

				drawOffset = 0;

				maskInc = 0;

				maskRef = new byte[source.Width];

				int i = 0;

				while(i < source.Width)
				{
					maskRef[i] = 255;

					i ++;
				}
			}
			else
			{
				maskRef = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.nodeCache.ReduceOutline(this.surface.Bitmap, ((i + y - this.surface.Bounds.Y1)*this.surface.Width + (x - this.surface.Bounds.X1)) * 3,
					width, drawArea, ((i + sourceY - source.Bounds.Y1)*source.Width + (sourceX - source.Bounds.X1)) << 2, maskRef, i*maskInc + drawOffset);
			}
		}
	}
}
