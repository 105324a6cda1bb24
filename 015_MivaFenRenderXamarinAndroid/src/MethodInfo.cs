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
	internal class MethodInfo : IconInvoker
	{
		private PdfByteRenderingSurface surface;
		private byte[] pixelBuffer;
		private const int MaxPixelCount = 32768;

		internal MethodInfo(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.pixelBuffer = new byte[256 * 256 * 2];
		}

		internal override void GenerateResource(ProjectDictionary scanline)
		{
			int y = scanline.ResolveDirectory;
			for (int spanCount = scanline.DisconnectNode(), i = 1; i <= spanCount; i++)
			{
				ResourceList span = scanline.previousUrl[i];
				propStoreHeader.DisableClient(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (span.firstWindow - this.surface.Bounds.X1)) * 4, span.currentSession, scanline.containerAvailable, scanline.managerHeader, span.valuesMap);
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

			this.propStoreHeader.DisableClient(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1)) * 4, count, this.pixelBuffer, 0, coverage, coverageOffset);
		}

		internal override void OpenTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.Width;
			byte[] maskPixels;
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskStride = 0;
				maskPixels = new byte[source.Width];
				for (int i = 0; i < maskPixels.Length; i++)
				{
					maskPixels[i] = 255;
				}
			}
			else
			{
				maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				this.propStoreHeader.DisableClient(this.surface.Bitmap, (((row + destY - this.surface.Bounds.Y1) * this.surface.Width) + (destX - this.surface.Bounds.X1)) * 4, width, sourcePixels, (((row + sourceY - source.Bounds.Y1) * source.Width) + (sourceX - source.Bounds.X1)) * 4, maskPixels, (row * maskStride) + maskOffset);
			}
		}
	}
}
