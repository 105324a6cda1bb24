/*
 * Holds a strip-rendered bitmap of four-channel pixels and converts it for output. When T is byte
 * each pixel takes four bytes; for any other T it is one packed int with alpha in the top byte.
 * Clear fills byte pixels in r, g, b, a order or ints as packed ARGB. CloseMenuItem then rotates
 * each byte pixel so its fourth byte leads and, when FreeAddin is set, flattens translucent pixels
 * onto white. NavigateForm and ReadProcessedImageLine emit rows with alpha last again, working on
 * a copy. CreateCompatibleSurface and ConvertToSoftMask build new surfaces from a region or from
 * one channel.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using System.IO;
	
	/// <summary>
	/// Superficie de renderización por franjas con píxeles en formato ARGB.
	/// </summary>
	/// <typeparam name="T">Tipo de los elementos del mapa de bits (byte o int).</typeparam>
	public class PdfArgbStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfArgbStripRenderingSurface{T}.
		/// </summary>
		/// <param name="width">Longitud de la superficie de renderización.</param>
		/// <param name="height">Altura de la superficie de renderización.</param>
		public PdfArgbStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{ }

		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfArgbStripRenderingSurface{T}.
		/// </summary>
		public PdfArgbStripRenderingSurface() : this(0, 0, 0, 0)
		{ }

		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfArgbStripRenderingSurface{T}.
		/// </summary>
		/// <param name="x">Ubicación en el eje X de la superficie de renderización.</param>
		/// <param name="y">Ubicación en el eje Y de la superficie de renderización.</param>
		/// <param name="width">Longitud de la superficie de renderización.</param>
		/// <param name="height">Altura de la superficie de renderización.</param>
		internal PdfArgbStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{ }

		/// <summary>
		/// Every other constructor ends here. For byte T a pixel spans four array elements; for any
		/// other T it spans one. pixelSize records this so that row checks and copies can turn
		/// pixel counts into element counts.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfArgbStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			if (typeof(T) == typeof(byte))
			{
				this.type = PdfRenderingSurfaceType.ArgbByte;
				this.pixelSize = 4;
			}
			else
			{
				this.type = PdfRenderingSurfaceType.ArgbInt;
				this.pixelSize = 1;
			}

			// A null bitmap means the surface has no pixels yet, so ExitGroup is called with the
			// requested bounds to set them up. A supplied bitmap is used as given.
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
			// Byte rows are filled four bytes at a time in r, g, b, a order, which is the layout
			// CloseMenuItem rotates.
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
                // Packs alpha into the top byte. For example, a=255, r=0x10, g=0x20, b=0x30 gives
                // 0xFF102030, which is negative as an int; the shifts run on int, so a 255 alpha
                // lands in the sign bit.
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
        /// Converts the bitmap in place. Each call rotates byte pixels again, so calling it twice
        /// shifts every channel by two places.
        /// </summary>
        internal override void CloseMenuItem()
        {
            if (typeof(T) == typeof(byte))
			{
				byte temp;
				byte[][] bitmap0 = (byte[][])(object)this.Bitmap;
				for (int a = 0; a < bitmap0.Length; a++)
                {
                    byte[] line = bitmap0[a];

                    // Rotates each four-byte pixel right by one, so [r, g, b, a] becomes [a, r, g,
                    // b]; temp carries the last byte into the first slot.
                    for (int i = 0; i < line.Length; i += 4)
                    {
						temp = line[i + 3];
						line[i + 3] = line[i + 2];
						line[i + 2] = line[i + 1];
						line[i + 1] = line[i + 0];
						line[i + 0] = temp;
					}
				}
                // With FreeAddin set, a second pass reads the leading byte of each pixel, which
                // after the rotation holds the former fourth byte, into the variable b. It blends
                // every pixel whose leading byte is below 255 onto white and leaves it fully
                // opaque.
                if (this.FreeAddin)
                {
                    byte r, g, b;
                    int contraAlpha;

                    for (int a = 0; a < bitmap0.Length; a++)
                    {
                        byte[] line = bitmap0[a];

                        for (int i = 0; i < line.Length; i += 4)
                        {
                            if ((b = line[i + 0]) < 255)
                            {
                                // A zero alpha discards the colour and yields opaque white.
                                if (b == 0)
                                {
                                    line[i] = line[i + 1] = line[i + 2] = line[i + 3] = 255;
                                }
                                else
                                {
                                    r = line[i + 1];
                                    g = line[i + 2];
                                    temp = line[i + 3];

                                    // contraAlpha is the white share scaled by 255, so each
                                    // channel becomes (alpha*c + (256-alpha)*255) >> 8. For alpha
                                    // 128 and c 0 this is 32640 >> 8 = 127; for c 200 it is 58240
                                    // >> 8 = 227. The sum never exceeds 255*256, so the byte cast
                                    // never truncates.
                                    contraAlpha = (256 - b) * 255;
                                    r = (byte)((b * r + contraAlpha) >> 8);
                                    g = (byte)((b * g + contraAlpha) >> 8);
                                    temp = (byte)((b * temp + contraAlpha) >> 8);

                                    line[i] = 255;
                                    line[i + 1] = r;
                                    line[i + 2] = g;
                                    line[i + 3] = temp;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Int pixels are already packed with alpha on top, so they are not reordered; only
                // the FreeAddin blend changes them.
                if (this.FreeAddin)
                {
                    byte r, g, b, a;
                    int contraAlpha;
                    int[][] bitmap1 = (int[][])(object)this.Bitmap;

                    foreach (int[] line in bitmap1)
                    {
                        for (int i = 0; i < line.Length; i++)
                        {
                            a = (byte)(line[i] >> 24);

                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    // A fully transparent int pixel becomes opaque white, as in
                                    // the byte path.
                                    line[i] = unchecked((int)0xFFFFFFFF);
                                }
                                else
                                {
                                    r = (byte)(line[i] >> 16);
                                    g = (byte)(line[i] >> 8);
                                    b = (byte)line[i];

                                    contraAlpha = (256 - a) * 255;
                                    r = (byte)((a * r + contraAlpha) >> 8);
                                    g = (byte)((a * g + contraAlpha) >> 8);
                                    b = (byte)((a * b + contraAlpha) >> 8);

                                    line[i] = unchecked((int)0xFF000000) + (r << 16) + (g << 8) + b;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the bitmap has at least height rows and its first row holds
        /// width*pixelSize elements. For width 100 that is 400 bytes or 100 ints. Only row 0 is
        /// measured, so all rows are taken to be the same length.
        /// </summary>
        internal override bool OrderForm(int width, int height)
        {
            T[][] bitmap = this.Bitmap;
            return !(bitmap.Length < height || bitmap[0].Length < width * this.pixelSize);
        }

        /// <summary>
        /// Makes a new surface of the same pixel type over the given area and, if copyData is set,
        /// copies the matching rectangle. x and y are surface coordinates; subtracting Bounds.X1
        /// and Bounds.Y1 turns them into bitmap indexes, so the area must lie inside this surface's
        /// bounds.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbStripRenderingSurface<T> argbsurface = new PdfArgbStripRenderingSurface<T>(x, y, width, height);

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
                        // For Bounds.X1 10, x 15 and width 20, this copies 80 bytes starting at
                        // byte 20 of the source row.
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
        /// Builds a Gray8 surface over the same area with one byte per pixel, taken from the int
        /// pixels. A byte-backed surface throws NotSupportedException.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            if (typeof(T) == typeof(int))
            {
                var dest = new PdfGray8StripRenderingSurface(this.X, this.Y, this.Width, this.Height);
                var imageData = dest.Bitmap;
                var argbData = (int[][])(object)this.Bitmap;

                if (luminosity)
                {
                    for (int i = 0; i < this.Height; i++)
                    {
                        for (int x = 0; x < this.Width; x++)
                        {
                            // Luminosity is the plain average of red, green and blue, rounded
                            // down. For example, pure red (255, 0, 0) gives 85.
                            imageData[i][x] = (byte)(((argbData[i][x] >> 16 & 0xff) + (argbData[i][x] >> 8 & 0xff) + (argbData[i][x] & 0xff)) / 3);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < this.Height; i++)
                    {
                        for (int x = 0; x < this.Width; x++)
                        {
                            imageData[i][x] = (byte)(argbData[i][x] >> 24 & 0xff);
                        }
                    }
                }

                return dest;
            }
            else
            {
                throw new NotSupportedException();            
            }
        }

        /// <summary>
        /// Writes each row of Width pixels to the stream as 4*Width bytes and records in offsets
        /// and lengths where each row starts and how long it is; both arrays need at least Height
        /// slots. Rows are converted in the reused tblLine buffer, so the bitmap itself is not
        /// changed.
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

                    // Rotates each pixel left by one, undoing CloseMenuItem's rotation, so [a, r,
                    // g, b] is written as [r, g, b, a].
                    for (int x = 0; x < byteSize; x += 4)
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
            else
            {
                int[][] imageData = (int[][])(object)this.Bitmap;

                for (int i = 0; i < this.Height; ++i)
                {
                    // BlockCopy copies the ints' raw memory. On a little-endian platform
                    // 0xAARRGGBB lies as BB, GG, RR, AA, and swapping bytes 0 and 2 gives RR, GG,
                    // BB, AA, the same order the byte path writes.
                    Buffer.BlockCopy(imageData[i], 0, tblLine, 0, byteSize);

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
        }

        /// <summary>
        /// Fills buffer from offset with row y, converted exactly as NavigateForm converts it:
        /// Bounds.Width*4 bytes in all. buffer needs that many bytes after offset, and y is a
        /// bitmap row index, not a surface coordinate.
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
                    temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = temp;
                }
            }
            else
            {
                // Applies the same little-endian byte swap as NavigateForm's int path, directly in
                // the caller's buffer.
                Buffer.BlockCopy(((int[][])(object)this.Bitmap)[y], 0, buffer, offset, byteSize);

                for (int i = offset; i < byteSize + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
        }
    }
}
