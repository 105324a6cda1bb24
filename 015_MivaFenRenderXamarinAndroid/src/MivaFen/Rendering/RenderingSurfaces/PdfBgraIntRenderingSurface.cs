using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;


namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents PDF BGRA int rendering surface.
	/// </summary>
	public class PdfBgraIntRenderingSurface : PdfRenderingSurface, ActivatorEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBgraIntRenderingSurface" /> class.
		/// </summary>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		public PdfBgraIntRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBgraIntRenderingSurface" /> class.
        /// </summary>
        public PdfBgraIntRenderingSurface()
        {
            this.NavigateNetwork(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBgraIntRenderingSurface" /> class.
        /// </summary>
        /// <param name="x">The surface X coordinate.</param>
        /// <param name="y">The surface Y coordinate.</param>
        /// <param name="width">The surface width.</param>
        /// <param name="height">The surface height.</param>
        internal PdfBgraIntRenderingSurface(int x, int y, int width, int height)
		{
			this.NavigateNetwork(x, y, width, height);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBgraIntRenderingSurface" /> class.
		/// </summary>
		/// <param name="customBitmap">The custom underlying bitmap.</param>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		/// <param name="x">The surface X coordinate.</param>
		/// <param name="y">The surface Y coordinate.</param>
		internal PdfBgraIntRenderingSurface(int[] customBitmap, int x, int y, int width, int height)
		{
			// A supplied array is used as the backing store directly, so the caller and the
			// surface share the pixels.
			this.CloseCondition(customBitmap, x, y, width, height);
		}

		private int[] bitmap;

		/// <summary>
		/// Gets the underlying integer values array.
		/// </summary>
		public int[] Bitmap
		{
			get
			{
				return this.bitmap;
			}
		}

        /// <summary>
        /// The surface initialize implementation.
        /// </summary>
        internal override void NavigateNetwork(int x, int y, int width, int height)
        {
            this.CloseCondition(null, x, y, width, height);
        }

        /// <summary>
        /// The surface initialize implementation.
        /// </summary>
        internal void CloseCondition(int[] customBitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.currentSession = width;
            this.uriEnabled = height;
            this.bitmap = customBitmap;

            if (customBitmap == null)
            {
                // One int per pixel; only a null array is replaced, so a supplied array is never
                // size-checked here.
                this.bitmap = new int[width * height];
            }

            this.channelCount = 4;
            this.colorSpace = new PdfRgbColorSpace();
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + this.currentSession, y + this.uriEnabled);
        }

        /// <summary>
        /// Removes the link to the underlying array.
        /// </summary>
        /// <returns>PdfRenderingSurface.</returns>
        internal override PdfRenderingSurface RemoveClient()
		{
			var surface = new PdfBgraIntRenderingSurface(0, 0);
			surface.bitmap = bitmap;
			return surface;
		}

		/// <summary>
		/// Creates new surface compatible with this one.
		/// </summary>
		/// <param name="x">The surface X coordinate.</param>
		/// <param name="y">The surface Y coordinate.</param>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		/// <param name="copyData">Whether to copy existing data.</param>
		/// <returns>PdfRenderingSurface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var ret = new PdfBgraIntRenderingSurface(x, y, width, height);
			if (copyData)
			{
				// Copy data.
				for (int r = 0; r < height; r++)
				{
					// The offsets count ints, not bytes, because each pixel is one int.
					Array.Copy(bitmap, (y - Bounds.Y1 + r) * this.currentSession + (x - Bounds.X1), ret.bitmap, r * width, width);
				}
			}

			return ret;
		}

		/// <summary>
		/// Clears entire surface with single color.
		/// </summary>
		/// <param name="color">The color.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(int color)
		{
			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = color;
			}
		}

		/// <summary>
		/// Gets the pixel at the specified location.
		/// </summary>
		/// <param name="x">The X surface coordinate.</param>
		/// <param name="y">The Y surface coordinate.</param>
		/// <param name="color">The color array.</param>
		/// <param name="colorOffset">The color offset.</param>
		/// <returns>System.Int32.</returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override int GetPixel(int x, int y, byte[] color, int colorOffset)
		{
			int value = bitmap[(y * this.currentSession + x)];
			// The caller gets R, G, B, A from bits 8, 16, 24 and 0, so the int is stored as
			// 0xBBGGRRAA.
			color[colorOffset] = (byte)((value >> 8) & 0xFF);
			color[colorOffset + 1] = (byte)((value >> 16) & 0xFF);
			color[colorOffset + 2] = (byte)((value >> 24) & 0xFF);
			color[colorOffset + 3] = (byte)((value) & 0xFF);
			return channelCount;
		}

		/// <summary>
		/// Sets the pixel at the specified location.
		/// </summary>
		/// <param name="x">The X surface coordinate.</param>
		/// <param name="y">The Y surface coordinate.</param>
		/// <param name="color">The color array.</param>
		/// <param name="colorOffset">The color offset.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetPixel(int x, int y, byte[] color, int colorOffset)
		{
			// This packs the value the way GetPixel unpacks it; a blue value of 128 or more sets
			// the sign bit, which does no harm.
			int a = (color[colorOffset + 2] << 24) + (color[colorOffset + 1] << 16) + (color[colorOffset] << 8) + (color[colorOffset + 3]);
			bitmap[(y * this.currentSession + x)] = a;
		}

		/// <summary>
		/// Gets the span of pixels at the specified location.
		/// </summary>
		/// <param name="x">The X surface coordinate.</param>
		/// <param name="y">The Y surface coordinate.</param>
		/// <param name="width">The width of span in pixels.</param>
		/// <param name="span">The color array.</param>
		/// <param name="spanOffset">The colors array offset.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			for (int i = 0; i < width; i++)
			{
				GetPixel(x + i, y, span, spanOffset);
				spanOffset += 4; // go 4 bytes forward
			}
		}

		/// <summary>
		/// Sets the span of pixels at the specified location.
		/// </summary>
		/// <param name="x">The X surface coordinate.</param>
		/// <param name="y">The Y surface coordinate.</param>
		/// <param name="width">The width of span in pixels.</param>
		/// <param name="span">The color array.</param>
		/// <param name="spanOffset">The colors array offset.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			var i = 0;
			while (width-- > 0)
			{
				// Each pixel is four bytes in the span, so the i-th pixel starts at spanOffset + i
				// * 4.
				SetPixel(x + i, y, span, spanOffset + i * 4); // i * 4 with for 4 bytes of color
				i++;
			}
		}

		/// <summary>
		/// Stores bitmap data to stream in PNG-compatible format.
		/// </summary>
		/// <param name="result">The output stream.</param>
		internal override void CloseAddin(Stream result)
		{
            // Works in chunks of at most 8192 pixels; each pixel is four bytes, so one chunk fills
            // the 32768-byte buffer exactly.
            var zoom = Math.Min(8192, this.bitmap.Length);
            // This counts pixels, not bytes, despite its name; 20000 pixels are written as chunks
            // of 8192, 8192 and 3616.
            var bytesLeft = this.bitmap.Length;
            var offset = 0;
			int count = 0;
			var buf = new byte[32768];
			while (bytesLeft > 0)
			{
				count = 0;
				for (int i = 0; i < zoom; i++)
				{
					// Bytes are written in R, G, B, A order, the same order GetPixel returns.
					buf[4 * count] = (byte)((this.bitmap[offset] >> 8) & 0xFF);
					buf[4 * count + 1] = (byte)((this.bitmap[offset] >> 16) & 0xFF);
					buf[4 * count + 2] = (byte)((this.bitmap[offset] >> 24) & 0xFF);
					buf[4 * count + 3] = (byte)((this.bitmap[offset]) & 0xFF);
					offset++;
					count++;
				}

				result.Write(buf, 0, count * 4);

				bytesLeft -= zoom;
                zoom = Math.Min(8192, bytesLeft);

			}
		}

		/// <summary>
		/// Provides reader interface to surface data.
		/// </summary>
		/// <returns>TeltanexLayout.</returns>
		internal override TeltanexLayout ClearXmlFile()
		{
			return new BitmapLoader(this);
		}

        internal override ConfigSettings CleanBuilder()
        {
            return new BitmapLoader(this);
        }

        internal override bool ChangeLine(int width, int height)
        {
            // Counts ints, since the array holds one element per pixel.
            return width * height <= this.bitmap.Length;
        }

        internal override void ShowAction(object data)
        {
            this.bitmap = (int[])data;
        }
    }
}
