using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Renders data on multi channel bitmap.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NChannelRenderingSurface : PdfByteRenderingSurface
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NChannelRenderingSurface"/> class and sets dimensions of surface.
		/// </summary>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of surface.</param>
		/// <param name="height">A <see cref="System.Int32"/> that specifies height of surface.</param>
		/// <param name="channelCount">A <see cref="System.Int32"/> that specifies number of channels that surface contains</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NChannelRenderingSurface(int width, int height, int channelCount)
            : this(0, 0, width, height, channelCount)
        {

		}
        /// <summary>
        /// Initializes a new instance of the <see cref="NChannelRenderingSurface"/> class and sets dimensions of surface.
        /// </summary>
        /// <param name="x">A <see cref="System.Int32"/> that specifies absolute x position.</param>
        /// <param name="y">A <see cref="System.Int32"/> that specifies absolute y position.</param>
        /// <param name="width">A <see cref="System.Int32"/> that specifies width of surface.</param>
        /// <param name="height">A <see cref="System.Int32"/> that specifies height of surface.</param>
        /// <param name="channelCount">A <see cref="System.Int32"/> that specifies number of channels that surface contains</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public NChannelRenderingSurface(int x, int y, int width, int height, int channelCount)
		{
			managerInitialized = width;
			idPosition = height;
			bitmap = new byte[width * height * channelCount];
			this.channelCount = channelCount;
			// Five channels get a CMYK colour space and two get grey; any other count leaves
			// colorSpace unset.
			if (channelCount == 5)
				colorSpace = new PdfCmykColorSpace();

			else if (channelCount == 2)
				colorSpace = new PdfGrayColorSpace();

			Bounds = new BoundingBox(x, y, x + managerInitialized, y + idPosition);
		}

		/// <summary>
		/// Shares the pixel array; the returned surface's own fields describe a 0x0 single-channel
		/// surface.
		/// </summary>
		internal override PdfRenderingSurface OrderWindow()
		{
			NChannelRenderingSurface nChannelRenderingSurface = new NChannelRenderingSurface(0, 0, 1);
			nChannelRenderingSurface.bitmap = bitmap;
			return nChannelRenderingSurface;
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
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			NChannelRenderingSurface nChannelRenderingSurface = new NChannelRenderingSurface(x, y, width, height, channelCount);
			if (copyData)
			{
				// The region must lie inside Bounds; the row offset is relative to Bounds.X1/Y1
				// and scaled by channelCount.
				for (int i = 0; i < height; i++)
				{
					System.Array.Copy(bitmap, ((y - Bounds.Y1 + i) * managerInitialized + (x - Bounds.X1)) * channelCount, nChannelRenderingSurface.bitmap, i * width * channelCount, width * channelCount);
				}
			}
			return nChannelRenderingSurface;
		}
		/// <summary>
		/// Clears surface with specified color.
		/// </summary>
		/// <param name="r">A <see cref="byte"/> that specifies red component.</param>
		/// <param name="g">A <see cref="byte"/> that specifies green component.</param>
		/// <param name="b">A <see cref="byte"/> that specifies blue component.</param>
		/// <param name="a">A <see cref="byte"/> that specifies alpha component.</param>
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
		/// <param name="color">A <see cref="params byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="colorOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override int GetPixel(int x, int y, byte[] color, int colorOffset)
		{
			int sourceIndex = (y * managerInitialized + x) * channelCount;
			System.Array.Copy(bitmap, sourceIndex, color, colorOffset, channelCount);
			return channelCount;
		}
		/// <summary>
		/// Sets color of specified pixel.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="color">A <see cref="params byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="colorOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetPixel(int x, int y, byte[] color, int colorOffset)
		{
			int destIndex = (y * managerInitialized + x) * channelCount;
			System.Array.Copy(color, colorOffset, bitmap, destIndex, channelCount);
		}
		/// <summary>
		/// Gets colors of pixels from surface.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of span.</param>
		/// <param name="span">A <see cref="params byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="spanOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			int sourceIndex = (y * managerInitialized + x) * channelCount;
			System.Array.Copy(bitmap, sourceIndex, span, spanOffset, width * channelCount);
		}
		/// <summary>
		/// Sets colors of pixels of surface.
		/// </summary>
		/// <param name="x">A <see cref="System.Int32"/> that specifies x position.</param>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position.</param>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of span.</param>
		/// <param name="span">A <see cref="params byte[]"/> that contains color values of specified pixel.</param>
		/// <param name="spanOffset">A <see cref="System.Int32"/> that specifies offset in color array.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			int destIndex = (y * managerInitialized + x) * channelCount;
			System.Array.Copy(span, spanOffset, bitmap, destIndex, width * channelCount);
		}

		internal override void IncreasePlugin(Stream stream)
		{
			stream.Write(bitmap, 0, bitmap.Length);
		}

		internal override bool PrintEditor(int width, int height)
		{
			return width * height * channelCount <= bitmap.Length;
		}

		internal override void BuildSolution(object data)
		{
			bitmap = (byte[])data;
		}
	}
}
