/*
 * Holds a strip-rendered bitmap of four-channel pixels, stored as four bytes per pixel when T is
 * byte or as one packed int per pixel for any other T, and converts it for output. Clear fills the
 * same r, g, b, a byte order and packed ARGB ints as the ARGB surface. CloseMenuItem swaps the
 * first and third byte of byte pixels and repacks int pixels with blue on top and alpha in the low
 * byte, optionally flattening translucent pixels onto white. NavigateForm and
 * ReadProcessedImageLine undo that reordering in a copy, so on a little-endian platform both
 * storage types come out in the same byte order.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using System.IO;

	/// <summary>
	/// Superficie de renderización por franjas con píxeles en formato BGRA.
	/// </summary>
	/// <typeparam name="T">Tipo de los elementos del mapa de bits (byte o int).</typeparam>
	public class PdfBgraStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfBgraStripRenderingSurface{T}.
		/// </summary>
		/// <param name="width">Longitud de la superficie de renderización.</param>
		/// <param name="height">Altura de la superficie de renderización.</param>
		public PdfBgraStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{ }

		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfBgraStripRenderingSurface{T}.
		/// </summary>
		public PdfBgraStripRenderingSurface() : this(0, 0, 0, 0)
		{ }

		internal PdfBgraStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfBgraStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			// pixelSize counts array elements: four bytes per pixel, or one int.
			if (typeof(T) == typeof(byte))
			{
				this.type = PdfRenderingSurfaceType.BgraByte;
				this.pixelSize = 4;
			}
			else
			{
				this.type = PdfRenderingSurfaceType.BgraInt;
				this.pixelSize = 1;
			}

			if (bitmap == null)
			{
				this.ExitGroup(x, y, width, height);
			}

			hasAlphaChannel = true;
            channelCount = 4;
		}

		internal override void ExitGroup(int x, int y, int width, int height)
		{
			base.ExitGroup(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			if (typeof(T) == typeof(byte))
			{
				byte[][] bitmap0 = (byte[][])(object)this.Bitmap;

				foreach (byte[] line in bitmap0)
				{
					for (int x = 0; x < line.Length; x += 4)
					{
						line[x] = r;
						line[x + 1] = g;
						line[x + 2] = b;
						line[x + 3] = a;
					}
				}
			}
			else
			{
				int argb = (a << 24) + (r << 16) + (g << 8) + b;

				int[][] bitmap1 = (int[][])(object)this.Bitmap;
				
				foreach (int[] line in bitmap1)
				{
					for (int x = 0; x < line.Length; x++)
					{
						line[x] = argb;
					}
				}
			}
		}

		/// <summary>
		/// Reorders the bitmap in place. Byte pixels always have their first and third byte
		/// swapped; with FreeAddin, every translucent pixel is also blended onto white and made
		/// opaque.
		/// </summary>
		internal override void CloseMenuItem()
        {
            byte a;
			if (typeof(T) == typeof(byte))
			{
				byte[][] bitmap0 = (byte[][])(object)this.Bitmap;
				if (this.FreeAddin)
				{
					byte r, g, b;
					int contraAlpha;

					for (int i = 0; i < bitmap0.Length; i++)
					{
						byte[] line = bitmap0[i];

						for (int x = 0; x < line.Length; x += 4)
						{
							// Alpha is read from the fourth byte, which this path never moves.
							if ((a = line[x + 3]) < 255)
							{
                                if (a == 0)
                                {
                                    // A zero alpha becomes opaque white, whose bytes are the same
                                    // in either order.
                                    line[x] = line[x + 1] = line[x + 2] = line[x + 3] = 255;
                                }
                                else
                                {
                                    b = line[x];
                                    r = line[x + 1];
                                    g = line[x + 2];

                                    // Each channel becomes (alpha*c + (256-alpha)*255) >> 8. For
                                    // example, alpha 64 and c 100 give (6400 + 48960) >> 8 = 216;
                                    // the result never exceeds 255.
                                    contraAlpha = (256 - a) * 255;
                                    b = (byte)((a * b + contraAlpha) >> 8);
                                    r = (byte)((a * r + contraAlpha) >> 8);
                                    g = (byte)((a * g + contraAlpha) >> 8);

                                    // The byte read from slot 2 (held in g) goes to slot 0, and
                                    // the one from slot 0 (held in b) goes to slot 2, so blending
                                    // also performs the swap.
                                    line[x] = g;
                                    line[x + 1] = r;
                                    line[x + 2] = b;
                                    line[x + 3] = 255;
                                }
                            }
                            else
                            {
                                // Opaque pixels keep their values and only get the swap.
                                g = line[x + 2];
                                line[x + 2] = line[x];
                                line[x] = g;
                            }
						}
					}
				}
				else
				{
					foreach (byte[] line in bitmap0)
					{
						for (int i = 0; i < line.Length; i += 4)
						{
							a = line[i + 2];
							line[i + 2] = line[i];
							line[i] = a;
						}
					}
				}
			}
			else
			{
				int[][] bitmap1 = (int[][])(object)this.Bitmap;
				if (FreeAddin)
				{
					byte r, g, b;
                    foreach (int[] line in bitmap1)
					{
                        for (int i = 0; i < line.Length; i++)
                        {
                            // Channels are read from the packed ARGB layout that Clear writes.
                            r = (byte)(line[i] >> 16 & 0xff);
                            g = (byte)(line[i] >> 8 & 0xff);
                            b = (byte)(line[i] & 0xff);
                            a = (byte)(line[i] >> 24);

                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    b = g = r = 255;
                                }
                                else
                                {
                                    int contraAlpha = (256 - a) * 255;
                                    r = (byte)((a * r + contraAlpha) >> 8);
                                    g = (byte)((a * g + contraAlpha) >> 8);
                                    b = (byte)((a * b + contraAlpha) >> 8);
                                }
                            }

                            // Repacks as blue, green, red, alpha from the top byte down, with
                            // alpha 255. For example, r 0x10, g 0x20, b 0x30 gives 0x302010FF; a
                            // blue above 127 sets the sign bit.
                            line[i] = (b << 24) + (g << 16) + (r << 8) + 255;
                        }
					}
				}
				else
				{
					byte r, g, b;
					foreach (int[] line in bitmap1)
					{
                        for (int i = 0; i < line.Length; i++)
                        {
                            a = (byte)((line[i] >> 24) & 0xFF);
                            r = (byte)((line[i] >> 16) & 0xFF);
                            g = (byte)((line[i] >> 8) & 0xFF);
                            b = (byte)(line[i] & 0xFF);

                            // Applies the same repacking without blending and keeps the original
                            // alpha, so 0x80102030 becomes 0x30201080.
                            line[i] = (b << 24) + (g << 16) + (r << 8) + a;
                        }
					}
				}
			}
        }

        /// <summary>
        /// Returns true when there are at least height rows and row 0 holds width*pixelSize
        /// elements.
        /// </summary>
        internal override bool OrderForm(int width, int height)
        {
            T[][] bitmap = this.Bitmap;
            return !(bitmap.Length < height || bitmap[0].Length < width * this.pixelSize);
        }

        /// <summary>
        /// Copies a region the same way as the ARGB surface. Coordinates become bitmap indexes by
        /// subtracting Bounds.X1 and Bounds.Y1; byte rows copy width*4 bytes and int rows copy
        /// width ints.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraStripRenderingSurface<T> argbsurface = new PdfBgraStripRenderingSurface<T>(x, y, width, height);

            if (copyData)
            {
                int count;

                if (typeof(T) == typeof(byte))
                {
                    count = width * pixelSize;
                    byte[][] source = (byte[][])(object)this.Bitmap;
                    byte[][] dest = (byte[][])(object)argbsurface.Bitmap;

                    for (int i = 0; i < height; ++i)
                    {
                        Array.Copy(source[(y - this.Bounds.Y1) + i], (x - this.Bounds.X1) * pixelSize, dest[i], 0, count);
                    }
                }
                else
                {
                    int[][] source = (int[][])(object)this.Bitmap;
                    int[][] dest = (int[][])(object)argbsurface.Bitmap;

                    for (int i = 0; i < height; ++i)
                    {
                        Array.Copy(source[(y - this.Bounds.Y1) + i], x - this.Bounds.X1, dest[i], 0, width);
                    }
                }
            }

            return argbsurface;
        }

		/// <summary>
		/// Writes each row as Width*4 bytes from the tblLine copy and records each row's offset and
		/// length; the bitmap is not changed.
		/// </summary>
		internal override void NavigateForm(Stream stream, int[] offsets, int[] lengths)
		{
			int byteSize = this.Width * 4;
			byte temp;
			byte[] tblLine = new byte[byteSize];

			if (typeof(T) == typeof(byte))
			{
				byte[][] imageData = (byte[][])(object)this.Bitmap;
				
				for (int i = 0; i < this.Height; ++i)
				{
					Buffer.BlockCopy(imageData[i], 0, tblLine, 0, byteSize);

					// Swaps the first and third byte, so a [b, g, r, a] pixel is written as [r, g,
					// b, a].
					for (int x = 0; x < tblLine.Length; x += 4)
					{
						temp = tblLine[x + 2];
						tblLine[x + 2] = tblLine[x];
						tblLine[x] = temp;
					}

					offsets[i] = (int)stream.Position;
					stream.Write(tblLine, 0, byteSize);
					lengths[i] = byteSize;
				}
			}
			else
			{
				int[][] imageData = (int[][])(object)this.Bitmap;

				for (int i = 0; i < this.Height; ++i)
				{
					Buffer.BlockCopy(imageData[i], 0, tblLine, 0, byteSize);
					
					// On a little-endian platform a 0xBBGGRRAA int lies as AA, RR, GG, BB;
					// rotating left by one gives RR, GG, BB, AA, the same order as the byte path.
					for (int x = 0; x < tblLine.Length; x += 4)
					{
						temp = tblLine[x];
						tblLine[x] = tblLine[x + 1];
						tblLine[x + 1] = tblLine[x + 2];
						tblLine[x + 2] = tblLine[x + 3];
						tblLine[x + 3] = temp;
					}

					offsets[i] = (int)stream.Position;
					stream.Write(tblLine, 0, byteSize);
					lengths[i] = byteSize;
				}
			}
		}

		/// <summary>
		/// Puts row y into buffer at offset as Bounds.Width*4 bytes, converted the same way as
		/// NavigateForm; buffer needs that many bytes after offset.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int byteSize = this.Bounds.Width * 4;
			byte temp;

			if (typeof(T) == typeof(byte))
			{
				Buffer.BlockCopy(((byte[][])(object)this.Bitmap)[y], 0, buffer, offset, byteSize);
				
				for (int i = offset; i < byteSize + offset; i += 4)
				{
					temp = buffer[i + 2];
					buffer[i + 2] = buffer[i];
					buffer[i] = temp;
				}
			}
			else
			{
				Buffer.BlockCopy(((int[][])(object)this.Bitmap)[y], 0, buffer, offset, byteSize);

				for (int i = offset; i < byteSize + offset; i += 4)
				{
					temp = buffer[i];
					buffer[i] = buffer[i + 1];
					buffer[i + 1] = buffer[i + 2];
					buffer[i + 2] = buffer[i + 3];
					buffer[i + 3] = temp;
				}
			}
        }
    }
}
