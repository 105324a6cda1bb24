/*
 * Renders one tile into its ActivityInvoker's pixel buffer on a worker thread, then posts itself
 * to a synchronization context, where the subscribed completion callback runs. Cancelling goes
 * through ResolveRegistry, which sets a volatile flag read by that callback and stops the tile
 * renderer if it already exists. The zoom passed in is divided by 100 before use.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using System.Threading;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DatabaseScope
	{
		Dictionary<object, object> renderingContext;
	
		Dictionary<object, object> renderingSettings;

		PdfTileRenderer renderer;

		double zoom;

		/// <summary>
		/// Cancel flag, volatile because it is set from the calling thread while the render runs on
		/// the pool, and it is read afterwards by the callback.
		/// </summary>
		internal volatile bool lineMap;

		SynchronizationContext receiver;

		ActivityInvoker image;

		internal SendOrPostCallback uriAvailable;

		IGraphicRenderer graphicRenderer;

		PdfRenderList renderList;

		PdfRendererSettings rendererSettings;

		internal DatabaseScope(ActivityInvoker image, double zoom, SynchronizationContext receiver, Dictionary<object, object> renderingSettings)
		{
			this.zoom = zoom / 100;
			this.image = image;
			this.receiver = receiver;
			this.renderingSettings = renderingSettings;
            this.renderingContext = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
		}

		internal ActivityInvoker PublishCommand
		{
			get { return image; }
			set { image = value; }
		}

		internal IGraphicRenderer RegisterDatabase
		{
			get { return graphicRenderer; }
			set { graphicRenderer = value; }
		}
		
		internal PdfRenderList FindLine
		{
			get { return renderList; }
			set { renderList = value; }
		}

        internal PdfRendererSettings RebuildStream
        {
            get { return rendererSettings; }
            set { rendererSettings = value; }
        }

        /// <summary>
        /// If this runs before SplitToolbar creates the renderer, only the flag is set; the render
        /// still runs, but the callback sees the flag and disposes the result.
        /// </summary>
        internal void ResolveRegistry()
        {
            lineMap = true;

            if (renderer != null)
            {
                renderer.CancelRendering();
            }
        }

        /// <summary>
        /// Thread-pool entry point; state must be a PdfRenderList.
        /// </summary>
        internal void SplitToolbar(object state)
        {
            PdfRenderList renderers = (PdfRenderList)state;

            OptionsSite tileInfo = image.messageList;
            System.DateTime t = System.DateTime.Now;
            renderer = new PdfTileRenderer(0, 1);
            renderer.GraphicRenderer = graphicRenderer;

            try
            {
                // categoryList holds x, y, width and height, turned here into corner form, so 0,
                // 512, 512, 300 gives the box from 0, 512 to 512, 812.
                renderer.RenderTile(image.messageList.SortDisk,
                    image.RegisterNetwork,
                    new BoundingBox(tileInfo.categoryList[0], tileInfo.categoryList[1], tileInfo.categoryList[0] + tileInfo.categoryList[2], tileInfo.categoryList[1] + tileInfo.categoryList[3]),//Tile bounding box in destination device coordinates (pixels).
                    tileInfo.generatorEnabled, //PDF page bounding box.
                    tileInfo.versionAvailable, //Page rotation.
                    tileInfo.lastGenerator, //Bounding box used for rendering (PDF user space units).
                    tileInfo.syncObjectEnabled, //x coordinate of the tile in the original rendering.
                    tileInfo.colorList, //y coordinate of the tile in the original rendering.
                    tileInfo.dataAvailable - tileInfo.syncObjectEnabled, //original width in pixels (before scaling).
                    tileInfo.idID - tileInfo.colorList, //original height in pixels (before scaling).
                    zoom, //ZoomFactor.
                    renderers, //PdfRenderList used for rendering.
                    renderingContext, //Rendering settings.
                    this.rendererSettings);// Rendering options.

            }
            catch
            {

            }

            TimeSpan elapsed = System.DateTime.Now.Subtract(t);

            // Because exceptions are swallowed above, the callback is posted whether rendering
            // succeeded or threw.
            receiver.Post(uriAvailable, this);
        }

        /// <summary>
        /// An alternative WaitCallback that ignores its argument and renders with the list stored
        /// through FindLine.
        /// </summary>
        internal void SortDisk(object state)
        {
            SplitToolbar(renderList);
        }
    }
}
