/*
 * Provides pixel surfaces for the renderer and the lookup tables it uses for stroke and fill
 * styles. ToolboxAttribute keeps four bytes per pixel in one byte array and RegistryConverter one
 * int per pixel. AssistantOptions keeps interleaved grey and alpha bytes, and NetworkContext keeps
 * the same grey/alpha pairs split into one byte array per row. Each surface allocates or adopts
 * its buffer when constructed, can copy out a sub-rectangle with CreateCompatibleSurface, clears
 * itself, reports whether a size fits its buffer, and writes its pixels to a stream. ToggleStore
 * creates a requested number of helper objects bound to the surface.
 */
namespace SeldaZo
{
	internal class MenuInfo
	{
		public MenuInfo()
		{
		}

		/// <summary>
		/// The three arrays map small integer codes to WPF styles by position. Joins are 0 Miter, 1
		/// Round, 2 Bevel; caps are 0 Flat, 1 Round, 2 Square; fill rules are 0 EvenOdd, 1 Nonzero.
		/// The static constructor fills them before first use, and an index outside the array
		/// throws IndexOutOfRangeException.
		/// </summary>
		internal static global::System.Windows.Media.PenLineJoin[] valuesEnabled;

		internal static global::System.Windows.Media.PenLineCap[] optionsCollection;

		internal static global::System.Windows.Media.FillRule[] currentMessage;

		static MenuInfo()
		{
			global::System.Windows.Media.PenLineJoin[] lineJoins = new global::System.Windows.Media.PenLineJoin[3];
			lineJoins[0] = global::System.Windows.Media.PenLineJoin.Miter;
			lineJoins[1] = global::System.Windows.Media.PenLineJoin.Round;
			lineJoins[2] = global::System.Windows.Media.PenLineJoin.Bevel;
			MenuInfo.valuesEnabled = lineJoins;
			global::System.Windows.Media.PenLineCap[] lineCaps = new global::System.Windows.Media.PenLineCap[3];
			lineCaps[0] = global::System.Windows.Media.PenLineCap.Flat;
			lineCaps[1] = global::System.Windows.Media.PenLineCap.Round;
			lineCaps[2] = global::System.Windows.Media.PenLineCap.Square;
			MenuInfo.optionsCollection = lineCaps;
			global::System.Windows.Media.FillRule[] fillRules = new global::System.Windows.Media.FillRule[2];
			fillRules[0] = global::System.Windows.Media.FillRule.EvenOdd;
			fillRules[1] = global::System.Windows.Media.FillRule.Nonzero;
			MenuInfo.currentMessage = fillRules;
		}
	}

	internal class ToolboxAttribute : global::MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
	{
		internal ToolboxAttribute(int width, int height) : this(0, 0, width, height)
		{
		}

		internal ToolboxAttribute()
		{
			this.OpenAspect(0, 0, 0, 0);
		}

		internal ToolboxAttribute(int x, int y, int width, int height)
		{
			this.OpenAspect(x, y, width, height);
		}

		internal override void OpenAspect(int x, int y, int width, int height)
		{
			// Allocates width * height * 4 zeroed bytes, so a zero-size surface has an empty
			// buffer. Bounds runs from (x, y) to (x + width, y + height).
			this.hasAlphaChannel = true;
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;
			this.Bounds = new global::MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
		}

		internal override void ToggleStore(int count)
		{
			// Replaces any earlier helpers with count new ComponentDictionary objects, each bound
			// to this surface.
			this.parentFilter = new global::SeldaZo.ComponentDictionary[count];
			for (int i = 0; i < count; i++)
			{
				this.parentFilter[i] = new global::SeldaZo.ComponentDictionary(this);
			}
		}

