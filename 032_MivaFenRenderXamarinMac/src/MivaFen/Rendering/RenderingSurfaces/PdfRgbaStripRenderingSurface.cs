/*
 * Stores an RGBA bitmap as rows of T. With T = byte each pixel takes four consecutive bytes; with
 * any other T the rows are treated as int arrays holding one packed pixel per element. Almost
 * every method branches on typeof(T) and casts through object to reach the concrete array type.
 * DisconnectPlugin rewrites pixels in place, optionally flattening them onto white, and for ints
 * moves the top byte to the bottom. The stream writers and ReadProcessedImageLine reverse the four
 * bytes of each packed int on the way out, and CheckAssistant turns byte pixels into a gray+alpha
 * XmlFileResolver.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Rendering.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Mac;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// A four-channel surface with alpha. Here pixelSize counts elements of T per pixel, not bytes.
	/// </summary>
	public class PdfRgbaStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		public PdfRgbaStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}
		public PdfRgbaStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		internal PdfRgbaStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal PdfRgbaStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			// Byte rows need four elements per pixel and int rows need one; AllocateResource reads
			// this through pixelSize.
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
				TestStub(x, y, width, height);

			hasAlphaChannel = true;
			channelCount = 4;
		}

		internal override void TestStub(int x, int y, int width, int height)
		{
			base.TestStub(x, y, width, height);
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			if (typeof(T) == typeof(byte))
			{
				foreach (var line in (byte[][])(object)this.Bitmap)
				{
					for (int i = 0; i < line.Length; i+=4)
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
				// Packs a into the top byte with r, g and b below it, so (a, r, g, b) = (255, 1,
				// 2, 3) gives 0xFF010203.
				var pixel = (a << 24) + (r << 16) + (g << 8) + b;
				foreach (var line in (int[][])(object)this.Bitmap)
						for (int i = 0; i < line.Length; i++)
							line[i] = pixel;
			}
		}

		internal override void DisconnectPlugin()
		{
			if (typeof(T) == typeof(byte))
			{
				// When EnableMemory is set, each pixel that is not fully opaque is composited over
				// white and made opaque. Fully opaque pixels are left untouched.
				if (this.EnableMemory)
				{
					byte r, g, b;
					byte alpha;
					foreach (var line in (byte[][])(object)base.Bitmap)
					{
						for (int i = 0; i < line.Length; i += 4)
						{
							alpha = line[i + 3];
							if (alpha < 255)
							{
                                if (alpha == 0)
                                {
                                    line[i] = line[i + 1] = line[i + 2] = line[i + 3] = 255;
                                    continue;
                                }

                                r = line[i];
                                g = line[i + 1];
                                b = line[i + 2];
                                // n = (256 - alpha) * 255 supplies the white share, and each
                                // channel becomes (alpha*c + n) >> 8. For example, alpha 128 and c
                                // 0 give 32640 >> 8 = 127.
                                var n = (256 - alpha) * 255;

                                r = (byte)((alpha * r + n) >> 8);
                                g = (byte)((alpha * g + n) >> 8);
                                b = (byte)((alpha * b + n) >> 8);

                              
								line[i] = r;
								line[i + 1] = g;
								line[i + 2] = b;
								line[i + 3] = 255;
							}
						}
					}
				}
			}
			else
			{
				// Any T other than byte is read as int[][]. The variables take the bytes by
				// position: bits 24-31 go to a, 16-23 to b, 8-15 to g and 0-7 to r.
				byte b, g, r, a;
				var bitmap = base.Bitmap as int[][];
				if (this.EnableMemory)
				{
					for (int i = 0; i < bitmap.Length; i++)
					{
						var targetLines = bitmap[i];
						for (int j = 0; j < targetLines.Length; j++)
						{
							b = (byte)((targetLines[j] & 0xff0000) >> 16);
							g = (byte)((targetLines[j] & 0xff00) >> 8);
							r = (byte)(targetLines[j] & 0xff);
							a = (byte)((targetLines[j] & 0xff000000) >> 24);
							if (a < 255)
							{
                                if (a == 0)
                                {
                                    b = g = r = 255;
                                }
                                else
                                {
                                    var n = (256 - a) * 255;

                                    b = (byte)((a * b + n) >> 8);
                                    g = (byte)((a * g + n) >> 8);
                                    r = (byte)((a * r + n) >> 8);
                                }
							}
							// Repacks b, g and r into the top three bytes and 255 into the lowest.
							// Alpha thus moves from the highest byte to the lowest after the same
							// white flattening as the byte branch.
							targetLines[j] = (b << 24) + (g << 16) + (r << 8) + 255;
						}
					}
				}
				else
				{
					for (int i = 0; i < bitmap.Length; i++)
					{
						var targetLines = bitmap[i];
						for (int j = 0; j < targetLines.Length; j++)
						{
							a = (byte)((targetLines[j] & 0xff000000) >> 24);
							b = (byte)((targetLines[j] & 0xff0000) >> 16);
							g = (byte)((targetLines[j] & 0xff00) >> 8);
							r = (byte)(targetLines[j] & 0xff);
							// Without EnableMemory the colour values are kept and only rotated:
							// the top byte moves to the bottom and the other three shift up by
							// eight bits.
							targetLines[j] = (b << 24) + (g << 16) + (r << 8) + a;
						}
					}
				}
			}
		}

		internal override bool AllocateResource(int width, int height)
		{
			var lines = (T[][])this.Bitmap;
			// width * pixelSize is counted in elements of T, so four per pixel for bytes and one
			// per pixel for ints.
			return !(lines.Length < height) && !(lines[0].Length < width * pixelSize);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var newSurface = new PdfRgbaStripRenderingSurface<T>(x, y, width, height);
			if (copyData)
			{
				if (typeof(T) == typeof(byte))
				{
					var pixels = (byte[][])(object)this.Bitmap;
					var newPixels = (byte[][])(object)newSurface.Bitmap;
					// Offsets and lengths are scaled by four because each pixel takes four bytes;
					// the int branch below copies whole elements instead.
					for (int i = 0; i < height; i++)
						Array.Copy(pixels[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 4, newPixels[i], 0, width * 4);

				}
				else
				{
					var pixels = (int[][])(object)this.Bitmap;
					var newPixels = (int[][])(object)newSurface.Bitmap;
					for (int i = 0; i < height; i++)
						Array.Copy(pixels[y - this.Bounds.Y1 + i], x - this.Bounds.X1, newPixels[i], 0, width);
				}
			}
			return newSurface;
		}

		internal XmlFileResolver CheckAssistant()
		{
			// Works only for T = byte, because the bitmap is cast to byte[][]. Each pixel becomes
			// a truncated gray from the 0.299/0.587/0.114 luma weights (pure red 255 gives 76),
			// followed by its alpha unchanged, in the two-byte layout.
			var asist = new XmlFileResolver(this.Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);

			var pixels = (byte[][])(object)base.Bitmap;
			var asistPixels = asist.Bitmap;

			var width = this.Width;
			var height = this.Height;

			for (int i = 0; i < this.Height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					asistPixels[i][2 * j] = (byte)(0.299 * pixels[i][4 * j] + 0.587 * pixels[i][4 * j + 1] + 0.114 * pixels[i][4 * j + 2]);
					asistPixels[i][2 * j + 1] = pixels[i][4 * j + 3];
				}
			}
			return asist;
		}

		internal override void NavigateConnection(Stream stream, int[] offsets, int[] lengths)
		{
			// Writes each row raw, Width*4 bytes long, and records where it starts and how long it
			// is.
			if (typeof(T) == typeof(byte))
			{
				var pixels = (byte[][])(object)this.Bitmap;
				for (int i = 0; i < base.Height; i++)
				{
					offsets[i] = (int)stream.Position;
					stream.Write(pixels[i], 0, base.Width*4);
					lengths[i] = base.Width * 4;
				}
			}
			else
			{
				byte n;
				var copy = new byte[base.Width * 4];
				var pixels = (int[][])(object)base.Bitmap;
				for (int i = 0; i < base.Height; i++)
				{
					// Buffer.BlockCopy copies the ints' raw memory, then the swaps reverse each
					// pixel's four bytes (0 with 3, 1 with 2). This happens in a scratch row
					// reused for every line, so the stored bitmap is not changed.
					Buffer.BlockCopy(pixels[i], 0, copy, 0, base.Width * 4);
					for (int j = 0; j < copy.Length; j += 4)
					{
						n = copy[j + 3];
						copy[j + 3] = copy[j];
						copy[j] = n;
						n = copy[j + 1];
						copy[j + 1] = copy[j + 2];
						copy[j + 2] = n;
					}

					offsets[i] = (int)stream.Position;
					stream.Write(copy, 0, base.Width * 4);
					lengths[i] = base.Width * 4;
				}
			}
		}

		/// <summary>
		/// As in the gray surface, anything other than Deflate is LZW-encoded one row at a time,
		/// filling offsets and lengths per row. The byte branch wraps only the first Bounds.Width*4
		/// bytes of each row.
		/// </summary>
		internal override void ProcessMenu(Stream stream, TiffCompression compression, int[] offsets, int[] lengths)
		{
			var widthInBytes = this.Bounds.Width * 4;
			var height = this.Bounds.Height;
			if (typeof(T) == typeof(byte))
			{
				var pixels = (byte[][])(object)this.Bitmap;
				if (compression == TiffCompression.Deflate)
				{
					for (int i = 0; i < height; i++)
					{
						offsets[i] = (int)stream.Position;
						var length = Filter.FlateEncode(new MemoryStream(pixels[i], 0, widthInBytes), stream);
						stream.Position = offsets[i] + length;

						lengths[i] = (int)length;
					}
				}
				else
				{
					for (int i = 0; i < height; i++)
					{
						offsets[i] = (int)stream.Position;
						var lineStream = new MemoryStream(pixels[i], 0, widthInBytes);
						new LzwFilter(new PdfCosDictionary()).Encode(lineStream, stream);
						lengths[i] = (int)(stream.Position - offsets[i]);
					}
				}
			}
			else
			{
				byte n;
				var copy = new byte[widthInBytes];
				var pixels = (int[][])(object)this.Bitmap;
				if (compression == TiffCompression.Deflate)
				{
					for (int i = 0; i < height; i++)
					{
						offsets[i] = (int)stream.Position;
						// Int rows go through the same four-byte reversal as in NavigateConnection
						// before encoding. copy is exactly one row long, so it can be wrapped
						// whole.
						Buffer.BlockCopy(pixels[i], 0, copy, 0, widthInBytes);
						for (int j = 0; j < copy.Length; j += 4)
						{
							n = copy[j + 3];
							copy[j + 3] = copy[j];
							copy[j] = n;
							n = copy[j + 1];
							copy[j + 1] = copy[j + 2];
							copy[j + 2] = n;
						}
						var length = Filter.FlateEncode(new MemoryStream(copy), stream);
						stream.Position = offsets[i] + length;
						lengths[i] = (int)length;
					}
				}
				else
				{
					for (int i = 0; i < height; i++)
					{
						offsets[i] = (int)stream.Position;
						Buffer.BlockCopy(pixels[i], 0, copy, 0, widthInBytes);
						for (int j = 0; j < copy.Length; j += 4)
						{
							n = copy[j + 3];
							copy[j + 3] = copy[j];
							copy[j] = n;
							n = copy[j + 1];
							copy[j + 1] = copy[j + 2];
							copy[j + 2] = n;
						}
						var lineStream = new MemoryStream(copy);
						new LzwFilter(new PdfCosDictionary()).Encode(lineStream, stream);
						lengths[i] = (int)(stream.Position - offsets[i]);
					}
				}
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// For int rows each pixel's bytes are reversed directly in the caller's buffer between
			// offset and offset + Bounds.Width*4, matching the byte order ProcessMenu encodes.
			var widthInBytes = this.Bounds.Width * 4;
			if (typeof(T) == typeof(byte))
				Buffer.BlockCopy(((byte[][])(object)this.Bitmap)[y], 0, buffer, offset, widthInBytes);
			else
			{
				Buffer.BlockCopy(((int[][])(object)this.Bitmap)[y], 0, buffer, offset, widthInBytes);
				byte m;
                var upperLimit = offset + widthInBytes;

				for (int i = offset; i < upperLimit; i += 4)
				{
					m = buffer[i + 3];
					buffer[i + 3] = buffer[i];
					buffer[i] = m;
					m = buffer[i + 1];
					buffer[i + 1] = buffer[i + 2];
					buffer[i + 2] = m;
				}
			}
		}
	}
}
