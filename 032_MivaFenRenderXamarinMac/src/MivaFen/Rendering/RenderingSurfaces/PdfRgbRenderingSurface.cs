/*
 * Stores an RGB image as three bytes per pixel, packed row by row with no padding, and implements
 * the base surface's sizing, clearing, copying and TIFF/raw output hooks over that byte array.
 * Copying a region out goes through CreateCompatibleSurface, which returns an RGBA byte surface
 * with opaque alpha.
 */
using System;
using System.ComponentModel;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Mac;
using System.IO;
namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfRgbRenderingSurface : PdfByteRenderingSurface
	{
		public PdfRgbRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
			// Runs after the chained constructor has allocated the buffer, and marks the surface
			// as having no alpha channel.
			this.hasAlphaChannel = false;
		}
		public PdfRgbRenderingSurface()
		{
			this.TestStub(0, 0, 0, 0);
		}
		internal PdfRgbRenderingSurface(int x, int y, int width, int height)
		{
			this.TestStub(x, y, width, height);
		}
		internal override void TestStub(int x, int y, int width, int height)
		{
			// Allocates a fresh zeroed buffer on every call, so resizing discards existing pixels;
			// for example, 4 x 2 gives a 24-byte array.
			this.bitmap = new byte[width * height * 3];
			this.channelCount = 3;
			this.type = PdfRenderingSurfaceType.RgbByte;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		internal override void ListDatabase(int count)
		{
			// Creates one ToolbarType per slot, each bound to this surface, for later lookup
			// through ListSelection.
			this.parentManager = new ToolbarType[count];
			for (int i = 0; i < count; i++)
			{
				this.parentManager[i] = new ToolbarType(this);
			}
		}
		internal override int CloseResource()
		{
			return this.Bounds.Height * this.Bounds.Width * 3;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// Copies the region into a new RGBA byte surface with alpha 255, and the region must
			// lie inside this surface. For example, with a 10-pixel-wide source, x = 2 and y = 1,
			// pixel (0, 0) reads source byte 3 * (1 * 10 + 2) = 36 and writes target byte 0.
			PdfRgbaByteRenderingSurface pdfRgbaByteRenderingSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);
			if (copyData)
			{
				int target = 0;
				int source = 0;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						source = 3 * ((i + y) * this.Width + (j + x));
						target = 4 * (i * width + j);
						pdfRgbaByteRenderingSurface.Bitmap[target] = this.bitmap[source];
						pdfRgbaByteRenderingSurface.Bitmap[target + 1] = this.bitmap[source + 1];
						pdfRgbaByteRenderingSurface.Bitmap[target + 2] = this.bitmap[source + 2];
						pdfRgbaByteRenderingSurface.Bitmap[target + 3] = byte.MaxValue;
					}
				}
			}
			return pdfRgbaByteRenderingSurface;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Alpha is ignored because the buffer has no fourth channel.
			for (int i = 0; i < this.bitmap.Length; i += 3)
			{
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
			}
		}
		internal override void ToggleForm(Stream stream)
		{
			stream.Write(this.bitmap, 0, this.Width * this.Height * 3);
		}
		internal override bool AllocateResource(int width, int height)
		{
			// True when the current buffer is large enough, which lets callers reuse it instead of
			// reallocating.
			return width * height * 3 <= this.bitmap.Length;
		}
		internal override void AllocateReference(object data)
		{
			// Adopts the caller's array as the pixel buffer while leaving Bounds unchanged, so the
			// array must hold at least Width * Height * 3 bytes.
			this.bitmap = (byte[])data;
		}
		internal override void NavigateConnection(Stream stream, int[] stripOffsets, int[] stripByteCounts)
		{
			int stride = this.Bounds.Width * 3;
			int height = this.Bounds.Height;
			byte[] bitmap = this.Bitmap;
			stream.Write(bitmap, 0, stride * height);
		}
		internal override void ProcessMenu(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
		{
			byte[] bitmap = this.Bitmap;
			if (compression == TiffCompression.Deflate)
			{
				// Flate output is written directly, and the position is then set to start plus
				// encoded length so the stream ends just past the compressed bytes; any other
				// compression value is written with LZW.
				long position = stream.Position;
				long encodedLength = Filter.FlateEncode(new MemoryStream(bitmap), stream);
				stream.Position = position + encodedLength;
				return;
			}
			MemoryStream inputStream = new MemoryStream(bitmap);
			new LzwFilter(new PdfCosDictionary()).Encode(inputStream, stream);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			byte[] bitmap = this.Bitmap;
			int stride = this.Bounds.Width * 3;
			// Copies one whole row; for example, with width 100, row y = 2 starts at byte 600 and
			// spans 300 bytes.
			Buffer.BlockCopy(bitmap, y * stride, buffer, offset, stride);
		}
	}
}