		public override void ConvertFromRgba()
		{
			// Rotates each pixel's four bytes right by one, so bytes in R, G, B, A order become A,
			// R, G, B.
			for (int j = 0; j < this.bitmap.Length; j += 4)
			{
				byte lastChannel = this.bitmap[j + 3];
				this.bitmap[j + 3] = this.bitmap[j + 2];
				this.bitmap[j + 2] = this.bitmap[j + 1];
				this.bitmap[j + 1] = this.bitmap[j];
				this.bitmap[j] = lastChannel;
			}
			// When ExitLine is set, each pixel is composited onto white and made opaque. Alpha 0
			// gives pure white, and alpha 255 is left as it is.
			if (this.ExitLine)
			{
				for (int i = 0; i < this.bitmap.Length; i += 4)
				{
					byte alpha = this.bitmap[i];
					if (alpha < 255)
					{
						if (alpha == 0)
						{
							this.bitmap[i] = (this.bitmap[i + 1] = (this.bitmap[i + 2] = (this.bitmap[i + 3] = byte.MaxValue)));
						}
						else
						{
							byte red = this.bitmap[i + 1];
							byte green = this.bitmap[i + 2];
							byte blue = this.bitmap[i + 3];
							// Blends toward 255 as (alpha * c + (256 - alpha) * 255) >> 8, with
							// the addition done before the shift. E.g. alpha 128 and c 0 give (0 +
							// 32640) >> 8 = 127.
							int background = (256 - (int)alpha) * 255;
							red = (byte)((int)(alpha * red) + background >> 8);
							green = (byte)((int)(alpha * green) + background >> 8);
							blue = (byte)((int)(alpha * blue) + background >> 8);
							this.bitmap[i] = byte.MaxValue;
							this.bitmap[i + 1] = red;
							this.bitmap[i + 2] = green;
							this.bitmap[i + 3] = blue;
						}
					}
				}
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			global::SeldaZo.ToolboxAttribute surface = new global::SeldaZo.ToolboxAttribute(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is ((row within this surface) * Width + column) * 4, so
					// the requested rectangle must lie inside Bounds. E.g. Bounds starting at (10,
					// 20), Width 100, x 15, y 25 and row 0 give (5 * 100 + 5) * 4 = 2020.
					global::System.Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
				}
			}
			return surface;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes r, g, b, a into byte positions 0..3 of every pixel exactly as given, with no
			// reordering.
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
				this.bitmap[i + 3] = a;
			}
		}

		internal override void ListCondition(global::System.IO.Stream stream)
		{
			int source = 0;
			byte[] line = new byte[4 * this.Width];
			for (int i = 0; i < this.Height; i++)
			{
				// Each source row starts at 4 * i * Width. Bytes 1, 2, 3 and then 0 of each pixel
				// are written, which undoes the rotation ConvertFromRgba applies.
				source = 4 * i * this.Width;
				for (int j = 0; j < this.Width; j++)
				{
					line[4 * j] = this.bitmap[source + 1];
					line[4 * j + 1] = this.bitmap[source + 2];
					line[4 * j + 2] = this.bitmap[source + 3];
					line[4 * j + 3] = this.bitmap[source];
					source += 4;
				}
				stream.Write(line, 0, line.Length);
			}
		}

		internal override bool ProcessPane(int width, int height)
		{
			// True when a width by height image fits the current buffer at four bytes per pixel.
			// The buffer is never resized here.
			return width * height * 4 <= this.bitmap.Length;
		}

