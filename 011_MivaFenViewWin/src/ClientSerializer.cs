/*
 * Renders one tile into the pixel array of an AssistantCollection on a worker thread. It then
 * posts generatorDisposed, with itself as state, to the captured SynchronizationContext, whether
 * the render succeeded, failed or was cancelled. ProcessPackage sets the volatile cancel flag
 * currentWrapper and stops the running tile renderer. The receiver reads that flag to decide
 * whether the bitmap is kept.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class ClientSerializer
    {
        private Dictionary<object, object> privateResources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double scale;
        internal volatile bool currentWrapper;
        private SynchronizationContext syncContext;
        private AssistantCollection bitmap;
        internal SendOrPostCallback generatorDisposed;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        internal ClientSerializer(AssistantCollection bitmap, double scale, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            // The incoming scale is divided by 100, so 133.33 becomes 1.333.
            this.scale = scale / 100;
            this.bitmap = bitmap;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            this.privateResources = new Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
        }

        internal AssistantCollection DisposeResource
        {
            get
            {
                return bitmap;
            }
            set
            {
                bitmap = value;
            }
        }

        internal IGraphicRenderer UnregisterResource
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

        internal PdfRenderList SelectNetwork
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

        internal PdfRendererSettings ProcessDeployment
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

        /// <summary>
        /// If the work item has not started yet, tileRenderer is still null and only the flag is
        /// set. The render then runs in full, and the flag decides its fate at completion.
        /// </summary>
        internal void ProcessPackage()
        {
            currentWrapper = true;
            if (tileRenderer != null)
                tileRenderer.CancelRendering();
        }

        internal void PrintOutline(object state)
        {
            PdfRenderList renderList = (PdfRenderList)state;
            ViewStream tag = bitmap.lastReason;
            DateTime startTime = DateTime.Now;
            // Stored in a field so that ProcessPackage, called from another thread, can cancel it.
            this.tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;
            try
            {
                settings.BackgroundColor = -1;
                // filterHeader holds x, y, width and height, which are turned into corner form for
                // the bounding box. The output size is the tile's bounds: firstCaption minus
                // nextManager by previousOutput minus nextGenerator.
                tileRenderer.RenderTile(bitmap.lastReason.PrintOutline, bitmap.UnregisterAddin, new BoundingBox(tag.filterHeader[0], tag.filterHeader[1], tag.filterHeader[0] + tag.filterHeader[2], tag.filterHeader[1] + tag.filterHeader[3]), tag.managerToken, tag.previousId, tag.nextManager, tag.nextGenerator, tag.firstCaption - tag.nextManager, tag.previousOutput - tag.nextGenerator, scale, renderList, settings);
            }
            catch
            {
            }
            TimeSpan duration = DateTime.Now.Subtract(startTime);
            syncContext.Post(generatorDisposed, this);
        }

        /// <summary>
        /// Reruns the render with the list stored in SelectNetwork and ignores the state argument.
        /// </summary>
        internal void ProcessTeltanex(object state)
        {
            PrintOutline(renderList);
        }
    }
}
