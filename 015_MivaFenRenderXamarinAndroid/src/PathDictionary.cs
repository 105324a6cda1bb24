using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents PdfRenderingSurface that represents ARGB byte based colors.
	/// </summary>
    internal class PathDictionary
		: PdfByteRenderingSurface
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		internal PathDictionary(int width, int height)
			: this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates a new empty instance of the surface.
		/// </summary>
        internal PathDictionary()
		{
			CloneClient(0, 0, 0, 0);
		}


		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		internal PathDictionary(int x, int y, int width, int height)
		{
			CloneClient(x, y, width, height);
		}

		#endregion Constructors

		#region Methods

        /// <summary>
		/// Initializes the pixel data and the bounds of the surface.
		/// </summary>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
        internal override void CloneClient(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// Four bytes per pixel, so a 100 x 50 surface holds 20000 bytes; a zero width or
			// height gives an empty array.
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			// Bounds are stored as corners, so x = 10, width = 100 gives X1 = 10 and X2 = 110.
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		/// <summary>
		/// Initializes point array.
		/// </summary>
		/// <param name="pointCount">Point count.</param>
        internal override void InsertDatabase(int pointCount)
		{
			propStoreHeader = new MethodInfo[pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				propStoreHeader[i] = new MethodInfo(this);
			}
		}

        /// <summary>
        /// Converts RGBA colors to BGRA or ARGB depending on target platform.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte r;
            // convert rgba to argb.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Each pixel is rotated right by one byte: R G B A becomes A R G B, with alpha
                // moved to the first byte.
                r = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = r;
            }

            // if surface uses premultiplied alpha for transparent colors premultiply pixels by alpha.
            if (DisconnectNode)
            {
                byte b, g, a;
                int v;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    // Alpha is read from the first byte, which only holds after the rotation above
                    // has run.
                    a = bitmap[i];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            b = bitmap[i + 1];
                            g = bitmap[i + 2];
                            r = bitmap[i + 3];

                            // Blends the colour toward white by alpha, scaled by 256 so a shift
                            // replaces division; for a = 128 and a channel of 0, (0 + 128 * 255)
                            // >> 8 = 127.
                            v = (256 - a) * 255;
                            b = (byte)(((a * b) + v) >> 8);
                            g = (byte)(((a * g) + v) >> 8);
                            r = (byte)(((a * r) + v) >> 8);

                            // After blending, every pixel is opaque, so alpha is set to 255.
                            bitmap[i] = 255;
                            bitmap[i + 1] = b;
                            bitmap[i + 2] = g;
                            bitmap[i + 3] = r;
                        }
                    }
                }
            }
        }

        /// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PathDictionary result = new PathDictionary(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is measured from this surface's own top-left corner, so x
					// and y must lie inside Bounds and the requested rectangle must fit in the
					// source rows.
					System.Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
				}
			}

			return result;
		}

		/// <summary>
		/// Clears pixels of the surface by specified color.
		/// </summary>
		/// <param name="r">Red value in the range 0..255.</param>
		/// <param name="g">Green value in the range 0..255.</param>
		/// <param name="b">Blue value in the range 0..255.</param>
		/// <param name="a">Alpha value in the range 0..255.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		internal override void ProcessClient(System.IO.Stream stream)
		{
			int pos = 0;
			// One reused row buffer keeps each Write call to a single row of 4 * Width bytes.
			byte[] tempLine = new byte[4 * Width];
			int c;
			for (int y = 0; y < Height; y++)
			{
				pos = 4 * y * Width;
				for (c = 0; c < Width; c++)
				{
					// convert Argb to Rgba
					tempLine[4 * c] = bitmap[pos + 1];
					tempLine[4 * c + 1] = bitmap[pos + 2];
					tempLine[4 * c + 2] =  bitmap[pos + 3];
					tempLine[4 * c + 3] = bitmap[pos];
					pos += 4;
				}
				stream.Write(tempLine, 0, tempLine.Length);
			}
		}

        internal override bool GenerateOptions(int width, int height)
		{
			// Only checks that enough bytes exist, not that the shape matches, so a larger buffer
			// is reported as fitting.
			return width * height * 4 <= bitmap.Length;
		}

        internal override void ResolveDirectory(object pixels)
		{
			// The surface takes the given array as its pixel store; the cast throws if it is not a
			// byte array.
			bitmap = (byte[])pixels;
		}

		/// <summary>
		/// Copies one line of pixels into the specified array. Pixels are ordered in Rgba format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{

			// A row is Bounds.Width * 4 bytes, and exactly one row is copied regardless of count.
			int byteCountToCopy = this.Bounds.Width * 4;
			Buffer.BlockCopy(this.Bitmap, y * byteCountToCopy, buffer, offset, byteCountToCopy);
			// argb->rgba conversion.
			byte t;
			for (int i = offset; i < byteCountToCopy + offset; i += 4)
			{
				// Rotates each pixel left by one byte, turning A R G B into R G B A.
				t = buffer[i];

				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = t;
			}
		}


		#endregion Methods
	}
}
