/*
 * Carries one tile rendering job. It is built on the calling side with the target image, a dpi
 * value, a sync context and shared resources. IncreaseNode runs on a thread-pool thread, renders
 * into the image's ClearBitmap buffer with a PdfTileRenderer, then posts rootQuery with itself to
 * the sync context. RegisterCommand may run on another thread; it sets the volatile lastMessage
 * flag and stops the renderer. The job posts its completion either way, and the handler reads the
 * flag to tell a cancelled job from a finished one.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    class DirectoryType
    {
        private Dictionary<object, object> localResources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        /// <summary>
        /// dpi divided by 100; 150 gives 1.5.
        /// </summary>
        private double zoom;
        /// <summary>
        /// Set by RegisterCommand from another thread and read by the completion handler, hence
        /// volatile.
        /// </summary>
        volatile internal bool lastMessage;

        private SynchronizationContext syncContext;
        private ClientProvider imageInfo;
        /// <summary>
        /// Must be set before the job runs, since IncreaseNode posts it unconditionally.
        /// </summary>
        internal SendOrPostCallback rootQuery;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        internal ClientProvider PrintPath
        {
            get
            {
                return imageInfo;
            }
            set
            {
                imageInfo = value;
            }
        }

        internal IGraphicRenderer DetachRegistry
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

        internal PdfRenderList CopyStream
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

        internal PdfRendererSettings UpdateForm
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

        internal DirectoryType(ClientProvider imageInfo, double dpi, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            this.zoom = dpi / 100;
            this.imageInfo = imageInfo;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            this.localResources = new Dictionary<object, object>();
            settings = new PdfRendererSettings();
        }

        /// <summary>
        /// If rendering has not started yet, tileRenderer is null and only the flag is set; the
        /// completion handler still treats the job as cancelled.
        /// </summary>
        internal void RegisterCommand()
        {
            lastMessage = true;
            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        internal void IncreaseNode(object state)
        {
            PdfRenderList renderingInfo = (PdfRenderList)state;
            GroupSerializer canvasInfo = imageInfo.childPath;
            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;

            try
            {
                // sessionInstance is read as x, y, width and height and turned into corners: {10,
                // 20, 100, 50} gives the box from 10,20 to 110,70.
                tileRenderer.RenderTile(imageInfo.childPath.AddStub, imageInfo.ClearBitmap, new BoundingBox(canvasInfo.sessionInstance[0], canvasInfo.sessionInstance[1], canvasInfo.sessionInstance[0] + canvasInfo.sessionInstance[2], canvasInfo.sessionInstance[1] + canvasInfo.sessionInstance[3]), canvasInfo.valuesAvailable, canvasInfo.nodePosition, canvasInfo.handlerToken, canvasInfo.nextCategory, canvasInfo.versionLength, canvasInfo.lastSession - canvasInfo.nextCategory, canvasInfo.addressPosition - canvasInfo.versionLength, zoom, renderingInfo, this.localResources, settings);
            }
            catch { }

            syncContext.Post(rootQuery, this);
        }

        /// <summary>
        /// Ignores state and runs with the render list stored through CopyStream.
        /// </summary>
        internal void AddStub(object state)
        {
            this.IncreaseNode(renderList);
        }
    }
}
