/*
 * Renders one tile on a worker thread and hands the result back to a synchronization context. The
 * owner sets the renderer and callback, then queues ProcessConnection with a render list. The
 * owner may call ToggleVector from another thread to cancel. syncObjectCount is the cancel flag
 * that the callback checks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win {
	class DiskLayout {
		Dictionary<object, object> resourceCache;
		Dictionary<object, object> sharedResources;
		PdfTileRenderer tileRenderer;
		double scale;
		internal volatile bool syncObjectCount;
		SynchronizationContext syncContext;
		DomainStack tileModel;
		internal SendOrPostCallback containerID;
		IGraphicRenderer graphicRenderer;
		PdfRenderList renderList;
		PdfRendererSettings settings;
		internal DiskLayout(DomainStack model, double zoom,
			SynchronizationContext context, Dictionary<object, object> resources) {
			this.scale = zoom/100.0d; tileModel = model;
			syncContext = context; this.sharedResources = resources;
			this.resourceCache = new Dictionary<object, object>(); settings = new PdfRendererSettings();
		}
		internal DomainStack DeployAspect {
			get { return tileModel; }
			set { tileModel = value; }
		}
		internal IGraphicRenderer SelectPane {
			get { return graphicRenderer; }
			set { graphicRenderer = value; }
		}
		internal PdfRenderList HideStub {
			get { return renderList; }
			set { renderList = value; }
		}
		internal PdfRendererSettings LoadMenuItem {
			get { return settings; }
			set { settings = value; }
		}
		internal void ToggleVector() { syncObjectCount = true; 
			// The flag is set even before the renderer exists, so a job cancelled before it starts
			// is still discarded by the callback.
			if(tileRenderer != null) { tileRenderer.CancelRendering(); } }
		internal void ProcessConnection(object state) {
			PdfRenderList list = (PdfRenderList)state; var ah = tileModel.activeUri; var dt = DateTime.Now;
			this.tileRenderer = new PdfTileRenderer(0, 1);
			this.tileRenderer.GraphicRenderer = graphicRenderer;
			try {
				// The bounding box turns lastVersion's x, y, width and height into corners, so 10,
				// 20, 256, 256 becomes 10, 20, 266, 276.
				this.tileRenderer.RenderTile(tileModel.activeUri.TestTeltanex, tileModel.OpenDialog,
					new MivaFen.Rendering.Core.BoundingBox(ah.lastVersion[0], ah.lastVersion[1],
					ah.lastVersion[0] + ah.lastVersion[2], ah.lastVersion[1] + ah.lastVersion[3]),
					ah.containerCache, ah.colorHandle, ah.containerList, ah.pathHandle, ah.currentId,
					ah.lastData - ah.pathHandle, ah.activeNames - ah.currentId, 
					scale, list, this.resourceCache, settings);
			} catch {} DateTime.Now.Subtract(dt);
			// This is posted even when rendering threw, so the owner always hears back and clears
			// its pending entry.
			syncContext.Post(containerID, this);
		}
		internal void TestTeltanex(object state) { ProcessConnection(renderList); }
	}
}
