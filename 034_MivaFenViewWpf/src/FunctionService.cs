/*
 * Renders one tile's pixels from a page render list and reports completion through a
 * synchronization context. RegistryOptions creates one instance per tile job, queues
 * UncheckSelection on the thread pool, and receives the instance back through the optionsID
 * callback. RemoveNode marks the job cancelled and stops the tile renderer. The firstFont flag is
 * what the completion handler checks to decide whether to discard the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Function;

namespace MivaFen.View.Wpf
{
    #region FunctionService

    internal class FunctionService
    {
        private Dictionary<object, object> renderCache;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double scale;
        /// <summary>
        /// The cancel flag. It is volatile because RemoveNode sets it from a different thread than
        /// the one doing the rendering.
        /// </summary>
        internal volatile bool firstFont;
        private SynchronizationContext syncContext;
        private DeviceConverter tileBitmap;
        internal SendOrPostCallback optionsID;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList pendingRenderList;
        private PdfRendererSettings settings;

        internal FunctionService(DeviceConverter converter, double dpiZoom, SynchronizationContext context, Dictionary<object, object> resources)
        {
            // RegistryOptions passes zoom * Dpi / 72, so zoom 100 at 96 dpi gives 133.33, which
            // becomes a scale of 1.3333.
            this.scale = dpiZoom / 100;
            this.tileBitmap = converter;
            this.syncContext = context;
            this.sharedResources = resources;

            this.renderCache = new Dictionary<object, object>();

            this.settings = new PdfRendererSettings();
        }

        internal DeviceConverter UncheckMethod
        {
            get { return tileBitmap; }
            set { tileBitmap = value; }
        }

        internal IGraphicRenderer PublishOutline
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList DeleteTemplate
        {
            get { return pendingRenderList; }
            set { pendingRenderList = value; }
        }

        internal PdfRendererSettings ShowTreeNode
        {
            get { return settings; }
            set { settings = value; }
        }

        internal void RemoveNode()
        {
            firstFont = true;

            if (tileRenderer != null)
            {
                // This only reaches a renderer that UncheckSelection has already created. A cancel
                // that comes before that point sets only the flag.
                tileRenderer.CancelRendering();
            }
        }

        internal void UncheckSelection(object state)
        {
            PdfRenderList renderList = (PdfRenderList)state;

            WindowQueue options = this.tileBitmap.addressList;

            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                // The clip box turns colorHeader's x, y, width and height into corner coordinates.
                // The output size is the tile's pixel width and height, and the pixels are written
                // into the converter's buffer.
                tileRenderer.RenderTile(this.tileBitmap.addressList.CleanReference, this.tileBitmap.UpdateCondition, new BoundingBox(options.colorHeader[0], options.colorHeader[1], options.colorHeader[0] + options.colorHeader[2], options.colorHeader[1] + options.colorHeader[3]), options.colorID, options.nameList, options.cancelCount, options.fontEnabled, options.childCancel, options.cancelMap - options.fontEnabled, (int)options.rootTimer - options.childCancel, scale, renderList, this.renderCache, settings);
            }
            catch (Exception)
            {
                // Ignore rendering errors to render fault tolerant.
            }

            // This is posted whether rendering finished, failed or was cancelled, so the handler
            // runs once for each call.
            syncContext.Post(optionsID, this);
        }

        internal void CleanReference(object state)
        {
            // Renders DeleteTemplate, which must be set before this method runs.
            UncheckSelection(pendingRenderList);
        }
    }
    #endregion FunctionService
}
