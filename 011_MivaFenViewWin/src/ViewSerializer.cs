/*
 * Renders one tile into its ViewToken's int buffer on a thread-pool thread, then posts itself back
 * through a SynchronizationContext via rootReason. The scale is the given zoom divided by 100.
 * ResolveNode sets the volatile previousFilter flag and cancels the active PdfTileRenderer; the
 * completion post still happens, and the handler decides by the flag. SelectProject reruns
 * ExitProject with the render list kept in CloseDirectory.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using SD = System.Drawing;
using SDI = System.Drawing.Imaging;
using WF = System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class ViewSerializer
	{
		internal ViewSerializer(ViewToken token, double zoom, SynchronizationContext context, System.Collections.Generic.Dictionary<object, object> sharedCache)
		{
			this.scale = zoom / 100;
			this.token = token;
			this.syncContext = context;
			this.sharedCache = sharedCache;

			this.tileCache = new System.Collections.Generic.Dictionary<object, object>();
			this.settings = new PdfRendererSettings();
		}


		internal ViewToken UncheckPane
		{
			get { return token; }
			set { this.token = value; }
		}


		internal IGraphicRenderer AddIcon
		{
			get { return graphicRenderer; }
			set { this.graphicRenderer = value; }
		}


		internal PdfRenderList CloseDirectory
		{
			get { return savedRenderList; }
			set { this.savedRenderList = value; }
		}


		internal PdfRendererSettings ClearCommand
		{
			get { return settings; }
			set { this.settings = value; }
		}


		internal void ResolveNode()
		{
			// The flag is set before the cancel. If ExitProject has not yet created tileRenderer,
			// the render runs to the end but is still treated as cancelled.
			this.previousFilter = true;

			if(tileRenderer != null)
				tileRenderer.CancelRendering();
		}


		internal void ExitProject(object state)
		{
			var renderList = (PdfRenderList)state;
			var tile = token.lastFilter;

			var startTime = System.DateTime.Now;

			this.tileRenderer = new PdfTileRenderer(0, 1);
			this.tileRenderer.GraphicRenderer = this.graphicRenderer;

			try
			{
				// The bounding box comes from the tile's categoryToken as origin plus size.
				// Exceptions are swallowed so the completion post below always runs.
				this.tileRenderer.RenderTile(token.lastFilter.SelectProject, token.CleanActivator, new BoundingBox(tile.categoryToken[0], tile.categoryToken[1], tile.categoryToken[0] + tile.categoryToken[2], tile.categoryToken[1] + tile.categoryToken[3]), tile.uriLength, tile.namesLength, tile.lastOutput, tile.reason, tile.categoryLength, tile.childOutput - tile.reason, tile.windowDisposed - tile.categoryLength, scale, renderList, this.tileCache, settings);
			}
			catch
			{ }

			var duration = System.DateTime.Now.Subtract(startTime);

			// Passes this renderer as state; ContextEditor.ReduceProcess reads its token and flag.
			this.syncContext.Post(rootReason, this);
		}

		internal void SelectProject(object state)
		{
			ExitProject(savedRenderList);
		}


		internal System.Threading.SendOrPostCallback rootReason;

		private System.Collections.Generic.Dictionary<object, object> tileCache;

		private System.Collections.Generic.Dictionary<object, object> sharedCache;

		private PdfTileRenderer tileRenderer;

		private double scale;

		/// <summary>
		/// Cancel flag, volatile because ResolveNode writes it from another thread than the render.
		/// </summary>
		internal volatile bool previousFilter;

		private SynchronizationContext syncContext;

		private ViewToken token;

		private IGraphicRenderer graphicRenderer;

		private PdfRenderList savedRenderList;

		private PdfRendererSettings settings;
	}
}
