/*
 * Provides the iOS pixel surfaces and helpers that PDF rendering writes into and reads back from.
 * StubFactory keeps one flat byte array with four bytes per pixel and a row stride of four times
 * its width. ConditionResolver keeps one byte array per row, holding a gray byte and an alpha byte
 * per pixel. GroupScope and StreamConverter turn ARGB integers or source rows into those layouts
 * and pass each destination row to managerCollection. NodeFactory exposes a one-bit-per-pixel
 * strip surface as a readable byte stream, which DialogResolver.WriteTo copies out in 64 KiB
 * chunks. Render nodes flow through SolutionTree workers, each draining its own concurrent queue
 * on a background thread, while PartitionHelper hands a node to its owner once its reference count
 * reaches zero.
 */
using Foundation;
using System;
using System.IO;
using System.Linq;
using UIKit;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	#region StubFactory

	/// <summary>
	/// Flat surface: bitmap holds nodeCount × nodeAvailable pixels, four bytes each, row after row,
	/// and Bounds places that block at (x, y) in page coordinates.
	/// </summary>
	internal class StubFactory : PdfByteRenderingSurface
	{
		internal StubFactory(int width, int height) 
			: this(0, 0, width, height) 
		{ 
		}

		/// <summary>
		/// Creates an empty surface with a zero-length bitmap and zero-sized bounds.
		/// </summary>
		internal StubFactory()
		{
			AllocatePath(0, 0, 0, 0);
		}

		internal StubFactory(int x, int y, int width, int height)
		{
			AllocatePath(x, y, width, height);
		}

		/// <summary>
		/// Replaces any earlier buffer with a zeroed one of width*height*4 bytes, so 100×50 gives
		/// 20000 bytes. Bounds runs from (x, y) to (x + width, y + height), so the row for page
		/// line Y starts at byte (Y - Bounds.Y1) * width * 4.
		/// </summary>
		internal override void AllocatePath(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;

			nodeCount = width;
			nodeAvailable = height;
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;


			Bounds = new Rendering.Core.BoundingBox(x, y, x + nodeCount, y + nodeAvailable);
		}

		/// <summary>
		/// Creates count WindowSet objects, each bound to this surface, replacing any earlier
		/// array.
		/// </summary>
		internal override void PublishDockingPane(int count)
		{
			managerCollection = new WindowSet[count];

			for (int i = 0; i < count; i++)
			{
				managerCollection[i] = new WindowSet(this);
			}
		}

		/// <summary>
		/// First rotates every pixel right by one byte, so stored bytes [R, G, B, A] become [A, R,
		/// G, B]; 10, 20, 30, 40 becomes 40, 10, 20, 30.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte a;
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				a = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = a;
			}

			// When the FindFile flag is set, every pixel that is not fully opaque is blended onto
			// white and made opaque; pixels with alpha 255 are left as they are.
			if (FindFile)
			{
				byte r, g, b, alpha;
				int newAlpha;
				for (int i = 0; i < bitmap.Length; i += 4)
				{
					alpha = bitmap[i];

					if (alpha < 255)
					{
						if (alpha == 0)
						{
							// Fully transparent pixels become opaque white.
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						}
						else
						{
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							b = bitmap[i + 3];

							// Each channel becomes (alpha*c + (256 - alpha)*255) >> 8. With alpha
							// 128 and c 0 that is 32640 >> 8 = 127, about halfway to white.
							newAlpha = (256 - alpha) * 255;
							r = (byte)((alpha * r + newAlpha) >> 8);
							g = (byte)((alpha * g + newAlpha) >> 8);
							b = (byte)((alpha * b + newAlpha) >> 8);

							bitmap[i] = 255;
							bitmap[i + 1] = r;
							bitmap[i + 2] = g;
							bitmap[i + 3] = b;
						}
					}
				}
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The new surface gets its own zeroed buffer with Bounds at (x, y), so it shares no
			// memory with this one.
			StubFactory surface = new StubFactory(x, y, width, height);

			if (copyData)
			{
				// Row i of the region starts at byte ((y - Bounds.Y1 + i) * nodeCount + (x -
				// Bounds.X1)) * 4 in this buffer. With Bounds at (0, 0), width 100, x 10 and y 5,
				// row 0 starts at byte 2040. Offsets are not checked here, so the region must lie
				// inside Bounds.
				for (int i = 0; i < height; i++)
					Array.Copy(bitmap,
						((y - Bounds.Y1 + i) * nodeCount + (x - Bounds.X1)) * 4,
						surface.bitmap,
						i * width * 4,
						width * 4);
			}

			return surface;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes r, g, b and a to bytes 0 to 3 of each pixel exactly in that order, with no
			// channel reordering.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		/// <summary>
		/// Streams the whole buffer row by row and moves each pixel's first byte to the end, so [A,
		/// R, G, B] goes out as [R, G, B, A]; this reverses the rotation in ConvertFromRgba. One
		/// row buffer of 4 * nodeCount bytes is reused, and the stream gets one Write per row.
		/// </summary>
		internal override void ChangeVector(Stream stream)
		{
			int pos = 0;
			byte[] line = new byte[4 * nodeCount];
			for (int j, i = 0; i < nodeAvailable; i++)
			{
				pos = 4 * i * nodeCount;
				for (j = 0; j < nodeCount; j++)
				{
					line[4 * j] = bitmap[pos + 1];
					line[4 * j + 1] = bitmap[pos + 2];
					line[4 * j + 2] = bitmap[pos + 3];
					line[4 * j + 3] = bitmap[pos];
					pos += 4;
				}

				stream.Write(line, 0, line.Length);
			}
		}

		/// <summary>
		/// Reports whether the current buffer can hold width × height pixels without reallocating;
		/// 10 × 10 needs 400 bytes.
		/// </summary>
		internal override bool UnregisterDatabase(int width, int height)
		{
			return width * height * 4 <= bitmap.Length;
		}

		/// <summary>
		/// Only the array reference changes. nodeCount, nodeAvailable and Bounds keep their values,
		/// so the new array is read with the old row stride. A non-null object that is not a byte[]
		/// makes the cast throw InvalidCastException.
		/// </summary>
		internal override void Reduce(object data)
		{
			bitmap = (byte[])data;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// y is a row index counted from the top of the buffer, not a page coordinate. One row
			// of Bounds.Width * 4 bytes is copied to buffer at offset.
			int lineSize = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

			byte tmp;
			// Rotates the copied bytes left by one within each pixel, [A, R, G, B] to [R, G, B,
			// A]; the surface itself is unchanged.
			for (int i = offset; i < lineSize + offset; i += 4)
			{
				tmp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = tmp;
			}
		}
	}

	#endregion

	#region ConditionResolver

	/// <summary>
	/// Gray surface with alpha, stored as one byte array per row with two bytes per pixel: gray at
	/// even offsets and alpha at the next odd one.
	/// </summary>
	internal class ConditionResolver : PdfStripRenderingSurface<byte>
	{
		internal ConditionResolver(int width, int height)
			: this(0, 0, width, height) 
		{
		}

		internal ConditionResolver() 
			: this(0, 0, 0, 0) 
		{
		}

		internal ConditionResolver(int x, int y, int width, int height) 
			: this(null, x, y, width, height) 
		{
		}

		/// <summary>
		/// The base constructor runs first with data. A buffer is allocated only when data is null;
		/// otherwise the given rows are used as they are. pixelSize 2 is the byte step that the
		/// loops here and in StreamConverter rely on.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal ConditionResolver(byte[][] data, int x, int y, int width, int height) 
			: base(data, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;

			if (data == null)
			{
				AllocatePath(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 1;
		}

		/// <summary>
		/// Creates count StreamConverter objects bound to this surface, replacing any earlier
		/// array.
		/// </summary>
		internal override void PublishDockingPane(int count)
		{
			managerCollection = new StreamConverter[count];

			for (int i = 0; i < count; i++)
			{
				managerCollection[i] = new StreamConverter(this);
			}
		}

		internal override void AllocatePath(int x, int y, int width, int height)
		{
			base.AllocatePath(x, y, width, height);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Gray is the integer average of r, g and b, so red 255 with green and blue 0 gives
			// 85. Every pixel of every row gets that gray and alpha a.
			byte y = (byte)((r + g + b) / 3);
			foreach (byte[] line in Bitmap)
			{
				for (int i = 0; i < line.Length; i += pixelSize)
				{
					line[i] = y;
					line[i + 1] = a;
				}
			}
		}

		/// <summary>
		/// Bits 16-23, 8-15 and 0-7 of argb are read as red, green and blue and averaged into one
		/// gray; the top byte is ignored. Only pixels whose alpha byte is nonzero get the new gray,
		/// and their alpha is left unchanged.
		/// </summary>
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)(argb & 0xFF);
			byte y = (byte)((r + g + b) / 3);

			for (int h = 0; h < nodeCount * nodeAvailable * 2; h += 2)
			{
				foreach (byte[] line in Bitmap)
				{
					for (int i = 0; i < line.Length; i += pixelSize)
					{
						if (line[i + 1] != 0)
						{
							line[i] = y;
						}
					}
				}
			}
		}

		internal override void ExitDatabase()
		{
		}

		/// <summary>
		/// True when there are at least height rows and the first row holds width * 2 bytes. Only
		/// row 0 is measured, so all rows are taken to have the same length.
		/// </summary>
		internal override bool UnregisterDatabase(int width, int height)
		{
			byte[][] localbitmap = Bitmap;
			return localbitmap.Length >= height && localbitmap[0].Length >= width * pixelSize;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// The copy is a new surface with its own rows. Each copied row starts at byte (x -
			// Bounds.X1) * 2 of this surface's row y - Bounds.Y1 + i and spans width * 2 bytes.
			ConditionResolver surface = new ConditionResolver(x, y, width, height);

			if (copyData)
			{
				byte[][] Bitmap = this.Bitmap;
				byte[][] surfaceBitmap = surface.Bitmap;

				for (int i = 0; i < height; i++)
					Array.Copy(Bitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, surfaceBitmap[i], 0, width * 2);
			}

			return surface;
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			// Scales every alpha byte with (255 + a * alpha) >> 8. With a = 255 and alpha = 128
			// that is 32895 >> 8 = 128; 255 by 255 stays 255, and 0 stays 0. Gray bytes are
			// untouched.
			foreach (byte[] line in Bitmap)
			{
				for (int i = 0; i < line.Length; i += 2)
					line[i + 1] = (byte)((255 + (line[i + 1] * alpha)) >> 8);
			}

		}
	}

	#endregion

	#region NodeFactory

	/// <summary>
	/// Read-only byte stream over a one-bit-per-pixel strip surface whose rows are held as separate
	/// arrays.
	/// </summary>
	internal class NodeFactory : DialogResolver
	{
		/// <summary>
		/// Row length in bytes, used to split a stream position into row and column. It is set only
		/// through ExtractTeltanex, and Read divides by it, so it must be nonzero before the first
		/// Read of a non-empty surface.
		/// </summary>
		private int bytesPerLine;
		internal NodeFactory(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			// Total length is ceil(width / 8) bytes per row times the row count; width 10 and
			// height 3 gives 2 * 3 = 6 bytes.
			nodeSet = (((surface.nodeCount + 7) / 8) * surface.nodeAvailable);
		}

		internal int ExtractTeltanex
		{
			get { return bytesPerLine; }
			set { bytesPerLine = value; }
		}

		/// <summary>
		/// Copies up to count bytes from the current position, crossing row arrays as needed.
		/// Returns 0 once the end is reached or when the surface is empty. The position is advanced
		/// before copying, by the number of bytes returned.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if ((nodeSet == 0) || reasonPosition == nodeSet)
			{
				return 0;
			}

			int realcount = (int)Math.Min(nodeSet - reasonPosition, count);

			byte[][] bitmap = (variableHandle as PdfBlackWhiteStripRenderingSurface).Bitmap;

			int row = (int)(reasonPosition / bytesPerLine);
			int column = (int)(reasonPosition % bytesPerLine);

			reasonPosition += realcount;

			int partialcount;
			// Each pass copies the rest of one row or the rest of the request, whichever is
			// shorter. With 4 bytes per row, position 6 and count 5, row 1 from column 2 yields 2
			// bytes and row 2 yields 3. i then drops to -1, and exactly 5 bytes have been copied.
			for (int i = realcount; i > 0; )
			{
				partialcount = Math.Min(i, bytesPerLine - column);

				Array.Copy(bitmap[row], column, buffer, offset, partialcount);

				// Subtracting the row remainder instead of partialcount matters only on the last
				// pass, where i reaches zero or below either way.
				i -= (bytesPerLine - column);
				row++;
				column = 0;
				offset += partialcount;
			}

			return realcount;
		}
	}
	#endregion

	#region DialogResolver

	/// <summary>
	/// Base for surface streams; it adds bulk copying on top of each subclass's Read.
	/// </summary>
	internal abstract class DialogResolver : AssistantScope
	{
		internal DialogResolver(Rendering.RenderingSurfaces.PdfRenderingSurface surface)
			: base(surface)
		{ }

		/// <summary>
		/// Copies from the current Position, not from the start, in 64 KiB reads until one returns
		/// fewer bytes than the buffer. If the remaining length is an exact multiple of 64 KiB, the
		/// last Read returns 0 and an empty Write follows. Position is restored afterwards, so the
		/// same data can be read again.
		/// </summary>
		public override void WriteTo(Stream stream)
		{
			byte[] buffer = new byte[0x10000];
			int count = buffer.Length;
			long oldPos = Position;

			while (count == buffer.Length)
			{
				count = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, count);
			}

			Position = oldPos;
		}
	}
	
	#endregion

	#region StoreType

	/// <summary>
	/// Renderer that creates every node through one FunctionStream, built with
	/// settings.RenderThreadCount.
	/// </summary>
	internal class StoreType : FileEventArgs
	{
		private FunctionStream nodePool;

		internal StoreType(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			this.nodePool = new FunctionStream(settings.RenderThreadCount);
		}

		internal override Rendering.Core.PdfRenderNode IncreaseFile(Rendering.Core.PdfRenderCommand command)
		{
			return this.nodePool.GenerateRegistry(command);
		}
	}
	#endregion

	#region PartitionHelper

	/// <summary>
	/// Render node with a reference count. CloseBookmark is called once per holder, and the call
	/// that reaches zero passes the node to owner.CloseBookmark.
	/// </summary>
	internal class PartitionHelper : Rendering.Core.PdfRenderNode
	{
		private FunctionStream owner;
		private int referenceCount;

		internal PartitionHelper(Rendering.Core.PdfRenderCommand command, FunctionStream owner, int referenceCount)
			: base(command)
		{
			this.owner = owner;
			this.referenceCount = referenceCount;
		}

		/// <summary>
		/// Setting the count is a plain write, so it belongs before the node reaches other threads;
		/// only CloseBookmark decrements atomically.
		/// </summary>
		internal int GenerateRegistry
		{
			get { return referenceCount; }
			set { referenceCount = value; }
		}

		internal void CloseBookmark()
		{
			// Interlocked.Decrement ensures that only the caller whose decrement reaches zero
			// calls owner.CloseBookmark, even when threads release at the same time.
			if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
			{
				owner.CloseBookmark(this);
			}
		}
	}

	#endregion

	#region SolutionTree

	/// <summary>
	/// One worker thread with its own queue. Call order: construct, optionally name the thread
	/// through CheckMenuItem, start it with UpdateConfig, feed nodes with DeleteMenu, and finish
	/// with a ParseComplete node.
	/// </summary>
	internal class SolutionTree
	{
		private int threadIndex;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private System.Threading.Thread thread;
		private System.Collections.Concurrent.ConcurrentQueue<PartitionHelper> commandQueue;
		private System.Threading.ManualResetEventSlim completedEvent;
		private PdfRenderingError renderingError;

		internal SolutionTree(PdfTileRenderer renderer, int threadIndex, PdfRendererSettings settings, System.Threading.ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.threadIndex = threadIndex;
			this.settings = settings;
			// A background thread does not keep the process alive if it is still running at exit.
			this.thread = new System.Threading.Thread(BatchBuildSymbol);
			this.thread.IsBackground = true;
			commandQueue = new System.Collections.Concurrent.ConcurrentQueue<PartitionHelper>();
			this.completedEvent = completedEvent;
			renderingError = null;
		}

		internal PdfTileRenderer NavigateComponent
		{
			get { return renderer; }
		}

		/// <summary>
		/// Null unless the worker stopped on an exception. It is written only before completedEvent
		/// is set, so its value is final once that event is signaled.
		/// </summary>
		internal PdfRenderingError PrintWindow
		{
			get { return renderingError; }
		}

		internal string CheckMenuItem
		{
			get { return thread.Name; }
			set { thread.Name = value; }
		}

		internal void UpdateConfig()
		{
			thread.Start();
		}

		/// <summary>
		/// Queues a node for the worker; a single thread dequeues, so nodes run in the order they
		/// were queued.
		/// </summary>
		internal void DeleteMenu(PartitionHelper node)
		{
			commandQueue.Enqueue(node);
		}

		/// <summary>
		/// Polls the queue without blocking until a ParseComplete node or an exception ends the
		/// loop, then sets completedEvent in both cases.
		/// </summary>
		internal void BatchBuildSymbol()
		{
			while (true)
			{
				PartitionHelper helper;
				if (commandQueue.TryDequeue(out helper))
				{
					if (helper.Command == Rendering.Core.PdfRenderCommand.ParseComplete)
					{
						// The ParseComplete node itself is neither rendered nor released through
						// CloseBookmark.
						break;
					}
					
					try
					{
						renderer.DeleteMenu(helper, settings);
					}
					catch (Exception e)
					{
						// The first exception stops this worker: the remaining queued nodes stay
						// unprocessed, and the failing node is not released. The message includes
						// the managed thread id, and the error records threadIndex.
						renderingError = new PdfRenderingError(threadIndex, PdfRenderingErrorType.UnhandledException, string.Format("Thread #{0} get exception:", System.Threading.Thread.CurrentThread.ManagedThreadId) + e.ToString());
						break;
					}
					
					// Released only after a successful render, dropping this worker's reference to
					// the node.
					helper.CloseBookmark();
				}
				
			}
			completedEvent.Set();
		}
	}
	#endregion

	#region TreeNodeLayout

	/// <summary>
	/// Holds a current render node and the node it started from. Both begin as the same node, with
	/// command None and a new PdfMatrix as its CTM.
	/// </summary>
	internal class TreeNodeLayout
	{
		
		protected Rendering.Core.PdfRenderNode reasonPosition;
		
		
		protected Rendering.Core.PdfRenderNode idHeader;
		
		
		internal TreeNodeLayout()
		{
			reasonPosition = new Rendering.Core.PdfRenderNode(Rendering.Core.PdfRenderCommand.None);
			
			reasonPosition.CTM = new PdfMatrix();
			
			idHeader = reasonPosition;
		}
		
		
		/// <summary>
		/// Reassigning the current node leaves ExtractTeltanex returning the first node.
		/// </summary>
		internal Rendering.Core.PdfRenderNode TestSelection
		{
			
			get{ return reasonPosition;}
			
			
			set{ reasonPosition = value;}
		}
		
		
		internal Rendering.Core.PdfRenderNode ExtractTeltanex
		{
			
			get{ return idHeader;}
		}

		#region Overridable methods

		/// <summary>
		/// Every overridable method from here on has an empty body, so a subclass overrides only
		/// the callbacks it needs and the rest do nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DeleteDisk(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void NavigateComponent(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void PrintWindow(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CheckMenuItem(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UpdateConfig(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AllocateAddin(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DeleteMenu(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BatchBuildSymbol(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RegisterNode()
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ExitDatabase(Rendering.Core.GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void PublishDockingPane(Rendering.Core.GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BatchBuildBitmap(Rendering.Core.GraphicImage image, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AllocatePath(Rendering.Core.GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ChangeVector(Rendering.Core.GraphicPattern pattern)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void UnregisterDatabase(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void Reduce(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FindFile(PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ReplaceTreeNode(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CloseVector(double[] values, PdfRenderingGraphicsState state)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void AllocateAssembly(PdfRenderingGraphicsState state)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void DeployMenu(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CloseSolution(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{

		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void QuoteStream()
		{

		}

		#endregion

	}
	#endregion

	#region FileInfo

	/// <summary>
	/// Closed rectangle path built from rectangle = [x0, y0, x1, y1], which needs at least four
	/// values.
	/// </summary>
	internal class FileInfo : Rendering.Core.ExtensibleGraphicPath
	{

		internal FileInfo(double[] rectangle)
			: base(8)
		{
			
			// Corners are stored in the order (x0, y0), (x1, y0), (x1, y1), (x0, y1); rectangle
			// {1, 2, 5, 7} gives points 1, 2, 5, 2, 5, 7, 1, 7.
			points[0] = rectangle[0];
			
			points[1] = rectangle[1];
			
			points[2] = rectangle[2];
			
			points[3] = rectangle[1];
			
			points[4] = rectangle[2];
			
			points[5] = rectangle[3];
			
			points[6] = rectangle[0];
			
			points[7] = rectangle[3];
			
			// pointsCount is taken from points.Length, so it counts every slot of the array the
			// base constructor allocated.
			pointsCount = points.Length;
			
			pointsStart = 0;

			
			// Five operator entries follow, and operatorsCount is set to match.
			operators[0] = 0;
			
			operators[1] = 1;
			
			operators[2] = 1;
			
			operators[3] = 1;

			
			operators[4] = 5;
			
			operatorsCount = 5;
			
			operatorsStart = 0;
		}

		internal override void DeleteDisk()
		{
		}
	}
	#endregion

	#region ActivitySerializer
	
	/// <summary>
	/// Holds a pair of doubles exposed as GenerateRegistry and CloseBookmark; the parameterless
	/// constructor leaves both at 0.
	/// </summary>
	internal class ActivitySerializer
	{
		private double firstValue;
		private double secondValue;
		
		internal ActivitySerializer()
		{
		}
		
		internal ActivitySerializer(double firstValue, double secondValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}
		
		internal double GenerateRegistry
		{
			
			get{ return firstValue;}
			
			
			set{ firstValue = value;}
		}
		
		internal double CloseBookmark
		{
			
			get{ return secondValue;}
			
			
			set{ secondValue = value;}
		}
		
	}

	#endregion

	#region GroupScope

	/// <summary>
	/// Draws into a four-byte-per-pixel strip surface. It converts inputs to that byte layout and
	/// passes each destination row, with a byte offset, to managerCollection.RemoveGroup.
	/// </summary>
	internal class GroupScope : BuilderDictionary
	{
		private Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
		private byte[] lineBuffer;
		private const int MaxLineLength = 0x10000;

		internal GroupScope(Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Scratch row for NavigateComponent, with 4 bytes for each of up to MaxLineLength
			// pixels, so a span longer than 65536 pixels does not fit.
			lineBuffer = new byte[4 * MaxLineLength];
		}

		internal override void DeleteDisk(CommandScope command) 
		{
			int line = command.ChangeVector;

			// Ranges are read from queryCollection index 1 through count inclusive. Each range's
			// start x becomes byte offset (optionsToken - Bounds.X1) * 4 in row line - Bounds.Y1.
			for (int count = command.UnregisterDatabase(), dst, i = 1; i <= count; i++)
			{
				DriveService range = command.queryCollection[i];
				dst = (range.optionsToken - this.surface.Bounds.X1) * 4;

				managerCollection.RemoveGroup(this.surface.Bitmap[line - this.surface.Bounds.Y1], dst, range.variableHandle, command.userDataInitialized, command.versionCount, range.nodeSet);
			}
		}

		internal override void NavigateComponent(int left, int top, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Unpacks ARGB integers into byte order R, G, B, A, so 0x80FF4020 becomes FF, 40,
				// 20, 80.
				this.lineBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
				this.lineBuffer[4 * i] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
				this.lineBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
				this.lineBuffer[4 * i + 2] = (byte)((pixels[pixelOffset + i]) & 0xff);
			}

			// Destination byte offset within row top - Bounds.Y1. lineBuffer is reused on every
			// call, so calls on one GroupScope must not overlap.
			int x = (left - this.surface.Bounds.X1) * 4;

			this.managerCollection.RemoveGroup(this.surface.Bitmap[top - this.surface.Bounds.Y1], x, count, this.lineBuffer, 0, mask, maskOffset);
		}

		/// <summary>
		/// Copies a width × height block from a source that must be a
		/// PdfStripRenderingSurface&lt;byte&gt;. A mask, when given, must be a
		/// PdfGray8StripRenderingSurface; any other type makes the as casts yield null.
		/// </summary>
		internal override void PrintWindow(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] srcBuffer = (source as Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
			int firstLine = sourceX; 

			int maskBytePerPixel = 0;
			byte[][] maskBuffer;

			// Without a mask, one row of 0xFF bytes the width of the source is used for every row,
			// because maskBytePerPixel 0 keeps i * maskBytePerPixel at 0, and the mask start is
			// reset to 0. With a mask, mask row i is used from column sourceX.
			if (mask == null)
			{
				maskOffset = 0;
				firstLine = 0; 
				maskBuffer = new byte[1][];
				maskBuffer[0] = new byte[source.nodeCount];
				for (int i = 0; i < source.nodeCount; i++)
				{
					maskBuffer[0][i] = 0xFF;
				}

			}
			else
			{
				maskBytePerPixel = 1;
				maskBuffer = (mask as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				this.managerCollection.RemoveGroup(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, srcBuffer[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskBuffer[i * maskBytePerPixel], firstLine);
			}
		}

	}

	#endregion

	#region StreamConverter

	/// <summary>
	/// Same drawing flow as GroupScope, but for a ConditionResolver: two bytes per pixel, with
	/// managerCollection.GenerateRegistry as the target call.
	/// </summary>
	internal class StreamConverter : BuilderDictionary
	{
		private ConditionResolver surface;
		private byte[] lineBuffer;
		private const int MaxLineLength = 0x10000;

		internal StreamConverter(ConditionResolver surface)
		{
			this.surface = surface;
			// 2 bytes for each of up to MaxLineLength pixels.
			lineBuffer = new byte[2 * MaxLineLength];
		}

		/// <summary>
		/// Packs an ARGB color as alpha &lt;&lt; 8 | gray, where gray is the integer RGB average.
		/// 0xFF306090 gives red 48, green 96 and blue 144, so gray 96 and result 65376.
		/// </summary>
		internal override int CheckMenuItem(int argb)
		{
			byte a = (byte)((argb >> 24) & 0xff);
			byte r = (byte)((argb >> 16) & 0xff);
			byte g = (byte)((argb >> 8) & 0xff);
			byte b = (byte)(argb & 0xff);
			byte y = (byte)((r + g + b) / 3);
			return ((a << 8) | y);
		}

		internal override void DeleteDisk(CommandScope command) 
		{
			int line = command.ChangeVector;

			int count = command.UnregisterDatabase();
			DriveService range;
			byte[][] bitmap = this.surface.Bitmap;
			for (int dst, i = 1; i <= count; i++)
			{
				range = command.queryCollection[i];
				// Byte offset (optionsToken - Bounds.X1) * 2 for each range 1 through count,
				// within row line - Bounds.Y1.
				dst = (range.optionsToken - this.surface.Bounds.X1) * 2;

				managerCollection.GenerateRegistry(bitmap[line - this.surface.Bounds.Y1], dst, range.variableHandle, command.userDataInitialized, command.versionCount, range.nodeSet);
			}
		}

		internal override void NavigateComponent(int left, int top, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			byte a, r, g, b;
			for (int i = 0; i < count; i++)
			{
				a = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
				r = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
				g = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
				b = (byte)((pixels[pixelOffset + i]) & 0xff);
				
				// Gray at the even offset and alpha right after it, matching ConditionResolver's
				// layout.
				this.lineBuffer[2 * i] = (byte)((r + g + b) / 3);
				this.lineBuffer[2 * i + 1] = a;
			}
			
			byte[][] bitmap = this.surface.Bitmap;
			int y = top - this.surface.Bounds.Y1;

			int x = (left - this.surface.Bounds.X1) * 2;

			this.managerCollection.GenerateRegistry(bitmap[y], x, count, this.lineBuffer, 0, mask, maskOffset);
		}

		/// <summary>
		/// Same masking rules as GroupScope.PrintWindow, except that the source must be a
		/// ConditionResolver and offsets step by 2 bytes per pixel.
		/// </summary>
		internal override void PrintWindow(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] srcBuffer = (source as ConditionResolver).Bitmap;
			int firstLine = sourceX; 

			int maskBytePerPixel = 0;
			byte[][] maskBuffer;
			if (mask == null)
			{
				maskOffset = 0;
				firstLine = 0; 
				maskBuffer = new byte[1][];
				maskBuffer[0] = new byte[source.nodeCount];
				for (int i = 0; i < source.nodeCount; i++)
				{
					maskBuffer[0][i] = 0xFF;
				}

			}
			else
			{
				maskBytePerPixel = 1;
				maskBuffer = (mask as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] bitmap = this.surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				this.managerCollection.GenerateRegistry(bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, srcBuffer[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskBuffer[i * maskBytePerPixel], firstLine);
			}
		}
	}
	#endregion
}
