/*
 * Schedules and collects tile rendering for one viewer. Cached tiles come from its TileCache.
 * Missing or outdated tiles are rendered on the thread pool by one TileRenderer per tile ID, and
 * finished tiles are cached and painted. Renderers are tracked by tile ID, so a tile has at most
 * one job running at the current zoom. When the last job finishes, dirty tiles are cleared and
 * cached tiles of other zooms are dropped.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View
{
	internal class TileManager
	{
		private PdfCoreView viewer;
		private TileCache tileCache;

		private Dictionary<int, TileRenderer> runningRenderers;
		private IGraphicRendererFactory graphicRendererFactory;

		internal TileManager(PdfCoreView viewer)
		{
			this.viewer = viewer;
			this.tileCache = new TileCache();
			this.runningRenderers = new Dictionary<int, TileRenderer>();
		}

		internal TileCache TileCache
		{
			get
			{
				return this.tileCache;
			}
		}

		internal IGraphicRendererFactory GraphicRendererFactory
		{
			get
			{
				return this.graphicRendererFactory;
			}
			set
			{
				this.graphicRendererFactory = value;
			}
		}

		internal void StopInvisibleTiles(Dictionary<int, TileDefinition> visibleTiles)
		{
			foreach (KeyValuePair<int, TileRenderer> pair in this.runningRenderers)
			{
				// Renderers are only cancelled here. They leave the running set when their
				// completion arrives.
				if (!visibleTiles.ContainsKey(pair.Key))
				{
					pair.Value.CancelRendering();
				}
			}
		}

		internal TileData GetTile(TileDefinition td, double zoom)
		{
			return this.GetTile(td, zoom, true, true);
		}

		internal TileData GetTile(TileDefinition td, double zoom, bool generateTileIfMissing, bool returnDirtyTile)
		{
			// Any cached tile is returned at once, even at a stale zoom. When generation is
			// allowed and the tile is missing or not at the viewer's current zoom, a render starts
			// if the page's render list is ready. If the list is not ready, page processing is
			// queued instead, and the caller gets only the cached tile or null.
			TileData tileData = this.tileCache.Get(td.ID, zoom, returnDirtyTile);

			if (generateTileIfMissing)
			{
				if (tileData == null || tileData.Zoom != this.viewer.ActualZoom)
				{
					PdfRenderList renderList = this.viewer.Document.GetRenderListForPage(this.viewer, td.ViewerPage.VisualPage.Page);
					if (renderList != null)
					{						
						this.RenderTile(td, renderList);
					}
				}
			}

			return tileData;
		}
				
		internal void RenderTile(TileDefinition tile, PdfRenderList renderList)
		{						
			double zoom = this.viewer.ActualZoom;
	
			TileData tileData = this.tileCache.Get(tile.ID, zoom, true);
			if (tileData == null || tileData.Zoom != zoom)
			{
				if (this.runningRenderers.ContainsKey(tile.ID))
				{
					TileRenderer tc = this.runningRenderers[tile.ID];
					// A job for an older zoom is cancelled and replaced. A job already at this
					// zoom is left running, so the tile is not rendered twice.
					if (tc.Tile.Zoom != zoom)
					{					
						tc.CancelRendering();
						this.runningRenderers.Remove(tile.ID);
					}
				}

				if (!runningRenderers.ContainsKey(tile.ID))
				{
					object[] context = new object[] { this.graphicRendererFactory };

					tileData = new TileData(tile)
					{  
						Bitmap = new int[(tile.X2 - tile.X1) * (tile.Y2 - tile.Y1)], 
						Zoom = zoom,
					};
					tileData.Init(context);

					// The renderer divides this scale by 100: zoom 150 at 96 dpi gives 200 here
					// and 2.0 in the renderer.
					TileRenderer tr = new TileRenderer(tileData, zoom * this.viewer.Dpi / 72.0, this.viewer.UISyncContext, this.viewer.RenderingCache);
					if (this.graphicRendererFactory != null)
					{
						tr.GraphicRenderer = this.graphicRendererFactory.CreateRenderer();
					}

					this.runningRenderers[tile.ID] = tr;
					tr.TileRenderingCompleted += this.OnTileRenderingCompleted;
	
					ThreadPool.QueueUserWorkItem(tr.RenderTile, renderList);
				}
			}
		}	

		private void OnTileRenderingCompleted(object state)
		{		
			TileRenderer tr = (TileRenderer)state;
			
			tr.TileRenderingCompleted -= this.OnTileRenderingCompleted;			
			TileRenderer current;
			// Only the renderer still registered for this ID is removed, so a replaced job that
			// finishes late does not drop the newer one.
			if (this.runningRenderers.TryGetValue(tr.Tile.Definition.ID, out current) && current == tr)
			{
				this.runningRenderers.Remove(tr.Tile.Definition.ID);
			}
			
			if (!tr.Cancelled)
			{
				this.tileCache.Add(tr.Tile);
				this.viewer.PaintRenderedTile(tr.Tile);			
			}
			else
			{
				tr.Tile.Release();
			}

			tr.Tile = null;

			if (this.runningRenderers.Count == 0)
			{				
				this.viewer.ClearDirtyTiles();
				this.tileCache.KeepTilesForZoom(this.viewer.ActualZoom);
			}
		}

		internal void StopTileRenderingForPage(int pageID)
		{
			foreach (KeyValuePair<int, TileRenderer> pair in this.runningRenderers)
			{
				if (pair.Value.Tile.Definition.PageID == pageID)
				{
					pair.Value.CancelRendering();
				}
			}
		}

		internal void CancelRendering()
		{
			foreach (KeyValuePair<int, TileRenderer> pair in this.runningRenderers)
			{
				pair.Value.CancelRendering();
			}		
		}

		internal void DiscardDataForTile(TileDefinition td)
		{
			this.tileCache.Remove(td);
		}

		internal void ClearCache()
		{
			this.tileCache.Clear();
		}
	}
}
