/*
 * Supports tiled, multi-threaded page rendering and reading out a bitonal result. A SymbolLoader
 * runs the converter on a background thread against a StreamTree, and FunctionStack, a StreamTree,
 * draws its nodes from a ProjectInfo pool. PageTree splits the surface into tiles, with one
 * SolutionProvider worker each, and hands every node to all workers. Each pooled MemoryQueue
 * carries a reference count and returns to the pool once every holder has released it. When
 * parsing ends, failed or not, a ParseComplete node is posted and a shared event is set.
 * DialogToken and QueueLoader expose a black-and-white surface, flat or per row, as a readable
 * byte stream.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Exceptions;
using System.Threading;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DialogToken : PageEventArgs
	{
		internal DialogToken(PdfBlackWhiteRenderingSurface surface)
			: base(surface)
		{
			// Stream length is one bit per pixel, with each row padded to whole bytes. For
			// example, width 10 and height 3 give 2*3 = 6 bytes.
			this.addressDisposed = (surface.Width + 7) / 8 * surface.Height;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 once the position reaches the length, or at once for an empty surface.
			if (this.addressDisposed == 0 || this.sessionList == this.addressDisposed)
				return 0; 

			// Copies at most count bytes from the current position and advances the position by
			// the amount copied.
			var numberOfBytesToCopy = (int)Math.Min(this.addressDisposed - this.sessionList, count);

			Array.Copy((this.childData as PdfBlackWhiteRenderingSurface).Bitmap, (int)this.sessionList, buffer, offset, numberOfBytesToCopy);
			this.sessionList += numberOfBytesToCopy;
			return numberOfBytesToCopy;
		}
	}

	internal class QueueLoader : PageEventArgs
	{
		private int lineSize;
		internal QueueLoader(PdfBlackWhiteStripRenderingSurface surface)
			: base(surface)
		{
			this.addressDisposed = (surface.Width + 7) / 8 * surface.Height;
		}
		/// <summary>
		/// Row length in bytes, used to split the position into a row and an offset. It must be
		/// non-zero before Read is called on a non-empty stream.
		/// </summary>
		internal int SplitMemory { get { return this.lineSize; } set { this.lineSize = value; } }
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.addressDisposed == 0 || this.sessionList == this.addressDisposed)
				return 0;

			var numberOfBytesToCopy = (int)Math.Min(this.addressDisposed - this.sessionList, count);

			var lines = (this.childData as PdfBlackWhiteStripRenderingSurface).Bitmap;
			// For example, with SplitMemory 4, position 6 and count 5 over a longer stream,
			// reading starts at row 1, offset 2: it copies 2 bytes, then 3 bytes from row 2.
			int lineIndex = (int)(this.sessionList / this.lineSize);
			int lineOffset = (int)(this.sessionList % this.lineSize);
			// The position is advanced before the copy loop, by the full amount computed above.
			this.sessionList += numberOfBytesToCopy;
			int copyCount;
			int remaining = numberOfBytesToCopy;
			while (remaining > 0)
			{
				copyCount = Math.Min(remaining, this.lineSize - lineOffset);

				Array.Copy(lines[lineIndex], lineOffset, buffer, offset, copyCount);

				remaining -= this.lineSize - lineOffset;
				++lineIndex;
				lineOffset = 0;
				offset += copyCount;
			}
			return numberOfBytesToCopy;
		}
	}

	internal class FunctionStack : StreamTree
	{
		private ProjectInfo nodePool;

		internal FunctionStack(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			// The pool's reference count is RenderThreadCount, so each pooled node goes back only
			// after that many releases.
			this.nodePool = new ProjectInfo(settings.RenderThreadCount);
		}
		internal override PdfRenderNode RemoveEditor(PdfRenderCommand command)
		{
			return this.nodePool.OpenDrive(command);
		}
	}

	internal class MemoryQueue : PdfRenderNode
	{
		private ProjectInfo pool;
		private int referenceCount;
		internal MemoryQueue(PdfRenderCommand command, ProjectInfo pool, int referenceCount)
			: base(command)
		{
			this.pool = pool;
			this.referenceCount = referenceCount;
		}

		internal int OpenDrive { get { return this.referenceCount; } set { this.referenceCount = value; } }

		internal void PrintBookmark()
		{
			// Interlocked keeps the decrement atomic when several workers release the same node at
			// once; only the caller that reaches zero returns it to the pool.
			if (Interlocked.Decrement(ref this.referenceCount) == 0)
			{
				this.pool.PrintBookmark(this);
			}
		}

	}

	internal class PageTree : PdfTileRenderer
	{
		private int workerSetting;
		private int tileCount;

		private SolutionProvider[] workers;
		private ManualResetEventSlim[] completionEvents;

		internal PageTree(int workerSetting, int tileCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
			: base(0, tileCount)
		{
			this.workerSetting = workerSetting;
			this.tileCount = tileCount;
			this.graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		internal override void ToggleNode(
			PdfRenderingSurface surface,
			BoundingBox bounds,
			BoundingBox tileBounds,
			PdfStandardRectangle visibleRectangle,
			PdfRendererSettings settings,
			int renderOption,
			double scaleFactor)
		{
			// If the constructor received no renderer, a DriveEditor for tileCount tiles is
			// created on first use.
			if (this.graphicRenderer == null)
				this.graphicRenderer = new DriveEditor(this.tileCount, settings);

			// Moves bounds to the origin while keeping its size; for example, (100,50,300,150)
			// becomes (0,0,200,100).
			bounds.X2 = bounds.X2 - bounds.X1;
			bounds.Y2 = bounds.Y2 - bounds.Y1;
			bounds.X1 = 0;
			bounds.Y1 = 0;

			surface.Bounds = bounds;

			var tiles = this.tileCount > 1 ? bounds.Split(this.tileCount) : new[] { bounds };

			this.workers = new SolutionProvider[this.tileCount];
			for (int i = 0; i < this.tileCount; i++)
			{
				// Each tile gets its own PdfTileRenderer carrying its own clone of the shared
				// graphic renderer.
				PdfTileRenderer graphicRenderer = new PdfTileRenderer(i, this.tileCount, settings.EnableRenderingCache);

				graphicRenderer.GraphicRenderer = this.graphicRenderer.Clone();

				graphicRenderer.ToggleNode(surface, bounds, tiles[i], visibleRectangle, settings, renderOption, scaleFactor);

				// Events are stored from index 1, so completionEvents must have at least tileCount
				// + 1 slots; slot 0 is not written here.
				this.completionEvents[i + 1] = new ManualResetEventSlim();

				this.workers[i] = new SolutionProvider(graphicRenderer, this.workerSetting, settings, this.completionEvents[i + 1]);

				this.workers[i].ToggleNode = FunctionLayout.RegisterOutline(30735) + i;

				this.workers[i].QuoteBookmark();
			}
		}

		internal override void QuoteBookmark()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				this.workers[i].OrderBuilder.QuoteBookmark();
			}
		}

		internal void DeleteOptions()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				this.workers[i].OrderBuilder.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void EditDomain(PdfRenderNode node, PdfRendererSettings settings)
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				// Every worker receives the same node, and the cast requires it to be a
				// MemoryQueue.
				this.workers[i].EditDomain((MemoryQueue)node);
			}
		}

		internal List<PdfRenderingError> LoadDevice()
		{
			var errors = new List<PdfRenderingError>();
			for (int i = 0; i < this.workers.Length; i++)
			{
				// Collects only the workers' non-null errors, so an empty list means no worker
				// reported one.
				if (this.workers[i].DeleteProcess != null)
					errors.Add(this.workers[i].DeleteProcess);
			}
			return errors;
		}
	}

	internal class SymbolLoader
	{
		private Thread thread;
		private EmulatorConverter converter;
		private StreamTree tree;
		private double scale;

		private Dictionary<string, string> options;
		private PdfRendererSettings settings;

		private ManualResetEventSlim doneEvent;
		private PdfRenderingError error;


		internal SymbolLoader(EmulatorConverter converter, StreamTree tree, double scale,
			PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim doneEvent)
		{
			this.thread = new Thread(this.ToggleNode);
			this.thread.Name = FunctionLayout.RegisterOutline(30754);
			this.thread.IsBackground = true;
			this.converter = converter;
			this.tree = tree;
			this.scale = scale;
			this.settings = settings;
			this.options = options;
			this.doneEvent = doneEvent;
		}

		internal PdfRenderingError DeleteProcess { get { return this.error; } }

		private void ToggleNode()
		{
			MemoryQueue completeNode;
			try
			{
				// Converts scale from points to device pixels by DPI/72; for example, scale 1 at
				// 144 dpi gives 2.
				this.converter.DisableMethod(this.tree.ListVector, this.tree, this.scale * this.settings.DpiX / 72d,
					this.scale * this.settings.DpiY / 72d, this.settings, this.options);
			}
			catch (PdfException e)
			{
				// A PdfException is recorded as a generic error and any other exception as
				// unhandled; both are kept in error rather than rethrown on this thread.
				this.error = new PdfRenderingError(this.converter.ListTeltanex, PdfRenderingErrorType.GenericError, e.Message);
			}
			catch (Exception e)
			{
				this.error = new PdfRenderingError(this.converter.ListTeltanex, PdfRenderingErrorType.UnhandledException, e.Message);
			}
			// Posted even after a failure, so consumers still see the end of parsing. This node is
			// created directly, with a null pool and a count of 999.
			completeNode = new MemoryQueue(PdfRenderCommand.ParseComplete, null, 999);
			this.tree.ListVector.EditDomain(completeNode, this.settings);

			// Signalled last, after ParseComplete has been posted; DeleteProcess holds its final
			// value once this event is set.
			this.doneEvent.Set();
		}
		internal void QuoteBookmark() { this.thread.Start(); }
	}

	internal class ProjectInfo
	{
		private int referenceCount;
		private System.Collections.Concurrent.ConcurrentQueue<MemoryQueue>
			queue;

		internal ProjectInfo(int referenceCount)
		{
			this.queue = new System.Collections.Concurrent.ConcurrentQueue<MemoryQueue>();
			this.referenceCount = referenceCount;
			// The pool starts with one node that already carries a fresh CTM and StrokeCtx.
			MemoryQueue temp = new MemoryQueue(PdfRenderCommand.None, this, referenceCount);
			temp.CTM = new PdfMatrix();
			temp.StrokeCtx = new StrokeContext();
			this.queue.Enqueue(temp);
		}

		internal MemoryQueue OpenDrive(PdfRenderCommand command)
		{
			MemoryQueue temp;
			// A reused node has its reference count reset, while its CTM and StrokeCtx are left as
			// they were.
			if (this.queue.TryDequeue(out temp))
			{
				temp.OpenDrive = this.referenceCount;
			}
			else
			{
				// A new node gets a CTM but no stroke context unless the switch below adds one.
				temp = new MemoryQueue(command, this, this.referenceCount);
				temp.CTM = new PdfMatrix();
			}
			temp.Command = command;

			// Only the three stroking commands need a StrokeCtx, which is created when missing.
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (temp.StrokeCtx == null)
						temp.StrokeCtx = new StrokeContext();
					break;
			}
			return temp;
		}

		internal void PrintBookmark(MemoryQueue node)
		{
			this.queue.Enqueue(node);
		}
	}
}
