/*
 * Writes pixel spans into a surface whose rows are separate byte arrays. Each destination row and
 * column, taken relative to surface.Bounds, is handed to nodeCache.ShowDomain. PrintDockingPane
 * draws the spans a scanline lists, and UpdateQueue first packs ARGB ints into gray and alpha byte
 * pairs in a reused buffer. FindCommand copies a rectangle from another surface one row at a time.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ClientTree : DeploymentDesigner
	{
		#region Fields
		private PdfGray8StripRenderingSurface surface;

		private byte[] buffer;

		private const int MaxPixels = 1 << 16;
		#endregion

		internal ClientTree(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;

			// The buffer holds two bytes per pixel, so the length UpdateQueue receives must stay
			// within MaxPixels.
			buffer = new byte[MaxPixels << 1];
		}

		/// <summary>
		/// The top byte goes to bits 8-15 and the average of the lower three bytes goes to the low
		/// byte. For example, 0x80FF3000 gives (255+48+0)/3 = 101, so the result is 0x8065.
		/// </summary>
		internal override int PrintImage(int color)
		{
			// separate into red, green, blue and alpha values.
			byte r = (byte)(color >> 24 & 0xff);
			byte g = (byte)(color >> 16  & 0xff);
			byte b = (byte)(color >> 8 & 0xff);
			byte a = (byte)(color & 0xff);

			// get average gray scale value.
			byte gray = (byte)((g + b + a)/3);

			return r << 8 | gray;
		}

		internal override void PrintDockingPane(MenuItemDesigner scanline)
		{
			int y = scanline.SplitXmlFile;

			int count = scanline.UncheckPane();

			// Scanline entries are 1-based and are read from index 1 through count.
			for (int i = 1; i <= count; i++) 
			{
				XmlFile document = scanline.rootCancel[i];

				nodeCache.ShowDomain(this.surface.Bitmap[y - this.surface.Bounds.Y1], document.versionCache - this.surface.Bounds.X1,
					document.currentHandler, scanline.rootReason, scanline.messageHandle, document.activeTimer);
			}
		}

		internal override void UpdateQueue(int x, int y, int length, int[] source, int offset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;

			for (int p = 0; p < length; p++)
			{
				alpha = (byte)(source[offset + p] >> 24 & 0xff);
				red = (byte)(source[offset + p] >> 16 & 0xff);
				green = (byte)(source[offset + p] >> 8 & 0xff);
				blue = (byte)(source[offset + p] & 0xff);

				// For example, 0xFF102030 stores gray (16+32+48)/3 = 32, followed by alpha 255.
				this.buffer[p << 1] = (byte)((red + green + blue)/3);
				this.buffer[(p << 1) + 1] = alpha;
			}

			// The pixels were packed from buffer index 0, so the buffer is read from its start.
			this.nodeCache.ShowDomain(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, length, this.buffer, 0, mask, maskOffset);
		}

		internal override void FindCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, 
			int y, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] drawArea = (source as PackageStack).Bitmap;

			int drawOffset = sourceX;

			int maskInc = 0;

			byte[][] maskRef = null;

			// With no mask, one all-255 row is reused for every row because maskInc stays 0. With
			// a mask, maskInc 1 selects mask row i.
			if (mask == null) 
			{
				maskOffset = 0;

				drawOffset = 0;

				maskRef = new byte[1][];

				maskRef[0] = new byte[source.Width];
				
				int c = 0;
				while (c < maskRef[0].Length)
				{
					maskRef[0][c] = 255;
					c++;
				}
			}
			else
			{
				maskInc = 1;

				maskRef = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			
			byte[][] tc = this.surface.Bitmap;
			
			for (int i = 0; i < height; i++)
			{
				this.nodeCache.ShowDomain(tc[i + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width,
					drawArea[i + sourceY - source.Bounds.Y1], sourceX << 1, maskRef[i*maskInc], drawOffset);
			}
		}
	}
}
