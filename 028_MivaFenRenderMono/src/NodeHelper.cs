/*
 * A strip surface stored as one byte array per row, with each pixel taking two bytes, gray then
 * alpha. Colors become gray by averaging red, green and blue, and the pixel loops walk each row in
 * steps of pixelSize.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class NodeHelper : PdfStripRenderingSurface<byte>
	{
		internal NodeHelper(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal NodeHelper()
			: this(0, 0, 0, 0)
		{
		}

		internal NodeHelper(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal NodeHelper(byte[][] rows, int x, int y, int width, int height)
			: base(rows, x, y, width, height)
		{
			base.type = PdfRenderingSurfaceType.Gray8;
			base.pixelSize = 2;
			// When no rows are given, storage for these bounds is set up through PrintClient.
			if (rows == null)
			{
				PrintClient(x, y, width, height);
			}
			base.hasAlphaChannel = true;
			base.channelCount = 1;
		}

		internal override void BatchBuildDrive(int count)
		{
			base.pathMap = new DeviceHelper[count];
			for (int i = 0; i < count; i++)
			{
				base.pathMap[i] = new DeviceHelper(this);
			}
		}

		internal override void PrintClient(int x, int y, int width, int height)
		{
			base.PrintClient(x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Example: r 255, g 0 and b 0 average to 85.
			byte b2 = (byte)((r + g + b) / 3);
			byte[][] bitmap = base.Bitmap;
			foreach (byte[] array in bitmap)
			{
				for (int j = 0; j < array.Length; j += base.pixelSize)
				{
					array[j] = b2;
					array[j + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte b = (byte)((argb >> 16) & 0xFF);
			byte b2 = (byte)((argb >> 8) & 0xFF);
			byte b3 = (byte)(argb & 0xFF);
			byte b4 = (byte)((b + b2 + b3) / 3);
			byte[][] bitmap = base.Bitmap;
			foreach (byte[] array in bitmap)
			{
				for (int j = 0; j < array.Length; j += base.pixelSize)
				{
					// Only pixels with nonzero alpha are recolored, and their alpha is kept.
					if (array[j + 1] != 0)
					{
						array[j] = b4;
					}
				}
			}
		}

		internal override void LoadActivity()
		{
		}

		internal override bool ExtractPackage(int width, int height)
		{
			byte[][] bitmap = base.Bitmap;
			// A size fits when there are at least height rows and the first row holds width
			// two-byte pixels; the other rows are not checked.
			if (bitmap.Length < height)
			{
				return false;
			}
			if (bitmap[0].Length < width * base.pixelSize)
			{
				return false;
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			NodeHelper nodeHelper = new NodeHelper(x, y, width, height);
			if (copyData)
			{
				byte[][] bitmap = base.Bitmap;
				byte[][] bitmap2 = nodeHelper.Bitmap;
				for (int i = 0; i < height; i++)
				{
					// The source row and byte offset are taken relative to this surface's origin:
					// with Bounds starting at (10,20), a request at x 14, y 25 starts at row 5,
					// byte 8.
					Array.Copy(bitmap[y - base.Bounds.Y1 + i], (x - base.Bounds.X1) * 2, bitmap2[i], 0, width * 2);
				}
			}
			return nodeHelper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			byte[][] bitmap = base.Bitmap;
			foreach (byte[] array in bitmap)
			{
				for (int j = 0; j < array.Length; j += 2)
				{
					// Scales alpha by alpha/256 with a small offset: 255 with alpha 255 gives 255,
					// and 128 with alpha 128 gives 64.
					array[j + 1] = (byte)((255 + array[j + 1] * alpha) >> 8);
				}
			}
		}
	}
}
