using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using CoreGraphics;
using CoreImage;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Manages image tiles rendering for the visual page.
	/// </summary>
	internal class DockingPaneStack
	{
		PdfCoreView _visualPage;
		DriveSettings _cache;
		Dictionary<int, GroupEditor> _renderings;
		IGraphicRendererFactory _rendererFactory;

		/// <summary>
		/// Creates new instance of TileRenderManager class.
		/// </summary>
		internal DockingPaneStack(PdfCoreView visualPage)
		{
			this._visualPage = visualPage;
			this._cache = new DriveSettings();
			this._renderings = new Dictionary<int, GroupEditor>();
		}

		/// <summary>
		/// Returns RasterCache.
		/// </summary>
		internal DriveSettings ProcessControl
		{
			get { return this._cache; }
		}

		/// <summary>
		/// Rendering service used for visual rendering.
		/// </summary>
		internal IGraphicRendererFactory UpdateSymbol
		{
			get { return this._rendererFactory; }
			set { this._rendererFactory = value; }
		}

		/// <summary>
		/// Cancels tile rendering tasks - probably in case of visual page dispose when TileRects are out of reach.
		/// </summary>
		internal void DisconnectForm(Dictionary<int, DomainResolver> tileRects)
		{
			// Cancels every rendering whose key is no longer among the given tiles. Entries stay
			// in the dictionary until their completion callback removes them.
			foreach (var item in this._renderings)
			{
				if (!tileRects.ContainsKey(item.Key))
				{
					item.Value.RegisterActivator();
				}
			}
		}

		/// <summary>
		/// Returns raster (without caching check).
		/// </summary>
		internal SolutionSettings BuildPlugin(DomainResolver tileRenderArea, double enterDisplayScale)
		{
			return this.BuildPlugin(tileRenderArea, enterDisplayScale, true, true);
		}

		/// <summary>
		/// Returns the raster from cache or starts it's rendering and returns null if rendering is not started for it.
		/// </summary>
		/// <param name="tileRenderArea"></param>
		/// <param name="enterDisplayScale"></param>
		/// <param name="startRendering"></param>
		/// <param name="acceptLowerScaleRasterTile"></param>
		/// <returns></returns>
		internal SolutionSettings BuildPlugin(DomainResolver tileRenderArea, double enterDisplayScale, bool startRendering, bool acceptLowerScaleRasterTile)
		{
			// A tile at a lower scale may be returned for immediate display while a rendering at
			// the current scale is started.
			var raster = this._cache.ProcessControl(tileRenderArea.UpdateCommand, enterDisplayScale, acceptLowerScaleRasterTile);

			if (startRendering)
			{
				// display scale conflict - tile in the cache was rendered for other display scale - still need to render tile
				if (raster == null || raster.LastAccessTime != this._visualPage.SortServer)
				{
					// Rendering starts only when the document already has a converted render list
					// for the page. Otherwise nothing is queued in this pass.
					var pageRenderList = this._visualPage.Document.DisconnectForm(this._visualPage, tileRenderArea.ResolveImage.visualPage.Page);
					if (pageRenderList != null) this.OpenVector(tileRenderArea, pageRenderList);
				}
			}

			return raster;
		}
		
		/// <summary>
		/// Renders page tile for the given tile area.
		/// </summary>
		internal void OpenVector(DomainResolver tileRenderArea, PdfRenderList pageRenderList)
		{
			var currentDisplayScale = this._visualPage.SortServer;

			var raster = this._cache.ProcessControl(tileRenderArea.UpdateCommand, currentDisplayScale, true);
			// A cached tile at the current scale means no new work is needed.
			if (raster == null || raster.LastAccessTime != currentDisplayScale)
			{
				// remove outdated rendering
				if (this._renderings.ContainsKey(tileRenderArea.UpdateCommand))
				{
					var rendering = this._renderings[tileRenderArea.UpdateCommand];
					// A running rendering for an older scale is cancelled and forgotten. Its
					// completion callback will find it disposed and dispose its raster.
					if (rendering.DisableMethod.LastAccessTime != currentDisplayScale)
					{
						rendering.RegisterActivator();
						this._renderings.Remove(tileRenderArea.UpdateCommand);
					}
				}

				// exit if rendering for this tile is in progress or start tile rendering otherwise
				if (!this._renderings.ContainsKey(tileRenderArea.UpdateCommand))
				{
					// At most one rendering per tile key runs at a time.
					var state = new object[] { this._rendererFactory };

					raster = new SolutionSettings(tileRenderArea);
					// The buffer is sized to the full render area, which includes the one-pixel
					// margin on opaque tiles.
					raster.OpenVector = new int[ (tileRenderArea.renderWidth - tileRenderArea.renderLeft) * (tileRenderArea.renderHeight - tileRenderArea.renderTop) ];
					raster.LastAccessTime = currentDisplayScale;
					raster.DisconnectForm(state);

					// Converts the display scale to DPI relative to 72 points per inch. For
					// example, scale 1.5 at 96 DPI gives 2.0.
					var dpi = currentDisplayScale * this._visualPage.Dpi / 72;
					var rendering = new GroupEditor(raster, dpi, this._visualPage.PrintDockingPane, this._visualPage.UnregisterAction);
					if (this._rendererFactory != null) rendering.UnregisterStub = this._rendererFactory.CreateRenderer();
					this._renderings[tileRenderArea.UpdateCommand] = rendering;

					// The handler is attached before queuing so that a rendering that finishes
					// early still reports back.
					rendering.timerCache += this.AllocateToolbox;

					var pageRenderListCopy = pageRenderList;
					var queued = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(rendering.ResolveImage), pageRenderListCopy);
				}
			}
		}

		private void AllocateToolbox(object state)
		{
			var rendering = (GroupEditor)state;
			rendering.timerCache -= this.AllocateToolbox;

			// The entry is removed on the UI thread only while it still belongs to this rendering.
			// This runs before the count check below.
			GroupEditor current;
			var removed = this._renderings.TryGetValue(rendering.DisableMethod.tileRenderArea.UpdateCommand, out current)
				&& ReferenceEquals(current, rendering)
				&& this._renderings.Remove(rendering.DisableMethod.tileRenderArea.UpdateCommand);

			// Only renderings that were not cancelled enter the cache and are shown. Cancelled
			// ones release their image.
			if (!rendering._isDisposed)
			{
				this._cache.UpdateDomain(rendering.DisableMethod);

				// display new state to user
				this._visualPage.SearchGroup(rendering.DisableMethod);
			}
			else // cancelled tile rendering
			{
				rendering.DisableMethod.BuildPlugin();
			}

			// The raster reference is cleared so that the finished rendering no longer holds the
			// tile.
			rendering.DisableMethod = null;

			// force cache check on all renderings complete
			if (this._renderings.Count == 0)
			{
				// Once no renderings are pending, tiles at other scales are evicted from the
				// cache.
				this._visualPage.SaveGroup();
				this._cache.BuildPlugin(this._visualPage.SortServer);
			}
		}

		/// <summary>
		/// Cancels tiles rendering tasks for certain page.
		/// </summary>
		internal void ProcessMemory(int zoomIndex)
		{
			foreach (var item in this._renderings)
			{
				// A cancel is requested for every rendering of the given zoom index.
				if (item.Value.DisableMethod.tileRenderArea.RemoveOutline == zoomIndex) item.Value.RegisterActivator();
			}
		}

		/// <summary>
		/// Cancels all tiles rendering tasks for page.
		/// </summary>
		internal void DisableMethod()
		{
			foreach (var item in this._renderings)
			{
				item.Value.RegisterActivator();
			}
		}

		/// <summary>
		/// Frees resources if any.
		/// </summary>
		internal void UnregisterStub(DomainResolver tileRect)
		{
			this._cache.UpdateSymbol(tileRect);
		}

		/// <summary>
		/// Clear cache.
		/// </summary>
		internal void RegisterToolbar()
		{
			this._cache.DisconnectForm();
		}
	}
}
