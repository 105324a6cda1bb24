/*
 * Renders one page tile on a worker thread and hands the result back through a captured
 * synchronization context. The constructor fixes the zoom scale and context, and callers set the
 * renderer, render list and settings through the properties. DeployImage reads tile geometry from
 * the queue's current ViewEditor, renders into this layout's cache, then posts the versionMap
 * callback. DeploySelection may run on another thread to raise the volatile flag and cancel the
 * render in flight.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class AssemblyLayout
    {
        /// <summary>
        /// Created once per instance and passed to every RenderTile call, so entries outlive a
        /// single render.
        /// </summary>
        private Dictionary<object, object> renderCache;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double scale;

        /// <summary>
        /// Volatile so that a value set by DeploySelection on one thread is seen by another thread.
        /// </summary>
        internal volatile bool currentPropStore;
        private SynchronizationContext syncContext;
        private EmulatorQueue queue;
        internal SendOrPostCallback versionMap;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings rendererSettings;

        internal AssemblyLayout(EmulatorQueue tileQueue, double zoom, SynchronizationContext context, Dictionary<object, object> resources)
        {
            // Zoom arrives as a percentage: 150 gives a scale of 1.5.
            this.scale = zoom / 100.0F;
            this.queue = tileQueue;
            this.syncContext = context;
            this.sharedResources = resources;
            this.renderCache = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
        }

        internal EmulatorQueue UnregisterDomain
        {
            get
            {
                return this.queue;
            }
            set
            {
                this.queue = value;
            }
        }

        internal IGraphicRenderer SaveTreeNode
        {
            get
            {
                return this.graphicRenderer;
            }
            set
            {
                this.graphicRenderer = value;
            }
        }

        internal PdfRenderList TestStream
        {
            get
            {
                return this.renderList;
            }
            set
            {
                this.renderList = value;
            }
        }

        internal PdfRendererSettings FormatDockingPane
        {
            get
            {
                return this.rendererSettings;
            }
            set
            {
                this.rendererSettings = value;
            }
        }

        internal void DeploySelection()
        {
            this.currentPropStore = true;

            // Stays null until the first DeployImage call, so cancelling before any render does
            // nothing.
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        internal void DeployImage(object state)
        {
            PdfRenderList views = (PdfRenderList)state;

            ViewEditor ve = this.queue.variableHandle;

            // Storing the new renderer in the field is what lets DeploySelection cancel this
            // render.
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                // The first argument is the tile key. messageLength holds x, y, width and height
                // in pixels and becomes corner form: [512, 1024, 512, 512] gives a box from (512,
                // 1024) to (1024, 1536).
                this.tileRenderer.RenderTile(this.queue.variableHandle.ReplaceLine, this.queue.RebuildGroup, new BoundingBox(ve.messageLength[0], ve.messageLength[1], ve.messageLength[0] + ve.messageLength[2], ve.messageLength[1] + ve.messageLength[3]), ve.containerHeader, ve.versionHeader, ve.childGenerator, ve.messageMap, ve.activeGenerator, ve.userDataList - ve.messageMap, ve.nextLock - ve.activeGenerator, this.scale, views, this.renderCache, this.rendererSettings);
            }
            catch
            {
            }

            // This post sits after the try block, so it runs whether or not RenderTile threw.
            syncContext.Post(this.versionMap, this);
        }

        internal void ReplaceLine(object state)
        {
            // Ignores its state argument and renders the list held in TestStream.
            this.DeployImage(this.renderList);
        }
    }
}
