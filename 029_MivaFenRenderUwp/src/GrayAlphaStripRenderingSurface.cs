/*
 * Stores a gray-plus-alpha raster as one byte array per row, two bytes per pixel, with gray at the
 * even index and alpha right after it. Every constructor funnels into the bitmap constructor,
 * which sets the format fields and allocates rows only when no bitmap is passed, so the
 * parameterless form yields a zero-sized surface. Clear, SetColorForOpaquePixels and AdjustAlpha
 * walk every row in two-byte steps. CreateCompatibleSurface cuts a sub-rectangle out into a new
 * surface of the same kind.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class GrayAlphaStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
		internal GrayAlphaStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal GrayAlphaStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal GrayAlphaStripRenderingSurface(int x, int y, int width, int height)
			: this((byte[][])null, x, y, width, height)
		{
		}

		/// <summary>
		/// When bitmap is null the rows are allocated through AllocateBitmap for the given bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] internal GrayAlphaStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			// The surface reports the Gray8 type but a pixel size of two bytes; hasAlphaChannel,
			// set below, marks the second byte as alpha.
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;

			if (bitmap == null)
			{
				AllocateBitmap(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void CreateRenderers(int length)
		{
			renderers = new StripGrayAlphaSurfaceRenderer[length];

			for (int i = 0; i < length; i++)
			{
				renderers[i] = new StripGrayAlphaSurfaceRenderer(this);
			}
		}

		internal override void AllocateBitmap(int x, int y, int width, int height)
		{
			base.AllocateBitmap(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// The color is reduced to the plain average of its three channels, truncated: clearing
			// to (255, 0, 0) stores gray 85.
			byte value = (byte)((r + g + b) / 3);

			foreach (byte[] line in Bitmap)
			{
				for (int i = 0; i < line.Length; i += pixelSize)
				{
					line[i] = value;
					line[i + 1] = a;
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xff);
			byte g = (byte)((argb >> 8) & 0xff);
			byte b = (byte)((argb & 0xff));

			byte value = (byte)((r + g + b) / 3);

			foreach (byte[] line in Bitmap)
			{
				for (int i = 0; i < line.Length; i += pixelSize)
				{
					// Only pixels with nonzero alpha take the new gray; fully transparent pixels
					// keep their old gray byte.
					if (line[i + 1] != 0)
						line[i] = value;
				}
			}
		}

		internal override void PostProcess()
		{
		}

		internal override bool CanReuseBuffer(int width, int height)
		{
			// Rows are measured in bytes, so a width of 10 pixels needs a first row of at least 20
			// bytes.
			byte[][] bitmap = Bitmap;

			// Ensure the bitmap has at least `height` rows
			// Ensure that at least the first row has `width` pixels
			return bitmap.Length >= height && !(bitmap[0].Length < width * pixelSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			GrayAlphaStripRenderingSurface converter = new GrayAlphaStripRenderingSurface(x, y, width, height);

			if (copyData)
			{
				var sourceBitmap = Bitmap;
				var destinationBitmap = converter.Bitmap;

				for (int i = 0; i < height; i++)
				{
					// Source columns are offset by two bytes per pixel: with Bounds.X1 = 100 and x
					// = 110 the copy starts at byte 20 of the source row and takes width * 2
					// bytes.
					Array.Copy(sourceBitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, destinationBitmap[i], 0, width * 2);
				}
			}

			return converter;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var row in Bitmap)
			{
				for (int i = 0; i < row.Length; i += 2)
				{
					// Scales alpha by roughly alpha/256 with a bias of 255: stored alpha 255 with
					// argument 128 gives (255 + 32640) >> 8 = 128, and stored alpha 0 stays 0.
					row[i + 1] = (byte)((0xff + row[i + 1] * alpha) >> 8);
				}
			}
		}
	}
}
