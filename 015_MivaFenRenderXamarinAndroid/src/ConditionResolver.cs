/*
 * Runs page rendering on several threads that share pooled render nodes. ConditionResolver takes
 * every node from a ConnectionHelper pool, which hands each node out with a reference count equal
 * to the thread count. Each consumer calls ExitTreeNode, and the one that drops the count to zero
 * puts the node back in the queue. StreamType splits the target area into one tile per handler and
 * gives each tile a cloned graphic renderer and a worker with its own reset event; it then passes
 * every node to all workers. NetworkProvider parses the document on a background thread and
 * finishes with a ParseComplete node and its reset event.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConditionResolver : StubService
    {
		ConnectionHelper nodePool;

		internal	ConditionResolver(PdfTileRenderer renderer, PdfRendererSettings ctx)
			: base(renderer, ctx)
		{
			nodePool = new ConnectionHelper(ctx.RenderThreadCount);
		}

		internal override PdfRenderNode RemoveVector(PdfRenderCommand command)
		{
			return nodePool.ReplaceVector(command);
		}
    }

	internal class PartitionProvider: PdfRenderNode
	{
		#region Internal Members
		ConnectionHelper nodePool;

		int _refCount;

		internal PartitionProvider(PdfRenderCommand command, ConnectionHelper nodePool, int refCount)
			: base(command)
		{
			this.nodePool = nodePool;
			this._refCount = refCount;
		}

		internal int ReplaceVector
		{
			get { return _refCount; }
			set { _refCount = value; }
		}

		/// <summary>
		/// Interlocked.Decrement keeps the count correct across threads, so only the caller that
		/// reaches zero requeues the node, once per handout.
		/// </summary>
		internal void ExitTreeNode()
		{
			if (Interlocked.Decrement(ref _refCount) == 0)
			{
				nodePool.ExitTreeNode(this);
			}
		}

		#endregion
	}

	internal class StreamType : Rendering.PdfTileRenderer
	{
		int handlerCount;
		int maxHandlerCount;
		PathSettings[] workers;
		ManualResetEventSlim[] resetEvents;

		internal	StreamType(int handlerCount, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] resetEvents)
			: base(0, threadCount)
		{
			this.handlerCount = handlerCount;
			maxHandlerCount = threadCount;
			graphicRenderer = renderer;
			this.resetEvents = resetEvents;
        }

		internal override void CheckBookmark(PdfRenderingSurface renderingSurface, BoundingBox dest,
			BoundingBox viewport, Graphics.PdfStandardRectangle clipBounds, PdfRendererSettings settings, int clipPathRenderCtxId,
			double clipPathOpacity)
		{
			// A graphic renderer is created here when none was passed to the constructor; every
			// tile below gets its own Clone of it.
			if (graphicRenderer == null)
				graphicRenderer = new GroupDictionary(maxHandlerCount, settings);

			// Shifts dest to the origin and keeps its size: (10, 20, 110, 220) becomes (0, 0, 100,
			// 200).
			dest.X2 = dest.X2 - dest.X1;
			dest.Y2 = dest.Y2 - dest.Y1;
			dest.X1 = 0;
			dest.Y1 = 0;

			renderingSurface.Bounds = dest;

			BoundingBox[] boundsArray = maxHandlerCount > 1 ? dest.Split(maxHandlerCount) : new BoundingBox[] { dest };

			workers = new PathSettings[maxHandlerCount];

			for (int i = 0; i < maxHandlerCount; i++)
			{
				PdfTileRenderer tileRenderer = new PdfTileRenderer(i, maxHandlerCount, settings.EnableRenderingCache);
				tileRenderer.GraphicRenderer = graphicRenderer.Clone();
				tileRenderer.CheckBookmark(renderingSurface, dest, boundsArray[i], clipBounds, settings, clipPathRenderCtxId, clipPathOpacity);

				// Worker events go in slots 1 to maxHandlerCount; slot 0 is not written here.
				resetEvents[i + 1] = new ManualResetEventSlim(false);
				workers[i] = new PathSettings(tileRenderer, handlerCount, settings, resetEvents[i + 1]);
				workers[i].CheckBookmark = PackageDesigner.EditDockingPane(30735) + i;
				workers[i].ExtractSelection();
			}
		}

		internal override void ExtractSelection()
		{
			for (int i = 0; i < maxHandlerCount; i++)
			{
				workers[i].SearchImage.ExtractSelection();
			}
		}

		internal void SortCommand()
		{
			for (int i = 0; i < maxHandlerCount; i++)
			{
				workers[i].SearchImage.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void DisposeStub(PdfRenderNode node, PdfRendererSettings settings)
		{
			// The same node is passed to every worker; the cast requires a PartitionProvider.
			for (int i = 0; i < maxHandlerCount; i++)
			{
				workers[i].DisposeStub((PartitionProvider)node);
			}
		}

		internal System.Collections.Generic.List<PdfRenderingError> SelectCondition()
		{
			System.Collections.Generic.List<PdfRenderingError> all = new System.Collections.Generic.List<PdfRenderingError>();

			// Gathers the errors of workers that recorded one, so an empty list means none did.
			for (int i = 0; i < workers.Length; i++)
			{
				if (workers[i].OpenImage != null)
					all.Add(workers[i].OpenImage);
			}

			return all;
		}
	}

	internal class NetworkProvider
	{
        Thread parserThread;
		ImageSite document;
		StubService renderer;
        double scale;
        System.Collections.Generic.Dictionary<string, string> headers;
		PdfRendererSettings settings;
        ManualResetEventSlim resetEvent;
        PdfRenderingError error;

        internal NetworkProvider(ImageSite document, StubService renderer, double scale,
            PdfRendererSettings settings, System.Collections.Generic.Dictionary<string, string> headers, ManualResetEventSlim resetEvent)
        {
            parserThread = new Thread(Render);
            parserThread.Name = PackageDesigner.EditDockingPane(30754);
            parserThread.IsBackground = true;
            this.document = document;
            this.renderer = renderer;
            this.scale = scale;
            this.settings = settings;
            this.headers = headers;
            this.resetEvent = resetEvent;
        }

		internal PdfRenderingError OpenImage
		{
			get { return error; }
		}

        private	void Render()
        {
			PartitionProvider node;

            try
            {
                // Page units are converted to pixels at 72 per inch: scale 1 with DpiX 144 gives a
                // horizontal factor of 2.
                document.InsertStub(renderer.FindSolution, renderer, scale * settings.DpiX / 72d, scale * settings.DpiY / 72d, settings, headers);
            }
            catch (MivaFen.Core.Exceptions.PdfException ex)
            {
                // Exceptions are recorded rather than rethrown, so the completion steps below
                // still run.
                error = new PdfRenderingError(document.GenerateDevice, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                error = new PdfRenderingError(document.GenerateDevice, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

			// Completion is signalled in order: a ParseComplete node with count 999 and no pool
			// goes to the renderer, then the reset event is set for waiters.
			node = new PartitionProvider(PdfRenderCommand.ParseComplete, null, 999);
			renderer.FindSolution.DisposeStub(node, settings);
			resetEvent.Set();
        }

        internal void ExtractSelection()
        {
			parserThread.Start();
        }
	}

	
	internal class ConnectionHelper
	{
		int totalRemaining;
		System.Collections.Concurrent.ConcurrentQueue<PartitionProvider> nodes;

		internal	ConnectionHelper(int threadCount)
		{
			nodes = new System.Collections.Concurrent.ConcurrentQueue<PartitionProvider>();
			totalRemaining = threadCount;
			// The pool starts with one node that already has a matrix and a stroke context.
			var rootNode = new PartitionProvider(PdfRenderCommand.None, this, threadCount);
			rootNode.CTM = new Graphics.PdfMatrix();
			rootNode.StrokeCtx = new StrokeContext();

			nodes.Enqueue(rootNode);
		}

		internal PartitionProvider ReplaceVector(PdfRenderCommand command)
		{
			PartitionProvider node;

			if (nodes.TryDequeue(out node))
			{
				// A reused node keeps its matrix and stroke context from earlier use and only gets
				// a fresh reference count.
				node.ReplaceVector = totalRemaining;
			}
			else
			{
				node = new PartitionProvider(command, this, totalRemaining);
				node.CTM = new Graphics.PdfMatrix();
			}

			node.Command = command;

			// Only stroking commands need a stroke context; it is created on demand and kept when
			// the node is reused.
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (node.StrokeCtx == null)
						node.StrokeCtx = new StrokeContext();
					break;
			}

			return node;
		}

		internal void ExitTreeNode(PartitionProvider node)
		{
			nodes.Enqueue(node);
		}
	}
}
