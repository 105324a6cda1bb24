/*
 * Wraps either an RGBA byte surface or an RGBA int surface, chosen by T, and exposes that
 * surface's pixel array typed as T[]. Size, the memory flag, allocation and bilevel queries are
 * forwarded to the inner surface through baseSurface. The cached array reference is re-read
 * whenever the inner surface reallocates. The output paths write byte data unchanged and reverse
 * the four bytes of each int pixel.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Mac;
namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfRgbaRenderingSurface<T> : PdfRenderingSurface where T : struct
	{
		/// <summary>
		/// Caches the inner surface's array so Bitmap can return it directly; TestStub re-reads it
		/// after each reallocation.
		/// </summary>
		private object bitmapData;
		public override int Width
		{
			get
			{
				return this.baseSurface.Width;
			}
		}
		public override int Height
		{
			get
			{
				return this.baseSurface.Height;
			}
		}
		public T[] Bitmap
		{
			get
			{
				return this.bitmapData as T[];
			}
		}
		internal override bool EnableMemory
		{
			get
			{
				return this.baseSurface.EnableMemory;
			}
			set
			{
				this.baseSurface.EnableMemory = value;
			}
		}
		public PdfRgbaRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}
		public PdfRgbaRenderingSurface() : this(0, 0, 0, 0)
		{
		}
		internal PdfRgbaRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfRgbaRenderingSurface(T[] bitmap, int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			// Only byte and int are accepted, and any other T throws. The byte branch builds its
			// inner surface from the bounds alone, while the int branch passes the given array
			// (null when called from the other constructors) to the inner surface.
			if (typeof(T) == typeof(byte))
			{
				this.baseSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);
				this.bitmapData = (this.baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
			}
			else
			{
				if (!(typeof(T) == typeof(int)))
				{
					throw new ArgumentOutOfRangeException(Assistant.DetachQueue(30625));
				}
				int[] intBitmap = (object)bitmap as int[];
				this.baseSurface = new PdfRgbaIntRenderingSurface(intBitmap, x, y, width, height);
				this.bitmapData = (this.baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
			}
			// Type and channel count are copied from the inner surface, so QuoteImage and the save
			// paths see its layout.
			this.type = this.baseSurface.Type;
			this.channelCount = this.baseSurface.ReduceMenu;
		}
		internal override void TestStub(int x, int y, int width, int height)
		{
			// The inner surface reallocates, so the cached array must be re-read afterwards or
			// Bitmap would keep returning the old one.
			this.baseSurface.TestStub(x, y, width, height);
			if (typeof(T) == typeof(byte))
			{
				this.bitmapData = (this.baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
				return;
			}
			if (typeof(T) == typeof(int))
			{
				this.bitmapData = (this.baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
			}
		}
		internal override TreeNodeProvider BatchBuildTemplate()
		{
			return this.baseSurface.BatchBuildTemplate();
		}
		internal override bool AllocateResource(int width, int height)
		{
			return this.baseSurface.AllocateResource(width, height);
		}
		internal override void NavigateConnection(Stream stream, int[] stripOffsets, int[] stripByteCounts)
		{
			int width = this.Bounds.Width;
			int height = this.Bounds.Height;
			int stride = width * 4;
			if (typeof(T) == typeof(byte))
			{
				byte[] buffer = (object)this.Bitmap as byte[];
				stream.Write(buffer, 0, stride * height);
				return;
			}
			// For int pixels, each row's bytes are copied out of the int array and each 4-byte
			// group is reversed, so bytes 11 22 33 44 become 44 33 22 11. Buffer.BlockCopy counts
			// in bytes, so i * stride is a byte offset.
			byte[] line = new byte[stride];
			int[] pixels = (object)this.Bitmap as int[];
			for (int i = 0; i < height; i++)
			{
				Buffer.BlockCopy(pixels, i * stride, line, 0, stride);
				for (int j = 0; j < line.Length; j += 4)
				{
					byte temp = line[j + 3];
					line[j + 3] = line[j];
					line[j] = temp;
					temp = line[j + 1];
					line[j + 1] = line[j + 2];
					line[j + 2] = temp;
				}
				stream.Write(line, 0, stride);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int stride = this.Bounds.Width * 4;
			if (typeof(T) == typeof(byte))
			{
				Buffer.BlockCopy((object)this.Bitmap as byte[], y * stride, buffer, offset, stride);
				return;
			}
			// Applies the same per-pixel byte reversal as NavigateConnection, done in place in the
			// caller's buffer from offset to offset + stride.
			Buffer.BlockCopy((object)this.Bitmap as int[], y * stride, buffer, offset, stride);
			for (int i = offset; i < stride + offset; i += 4)
			{
				byte temp = buffer[i + 3];
				buffer[i + 3] = buffer[i];
				buffer[i] = temp;
				temp = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = temp;
			}
		}
	}
}
