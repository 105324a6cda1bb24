using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;


namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents the PDF ARGB byte rendering surface.
	/// </summary>
	public class PdfArgbByteRenderingSurface : PdfRenderingSurface, ProcessContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfArgbByteRenderingSurface" /> class.
		/// </summary>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		public PdfArgbByteRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfArgbByteRenderingSurface" /> class.
        /// </summary>
        public PdfArgbByteRenderingSurface()
        {
            NavigateNetwork(0, 0, 0, 0);
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="PdfArgbByteRenderingSurface" /> class.
		/// </summary>
		/// <param name="x">The surface X coordinate.</param>
		/// <param name="y">The surface Y coordinate.</param>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		internal PdfArgbByteRenderingSurface(int x, int y, int width, int height)
		{
			this.NavigateNetwork(x, y, width, height);
		}

		private byte[] bitmap;

		/// <summary>
		/// Gets the underlying byte array used for rendering.
		/// </summary>
		public byte[] Bitmap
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
            this.hasAlphaChannel = true;
            this.currentSession = width;
            this.uriEnabled = height;
            // Four bytes per pixel stored as A, R, G, B; a 3 by 2 surface takes 24 bytes.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.colorSpace = new PdfRgbColorSpace();
            this.type = PdfRenderingSurfaceType.ArgbByte;
            // Bounds place the surface in page space; a surface at (10, 20) of size 3 by 2 spans
            // (10, 20) to (13, 22).
            this.Bounds = new BoundingBox(x, y, x + this.currentSession, y + this.uriEnabled);
        }

        /// <summary>
        /// Removes the link to the underlying array.
        /// </summary>
        /// <returns>PdfRenderingSurface.</returns>
        internal override PdfRenderingSurface RemoveClient()
		{
			// The returned surface shares this byte array rather than copying it, so writes
			// through either one show in both.
			var surface = new PdfArgbByteRenderingSurface(0, 0);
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
			var ret = new PdfArgbByteRenderingSurface(x, y, width, height);
			if (copyData)
			{
				// Copy data.
				for (int r = 0; r < height; r++)
				{
					// The source offset subtracts Bounds.X1 and Bounds.Y1 because x and y are in
					// page space while the array starts at the surface origin; the region must lie
					// inside this surface or Array.Copy throws.
					Array.Copy(bitmap, ((y - Bounds.Y1 + r) * this.currentSession + (x - Bounds.X1)) * 4, ret.bitmap, r * width * 4, width * 4);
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
			// The int colour is read as 0xAARRGGBB, and the bytes are stored in that same A, R, G,
			// B order.
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)((color) & 0xFF);

			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = alpha;
				bitmap[i + 1] = red;
				bitmap[i + 2] = green;
				bitmap[i + 3] = blue;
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
			// The caller's colour layout is R, G, B, A, so alpha moves from the first stored byte
			// to the last.
			int pos = 4 * (y * this.currentSession + x);
			color[colorOffset] = bitmap[pos + 1];
			color[colorOffset + 1] = bitmap[pos + 2];
			color[colorOffset + 2] = bitmap[pos + 3];
			color[colorOffset + 3] = bitmap[pos];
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
			int pos = 4 * (y * this.currentSession + x);
			// This is the reverse of GetPixel: the caller's R, G, B, A becomes stored A, R, G, B.
			bitmap[pos] = color[colorOffset + 3];
			bitmap[pos + 1] = color[colorOffset];
			bitmap[pos + 2] = color[colorOffset + 1];
			bitmap[pos + 3] = color[colorOffset + 2];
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
			// Each span pixel takes four bytes in both the surface and the caller array, so both
			// offsets step by 4.
			int no = 4 * (y * this.currentSession + x);
			for (int i = 0; i < width; i++)
			{
				span[spanOffset] = bitmap[no + 1];
				span[spanOffset + 1] = bitmap[no + 2];
				span[spanOffset + 2] = bitmap[no + 3];
				span[spanOffset + 3] = bitmap[no];

				spanOffset += 4;
				no += 4;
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
			int no = 4 * (y * this.currentSession + x);
			// A width of zero or less writes nothing.
			while (width-- > 0)
			{
				bitmap[no] = span[spanOffset + 3];
				bitmap[no + 1] = span[spanOffset];
				bitmap[no + 2] = span[spanOffset + 1];
				bitmap[no + 3] = span[spanOffset + 2];

				spanOffset += 4;
				no += 4;
			}
		}

		/// <summary>
		/// Stores bitmap data to stream in PNG-compatible format.
		/// </summary>
		/// <param name="result">The output stream.</param>
		internal override void CloseAddin(Stream result)
		{
			int offset = 0;
			// A single row buffer is reused for every row, so memory use stays at one row however
			// tall the surface is.
			var line = new byte[4 * this.currentSession];

			for (int i = 0; i < uriEnabled; i++)
			{
				// build row with data re-positioned for PNG ARGB decoders
				offset = 4 * i * this.currentSession;
				for (int r = 0; r < this.currentSession; r++)
				{
					line[4 * r] = bitmap[offset + 1];
					line[4 * r + 1] = bitmap[offset + 2];
					line[4 * r + 2] = bitmap[offset + 3];
					line[4 * r + 3] = bitmap[offset];

					offset += 4;
				}
				// Rows are written one after another with no filter byte or header, so the stream
				// carries only raw R, G, B, A pixels.
				result.Write(line, 0, line.Length);
			}
		}

		/// <summary>
		/// Provides reader interface to surface data.
		/// </summary>
		/// <returns>TeltanexLayout.</returns>
		internal override TeltanexLayout ClearXmlFile()
		{
			return new LineService(this);
		}

        internal override ConfigSettings CleanBuilder()
        {
            return new LineService(this);
        }

        internal override bool ChangeLine(int width, int height)
        {
            // True when an array of this length can hold a width by height surface at four bytes
            // per pixel.
            return width * height * 4 <= this.bitmap.Length;
        }

        internal override void ShowAction(object data)
        {
            // Replaces the backing array without changing width, height or Bounds, so the new
            // array must be large enough; ChangeLine checks this.
            this.bitmap = (byte[])data;
        }
    }
}
