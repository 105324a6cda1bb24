/*
 * Holds an image as three bytes per pixel in blue, green, red order. Initialize allocates the
 * array and sets Bounds, and the size checks, writes and row reads all assume a stride of
 * Bounds.Width*3 bytes. CopyBitmap, ExportBitmap and ReadProcessedImageLine hand out red-first
 * data by swapping bytes 0 and 2 of each pixel, while WriteBitmap writes the stored order as is.
 * CreateCompatibleSurface widens a region into a four-byte BGRA surface, and ExportBitmap swaps
 * the whole array in place, compresses it, then swaps it back.
 */
using System;
using System.IO;
using AppKit;

using MivaFen.Rendering.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Rendering.RenderingSurfaces {
	public class PdfBgrRenderingSurface: PdfByteRenderingSurface {
		public PdfBgrRenderingSurface (int width, int height)
			: this (0, 0, width, height)
		{
			// Runs after the chained constructor has called Initialize, so the array and Bounds
			// already exist here.
			hasAlphaChannel = false;
		}

		public PdfBgrRenderingSurface ()
		{
			Initialize (0, 0, 0, 0);
		}

		internal PdfBgrRenderingSurface (int x, int y, int width, int height)
		{
			Initialize (x, y, width, height);
		}

		internal override void Initialize (int x, int y, int width, int height)
		{
			// Sized from the arguments, not from Bounds; for (5, 7, 10, 4) this gives 120 bytes
			// and Bounds (5, 7, 15, 11).
			bitmap = new byte [width * height * 3];
			channelCount = 3;
			type = PdfRenderingSurfaceType.BgrByte;
			Bounds = new BoundingBox (x, y, x + width, y + height);
		}

        

		internal override void CreateBuffer (int lineCount)
		{
			// One PdfBgrBuffer per requested line, each bound to this surface.
			this.buffer = new MivaFen.Render.Xamarin.Mac.PdfBgrBuffer [lineCount];
			for (int i = 0; i < lineCount; i++)
				buffer[i] = new MivaFen.Render.Xamarin.Mac.PdfBgrBuffer (this);
		}

		/// <summary>
		/// Converts bitmap pixel format from RGB pixel format to BGR pixel format.
		/// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertFromRgba()
		{
			byte temp;
			// Swapping bytes 0 and 2 of each triple is its own inverse, so the same loop converts
			// in either direction.
			for (int i = 0; i < bitmap.Length; i += 3) {
				temp = bitmap [i];
				bitmap [i] = bitmap [i + 2];
				bitmap [i + 2] = temp;
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool
			copyData)
		{
			PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface (x, y, width, height);

			if (copyData) {
				int dest = 0;
				int from = 0;
				for (int sourceY = 0; sourceY < height; sourceY++)
				{
					for (int sourceX = 0; sourceX < width; sourceX++)
					{
						// Source offsets use x and y against this surface's Width,
						// after subtracting Bounds.X1 and Bounds.Y1.
						from = 3 * ((sourceY + y - Bounds.Y1) * Width + (sourceX + x - Bounds.X1));
						dest = 4 * (sourceY * width + sourceX);

						surface.Bitmap [dest] = bitmap [from];
						surface.Bitmap [dest + 1] = bitmap [from + 1];
						surface.Bitmap [dest + 2] = bitmap [from + 2];
						// The BGRA target gets full alpha, as this surface has no alpha channel.
						surface.Bitmap [dest + 3] = 255;
					}
				}
			}

			return surface;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			// Alpha is ignored; each pixel is written as b, g, r.
			for (int i = 0; i < bitmap.Length; i += 3) {
				bitmap [i] = b;
				bitmap [i + 1] = g;
				bitmap [i + 2] = r;
			}
		}

		internal override void WriteBitmap (Stream stream)
		{
			stream.Write (bitmap, 0, Width * Height * 3);
		}

		internal override bool CheckBufferSize (int width, int height)
		{
			// For example 10 by 2 needs 60 bytes; a larger array also passes.
			return width * height * 3 <= bitmap.Length;
		}

		internal override void AttachBuffer (object buffer)
		{
			bitmap = (byte [])buffer;
		}

		internal override int GetBufferSize ()
		{
			return Bounds.Height * Bounds.Width * 3;
		}

		internal override void CopyBitmap (Stream stream, int [] offsets, int [] lengths)
		{
			int height = Bounds.Height;
			int stride = Bounds.Width * 3;
			byte temp;
			byte [] line = new byte [stride];

			var buffer = this.Bitmap;
			for (var y = 0; y < height; y++)
			{
				// Works on a copy of each row so the stored bitmap keeps BGR order.
				Buffer.BlockCopy(buffer, y * stride, line, 0, stride);

				for (int i = 0; i < line.Length; i += 3)
				{
					temp = line[i + 2];
					line[i + 2] = line[i];
					line[i] = temp;
				}

				stream.Write(line, 0, stride);
			}
		}

		internal override void ExportBitmap (Stream stream, TiffCompression compression, int [] offsets,
			int[] lengths)
		{
			var buffer = this.Bitmap;

			byte temp;

			// Swaps the stored array in place so the encoders read red first; the loop after
			// encoding restores BGR order.
			for (var i = 0; i < buffer.Length; i += 3)
			{
				temp = buffer[i];
				buffer[i] = buffer[i + 2];
				buffer[i + 2] = temp;
			}

			if (compression == TiffCompression.Deflate)
			{
				var position = stream.Position;
				var length = Filter.FlateEncode(new MemoryStream(buffer), stream);
				// Moves the stream to just past the bytes FlateEncode reports writing.
				stream.Position = position + length;
			}
			else
			{
				var memoryStream = new MemoryStream(buffer);
				var temp2 = new PdfCosDictionary ();
                // Any compression other than Deflate uses LZW, given an empty parameter
                // dictionary.
                new LzwFilter (temp2).Encode(memoryStream, stream);
			}

			for (var i = 0; i < buffer.Length; i += 3)
			{
				temp = buffer[i];
				buffer[i] = buffer[i + 2];
				buffer[i + 2] = temp;
			}
		}

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count) {
			int stride = Bounds.Width * 3;
			// Copies one full row of Bounds.Width*3 bytes starting at offset, then swaps within
			// that span only.
			Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);

			byte temp;
			for (var i = offset; i < stride + offset; i += 3) {
				temp = buffer[i + 2];
				buffer[i + 2] = buffer[i];
				buffer[i] = temp;
			}
		}
    }
}
