using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;


namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents PDF Black/White rendering surface.
	/// </summary>
	public class PdfBlackWhiteByteRenderingSurface : PdfRenderingSurface, ProcessContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBlackWhiteByteRenderingSurface" /> class.
		/// </summary>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		public PdfBlackWhiteByteRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBlackWhiteByteRenderingSurface" /> class.
        /// </summary>
        public PdfBlackWhiteByteRenderingSurface()
        {
            NavigateNetwork(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBlackWhiteByteRenderingSurface" /> class.
        /// </summary>
        /// <param name="x">The surface X coordinate.</param>
        /// <param name="y">The surface Y coordinate.</param>
        /// <param name="width">The surface width.</param>
        /// <param name="height">The surface height.</param>
        internal PdfBlackWhiteByteRenderingSurface(int x, int y, int width, int height)
		{
			this.NavigateNetwork(x, y, width, height);
		}

		private byte[] bitmap;
		/// <summary>
		/// Never null after initialisation: the setter refuses null and NavigateNetwork always
		/// assigns a filter.
		/// </summary>
		private PdfBinarizationFilter binarizationFilter;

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
		/// Gets or sets PdfBinarizationFilter. Default is PdfFloydSteinbergDitheringFilter.
		/// </summary>
		public PdfBinarizationFilter BinarizationFilter
		{
			get { return binarizationFilter; }
			set
			{
				if (value == null)
				{
					// The exception message comes from a lookup by number.
					throw new ArgumentNullException(TemplateStack.EditDisk(925));
				}
				this.binarizationFilter = value;
			}
		}

        /// <summary>
        /// The surface initialize implementation.
        /// </summary>
        internal override void NavigateNetwork(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = false;
            // Each call to NavigateNetwork replaces any filter set earlier with a new
            // Floyd-Steinberg filter.
            this.binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            this.currentSession = width;
            this.uriEnabled = height;
            // One bit per pixel, with each row rounded up to whole bytes; width 10 needs 2 bytes
            // per row, so a height of 3 needs 6 bytes.
            this.bitmap = new byte[((width + 7) / 8) * height];
            // One channel, since the surface holds grey levels reduced to black or white.
            this.channelCount = 1;
            this.colorSpace = new PdfGrayColorSpace();
            this.type = PdfRenderingSurfaceType.BlackWhiteByte;
            this.Bounds = new BoundingBox(x, y, x + this.currentSession, y + this.uriEnabled);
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
			// Returns a surface with two channels rather than another black-and-white one;
			// copyData is ignored, so no pixels are carried over.
			return new NChannelRenderingSurface(x, y, width, height, 2);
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
				// Only the low byte of the colour is used, and it fills whole bytes, so each byte
				// sets eight pixels at once.
				bitmap[i] = (byte)color;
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
			// Returns 0 channels and leaves the colour array untouched.
			return 0;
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
			//not implemented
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
			//not implemented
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
			//not implemented
		}

		/// <summary>
		/// Stores raw bitmap data to stream.
		/// </summary>
		/// <param name="result">The output stream.</param>
		internal override void CloseAddin(Stream result)
		{
			// Writes the packed bits as stored, row padding included.
			result.Write(bitmap, 0, bitmap.Length);
		}

		/// <summary>
		/// Provides reader interface to surface data.
		/// </summary>
		/// <returns>TeltanexLayout.</returns>
		internal override TeltanexLayout ClearXmlFile()
		{
			// No reader is offered for this surface; callers must be ready for null.
			return null;
		}

        internal override ConfigSettings CleanBuilder()
        {
            return new ViewStream(this);
        }

        internal override bool ChangeLine(int width, int height)
        {
            // The same per-row byte rounding as the allocation.
            return ((width + 7) / 8) * height <= this.bitmap.Length;
        }

        internal override void ShowAction(object data)
        {
            this.bitmap = (byte[])data;
        }
    }
}
