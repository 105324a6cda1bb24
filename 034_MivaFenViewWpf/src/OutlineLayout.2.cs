/*
 * Renders a single tile on a worker thread and reports back on the captured synchronization
 * context. Render reads the tile's AspectSet geometry, so the pixel bounds, page box and tile box
 * must be set first. renderCompleted must be assigned beforehand, because it is posted with this
 * instance when rendering ends. Cancel may be called from another thread while Render runs.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Threading;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf {
	internal class OutlineLayout {
		internal OutlineLayout(ContextList tile, double renderDpi, SynchronizationContext syncContext, Dictionary<object, object> pageCache) {
			// Stored divided by 100, so a value of 150 reaches the tile renderer as 1.5.
			this.renderDpi = renderDpi / 100.0;
			this.tile = tile;
			this.syncContext = syncContext;
			this.pageCache = pageCache;
			this.renderCache = new Dictionary<object, object>();
			this.renderSettingsCopy = new PdfRendererSettings();
		}

		internal ContextList Tile {
			get {
				return this.tile;
			}
			set {
				this.tile = value;
			}
		}

		internal IGraphicRenderer Renderer {
			get {
				return this.renderer;
			}
			set {
				this.renderer = value;
			}
		}

		internal PdfRenderList RenderList {
			get {
				return this.renderInfo;
			}
			set {
				this.renderInfo = value;
			}
		}

		internal PdfRendererSettings Settings {
			get {
				return this.renderSettingsCopy;
			}
			set {
				this.renderSettingsCopy = value;
			}
		}

		internal void Cancel() {
			this.canceling = true;
			// The tile renderer exists only after Render has started, so an earlier Cancel just
			// sets the flag.
			if (this.pageRenderer != null) {
				this.pageRenderer.CancelRendering();
			}
		}

		internal void Render(object state) {
			PdfRenderList renderList = (PdfRenderList)state;
			AspectSet aspect = this.tile.aspect;
			DateTime now = DateTime.Now;
			this.pageRenderer = new PdfTileRenderer(0, 1);
			this.pageRenderer.GraphicRenderer = this.renderer;
			try {
				// The page pixel bounds become a box from (x, y) to (x + width, y + height). The
				// tile's pixel rectangle is passed as left, top, width and height.
				this.pageRenderer.RenderTile(this.tile.aspect.Key, this.tile.Pixels, new BoundingBox(aspect.pagePixelBounds[0], aspect.pagePixelBounds[1], aspect.pagePixelBounds[0] + aspect.pagePixelBounds[2], aspect.pagePixelBounds[1] + aspect.pagePixelBounds[3]), aspect.pageBox, aspect.pageRotation, aspect.tileBox, aspect.pixelLeft, aspect.pixelTop, aspect.pixelRight - aspect.pixelLeft, aspect.pixelBottom - aspect.pixelTop, this.renderDpi, renderList, this.renderCache, this.renderSettingsCopy);
			} catch {
			}
			DateTime.Now.Subtract(now);
			// Reached even when rendering throws, so the completion callback is posted in every
			// case.
			this.syncContext.Post(this.renderCompleted, this);
		}

		internal void Run(object state) {
			// Ignores its argument and renders the stored RenderList, which fits the WaitCallback
			// signature.
			this.Render(this.renderInfo);
		}

		private Dictionary<object, object> renderCache;

		private Dictionary<object, object> pageCache;

		private PdfTileRenderer pageRenderer;

		private double renderDpi;

		internal volatile bool canceling;

		private SynchronizationContext syncContext;

		private ContextList tile;

		internal SendOrPostCallback renderCompleted;

		private IGraphicRenderer renderer;

		private PdfRenderList renderInfo;

		private PdfRendererSettings renderSettingsCopy;
	}
}
