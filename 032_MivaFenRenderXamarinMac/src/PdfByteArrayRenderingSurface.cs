/*
 * Provides in-memory raster surfaces for PDF rendering. BuilderInvoker and ControlResolver hold
 * four-channel colour pixels as bytes or as packed ints, while MemoryHelper and LineSet hold
 * two-byte gray-plus-alpha pixels, either in one flat array or in one array per row. Each
 * surface's constructors allocate its buffer through DeleteFile and set Bounds, so absolute
 * coordinates map into the buffer by subtracting Bounds.X1 and Bounds.Y1. CreateCompatibleSurface
 * builds a surface of the same kind for a sub-rectangle and can copy its rows across. ListTemplate
 * tells whether the current buffer can hold a given size, and SortToolbar streams the pixels out
 * with their channels reordered.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PartitionOptions
	{
		public PartitionOptions()
		{
		}
		#region Static Methods

		/// <summary>
		/// Writes value into count consecutive bytes starting at offset. A count of zero or less
		/// writes nothing, and the caller must keep offset + count within buffer.
		/// </summary>
		internal static void ReplaceSelection(byte[] buffer, int offset, byte value, int count)
		{
			var index = 0;
			while (index < count)
			{
				buffer[offset + index] = (byte)value;
				++index;
			}
		}
		#endregion
	}
	/// <summary>
	/// Colour surface with four bytes per pixel and an alpha channel. The parameterless constructor
	/// allocates an empty buffer at the origin.
	/// </summary>
	internal class BuilderInvoker : MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
	{
		#region Constructors
		internal BuilderInvoker(int width, int height )
			: this(0, 0, width, height)
		{
		}
		internal BuilderInvoker()
			: base()
		{
			this.DeleteFile(0, 0, 0, 0);
		}

		internal BuilderInvoker(int x, int y, int width, int height)
			: base()
		{
			this.DeleteFile(x, y, width, height);
		}
		#endregion
		#region Internal Methods
		/// <summary>
		/// Replaces the buffer with a zeroed width*height*4 array, so earlier pixels are dropped.
		/// For example, 10x5 gives 200 bytes and Bounds (x, y, x+10, y+5).
		/// </summary>
		internal override void DeleteFile(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		/// <summary>
		/// Creates count XmlFileResolver objects, each bound to this surface, replacing any earlier
		/// set.
		/// </summary>
		internal override void LoadDevice(int count)
		{
			this.currentNames = new XmlFileResolver[count];

			for (int i = 0; i < count; i++)
			{
				this.currentNames[i] = new XmlFileResolver(this);
			}
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Rotates each pixel's four bytes right by one: the byte at offset 3 moves to offset 0 and
		/// the others shift up, so input laid out as R,G,B,A becomes A,R,G,B.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte alpha;
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				alpha = this.bitmap[i + 3];
				this.bitmap[i + 3] = this.bitmap[i + 2];
				this.bitmap[i + 2] = this.bitmap[i + 1];
				this.bitmap[i + 1] = this.bitmap[i];
				this.bitmap[i] = alpha;
			}

			// When ListTeltanex is set, every translucent pixel is then flattened onto white and
			// made opaque. Alpha is read from the byte just moved to offset 0.
			if (this.ListTeltanex)
			{
				byte red, green, blue;
				int blendBase;
				for (int i = 0; i < this.bitmap.Length; i += 4)
				{
					alpha = this.bitmap[i];
					if (alpha < 255)
					{
						// Fully transparent pixels become opaque white.
						if (alpha == 0)
							this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = 255;
						else
						{
							red = this.bitmap[i + 1];
							green = this.bitmap[i + 2];
							blue = this.bitmap[i + 3];

							// Blends toward white using a shift by 8 in place of division by 255.
							// For example, alpha 128 and red 0 gives (0 + 128*255) >> 8 = 127.
							blendBase = (256 - alpha) * 255;
							red = (byte)((alpha * red + blendBase) >> 8);
							green = (byte)((alpha * green + blendBase) >> 8);
							blue = (byte)((alpha * blue + blendBase) >> 8);
							this.bitmap[i] = 255;
							this.bitmap[i + 1] = red;
							this.bitmap[i + 2] = green;
							this.bitmap[i + 3] = blue;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var surface = new BuilderInvoker(x, y, width, height);
			if (copyData)
			{
				// Source rows are addressed in this surface's coordinates. With Bounds at (10,20),
				// Width 100, x=15 and y=22, row 0 starts at byte ((22-20)*100 + 5)*4 = 820. The
				// rectangle must lie inside this surface or Array.Copy throws.
				for (int i = 0; i < height; i++)
				{
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
				}
			}
			return surface;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes r, g, b, a into bytes 0 to 3 of every pixel in exactly that order, with no
			// channel reordering.
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
				this.bitmap[i + 3] = a;
			}
		}

		/// <summary>
		/// Writes one row at a time, turning each pixel's bytes (p0,p1,p2,p3) into (p1,p2,p3,p0),
		/// which undoes the rotation done by ConvertFromRgba. The single row buffer is reused for
		/// every row.
		/// </summary>
		internal override void SortToolbar(Stream stream)
		{
			var offset = 0;
			var line = new byte[4 * this.Width];

			for (int y = 0; y < this.Height; y++)
			{
				offset = 4 * y * this.Width;
				for (int i = 0; i < this.Width; i++)
				{
					line[4 * i] = this.bitmap[offset + 1];
					line[4 * i + 1] = this.bitmap[offset + 2];
					line[4 * i + 2] = this.bitmap[offset + 3];
					line[4 * i + 3] = this.bitmap[offset];
					offset += 4;
				}
				stream.Write(line, 0, line.Length);
			}
		}

		/// <summary>
		/// True when the existing buffer already has room for width*height four-byte pixels,
		/// meaning no larger buffer is needed.
		/// </summary>
		internal override bool ListTemplate(int width, int height)
		{
			return width * height * 4 <= this.bitmap.Length;
		}

		/// <summary>
		/// Adopts the caller's array as the pixel buffer without copying; any object other than a
		/// byte[] makes the cast throw.
		/// </summary>
		internal override void PublishVector(object data)
		{
			this.bitmap = (byte[])data;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies row y (Bounds.Width*4 bytes) into buffer at offset, then rotates each pixel
			// left by one byte, (b0,b1,b2,b3) to (b1,b2,b3,b0). Buffer must have room for a full
			// row from offset.
			var lineSize = this.Bounds.Width * 4;
			Buffer.BlockCopy(this.Bitmap, y * lineSize, buffer, offset, lineSize);
			byte temp;
			for (int i = offset; i < (lineSize + offset); i += 4)
			{

				temp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = temp;
			}
		}
		#endregion
	}

	/// <summary>
	/// Colour surface storing one packed int per pixel. The five-argument constructor wraps an
	/// existing int[] without copying it.
	/// </summary>
	internal class ControlResolver : MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface
	{
		#region C'tor
		internal ControlResolver(int width, int height )
			: this(0, 0, width, height)
		{
		}
		internal ControlResolver()
			: base()
		{
			this.DeleteFile(0, 0, 0, 0);
		}

		internal ControlResolver(int x, int y, int width, int height)
			: base()
		{
			this.DeleteFile(x, y, width, height);
		}

		internal ControlResolver(int[] data, int x, int y, int width, int height)
			: base()
		{
			this.ListVector(data, x, y, width, height);
		}
		#endregion
		#region Internal methods
		internal override void DeleteFile(int x, int y, int width, int height)
		{
			this.ListVector(null, x, y, width, height);
		}

		/// <summary>
		/// Wraps data directly when it is given, else allocates width*height zeroed ints. Either
		/// way Bounds becomes (x, y, x+width, y+height); a supplied array is not checked against
		/// that size.
		/// </summary>
		internal void ListVector(int[] data, int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.bitmap = data;
			if (data == null)
			{
				this.bitmap = new int[width * height];
			}

			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.BgraInt;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		/// <summary>
		/// Repacks each pixel from A,R,G,B (high to low) into B,G,R,A, flattening onto opaque white
		/// first when ListTeltanex is set.
		/// </summary>
		internal override void OrderView()
		{
			byte currentAlpha, red, green, blue;

			// Flattening path: every pixel ends with alpha 255 in the low byte, and translucent
			// colour is blended toward white as in the byte surface.
			if (this.ListTeltanex)
			{
				int blendBase;
				for (int i = 0; i < this.bitmap.Length; i++)
				{
					red = (byte)((this.bitmap[i] >> 16) & 0xff);
					green = (byte)((this.bitmap[i] >> 8) & 0xff);
					blue = (byte)(this.bitmap[i] & 0xff);
					currentAlpha = (byte)(this.bitmap[i] >> 24);

					if (currentAlpha < 255)
					{
						if (currentAlpha == 0)
							blue = green = red = 255;
						else
						{
							// For example, alpha 64 and blue 200 give blendBase 192*255 = 48960,
							// and (12800 + 48960) >> 8 = 241.
							blendBase = (256 - currentAlpha) * 255;
							red = (byte)((currentAlpha * red + blendBase) >> 8);
							green = (byte)((currentAlpha * green + blendBase) >> 8);
							blue = (byte)((currentAlpha * blue + blendBase) >> 8);
						}
					}

					this.bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 0xff;
				}
			}
			else
			{
				// Non-flattening path: the same byte reversal, with the original alpha kept and
				// moved to the low byte.
				for (int i = 0; i < this.bitmap.Length; i++)
				{
					currentAlpha = (byte)((this.bitmap[i] >> 24) & 0xff);
					red = (byte)((this.bitmap[i] >> 16) & 0xff);
					green = (byte)((this.bitmap[i] >> 8) & 0xff);
					blue = (byte)(this.bitmap[i] & 0xff);

					this.bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + currentAlpha;
				}
			}
		}
		#endregion
		#region Public methods
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var surface = new ControlResolver(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Uses the same row mapping as the byte surface, but counted in ints, one per
					// pixel.
					Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), surface.bitmap, i * width, width);
				}
			}
			return surface;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs a, r, g, b from high byte to low, the layout OrderView reads as input.
			var color = (a << 24) + (r << 16) + (g << 8) + b;
			for (int i = 0; i < this.bitmap.Length; i++)
			{
				this.bitmap[i] = color;
			}
		}

		internal override void SortToolbar(Stream stream)
		{
			// Converts in chunks of at most 8192 pixels, so the 32768-byte buffer is exactly
			// 8192*4. Each int laid out B,G,R,A (high to low) is written as bytes R,G,B,A. For
			// example, 20000 pixels go out as chunks of 8192, 8192 and 3616.
			int chunkSize = Math.Min(8192, this.bitmap.Length);
			int remaining = this.bitmap.Length;
			var pixelIndex = 0;
			var count = 0;

			var buffer = new byte[32768];
			while (remaining > 0)
			{
				count = 0;
				for (int i = 0; i < chunkSize; i++)
				{
					buffer[4 * count] = (byte)((this.bitmap[pixelIndex] >> 8) & 0xFF);
					buffer[4 * count + 1] = (byte)((this.bitmap[pixelIndex] >> 16) & 0xFF);
					buffer[4 * count + 2] = (byte)((this.bitmap[pixelIndex] >> 24) & 0xFF);
					buffer[4 * count + 3] = (byte)((this.bitmap[pixelIndex]) & 0xFF);
					pixelIndex++;
					count++;
				}
				stream.Write(buffer, 0, count * 4);
				remaining -= chunkSize;
				chunkSize = Math.Min(8192, remaining);
			}
		}

		internal override bool ListTemplate(int width, int height)
		{
			// Counts in ints: one per pixel.
			return width * height <= this.bitmap.Length;
		}

		internal override void PublishVector(object data)
		{
			this.bitmap = (int[])data;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Block-copies Bounds.Width*4 raw bytes of row y out of the int array, so byte order
			// within each int follows the platform's memory layout. Each four bytes are then
			// rotated left by one.
			var lineSize = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);
			byte temp;
			for (int i = offset; i < (lineSize + offset); i += 4)
			{

				temp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = temp;
			}
		}
		#endregion
	}

	/// <summary>
	/// Gray surface with two bytes per pixel in one flat array: gray at even offsets and alpha at
	/// odd offsets.
	/// </summary>
	internal class MemoryHelper : PdfByteRenderingSurface
	{
		#region C'tor
		internal MemoryHelper(int width, int height)
			: this(0, 0, width, height)
		{
			// Only this size-only constructor sets hasAlphaChannel; DeleteFile does not set it.
			hasAlphaChannel = true;
		}

		internal MemoryHelper()
			: base()
		{
			this.DeleteFile(0, 0, 0, 0);
		}

		internal MemoryHelper(int x, int y, int width, int height)
			: base()
		{
			this.DeleteFile(x, y, width, height);
		}
		#endregion
		#region Internal methods
		/// <summary>
		/// Allocates width*height*2 zeroed bytes, so a new surface is gray 0 with alpha 0
		/// everywhere.
		/// </summary>
		internal override void DeleteFile(int x, int y, int width, int height)
		{
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		internal override void LoadDevice(int count)
		{
			this.currentNames = new XmlFileFactory[count];

			for (int i = 0; i < count; i++)
			{
				this.currentNames[i] = new XmlFileFactory(this);
			}
		}
		#endregion
		#region Public methods


		/// <summary>
		/// Averages the colour to one gray level and writes it only where alpha is non-zero. For
		/// example, 0xFF336699 gives (51+102+153)/3 = 102; the argb alpha byte plays no part.
		/// </summary>
		public override void SetColorForOpaquePixels(int argb)
		{
			byte red, green, blue;

			red = (byte)((argb >> 16) & 0xFF);
			green = (byte)((argb >> 8) & 0xFF);
			blue = (byte)(argb & 0xFF);

			var gray = (byte)((red + green + blue) / 3);
			var index = 0;
			// Runs over Width*Height pixels rather than the buffer length, so any bytes past
			// Width*Height*2 in a larger buffer stay unchanged.
			while (index < Width * Height * 2)
			{
				if (this.bitmap[index + 1] != 0)
					this.bitmap[index] = gray;

				index += 2;
			}
		}
		internal override void DeleteOptions()
		{
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var surface = new MemoryHelper(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Offsets and lengths are doubled for two bytes per pixel.
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
				}
			}
			return surface;
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Gray is the plain integer mean of r, g and b; for example, (255,0,0) gives 85. The
			// value a is stored as every pixel's alpha.
			var gray = (byte)((r + g + b) / 3);
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = gray;
				this.bitmap[i + 1] = a;
			}
		}
		/// <summary>
		/// Writes the gray/alpha pairs as stored, with no reordering.
		/// </summary>
		internal override void SortToolbar(Stream stream)
		{
			// Writes Width*Height*2 bytes, the whole two-byte-per-pixel buffer.
			stream.Write(this.bitmap, 0, this.Width * this.Height * 2);
		}
		internal override bool ListTemplate(int width, int height)
		{
			return width * height * 2 <= this.bitmap.Length;
		}

		/// <summary>
		/// Scales each stored alpha by alpha/256 with a bias of 255. Stored 255 with alpha 128
		/// becomes (255 + 32640) &gt;&gt; 8 = 128; alpha 255 keeps 255, and alpha 0 gives 0.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i + 1] = (byte)((255 + alpha * this.bitmap[i + 1]) >> 8);
			}
		}

		#endregion
	}

	/// <summary>
	/// Gray-plus-alpha surface kept as one byte array per row, two bytes per pixel, built on the
	/// strip surface base.
	/// </summary>
	internal class LineSet : PdfStripRenderingSurface<byte>
	{
		#region C'tor
		internal LineSet(int width, int height)
			: this(0, 0, width, height)
		{ }
		internal LineSet()
			:this(0, 0, 0, 0)
		{ }
		internal LineSet(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{ }

		/// <summary>
		/// When lines is given, the rows are used as passed; when it is null, DeleteFile allocates
		/// them after type and pixelSize have been set.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal LineSet(byte[][] lines, int x, int y, int width, int height)
			: base(lines, x, y, width, height)
		{
			this.type = PdfRenderingSurfaceType.Gray8;
			this.pixelSize = 2;

			if (lines == null)
				this.DeleteFile(x, y, width, height);

			this.hasAlphaChannel = true;
			this.channelCount = 1;
		}

		internal override void LoadDevice(int count)
		{
			this.currentNames = new ActionAttribute[count];
			for (int i = 0; i < count; i++)
			{
				this.currentNames[i] = new ActionAttribute(this);
			}
		}
		internal override void DeleteFile(int x, int y, int width, int height)
		{
			base.DeleteFile(x, y, width, height);
		}
		#endregion
		#region Public methods
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			var gray = (byte)((r + g + b) / 3);
			// Steps by pixelSize through every row, writing gray then a.
			foreach (var line in this.Bitmap)
			{
				for (int j = 0; j < line.Length; j += this.pixelSize)
				{
					line[j] = gray;
					line[j + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red, green, blue;
			red = (byte)((argb >> 16) & 0xFF);
			green = (byte)((argb >> 8) & 0xFF);
			blue = (byte)(argb & 0xFF);

			var gray = (byte)((red + green + blue) / 3);
			foreach (var line in this.Bitmap)
			{
				for (int j = 0; j < line.Length; j += this.pixelSize)
				{
					if (line[j + 1] != 0)
						line[j] = gray;
				}
			}
		}
		internal override void DeleteOptions()
		{
		}
		/// <summary>
		/// Checks only the row count and the length of row 0, so all rows are taken to share one
		/// length.
		/// </summary>
		internal override bool ListTemplate(int width, int height)
		{
			var lines = this.Bitmap;
			return lines.Length >= height && lines[0].Length >= width * this.pixelSize;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var surface = new LineSet(x, y, width, height);
			if (copyData)
			{
				var sourceLines = this.Bitmap;
				var targetLines = surface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					// Each target row copies width pixels from the source row at the same absolute
					// position, with offsets doubled for two bytes per pixel.
					Array.Copy(sourceLines[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 2, targetLines[i], 0, width * 2);
				}
			}
			return surface;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var plane in this.Bitmap)
			{
				for (int j = 0; j < plane.Length; j += 2)
				{
					plane[j + 1] = (byte)((255 + alpha * plane[j + 1]) >> 8);
				}
			}
		}
		#endregion
	}
}
