/*
 * Draws four-byte pixels into a surface whose bitmap is one flat byte array, so every position is
 * (row * keywordsMap + column) * 4, with rows and columns taken relative to Bounds.Y1 and
 * Bounds.X1. Spans, color runs and surface copies all end in wrapperAvailable.ToggleControl.
 * LoadComponent first unpacks colors into a reused buffer in r, g, b, a byte order.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class RegistryType : BitmapEventArgs
	{
		private PdfByteRenderingSurface renderingSurface;
		private byte[] buffer;

		/// <summary>
		/// The buffer holds 0x8000 four-byte pixels in 0x20000 bytes, so LoadComponent's count must
		/// stay at or below 32768.
		/// </summary>
		private const int MaxPixels = 0x8000;

		internal RegistryType(PdfByteRenderingSurface renderingSurface)
		{
			this.renderingSurface = renderingSurface;

			buffer = new byte[MaxPixels * 4];
		}

		internal override void BatchBuildTreeNode(WindowOptions scanline)
		{
			int y = scanline.DeletePackage;
			int spans = scanline.OrderAction();
			int i;
			QueueSet span;

			for (i = 1; i <= spans; i++)
			{
				span = scanline.reasonCount[i];
				// Example: y=2, Y1=0, keywordsMap=50, messageHandle=5 and X1=0 give
				// (2*50+5)*4=420.
				wrapperAvailable.ToggleControl(this.renderingSurface.Bitmap,
					((y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.keywordsMap + (span.messageHandle - this.renderingSurface.Bounds.X1)) * 4,
					span.idLength, scanline.queryLength, scanline.colorMap,
					span.fontPosition);
			}
		}

		internal override void LoadComponent(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
		{
			for (int i = 0; i < count; i++)
			{
				this.buffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 255);
				this.buffer[4 * i] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xff);
			}
			this.wrapperAvailable.ToggleControl(this.renderingSurface.Bitmap,
							((y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.keywordsMap + (x - this.renderingSurface.Bounds.X1)) * 4,
							count, this.buffer, 0, alpha, alphaOffset);
		}

		internal override void SortProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			// The flat mask advances by the source width per row, starting at column sourceX; with
			// no mask, stride and offset both become 0, so each row rereads one 255-filled row
			// from its start.
			int maskStride = source.keywordsMap;

			byte[] maskBitmap;

			if (mask == null)
			{
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[source.keywordsMap];

				for (int i = 0; i < source.keywordsMap; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.wrapperAvailable.ToggleControl(this.renderingSurface.Bitmap,
								((i + y - this.renderingSurface.Bounds.Y1) * this.renderingSurface.keywordsMap + (x - this.renderingSurface.Bounds.X1)) * 4,
								width, sourceBitmap,
								((i + sourceY - source.Bounds.Y1) * source.keywordsMap + (sourceX - source.Bounds.X1)) * 4,
								maskBitmap, i * maskStride + maskOffset);
			}
		}
	}
}