		internal override void DetachDomain(object data)
		{
			// Adopts the given array as the buffer and leaves Bounds unchanged. Anything other
			// than a byte[] throws InvalidCastException.
			this.bitmap = (byte[])data;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// y is a zero-based row of the buffer. One full row of Bounds.Width pixels is copied
			// to buffer at offset, then each pixel's first byte is moved to its end.
			int lineLength = this.Bounds.Width * 4;
			global::System.Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
			int i = offset;
			while (i < lineLength + offset)
			{
				byte first = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = first;
				i += 4;
			}
		}
	}

	internal class RegistryConverter : global::MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface
	{
		internal RegistryConverter(int width, int height) : this(0, 0, width, height)
		{
		}

		internal RegistryConverter()
		{
			this.OpenAspect(0, 0, 0, 0);
		}

		internal RegistryConverter(int x, int y, int width, int height)
		{
			this.OpenAspect(x, y, width, height);
		}

		internal RegistryConverter(int[] data, int x, int y, int width, int height)
		{
			this.JoinToolbox(data, x, y, width, height);
		}

		internal override void OpenAspect(int x, int y, int width, int height)
		{
			this.JoinToolbox(null, x, y, width, height);
		}

		internal void JoinToolbox(int[] data, int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.bitmap = data;
			if (data == null)
			{
				// Without a supplied array, a zeroed one of width * height ints is allocated. A
				// supplied array is used as it is.
				this.bitmap = new int[width * height];
			}
			this.channelCount = 4;
			this.type = global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BgraInt;
			this.Bounds = new global::MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
		}

		internal override void OrderTreeNode()
		{
			// Unpacks each pixel as 0xAARRGGBB and repacks it with blue in the top byte, then
			// green, then red, and alpha in the low byte. The shifted parts never overlap, so +=
			// acts like a bitwise OR.
			if (this.ExitLine)
			{
				for (int i = 0; i < this.bitmap.Length; i++)
				{
					byte red = (byte)(this.bitmap[i] >> 16 & 255);
					byte green = (byte)(this.bitmap[i] >> 8 & 255);
					byte blue = (byte)(this.bitmap[i] & 255);
					byte alpha = (byte)(this.bitmap[i] >> 24);
					// This branch composites onto white with the same formula as ToolboxAttribute
					// and then sets the low byte to 255, so every pixel ends up opaque.
					if (alpha < byte.MaxValue)
					{
						if (alpha == 0)
						{
							byte white = 255;
							blue = white;
							green = white;
							red = white;
						}
						else
						{
							int background = (256 - (int)alpha) * 255;
							red = (byte)((int)(alpha * red) + background >> 8);
							green = (byte)((int)(alpha * green) + background >> 8);
							blue = (byte)((int)(alpha * blue) + background >> 8);
						}
					}
					this.bitmap[i] = (int)blue << 24;
					this.bitmap[i] += (int)green << 16;
					this.bitmap[i] += (int)red << 8;
					this.bitmap[i] += (int)byte.MaxValue;
				}
				return;
			}
			for (int j = 0; j < this.bitmap.Length; j++)
			{
				byte alpha = (byte)(this.bitmap[j] >> 24 & 255);
				byte red = (byte)(this.bitmap[j] >> 16 & 255);
				byte green = (byte)(this.bitmap[j] >> 8 & 255);
				byte blue = (byte)(this.bitmap[j] & 255);
				this.bitmap[j] = (int)blue << 24;
				this.bitmap[j] += (int)green << 16;
				this.bitmap[j] += (int)red << 8;
				this.bitmap[j] += (int)alpha;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			global::SeldaZo.RegistryConverter surface = new global::SeldaZo.RegistryConverter(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					global::System.Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), surface.bitmap, i * width, width);
				}
			}
			return surface;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs the colour as a << 24 | r << 16 | g << 8 | b, the 0xAARRGGBB layout that
			// OrderTreeNode starts from.
			int color = ((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b;
			for (int i = 0; i < this.bitmap.Length; i++)
			{
				this.bitmap[i] = color;
			}
		}

		internal override void ListCondition(global::System.IO.Stream stream)
		{
			// Converts at most 8192 pixels per pass into the 32768-byte buffer, at 4 bytes each.
			// E.g. 20000 pixels are written as 8192, 8192 and 3616; an empty bitmap writes
			// nothing.
			int chunkPixels = global::System.Math.Min(8192, this.bitmap.Length);
			int remaining = this.bitmap.Length;
			int source = 0;
			int target = 0;
			byte[] buffer = new byte[32768];
			while (remaining > 0)
			{
				target = 0;
				for (int i = 0; i < chunkPixels; i++)
				{
					// With the layout OrderTreeNode produces, this writes red, green, blue and
					// then alpha for each pixel.
					buffer[4 * target] = (byte)(this.bitmap[source] >> 8 & 255);
					buffer[4 * target + 1] = (byte)(this.bitmap[source] >> 16 & 255);
					buffer[4 * target + 2] = (byte)(this.bitmap[source] >> 24 & 255);
					buffer[4 * target + 3] = (byte)(this.bitmap[source] & 255);
					source++;
					target++;
				}
				stream.Write(buffer, 0, target * 4);
				remaining -= chunkPixels;
				chunkPixels = global::System.Math.Min(8192, remaining);
			}
		}

		internal override bool ProcessPane(int width, int height)
		{
			// Capacity is counted in ints, one per pixel.
			return width * height <= this.bitmap.Length;
		}

		internal override void DetachDomain(object data)
		{
			this.bitmap = (int[])data;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength = this.Bounds.Width * 4;
			// Buffer.BlockCopy counts bytes, so the int buffer is copied as its in-memory bytes,
			// with row y starting at byte y * Width * 4.
			global::System.Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
			int i = offset;
			while (i < lineLength + offset)
			{
				byte first = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = first;
				i += 4;
			}
		}
	}

	internal class AssistantOptions : global::MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
	{
		internal AssistantOptions(int width, int height) : this(0, 0, width, height)
		{
			// Only this constructor sets hasAlphaChannel, because OpenAspect does not touch it.
			this.hasAlphaChannel = true;
		}

		internal AssistantOptions()
		{
			this.OpenAspect(0, 0, 0, 0);
		}

		internal AssistantOptions(int x, int y, int width, int height)
		{
			this.OpenAspect(x, y, width, height);
		}

		internal override void OpenAspect(int x, int y, int width, int height)
		{
			// Two bytes per pixel: grey at the even offset and alpha at the odd offset after it.
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
			this.Bounds = new global::MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
		}

		internal override void ToggleStore(int count)
		{
			this.parentFilter = new global::SeldaZo.TreeNodeTree[count];
			for (int i = 0; i < count; i++)
			{
				this.parentFilter[i] = new global::SeldaZo.TreeNodeTree(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)(argb >> 16 & 255);
			byte green = (byte)(argb >> 8 & 255);
			byte blue = (byte)(argb & 255);
			// Grey is the integer mean of red, green and blue, e.g. (255, 0, 0) gives 85. Only
			// pixels with non-zero alpha take it, and their alpha is left unchanged.
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			for (int i = 0; i < this.Width * this.Height * 2; i += 2)
			{
				if (this.bitmap[i + 1] != 0)
				{
					this.bitmap[i] = gray;
				}
			}
		}

		internal override void SelectGroup()
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			global::SeldaZo.AssistantOptions surface = new global::SeldaZo.AssistantOptions(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Uses the same offset rule as the four-byte surface, but at 2 bytes per
					// pixel.
					global::System.Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
				}
			}
			return surface;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// The colour becomes the integer mean of r, g and b, and a is stored unchanged beside
			// it.
			byte gray = (byte)(((int)r + (int)g + (int)b) / 3);
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = gray;
				this.bitmap[i + 1] = a;
			}
		}

		internal override void ListCondition(global::System.IO.Stream stream)
		{
			// Writes the whole interleaved grey/alpha buffer, two bytes per pixel.
			stream.Write(this.bitmap, 0, this.Width * this.Height * 2);
		}

		internal override bool ProcessPane(int width, int height)
		{
			return width * height * 2 <= this.bitmap.Length;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				// Computes (255 + alpha_old * alpha) >> 8, with the addition done before the
				// shift. So 255 with 255 stays 255, 255 with 128 gives 128, and 0 stays 0.
				this.bitmap[i + 1] = (byte)(255 + (int)this.bitmap[i + 1] * (int)alpha >> 8);
			}
		}
	}
	/// <summary>
	/// Grey/alpha surface stored as one byte array per row, pixelSize bytes per pixel, with grey
	/// first and alpha second.
	/// </summary>
	internal class NetworkContext : global::MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>
	{
		internal NetworkContext(int width, int height) : this(0, 0, width, height)
		{
		}

		internal NetworkContext() : this(0, 0, 0, 0)
		{
		}

		internal NetworkContext(int x, int y, int width, int height) : this(null, x, y, width, height)
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		internal NetworkContext(byte[][] rows, int x, int y, int width, int height) : base(rows, x, y, width, height)
		{
			// pixelSize is set before OpenAspect runs, and OpenAspect runs only when rows is null.
			// hasAlphaChannel and channelCount are set afterwards in both cases.
			this.type = global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
			this.pixelSize = 2;
			if (rows == null)
			{
				this.OpenAspect(x, y, width, height);
			}
			this.hasAlphaChannel = true;
			this.channelCount = 1;
		}

		internal override void ToggleStore(int count)
		{
			// Replaces any earlier helpers with count new ProcessDictionary objects, each bound to
			// this surface.
			this.parentFilter = new global::SeldaZo.ProcessDictionary[count];
			for (int i = 0; i < count; i++)
			{
				this.parentFilter[i] = new global::SeldaZo.ProcessDictionary(this);
			}
		}

		internal override void OpenAspect(int x, int y, int width, int height)
		{
			base.OpenAspect(x, y, width, height);
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Uses the same grey mean as AssistantOptions, stepping through each row pixelSize
			// bytes at a time.
			byte gray = (byte)(((int)r + (int)g + (int)b) / 3);
			byte[][] rows = this.Bitmap;
			foreach (byte[] row in rows)
			{
				for (int j = 0; j < row.Length; j += this.pixelSize)
				{
					row[j] = gray;
					row[j + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)(argb >> 16 & 255);
			byte green = (byte)(argb >> 8 & 255);
			byte blue = (byte)(argb & 255);
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			byte[][] rows = this.Bitmap;
			foreach (byte[] row in rows)
			{
				for (int k = 0; k < row.Length; k += this.pixelSize)
				{
					if (row[k + 1] != 0)
					{
						row[k] = gray;
					}
				}
			}
		}

		internal override void SelectGroup()
		{
		}

		internal override bool ProcessPane(int width, int height)
		{
			byte[][] rows = this.Bitmap;
			// Checks the row count, but compares only the first row's length against width *
			// pixelSize.
			return rows.Length >= height && rows[0].Length >= width * this.pixelSize;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			global::SeldaZo.NetworkContext surface = new global::SeldaZo.NetworkContext(x, y, width, height);
			if (copyData)
			{
				byte[][] sourceRows = this.Bitmap;
				byte[][] targetRows = surface.Bitmap;
				for (int i = 0; i < height; i++)
				{
					// Target row i is copied from source row y - Bounds.Y1 + i, starting at byte
					// (x - Bounds.X1) * 2.
					global::System.Array.Copy(sourceRows[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 2, targetRows[i], 0, width * 2);
				}
			}
			return surface;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			byte[][] rows = this.Bitmap;
			foreach (byte[] row in rows)
			{
				for (int j = 0; j < row.Length; j += 2)
				{
					// Applies the same alpha scaling as AssistantOptions.AdjustAlpha, row by row.
					row[j + 1] = (byte)(255 + (int)row[j + 1] * (int)alpha >> 8);
				}
			}
		}
	}
}
