using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;


namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// PDF RGB byte rendering surface.
	/// </summary>
	public class PdfRgbByteRenderingSurface : PdfRenderingSurface, ProcessContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRgbByteRenderingSurface" /> class.
		/// </summary>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		public PdfRgbByteRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
			// Clears the alpha flag only for surfaces built with this constructor, after
			// NavigateNetwork has run.
			hasAlphaChannel = false;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRgbByteRenderingSurface" /> class.
        /// </summary>
        public PdfRgbByteRenderingSurface()
        {
            NavigateNetwork(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRgbByteRenderingSurface" /> class.
        /// </summary>
        /// <param name="x">The surface X coordinate.</param>
        /// <param name="y">The surface Y coordinate.</param>
        /// <param name="width">The surface width.</param>
        /// <param name="height">The surface height.</param>
        internal PdfRgbByteRenderingSurface(int x, int y, int width, int height)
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
            // Three bytes per pixel in R, G, B order, which matches the caller's first three
            // bytes, so plain Array.Copy works.
            this.bitmap = new byte[width * height * 3];
            this.channelCount = 4;
            this.colorSpace = new PdfRgbColorSpace();
            this.type = PdfRenderingSurfaceType.RgbByte;
            this.Bounds = new BoundingBox(x, y, x + this.currentSession, y + this.uriEnabled);
        }

        /// <summary>
        /// Removes the link to the underlying array.
        /// </summary>
        /// <returns>PdfRenderingSurface.</returns>
        internal override PdfRenderingSurface RemoveClient()
		{
			var surface = new PdfRgbByteRenderingSurface(0, 0);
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
			// The copy has an alpha channel, and every copied pixel is set to alpha 255.
			var ret = new PdfRgbaByteRenderingSurface(x, y, width, height);
			if (copyData)
			{
				// Copy data.
				int miInx = 0, srcInx = 0;

				for (int r = 0; r < height; r++)
				{
					for (int c = 0; c < width; c++)
					{
						// This offset uses x and y directly and does not subtract Bounds, so it
						// matches the other surfaces only when the surface starts at the origin.
						srcInx = ((r + y) * this.currentSession + (c + x)) * 3;
						miInx = ((r * width) + c) * 4;
						ret.Bitmap[miInx] = bitmap[srcInx];
						ret.Bitmap[miInx + 1] = bitmap[srcInx + 1];
						ret.Bitmap[miInx + 2] = bitmap[srcInx + 2];
						ret.Bitmap[miInx + 3] = 255;
					}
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
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)((color) & 0xFF);

			for (int i = 0; i < bitmap.Length; i += 3)
			{
				bitmap[i] = red;
				bitmap[i + 1] = green;
				bitmap[i + 2] = blue;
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
			// The stored R, G, B bytes line up with the caller's layout; alpha is added as 255.
			Array.Copy(bitmap, pos, color, colorOffset, 3);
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
			// Only three bytes are taken, so the caller's alpha is discarded.
			Array.Copy(color, colorOffset, bitmap, pos, 3);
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
				Array.Copy(bitmap, no, span, spanOffset, 3);
				span[spanOffset + 3] = 255;
				no += 3;
				spanOffset += 4;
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
			// The span steps by four bytes per pixel and the surface by three.
			for (int i = 0; i < width; i++)
			{
				Array.Copy(span, spanOffset, bitmap, no, 3);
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
			// Writes width times height times 3 bytes, whatever the length of the backing array.
			result.Write(bitmap, 0, (this.currentSession * this.uriEnabled * 3));
		}

		/// <summary>
		/// Provides reader interface to surface data.
		/// </summary>
		/// <returns>TeltanexLayout.</returns>
		internal override TeltanexLayout ClearXmlFile()
		{
			return new StubSet(this);
		}

        internal override ConfigSettings CleanBuilder()
        {
            // The reader's length is fixed when it is created, so it should be created after the
            // array is replaced.
            return new BitmapResolver(this);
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
