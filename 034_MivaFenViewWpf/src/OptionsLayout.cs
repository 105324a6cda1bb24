/*
 * Coordinates tile rendering for a view. For each request it reuses cached tiles, gathers the ones
 * that still need rendering, merges their bounds and posts a single PaneLoader for them to the
 * EmulatorSite dispatcher. The dispatcher answers through three events wired in the constructor.
 * Completion marks tiles clean and hands them on, cancellation returns them to the tile cache, and
 * the all-done event notifies the view. One pixel buffer is shared across requests and only grows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	class OptionsLayout : IDisposable
	{
		uint requestCount;
		DockingPaneHelper view;
		EmulatorSite dispatcher;
		int [] pixelBuffer;
		ProjectLoader tileCache;
		internal OptionsLayout (DockingPaneHelper view)
		{
			this.view = view;
			tileCache = new ProjectLoader ();
			dispatcher = new EmulatorSite (this);
			// The handlers are attached here, before any request can be posted, so no completion
			// is missed.
			dispatcher.messageInstance += OnRequestCompleted;
			dispatcher.variableCount += OnRequestCancelled;
			dispatcher.currentCategory += OnAllRequestsCompleted;
			this.requestCount = 0;
		}

		internal DockingPaneHelper ListBitmap {
			get { return view; }
		}

		internal ProjectLoader SearchAspect {
			get { return tileCache; }
		}

		internal IGraphicRendererFactory DisconnectPage {
			get { return dispatcher.CloseActivity; }
			set { dispatcher.CloseActivity = value; }
		}

		internal bool AllocateStub {
			get { return dispatcher.NavigateActivity; }
		}

		/// <summary>
		/// Returns every input tile: clean ones under their incoming key, the rest under their own
		/// packed key. A dirty tile for which ConnectOptions returns false has its markers reset,
		/// goes to NavigateForm and joins the pending batch.
		/// </summary>
		internal Dictionary<long, DockingPaneSettings> UncheckPlugin (PartitionType request, Dictionary<long, DockingPaneSettings> tiles, ControlInvoker invoker, int layer, double scale, double zoom)
		{
			var result = new Dictionary<long, DockingPaneSettings> ();
			var pending = new List<DockingPaneSettings> ();
			foreach (var item in tiles) {
				var tile = this.tileCache.AllocateStub (item.Value);
				if (!tile.SortXmlFile) {
					result.Add (item.Key, tile);
					continue;
				}

				if (!invoker.ConnectOptions (item.Value)) {
					pending.Add (tile);
					tile.ExtractPlugin ();
					invoker.NavigateForm (tile);
				}

				result.Add (tile.CloneDisk, tile);
			}

			// Nothing is posted when no tile joined the pending batch.
			if (pending.Count > 0) {
				var site = request as EditorSite;
				if (site != null) {
					site.ReduceReference ();
				}

				var bounds = GetBounds (pending);
				TextFileContext context = null;
				PdfRenderList renderList = null;
				if (site != null) {
					context = this.view.Document.EnablePath (this.view.UISyncContext, site.RegisterOptions.Page);
					renderList = context.SortBookmark;
				}
				else {
					// Any request that is not an EditorSite is taken as a TreeNodeLayout.
					// Annotation render lists come in pairs, so 2×annotationIndex+layer picks the
					// layer; for example, annotation 2, layer 1 gives 5. ProcessNetwork is reset
					// after use, so the annotation-only context is built once.
					var node = request as TreeNodeLayout;
					var page = node.HideCommand.VisualPage.Page;
					var annotation = node.HideCommand.Annotation;
					int annotationIndex = page.Annotations.IndexOf (annotation);
					if (node.HideCommand.ProcessNetwork) {
						context = this.view.Document.CloseActivity (this.view.UISyncContext, annotation);
						node.HideCommand.ProcessNetwork = false;
					} else {
						context = this.view.Document.EnablePath (this.view.UISyncContext, page);
					}

					renderList = context.ListBitmap [2 * annotationIndex + layer];
				}

				this.pixelBuffer = CloseActivity (bounds);
				var loader = new PaneLoader (this.view.UISyncContext, request, pending, bounds, scale, zoom, context, renderList, this.pixelBuffer);
				loader.JoinConfig = layer;
				// The post-increment gives each loader its own sequence number. The uint wraps on
				// overflow.
				loader.CloseActivity = this.requestCount++;
				this.dispatcher.PrintDeployment (loader, new PdfDocumentView.PageSet (this.view.DocumentID, this.view.ScaledZoom, this.view.ScreenDpi, this.view.AvailableClientSize));
			}

			return result;
		}

		void OnRequestCancelled (object state)
		{
			PaneLoader loader = (PaneLoader) state;
			loader.EditRegistry.FreeControl (loader.EnablePath, loader.JoinConfig);
			tileCache.SearchAspect (loader.EnablePath);
			loader.OpenWindow ();
		}

		void OnRequestCompleted (object state)
		{
			PaneLoader loader = (PaneLoader) state;
			foreach (var tile in loader.EnablePath) {
				tile.SortXmlFile = false;
				tile.HideNetwork = false;
			}

			loader.EditRegistry.CloneDisk (loader.EnablePath, true, loader.JoinConfig, view.ExtraData);
			loader.OpenWindow ();
		}

		void OnAllRequestsCompleted (object state)
		{
			view.RenderingRequestsCompleted ();
		}

		internal void EditRegistry (int documentId)
		{
			tileCache.UncheckPlugin (documentId);
		}

		internal void FormatRegistry ()
		{
			dispatcher.ToggleSelection ();
			tileCache.QuoteMethod ();
		}

		/// <summary>
		/// Returns the union of the tile rectangles in pixels as [left, top, right, bottom], with
		/// right and bottom exclusive. For example, 512×512 tiles at columns 0 and 1 of row 0 give
		/// [0, 0, 1024, 512]. It is called only with a non-empty list.
		/// </summary>
		int [] GetBounds (List<DockingPaneSettings> tiles)
		{
			int left = int.MaxValue;
			int top = int.MaxValue;
			int right = int.MinValue;
			int bottom = int.MinValue;
			foreach (var tile in tiles) {
				if (tile.AttachActivator < left) {
					left = tile.AttachActivator;
				}

				if (tile.NavigateDomain < top) {
					top = tile.NavigateDomain;
				}

				if (tile.AttachActivator + tile.ToggleCondition > right) {
					right = tile.AttachActivator + tile.ToggleCondition;
				}

				if (tile.NavigateDomain + tile.ClonePane > bottom) {
					bottom = tile.NavigateDomain + tile.ClonePane;
				}
			}

			return new int [] { left, top, right, bottom };
		}

		/// <summary>
		/// Reuses the buffer while it holds width×height ints. Otherwise it allocates 256 spare in
		/// each dimension, so slightly larger later requests reuse it. For example, 1024×512 needs
		/// 524288, and the new buffer holds 1280×768 = 983040.
		/// </summary>
		internal int [] CloseActivity (int [] bounds)
		{
			int width = bounds [2] - bounds [0];
			int height = bounds [3] - bounds [1];
			if (pixelBuffer == null || pixelBuffer.Length < width * height) {
				pixelBuffer = new int [(width + 256) * (height + 256)];
			}

			return pixelBuffer;
		}

		/// <summary>
		/// Blocks until the dispatcher signals that it has stopped, so no completion runs after the
		/// handlers and dispatcher are cleared.
		/// </summary>
		public void Dispose ()
		{
			var stopped = new ManualResetEventSlim (false);
			dispatcher.BatchBuildServer (stopped);
			stopped.Wait ();
			stopped.Dispose ();
			dispatcher.messageInstance -= OnRequestCompleted;
			dispatcher.variableCount -= OnRequestCancelled;
			dispatcher = null;
			tileCache.Dispose ();
		}
	}
}
