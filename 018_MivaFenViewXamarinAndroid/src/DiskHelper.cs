/*
 * Renders the pixels of one tile on a worker thread. NavigatePane receives a render list, draws
 * through a PdfTileRenderer into the tile's int buffer, then posts versionHandle with itself
 * through the stored SynchronizationContext. TestDomain can be called from another thread: it sets
 * the volatile timerDisposed flag and cancels the renderer if one exists. The completion callback
 * reads that flag to decide whether the result is kept.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	internal class DiskHelper
	{
		private Dictionary<object, object> properties;
		private Dictionary<object, object> sharedProperties;

		private PdfTileRenderer tileRenderer;
		private double scale;
		/// <summary>
		/// Volatile because the cancelling thread writes it and the completion callback reads it.
		/// </summary>
		internal volatile bool timerDisposed;

		private SynchronizationContext syncContext;
		private PartitionService tile;
		internal SendOrPostCallback versionHandle;

		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings settings;

		internal DiskHelper(PartitionService tile, double dpiScale, SynchronizationContext syncContext, Dictionary<object, object> sharedProperties)
		{
			// Example: a value of 200 gives a scale of 2.0, used for both axes.
			this.scale = dpiScale / 100;
			this.tile = tile;
			this.syncContext = syncContext;
			this.sharedProperties = sharedProperties;
			this.properties = new Dictionary<object, object>();

			settings = new PdfRendererSettings();
		}

		internal PartitionService NavigateMenu
		{
			get { return tile; }
			set { tile = value; }
		}

		internal IGraphicRenderer DisableDomain
		{
			get { return graphicRenderer; }
			set { graphicRenderer = value; }
		}

		internal PdfRenderList BatchBuildPlugin
		{
			get { return renderList; }
			set { renderList = value; }
		}

		internal PdfRendererSettings ShowControl
		{
			get
			{
				return settings;
			}
			set
			{
				settings = value;
			}
		}

		internal void TestDomain()
		{
			timerDisposed = true;

			// tileRenderer is created only inside NavigatePane, so a cancel that arrives before
			// the work item starts only sets the flag.
			if (tileRenderer != null)
			{
				tileRenderer.CancelRendering();
			}
		}

		internal void NavigatePane(object state)
		{
			PdfRenderList renderList = (PdfRenderList)state;
			OptionsConverter renderData = tile.activeWindow;

			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.GraphicRenderer = graphicRenderer;

			try
			{
				settings.BackgroundColor = -1;
				// The bounding box turns filterInstance, read as x, y, width and height, into
				// corner coordinates. The output size uses the same tile bounds that sized the
				// pixel buffer.
				tileRenderer.RenderTile(tile.activeWindow.UpdateDirectory, tile.AttachSolution, new MivaFen.Rendering.Core.BoundingBox(renderData.filterInstance[0], renderData.filterInstance[1], renderData.filterInstance[0] + renderData.filterInstance[2], renderData.filterInstance[1] + renderData.filterInstance[3]), renderData.parentNames, renderData.valuesHandle, renderData.parentKeywords, renderData.reasonDisposed, renderData.nextManager - renderData.parentKeywords, renderData.childGenerator - renderData.reasonDisposed, scale, scale, renderList, settings);
			}
			catch
			{
			}

			// The post is reached even when rendering threw, so the owner gets its callback and
			// can clear the pending entry.
			syncContext.Post(versionHandle, this);
		}

		/// <summary>
		/// Renders using the list stored in BatchBuildPlugin and ignores state.
		/// </summary>
		internal void UpdateDirectory(object state)
		{
			NavigatePane(renderList);
		}
	}
}
