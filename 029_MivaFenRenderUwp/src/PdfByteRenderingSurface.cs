/*
 * Writes rasterizer output into a byte bitmap through three surface kinds: four bytes per pixel
 * with Blender.BlendRgba, two bytes per pixel with Blender.BlendGrayAlpha, and one byte per pixel
 * copied straight from coverage. Each surface maps a device x, y to a bitmap offset by subtracting
 * the target Bounds origin and multiplying the row by Stride. CopyLine takes a solid-color scan
 * line, CopyPixels takes generated per-pixel colors with their coverage bytes, and CopySurface
 * blends rectangles from another byte surface one row at a time.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class PdfOutput24BitRenderingSurface : PdfColorConversionRenderingSurface
	{
		private PdfByteRenderingSurface _target;
		/// <summary>
		/// Scratch row reused by every CopyPixels call at four bytes per pixel, so one call can
		/// take at most 0x8000 pixels.
		/// </summary>
		private byte[] _linepack;

		private const int _maxlinelength = 0x8000;

		internal PdfOutput24BitRenderingSurface(PdfByteRenderingSurface target)
		{
			this._target = target;
			_linepack = new byte[_maxlinelength * 4];
		}

		internal override void CopyLine(PdfScanLine scanLine)
		{
			int y = scanLine.Y;
			// Span slots start at 1 because PdfScanLine advances its span index before it writes
			// the first span.
			for (int count = scanLine.SpanCount(), i = 1; i <= count; i++)
			{
				PdfScanSpan span = scanLine.Spans[i];
				// The pixel offset is multiplied by 4 to get a byte offset. For example, x 10 past
				// the origin on row 3 with Stride 100 gives (10 + 300) * 4 = 1240.
				Blender.BlendRgba(_target.Bitmap, (span.X - _target.Bounds.X1 + (y - _target.Bounds.Y1) * _target.Stride) * 4, span.Length, scanLine.Color, scanLine.Covers, span.CoverIndex);
			}
		}

		internal override void CopyPixels(int requestx, int requesty, int requestlength, int[] colors, int requestoffset, byte[] mask, int maskoffset)
		{
			for (int x = 0; x < requestlength; x++)
			{
				int color = colors[requestoffset + x];
				// Bits 24–31 go to byte 3, and the lower three bytes go to bytes 0, 1 and 2 in
				// order.
				_linepack[4 * x + 3] = (byte)((color >> 24) & 0xFF);
				_linepack[4 * x + 0] = (byte)((color >> 16) & 0xFF);
				_linepack[4 * x + 1] = (byte)((color >> 8) & 0xFF);
				_linepack[4 * x + 2] = (byte)(color & 0xFF);
			}

			// _linepack is filled from index 0, so it is read from there.
			Blender.BlendRgba(_target.Bitmap, (requestx - _target.Bounds.X1 + (requesty - _target.Bounds.Y1) * _target.Stride) * 4, requestlength, _linepack, 0, mask, maskoffset);
		}

		internal override void CopySurface(PdfRenderingSurface source, int sourcex, int sourcey, int width, int height, int targetx, int targety, IMaskRenderingSurface mask, int maskoffset)
		{
			byte[] sourcebits = (source as PdfByteRenderingSurface).Bitmap;
			int maskx = sourcex;
			int maskstride = source.Stride;
			byte[] maskbits;

			// Without a mask, one row of 0xFF bytes gives full coverage. Setting maskstride and
			// maskx to 0 makes every row read that same row from index 0.
			if (mask == null)
			{
				maskx = 0;
				maskstride = 0;
				maskbits = new byte[source.Stride];
				for (int i = 0; i < source.Stride; i++)
				{
					maskbits[i] = 0xFF;
				}
			}
			else
			{
				maskbits = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				Blender.BlendRgba(_target.Bitmap, (targetx - _target.Bounds.X1 + (row + targety - _target.Bounds.Y1) * _target.Stride) * 4, width, sourcebits, ((row + sourcey - source.Bounds.Y1) * source.Stride + sourcex - source.Bounds.X1) * 4, maskbits, row * maskstride + maskx);
			}
		}
	}


	internal class PdfOutput32BitRenderingSurface : PdfColorConversionRenderingSurface
	{
		private PdfByteRenderingSurface _target;
		/// <summary>
		/// Holds gray and alpha byte pairs, so one CopyPixels call can take at most 0x4000 pixels.
		/// </summary>
		private byte[] _linepack;

		private const int _maxlinelength = 0x4000;

		internal PdfOutput32BitRenderingSurface(PdfByteRenderingSurface target)
		{
			this._target = target;
			this._linepack = new byte[_maxlinelength * 2];
		}

		/// <summary>
		/// Moves the top byte to bits 8–15 and puts the average of the lower three bytes in bits
		/// 0–7. For example, 0x80306090 gives (48 + 96 + 144) / 3 = 96, so the result is 0x8060.
		/// </summary>
		internal override int RGBtoNative(int color)
		{
			byte r = (byte)((color >> 24) & 0xFF), g = (byte)((color >> 16) & 0xFF), b = (byte)((color >> 8) & 0xFF), a = (byte)(color & 0xFF);

			byte gray = (byte)((g + b + a) / 3);

			return (r << 8) | gray;
		}

		internal override void CopyLine(PdfScanLine scanLine)
		{
			int y = scanLine.Y;
			for (int count = scanLine.SpanCount(), i = 1; i <= count; i++)
			{
				PdfScanSpan span = scanLine.Spans[i];
				Blender.BlendGrayAlpha(_target.Bitmap, span.X - _target.Bounds.X1 + (y - _target.Bounds.Y1) * _target.Stride, span.Length, scanLine.Color, scanLine.Covers, span.CoverIndex);
			}
		}

		internal override void CopyPixels(int requestx, int requesty, int requestlength, int[] colors, int requestoffset, byte[] mask, int maskoffset)
		{
			for (int x = 0; x < requestlength; x++)
			{
				int color = colors[requestoffset + x];

				byte a = (byte)((color >> 24) & 0xFF), r = (byte)((color >> 16) & 0xFF), g = (byte)((color >> 8) & 0xFF), b = (byte)(color & 0xFF);
				// Integer average of the three color bytes, so 30, 60 and 90 give 60. The top byte
				// becomes the alpha in the second slot.
				byte gray = (byte)((r + g + b) / 3);

				_linepack[2 * x + 0] = gray;
				_linepack[2 * x + 1] = a;
			}

			// The target offset is passed in pixels; _linepack is read from index 0.
			Blender.BlendGrayAlpha(_target.Bitmap, requestx - _target.Bounds.X1 + (requesty - _target.Bounds.Y1) * _target.Stride, requestlength, _linepack, 0, mask, maskoffset);
		}

		internal override void CopySurface(PdfRenderingSurface source, int sourcex, int sourcey, int width, int height, int targetx, int targety, IMaskRenderingSurface mask, int maskoffset)
		{
			byte[] sourcebits = (source as PdfByteRenderingSurface).Bitmap;
			int maskx = sourcex;
			int maskstride = source.Stride;
			byte[] maskbits;

			if (mask == null)
			{
				maskx = 0;
				maskstride = 0;
				maskbits = new byte[source.Stride];
				for (int i = 0; i < source.Stride; i++)
				{
					maskbits[i] = 0xFF;
				}
			}
			else
			{
				maskbits = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				// The source offset is scaled by 2 for two bytes per pixel, while the target
				// offset stays in pixels as in CopyPixels.
				Blender.BlendGrayAlpha(_target.Bitmap, targetx - _target.Bounds.X1 + (row + targety - _target.Bounds.Y1) * _target.Stride, width, sourcebits, ((row + sourcey - source.Bounds.Y1) * source.Stride + sourcex - source.Bounds.X1) * 2, maskbits, row * maskstride + maskx);
			}
		}
	}

	internal class PdfOutputGray8BitRenderingSurface : PdfColorConversionRenderingSurface
	{
		private PdfGray8RenderingSurface _target;

		internal PdfOutputGray8BitRenderingSurface(PdfGray8RenderingSurface target)
		{
			this._target = target;
		}

		internal override IMaskRenderingSurface GetMaskSurface()
		{
			return _target;
		}

		internal override void CopyLine(PdfScanLine scanLine)
		{
			int y = scanLine.Y;
			for (int count = scanLine.SpanCount(), i = 1; i <= count; i++)
			{
				PdfScanSpan span = scanLine.Spans[i];
				// Coverage bytes are copied unchanged, so each gray value written equals its
				// coverage, one byte per pixel.
				System.Buffer.BlockCopy(scanLine.Covers, span.CoverIndex, _target.Bitmap, span.X - _target.Bounds.X1 + (y - _target.Bounds.Y1) * _target.Stride, span.Length);
			}
		}
	}
}
