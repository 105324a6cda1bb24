/*
 * Renders a page on several worker threads and exposes a black-and-white strip surface as a
 * read-only stream. PaneSite splits the surface into one tile per thread, each with its own
 * PdfTileRenderer and a ConfigType worker whose background thread drains a queue of nodes.
 * QuoteStream puts every node on every worker's queue, and a ParseComplete node ends a worker and
 * sets its completion event. XmlFileEditor recycles ToolbarCollection nodes through a concurrent
 * queue, and ActionList, VectorOptions and FunctionQueue provide the stream over packed surface
 * rows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;
using System.IO;
using System.Linq;

namespace MivaFen.Render.Uwp
{
	internal class FunctionQueue : VectorOptions
	{
		private int rowLength;
		internal FunctionQueue(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			// Length is the packed size, (Width+7)/8 bytes per row: width 100 gives 13 bytes, so
			// height 50 gives 650.
			nextTimer = ((surface.Width + 7) / 8) * surface.Height;
		}

		/// <summary>
		/// Read divides by this stride, so it must be non-zero before a read of a non-empty stream.
		/// </summary>
		internal int TogglePlugin
		{
			get
			{
				return rowLength;
			}
			set
			{
				rowLength = value;
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (nextTimer == 0 || wrapperCache == nextTimer)
			{
				return 0;
			}

			var read = (int)Math.Min(nextTimer - wrapperCache, count);

			var remains = read;

			var bw = (PdfBlackWhiteStripRenderingSurface)syncObject;

			var bitmap = bw.Bitmap;

			var row = (int)(wrapperCache / rowLength);

			var column = (int)(wrapperCache % rowLength);

			wrapperCache += read;

			// Each pass copies at most the rest of the current row, then moves to the next row's
			// start. remains drops by the whole row tail, so a partial final copy ends the loop.
			// Example: rowLength 13, position 20, count 10 gives row 1, column 7; 6 bytes come
			// from row 1 and 4 from row 2, and 10 is returned.
			while (remains > 0)
			{
				var n = Math.Min(remains, rowLength - column);

				Array.Copy(bitmap[row], column, buffer, offset, n);

				remains -= (rowLength - column);

				row++;
				column = 0;

				offset += n;
			}

			return read;
		}
	}

	internal abstract class VectorOptions : ActionList
	{
		internal VectorOptions(PdfRenderingSurface surface) : base(surface) { }

		/// <summary>
		/// Copies from the current Position to the end in 64 KB reads, stopping after the first
		/// short read, then restores Position. From 0, a length of 150000 is read as 65536, 65536
		/// and 18928 bytes. An exact multiple of 65536 ends with one empty read and a zero-length
		/// write.
		/// </summary>
		public override void WriteTo(Stream stream)
		{
			var buffer = new byte[65536];

			int read = buffer.Length;
			var position = Position;
			while (read == buffer.Length)
			{
				read = Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, read);
			}

			Position = position;
		}
	}

	internal abstract class ActionList : PdfStream
	{
		/// <summary>
		/// syncObject is the surface read from, nextTimer the stream Length and wrapperCache the
		/// current position.
		/// </summary>
		protected PdfRenderingSurface syncObject;
		protected long nextTimer;
		protected long wrapperCache;

		internal ActionList(PdfRenderingSurface surface)
		{
			syncObject = surface;
			wrapperCache = 0;

		}
		internal PdfRenderingSurface Attach
		{
			get { return syncObject; }
		}

		public override long Length
		{
			get { return nextTimer; }
		}

		public override long Position
		{
			get
			{
				return wrapperCache;
			}
			set
			{
				// With Length 0 the setter does nothing; otherwise values above Length are cut to
				// Length.
				if (nextTimer > 0)
				{
					wrapperCache = (value > nextTimer) ? nextTimer : value;
				}
			}
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		
		/// <summary>
		/// Byte-wise reads and Peek always report end of stream, and the write members below do
		/// nothing, matching CanWrite false.
		/// </summary>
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
			switch (origin)
			{
				case SeekOrigin.Begin:
					wrapperCache = offset;
					break;
				case SeekOrigin.Current:
					wrapperCache += offset;
					break;
				case SeekOrigin.End:
					// For End, the offset is added to the end. The result is clamped to
					// the range 0..Length.
					wrapperCache = nextTimer + offset;
					break;
			}

			if (wrapperCache < 0)
			{
				wrapperCache = 0;
			}

			if (wrapperCache > nextTimer)
			{
				wrapperCache = nextTimer;
			}

			return wrapperCache;
		}

		public override int Peek()
		{
			return -1;
		}
	}

	internal class VectorInfo : DeploymentLayout
	{
		private XmlFileEditor nodePool;
		internal VectorInfo(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			this.nodePool = new XmlFileEditor(settings.RenderThreadCount);
		}

		internal override PdfRenderNode ListAspect(PdfRenderCommand command)
		{
			return this.nodePool.BuildStub(command);
		}
	}

	internal class PaneSite : PdfTileRenderer
	{
		private int pageNumber;
		private int threadCount;
		private ConfigType[] workers;

		private ManualResetEventSlim[] completionEvents;

		/// <summary>
		/// completionEvents needs threadCount + 1 slots; ProcessXmlFile fills slots 1..threadCount
		/// and never touches slot 0.
		/// </summary>
		internal PaneSite(int pageNumber,
			int threadCount, IGraphicRenderer renderer,
			ManualResetEventSlim[] completionEvents) : base(0, threadCount)
		{
			this.pageNumber = pageNumber;
			this.threadCount = threadCount;

			graphicRenderer = renderer;

			this.completionEvents = completionEvents;
		}

		internal override void ProcessXmlFile(PdfRenderingSurface surface,
			BoundingBox surfaceBounds, BoundingBox tileBounds, PdfStandardRectangle rectangle,
			PdfRendererSettings settings, int renderOption, double scale)
		{

			// Without a supplied renderer, a BookmarkQueue is made once and reused on later calls.
			if (graphicRenderer == null)
			{
				graphicRenderer = new BookmarkQueue(this.threadCount, settings);
			}

			// Moves the bounds to the origin while keeping their size: (100,50,400,250) becomes
			// (0,0,300,200). The surface takes these bounds before they are split.
			surfaceBounds.X2 -= surfaceBounds.X1;
			surfaceBounds.Y2 -= surfaceBounds.Y1;
			surfaceBounds.X1 = 0;
			surfaceBounds.Y1 = 0;
				surface.Bounds = surfaceBounds;

			var bounds = this.threadCount > 1 ? surfaceBounds.Split(this.threadCount) : new BoundingBox[] { surfaceBounds };

			workers = new ConfigType[this.threadCount];

			for (int i = 0; i < this.threadCount; i++)
			{
				var context = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);

				context.GraphicRenderer = graphicRenderer.Clone();
				context.ProcessXmlFile(surface, surfaceBounds, bounds[i], rectangle, settings, renderOption, scale);

				completionEvents[i + 1] = new ManualResetEventSlim(false);
				workers[i] = new ConfigType(context, this.pageNumber, settings, completionEvents[i + 1]);
				workers[i].ProcessXmlFile = "Renderer " + i;
				// The worker thread starts here, before any node is queued, and runs until
				// QuoteStream delivers a ParseComplete node.
				workers[i].CleanStub();
			}
		}

		/// <summary>
		/// workers exists only after ProcessXmlFile; calling this, ResolvePage or QuoteStream
		/// earlier throws NullReferenceException.
		/// </summary>
		internal override void CleanStub()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].ConnectEditor.CleanStub();
			}
		}

		internal void ResolvePage()
		{
			for (int i = 0; i < threadCount; i++)
			{
				workers[i].ConnectEditor.GraphicRenderer.PostProcessRenderingSurface();
			}

		}

		internal override void QuoteStream(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.threadCount; i++)
			{
				// Every worker receives the same node instance; a node that is not a
				// ToolbarCollection throws InvalidCastException here.
				workers[i].QuoteStream((ToolbarCollection)(object)node);
			}
		}

		internal List<PdfRenderingError> DisposeTextFile()
		{
			var errors = new List<PdfRenderingError>();
			for (int i = 0; i < workers.Length; i++)
			{
				if (workers[i].PublishFunction != null)
				{
					errors.Add(workers[i].PublishFunction);
				}
			}

			return errors;
		}
	}

	internal class XmlFileEditor
	{
		private int threadCount;
		private ConcurrentQueue<ToolbarCollection> pool;
		internal XmlFileEditor(int threadCount)
		{
			pool = new ConcurrentQueue<ToolbarCollection>();
			this.threadCount = threadCount;

			var ctx = new ToolbarCollection(PdfRenderCommand.None, this, threadCount);
			ctx.CTM = new PdfMatrix();
			ctx.StrokeCtx = new StrokeContext();

			pool.Enqueue(ctx);
		}

		internal ToolbarCollection BuildStub(PdfRenderCommand command)
		{
			ToolbarCollection result;

			// A pooled node has BuildStub set to threadCount; when the pool is empty, a new node
			// with a fresh matrix is built.
			if (pool.TryDequeue(out result))
			{
				result.BuildStub = this.threadCount;
			}
			else
			{
				result = new ToolbarCollection(command, this, this.threadCount);
				result.CTM = new PdfMatrix();
			}

			result.Command = command;

			// Only the three stroke commands need a stroke context, which is created on demand and
			// stays on the node.
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (result.StrokeCtx == null)
					{
						result.StrokeCtx = new StrokeContext();
					}
					break;
			}

			return result;
		}

		internal void CleanActivator(ToolbarCollection node)
		{
			pool.Enqueue(node);
		}
	}

	internal class ConfigType
	{
		private int pageNumber;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;

		private ConcurrentQueue<ToolbarCollection> queue;

		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;
		internal ConfigType(PdfTileRenderer renderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{

			this.renderer = renderer;
			this.pageNumber = pageNumber;

			this.settings = settings;

			// As a background thread, it does not keep the process alive.
			this.thread = new Thread(new ThreadStart(ResolvePage));
			this.thread.IsBackground = true;

			queue = new ConcurrentQueue<ToolbarCollection>();

			this.completedEvent = completedEvent;

			error = null;
		}

		internal PdfTileRenderer ConnectEditor
		{
			get { return renderer; }
		}

		internal PdfRenderingError PublishFunction
		{
			get { return error; }
		}

		internal string ProcessXmlFile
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

		internal void CleanStub()
		{
			thread.Start();
		}

		internal void QuoteStream(ToolbarCollection node)
		{
			queue.Enqueue(node);
		}

		internal void ResolvePage()
		{
			ToolbarCollection collection;
			// The loop polls without blocking, so an empty queue is retried at once.
			while (true)
			{
				if (queue.TryDequeue(out collection))
				{
					// ParseComplete ends the loop without being rendered or passed to
					// CleanActivator.
					if (collection.Command == PdfRenderCommand.ParseComplete)
					{

						break;
					}

					try
					{
						renderer.QuoteStream(collection, settings);
					}
					catch (Exception e)
					{
						// The first exception is recorded with the managed thread id and stops
						// this worker; the failing node is not passed to CleanActivator.
						error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, string.Format("Thread ID: {0} - ", Thread.CurrentThread.ManagedThreadId) + e);
						break;
					}

					collection.CleanActivator();
				}

			}
			// Reached after both normal and failed exits, so waiters are released either way.
			completedEvent.Set();

		}
	}
}
