/*
 * Writes pixel spans into a byte strip surface by passing each span to idPosition.ExitTreeNode.
 * Rows are indexed from Bounds.Y1, and each pixel takes three bytes counted from Bounds.X1. Spans
 * come from a scope's list, from packed integer colours, or from rows of another byte strip
 * surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivitySerializer : MethodTable
	{
		private const int MaxPixels = 0x10000;

		private PdfStripRenderingSurface<byte> surface;
		private byte[] buffer;

		internal ActivitySerializer(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Room for 0x10000 four-byte pixels, reused by every SearchImage call.
			buffer = new byte[MaxPixels * 4];
		}

		internal override void ViewServer(BookmarkScope scope)
		{
			int row = scope.RemoveDrive;
			int count = scope.GenerateDevice();
			// filterToken is read from index 1 through count, so a count of zero writes nothing.
			for (int path = 1; path <= count; ++path)
			{
				XmlFileEditor filter = scope.filterToken[path];



				idPosition.ExitTreeNode(
					this.surface.Bitmap[row - this.surface.Bounds.Y1],
					(filter.handlerID - this.surface.Bounds.X1) * 3,
					filter.wrapperHandle,
					scope.childReason,
					scope.dataList,
					filter.previousReason
				);
			}
		}

		internal override void SearchImage(int x, int y, int count,
			int[] colors, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; ++i)
			{
				// Unpacks ARGB as colour bytes then alpha: 0x80112233 becomes 0x11, 0x22, 0x33,
				// 0x80.
				this.buffer[4 * i + 3] = (byte)((colors[offset + i] >> 24) & 0xFF);
				this.buffer[4 * i] = (byte)((colors[offset + i] >> 16) & 0xFF);
				this.buffer[4 * i + 1] = (byte)((colors[offset + i] >> 8) & 0xFF);
				this.buffer[4 * i + 2] = (byte)(colors[offset + i] & 0xFF);
			}


			this.idPosition.ExitTreeNode(this.surface.Bitmap[y - this.surface.Bounds.Y1],
				(x - this.surface.Bounds.X1) * 3, count, this.buffer, 0,
				mask, maskOffset);

		}

		internal override void OpenImage(PdfRenderingSurface source, int sourceX, int sourceY,
			int width, int height, int targetX,
			int targetY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] data = (source as PdfStripRenderingSurface<byte>).Bitmap;

			int pn = sourceX;
			int maskOffset = 0;
			byte[][] maskBitmap;

			// Without a mask, one row of 0xFF bytes serves every row, since maskOffset stays 0 and
			// row * 0 picks it, and pn reads it from index 0.
			if (mask == null)
			{
				maskX = 0;
				pn = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[source.Width];
				for (int i = 0; i < maskBitmap[0].Length; ++i)
					maskBitmap[0][i] = 0xFF;
			}
			else
			{
				// With a mask, maskOffset 1 selects mask row number row, read from index sourceX.
				maskOffset = 1;
				maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}



			for (int row = 0; row < height; ++row)
			{
				// Source pixels take four bytes each here, while target pixels take three.
				this.idPosition.ExitTreeNode(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1],
					(targetX - this.surface.Bounds.X1) * 3,
					width,
					data[row + sourceY - source.Bounds.Y1],
					sourceX * 4,
					maskBitmap[row * maskOffset],
					pn
					);


			}
		}
	}
}
