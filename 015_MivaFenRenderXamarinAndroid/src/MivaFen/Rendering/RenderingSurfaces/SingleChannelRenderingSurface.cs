using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Renders data on single channel bitmap.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SingleChannelRenderingSurface : PdfByteRenderingSurface
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SingleChannelRenderingSurface"/> class and sets dimensions of surface.
		/// </summary>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of surface.</param>
		/// <param name="height">A <see cref="System.Int32"/> that specifies height of surface.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SingleChannelRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {

		}
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleChannelRenderingSurface"/> class and sets dimensions of surface.
        /// </summary>
        /// <param name="x">A <see cref="System.Int32"/> that specifies absolute x position.</param>
        /// <param name="y">A <see cref="System.Int32"/> that specifies absolute y position.</param>
        /// <param name="width">A <see cref="System.Int32"/> that specifies width of surface.</param>
        /// <param name="height">A <see cref="System.Int32"/> that specifies height of surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public SingleChannelRenderingSurface(int x, int y, int width, int height)
		{
			managerInitialized = width;
			idPosition = height;
			bitmap = new byte[width * height];
			channelCount = 1;
			colorSpace = new PdfGrayColorSpace();
			Bounds = new BoundingBox(x, y, x + managerInitialized, y + idPosition);
		}

		/// <summary>
		/// Shares the pixel array with this surface, so writes through either are visible to both.
		/// </summary>
		internal override PdfRenderingSurface OrderWindow()
		{
			SingleChannelRenderingSurface singleChannelRenderingSurface = new SingleChannelRenderingSurface(0, 0);
			singleChannelRenderingSurface.bitmap = bitmap;
			return singleChannelRenderingSurface;
		}

		/// <summary>
		/// Creates compatible surface.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of surface.</param>
		/// <param name="height">A <see cref="System.Int32"/> that specifies height of surface.</param>
		/// <param name="copyData">A <see cref="System.Boolean"/> that specifies if pixel data is copied.</param>
		/// <returns>A <see cref="PdfRenderingSurface"/> with specified dimensions.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			SingleChannelRenderingSurface singleChannelRenderingSurface = new SingleChannelRenderingSurface(x, y, width, height);
			if (copyData)
			{
				// The region must lie inside Bounds; each row copies width bytes from the source
				// stride.
				for (int i = 0; i < height; i++)
				{
					System.Array.Copy(bitmap, (y - Bounds.Y1 + i) * managerInitialized + (x - Bounds.X1), singleChannelRenderingSurface.bitmap, i * width, width);
				}
			}
			return singleChannelRenderingSurface;
		}
		/// <summary>
		/// Clears surface with specified color.
		/// </summary>
		/// <param name="r">A <see cref="System.Byte"/> that specifies red component.</param>
		/// <param name="g">A <see cref="System.Byte"/> that specifies green component.</param>
		/// <param name="b">A <see cref="System.Byte"/> that specifies blue component.</param>
		/// <param name="a">A <see cref="System.Byte"/> that specifies alpha component.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = gray;
			}
		}
		/// <summary>
		/// Gets color of specified pixel from surface.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="color">A <see cref="params System.Byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="colorOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override int GetPixel(int x, int y, byte[] color, int colorOffset)
		{
			color[colorOffset] = bitmap[y * managerInitialized + x];
			return channelCount;
		}
		/// <summary>
		/// Sets color of specified pixel.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="color">A <see cref="params System.Byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="colorOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetPixel(int x, int y, byte[] color, int colorOffset)
		{
			bitmap[y * managerInitialized + x] = color[colorOffset];
		}
		/// <summary>
		/// Gets colors of pixels from surface.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of span.</param>
		/// <param name="span">A <see cref="params System.Byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="spanOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			System.Array.Copy(bitmap, y * managerInitialized + x, span, spanOffset, width);
		}
		/// <summary>
		/// Sets colors of pixels of surface.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of span.</param>
		/// <param name="span">A <see cref="params System.Byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="spanOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			System.Array.Copy(span, spanOffset, bitmap, y * managerInitialized + x, width);
		}

		internal override void IncreasePlugin(Stream stream)
		{
			stream.Write(bitmap, 0, bitmap.Length);
		}

		internal override bool PrintEditor(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

		internal override void BuildSolution(object data)
		{
			bitmap = (byte[])data;
		}
	}
}
