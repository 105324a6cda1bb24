/*
 * Supplies the in-memory pixel surfaces, byte streams and threading pieces that this rendering
 * backend plugs into the shared PDF renderer. Three surfaces keep pixels as 4-byte ARGB, as packed
 * 32-bit ints, or as 2-byte gray/alpha pairs. Each can convert its pixel order, blend onto white,
 * clear itself, cut out sub-surfaces and write rows to a stream. Read-only seekable streams expose
 * black-and-white surfaces, either flat or split into strips, and can copy them out in 64 KiB
 * blocks. A tile renderer splits a page into one region per thread, starts a worker for each, and
 * hands render nodes to them; countdown nodes and done events track when the work is finished.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ResourceType
	{
		/// <summary>
		/// Fills count bytes starting at offset with value; a count of zero or less writes nothing.
		/// </summary>
		internal static void PrintTeltanex(byte[] buffer, int offset, byte value, int count)
		{
			for (int a = 0; a < count; a++) {
				buffer[offset + a] = value;
			}
		}
	}

	/// <summary>
	/// Byte surface holding 4 bytes per pixel, row-major, with alpha stored first after
	/// ConvertFromRgba.
	/// </summary>
	internal class PartitionDictionary : PdfByteRenderingSurface {
		/// <summary>
		/// Reallocates the pixel buffer, so any earlier contents are dropped; a zero-sized call
		/// leaves an empty array.
		/// </summary>
		internal override void ReduceMenu(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void NavigateNode(int stripCount)
		{
			// One object per strip, each bound to this surface; the previous array is replaced.
			parentFilter = new PackageList[stripCount];
			for (int a = 0; a < stripCount; a++) {
				parentFilter[a] = new PackageList(this);
			}
		}

		internal PartitionDictionary(int width, int height)
			: this(0, 0, width, height) {
		}

		internal PartitionDictionary()
		{
			ReduceMenu(0, 0, 0, 0);
		}

		internal PartitionDictionary(int x, int y, int width, int height)
		{
			ReduceMenu(x, y, width, height);
		}

		/// <summary>
		/// Rotates every pixel so its last byte becomes its first (RGBA to ARGB). When DetachQueue
		/// is set, it then flattens the pixels onto white and marks them opaque.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte tmp;

			// ARGB <-> RGBA
			for (int i = 0; i < bitmap.Length; i += 4) {
				tmp = bitmap[i + 3];

				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i + 0];
				bitmap[i + 0] = tmp;
			}

			if (DetachQueue) {
				byte r;
				byte g;
				byte alpha;
				int factor; // Precalculated factor

				for (int i = 0; i < bitmap.Length; i += 4) {
					alpha = bitmap[i];
					if (alpha < 255) {
						if (alpha == 0) {
							// A fully transparent pixel becomes opaque white, not black.
							bitmap[i + 0] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						} else {
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							tmp = bitmap[i + 3];

							// Blend with white: c' = (a*c + (256-a)*255) >> 8. For example, a=128
							// and c=100 give (12800 + 32640) >> 8 = 177.
							factor = (256 - alpha) * 255;

							r = (byte)((alpha * r + factor) >> 8);
							g = (byte)((alpha * g + factor) >> 8);
							tmp = (byte)((alpha * tmp + factor) >> 8);

							bitmap[i] = 255;
							bitmap[i + 1] = r;
							bitmap[i + 2] = g;
							bitmap[i + 3] = tmp;
						}
					}
				}
			}
		}

		//Inherited
		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The sub-surface keeps the requested absolute coordinates as its bounds.
			PartitionDictionary result = new PartitionDictionary(x, y, width, height);

			// Copy data
			if (copyData) {
				for (int i = 0; i < height; i++) {
					// Source offset is in pixels relative to this surface's origin, times 4. With
					// X1=10, Y1=20, Width=100 and a request at x=15, y=25, row 0 starts at byte
					// (5*100+5)*4 = 2020. Rows are copied one at a time because the source stride
					// (Width) and destination stride (width) differ.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) << 2, result.bitmap, i * width << 2, width << 2);
				}
			}

			return result;
		}

		//Inherited
		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4) {
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		// Inherited
		internal override void NavigateEditor(Stream stream)
		{
			int index = 0;
			// A single row buffer is reused for every row, so each stream.Write gets exactly one
			// row.
			byte[] buffer = new byte[Width << 2]; // width * 4

			for (int y = 0; y < Height; y++) {
				index = (y * Width) << 2; //y * width * 4

				//Copy data
				for (int x = 0; x < Width; x++) {
					// Reads the stored ARGB order and writes the pixel as R, G, B, A.
					buffer[x << 2] = bitmap[index + 1];
					buffer[(x << 2) + 1] = bitmap[index + 2];
					buffer[(x << 2) + 2] = bitmap[index + 3];
					buffer[(x << 2) + 3] = bitmap[index];
					index += 4;
				}

				stream.Write(buffer, 0, buffer.Length);
			}
		}

		// Inherited
		internal override bool NavigateAction(int width, int height)
		{
			// Tells whether the current buffer is already large enough for width*height pixels (4
			// bytes each), so it can be reused.
			return width * height << 2 <= bitmap.Length;
		}

		// Inherited
		internal override void ResolveReference(object data)
		{
			// Takes the caller's array as the pixel store; an object that is not a byte[] throws
			// InvalidCastException.
			bitmap = (byte[])data;
		}

		//Inherited
		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies one full row of Bounds.Width pixels starting at row y, whatever count says.
			int stride = Bounds.Width << 2;

			// Copy raw data
			Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);

			// ARGB <-> RGBA
			byte r;
			// Rotates each pixel left by one byte, turning the stored ARGB back into RGBA in the
			// caller's buffer.
			for (int x = offset; x < stride + offset; x += 4) {
				r = buffer[x];
				buffer[x] = buffer[x + 1];
				buffer[x + 1] = buffer[x + 2];
				buffer[x + 2] = buffer[x + 3];
				buffer[x + 3] = r;
			}
		}
	}

	/// <summary>
	/// Surface storing one int per pixel; Clear builds colors with A in bits 24-31, R in 16-23, G
	/// in 8-15, B in 0-7.
	/// </summary>
	internal class ConditionQueue : PdfIntRenderingSurface {
		internal override void ReduceMenu(int x, int y, int width, int height)
		{
			RebuildSelection(null, x, y, width, height);
		}

		internal ConditionQueue(int width, int height)
			: this(0, 0, width, height) {
		}

		internal ConditionQueue()
		{
			ReduceMenu(0, 0, 0, 0);
		}

		internal ConditionQueue(int x, int y, int width, int height)
		{
			ReduceMenu(x, y, width, height);
		}

		/// <summary>
		/// The given array is used directly as the pixel store; a null array makes RebuildSelection
		/// allocate width*height ints.
		/// </summary>
		internal ConditionQueue(int[] data, int x, int y, int width, int height)
		{
			RebuildSelection(data, x, y, width, height);
		}

		internal void RebuildSelection(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = data;
			if (data == null) {
				bitmap = new int[width * height];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		#region Inherited members

		/// <summary>
		/// Repacks each pixel from A,R,G,B (high to low bits) to B,G,R,A. When DetachQueue is set,
		/// it also blends onto white and forces alpha to 255, using the same formula as the byte
		/// surface.
		/// </summary>
		internal override void CheckActivator()
		{
			byte a = 0;
			byte r = 0;
			byte g = 0;
			byte b = 0;

			if (DetachQueue) {
				int factor;

				for (int i = 0; i < bitmap.Length; i++) {
					//(A)RGB -> (B)GRA
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)(bitmap[i] & 0xFF);
					a = (byte)(bitmap[i] >> 24);

					//Blend with white background
					if (a < 255) {
						if (a == 0) {
							b = g = r = 255;
						} else {
							factor = (256 - a) * 255;
							r = (byte)((a * r + factor) >> 8);
							g = (byte)((a * g + factor) >> 8);
							b = (byte)((a * b + factor) >> 8);
						}
					}

					// B goes into the top byte, so values of 128 and above set the sign bit; that
					// is harmless here because the arithmetic is unchecked.
					bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
				}
			} else {
				for (int i = 0; i < bitmap.Length; i++) {
					//(A)RGB -> BGR(A)
					a = (byte)((bitmap[i] >> 24) & 0xFF);
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)(bitmap[i] & 0xFF);

					bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
				}
			}
		}

		//Inherited
		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ConditionQueue result = new ConditionQueue(x, y, width, height);

			// Copy data
			if (copyData) {
				for (int i = 0; i < height; i++) {
					// Same row copy as the byte surface, but the offsets count ints, so there is
					// no shift by 4.
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)), result.bitmap, i * width, width);
				}
			}

			return result;
		}

		//Inherited
		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++) {
				bitmap[i] = color;
			}
		}

		// Inherited
		internal override void NavigateEditor(Stream stream)
		{
			// Writes in chunks of at most 8192 pixels, so 20000 pixels go out as 8192, 8192 and
			// 3616. An empty bitmap writes nothing.
			int count = Math.Min(8192, bitmap.Length);
			int bitmapLength = bitmap.Length;
			int index = 0;
			int current = 0;
			byte[] buffer = new byte[8192 << 2];

			while (bitmapLength > 0) {
				current = 0;

				for (int i = 0; i < count; i++) {
					// Takes bits 8-15, 16-23, 24-31 and then 0-7; for the layout CheckActivator
					// produces, this emits R, G, B, A.
					buffer[current << 2] = (byte)((bitmap[index] >> 8) & 0xFF);
					buffer[(current << 2) + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
					buffer[(current << 2) + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
					buffer[(current << 2) + 3] = (byte)(bitmap[index] & 0xFF);

					index++;
					current++;
				}

				stream.Write(buffer, 0, current << 2);

				bitmapLength -= count;

				count = Math.Min(8192, bitmapLength);
			}
		}

		// Inherited
		internal override bool NavigateAction(int width, int height)
		{
			// Capacity check counted in ints, one per pixel.
			return width * height <= bitmap.Length;
		}

		// Inherited
		internal override void ResolveReference(object data)
		{
			bitmap = (int[])data;
		}

		//Inherited
		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int stride = Bounds.Width << 2;
			// Copy raw data
			Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);

			// ARGB <-> RGBA
			byte r;
			for (int x = offset; x < stride + offset; x += 4) {
				r = buffer[x];
				buffer[x] = buffer[x + 1];
				buffer[x + 1] = buffer[x + 2];
				buffer[x + 2] = buffer[x + 3];
				buffer[x + 3] = r;
			}
		}

		#endregion Inherited members
	}

	/// <summary>
	/// Gray surface with 2 bytes per pixel: a gray value followed by its alpha byte.
	/// </summary>
	internal class BookmarkProvider : PdfByteRenderingSurface {
		internal override void ReduceMenu(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void NavigateNode(int stripCount)
		{
			parentFilter = new NetworkType[stripCount];
			for (int x = 0; x < stripCount; ++x) {
				parentFilter[x] = new NetworkType(this);
			}
		}

		internal BookmarkProvider(int width, int height)
			: this(0, 0, width, height) {
			// Only this constructor marks the surface as having alpha; the others leave that flag
			// unchanged.
			hasAlphaChannel = true;
		}

		internal BookmarkProvider()
		{
			ReduceMenu(0, 0, 0, 0);
		}

		internal BookmarkProvider(int x, int y, int width, int height)
		{
			ReduceMenu(x, y, width, height);
		}

		/// <summary>
		/// Recolors every pixel whose alpha byte is nonzero, not only fully opaque ones. Gray is
		/// the plain mean of R, G and B, so pure red (0xFF0000) becomes 85.
		/// </summary>
		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)((argb >> 16) & 0xFF);
			byte green = (byte)((argb >> 8) & 0xFF);
			byte blue = (byte)(argb & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			for (int index = 0; index < this.Width * this.Height * 2; ) {
				if (bitmap[index + 1] != 0) {
					this.bitmap[index] = gray;
				}
				index += 2;
			}
		}

		internal override void EnableForm()
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			BookmarkProvider result = new BookmarkProvider(x, y, width, height);

			// Copy data
			if (copyData) {
				for (int i = 0; i < height; i++) {
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) << 1, result.bitmap, i * width << 1, width << 1);
				}
			}

			return result;
		}

		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Same integer mean as SetColorForOpaquePixels; alpha is stored unchanged.
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < bitmap.Length; i += 2) {
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		internal override void NavigateEditor(Stream stream)
		{
			// Writes the gray/alpha pairs exactly as stored, Width*Height*2 bytes.
			stream.Write(bitmap, 0, Width * Height << 1);
		}

		internal override bool NavigateAction(int width, int height)
		{
			return width * height << 1 <= bitmap.Length;
		}

		[System.ComponentModel.EditorBrowsableAttribute(
			System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2) {
				// Scales each alpha byte by alpha/256 with a small bias: 255 at alpha 128 gives
				// (255+32640) >> 8 = 128, and 255 stays 255 at alpha 255.
				bitmap[i + 1] = (byte)((0xff + bitmap[i + 1] * alpha) >> 8);
			}
		}
	}

	/// <summary>
	/// Stream over a flat 1-bit-per-pixel surface.
	/// </summary>
	internal class MenuItemSettings : ProjectProvider {
		internal MenuItemSettings(PdfBlackWhiteRenderingSurface surface)
			: base(surface) {
			// Each row is padded to whole bytes: width 10 and height 3 give ((10+7)/8)*3 = 6
			// bytes.
			length = ((surface.Width + 7) / 8) * surface.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (length == 0 || position == length) {
				return 0;
			}

			// Never reads past length; at the end of the data, Read returns 0.
			int toRead = (int)Math.Min(length - position, count);

			Array.Copy((surface as PdfBlackWhiteRenderingSurface).Bitmap, (int)position, buffer, offset, toRead);

			position += toRead;

			return toRead;
		}
	}

	/// <summary>
	/// Stream over a black-and-white surface stored as an array of byte strips, each
	/// NavigateToolbar bytes long.
	/// </summary>
	internal class OutlineAttribute : ProjectProvider {
		internal OutlineAttribute(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface) {
			length = ((surface.Width + 7) / 8) * surface.Height;
		}

		/// <summary>
		/// Must be set to a positive strip size before Read, because Read divides the position by
		/// it.
		/// </summary>
		internal int NavigateToolbar {
			get { return this.stripSize; }
			set { this.stripSize = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (length == 0 || position == length) {
				return 0;
			}

			int toRead = (int)Math.Min(length - position, count);

			byte[][] bitmap = (surface as PdfBlackWhiteStripRenderingSurface).Bitmap;

			// Maps the flat position to a strip and an offset inside it.
			int strip = (int)(position / stripSize);
			int actualOffset = (int)(position % stripSize);

			// Position is advanced up front; the loop below works only from the local strip and
			// offset.
			position += toRead;

			int copy;
			int remaining = toRead;
			// Copies across strip boundaries. With stripSize 100, position 250 and 120 bytes to
			// read, it copies 50 bytes from strip 2 at offset 50, then 70 bytes from strip 3.
			while (remaining > 0) {
				copy = Math.Min(remaining, stripSize - actualOffset);

				Array.Copy(bitmap[strip], actualOffset, buffer, offset, copy);

				remaining -= (stripSize - actualOffset);

				++strip;

				actualOffset = 0;

				offset = offset + copy;
			}

			return toRead;
		}

		private int stripSize;
	}

	internal abstract class ProjectProvider : AssemblyOptions {
		internal ProjectProvider(PdfRenderingSurface surface)
			: base(surface) {
		}

		public override void WriteTo(Stream stream)
		{
			// Copies from the current position, not from the start, in 64 KiB blocks.
			byte[] buffer = new byte[65536];

			int nRead = buffer.Length;

			long pos = Position;

			// Stops after the first short read. With 150000 bytes left it writes 65536, 65536 and
			// 18928; an exact multiple ends with a read that returns 0 and writes nothing.
			while (nRead == buffer.Length) {
				nRead = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, nRead);
			}

			// Restores the position, so a caller can read the same data again afterwards.
			Position = pos;
		}
	}

	/// <summary>
	/// Base for read-only, seekable streams whose bytes come from a rendering surface; subclasses
	/// set length and implement Read.
	/// </summary>
	internal abstract class AssemblyOptions : PdfStream {
		internal PdfRenderingSurface EditGroup {
			get { return this.surface; }
		}

		internal AssemblyOptions(PdfRenderingSurface surface)
		{
			this.surface = surface;
			position = 0;
		}

		public override long Length {
			get {
				return length;
			}
		}

		public override long Position {
			get {
				return position;
			}
			// Clamps values above length; while length is 0 the setter does nothing at all.
			set {
				if (length > 0) {
					position = value > length ? length : value;
				}
			}
		}

		public override bool CanRead {
			get {
				return true;
			}
		}

		public override bool CanWrite {
			get {
				return false;
			}
		}

		public override bool CanSeek {
			get {
				return true;
			}
		}

		public override int ReadByte()
		{
			return -1;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		public override void WriteByte(byte value)
		{
		}

		public override void SetLength(long value)
		{
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin) {
				case SeekOrigin.Begin:
					position = offset;
					break;
				case SeekOrigin.Current:
					position = position + offset;
					break;
				case SeekOrigin.End:
					// Offset is added to length, so a negative offset counts back from the
					// end.
					position = length + offset;
					break;
			}

			// Unlike the Position setter, Seek clamps to the range 0..length at both ends.
			if (position < 0) {
				position = 0;
			}

			if (position > length) {
				position = length;
			}

			return position;
		}

		public override int Peek()
		{
			return -1;
		}

		protected PdfRenderingSurface surface;
		protected long length;
		protected long position;
	}

	internal class NetworkSet : StoreDictionary {
		internal NetworkSet(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings) {
			// One node manager is sized by the configured render thread count; DisposeDialog hands
			// every node request to it.
			this.nodeManager = new DriveEventArgs(settings.RenderThreadCount);
		}

		internal override PdfRenderNode DisposeDialog(PdfRenderCommand command)
		{
			return this.nodeManager.UncheckTemplate(command);
		}

		private DriveEventArgs nodeManager;
	}

	/// <summary>
	/// Render node carrying a countdown; the owner gets the node back once every pending consumer
	/// has released it.
	/// </summary>
	internal class ProjectLoader : PdfRenderNode {
		internal ProjectLoader(PdfRenderCommand command, DriveEventArgs owner, int pendingCount)
			: base(command) {
			this.owner = owner;
			this.pendingCount = pendingCount;
		}

		internal void AttachServer()
		{
			// Interlocked makes concurrent releases from worker threads safe; only the call that
			// brings the count to zero notifies the owner, so this happens once.
			if (System.Threading.Interlocked.Decrement(ref pendingCount) == 0) {
				owner.AttachServer(this);
			}
		}

		internal int UncheckTemplate {
			get {
				return this.pendingCount;
			}

			// Resets the count without synchronization, so this is only safe before the node is
			// shared between threads.
			set {
				this.pendingCount = value;
			}
		}

		private DriveEventArgs owner;
		private int pendingCount;
	}

	/// <summary>
	/// Splits a tile across threadCount worker renderers, each with its own cloned graphic renderer
	/// and done event.
	/// </summary>
	internal class AssistantInfo : PdfTileRenderer {
		internal AssistantInfo(int id, int threadCount, IGraphicRenderer graphicRenderer,
			System.Threading.ManualResetEventSlim[] doneEvents)
			: base(0, threadCount) {

			this.id = id;
			this.threadCount = threadCount;
			this.graphicRenderer = graphicRenderer;
			this.doneEvents = doneEvents;
		}

		internal void CheckActivator()
		{
			for (int i = 0; i < threadCount; i++) {
				this.workers[i].LoadDialog.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void OpenAddin(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds,
			PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int renderFlags, double scale)
		{
			// A graphic renderer is created on first use if none was given.
			if (this.graphicRenderer == null) {
				this.graphicRenderer = new PluginSite(this.threadCount, settings);
			}

			//Make bbox inside surface coordinate system
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			//Set surface bounds
			surface.Bounds = bounds;

			//Split bounding box to specified parts 
			BoundingBox[] boxes = ((this.threadCount > 1)
								   ? bounds.Split(this.threadCount)
								   : new BoundingBox[] { bounds });

			workers = new EditorToken[this.threadCount];

			for (int i = 0; i < this.threadCount; i++) {
				PdfTileRenderer renderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
				renderer.GraphicRenderer = this.graphicRenderer.Clone();

				renderer.OpenAddin(surface, bounds, boxes[i], pageRectangle, settings, renderFlags, scale);

				// Slot 0 of doneEvents is never assigned here; worker i uses slot i+1, so the
				// array needs threadCount+1 entries.
				doneEvents[i + 1] = new System.Threading.ManualResetEventSlim(false);

				workers[i] = new EditorToken(renderer, this.id, settings, doneEvents[i + 1]);
				workers[i].OpenAddin = ConfigStream.SplitClient(30735) + i.ToString();
				// Each worker is started as soon as it is created, before the next region is set
				// up.
				workers[i].EnableForm();
			}
		}

		internal override void EnableForm()
		{
			for (int i = 0; i < this.threadCount; i++) {
				workers[i].LoadDialog.EnableForm();
			}
		}

		/// <summary>
		/// Every worker receives the same node, which must be a ProjectLoader or the cast throws.
		/// </summary>
		internal override void NavigateNode(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; i++) {
				workers[i].NavigateNode((ProjectLoader)node);
			}
		}

		/// <summary>
		/// Collects the error recorded by each worker. It relies on workers having been created by
		/// OpenAddin first.
		/// </summary>
		internal System.Collections.Generic.List<PdfRenderingError> ReduceMenu()
		{
			System.Collections.Generic.List<PdfRenderingError> errors = new System.Collections.Generic.List<PdfRenderingError>();

			for (int i = 0; i < this.workers.Length; i++) {
				if (workers[i].FindClient != null) {
					errors.Add(workers[i].FindClient);
				}
			}

			return errors;
		}

		private int id;
		private int threadCount;
		private EditorToken[] workers;
		private System.Threading.ManualResetEventSlim[] doneEvents;
	}

	/// <summary>
	/// Runs one build pass on its own background thread and records any failure instead of throwing
	/// it.
	/// </summary>
	internal class LineContext {
		internal PdfRenderingError FindClient {
			get { return this.error; }
		}

		internal LineContext(PathDesigner builder, StoreDictionary renderer, double zoom,
			PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> properties,
			System.Threading.ManualResetEventSlim doneEvent)
		{
			this.thread = new System.Threading.Thread(OpenAddin);
			this.thread.Name = ConfigStream.SplitClient(30754);
			// A background thread does not keep the process alive on its own.
			this.thread.IsBackground = true;
			this.builder = builder;
			this.renderer = renderer;
			this.zoom = zoom;
			this.settings = settings;
			this.properties = properties;
			this.doneEvent = doneEvent;
		}

		private void OpenAddin()
		{
			ProjectLoader node;

			try {
				// Scales zoom from 72 units per inch to device DPI: zoom 1 at DpiX 144 gives a
				// factor of 2.
				builder.BatchBuildReference(renderer.ExtractDockingPane, renderer,
					zoom * settings.DpiX / 72, (zoom * settings.DpiY) / 72, settings, properties);
			} catch (PdfException pex) {
				// PDF errors are tagged GenericError; any other exception is tagged
				// UnhandledException. Both keep the source builder's SplitLine.
				error = new PdfRenderingError(builder.SplitLine, PdfRenderingErrorType.GenericError, pex.Message);
			} catch (Exception ex) {
				error = new PdfRenderingError(builder.SplitLine, PdfRenderingErrorType.UnhandledException, ex.Message);
			}

			// The parse-complete node is sent and the event is set even after a failure, so anyone
			// waiting on doneEvent is always released.
			node = new ProjectLoader(PdfRenderCommand.ParseComplete, null, 999);
			renderer.ExtractDockingPane.NavigateNode(node, settings);
			doneEvent.Set();
		}

		internal void EnableForm()
		{
			// A thread can be started only once, so a second call throws.
			this.thread.Start();
		}

		private System.Threading.Thread thread;
		private PathDesigner builder;
		private StoreDictionary renderer;
		private double zoom;
		private System.Collections.Generic.Dictionary<string, string> properties;
		private PdfRendererSettings settings;
		private System.Threading.ManualResetEventSlim doneEvent;
		private PdfRenderingError error;
	}
}
