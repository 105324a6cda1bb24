/*
 * Converts one PDF page into a render list on a worker thread and reports back through a
 * synchronization context. The constructor builds a page renderer and attaches a graphic renderer
 * from the factory when one is given. SavePane runs the conversion unless SortCondition has
 * already cancelled it, then posts variableCount with this instance as its state. The receiver
 * reads LoadVector for the result and RebuildTextFile to learn whether the job was cancelled.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    class AspectOptions
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer renderer;
        /// <summary>
        /// Volatile because SortCondition sets it on one thread while SavePane reads it on the
        /// worker thread.
        /// </summary>
        private volatile bool cancelled;
        private PdfRenderList renderList;
        /// <summary>
        /// Callback posted when SavePane finishes; it receives this AspectOptions instance as its
        /// state.
        /// </summary>
        internal System.Threading.SendOrPostCallback variableCount;
        internal AspectOptions(PdfPage page, SynchronizationContext synCtx, IGraphicRendererFactory grGen)
        {
            this.page = page;
            this.syncContext = synCtx;

            this.renderer = new PdfPageRenderer(page);
            if (grGen != null)
                this.renderer.GraphicRenderer = grGen.CreateRenderer();
        }

        internal PdfPage DetachProject
        {
            get { return page; }
        }

        internal bool RebuildTextFile
        {
            get { return cancelled; }
        }

        internal PdfRenderList LoadVector
        {
            get
            {
                return renderList;
            }
        }

        internal void SavePane(object threadStart)
        {
            if (this.cancelled == false)
            {
                try
                {
                    // Exceptions are swallowed, so a failed conversion leaves renderList at its
                    // previous value, which is null on a fresh instance.
                    this.renderList = renderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }

            // Posted after a cancellation or a failure as well, so the receiver must check
            // RebuildTextFile and whether LoadVector is null.
            this.syncContext.Post(this.variableCount, this);
        }

        internal void SortCondition()
        {
            this.cancelled = true;
            this.renderer.StopPageToRenderListConversion();
        }
    }
}
