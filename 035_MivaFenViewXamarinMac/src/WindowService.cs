/*
 * Runs one tile render on a worker thread and reports back through a synchronization context. The
 * loader builds it with the tile data and resolution, attaches a renderer and the firstLock
 * callback, and then queues RebuildTreeNode with the page's render list. When rendering ends,
 * normally or by exception, it posts firstLock with itself as state. ExtractAssistant can be
 * called from another thread to set the cancel flag and stop the tile renderer if one exists.
 */
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Xamarin.Mac
{
    class WindowService
    {
        private Dictionary<object, object> items;
        private Dictionary<object, object> sharedCache;
        Rendering.PdfTileRenderer tileRenderer;
        double scale;

        /// <summary>
        /// Cancel flag. It is volatile because ExtractAssistant sets it on the caller's thread and
        /// the loader's callback reads it later.
        /// </summary>
        internal volatile bool colorHandle;

        SynchronizationContext syncContext;
        PluginSettings drawData;
        
		internal SendOrPostCallback firstLock;

        Rendering.Core.IGraphicRenderer graphicRenderer;
        Rendering.PdfRenderList renderList;
        Rendering.PdfRendererSettings settings;

        internal WindowService(PluginSettings drawData, double resolution, SynchronizationContext syncContext, Dictionary<object, object> sharedCache)
        {
            // Resolution is divided by 100, so a resolution of 100 renders at scale 1.0 and 200
            // renders at 2.0.
            this.scale = resolution / 100d;
            this.drawData = drawData;

            this.syncContext = syncContext;

            this.sharedCache = sharedCache;
            this.items = new Dictionary<object, object>();

            settings = new Rendering.PdfRendererSettings();
        }
		
		internal PluginSettings AddForm
        {
            get
            {
                return drawData;
            }
			set
            {
                drawData = value;
            }
        }
		
		internal Rendering.Core.IGraphicRenderer TestLine
		{
			get
			{
				return graphicRenderer;
			}
			set
			{
				graphicRenderer = value;
			}
		}

		internal Rendering.PdfRenderList RebuildDatabase
        {
            get
            {
                return renderList;
            }
			set
			{
				renderList = value;
			}
        }

		internal Rendering.PdfRendererSettings CloneRegistry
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

        internal void ExtractAssistant()
        {
            colorHandle = true;

			if (tileRenderer != null)
			{
				tileRenderer.CancelRendering();
			}
        }

        internal void RebuildTreeNode(object state)
        {
            Rendering.PdfRenderList pageRenderList = (Rendering.PdfRenderList)state;
			AspectManager ap = drawData.activeWrapper;
			
			// The tile renderer is created here on the worker thread. A cancel that arrives
			// earlier finds it null and only sets the flag.
			this.tileRenderer = new Rendering.PdfTileRenderer(0, 1);
			this.tileRenderer.GraphicRenderer = graphicRenderer;

            try
            {
				settings.BackgroundColor = -1;

                // Renders into drawData's pixel buffer. It passes the image bounds built from
                // lastSession, the tile's page rectangle, its pixel origin and size, and the same
                // scale on both axes.
                this.tileRenderer.RenderTile(drawData.activeWrapper.RebuildIcon, drawData.UnregisterOptions, new Rendering.Core.BoundingBox(ap.lastSession[0], ap.lastSession[1], ap.lastSession[0] + ap.lastSession[2], ap.lastSession[1] + ap.lastSession[3]), ap.currentCancel, ap.timerInstance, ap.namesAvailable, ap.nodeLength, ap.propStoreToken - ap.namesAvailable, ap.optionsPosition - ap.nodeLength, scale, scale, pageRenderList, settings);
            }
            catch
            {
            }
            // Posted even after an exception, so the loader always gets the task back and removes
            // it from its table.
            syncContext.Post(firstLock, this);
        }
		
		/// <summary>
		/// Runs the same render, but takes the render list from RebuildDatabase instead of the
		/// state argument.
		/// </summary>
		internal void CleanFile(object state)
        {
			RebuildTreeNode(renderList);
        }
    }
}
