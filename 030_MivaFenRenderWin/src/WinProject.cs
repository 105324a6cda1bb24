using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MivaFen.Rendering;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Drawing;
using System.Threading;
using MivaFen.Rendering.RenderingSurfaces;
using System.Runtime;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Rendering surface which uses int array as bitmap
	/// </summary>
	class ProjectContext : PdfIntRenderingSurface
	{
		internal ProjectContext(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal ProjectContext()
		{
			UpdateBitmap(0, 0, 0, 0);
		}

		internal ProjectContext(int x, int y, int width, int height)
		{
			UpdateBitmap(x, y, width, height);
		}

		internal ProjectContext(int[] data, int x, int y, int width, int height)
		{
			BatchBuildAction(data, x, y, width, height);
		}

		internal override void UpdateBitmap(int x, int y, int width, int height)
		{
			BatchBuildAction(null, x, y, width, height);
		}

		internal void BatchBuildAction(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = data;

			if (data == null)
			{
				bitmap = new int[width * height];
			}

			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;

			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		/// <summary>
		/// Rearranges the channel bytes of every pixel in place. When DisposeAddin is set, it also
		/// drops alpha by blending onto white, and fully transparent pixels become pure white.
		/// </summary>
		internal override void ProcessTeltanex()
		{
			byte red, green, blue, alpha;
			if (DisposeAddin)
			{
				//blend pixels with a white background
				for (int i = 0; i < bitmap.Length; ++i)
				{
					red = (byte)((bitmap[i] >> 16) & 0xFF);
					green = (byte)((bitmap[i] >> 8) & 0xFF);
					blue = (byte)(bitmap[i] & 0xFF);
					alpha = (byte)(bitmap[i] >> 24);
					if (alpha < 255)
					{
						if (alpha == 0)
						{
							blue = green = red = 255;
						}
						else
						{
							// Blends over white with 8-bit fixed point: add is (256 - alpha) *
							// 255, and the sum is shifted right by 8 instead of divided by 255.
							// Example: alpha 128 and red 0 give (0 + 128 * 255) >> 8 = 127.
							int add = (256 - alpha) * 255;
							red = (byte)((alpha * red + add) >> 8);
							green = (byte)((alpha * green + add) >> 8);
							blue = (byte)((alpha * blue + add) >> 8);
						}
					}
					// Repacks each pixel as B,G,R,A from the high byte down, so the stored integer
					// no longer matches the A,R,G,B layout that Clear writes. In this branch the
					// low byte is always 255, making the result opaque.
					bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 255;
				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; ++i)
				{
					alpha = (byte)((bitmap[i] >> 24) & 0xFF);
					red = (byte)((bitmap[i] >> 16) & 0xFF);
					green = (byte)((bitmap[i] >> 8) & 0xFF);
					blue = (byte)(bitmap[i] & 0xFF);
					// Same B,G,R,A repack as the blending branch, but the alpha is kept. After
					// this pass, PrintOutline and ReadProcessedImageLine read the bytes in the
					// repacked layout.
					bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + alpha;
				}
			}
		}

		/// <summary>
		/// Creates an instance of a rendering surface of the same type.
		/// </summary>
		/// <param name="x">X coordinate of the bitmap</param>
		/// <param name="y">Y coordinate of the bitmap</param>
		/// <param name="width">Width of the bitmap</param>
		/// <param name="height">Height of the bitmap</param>
		/// <param name="copyData">true to copy all data from the current rendering surface to the new one</param>
		/// <returns>New instance of a rendering surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ProjectContext surface = new ProjectContext(x, y, width, height);
			if (copyData)
			{
				for (int row = 0; row < height; ++row)
				{
					// Source offset is measured from this surface's top-left corner, so x and y
					// must lie inside Bounds. The requested rectangle must also fit within this
					// surface, or Array.Copy throws.
					Array.Copy(bitmap, ((y - Bounds.Y1) + row) * this.Width + (x - Bounds.X1), surface.bitmap, row * width, width);
				}
			}
			return surface;
		}

		/// <summary>
		/// Sets color for all pixels of the bitmap
		/// </summary>
		/// <param name="r">Red component of the color</param>
		/// <param name="g">Green component of the color</param>
		/// <param name="b">Blue component of the color</param>
		/// <param name="a">Alpha component of the color</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color = (a << 24) + (r << 16) + (g << 8) + b;
			for (int i = 0; i < bitmap.Length; ++i)
			{
				bitmap[i] = color;
			}
		}

		/// <summary>
		/// Copy bitmap data to stream
		/// </summary>
		/// <param name="stream">Stream where to copy data</param>
		internal override void PrintOutline(Stream stream)
		{
			// Works in chunks of at most 8192 pixels, so the staging buffer never exceeds 32 KB
			// however large the bitmap is. An empty bitmap allocates a zero-length buffer and
			// writes nothing.
			int maxChunkSize = Math.Min(8192, bitmap.Length);
			int remaining = bitmap.Length;
			int index = 0;
			int chunkSize = 0;
			byte[] data = new byte[maxChunkSize * 4];
			while (remaining > 0)
			{
				chunkSize = 0;
				for (int i = 0; i < maxChunkSize; ++i)
				{
					// Takes the bytes at shifts 8, 16, 24 and then 0. For a pixel repacked by
					// ProcessTeltanex this writes R, G, B, A in that order.
					data[chunkSize * 4] = (byte)((bitmap[index] >> 8) & 0xff);
					data[chunkSize * 4 + 1] = (byte)((bitmap[index] >> 16) & 0xff);
					data[chunkSize * 4 + 2] = (byte)((bitmap[index] >> 24));
					data[chunkSize * 4 + 3] = (byte)(bitmap[index] & 0xff);
					++index;
					++chunkSize;
				}
				stream.Write(data, 0, chunkSize * 4);
				// Subtracts the chunk size actually written, so the final chunk holds only the
				// leftover pixels. Example: 20000 pixels are written as 8192, 8192 and 3616.
				remaining -= maxChunkSize;
				maxChunkSize = Math.Min(8192, remaining);
			}
		}

		/// <summary>
		/// True when a width by height image fits in the existing buffer, which lets the buffer be
		/// reused instead of reallocated.
		/// </summary>
		internal override bool DisableEditor(int width, int height)
		{
			return (width * height <= bitmap.Length);
		}

		internal override void PrintToolbar(object data)
		{
			bitmap = (int[])data;
		}

		/// <summary>
		/// Read one line of the processed image.
		/// </summary>
		/// <param name="y">Y coordinate of the image.</param>
		/// <param name="buffer">Buffer to hold the image data.</param>
		/// <param name="offset">Offset at which to begin storing the image data.</param>
		/// <param name="count">Number of bytes to copy into the buffer.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int length = this.Bounds.Width * 4;
			// Copies one full row of Bounds.Width * 4 bytes whatever count says, so the buffer
			// must have that much room past offset. Row y is taken relative to the bitmap start,
			// not to Bounds.Y1.
			Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

			//switch from ARGB to RGBA
			for (int i = offset; i < (length + offset); i += 4)
			{
				// Rotates each 4-byte group left by one byte. The result is the order of the bytes
				// in memory, which on little-endian hardware is the reverse of the integer's byte
				// order.
				byte tmp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = tmp;
			}
		}
	}

	class DriveCollection : PdfStripRenderingSurface<byte>
	{
		internal DriveCollection(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal DriveCollection()
			: this(0, 0, 0, 0)
		{
		}

		internal DriveCollection(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DriveCollection(byte[][] rows, int x, int y, int width, int height)
			: base(rows, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			// Each pixel takes two bytes: luminance first, then alpha. channelCount is still set
			// to 1.
			pixelSize = 2;
			if (rows == null)
			{
				UpdateBitmap(x, y, width, height);
			}
			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void ViewFunction(int threadCount)
		{
			// Creates one LineFactory per rendering thread, so each thread gets its own helper
			// bound to this surface.
			@lock = new LineFactory[threadCount];
			for (int cncntr = 0; cncntr < threadCount; ++cncntr)
			{
				@lock[cncntr] = new LineFactory(this);
			}
		}

		internal override void UpdateBitmap(int x, int y, int width, int height)
		{
			base.UpdateBitmap(x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			//convert to luminance
			byte Y = (byte)((r + g + b) / 3);
			foreach (byte[] row in this.Bitmap)
			{
				for (int index = 0; index < row.Length; index += pixelSize)
				{
					row[index] = Y;
					row[index + 1] = a;
				}
			}
		}

		/// <summary>
		/// Sets color for all opaque pixels of the bitmap
		/// </summary>
		/// <param name="argb">Color</param>
		public override void SetColorForOpaquePixels(int argb)
		{
			//get rgb components and convert to luminance
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);
			byte Y = (byte)((r + g + b) / 3);
			// The outer loop does not use i, so the whole-bitmap pass below repeats Width * Height
			// times. Repeating gives the same result, because each pass writes the same Y to the
			// same pixels.
			for (int i = 0; i < (this.Width * this.Height * 2); i += 2)
			{
				foreach (byte[] row in this.Bitmap)
				{
					for (int index = 0; index < row.Length; index += pixelSize)
					{
						if (row[index + 1] != 0)
						{
							//This pixel is not transparent, set the color
							row[index] = Y;
						}
					}
				}
			}
		}

		internal override void ExitStub()
		{
			//nothing
		}

		internal override bool DisableEditor(int width, int height)
		{
			byte[][] bitmap = this.Bitmap;
			// Checks the row count and only the first row's length, so every row is assumed to be
			// as long as row 0. An empty row array throws here.
			return (bitmap.Length >= height) && !(bitmap[0].Length < width * pixelSize);
		}

		/// <summary>
		/// Creates an instance of a rendering surface of the same type.
		/// </summary>
		/// <param name="x">X coordinate of the bitmap</param>
		/// <param name="y">Y coordinate of the bitmap</param>
		/// <param name="width">Width of the bitmap</param>
		/// <param name="height">Height of the bitmap</param>
		/// <param name="copyData">true to copy all data from the current rendering surface to the new one</param>
		/// <returns>New instance of a rendering surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			DriveCollection surface = new DriveCollection(x, y, width, height);
			if (copyData)
			{
				byte[][] src = this.Bitmap;
				byte[][] dst = surface.Bitmap;
				for (int row = 0; row < height; ++row)
				{
					// Offsets inside a row are in bytes, hence the multiplication by pixelSize.
					// Rows are indexed relative to this surface's Y1.
					Array.Copy(src[(y - Bounds.Y1) + row], (x - Bounds.X1) * pixelSize, dst[row], 0, width * pixelSize);
				}
			}
			return surface;
		}

		/// <summary>
		/// Adjusts alpha value.
		/// </summary>
		/// <param name="alpha">Value to use for alpha adjusting.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] row in this.Bitmap)
			{
				for (int index = 0; index < row.Length; index += pixelSize)
				{
					// The shift binds looser than the addition, so this computes (255 + a * alpha)
					// >> 8. Example: a = 255 and alpha = 255 give (255 + 65025) >> 8 = 255, and
					// alpha 0 gives 0.
					row[index + 1] = (byte)(255 + row[index + 1] * alpha >> 8);
				}
			}
		}
	}

	class DiskSerializer : PdfByteRenderingSurface
	{
		internal DiskSerializer(int width, int height) : this(0, 0, width, height)
		{
			hasAlphaChannel = true;
		}

		internal DiskSerializer()
		{
			UpdateBitmap(0, 0, 0, 0);
		}

		internal DiskSerializer(int x, int y, int width, int height)
		{
			UpdateBitmap(x, y, width, height);
		}

		internal override void UpdateBitmap(int x, int y, int width, int height)
		{
			// Two bytes per pixel, luminance then alpha, stored as one flat array. Example: 100x50
			// gives 10000 bytes.
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ViewFunction(int threadCount)
		{
			@lock = new Dialog[threadCount];
			for (int cncntr = 0; cncntr < threadCount; ++cncntr)
			{
				@lock[cncntr] = new Dialog(this);
			}
		}

		/// <summary>
		/// Sets color for all opaque pixels of the bitmap
		/// </summary>
		/// <param name="argb">Color</param>
		public override void SetColorForOpaquePixels(int argb)
		{
			//get rgb components and convert to luminance
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);
			byte Y = (byte)((r + g + b) / 3);
			for (int i = 0; i < (this.Width * this.Height * 2); i += 2)
			{
				if (bitmap[i + 1] != 0)
				{
					//This pixel is not transparent, set the color
					bitmap[i] = Y;
				}
			}
		}

		internal override void ExitStub()
		{
			//nothing
		}

		/// <summary>
		/// Creates an instance of a rendering surface of the same type.
		/// </summary>
		/// <param name="x">X coordinate of the bitmap</param>
		/// <param name="y">Y coordinate of the bitmap</param>
		/// <param name="width">Width of the bitmap</param>
		/// <param name="height">Height of the bitmap</param>
		/// <param name="copyData">true to copy all data from the current rendering surface to the new one</param>
		/// <returns>New instance of a rendering surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			DiskSerializer surface = new DiskSerializer(x, y, width, height);
			if (copyData)
			{
				for (int row = 0; row < height; ++row)
				{
					// Offsets are pixel indexes times 2, because each pixel takes two bytes.
					Array.Copy(bitmap, (((y - Bounds.Y1) + row) * this.Width + (x - Bounds.X1)) * 2, surface.bitmap, row * width * 2, width * 2);
				}
			}
			return surface;
		}

		/// <summary>
		/// Sets color for all pixels of the bitmap
		/// </summary>
		/// <param name="r">Red component of the color</param>
		/// <param name="g">Green component of the color</param>
		/// <param name="b">Blue component of the color</param>
		/// <param name="a">Alpha component of the color</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte Y = (byte)((r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = Y;
				bitmap[i + 1] = a;
			}
		}

		internal override void PrintOutline(Stream stream)
		{
			// Writes Width * Height * 2 bytes, the whole two-byte-per-pixel buffer.
			stream.Write(bitmap, 0, this.Width * this.Height * 2);
		}

		internal override bool DisableEditor(int width, int height)
		{
			return (width * height * 2 <= bitmap.Length);
		}

		/// <summary>
		/// Adjusts alpha value.
		/// </summary>
		/// <param name="alpha">Value to use for alpha adjusting.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int index = 0; index < bitmap.Length; index += 2)
			{
				bitmap[index + 1] = (byte)(255 + bitmap[index + 1] * alpha >> 8);
			}
		}
	}

	class SymbolInvoker : IconSerializer
	{
		internal SymbolInvoker(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Each row is packed one bit per pixel and padded up to a whole byte. Example: width
			// 10 gives 2 bytes per row, times Height.
			this.byteCount = (surface.Width + 7) / 8 * surface.Height;
		}

		/// <summary>
		/// Reads a sequence of bytes from the image stream and advances the position within the stream by the number of bytes read. 
		/// </summary>
		/// <param name="buffer">buffer where to store decoded bytes. </param>
		/// <param name="offset">offset in the buffer at which to begin storing the data read from the current stream. </param>
		/// <param name="count">maxumum number of bytes to read from the current stream. </param>
		/// <returns></returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (byteCount == 0 || counter == byteCount)
			{
				return 0;
			}

			int toCopy = (int)Math.Min(byteCount - counter, count);
			// The bitmap is one flat packed array, so the stream position maps straight to an
			// array offset.
			Array.Copy((source as PdfBlackWhiteRenderingSurface).Bitmap, (int)counter, buffer, offset, toCopy);
			counter += toCopy;
			return toCopy;
		}
	}

	class PathFactory : IconSerializer
	{
		private int allocatedBytes;

		internal PathFactory(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			this.byteCount = (surface.Width + 7) / 8 * surface.Height;
		}

		internal int AllocateResource
		{
			get
			{
				return allocatedBytes;
			}
			set
			{
				allocatedBytes = value;
			}
		}

		/// <summary>
		/// Reads a sequence of bytes from the image stream and advances the position within the stream by the number of bytes read. 
		/// </summary>
		/// <param name="buffer">buffer where to store decoded bytes. </param>
		/// <param name="offset">offset in the buffer at which to begin storing the data read from the current stream. </param>
		/// <param name="count">maxumum number of bytes to read from the current stream. </param>
		/// <returns></returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (byteCount == 0 || counter == byteCount)
			{
				return 0;
			}

			int toCopy = (int)Math.Min(byteCount - counter, count);
			PdfBlackWhiteStripRenderingSurface surface = source as PdfBlackWhiteStripRenderingSurface;
			byte[][] rows = surface.Bitmap;
			// The position is split into a row number and an offset inside that row, using
			// AllocateResource as the row length. AllocateResource must be set to a non-zero value
			// before the first Read.
			int rowIndex = (int)(counter / allocatedBytes);
			int bytesLeftInRow = (int)(counter % allocatedBytes);
			counter += toCopy;
			int copied;
			int remaining = toCopy;
			while (remaining > 0)
			{
				copied = Math.Min(remaining, allocatedBytes - bytesLeftInRow);
				Array.Copy(rows[rowIndex], bytesLeftInRow, buffer, offset, copied);
				// Subtracts the rest of the row rather than the bytes copied. On the last row this
				// can drop remaining below zero, which ends the loop.
				remaining -= allocatedBytes - bytesLeftInRow;
				rowIndex++;
				bytesLeftInRow = 0;
				offset += copied;
			}
			return toCopy;
		}
	}

	abstract class IconSerializer : TeltanexConverter
	{
		internal IconSerializer(PdfRenderingSurface surface)
			: base(surface)
		{
		}

		/// <summary>
		/// Copies the remaining bytes of the image stream to the destination stream and restores the current position.
		/// </summary>
		/// <param name="stream">Stream where to write unread data. </param>
		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[65536];
			int readSize = buffer.Length;
			long initialPosition = Position;
			// A read that returns less than a full buffer ends the loop. A final read of 0 writes
			// nothing. The position is restored afterward, so WriteTo does not consume the stream.
			while (readSize == buffer.Length)
			{
				readSize = this.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, readSize);
			}
			this.Position = initialPosition;
		}
	}

	class MethodEditor : DatabaseTree
	{
		private AspectAttribute commandMemPool;

		internal MethodEditor(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			commandMemPool = new AspectAttribute(settings.RenderThreadCount);
		}

		/// <summary>
		/// Commands are taken from the pool, so each is shared by all worker stacks and
		/// reference-counted.
		/// </summary>
		internal override PdfRenderNode ReplaceServer(PdfRenderCommand command)
		{
			return commandMemPool.CloseView(command);
		}
	}

	class ToolboxTable : PdfRenderNode
	{
		private AspectAttribute memoryPool;
		private int referenceCount;

		/// <param name="command">Rendering command.</param>
		/// <param name="memoryPool">Memory pool which manages commands.</param>
		/// <param name="referenceCount">Reference counter.</param>
		internal ToolboxTable(PdfRenderCommand command, AspectAttribute memoryPool, int referenceCount)
			: base(command)
		{
			this.memoryPool = memoryPool;
			this.referenceCount = referenceCount;
		}

		internal int CloseView
		{
			get
			{
				return referenceCount;
			}
			set
			{
				referenceCount = value;
			}
		}


		internal void CheckPath()
		{
			// The last of the stacks to finish with a command returns it to the pool. Fewer
			// CheckPath calls than the starting count would keep it out of the pool for good.
			if (Interlocked.Decrement(ref referenceCount) == 0)
			{
				memoryPool.CheckPath(this);
			}
		}
	}

	class ActivatorContext : PdfTileRenderer
	{
		private int pageIndex;
		private int threadCount;
		private IconStack[] stacks;
		private System.Threading.ManualResetEventSlim[] events;

		internal ActivatorContext(int pageIndex, int threadCount, IGraphicRenderer renderer, System.Threading.ManualResetEventSlim[] events)
			: base(0, threadCount)
		{
			this.pageIndex = pageIndex;
			this.threadCount = threadCount;
			graphicRenderer = renderer;
			this.events = events;
		}

		internal override void TestProcess(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox clipBounds, PdfStandardRectangle pageBox, PdfRendererSettings settings, int option, double factor)
		{
			if (graphicRenderer == null)
			{
				graphicRenderer = new ProjectResolver(this.threadCount, settings);
			}
			// Moves bounds to the origin so that the strips and the surface share zero-based
			// coordinates.
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;
			surface.Bounds = bounds;
			// Each worker renders one strip of the page.
			BoundingBox[] bbs = this.threadCount > 1 ? bounds.Split(this.threadCount) : new BoundingBox[] { bounds };
			this.stacks = new IconStack[this.threadCount];
			for (int i = 0; i < this.threadCount; ++i)
			{
				PdfTileRenderer pr = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
				pr.GraphicRenderer = graphicRenderer.Clone();
				pr.TestProcess(surface, bounds, bbs[i], pageBox, settings, option, factor);
				// Slot 0 of events is not filled here. Worker i signals slot i + 1 when its loop
				// ends.
				this.events[i + 1] = new System.Threading.ManualResetEventSlim(false);
				this.stacks[i] = new IconStack(pr, this.pageIndex, settings, this.events[i + 1]);
				this.stacks[i].DisconnectControl = ProjectOptions.HideConnection(29882) + i.ToString();
				this.stacks[i].TestProcess();
			}
		}

		internal override void ExitStub()
		{
			for (int i = 0; i < threadCount; ++i)
			{
				stacks[i].ExtractOutline.ExitStub();
			}
		}

		internal void ViewFunction()
		{
			for (int i = 0; i < threadCount; ++i)
			{
				stacks[i].ExtractOutline.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void DisconnectControl(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; ++i)
			{
				// The same node goes to every stack, which matches the reference count of
				// stackCount set by the pool.
				stacks[i].ExitStub((ToolboxTable)node);
			}
		}

		internal List<PdfRenderingError> ProcessTeltanex()
		{
			List<PdfRenderingError> exceptions = new List<PdfRenderingError>();
			for (int i = 0; i < stacks.Length; i++)
			{
				if (stacks[i].ConnectToolbox != null)
				{
					exceptions.Add(stacks[i].ConnectToolbox);
				}
			}
			return exceptions;
		}
	}

	class PartitionDesigner
	{
		private Thread thread;
		private DockingPaneContext worker;
		private DatabaseTree renderer;
		private double xPixelRatio;
		private Dictionary<string, string> parameters;
		private PdfRendererSettings settings;
		private ManualResetEventSlim manualEvent;
		private PdfRenderingError exception;

		internal PartitionDesigner(DockingPaneContext worker, DatabaseTree renderer, double pixelRatio, PdfRendererSettings settings, Dictionary<string, string> parameters, System.Threading.ManualResetEventSlim doneEvent)
		{
			this.thread = new Thread(DisconnectControl);
			this.thread.Name = ProjectOptions.HideConnection(29901);
			this.thread.IsBackground = true;
			this.worker = worker;
			this.renderer = renderer;
			this.xPixelRatio = pixelRatio;
			this.settings = settings;
			this.parameters = parameters;
			this.manualEvent = doneEvent;
		}

		internal PdfRenderingError ConnectToolbox
		{
			get
			{
				return exception;
			}
		}

		private void DisconnectControl()
		{
			try
			{
				// Scales from PDF units, at 72 per inch, to device pixels. Example: 144 dpi with a
				// ratio of 1 gives a factor of 2.
				worker.ResolveSelection(renderer.UnregisterGroup, renderer, xPixelRatio * settings.DpiX / 72, xPixelRatio * settings.DpiY / 72, settings, parameters);
			}
			catch (MivaFen.Core.Exceptions.PdfException ex)
			{
				exception = new PdfRenderingError(worker.DisposeAddin, PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (Exception ex)
			{
				exception = new PdfRenderingError(worker.DisposeAddin, PdfRenderingErrorType.UnhandledException, ex.Message);
			}
			// Sent whether or not parsing failed, so the worker loops always get their
			// ParseComplete and stop. The node has no pool, and the loops break before releasing
			// it, so the null pool is never used.
			ToolboxTable complete = new ToolboxTable(PdfRenderCommand.ParseComplete, null, 999);
			renderer.UnregisterGroup.DisconnectControl(complete, settings);
			// Set last, after ParseComplete has been queued to the workers.
			manualEvent.Set();
		}

		internal void TestProcess()
		{
			thread.Start();
		}
	}

	class AspectAttribute
	{
		private int stackCount;
		private System.Collections.Concurrent.ConcurrentQueue<ToolboxTable> pool;

		/// <param name="stackCount">Number of stacks.</param>
		internal AspectAttribute(int stackCount)
		{
			pool = new System.Collections.Concurrent.ConcurrentQueue<ToolboxTable>();
			this.stackCount = stackCount;
			// Pre-seeds the pool with one node that already has a matrix and a stroke context.
			ToolboxTable curCmd = new ToolboxTable(PdfRenderCommand.None, this, stackCount);
			curCmd.CTM = new PdfMatrix();
			curCmd.StrokeCtx = new StrokeContext();
			pool.Enqueue(curCmd);
		}

		internal ToolboxTable CloseView(PdfRenderCommand command)
		{
			ToolboxTable proc;
			if (pool.TryDequeue(out proc))
			{
				// Reused nodes have their reference count reset. They keep their earlier CTM and
				// StrokeCtx objects.
				proc.CloseView = this.stackCount;
			}
			else
			{
				proc = new ToolboxTable(command, this, this.stackCount);
				proc.CTM = new PdfMatrix();
			}
			proc.Command = command;
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Only stroking commands need a stroke context, and once made it stays with
					// the node across reuse.
					if (proc.StrokeCtx == null)
					{
						proc.StrokeCtx = new StrokeContext();
					}
					break;
			}
			return proc;
		}

		internal void CheckPath(ToolboxTable node)
		{
			pool.Enqueue(node);
		}
	}

	class IconStack
	{
		private int pageIndex;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private System.Collections.Concurrent.ConcurrentQueue<ToolboxTable> commands;
		private System.Threading.ManualResetEventSlim doneEvent;
		private PdfRenderingError error;

		internal IconStack(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, System.Threading.ManualResetEventSlim doneEvent)
		{
			this.renderer = renderer;
			this.pageIndex = pageIndex;
			this.settings = settings;
			this.thread = new Thread(ViewFunction);
			this.thread.IsBackground = true;
			commands = new System.Collections.Concurrent.ConcurrentQueue<ToolboxTable>();
			this.doneEvent = doneEvent;
			error = null;
		}

		internal PdfTileRenderer ExtractOutline
		{
			get
			{
				return renderer;
			}
		}

		internal PdfRenderingError ConnectToolbox
		{
			get
			{
				return error;
			}
		}

		internal string DisconnectControl
		{
			get
			{
				return thread.Name;
			}
			set
			{
				thread.Name = value;
			}
		}

		internal void TestProcess()
		{
			thread.Start();
		}

		internal void ExitStub(ToolboxTable command)
		{
			commands.Enqueue(command);
		}

		internal void ViewFunction()
		{
			// Spins without waiting while the queue is empty, and stops only on ParseComplete or
			// on the first error.
			while (true)
			{
				ToolboxTable cmdToExecute;
				if (commands.TryDequeue(out cmdToExecute))
				{
					if (cmdToExecute.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						renderer.DisconnectControl(cmdToExecute, settings);
					}
					catch (Exception ex)
					{
						// Only the first failure is kept, because the loop ends right after it.
						// Commands still queued are then never released back to the pool.
						error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format(ProjectOptions.HideConnection(29914), System.Threading.Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						break;
					}
					cmdToExecute.CheckPath();
				}
			}
			// Signalled after either way of leaving the loop, so a waiting thread is always
			// released.
			doneEvent.Set();
		}
	}
}
