/*
 * Renders one tile, the rootSession of a StreamSet, at zoom / 100 on a worker thread. When
 * rendering ends, it posts the reasonCache callback to the captured SynchronizationContext with
 * itself as the argument. Set DeleteStream, the graphic renderer, and LoadAction, the render list,
 * before queuing DeployView. ConnectResource can be called from another thread to cancel a render
 * in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    class PackageManager
    {
        private Dictionary<object, object> renderCache;
        private Dictionary<object, object> sharedCache;
        private PdfTileRenderer tileRenderer;
        private double zoomFactor;
        internal volatile bool optionsInitialized;
        private SynchronizationContext syncContext;
        private StreamSet streamSet;
        internal SendOrPostCallback reasonCache;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;

        #region Methods

        /// <summary>
        /// The zoom arrives as a percentage, so 150 is stored as 1.5.
        /// </summary>
        internal PackageManager(StreamSet streamSet, double zoom, SynchronizationContext syncContext, Dictionary<object, object> cache)
        {
            this.zoomFactor = zoom / 100.0;

            this.streamSet = streamSet;
            this.syncContext = syncContext;
            this.sharedCache = cache;

            this.renderCache = new Dictionary<object, object>();
        }

        /// <summary>
        /// Sets the volatile flag and asks the active renderer to stop. If rendering has not
        /// created a renderer yet, only the flag is set.
        /// </summary>
        internal void ConnectResource()
        {
            optionsInitialized = true;

            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Builds the pixel bounding box from currentColor as x, y, x + width, y + height, with
        /// width and height taken from edges right - left and top - bottom. It then renders with a
        /// new tile renderer. Exceptions from rendering are swallowed, so the callback is always
        /// posted, including after a cancel.
        /// </summary>
        internal void DisconnectAssistant(object state)
        {
            PdfRenderList linksCache = (PdfRenderList) state;

            DriveInvoker linkIndex = streamSet.rootSession;

            DateTime startTime = DateTime.Now;

            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;

            try
            {
                tileRenderer.RenderTile(streamSet.rootSession.ProcessServer,
                    streamSet.UncheckConnection,
                    new BoundingBox(linkIndex.currentColor[0],
                                    linkIndex.currentColor[1],
                                    linkIndex.currentColor[0] + linkIndex.currentColor[2],
                                    linkIndex.currentColor[1] + linkIndex.currentColor[3]),
                    linkIndex.generatorInstance,
                    linkIndex.containerCache,
                    linkIndex.outputID,
                    linkIndex.reasonDisposed,
                    linkIndex.previousVariable,
                    linkIndex.activeWrapper - linkIndex.reasonDisposed,
                    linkIndex.nextLock - linkIndex.previousVariable,
                    zoomFactor,
                    linksCache,
                    this.renderCache);
            }
            catch
            {
            }

            DateTime endTime = DateTime.Now;

            TimeSpan workingProcessTime = endTime.Subtract(startTime);

            syncContext.Post(reasonCache, this);
        }

        /// <summary>
        /// Matches the single object-argument callback shape and ignores its argument, rendering
        /// with the LoadAction list instead.
        /// </summary>
        internal void DeployView(object state)
        {
            DisconnectAssistant(renderList);
        }

        internal StreamSet FreeForm
        {
            get { return streamSet; }
            set { streamSet = value; }
        }

        internal IGraphicRenderer DeleteStream
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList LoadAction
        {
            get { return renderList; }
            set { renderList = value; }
        }
        #endregion
    }
}
