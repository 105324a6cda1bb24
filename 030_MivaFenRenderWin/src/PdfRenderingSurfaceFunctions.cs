#if !GDI || BIGNET

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Helper class for span rendering on alpha gray surfaces
	/// </summary>
	internal class DiskInvoker : FunctionEventArgs
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		private byte[] _value;
		private const int MaxPixels = 16384;

		internal DiskInvoker(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			_value = new byte[2 * 16384];
		}

		/// <summary>
		/// Converts argb color to our alpha gray format
		/// </summary>
		/// <param name="color">argb32 color</param>
		internal override int QuotePage(int color)
		{
			byte a = (byte)((color >> 24) & 0xff);
			byte r = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte b = (byte)(color & 0xff);

			byte gray = (byte)((r + g + b) / 3);
			return a << 8 | gray;
		}

		internal override void AttachStream(GroupLoader loader)
		{
			//select first destination line
			int DstLinesPos = loader.ShowPage;

			//iterate through all spans
			int count = loader.QuoteMethod();
			for (int i = 1; i <= count; i++)
			{
				ConditionInfo span = loader.lockToken[i];
				//render span using slope and data
				lineAvailable.RebuildFunction(surface.Bitmap, (DstLinesPos - surface.Bounds.Y1) * surface.Width + (span.valuesCount - surface.Bounds.X1), span.handlerCollection, loader.reasonInitialized, loader.rootQuery, span.userDataLength);
			}
		}

		internal override void EditOptions(int x, int y, int count, int[] src, int srcOffset, byte[] shape, int shapeOffset)
		{
			//fill gray/alpha part of shading
			byte a;
			byte r;
			byte g;
			byte b;

			for (int i = 0; i < count; i++)
			{
				//convert from 32 bit argb color to 16 bit alpha gray bitmap format
				a = (byte)((src[srcOffset + i] >> 24) & 0xff);
				r = (byte)((src[srcOffset + i] >> 16) & 0xff);
				g = (byte)((src[srcOffset + i] >> 8) & 0xff);
				b = (byte)(src[srcOffset + i] & 0xff);

				//use average gray formula
				_value[2 * i] = (byte)((r + g + b) / 3);
				_value[2 * i + 1] = a;
			}
			lineAvailable.RebuildFunction(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, _value, 0, shape, shapeOffset);
		}

		internal override void JoinPage(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface sSrc, int xSrc, int ySrc, int wSrc, int hSrc, int xDest, int yDest, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int xMask)
		{
			//get "alpha gray" source image
			byte[] src = (sSrc as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			byte[] shape;
			int maskOffset = xSrc;
			int maskStride = sSrc.Width;
			if (mask == null)
			{
				//initialize constant shape
				maskOffset = 0;
				maskStride = 0;
				shape = new byte[sSrc.Width];
				for (int i = 0; i < sSrc.Width; i++)
				{
					shape[i] = 255;
				}
			}
			else
			{
				//get gray shape
				shape = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			//iterate and blit pixels
			for (int y = 0; y < hSrc; y++)
			{
				lineAvailable.RebuildFunction(surface.Bitmap, (y + yDest - surface.Bounds.Y1) * surface.Width + (xDest - surface.Bounds.X1), wSrc, src, ((y + ySrc - sSrc.Bounds.Y1) * sSrc.Width + xSrc) * 2, shape, y * maskStride + maskOffset);
			}
		}
	}

	/// <summary>
	/// Helper class for span rendering on rgb surfaces
	/// </summary>
	internal class AspectManager : FunctionEventArgs
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		private byte[] _value;
		private const int MaxPixels = 16384;

		internal AspectManager(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			_value = new byte[4 * 16384];
		}

		internal override void AttachStream(GroupLoader loader)
		{
			//select first destination line
			int DstLinesPos = loader.ShowPage;

			//iterate through all spans
			int count = loader.QuoteMethod();
			for (int i = 1; i <= count; i++)
			{
				ConditionInfo span = loader.lockToken[i];
				//render span using slope and color
				lineAvailable.ClearPath(surface.Bitmap, ((DstLinesPos - surface.Bounds.Y1) * surface.Width + (span.valuesCount - surface.Bounds.X1)) * 3, span.handlerCollection, loader.reasonInitialized, loader.rootQuery, span.userDataLength);
			}
		}

		internal override void EditOptions(int x, int y, int count, int[] src, int srcOffset, byte[] shape, int shapeOffset)
		{
			//fill color part of shading

			for (int i = 0; i < count; i++)
			{
				//convert from 32 bit argb color to rgba byte order
				_value[4 * i + 3] = (byte)((src[srcOffset + i] >> 24) & 0xff);
				_value[4 * i + 0] = (byte)((src[srcOffset + i] >> 16) & 0xff);
				_value[4 * i + 1] = (byte)((src[srcOffset + i] >> 8) & 0xff);
				_value[4 * i + 2] = (byte)(src[srcOffset + i] & 0xff);
			}
			lineAvailable.ClearPath(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, count, _value, 0, shape, shapeOffset);
		}

		internal override void JoinPage(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface sSrc, int xSrc, int ySrc, int wSrc, int hSrc, int xDest, int yDest, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int xMask)
		{
			//get "rgba" source image
			byte[] src = (sSrc as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			byte[] shape;
			int maskOffset = xSrc;
			int maskStride = sSrc.Width;
			if (mask == null)
			{
				//initialize constant shape
				maskOffset = 0;
				maskStride = 0;
				shape = new byte[sSrc.Width];
				for (int i = 0; i < sSrc.Width; i++)
				{
					shape[i] = 255;
				}
			}
			else
			{
				//get gray shape
				shape = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			//iterate and blit pixels
			for (int y = 0; y < hSrc; y++)
			{
				lineAvailable.ClearPath(surface.Bitmap, ((y + yDest - surface.Bounds.Y1) * surface.Width + (xDest - surface.Bounds.X1)) * 3, wSrc, src, ((y + ySrc - sSrc.Bounds.Y1) * sSrc.Width + xSrc) * 4, shape, y * maskStride + maskOffset);
			}
		}
	}
}
#endif
