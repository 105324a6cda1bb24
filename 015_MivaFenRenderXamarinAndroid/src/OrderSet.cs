using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
#if INTERNAL
using MivaFen.Internal;
using MivaFen.Internal.Primitives;
#else
using MivaFen.Primitives;
#endif

namespace MivaFen.Render.Xamarin.Android
{
    internal class FileLayout : IconInvoker
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] pixelBuffer;
		private const int MaxPixelCount = 65536;
#region ctors
        internal FileLayout(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
			this.pixelBuffer = new byte[256 * 256 * 4];
        }
#endregion
#region Methods

        internal override void GenerateResource(ProjectDictionary scanline)
        {
			int y = scanline.ResolveDirectory;
			for (int spanCount = scanline.DisconnectNode(), i = 1; i <= spanCount; i++)
			{
				ResourceList span = scanline.previousUrl[i];
				propStoreHeader.DisableClient(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.firstWindow - this.surface.Bounds.X1) * 4, span.currentSession, scanline.containerAvailable, scanline.managerHeader, span.valuesMap);
			}
        }

        internal override void TogglePane(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
			for (int i = 0; i < count; i++)
			{
				this.pixelBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 0xff);
				this.pixelBuffer[4 * i + 0] = (byte)(colors[colorOffset + i] >> 16 & 0xff);
				this.pixelBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 0xff);
				this.pixelBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xff);
			}

			this.propStoreHeader.DisableClient(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

		internal override void OpenTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = 255;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				this.propStoreHeader.DisableClient(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
			}
		}
#endregion
    }

	internal class TextFileContext : IconInvoker
	{
		private PdfGray8StripRenderingSurface surface;
		private byte[] pixelBuffer;
		private const int MaxPixelCount = 65536;

#region ctors
		internal TextFileContext(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
			this.pixelBuffer = new byte[256 * 256 * 2];
		}
#endregion
#region Methods

		internal override int HidePackage(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)((color >> 0) & 0xff);

			byte y = (byte)((red + green + blue) / 3);
			return (alpha << 8) + y;
		}

		internal override void GenerateResource(ProjectDictionary scanline)
		{
			int y = scanline.ResolveDirectory;
			int spanCount = scanline.DisconnectNode();

			for (int i = 1; i <= spanCount; i++)
			{
				ResourceList span = scanline.previousUrl[i];
				this.propStoreHeader.OpenDisk(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.firstWindow - this.surface.Bounds.X1), span.currentSession, scanline.containerAvailable, scanline.managerHeader, span.valuesMap);
			}
		}

		internal override void TogglePane(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			byte alpha, red, green, blue, gray;

			for (int i = 0; i < count; i++)
			{
				alpha = (byte)((colors[colorOffset + i] >> 24) & 0xff);
				red = (byte)((colors[colorOffset + i] >> 16) & 0xff);
				green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
				blue = (byte)((colors[colorOffset + i] >> 0) & 0xff);

				gray = (byte)((red + green + blue) / 3);

				this.pixelBuffer[i * 2 + 0] = gray;
				this.pixelBuffer[i * 2 + 1] = alpha;
			}

			byte[][] destRows = this.surface.Bitmap;

			this.propStoreHeader.OpenDisk(destRows[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.pixelBuffer, 0, coverage, coverageOffset);
		}

		internal override void OpenTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceRows = (source as StoreSet).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows, destRows;
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = 255;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			destRows = this.surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				this.propStoreHeader.OpenDisk(destRows[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * maskRowStep], maskOffset);
			}
		}

#endregion
	}
}
