/*
 * Provides three byte-backed rendering surfaces that differ only in pixel layout.
 * AssistantSerializer keeps four bytes per pixel in one array, SelectionSerializer two bytes per
 * pixel (gray, then alpha) in one array, and ViewList two bytes per pixel with one array per scan
 * line. Each sizes its storage from width, height and bytes per pixel, and its copy, clear,
 * capacity and alpha methods index with that same stride, so a layout change must be made in all
 * of them together.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Four-byte-per-pixel surface; after ConvertFromRgba the alpha byte sits at offset 0, and
	/// ViewTreeNode and ReadProcessedImageLine move it back to the end on output.
	/// </summary>
	internal class AssistantSerializer : PdfByteRenderingSurface
	{
		#region Constructors: Internal

		internal AssistantSerializer(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal AssistantSerializer()
		{
			PublishBookmark(0, 0, 0, 0);
		}

		internal AssistantSerializer(int x, int y, int width, int height)
		{
			PublishBookmark(x, y, width, height);
		}

		#endregion

		#region Methods: Internal

		internal override void PublishBookmark(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// Example: 100 by 50 gives 20000 bytes, all zero.
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void SelectComponent(int count)
		{
			nodeCollection = new StreamSet[count];
			for (int i = 0; i < count; i++)
			{
				nodeCollection[i] = new StreamSet(this);
			}
		}

		public override void ConvertFromRgba()
		{
			byte tmp;
			// Rotates each pixel right by one byte: the byte at offset 3 moves to 0 and offsets 0
			// to 2 shift up one place.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				tmp = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = tmp;
			}

			// Flattens partly transparent pixels onto white. Alpha 0 becomes all 255 and alpha 255
			// is left alone. Otherwise each colour byte c becomes (a*c + (256-a)*255) >> 8 and
			// alpha is set to 255. Example: a=128 and c=0 gives 32640 >> 8 = 127.
			if (CleanOptions == true)
			{
				byte b, g, r, a;
				int i;

				for (int s = 0; s < bitmap.Length; s += 4)
				{
					a = bitmap[s];
					if (a < 255)
					{
						if (a == 0)
						{
							bitmap[s] = bitmap[s + 1] = bitmap[s + 2] = bitmap[s + 3] = 255;
						}
						else
						{
							b = bitmap[s + 1];
							g = bitmap[s + 2];
							r = bitmap[s + 3];

							i = (256 - a) * 255;
							b = (byte)((a * b + i) >> 8);
							g = (byte)((a * g + i) >> 8);
							r = (byte)((a * r + i) >> 8);

							bitmap[s] = 255;
							bitmap[s + 1] = b;
							bitmap[s + 2] = g;
							bitmap[s + 3] = r;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			AssistantSerializer pdfBgraRenderingSurface = new AssistantSerializer(x, y, width, height);

			if (copyData == true)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset counts from this surface's origin: with Bounds at (0,0),
					// Width 100, x=10 and y=5, row 0 starts at (5*100+10)*4 = 2040. The rectangle
					// must lie inside Bounds or Array.Copy throws.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, pdfBgraRenderingSurface.bitmap, i * width * 4, width * 4);
				}
			}

			return pdfBgraRenderingSurface;
		}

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

		internal override void ViewTreeNode(System.IO.Stream stream)
		{
			int index = 0;
			byte[] buffer = new byte[4 * Width];
			int x;

			for (int y = 0; y < Height; y++)
			{
				index = 4 * (y * Width);
				// Moves byte 0 of each pixel to offset 3 and shifts the other three down, undoing
				// ConvertFromRgba's rotation; one row-sized buffer is reused for every row.
				for (x = 0; x < Width; x++)
				{
					buffer[(4 * x) + 0] = bitmap[index + 1];
					buffer[(4 * x) + 1] = bitmap[index + 2];
					buffer[(4 * x) + 2] = bitmap[index + 3];
					buffer[(4 * x) + 3] = bitmap[index];
					index += 4;
				}
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		internal override bool OpenDisk(int width, int height)
		{
			// True when the current buffer already holds width*height*4 bytes; a 10 by 10 request
			// needs 400.
			return (width * height * 4) <= bitmap.Length;
		}

		internal override void DisableNetwork(object data)
		{
			// The passed array itself becomes the pixel storage; a value that is not a byte[]
			// throws InvalidCastException, and Bounds stays as it was.
			bitmap = (byte[])data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineSize = Bounds.Width * 4;

			// Row y is counted from the start of the buffer, and a full line of Bounds.Width*4
			// bytes lands in buffer at offset.
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

			byte tmp;
			// Rotates each pixel left by one so its first byte ends at offset 3, the same
			// reordering ViewTreeNode applies.
			for (int i = offset; i < (lineSize + offset); i += 4)
			{
				tmp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = tmp;
			}
		}

		#endregion
	}

	/// <summary>
	/// Gray surface with two bytes per pixel in one array: byte 0 is gray, byte 1 alpha.
	/// </summary>
	internal class SelectionSerializer : PdfByteRenderingSurface
	{
		#region Constructors: Internal

		internal SelectionSerializer(int width, int height)
			: this(0, 0, width, height)
		{
			hasAlphaChannel = true;
		}

		internal SelectionSerializer()
		{
			PublishBookmark(0, 0, 0, 0);
		}

		internal SelectionSerializer(int x, int y, int width, int height)
		{
			PublishBookmark(x, y, width, height);
			hasAlphaChannel = true;
		}

		#endregion

		#region Methods: Internal

		internal override void PublishBookmark(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void SelectComponent(int count)
		{
			nodeCollection = new ReferenceSettings[count];
			for (int i = 0; i < count; i++)
			{
				nodeCollection[i] = new ReferenceSettings(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte redByte = (byte)((argb & 0x00FF0000) >> 16);
			byte greenByte = (byte)((argb & 0x0000FF00) >> 8);
			byte blueByte = (byte)((argb & 0x000000FF));

			// The alpha of argb is ignored; gray is the integer mean of red, green and blue, so
			// 0xFF336699 gives (51+102+153)/3 = 102. Only pixels with nonzero alpha receive it.
			byte grayByte = (byte)((redByte + greenByte + blueByte) / 3);

			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				if (bitmap[i + 1] != 0)
				{
					bitmap[i] = grayByte;
				}
			}
		}

		internal override void BatchBuildTemplate()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
            SelectionSerializer pdfGray8RenderingSurface = new SelectionSerializer(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Same row copy as the four-byte surface, with a stride of two bytes per
					// pixel.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, pdfGray8RenderingSurface.bitmap, i * width * 2, width * 2);
				}
			}

			return pdfGray8RenderingSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Same integer mean as SetColorForOpaquePixels: r=255, g=0, b=0 gives 85.
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		internal override void ViewTreeNode(System.IO.Stream stream)
		{
			// Writes Width * Height * 2 bytes, the whole two-byte-per-pixel buffer.
			stream.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool OpenDisk(int width, int height)
		{
			return (width * height * 2) <= bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				// Scales stored alpha by alpha/256 with +255 rounding: 255 with 128 gives
				// (255+32640) >> 8 = 128, 255 with 255 stays 255, and 0 stays 0.
				bitmap[i + 1] = (byte)(((255 + (bitmap[i + 1] * alpha))) >> 8);
			}
		}

		#endregion
	}

	/// <summary>
	/// Strip form of the gray surface: each scan line is its own byte array holding two bytes per
	/// pixel, gray then alpha.
	/// </summary>
	internal class ViewList : PdfStripRenderingSurface<byte>
	{
		#region Constructors: Internal

		internal ViewList(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal ViewList()
			: this(0, 0, 0, 0)
		{
		}

		internal ViewList(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ViewList(byte[][] scanLines, int x, int y, int width, int height)
			: base(scanLines, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;

			// Storage is allocated only when no scan lines are supplied; arrays passed in are used
			// as given.
			if (scanLines == null)
			{
				PublishBookmark(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 1;
		}

		#endregion

		#region Methods: Internal

		internal override void SelectComponent(int count)
		{
			nodeCollection = new StubProvider[count];
			for (int i = 0; i < count; i++)
			{
				nodeCollection[i] = new StubProvider(this);
			}
		}

		internal override void PublishBookmark(int x, int y, int width, int height)
		{
			base.PublishBookmark(x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);

			foreach (byte[] scanLine in Bitmap)
			{
				// Each scan line is walked two bytes at a time, gray then alpha, so its length
				// must be even.
				for (int x = 0; x < scanLine.Length; x += pixelSize)
				{
					scanLine[x] = gray;
					scanLine[x + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte redByte = (byte)((argb & 0x00FF0000) >> 16);
			byte greenByte = (byte)((argb & 0x0000FF00) >> 8);
			byte blueByte = (byte)((argb & 0x000000FF));

			byte grayByte = (byte)((redByte + greenByte + blueByte) / 3);

			foreach (byte[] scanLine in Bitmap)
			{
				for (int x = 0; x < scanLine.Length; x += pixelSize)
				{
					if (scanLine[x + 1] != 0)
					{
						scanLine[x] = grayByte;
					}
				}
			}
		}

		internal override void BatchBuildTemplate()
		{
		}

		internal override bool OpenDisk(int width, int height)
		{
			byte[][] bitmap = Bitmap;
			// Only the row count and the first row's length are checked: 100 rows of 200 bytes
			// accept a 100 by 100 request, while height 101 or width 101 returns false.
			return (bitmap.Length < height) || (bitmap[0].Length < (width * pixelSize)) ? false : true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ViewList pdfGray8StripRenderingSurface = new ViewList(x, y, width, height);

			if (copyData)
			{
				byte[][] dataSource = Bitmap;
				byte[][] dataTarget = pdfGray8StripRenderingSurface.Bitmap;

				for (int i = 0; i < height; i++)
				{
					// The row is picked by y - Bounds.Y1 + i, and within it copying starts at (x -
					// Bounds.X1) * 2.
					Array.Copy(dataSource[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, dataTarget[i], 0, width * 2);
				}
			}

			return pdfGray8StripRenderingSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] scanLine in Bitmap)
			{
				for (int i = 0; i < scanLine.Length; i += 2)
				{
					// Same alpha scaling as SelectionSerializer.AdjustAlpha, applied row by row.
					scanLine[i + 1] = (byte)((255 + (scanLine[i + 1] * alpha)) >> 8);
				}
			}
		}

		#endregion
	}
}
