/*
 * Renders one tile of a page into its SolutionScope's pixel array on a worker thread, using a
 * PdfTileRenderer and the page's PdfRenderList. When done, it posts the outputInstance callback
 * with itself as state through the given SynchronizationContext. addressInstance is the
 * cancellation flag. InsertIcon sets the flag and stops a renderer already running, and the
 * completion handler reads it to decide whether to keep or discard the result.
 */
using Android.Graphics;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using System.Threading;
namespace MivaFen.View.Xamarin.Android
{
    class TemplateTree
    {
        Dictionary<object, object> tileCache;
        Dictionary<object, object> sharedResources;
        PdfTileRenderer tileRenderer;
        double scale;
        internal volatile bool addressInstance;
        SynchronizationContext syncContext;
        SolutionScope scope;
        internal SendOrPostCallback outputInstance;
        IGraphicRenderer graphicRenderer;
        PdfRenderList renderList;
        internal TemplateTree(SolutionScope scope, double resolution, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            // Stores resolution / 100 as the render scale; 150 becomes 1.5.
            this.scale = resolution / 100;
            this.scope = scope;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            // A cache private to this task, handed to the tile renderer on each render.
            this.tileCache = new Dictionary<object, object>();
        }
        internal SolutionScope ProcessContext { get { return scope; } set { scope = value; } }
        internal IGraphicRenderer DisableDeployment { get { return graphicRenderer; } set { graphicRenderer = value; } }
        internal PdfRenderList ReplaceResource { get { return renderList; } set { renderList = value; } }
        /// <summary>
        /// If called before IncreasePackage creates the renderer, only the flag is set; the render
        /// still runs, and the handler discards its result because of the flag.
        /// </summary>
        internal void InsertIcon()
        {
            addressInstance = true;
            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }
        /// <summary>
        /// Work-item entry point; state must be the page's PdfRenderList.
        /// </summary>
        internal void IncreasePackage(object state)
        {
            PdfRenderList pageRenderList = (PdfRenderList)state;
            ResourceEditor tile = this.scope.captionToken;
            DateTime startTime = DateTime.Now;
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = graphicRenderer;
            try
            {
                // firstLog holds x, y, width and height, turned here into corner coordinates. The
                // output size is the tile's pixel width and height, so bounds of 256 to 512 by 0
                // to 256 give a 256 by 256 tile.
                this.tileRenderer.RenderTile(this.scope.captionToken.DisposeLine, this.scope.RemoveToolbox,
                    new BoundingBox(tile.firstLog[0], tile.firstLog[1], tile.firstLog[0] + tile.firstLog[2],
                    tile.firstLog[1] + tile.firstLog[3]), tile.captionList, tile.currentName,
                    tile.generatorDisposed, tile.reasonAvailable, tile.queryMap,
                    tile.parentVersion - tile.reasonAvailable, tile.categoryPosition - tile.queryMap, scale, pageRenderList,
                    this.tileCache);
            }
            catch { }
            TimeSpan elapsed = DateTime.Now.Subtract(startTime);
            // Posted even after an exception or a cancellation, so every queued task reaches the
            // completion handler.
            syncContext.Post(outputInstance, this);
        }
        /// <summary>
        /// Ignores its argument and renders from the ReplaceResource render list, which must be set
        /// first.
        /// </summary>
        internal void JoinPath(object state) { IncreasePackage(renderList); }
    }
}
