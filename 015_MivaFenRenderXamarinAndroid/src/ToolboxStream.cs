/*
 * Writes pixel spans into a byte strip surface by passing each span to
 * idPosition.ExtractActivator. Rows are indexed from Bounds.Y1, and each pixel takes four bytes
 * counted from Bounds.X1. It takes the same three kinds of input as ActivitySerializer: a scope's
 * span list, packed integer colours, and rows of another byte strip surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolboxStream : MethodTable
	{
		private const int MaxPixels = 0x10000;

		private PdfStripRenderingSurface<byte> surface;
		private byte[] buffer;

		internal ToolboxStream(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Holds 0x10000 pixels of four bytes each, 262144 bytes, shared by every SearchImage
			// call.
			buffer = new byte[MaxPixels * 4];
		}

		internal override void ViewServer(BookmarkScope scope)
		{
			int row = scope.RemoveDrive;
			int count = scope.GenerateDevice();

			// Spans are read from filterToken[1] through filterToken[count]; zero spans writes
			// nothing.
			for (int path = 1; path <= count; ++path)
			{
				XmlFileEditor filter = scope.filterToken[path];

				idPosition.ExtractActivator(
					this.surface.Bitmap[row - this.surface.Bounds.Y1],
					(filter.handlerID - this.surface.Bounds.X1) * 4,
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
				// Alpha goes last, so 0x80112233 is stored as 0x11, 0x22, 0x33, 0x80.
				this.buffer[4 * i + 3] = (byte)((colors[offset + i] >> 24) & 0xFF);
				this.buffer[4 * i] = (byte)((colors[offset + i] >> 16) & 0xFF);
				this.buffer[4 * i + 1] = (byte)((colors[offset + i] >> 8) & 0xFF);
				this.buffer[4 * i + 2] = (byte)(colors[offset + i] & 0xFF);
			}

			// The buffer is filled from index 0, and it is read from index 0 as well.
			this.idPosition.ExtractActivator(this.surface.Bitmap[y - this.surface.Bounds.Y1],
				(x - this.surface.Bounds.X1) * 4, count, this.buffer, 0,
				mask, maskOffset);

		}

		internal override void OpenImage(PdfRenderingSurface source, int sourceX, int sourceY,
			int width, int height, int targetX,
			int targetY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] database = (source as PdfStripRenderingSurface<byte>).Bitmap;

			int pn = sourceX;
			int maskOffset = 0;
			byte[][] maskBitmap;

			// With no mask, one all-0xFF row as wide as the source is picked for every row by row
			// * 0 and read from index 0.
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
				maskOffset = 1;
				maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; ++row)
			{
				// Source and target both step four bytes per pixel here.
				this.idPosition.ExtractActivator(
				this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1],
				(targetX - this.surface.Bounds.X1) * 4,
				width,
				database[row + sourceY - source.Bounds.Y1],
				sourceX * 4,
				maskBitmap[row * maskOffset],
				pn
				);
			}
		}
	}
}
