using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;


namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// PDF BGR byte rendering surface.
	/// </summary>
	public class PdfBgrByteRenderingSurface : PdfRenderingSurface, ProcessContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBgrByteRenderingSurface" /> class.
		/// </summary>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		public PdfBgrByteRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
			// This runs after NavigateNetwork, so the flag is false only for surfaces built with
			// this constructor.
			hasAlphaChannel = false;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBgrByteRenderingSurface" /> class.
        /// </summary>
        public PdfBgrByteRenderingSurface()
        {
            NavigateNetwork(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBgrByteRenderingSurface" /> class.
        /// </summary>
        /// <param name="x">The surface X coordinate.</param>
        /// <param name="y">The surface Y coordinate.</param>
        /// <param name="width">The surface width.</param>
        /// <param name="height">The surface height.</param>
        internal PdfBgrByteRenderingSurface(int x, int y, int width, int height)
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
            this.currentSession = width;
            this.uriEnabled = height;
            // Three bytes per pixel stored as B, G, R, while pixel calls still trade four bytes
            // because channelCount is 4.
            this.bitmap = new byte[width * height * 3];
            this.channelCount = 4;
            this.colorSpace = new PdfRgbColorSpace();
            this.type = PdfRenderingSurfaceType.BgrByte;
            this.Bounds = new BoundingBox(x, y, x + this.currentSession, y + this.uriEnabled);
        }

        /// <summary>
        /// Removes the link to the underlying array.
        /// </summary>
        /// <returns>PdfRenderingSurface.</returns>
        internal override PdfRenderingSurface RemoveClient()
		{
			var surface = new PdfBgrByteRenderingSurface(0, 0);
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
			// The copy is a four-channel surface, so pixels move through a four-byte row buffer
			// instead of a straight array copy.
			var ret = new PdfBgraByteRenderingSurface(x, y, width, height);
			if (copyData)
			{
				// Copy data.
				var line = new byte[4 * width];
				for (int r = 0; r < height; r++)
				{
					// Rows are read in this surface's own coordinates, so the page-space offset is
					// removed first.
					GetSpan(x - Bounds.X1, y - Bounds.Y1 + r, width, line, 0);
					ret.SetSpan(0, r, width, line, 0);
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
			// Alpha is ignored; blue goes into the first byte of each group of three.
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)((color) & 0xFF);

			for (int i = 0; i < bitmap.Length; i += 3)
			{
				bitmap[i] = blue;
				bitmap[i + 1] = green;
				bitmap[i + 2] = red;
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
			int pos = 3 * (y * this.currentSession + x);
			// Stored B, G, R is returned as R, G, B with an opaque alpha of 255.
			color[colorOffset] = bitmap[pos + 2];
			color[colorOffset + 1] = bitmap[pos + 1];
			color[colorOffset + 2] = bitmap[pos];
			color[colorOffset + 3] = 255;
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
			int pos = 3 * (y * this.currentSession + x);
			// Alpha from the caller is dropped because only three bytes per pixel are stored.
			bitmap[pos] = color[colorOffset + 2];
			bitmap[pos + 1] = color[colorOffset + 1];
			bitmap[pos + 2] = color[colorOffset];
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
			int no = 3 * (y * this.currentSession + x);
			for (int i = 0; i < width; i++)
			{
				span[spanOffset] = bitmap[no + 2];
				span[spanOffset + 1] = bitmap[no + 1];
				span[spanOffset + 2] = bitmap[no];
				span[spanOffset + 3] = 255;

				spanOffset += 4;
				// The surface moves three bytes per pixel while the span moves four.
				no += 3;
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
			int no = 3 * (y * this.currentSession + x);
			while (width-- > 0)
			{
				bitmap[no] = span[spanOffset + 2];
				bitmap[no + 1] = span[spanOffset + 1];
				bitmap[no + 2] = span[spanOffset];

				spanOffset += 4;
				no += 3;
			}
		}

		/// <summary>
		/// Stores raw bitmap data to stream.
		/// </summary>
		/// <param name="result">The output stream.</param>
		internal override void CloseAddin(Stream result)
		{
			// Writes exactly width times height times 3 bytes, even when the array assigned
			// through ShowAction is longer.
			result.Write(this.bitmap, 0, (this.currentSession * this.uriEnabled * 3));
		}

		/// <summary>
		/// Provides reader interface to surface data.
		/// </summary>
		/// <returns>TeltanexLayout.</returns>
		internal override TeltanexLayout ClearXmlFile()
		{
			return new TeltanexList(this);
		}

        internal override ConfigSettings CleanBuilder()
        {
            return new OptionsAttribute(this);
        }

        internal override bool ChangeLine(int width, int height)
        {
            // Three bytes per pixel; a larger array is accepted.
            return width * height * 3 <= this.bitmap.Length;
        }

        internal override void ShowAction(object data)
        {
            this.bitmap = (byte[])data;
        }
    }
}
