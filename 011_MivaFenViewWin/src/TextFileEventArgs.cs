/*
 * Renders one tile into its pixel array on a worker thread and reports back through a
 * synchronization context. MenuList queues DisableIcon on the thread pool, and the posted nextData
 * callback receives this instance; DeleteSolution may be called from another thread at any time to
 * cancel.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class TextFileEventArgs
	{
		private Dictionary<object, object> localCache;

		private Dictionary<object, object> sharedCache;

		private PdfTileRenderer tileRenderer;

		private double scale;

		/// <summary>
		/// Volatile because DeleteSolution sets it and the completion callback reads it, on threads
		/// other than the worker.
		/// </summary>
		internal volatile bool firstHandler;

		private SynchronizationContext syncContext;

		private DeploymentEventArgs tile;

		internal System.Threading.SendOrPostCallback nextData = null;

		private IGraphicRenderer graphicRenderer;

		private PdfRenderList renderList = null;

		private PdfRendererSettings settings = null;

        internal TextFileEventArgs(DeploymentEventArgs tag, double scaling, SynchronizationContext priority, Dictionary<object, object> cache)
		{
            // The incoming scaling is percentage-based, so it is divided by 100 here.
            this.scale = scaling / 100.0;
            this.tile = tag;
            this.syncContext = priority;
            this.sharedCache = cache;
			this.localCache = new Dictionary<object, object>();
			this.settings = new PdfRendererSettings();
		}

		internal DeploymentEventArgs SortPath
		{
			get { return this.tile; }
            set { this.tile = value; }
		}

		internal IGraphicRenderer JoinPath
		{
			get { return graphicRenderer; }
			set { graphicRenderer = value; }
		}

		internal PdfRenderList EnableAspect
		{
			get { return this.renderList; }
			set { this.renderList = value; }
		}

		internal PdfRendererSettings DisableDialog
		{
			get { return this.settings; }
			set { this.settings = value; }
		}

		internal void DeleteSolution()
		{
			this.firstHandler = true;
			// If cancellation comes before DisableIcon creates tileRenderer, only the flag is set
			// and rendering runs to the end, but the result is still treated as cancelled.
			if (this.tileRenderer != null)
			{
				this.tileRenderer.CancelRendering();
			}
		}

		internal void DisableIcon(object state)
		{
			PdfRenderList interiorList = (PdfRenderList)state;
			RegistryStack tag = this.tile.propStoreID;
			this.tileRenderer = new PdfTileRenderer(0, 1);
			this.tileRenderer.GraphicRenderer = graphicRenderer;
			try
			{
				// Opaque white background, all ARGB bits set.
				this.settings.BackgroundColor = unchecked((int)0xffffffff);
				this.tileRenderer.RenderTile(this.tile.propStoreID.DeployClient, this.tile.HideEmulator, new BoundingBox(tag.lastVersion[0], tag.lastVersion[1], tag.lastVersion[0] + tag.lastVersion[2], tag.lastVersion[1] + tag.lastVersion[3]), tag.variableHandle, tag.uriCollection, tag.reasonHandle, tag.parentMessage, tag.windowPosition - tag.reasonHandle, tag.currentCaption - tag.parentMessage, this.scale, this.scale, (PdfRenderList)interiorList, this.settings);
			}
			catch { }

			// Errors are swallowed above so this post still happens, letting MenuList drop the
			// renderer and release the tile.
			this.syncContext.Post(this.nextData, this);
		}

		internal void DeployClient(object state)
		{
			DisableIcon(this.renderList);
		}
	}
}
