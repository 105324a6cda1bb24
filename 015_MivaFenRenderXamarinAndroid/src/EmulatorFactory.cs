/*
 * Exposes a strip-based bitmap surface as a read-only, seekable byte stream, and adapts renderer
 * output into byte bitmaps of several pixel layouts: two bytes (gray, alpha), three bytes, or one
 * mask byte per pixel. The stream classes keep a shared length and position that Read, Seek,
 * Position and WriteTo all move. The surface adapters convert packed 32-bit colors into a line
 * buffer before passing rows to the inherited blender. A dash generator walks a stored polyline
 * through a repeating dash and gap pattern, and BuilderSerializer pulls subpaths from a source and
 * replays each through such a generator. Also here are a reusable node chain, a reference-counted
 * render node, shared constants and a piecewise-cubic weight function.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Read serves the surface's row arrays as one continuous byte sequence: row r covers stream
    /// positions r*stride up to r*stride+stride-1.
    /// </summary>
    internal class EmulatorFactory : ProjectInvoker
    {
		/// <summary>
		/// Read divides by this, so it must be set through RegisterTeltanex to a non-zero value,
		/// equal to each row array's length, before the first read.
		/// </summary>
		private int stride; //bytes per strip

		internal EmulatorFactory(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			// Rounds propStoreID up to whole bytes at eight per byte, then multiplies by
			// versionHandle; for example 17 and 10 give (24 / 8) * 10 = 30.
			activeWindow = (surface.propStoreID + 7) / 8 * surface.versionHandle; //stream length
		}

		internal int RegisterTeltanex //bytes per strip
		{
			get
			{
				return stride;
			}
			set
			{
				stride = value;
			}
		}

		/// <summary>
		/// Copies up to count bytes from the current position, crossing row boundaries as needed,
		/// and returns the number copied.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// A zero length or a position already at the end returns 0, which Stream callers such
			// as WriteTo read as end of data.
			if (activeWindow == 0 || lastVariable == activeWindow)
				return 0;

			// Clamped to what is left; with length 300, position 250 and count 120, only 50 bytes
			// are read.
			int length = (int)Math.Min(activeWindow - lastVariable, count);
			PdfBlackWhiteStripRenderingSurface rs = categoryInitialized as PdfBlackWhiteStripRenderingSurface;
			byte[][] data = rs.Bitmap;

			// With stride 100 and position 250, copying starts in row 2 at byte 50.
			int bitmapIndex = (int)(lastVariable / stride);
			int bitmapOffset = (int)(lastVariable % stride);
			// The position moves by the whole length up front; the loop below keeps its own row
			// index and offset.
			lastVariable += length; //move current position

			int copyCount;
			int remaining = length;
			while (remaining > 0)
			{
				// Takes no more than what is left in the current row; in the example above, 50
				// bytes from row 2 and then 70 from row 3 for a 120-byte read.
				copyCount = Math.Min(remaining, stride - bitmapOffset);

				Array.Copy(data[bitmapIndex], bitmapOffset, buffer, offset, copyCount);

				// Subtracts the full rest of the row, which is never less than copyCount, so on
				// the last pass remaining reaches zero or goes below it and the loop ends.
				remaining -= stride - bitmapOffset;
				bitmapIndex++;
				// Every row after the first is read from its start.
				bitmapOffset = 0;
				offset += copyCount;
			}

			return length;
		}
	}

    /// <summary>
    /// Adds WriteTo, which dumps the stream from its current position using the derived Read.
    /// </summary>
    internal abstract class ProjectInvoker : RegistryLoader
    {
		internal ProjectInvoker(PdfRenderingSurface surface) : base(surface)
		{
		}

		public override void WriteTo(Stream stream)
		{
			// 64 KiB chunks; for 150000 bytes from position 0 the reads return 65536, 65536 and
			// then 18928.
			byte[] buffer = new byte[65536];
			// Seeding result with the buffer size makes the loop run at least once.
			int result = buffer.Length;
			long position = this.Position;

			// A short read ends the loop; if the remainder is an exact multiple of 65536, one more
			// read returns 0 and writes nothing.
			while (result == buffer.Length)
			{
				result = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, result);
			}

			// Restores the position saved before the loop, so WriteTo leaves the caller's read
			// position as it found it.
			this.Position = position;
		}
	}

    /// <summary>
    /// Read-only seekable stream base: derived constructors set the length, and this class keeps
    /// the position inside it.
    /// </summary>
    internal abstract class RegistryLoader : PdfStream
    {
        /// <summary>
        /// Associated rendering surface.
        /// </summary>
        protected PdfRenderingSurface categoryInitialized;
		/// <summary>
		/// Set by derived constructors; while it is zero the Position setter does nothing and
		/// EmulatorFactory.Read returns 0.
		/// </summary>
		protected long activeWindow = 0; //stream length
		protected long lastVariable = 0; //position

		internal RegistryLoader(PdfRenderingSurface surface)
		{
			// Derived classes cast this back to their concrete surface type, as
			// EmulatorFactory.Read does.
			categoryInitialized = surface;

			lastVariable = 0;
		}

		/// <summary>
		/// Read-only access to the same surface given to the constructor.
		/// </summary>
		internal PdfRenderingSurface AttachDockingPane
		{
			get
			{
				return categoryInitialized;
			}
		}

		public override long Length
		{
			get
			{
				return activeWindow;
			}
		}

		public override long Position
		{
			get
			{
				return lastVariable;
			}
			set
			{
				// Ignored when the length is zero; values above the length are cut down to the
				// length.
				if (activeWindow > 0)
					lastVariable = value > activeWindow ? activeWindow : value;
			}
		}

		/// <summary>
		/// Reading and seeking are reported as supported, and every write member below is a no-op.
		/// </summary>
		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Single byte reads are not supported.
		/// </summary>
		/// <returns>Always -1.</returns>
		public override int ReadByte()
		{
			return -1;
		}

		/// <summary>
		/// Ignored, the stream is read-only.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
		/// <param name="count">The number of bytes to be written to the current stream.</param>
		public override void Write(byte[] buffer, int offset, int count)
		{
		}

		/// <summary>
		/// Ignored, the stream is read-only.
		/// </summary>
		/// <param name="value">The byte to write.</param>
		public override void WriteByte(byte value)
		{
		}

		/// <summary>
		/// Ignored, the stream length is fixed.
		/// </summary>
		/// <param name="value">The new length.</param>
		public override void SetLength(long value)
		{
		}

		/// <summary>
		/// Flushes stream.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// Sets position.
		/// </summary>
		/// <param name="offset">A byte offset relative to the origin parameter.</param>
		/// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
		/// <returns>The new position within the current stream.</returns>
		public override long Seek(long offset, SeekOrigin origin)
		{
			// Computes the new position from the origin, then clamps it into 0 to Length; for
			// example Current with offset 900 at position 200 and length 650 ends at 650.
			switch (origin)
			{
				case SeekOrigin.Begin:
					lastVariable = offset;
					break;

				case SeekOrigin.Current:
					lastVariable += offset;
					break;

				case SeekOrigin.End:
                    // A negative offset from End moves backwards, e.g. length 650 and offset -50
                    // give 600.
                    lastVariable = activeWindow + offset;
					break;
			}

			// A negative result, such as Begin with offset -5, becomes 0.
			if (lastVariable < 0)
				lastVariable = 0;

			if (lastVariable > activeWindow)
				lastVariable = activeWindow;

			return lastVariable;
		}

		/// <summary>
		/// Like ReadByte, always reports no byte available.
		/// </summary>
		public override int Peek()
		{
			return -1;
		}
	}

    /// <summary>
    /// Hands each render command to a GroupCollection whose size comes from the settings' render
    /// thread count.
    /// </summary>
    internal class FileSettings : FormInvoker
    {
		private GroupCollection nodes;

		internal FileSettings(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			this.nodes = new GroupCollection(settings.RenderThreadCount);
		}

		/// <summary>
		/// The node comes from the shared collection's AddImage, not from a new allocation here.
		/// </summary>
		internal override PdfRenderNode DeletePlugin(PdfRenderCommand command)
		{
			return this.nodes.AddImage(command);
		}
	}

    /// <summary>
    /// A render node shared by several users: each user calls RegisterNetwork once when finished,
    /// and the last call returns the node to its owner collection.
    /// </summary>
    internal class DomainTree : PdfRenderNode
    {
		private GroupCollection owner;
		private int referenceCount;

		/// <summary>
		/// referenceCount is the number of RegisterNetwork calls needed before the node goes back
		/// to the owner.
		/// </summary>
		internal DomainTree(PdfRenderCommand command, GroupCollection owner, int referenceCount) : base(command)
		{
			this.owner = owner;
			this.referenceCount = referenceCount;
		}

		/// <summary>
		/// A plain field read and write with no Interlocked use, unlike RegisterNetwork.
		/// </summary>
		internal int AddImage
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

		internal void RegisterNetwork()
		{
			// Interlocked.Decrement makes the decrement atomic, so among concurrent callers only
			// the one that reaches zero calls owner.RegisterNetwork.
			if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
				owner.RegisterNetwork(this);
		}
	}

    /// <summary>
    /// Shared constants; several are derived from others in this class.
    /// </summary>
    internal class NodeSettings
    {
        /// <summary>
        /// Plus and minus 1 &lt;&lt; 20, that is 1048576 and -1048576.
        /// </summary>
        internal const int activeContainer = -(1 << 20);
		internal const int categoryInitialized = 1 << 20;
		internal const double activeWindow = 2.220446049250313E-16;
		internal const double lastVariable = 1.4142135623730951;
		internal const int timerDisposed = 1 << 5; //32
		internal const float firstCancel = (float)Math.PI;
		internal const int propStoreID = 17;
		internal const int versionHandle = 15;
		internal const int parentKeywords = 1 << 8;
		internal const int reasonDisposed = 1 << 3; //8
		internal const int nextManager = 1 << 8;
		/// <summary>
		/// 256 - 1 = 255, eight one bits; the 1U makes the subtraction unsigned before the cast
		/// back to int.
		/// </summary>
		internal const int childGenerator = (int)(nextManager - 1U);
		internal const int filterInstance = 12;
		/// <summary>
		/// 1 &lt;&lt; 12 = 4096, so valuesHandle is 4095, twelve one bits, and masking with it
		/// keeps the low 12 bits of a value.
		/// </summary>
		internal const int parentNames = 1 << filterInstance;
		internal const int valuesHandle = parentNames - 1;
	}

    /// <summary>
    /// Writes into a MenuCollection whose rows hold two bytes per pixel, converting packed colors
    /// to one gray byte plus the top byte.
    /// </summary>
    internal class Emulator : TextFileOptions
    {
		private MenuCollection surface;
		private byte[] lineBuffer;
		private const int MaxLineLength = 1 << 16; //65536

		internal Emulator(MenuCollection surface)
		{
			this.surface = surface;
			// 131072 bytes at two per pixel, so EditDrive can take up to 65536 pixels in one call.
			lineBuffer = new byte[MaxLineLength * 2];
		}

		/// <summary>
		/// Packs a color as the top byte shifted left by 8 OR the integer mean of the other three
		/// bytes; 0x80FF0000 gives 0x80 and (255 + 0 + 0) / 3 = 85, so 0x8055.
		/// </summary>
		internal override int BuildNetwork(int color)
		{
			byte valueA = (byte)((color >> 24) & 0xFF);
			byte valueR = (byte)((color >> 16) & 0xFF);
			byte valueG = (byte)((color >> 8) & 0xFF);
			byte valueB = (byte)(color & 0xFF);
			byte value = (byte)((valueR + valueG + valueB) / 3);

			return (valueA << 8) | value;
		}

		/// <summary>
		/// Blends every coverage segment of one scanline into the matching bitmap row.
		/// </summary>
		internal override void CheckPartition(PackageService scanline)
		{
			RegistryQueue segment;
			int y = scanline.UpdateDirectory;
			int segmentCount = scanline.RegisterOptions();
			byte[][] bitmap = this.surface.Bitmap;

			// Segments are read from index 1 through segmentCount inclusive; entry 0 is not used.
			for (int i = 1; i <= segmentCount; i++)
			{
				segment = scanline.nextManager[i];

				// The row is y minus the surface's top bound, and the byte offset is the segment's
				// x relative to the left bound times two bytes per pixel.
				firstCancel.AddImage(
					bitmap[y - this.surface.Bounds.Y1],
					(segment.activeContainer - this.surface.Bounds.X1) * 2,
					segment.categoryInitialized,
					scanline.childGenerator, scanline.reasonDisposed, segment.activeWindow);
			}
		}

		/// <summary>
		/// Converts length packed colors into two-byte pixels in lineBuffer, then blends them into
		/// row y starting at x.
		/// </summary>
		internal override void EditDrive(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			byte valueA, valueB, valueG, valueR;
			byte[][] bitmap;

			for (int i = 0; i < length; i++)
			{
				// Fields are taken by bit position: bits 24–31, 16–23, 8–15 and 0–7 in that order.
				valueR = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				valueB = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				valueG = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				valueA = (byte)(colors[colorOffset + i] & 0xFF);

				// First byte is the mean of the lower three bytes and second is the top byte,
				// matching BuildNetwork; 0x80FF0000 stores 85 then 128.
				this.lineBuffer[2 * i] = (byte)((valueB + valueG + valueA) / 3);
				this.lineBuffer[2 * i + 1] = valueR;
			}

			bitmap = this.surface.Bitmap;

			this.firstCancel.AddImage(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, length, this.lineBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// Blends a rectangle of another MenuCollection into this surface row by row, optionally
		/// through a strip mask.
		/// </summary>
		internal override void AttachSolution(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			// Uses an as cast, so a source that is not a MenuCollection gives null here and the
			// Bitmap access throws.
			byte[][] bm = (source as MenuCollection).Bitmap;
			int stride = sourceX;
			int maskStride = 0; //data 2 stride
			byte[][] maskBytes;

			// Without a mask, one row of 255 values as wide as the source is built, and maskStride
			// 0 with offset 0 makes every row reuse it.
			if (mask == null)
			{
				maskOffset = 0;
				stride = 0;
				maskBytes = new byte[1][];
				maskBytes[0] = new byte[source.propStoreID];

				for (int l = 0; l < source.propStoreID; l++)
					maskBytes[0][l] = 255;
			}
			else
			{
				// With a mask, row i of the mask is used and reading starts at offset sourceX.
				maskStride = 1;
				maskBytes = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] bitmap = this.surface.Bitmap;

			// Both destination and source offsets are in two-byte pixels, relative to each
			// surface's own bounds.
			for (int i = 0; i < height; i++)
				this.firstCancel.AddImage(bitmap[i + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, width, bm[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskBytes[i * maskStride], stride);
		}
	}

    /// <summary>
    /// Writes into a strip surface at three bytes per pixel from colors expanded to four bytes per
    /// pixel.
    /// </summary>
    internal class ConfigToken : TextFileOptions
    {
		private PdfStripRenderingSurface<byte> surface; //client rendering surface
		private byte[] lineBuffer;
		private const int MaxLineLength = 1 << 16; //65536


		internal ConfigToken(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// 1 << 16 pixels at four bytes each, 262144 bytes.
			lineBuffer = new byte[(1 << 16) * 4];
		}

		internal override void CheckPartition(PackageService scanline)
		{
			RegistryQueue segment;
			int y = scanline.UpdateDirectory;
			int segmentCount = scanline.RegisterOptions();

			for (int i = 1; i <= segmentCount; i++)
			{
				segment = scanline.nextManager[i];

				// Same segment walk as in Emulator, but the destination offset counts three bytes
				// per pixel.
				firstCancel.RegisterNetwork(
					this.surface.Bitmap[y - this.surface.Bounds.Y1],
					(segment.activeContainer - this.surface.Bounds.X1) * 3,
					segment.categoryInitialized,
					scanline.childGenerator, scanline.reasonDisposed, segment.activeWindow);
			}
		}

		/// <summary>
		/// Lays each color out as bits 16–23, 8–15, 0–7, then 24–31; 0x80112233 becomes 0x11, 0x22,
		/// 0x33, 0x80.
		/// </summary>
		internal override void EditDrive(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				this.lineBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
				this.lineBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
				this.lineBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
				this.lineBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}

			// The source is the four-byte lineBuffer while the destination offset is in three-byte
			// pixels.
			this.firstCancel.RegisterNetwork(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, length, this.lineBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// Same row-by-row copy and mask handling as Emulator.AttachSolution, with the source read
		/// at four bytes per pixel and the destination written at three.
		/// </summary>
		internal override void AttachSolution(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] bm = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int stride = sourceX;
			int maskStride = 0; //data 2 stride
			byte[][] maskBytes;

			if (mask == null)
			{
				maskOffset = 0;
				stride = 0;
				maskBytes = new byte[1][];
				maskBytes[0] = new byte[source.propStoreID];

				for (int l = 0; l < source.propStoreID; l++)
					maskBytes[0][l] = 255;
			}
			else
			{
				maskStride = 1;
				maskBytes = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
				this.firstCancel.RegisterNetwork(this.surface.Bitmap[i + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, width, bm[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskBytes[i * maskStride], stride);
		}
	}

    /// <summary>
    /// A one-byte-per-pixel mask surface; AllocateBuilder returns the surface itself as the mask.
    /// </summary>
    internal class LineInfo : TextFileOptions
    {
		private PdfGray8StripRenderingSurface surface;

		internal LineInfo(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface AllocateBuilder()
		{
			return surface;
		}

		internal override void CheckPartition(PackageService scanline)
		{
			RegistryQueue segment;
			int y = scanline.UpdateDirectory;
			int segmentCount = scanline.RegisterOptions();

			for (int i = 1; i <= segmentCount; i++)
			{
				segment = scanline.nextManager[i];
				// Coverage bytes are copied straight into the row without blending:
				// segment.categoryInitialized bytes taken from scanline.reasonDisposed at
				// segment.activeWindow.
				Buffer.BlockCopy(scanline.reasonDisposed, segment.activeWindow, surface.Bitmap[y - surface.Bounds.Y1], segment.activeContainer - surface.Bounds.X1, segment.categoryInitialized);
			}
		}
	}

    /// <summary>
    /// Same gray-plus-top-byte layout as Emulator, but on one flat byte array where propStoreID
    /// pixels make one row.
    /// </summary>
    internal class MethodProvider : TextFileOptions
    {
		private PdfByteRenderingSurface surface;
		private byte[] lineBuffer;
		private const int MaxLineLength = 1 << 14; //16384

		internal MethodProvider(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// 32768 bytes, so EditDrive can take up to 16384 pixels in one call.
			lineBuffer = new byte[MaxLineLength * 2];
		}

		/// <summary>
		/// Identical packing to Emulator.BuildNetwork: 0x80FF0000 gives 0x8055.
		/// </summary>
		internal override int BuildNetwork(int color)
		{
			byte valueA = (byte)((color >> 24) & 0xFF);
			byte valueR = (byte)((color >> 16) & 0xFF);
			byte valueG = (byte)((color >> 8) & 0xFF);
			byte valueB = (byte)(color & 0xFF);
			byte value = (byte)((valueR + valueG + valueB) / 3);

			return (valueA << 8) | value;
		}

		internal override void CheckPartition(PackageService scanline)
		{
			RegistryQueue segment;
			int y = scanline.UpdateDirectory;
			int segmentCount = scanline.RegisterOptions();

			for (int i = 1; i <= segmentCount; i++)
			{
				segment = scanline.nextManager[i];

				// Flat offset is (row * propStoreID + column) * 2; with propStoreID 100, row 3 and
				// column 5 that is 610.
				firstCancel.AddImage(
					this.surface.Bitmap,
					((y - this.surface.Bounds.Y1) * this.surface.propStoreID + (segment.activeContainer - this.surface.Bounds.X1)) * 2,
					segment.categoryInitialized,
					scanline.childGenerator, scanline.reasonDisposed, segment.activeWindow);
			}
		}

		internal override void EditDrive(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			{
				byte valueA, valueB, valueG, valueR;

				for (int i = 0; i < length; i++)
				{
					valueR = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
					valueB = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
					valueG = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
					valueA = (byte)(colors[colorOffset + i] & 0xFF);

					this.lineBuffer[2 * i] = (byte)((valueB + valueG + valueA) / 3);
					// Same byte order as Emulator.EditDrive: the mean of the lower three bytes,
					// then the top byte.
					this.lineBuffer[2 * i + 1] = valueR;
				}
			}

			this.firstCancel.AddImage(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.propStoreID + (x - this.surface.Bounds.X1)) * 2, length, this.lineBuffer, 0, covers, coverOffset);
		}

		/// <summary>
		/// Rectangle copy on flat arrays; the mask is a flat gray surface indexed with the source's
		/// row width.
		/// </summary>
		internal override void AttachSolution(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] bm = (source as PdfByteRenderingSurface).Bitmap;
			int stride = sourceX;
			// One mask row step per source row, with reading starting at column sourceX.
			int maskStride = source.propStoreID; //data 2 stride
			byte[] maskBytes;

			if (mask == null)
			{
				maskOffset = 0;
				stride = 0;
				// Without a mask, a single row of 255 values is reused for every row because both
				// the step and the start offset are 0.
				maskStride = 0;
				maskBytes = new byte[source.propStoreID];

				for (int l = 0; l < source.propStoreID; l++)
					maskBytes[l] = 255;
			}
			else
			{
				maskBytes = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			// Destination and source offsets use the flat row*width+column formula, each at two
			// bytes per pixel.
			for (int i = 0; i < height; i++)
				this.firstCancel.AddImage(
					this.surface.Bitmap,
					((i + y - this.surface.Bounds.Y1) * this.surface.propStoreID + (x - this.surface.Bounds.X1)) * 2,
					width,
					bm,
					((i + sourceY - source.Bounds.Y1) * source.propStoreID + (sourceX - source.Bounds.X1)) * 2,
					maskBytes, i * maskStride + stride);
		}
	}

    /// <summary>
    /// A singly linked chain of BuilderList nodes behind a sentinel node at (short.MaxValue,
    /// short.MaxValue), reused between passes to avoid new allocations.
    /// </summary>
    internal class DriveCollection
    {
		private BuilderList first; //first item
		private BuilderList current; //current item

		internal DriveCollection()
		{
			PrintQueue();
		}

		/// <summary>
		/// Fills the node after current, allocating it only if the chain ends there, then makes it
		/// current.
		/// </summary>
		internal BuilderList AddImage(int x, int y, int dx, int direction)
		{
			BuilderList edge = this.current.firstCancel;

			if (edge == null) //init first element
			{
				edge = new BuilderList(x, y, dx, direction);
				this.current.firstCancel = edge;
			}
			else
			{
				// A reused node gets the new values, and its two reference fields are cleared so
				// nothing from the previous pass remains.
				edge.activeContainer = x;
				edge.categoryInitialized = y;
				edge.activeWindow = dx;
				edge.lastVariable = direction;
				edge.timerDisposed = null; //reset data
				edge.propStoreID = null;
			}

			this.current = this.current.firstCancel;
			return edge;
		}

		/// <summary>
		/// Rewinds to the sentinel, so the following AddImage calls overwrite the existing nodes in
		/// order.
		/// </summary>
		internal void RegisterNetwork()
		{
			current = first;
		}

		/// <summary>
		/// Drops the whole chain by starting a new sentinel; the constructor uses this too.
		/// </summary>
		internal void PrintQueue()
		{
			first = current = new BuilderList(short.MaxValue, short.MaxValue, 0, 0);
		}
	}

    /// <summary>
    /// Dash generator: it stores one polyline through DisableDockingPane and then emits the end
    /// points of the pieces produced by the dash and gap pattern via ShowServer.
    /// </summary>
    internal class WindowInfo : StreamProvider
    {
        private enum DashStatus
        {
            Initial,
            Ready,
            Polyline,
            Stop
        }
        private const int MaxDashCount = 32;
        private double[] dashes;//array of dash and gap lengths
        private DashStatus status;
        private double totalDashLength; //total dash pattern length
        private uint dashCount;//number of dash and gap entries
        private double dashStart;//dash phase
        private double shortenLength;
        private double currentDashStart;//distance already covered in the current dash
        private uint currentDash;//index of the current dash
        private double currentRest;//remaining length of the current segment
        /// <summary>
        /// Index of the far end of the segment currently being walked.
        /// </summary>
        private int vertexIndex;
        private NodeService firstVertex;
        private NodeService secondVertex;
        private IconSet vertices;
        /// <summary>
        /// Non-zero when DisableDockingPane has marked the path as closed; a closed path also walks
        /// the segment from the last vertex back to the first.
        /// </summary>
        private int closed; //closed path flag

        internal WindowInfo()
        {
            dashes = new double[32];
            vertices = new IconSet();
            status = DashStatus.Initial;
            shortenLength = 0;
        }

        /// <summary>
        /// Clears the dash pattern and walk state; the phase in dashStart is kept.
        /// </summary>
        internal void RegisterTeltanex()
        {
            totalDashLength = 0;
            dashCount = 0;
            currentDashStart = 0;
            currentDash = 0;
        }

        /// <summary>
        /// Entries are added in pairs, dash at even index and gap at odd, so dashCount stays even
        /// and at most 16 pairs fit.
        /// </summary>
        internal void AttachDockingPane(double dashLength, double gapLength)
        {
            if (dashCount < 32)
            {
                totalDashLength += dashLength + gapLength;
                dashes[dashCount++] = dashLength;
                dashes[dashCount++] = gapLength;
            }
        }

        /// <summary>
        /// Stores the phase and moves the walk position by its absolute value.
        /// </summary>
        internal void OrderMenuItem(double start)
        {
            dashStart = start;
            UnregisterPath(Math.Abs(start));
        }

        /// <summary>
        /// Walks forward through the pattern by distance, wrapping round; with entries [10, 5] and
        /// distance 12, it ends in entry 1 with 2 already covered.
        /// </summary>
        internal void UnregisterPath(double distance)
        {
            currentDash = 0;
            currentDashStart = 0;

            while (distance > 0)
            {
                // Uses a strict comparison, so a distance equal to an entry stays in that entry
                // with all of its length covered.
                if (distance > dashes[currentDash])
                {
                    distance -= dashes[currentDash];
                    currentDash++;
                    currentDashStart = 0;
                    if (currentDash >= dashCount)
                        currentDash = 0;
                }
                else
                {
                    currentDashStart = distance;
                    distance = 0;
                }
            }
        }

        /// <summary>
        /// Starts a new path: empties the vertices and clears the closed flag.
        /// </summary>
        internal override void DetachVector()
        {
            status = DashStatus.Initial;
            vertices.activeContainer.Clear();
            closed = 0;
        }

        /// <summary>
        /// Each call resets the state to Initial so the next walk prepares the vertices again; the
        /// command decides whether a vertex is added, a vertex is passed to UnregisterTextFile, or
        /// the closed flag is taken from it.
        /// </summary>
        internal override void DisableDockingPane(double x, double y, int command)
        {
            status = DashStatus.Initial;

            if (MethodEventArgs.NavigatePane(command))
            {
                vertices.AddImage(new NodeService(x, y));
            }
            else if (MethodEventArgs.BatchBuildPlugin(command))
            {
                vertices.UnregisterTextFile(new NodeService(x, y));
            }
            else
            {
                closed = MethodEventArgs.DisableDockingPane(command);
            }
        }

        /// <summary>
        /// Prepares the vertices once per new path, trimming shortenLength from the end, and then
        /// restarts from the first vertex.
        /// </summary>
        internal override void AllocateFunction(int pathId)
        {
            if (status == DashStatus.Initial)
            {
                vertices.RegisterNetwork(closed != 0);
                ViewDevice(vertices, shortenLength, closed);
            }
            status = DashStatus.Ready;
            vertexIndex = 0;
        }

        /// <summary>
        /// Removes the given length from the end of the polyline.
        /// </summary>
        /// <param name="path">The polyline.</param>
        /// <param name="length">Length to chop off.</param>
        /// <param name="closedFlag">Non-zero if the polyline is closed.</param>
        internal void ViewDevice(IconSet path, double length, int closedFlag = 0)
        {
            if (length > 0)
            {
                // Each vertex's lastVariable holds the length of the segment that starts at it,
                // which is what the walk below takes off.
                if (path.activeContainer.Count > 1)
                {
                    double refLen;
                    NodeService prev, next;
                    int index = path.activeContainer.Count - 2;
                    // Whole trailing segments no longer than the remaining length are dropped;
                    // index always names the second-to-last vertex.
                    for (; index > 0; index--)
                    {
                        refLen = path.activeContainer[index].lastVariable;
                        if (refLen > length)
                            break;
                        path.activeContainer.RemoveAt(path.activeContainer.Count - 1);
                        length -= refLen;
                    }
                    if (path.activeContainer.Count < 2)
                    {
                        path.activeContainer.Clear();
                        return;
                    }
                    index = path.activeContainer.Count - 1;
                    prev = path.activeContainer[index - 1];
                    next = path.activeContainer[index];
                    // The last vertex is moved back along its segment; with a segment of length 10
                    // and 4 left to trim, the fraction is 0.6.
                    refLen = (prev.lastVariable - length) / prev.lastVariable;
                    double x = prev.categoryInitialized + (next.categoryInitialized - prev.categoryInitialized) * refLen;
                    double y = prev.activeWindow + (next.activeWindow - prev.activeWindow) * refLen;
                    next.categoryInitialized = x;
                    next.activeWindow = y;
                    // The moved last vertex is removed if prev.CheckPartition(next) returns false,
                    // and then the path is refreshed with the closed flag.
                    if (!prev.CheckPartition(next))
                        path.activeContainer.RemoveAt(path.activeContainer.Count - 1);
                    path.RegisterNetwork(closedFlag != 0);
                }
            }
        }

        /// <summary>
        /// Returns 1 for the first point of the walk, then 1 for a piece that ends in a gap entry
        /// and 2 for one that ends in a dash entry; the end of the walk returns 0.
        /// </summary>
        internal override int ShowServer(ref double x, ref double y)
        {
            int command = 1;
            while (!MethodEventArgs.TestDomain(command))
            {
                switch (status)
                {
                    case DashStatus.Initial:
                    case DashStatus.Ready:
                        if (status == DashStatus.Initial)
                            AllocateFunction(0);
                        // At least one dash-gap pair and two vertices are needed; otherwise
                        // command becomes 0 and the while condition is tested again with it.
                        if (dashCount < 2 || vertices.activeContainer.Count < 2)
                        {
                            command = 0;
                            break;
                        }
                        status = DashStatus.Polyline;
                        vertexIndex = 1;
                        firstVertex = vertices.activeContainer[0];
                        secondVertex = vertices.activeContainer[1];
                        currentRest = firstVertex.lastVariable;
                        x = firstVertex.categoryInitialized;
                        y = firstVertex.activeWindow;
                        // A non-negative phase is applied again at each new walk; a negative one
                        // only through OrderMenuItem.
                        if (dashStart >= 0)
                            UnregisterPath(dashStart);
                        return 1;
                    case DashStatus.Polyline:
                        // Length still left in the current entry; result is taken before
                        // currentDash can move on.
                        double length = dashes[currentDash] - currentDashStart;
                        int result = (currentDash & 1) != 0 ? 1 : 2;
                        if (currentRest > length)
                        {
                            currentRest -= length;
                            currentDash++;
                            if (currentDash >= dashCount)//wrap around the dash array
                                currentDash = 0;
                            currentDashStart = 0;
                            // The point lies currentRest before the segment's far end; from (0,0)
                            // to (10,0) with entries [3, 2], the first pieces end at (3,0) with 2
                            // and at (5,0) with 1.
                            x = secondVertex.categoryInitialized - (secondVertex.categoryInitialized - firstVertex.categoryInitialized) * currentRest / firstVertex.lastVariable;
                            y = secondVertex.activeWindow - (secondVertex.activeWindow - firstVertex.activeWindow) * currentRest / firstVertex.lastVariable;
                        }
                        else
                        {
                            // The entry goes on past this vertex, so the part already covered
                            // grows and the walk moves to the next segment.
                            currentDashStart += currentRest;
                            x = secondVertex.categoryInitialized;
                            y = secondVertex.activeWindow;
                            vertexIndex++;
                            firstVertex = secondVertex;
                            currentRest = firstVertex.lastVariable;
                            if (closed != 0)
                            {
                                // A closed path runs one segment past the last vertex, back to
                                // vertex 0, before it stops.
                                if (vertexIndex > vertices.activeContainer.Count)
                                {
                                    status = DashStatus.Stop;
                                }
                                else
                                {
                                    secondVertex = vertices.activeContainer[vertexIndex >= vertices.activeContainer.Count ? 0 : vertexIndex];
                                }
                            }
                            else if (vertexIndex >= vertices.activeContainer.Count)
                            {
                                status = DashStatus.Stop;
                            }
                            else
                            {
                                secondVertex = vertices.activeContainer[vertexIndex];
                            }
                        }
                        return result;
                    // Stop sets command to 0 so the while condition is tested again.
                    case DashStatus.Stop:
                        command = 0;
                        break;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Every method body is empty, and PrintQueue always returns 0 without touching x or y.
    /// </summary>
    internal class ImageTree
	{
		internal ImageTree()
		{
		}

		internal void PublishEditor()
		{
		}
		internal void UnregisterTextFile(double x, double y, int command)
		{
		}

		void Reset()
		{
		}
		void Rewind(int pathId)
		{
		}
		internal int PrintQueue(ref double x, ref double y)
		{
			return 0;
		}
	}

    /// <summary>
    /// Pulls vertices from a source converter, passes each subpath to a generator such as
    /// WindowInfo, and returns the generator's output vertex by vertex.
    /// </summary>
    internal class BuilderSerializer : VectorConverter
    {
        private enum GeneratorStatus
        {
            Initial,
            Accumulate,
            Generate
        }
        private VectorConverter source; //source curve
        private StreamProvider generator; //target path adapter
        private GeneratorStatus status;//state
        /// <summary>
        /// The command read ahead from the source, whose point has already been saved as the start
        /// of the next subpath.
        /// </summary>
        private int lastCommand;//command of the pending vertex returned by the source path
        private double startX;//start of the next subpath
        private double startY;

        internal BuilderSerializer() { }

        /// <summary>
        /// Must be called before AllocateBuilder or NavigateMenu, which use both references.
        /// </summary>
        internal void DisableDomain(VectorConverter source, StreamProvider generator)
        {
            this.source = source;
            this.generator = generator;
        }

        /// <summary>
        /// Rewinds the source and restarts the state machine, so the next NavigateMenu reads a
        /// fresh first vertex.
        /// </summary>
        internal override void AllocateBuilder(int pathId)
        {
            this.source.AllocateBuilder(pathId);
            status = GeneratorStatus.Initial;
        }

        internal override int NavigateMenu(ref double x, ref double y)
        {
            int saveSegment = 0;

            bool done = false;
            while (!done)
            {
                switch (status)
                {
                    case GeneratorStatus.Initial:
                        // Reads one vertex ahead; its point becomes the start of the first
                        // subpath.
                        lastCommand = this.source.NavigateMenu(ref startX, ref startY);
                        status = GeneratorStatus.Accumulate;
                        break;
                    case GeneratorStatus.Accumulate:
                        // When the read-ahead command satisfies TestDomain, no subpath is left and
                        // 0 is returned.
                        if (MethodEventArgs.TestDomain(lastCommand))
                        {
                            return 0;
                        }

                        // Clears the generator and feeds it the saved start point with command 1.
                        this.generator.DetachVector();
                        this.generator.DisableDockingPane(startX, startY, 1);

                        bool accumulated = false;
                        while (!accumulated)
                        {
                            saveSegment = this.source.NavigateMenu(ref x, ref y);
                            // A command for which NavigatePane is also true starts the next
                            // subpath, so its point is saved rather than passed on.
                            if (MethodEventArgs.BatchBuildPlugin(saveSegment))
                            {
                                lastCommand = saveSegment;
                                if (MethodEventArgs.NavigatePane(saveSegment))
                                {
                                    startX = x;
                                    startY = y;
                                    accumulated = true;
                                }
                                else
                                {
                                    this.generator.DisableDockingPane(x, y, saveSegment);
                                }
                            }
                            else if (MethodEventArgs.TestDomain(saveSegment))
                            {
                                lastCommand = 0;
                                accumulated = true;
                            }
                            else if (MethodEventArgs.FindSolution(saveSegment))
                            {
                                this.generator.DisableDockingPane(x, y, saveSegment);
                                accumulated = true;
                            }
                        }

                        // Lets the generator prepare its stored vertices before they are read
                        // back.
                        this.generator.AllocateFunction(0);

                        status = GeneratorStatus.Generate;

                        break;
                    case GeneratorStatus.Generate:
                        // When the generator's output satisfies TestDomain, control goes back to
                        // Accumulate for the next subpath.
                        saveSegment = this.generator.ShowServer(ref x, ref y);
                        if (MethodEventArgs.TestDomain(saveSegment))
                        {
                            status = GeneratorStatus.Accumulate;
                        }
                        else
                        {
                            done = true;
                        }
                        break;
                }
            }
            return saveSegment;
        }
    }

    /// <summary>
    /// Kernel whose inherited activeContainer is 2.0; UnregisterTextFile reaches zero at x = 2 and
    /// at x = -2.
    /// </summary>
    internal class ImageQueue : DatabaseInvoker
    {
        internal ImageQueue()
        {
            activeContainer = 2.0;
        }

        internal override double UnregisterTextFile(double x)
        {
            // Sum of truncated cubes divided by 6: x = 0 gives (8 - 4) / 6 = 0.667, x = 1 and x =
            // -1 give 1/6, and x = 2 and x = -2 give 0. Without an (x - 2) term, x = 3 gives -1/6.
            return 1.0 / 6.0 * (
                   PositiveCube(x + 2) - 4.0 * PositiveCube(x + 1) + 6.0 * PositiveCube(x) - 4.0 * PositiveCube(x - 1)
                );
        }

        /// <summary>
        /// Cube of x for positive x, and 0 for zero or negative x.
        /// </summary>
        private double PositiveCube(double x)
        {
            if (x <= 0.0)
            {
                return 0.0;
            }
            else
            {
                return x * x * x;
            }
        }
    }
}
