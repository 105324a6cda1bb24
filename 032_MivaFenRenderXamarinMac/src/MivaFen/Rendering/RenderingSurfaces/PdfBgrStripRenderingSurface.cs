/*
 * Holds an image as strips of three bytes per pixel with no alpha, and writes it out uncompressed,
 * Deflate-compressed or LZW-compressed, with the first and third byte of each pixel exchanged.
 * DisconnectPlugin makes that exchange on the bitmap itself. ProcessMenu makes it before encoding
 * and again afterwards to restore the bitmap. NavigateConnection and ReadProcessedImageLine
 * exchange the bytes in a copy. CreateCompatibleSurface widens a region into a four-byte surface
 * with opaque alpha.
 */
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Mac;

namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfBgrStripRenderingSurface : PdfStripRenderingSurface<Byte>
	{
		public PdfBgrStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfBgrStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfBgrStripRenderingSurface(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{

		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal PdfBgrStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.BgrByte;
			this.pixelSize = 3;

			if (bitmap == null)
        this.TestStub(x, y, width, height);

			this.hasAlphaChannel = false;
			this.channelCount = 3;
		}

		/// <summary>
		/// Replaces parentManager with arrayAmount new ComponentToken objects, each given this
		/// surface; an arrayAmount of zero gives an empty array.
		/// </summary>
		internal override void ListDatabase(int arrayAmount)
		{
			this.parentManager = new ComponentToken[arrayAmount];
			for (int i = 0; i < arrayAmount; i++)
			{
				this.parentManager[i] = new ComponentToken(this);
			}
		}

		internal override void TestStub(int x, int y, int width, int height)
		{
			base.TestStub(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
		{
			// The a argument is ignored because pixels have no alpha byte.
			foreach (Byte[] stripBitmap in Bitmap)
			{
				for (int i = 0; i < stripBitmap.Length; i += 3)
				{
					stripBitmap[i] = r;
					stripBitmap[i + 1] = g;
					stripBitmap[i + 2] = b;
				}
			}
		}

		internal override void DisconnectPlugin()
		{
			byte temp;

			//rgb => bgr
			foreach (Byte[] stripBitmap in Bitmap)
			{
				// Exchanging bytes 0 and 2 is its own inverse, so a second call restores the
				// original order.
				for (int i = 0; i < stripBitmap.Length; i += 3)
				{
					temp = stripBitmap[i + 2];
					stripBitmap[i + 2] = stripBitmap[i];
					stripBitmap[i] = temp;
				}
			}
		}

		/// <summary>
		/// Only strip 0's length is checked, against bitmapByteIndex * 3 bytes, along with the
		/// strip count.
		/// </summary>
		internal override bool AllocateResource(int bitmapByteIndex, int bitmapArrayIndex)
		{
			byte[][] localData = this.Bitmap;

			if (localData.Length < bitmapArrayIndex)
				return false;

			if (localData[0].Length < (bitmapByteIndex * this.pixelSize))
				return false;

			return true;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The result is an Rgba byte surface with four bytes per pixel, not another Bgr
			// surface.
			PdfRgbaStripRenderingSurface<Byte> newSurface = new PdfRgbaStripRenderingSurface<Byte>(x, y, width, height);
			if (copyData)
			{
				int j = 0, k = 0;
				byte[][] sourceBitmap = this.Bitmap;
				byte[][] destinationBitmap = newSurface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						// x and y index this surface's arrays directly. For x=2, column 0 reads
						// source bytes 6 to 8 into destination bytes 0 to 2, and byte 3 is set to
						// 255.
						k = 3 * (column + x);
						j = 4 * column;

						destinationBitmap[row][j] = sourceBitmap[row + y][k];
						destinationBitmap[row][j + 1] = sourceBitmap[row + y][k + 1];
						destinationBitmap[row][j + 2] = sourceBitmap[row + y][k + 2];
						destinationBitmap[row][j + 3] = 255;
					}
				}
			}
			return newSurface;
		}

		/// <summary>
		/// obj receives each row's start position and buf its byte length, Width*3 per row; the
		/// bitmap itself is not changed.
		/// </summary>
		internal override void NavigateConnection(Stream stream, int[] obj, int[] buf)
		{
			//bgrByte

			int lineWidth = (this.Width) * 3;

			byte temp;
			byte[] buffer = new byte[(this.Width) * 3];
			byte[][] data = this.Bitmap;

			for (int j = 0; j < this.Height; j++)
			{
				Buffer.BlockCopy(data[j], 0, buffer, 0, lineWidth);

				for (int i = 0; i < buffer.Length; i += 3)
				{
					temp = buffer[i + 2];
					buffer[i + 2] = buffer[i];
					buffer[i] = temp;
				}

				obj[j] = (int)stream.Position;
				stream.Write(buffer, 0, lineWidth);
				buf[j] = lineWidth;
			}
		}

		/// <summary>
		/// Compresses rows one at a time, storing each start position in obj and each compressed
		/// length in buf. The loop at the end undoes the in-place swap made before encoding. If an
		/// encoder throws, that loop is skipped and the bitmap stays swapped. Any compression other
		/// than Deflate goes through LZW.
		/// </summary>
		internal override void ProcessMenu(Stream stream, TiffCompression compressiontype, int[] obj, int[] buf)
		{
			int lineWidth = this.Bounds.Width * 3;
			int stripHeight = this.Bounds.Height;

			byte[][] data = this.Bitmap;

			//rgb -> bgr
			for (int k = 0; k < stripHeight; k++)
			{
				for (int j = 0; j < lineWidth; j += 3)
				{
					byte temp = data[k][j];
					data[k][j] = data[k][j + 2];
					data[k][j + 2] = temp;
				}
			}

			if (compressiontype == TiffCompression.Deflate)
			{
				//zip
				for (int h = 0; h < stripHeight; h++)
				{
					obj[h] = (int)stream.Position;
					long length = Filter.FlateEncode(new MemoryStream(data[h]), stream);
					// Moves the position to the end of the compressed row so that the next row
					// starts after it.
					stream.Position = obj[h] + length;
					buf[h] = (int)length;
				}
			}
			else
			{
				//lzw
				for (int h = 0; h < stripHeight; h++)
				{
					obj[h] = (int)stream.Position;
					MemoryStream localStream = new MemoryStream(data[h]);
					LzwFilter ldFilterArray = new LzwFilter(new PdfCosDictionary());
					ldFilterArray.Encode(localStream, stream);
					// The length is how far the stream position advanced during encoding.
					buf[h] = (int)(stream.Position - obj[h]);
				}
			}

			//bgr -> rgb
			for (int k = 0; k < stripHeight; k++)
			{
				for (int j = 0; j < lineWidth; j += 3)
				{
					byte temp = data[k][j];
					data[k][j] = data[k][j + 2];
					data[k][j + 2] = temp;
				}
			}
		}

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      int lineLength = this.Bounds.Width * 3;

      // Copies Bounds.Width*3 bytes of row y, then exchanges bytes in the caller's buffer only.
      Buffer.BlockCopy(this.Bitmap[y], 0, buffer, offset, lineLength);

      //rgb => bgr
      byte temp;
      for (int i = offset; i < offset + lineLength; i += 3)
      {
        temp = buffer[i + 2];
        buffer[i + 2] = buffer[i];
        buffer[i] = temp;
      }
    }
	}
}
