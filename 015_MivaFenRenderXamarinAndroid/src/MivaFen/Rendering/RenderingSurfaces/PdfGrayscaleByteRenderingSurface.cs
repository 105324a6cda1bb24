using System.ComponentModel;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Renders data on double channel bitmap where one channel contains gray values and second alpha channel.
	/// </summary>
	public class PdfGrayscaleByteRenderingSurface : PdfByteRenderingSurface
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfGrayscaleByteRenderingSurface"/> class and sets dimensions of surface.
		/// </summary>
		/// <param name="width">A <see cref="System.Int32"/> that specifies width of surface.</param>
		/// <param name="height">A <see cref="System.Int32"/> that specifies height of surface.</param>
		public PdfGrayscaleByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
			hasAlphaChannel = false;
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGrayscaleByteRenderingSurface"/> class.
        /// </summary>
        public PdfGrayscaleByteRenderingSurface()
        {
            PrintDevice(0, 0, 0, 0);
        }

		internal PdfGrayscaleByteRenderingSurface(int x, int y, int width, int height)
		{
			PrintDevice(x, y, width, height);
		}

		/// <summary>
		/// Stores one grey byte per pixel even though channelCount is 2; the alpha channel is
		/// synthesised as 255 on reads.
		/// </summary>
		internal override void PrintDevice(int x, int y, int width, int height)
		{
			managerInitialized = width;
			idPosition = height;
			bitmap = new byte[width * height];
			channelCount = 2;
			colorSpace = new PdfGrayColorSpace();
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + managerInitialized, y + idPosition);
		}

		internal override PdfRenderingSurface OrderWindow()
		{
			PdfGrayscaleByteRenderingSurface pdfGrayscaleByteRenderingSurface = new PdfGrayscaleByteRenderingSurface(0, 0);
			pdfGrayscaleByteRenderingSurface.bitmap = bitmap;
			return pdfGrayscaleByteRenderingSurface;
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
			NChannelRenderingSurface nChannelRenderingSurface = new NChannelRenderingSurface(x, y, width, height, 2);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					for (int j = 0; j < width; j++)
					{
						nChannelRenderingSurface.Bitmap[(i * width + j) * 2] = bitmap[(y - Bounds.Y1 + i) * managerInitialized + (x - Bounds.X1 + j)];
						nChannelRenderingSurface.Bitmap[(i * width + j) * 2 + 1] = 255;
					}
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
			color[colorOffset] = bitmap[y * managerInitialized + x];
			color[colorOffset + 1] = byte.MaxValue;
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
			bitmap[y * managerInitialized + x] = color[colorOffset];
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
			for (int i = 0; i < width; i++)
			{
				span[spanOffset] = bitmap[y * managerInitialized + x + i];
				span[spanOffset + 1] = byte.MaxValue;
				spanOffset += 2;
			}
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
			for (int i = 0; i < width; i++)
			{
				bitmap[y * managerInitialized + x + i] = span[spanOffset];
				spanOffset += 2;
			}
		}

		/// <summary>
		/// Writes only width*height bytes, so a larger buffer set through BuildSolution is
		/// truncated.
		/// </summary>
		internal override void IncreasePlugin(Stream stream)
		{
			stream.Write(bitmap, 0, managerInitialized * idPosition);
		}

		internal override bool PrintEditor(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

		internal override void BuildSolution(object data)
		{
			bitmap = (byte[])data;
		}

		/// <summary>
		/// Returns this when the bounds match exactly; otherwise it copies the sub-rectangle, which
		/// must lie inside Bounds.
		/// </summary>
		internal PdfGrayscaleByteRenderingSurface NavigateActivator(BoundingBox bounds)
		{
			if (bounds.X1 == Bounds.X1)
			{
				if (bounds.Y1 == Bounds.Y1 && bounds.X2 == Bounds.X2 && bounds.Y2 == Bounds.Y2)
				{
					return this;
				}
			}
			PdfGrayscaleByteRenderingSurface result = new PdfGrayscaleByteRenderingSurface(bounds.Width, bounds.Height);
			int height = bounds.Height;
			int width = bounds.Width;
			int offsetY = bounds.Y1 - Bounds.Y1;
			for (int i = 0; i < height; i++)
			{
				System.Buffer.BlockCopy(bitmap, (i + offsetY) * Bounds.Width + bounds.X1 - Bounds.X1, result.bitmap, i * width, width);
			}
			return result;
		}

		/// <summary>
		/// Multiplies two grey masks over the region bounds, which must lie inside both surfaces.
		/// Zero and 255 short-circuit exactly; otherwise 200*200 gives (255+40000)&gt;&gt;8 = 157.
		/// </summary>
		internal PdfGrayscaleByteRenderingSurface DeleteCommand(PdfGrayscaleByteRenderingSurface other, BoundingBox bounds)
		{
			int height = bounds.Height;
			int width = bounds.Width;
			PdfGrayscaleByteRenderingSurface result = new PdfGrayscaleByteRenderingSurface(width, height);
			int offsetX = bounds.X1 - Bounds.X1;
			int offsetY = bounds.Y1 - Bounds.Y1;
			int width2 = Bounds.Width;
			int otherOffsetX = bounds.X1 - other.Bounds.X1;
			int otherOffsetY = bounds.Y1 - other.Bounds.Y1;
			int width3 = other.Width;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					int otherRow = i + otherOffsetY;
					int otherColumn = j + otherOffsetX;
					int row = i + offsetY;
					int column = j + offsetX;
					if (bitmap[row * width2 + column] == 0 || other.bitmap[otherRow * width3 + otherColumn] == 0)
						result.Bitmap[i * width + j] = 0;
					else if (bitmap[row * width2 + column] == byte.MaxValue)
						result.Bitmap[i * width + j] = other.bitmap[otherRow * width3 + otherColumn];
					else if (other.bitmap[otherRow * width3 + otherColumn] == byte.MaxValue)
						result.Bitmap[i * width + j] = bitmap[row * width2 + column];
					else
						result.Bitmap[i * width + j] = (byte)(255 + bitmap[row * width2 + column] * other.bitmap[otherRow * width3 + otherColumn] >> 8);
				}
			}
			return result;
		}

		/// <summary>
		/// Reads line from rendered image.
		/// </summary>
		/// <param name="y">A <see cref="System.Int32"/> that specifies y position of line.</param>
		/// <param name="buffer">A <see cref="System.Byte"/>[] that will contain line data.</param>
		/// <param name="offset">A <see cref="System.Int32"/> that specifies offset in buffer.</param>
		/// <param name="count">A <see cref="System.Int32"/> that specifies count of data to read.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int width = Bounds.Width;
			System.Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);
		}
	}
}
