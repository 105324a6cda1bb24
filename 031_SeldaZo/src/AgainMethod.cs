/*
 * Drives tiled, multi-threaded page rendering. ClientSet splits the page into tiles and gives each
 * tile its own PdfTileRenderer with a cloned graphic renderer, plus a SelectionInfo worker tied to
 * its own completion event. Render nodes passed to ClientSet.SelectGroup are fanned out to every
 * worker, and OrderTreeNode later gathers the workers' errors. RegistryLayout runs the parser on a
 * background thread against a DriveCollection; FormContext is such a collection and builds its
 * nodes through a DriveLoader sized by the render thread count. Build must run before ExitView,
 * ToggleStore, SelectGroup or OrderTreeNode, because Build creates the workers array.
 */
namespace SeldaZo
{
	internal class FormContext : global::SeldaZo.DriveCollection
	{
		private global::SeldaZo.DriveLoader nodeFactory;

		internal FormContext(global::MivaFen.Rendering.PdfTileRenderer tileRenderer, global::MivaFen.Rendering.PdfRendererSettings settings) : base(tileRenderer, settings)
		{
			// The loader is sized from settings.RenderThreadCount and lives as long as this
			// context. CleanQueue hands every command to it.
			this.nodeFactory = new global::SeldaZo.DriveLoader(settings.RenderThreadCount);
		}

		internal override global::MivaFen.Rendering.Core.PdfRenderNode CleanQueue(global::MivaFen.Rendering.Core.PdfRenderCommand command)
		{
			return this.nodeFactory.SearchTextFile(command);
		}
	}

	internal class ClientSet : global::MivaFen.Rendering.PdfTileRenderer
	{
		private int workerArgument;

		private int tileCount;

		private global::SeldaZo.SelectionInfo[] workers;

		/// <summary>
		/// Shared with the caller. Build fills slots 1..tileCount, one per tile, and never sets
		/// slot 0, so the array needs at least tileCount + 1 entries.
		/// </summary>
		private global::System.Threading.ManualResetEventSlim[] completionEvents;

		internal ClientSet(int workerArgument, int tileCount, global::MivaFen.Rendering.Core.IGraphicRenderer renderer, global::System.Threading.ManualResetEventSlim[] completionEvents) : base(0, tileCount)
		{
			this.workerArgument = workerArgument;
			this.tileCount = tileCount;
			this.graphicRenderer = renderer;
			this.completionEvents = completionEvents;
		}

		internal override void Build(global::MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, global::MivaFen.Rendering.Core.BoundingBox pageBounds, global::MivaFen.Rendering.Core.BoundingBox tileBounds, global::MivaFen.Graphics.PdfStandardRectangle pageBox, global::MivaFen.Rendering.PdfRendererSettings settings, int flags, double scale)
		{
			// A renderer passed to the constructor is kept. Otherwise one is created on the first
			// Build and then serves as the template for every per-tile clone.
			if (this.graphicRenderer == null)
			{
				this.graphicRenderer = new global::SeldaZo.ControlStack(this.tileCount, settings);
			}
			// Moves the page box to the origin. X2 and Y2 become width and height before X1 and Y1
			// are zeroed, e.g. X1 = 50 and X2 = 650 give X1 = 0 and X2 = 600.
			pageBounds.X2 = pageBounds.X2 - pageBounds.X1;
			pageBounds.Y2 = pageBounds.Y2 - pageBounds.Y1;
			pageBounds.X1 = 0;
			pageBounds.Y1 = 0;
			surface.Bounds = pageBounds;
			// With a single tile, the whole normalized page is that tile and Split is not called.
			global::MivaFen.Rendering.Core.BoundingBox[] tiles = (this.tileCount > 1) ? pageBounds.Split(this.tileCount) : new global::MivaFen.Rendering.Core.BoundingBox[]
			{
				pageBounds
			};
			this.workers = new global::SeldaZo.SelectionInfo[this.tileCount];
			for (int i = 0; i < this.tileCount; i++)
			{
				global::MivaFen.Rendering.PdfTileRenderer tileRenderer = new global::MivaFen.Rendering.PdfTileRenderer(i, this.tileCount, settings.EnableRenderingCache);
				// Each tile gets the result of Clone rather than the shared template itself.
				tileRenderer.GraphicRenderer = this.graphicRenderer.Clone();
				tileRenderer.Build(surface, pageBounds, tiles[i], pageBox, settings, flags, scale);
				// Slot i + 1 belongs to tile i. The event starts unsignalled and is handed to that
				// tile's worker.
				this.completionEvents[i + 1] = new global::System.Threading.ManualResetEventSlim(false);
				this.workers[i] = new global::SeldaZo.SelectionInfo(tileRenderer, this.workerArgument, settings, this.completionEvents[i + 1]);
				this.workers[i].Build = global::SeldaZo.FormInvoker.ViewDomain(31704) + i.ToString();
				this.workers[i].ExitView();
			}
		}

