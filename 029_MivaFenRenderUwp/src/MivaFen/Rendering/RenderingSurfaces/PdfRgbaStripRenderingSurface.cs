/*
 * Holds an RGBA surface whose rows are either byte arrays with four bytes per pixel or int arrays
 * with one packed pixel per element, the choice fixed by the type argument T. Clear writes the
 * chosen color. PostProcess then prepares the rendered rows for output: it composites translucent
 * pixels over white when IsNativeFormat is set, and for int rows it repacks each value so red sits
 * in the high byte and alpha in the low byte. The TIFF writers and ReadProcessedImageLine rely on
 * that repacked order when they turn int rows into bytes. ToGrayAlphaSurface and
 * CreateCompatibleSurface build derived surfaces from the current pixels.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfRgbaStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		public PdfRgbaStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfRgbaStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfRgbaStripRenderingSurface(int x, int y, int width, int height)
			: this((T[][])null, x, y, width, height)
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)] internal PdfRgbaStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			// Byte rows use four elements per pixel; any other T is treated as int, with one
			// packed element per pixel.
			if (typeof(T) == typeof(byte))
			{
				type = PdfRenderingSurfaceType.RgbaByte;
				pixelSize = 4;
			}
			else
			{
				type = PdfRenderingSurfaceType.RgbaInt;
				pixelSize = 1;
			}

			if (bitmap == null)
			{
				AllocateBitmap(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 4;
		}

		internal override void AllocateBitmap(int x, int y, int width, int height)
		{
			base.AllocateBitmap(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] bitmap = Bitmap as byte[][];

				foreach (byte[] line in bitmap)
				{
					for (int i = 0; i < line.Length; i += 4)
					{
						line[i] = r;
						line[i + 1] = g;
						line[i + 2] = b;
						line[i + 3] = a;
					}
				}
			}
			else
			{
				// Packs A, R, G, B from high byte to low, matching how PostProcess reads the int
				// form.
				int value = (a << 24) + (r << 16) + (g << 8) + b;

				int[][] bitmap = Bitmap as int[][];

				foreach (int[] line in bitmap)
				{
					for (int i = 0; i < line.Length; i++)
					{
						line[i] = value;
					}
				}
			}
		}



		internal override void PostProcess()
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] bitmap = Bitmap as byte[][];

				if (IsNativeFormat)
				{
					foreach (byte[] line in bitmap)
					{
						for (int i = 0; i < line.Length; i += 4)
						{
							// Alpha is in the fourth byte; opaque pixels are left untouched.
							var blend = line[i + 3];

							if (blend < 255)
							{
								if (blend == 0)
								{
									// A fully transparent pixel becomes opaque white.
									line[i + 3] = line[i + 2] = line[i + 1] = line[i] = 255;
								}
								else
								{
									var r = line[i];
									var g = line[i + 1];
									var b = line[i + 2];

									// Blends over white with a weight of alpha/256: for alpha 128,
									// red 0 gives (0 + 128 * 255) >> 8 = 127, while red 255 stays
									// 255. The result is marked opaque.
									var alpha = (256 - blend) * 255;

									r = (byte)(((blend * r) + alpha) >> 8);
									g = (byte)(((blend * g) + alpha) >> 8);
									b = (byte)(((blend * b) + alpha) >> 8);

									line[i] = r;
									line[i + 1] = g;
									line[i + 2] = b;
									line[i + 3] = 255;
								}
							}
						}
					}
				}
			}
			else
			{
				byte r;
				byte g;
				byte b;
				byte a;

				int[][] bitmap = Bitmap as int[][];
				int alpha;

				if (IsNativeFormat)
				{
					for (int y = 0; y < bitmap.Length; y++)
					{
						int[] line = bitmap[y];
						for (int x = 0; x < line.Length; x++)
						{
							// Reads the int as A, R, G, B from high byte to low, the packing Clear
							// uses.
							r = (byte)((line[x] >> 16) & 0xff);
							g = (byte)((line[x] >> 8) & 0xff);
							b = (byte)((line[x]) & 0xff);
                            a = (byte)(line[x] >> 24);

							if (a < 255)
							{
								if (a == 0)
								{
									b = g = r = a = 255;
								}
								else
								{
									alpha = (256 - a) * 255;

									r = (byte)(((a * r) + alpha) >> 8);
									g = (byte)(((a * g) + alpha) >> 8);
									b = (byte)(((a * b) + alpha) >> 8);
								}
							}

							// Repacks as R, G, B, A from high byte to low, with alpha forced to
							// 255 after compositing.
							line[x] = (r << 24) + (g << 16) + (b << 8) + 255;
						}
					}
				}
				else
				{
					for (int y = 0; y < bitmap.Length; y++)
					{
						int[] line = bitmap[y];
						for (int x = 0; x < line.Length; x++)
						{
							a = (byte)((line[x] >> 24) & 0xff);
							r = (byte)((line[x] >> 16) & 0xff);
							g = (byte)((line[x] >> 8) & 0xff);
							b = (byte)((line[x]) & 0xff);

							// Without compositing, the channels are only rotated so that alpha
							// moves to the low byte.
							line[x] = (r << 24) + (g << 16) + (b << 8) + a;
						}
					}
				}
			}
		}


		internal override bool CanReuseBuffer(int width, int height)
		{
			// The first row must hold width * pixelSize elements: 10 pixels need 40 bytes or 10
			// ints.
			T[][] bitmap = Bitmap;

			// Ensure the bitmap has at least `height` rows
			// Ensure that at least the first row has `width` pixels
			// If pixelSize > 1, then the first non-zero sized row will have pixelSize "T" items per pixel
			return bitmap.Length >= height && !(bitmap[0].Length < width * pixelSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PdfRgbaStripRenderingSurface<T> converter = new PdfRgbaStripRenderingSurface<T>(x, y, width, height);

			if(copyData)
			{
				if (typeof(T) == typeof(byte))
				{
					byte[][] sourceBitmap = Bitmap as byte[][];
					byte[][] destinationBitmap = converter.Bitmap as byte[][];

					for(int i = 0; i < height; i++)
					{
						// Byte rows shift the source column by four bytes per pixel; int rows,
						// below, shift by one element per pixel.
						Array.Copy(sourceBitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 4, destinationBitmap[i], 0, width * 4);
					}
				}
				else
				{
					int[][] sourceBitmap = Bitmap as int[][];
					int[][] destinationBitmap = converter.Bitmap as int[][];

					for (int i = 0; i < height; i++)
					{
						Array.Copy(sourceBitmap[y - Bounds.Y1 + i], (x - Bounds.X1), destinationBitmap[i], 0, width);
					}
				}
			}

			return converter;
		}

		internal GrayAlphaStripRenderingSurface ToGrayAlphaSurface()
		{
			// Reads the byte layout, four bytes per pixel, and writes gray plus the original
			// alpha.
			GrayAlphaStripRenderingSurface converter = new GrayAlphaStripRenderingSurface(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);

			byte[][] sourceBitmap = Bitmap as byte[][];
			byte[][] destinationBitmap = converter.Bitmap;

			for(int y = 0; y < Height; y++)
			{
				for(int x = 0; x < Width; x++)
				{
					// Gray is a weighted sum truncated to a byte: pure red 255 gives 76, pure
					// green 149, pure blue 29.
					destinationBitmap[y][2 * x] = (byte)(0.299 * sourceBitmap[y][4 * x] + 0.587 * sourceBitmap[y][4 * x + 1] + 0.114 * sourceBitmap[y][4 * x + 2]);
					destinationBitmap[y][2 * x + 1] = sourceBitmap[y][4 * x + 3];
				}
			}

			return converter;
		}

		internal override void WriteTiffStrips(Stream stream, int[] stripOffsets, int[] stripByteCounts)
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] bitmapToWrite = Bitmap as byte[][];

				for (int i = 0; i < Height; i++)
				{
					stripOffsets[i] = (int)stream.Position;

					// Byte rows are written as stored, four bytes per pixel, one strip per row.
					stream.Write(bitmapToWrite[i], 0, Width * 4);

					stripByteCounts[i] = Width * 4;
				}
			}
			else
			{
				byte alpha;

				byte[] array = new byte[Width * 4];

				int[][] bitmapToWrite = Bitmap as int[][];

				for (int y = 0; y < Height; y++)
				{
					// Each row is copied out as raw bytes. On little-endian hardware those bytes
					// run low to high, so swapping the outer and inner pairs of each group puts
					// the int's high byte, red, first and alpha last.
					Buffer.BlockCopy(bitmapToWrite[y], 0, array, 0, Width * 4);

					for (int i = 0; i < array.Length; i += 4)
					{
						alpha = array[i + 3];

						array[i + 3] = array[i];
						array[i] = alpha;
						
						alpha = array[i + 1];

						array[i + 1] = array[i + 2];
						array[i + 2] = alpha;
					}

					stripOffsets[y] = (int)stream.Position;

					stream.Write(array, 0, Width * 4);

					stripByteCounts[y] = Width * 4;
				}
			}
		}

		internal override void WriteCompressedTiffStrips(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
		{
			int length1 = Bounds.Width * 4;
			int height = Bounds.Height;

			if (typeof(T) == typeof(byte))
			{
				byte[][] sourceBitmap = Bitmap as byte[][];

				long length2;

				if (compression == TiffCompression.Zip)
				{
					for (int y = 0; y < height; y++)
					{
						stripOffsets[y] = (int)stream.Position;


						// The memory stream covers only Width * 4 bytes, so a reused row longer
						// than the current width, which CanReuseBuffer allows, is not encoded past
						// it.
						length2 = Filter.FlateEncode(new MemoryStream(sourceBitmap[y], 0, length1, false), stream);

						stream.Position = stripOffsets[y] + length2;

						stripByteCounts[y] = (int)length2;
					}
				}
				else
				{
					for (int y = 0; y < height; y++)
					{
						stripOffsets[y] = (int)stream.Position;

						MemoryStream ms = new MemoryStream(sourceBitmap[y], 0, length1, false);

						LzwFilter filter = new LzwFilter(new PdfCosDictionary());

						filter.Encode(ms, stream);

						stripByteCounts[y] = (int)(stream.Position - stripOffsets[y]);
					}
				}
			}
			else
			{
				byte alpha;

				// A single line buffer is reused for every row; each row's bytes are reordered in
				// it before encoding.
				byte[] lineBuffer = new byte[length1];

				int[][] sourceBitmap = Bitmap as int[][];

				if (compression == TiffCompression.Zip)
				{
					for (int y = 0; y < height; y++)
					{
						stripOffsets[y] = (int)stream.Position;


						Buffer.BlockCopy(sourceBitmap[y], 0, lineBuffer, 0, length1);

						for (int i = 0; i < lineBuffer.Length; i += 4)
						{
							alpha = lineBuffer[i + 3];

							lineBuffer[i + 3] = lineBuffer[i];
							lineBuffer[i] = alpha;

							alpha = lineBuffer[i + 1];

							lineBuffer[i + 1] = lineBuffer[i + 2];
							lineBuffer[i + 2] = alpha;
						}

						long length2 = Filter.FlateEncode(new MemoryStream(lineBuffer), stream);

						stream.Position = stripOffsets[y] + length2;

						stripByteCounts[y] = (int)length2;
					}
				}
				else
				{
					for (int y = 0; y < height; y++)
					{
						stripOffsets[y] = (int)stream.Position;

						Buffer.BlockCopy(sourceBitmap[y], 0, lineBuffer, 0, length1);

						for (int i = 0; i < lineBuffer.Length; i += 4)
						{
							alpha = lineBuffer[i + 3];

							lineBuffer[i + 3] = lineBuffer[i];
							lineBuffer[i] = alpha;

							alpha = lineBuffer[i + 1];

							lineBuffer[i + 1] = lineBuffer[i + 2];
							lineBuffer[i + 2] = alpha;
						}

						MemoryStream ms = new MemoryStream(lineBuffer);

						LzwFilter filter = new LzwFilter(new PdfCosDictionary());

						filter.Encode(ms, stream);

						stripByteCounts[y] = (int)(stream.Position - stripOffsets[y]);
					}
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies four bytes per pixel; int rows get the same byte reversal as the TIFF
			// writers, applied inside the caller's buffer starting at offset.
			int length = Bounds.Width * 4;

			if (typeof(T) == typeof(byte))
			{
				Buffer.BlockCopy((Bitmap as byte[][])[y], 0, buffer, offset, length);
			}
			else
			{
				Buffer.BlockCopy((Bitmap as int[][])[y], 0, buffer, offset, length);

				byte first;

				for (int i = offset; i < length + offset; i += 4)
				{
					first = buffer[i + 3];

					buffer[i + 3] = buffer[i];
					buffer[i] = first;

					first = buffer[i + 1];

					buffer[i + 1] = buffer[i + 2];
					buffer[i + 2] = first;
				}
			}
		}

	}
}
