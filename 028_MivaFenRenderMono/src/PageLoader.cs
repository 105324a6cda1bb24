/*
 * A surface kept in one contiguous byte array, two bytes per pixel (gray then alpha), with rows
 * laid end to end at Width*2 bytes each. Its drawing helpers are ReferenceProvider objects. The
 * pixel operations match NodeHelper's but index this single buffer.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PageLoader : PdfByteRenderingSurface
	{
		internal PageLoader(int width, int height)
			: this(0, 0, width, height)
		{
			base.hasAlphaChannel = true;
		}

		internal PageLoader()
		{
			PrintClient(0, 0, 0, 0);
		}

		internal PageLoader(int x, int y, int width, int height)
		{
			PrintClient(x, y, width, height);
		}

		internal override void PrintClient(int x, int y, int width, int height)
		{
			// Replaces the buffer with width*height*2 zeroed bytes; the bounds end at x+width and
			// y+height.
			base.bitmap = new byte[width * height * 2];
			base.channelCount = 2;
			base.type = PdfRenderingSurfaceType.Gray8;
			base.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void BatchBuildDrive(int count)
		{
			base.pathMap = new ReferenceProvider[count];
			for (int i = 0; i < count; i++)
			{
				base.pathMap[i] = new ReferenceProvider(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte b = (byte)((argb >> 16) & 0xFF);
			byte b2 = (byte)((argb >> 8) & 0xFF);
			byte b3 = (byte)(argb & 0xFF);
			byte b4 = (byte)((b + b2 + b3) / 3);
			// Loops over Width*Height pixels rather than the buffer length, so any bytes past that
			// in a larger buffer are left alone.
			for (int i = 0; i < base.Width * base.Height * 2; i += 2)
			{
				if (base.bitmap[i + 1] != 0)
				{
					base.bitmap[i] = b4;
				}
			}
		}

		internal override void LoadActivity()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PageLoader pageLoader = new PageLoader(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is row-major in pixels, then doubled: Width 100, Bounds
					// origin (0,0) and a request at x 3, y 2 give (2*100+3)*2 = 406.
					Array.Copy(base.bitmap, ((y - base.Bounds.Y1 + i) * base.Width + (x - base.Bounds.X1)) * 2, pageLoader.bitmap, i * width * 2, width * 2);
				}
			}
			return pageLoader;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte b2 = (byte)((r + g + b) / 3);
			for (int i = 0; i < base.bitmap.Length; i += 2)
			{
				base.bitmap[i] = b2;
				base.bitmap[i + 1] = a;
			}
		}

		internal override void RebuildDeployment(Stream stream)
		{
			// Writes Width*Height*2 bytes, the whole interleaved buffer.
			stream.Write(base.bitmap, 0, base.Width * base.Height * 2);
		}

		internal override bool ExtractPackage(int width, int height)
		{
			// Checks capacity only, so any shape up to the buffer size fits: 100x50 needs exactly
			// 10,000 bytes.
			return width * height * 2 <= base.bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < base.bitmap.Length; i += 2)
			{
				base.bitmap[i + 1] = (byte)((255 + base.bitmap[i + 1] * alpha) >> 8);
			}
		}
	}
}