		/// <summary>
		/// Forwards ExitView to each worker's HideActivity.
		/// </summary>
		internal override void ExitView()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				this.workers[i].HideActivity.ExitView();
			}
		}

		internal void ToggleStore()
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				this.workers[i].HideActivity.GraphicRenderer.PostProcessRenderingSurface();
			}
		}

		internal override void SelectGroup(global::MivaFen.Rendering.Core.PdfRenderNode node, global::MivaFen.Rendering.PdfRendererSettings settings)
		{
			for (int i = 0; i < this.tileCount; i++)
			{
				// The same node goes to every worker. The cast throws InvalidCastException if the
				// node is not an ActivityQueue.
				this.workers[i].SelectGroup((global::SeldaZo.ActivityQueue)node);
			}
		}

		internal global::System.Collections.Generic.List<global::MivaFen.Rendering.PdfRenderingError> OrderTreeNode()
		{
			global::System.Collections.Generic.List<global::MivaFen.Rendering.PdfRenderingError> errors = new global::System.Collections.Generic.List<global::MivaFen.Rendering.PdfRenderingError>();
			// Only non-null worker errors are kept, so an empty list means no worker reported one.
			for (int i = 0; i < this.workers.Length; i++)
			{
				if (this.workers[i].BatchBuildForm != null)
				{
					errors.Add(this.workers[i].BatchBuildForm);
				}
			}
			return errors;
		}
	}

	internal class RegistryLayout
	{
		private global::System.Threading.Thread thread;

		private global::SeldaZo.IconService parser;

		private global::SeldaZo.DriveCollection target;

		private double scale;

		private global::System.Collections.Generic.Dictionary<string, string> properties;

		private global::MivaFen.Rendering.PdfRendererSettings settings;

		private global::System.Threading.ManualResetEventSlim completedEvent;

		private global::MivaFen.Rendering.PdfRenderingError error;

		internal RegistryLayout(global::SeldaZo.IconService parser, global::SeldaZo.DriveCollection target, double scale, global::MivaFen.Rendering.PdfRendererSettings settings, global::System.Collections.Generic.Dictionary<string, string> properties, global::System.Threading.ManualResetEventSlim completedEvent)
		{
			// The thread is created here but only started by ExitView. As a background thread it
			// does not keep the process alive.
			this.thread = new global::System.Threading.Thread(new global::System.Threading.ThreadStart(this.Build));
			this.thread.Name = global::SeldaZo.FormInvoker.ViewDomain(31723);
			this.thread.IsBackground = true;
			this.parser = parser;
			this.target = target;
			this.scale = scale;
			this.settings = settings;
			this.properties = properties;
			this.completedEvent = completedEvent;
		}

		/// <summary>
		/// Stays null unless Build caught an exception; read it after completedEvent is set.
		/// </summary>
		internal global::MivaFen.Rendering.PdfRenderingError BatchBuildForm
		{
			get
			{
				return this.error;
			}
		}

		private void Build()
		{
			try
			{
				// Each axis gets scale times DPI over 72, e.g. scale 1.5 at 96 DPI gives 2.0.
				this.parser.ExtractPath(this.target.DisposeStore, this.target, this.scale * (double)this.settings.DpiX / 72.0, this.scale * (double)this.settings.DpiY / 72.0, this.settings, this.properties);
			}
			catch (global::MivaFen.Core.Exceptions.PdfException ex)
			{
				this.error = new global::MivaFen.Rendering.PdfRenderingError(this.parser.ExitLine, global::MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
			}
			catch (global::System.Exception ex2)
			{
				this.error = new global::MivaFen.Rendering.PdfRenderingError(this.parser.ExitLine, global::MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, ex2.Message);
			}
			// These steps run after success and after a caught exception alike. The store
			// therefore gets a ParseComplete node and waiters on completedEvent are released even
			// when parsing failed.
			global::SeldaZo.ActivityQueue completeNode = new global::SeldaZo.ActivityQueue(global::MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete, null, 999);
			this.target.DisposeStore.SelectGroup(completeNode, this.settings);
			this.completedEvent.Set();
		}

		/// <summary>
		/// A Thread can be started only once, so a second call throws ThreadStateException.
		/// </summary>
		internal void ExitView()
		{
			this.thread.Start();
		}
	}
}
