using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Render.Mono;
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using MivaFen.Rendering.Core;

	/// <summary>
	/// Represents representation of raw 24 bit color image.
	/// </summary>
	public class PdfBgrStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
		#region ==========  Constructors  ==========

		/// <summary>
		/// Creates new instance of <see cref="PdfBgrStripRenderingSurface"/> object.
		/// </summary>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		public PdfBgrStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBgrStripRenderingSurface"/> object.
		/// </summary>
		/// <remarks>This is default constructor.</remarks>
		public PdfBgrStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBgrStripRenderingSurface"/> object.
		/// </summary>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		internal PdfBgrStripRenderingSurface(int x, int y, int width, int height) : this((byte[][])null, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBgrStripRenderingSurface"/> object.
		/// </summary>
		/// <param name="bitmap">Surface bitma.</param>
		/// <param name="x">x value</param>
		/// <param name="y">y value</param>
		/// <param name="width">width</param>
		/// <param name="height">height</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfBgrStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			// Pixels are three bytes with no alpha and no padding between pixels.
			type = PdfRenderingSurfaceType.BgrByte;
			pixelSize = 3;
			if (bitmap == null)
			{
				ResolveActivity(x, y, width, height);
			}
			hasAlphaChannel = false;
			channelCount = 3;
		}
		#endregion

		/// <summary>
		/// Creates the given number of line helpers.
		/// </summary>
		/// <param name="chunkStream">Number of helpers.</param>
		internal override void CloneTextFile(int chunkStream)
		{
			// Creates one QueueAttribute per requested helper. Any earlier array is replaced.
			lastCaption = new QueueAttribute[chunkStream];
			for (var i = 0; i < chunkStream; i++)
			{
				this.lastCaption[i] = new QueueAttribute(this);
			}
		}

		#region ==========  Methods  ==========
		/// <summary>
		/// Resolves surface activity.
		/// </summary>
		/// <param name="x">Surface origin X coordinate.</param>
		/// <param name="y">Surface origin Y coordinate.</param>
		/// <param name="width">Surface width.</param>
		/// <param name="height">Surface height.</param>
		internal override void ResolveActivity(int x, int y, int width, int height)
		{
			base.ResolveActivity(x, y, width, height);
		}

		/// <summary>
		/// Clears surface.
		/// </summary>
		/// <param name="r">Red color component.</param>
		/// <param name="g">Green color component.</param>
		/// <param name="b">Blue color component.</param>
		/// <param name="a">Alpha value (transparency)..</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Alpha is ignored because the surface has no alpha channel.
			foreach (var line in Bitmap)
			{
				for (int i = 0; i < line.Length; i = i + 3)
				{
					line[i] = r;
					line[i + 1] = g;
					line[i + 2] = b;
				}
			}
		}

		/// <summary>
		/// Converts pixel data to the output channel order.
		/// </summary>
				internal override void DeleteNode()
		{
			// Swapping bytes 0 and 2 turns each pixel into the reverse channel order. Calling this
			// twice restores the original.
			foreach (var line in Bitmap)
			{
				byte t;
				for (int i = 0; i < line.Length; i = i + 3)
				{
					t = line[i + 2];
					line[i + 2] = line[i];
					line[i] = t;
				}
			}
		}

		/// <summary>
		/// Checks whether the bitmap is large enough.
		/// </summary>
		/// <param name="value">Required number of pixels per row.</param>
		/// <param name="index">Required number of rows.</param>
		/// <returns>True if the bitmap is large enough, false if not.</returns>
		internal override bool FindPlugin(int value, int index)
		{
			var bitmap = Bitmap;
			return bitmap.Length >= index && bitmap[0].Length >= (value * pixelSize);
		}

		/// <summary>
		/// Creates compatible surface from existing surface.
		/// </summary>
		/// <param name="x">Source surface origin X coordinate.</param>
		/// <param name="y">Source surface origin Y coordinate.</param>
		/// <param name="width">Source surface width.</param>
		/// <param name="height">Source surface height.</param>
		/// <param name="copyData">If set to true data from source surface are copied to destination (new) surface. If set to false new data are physically allocated.</param>
		/// <returns>Compatible surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The result is a four-channel RGBA surface, not a BGR one, with every alpha byte set
			// to 255.
			var surface = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);
			if (copyData)
			{
				int idx = 0, n = 0;
				var bitmapResult = Bitmap;
				var surfaceBitmap = surface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						// Unlike the ARGB and BGRA surfaces, x and y index this bitmap directly
						// with no Bounds offset, so they are relative to this surface.
						n = 3 * (j + x);
						idx = 4 * j;
						surfaceBitmap[i][idx] = bitmapResult[i + y][n];
						surfaceBitmap[i][idx + 1] = bitmapResult[i + y][n + 1];
						surfaceBitmap[i][idx + 2] = bitmapResult[i + y][(n + 2)];
						surfaceBitmap[i][idx + 3] = 255;
					}
				}
			}

			return surface;
		}

		internal override void CloneReference(Stream stream, int[] x, int[] y)
		{
			int width = Width * 3;
			byte t;
			var buffer = new byte[width];

			var bitmap = Bitmap;
			for (int j = 0; j < Height; j++)
			{
				Buffer.BlockCopy(bitmap[j], 0, buffer, 0, width);
				for (int i = 0; i < buffer.Length; i = i + 3)
				{
					t = buffer[i + 2];
					buffer[i + 2] = buffer[i];
					buffer[i] = t;
				}
				x[j] = (int)stream.Position;
				stream.Write(buffer, 0, width);
				y[j] = width;
			}
		}

		/// <summary>
		/// Swaps the channels of the live bitmap in place, encodes each row, then swaps back. An
		/// exception while encoding leaves the bitmap swapped.
		/// </summary>
		internal override void ListBuilder(Stream outputStream, MivaFen.Imaging.Tiff.TiffCompression compression, int[] k, int[] h)
		{
			int width = Bounds.Width * 3;
			int lines = Bounds.Height;
			var buffer = Bitmap;
			// RGB to BGR
			for (int j = 0; j < lines; j++)
			{
				for (int i = 0; i < width; i = i + 3)
				{
					var temp = buffer[j][i];
					buffer[j][i] = buffer[j][i + 2];
					buffer[j][i + 2] = temp;
				}
			}

			if (compression == MivaFen.Imaging.Tiff.TiffCompression.Deflate)
			{
				for (int j = 0; j < lines; j++)
				{
					k[j] = (int)outputStream.Position;
					// The stream position is set again after FlateEncode so the next row starts
					// right after this one's compressed bytes.
					var newLength = Filter.FlateEncode(new MemoryStream(buffer[j]), (outputStream));
					outputStream.Position = k[j] + newLength;
					h[j] = (int)newLength;
				}
			}
			else
			{
				for (int j = 0; j < lines; j++)
				{
					k[j] = (int)outputStream.Position;
					// Any mode other than Deflate falls through to LZW, with a fresh encoder for
					// each row.
					var encoder = new MivaFen.Core.Filters.LzwFilter(new PdfCosDictionary());
					var memory = new MemoryStream(buffer[j]);
					encoder.Encode(memory, outputStream);
					// The encoded length is taken from how far the stream advanced.
					h[j] = (int)(outputStream.Position - k[j]);
				}
			}

			// raw data in RGB original
			for (int j = 0; j < lines; j++)
			{
				for (int i = 0; i < width; i = i + 3)
				{
					var temp = buffer[j][i];
					buffer[j][i] = buffer[j][i + 2];
					buffer[j][i + 2] = temp;
				}
			}
		}

		/// <summary>
		/// Reads surface image line.
		/// </summary>
		/// <param name="y">The source Y index from wich image is read.</param>
		/// <param name="buffer">The destination buffer where data are copied.</param>
		/// <param name="offset">The starting offset.</param>
		/// <param name="count">Number of value to copy to buffer.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// count is ignored. Bounds.Width * 3 bytes are always written from offset.
			var width = Bounds.Width * 3;
			System.Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, (width));
			byte t;
			for (int i = offset; i < (width + offset); i = i + 3)
			{
				t = buffer[i + 2];
				buffer[i + 2] = buffer[i];
				buffer[i] = t;
			}
		}
		#endregion
	}
}
