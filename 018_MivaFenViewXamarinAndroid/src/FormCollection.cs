/*
 * Runs one tile render job. The constructor turns the scale into a zoom factor. FreeTreeNode is
 * queued on the thread pool with a render list. It builds a PdfTileRenderer and renders the tile
 * into the scope's pixel array. It then posts containerCount with the job itself through the
 * stored SynchronizationContext, whether rendering succeeded or not. LoadStream may cancel from
 * another thread: it sets the volatile flag that the completion handler checks and stops a
 * renderer already created.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Graphics;

using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    class FormCollection
    {
        private Dictionary<object, object> lastNode;
        private Dictionary<object, object> nextReason;

        private PdfTileRenderer captionPosition;
        private double lineInstance;
        /// <summary>
        /// Cancel flag, volatile because it is written and read on different threads.
        /// </summary>
        internal volatile bool variableCollection;

        private SynchronizationContext previousReason;

        private EditorScope childReason;
        /// <summary>
        /// Completion callback; it receives this job as its state.
        /// </summary>
        internal SendOrPostCallback containerCount;
        private IGraphicRenderer keywordsLength;

        private PdfRenderList valuesToken;
        private PdfRendererSettings colorCount;

        internal FormCollection(EditorScope lastNode, double nextReason, SynchronizationContext captionPosition, Dictionary<object, object> lineInstance)
        {
            // e.g. 200 becomes 2.0, used as both the horizontal and the vertical zoom.
            this.lineInstance = nextReason / 100d;

            this.childReason = lastNode;
            this.previousReason = captionPosition;
            this.nextReason = lineInstance;

            this.lastNode = new Dictionary<object, object>();

            colorCount = new PdfRendererSettings();
        }

        internal EditorScope GenerateSymbol
        {
            get { return childReason; }
            set { childReason = value; }
        }

        internal IGraphicRenderer RemoveClient
        {
            get { return keywordsLength; }
            set { keywordsLength = value; }
        }

        internal PdfRenderList EnableActivator
        {
            get { return valuesToken; }
            set { valuesToken = value; }
        }

        internal PdfRendererSettings NavigateDomain
        {
            get { return colorCount; }
            set { colorCount = value; }
        }

        internal void LoadStream()
        {
            variableCollection = true;

            // If cancellation comes before FreeTreeNode has created a renderer, only the flag is
            // set and the result is dropped on completion.
            if (captionPosition != null)
            {
                captionPosition.CancelRendering();
            }
        }

        internal void FreeTreeNode(object lastNode)
        {
            PdfRenderList renderList = (PdfRenderList)lastNode;
            ResourceEditor tileBuffer = this.childReason.captionPosition;

            DateTime startTime = DateTime.Now;

            captionPosition = new PdfTileRenderer(0, 1);
            captionPosition.GraphicRenderer = keywordsLength;

            try
            {
                colorCount.BackgroundColor = -1;

                // The box turns urlLength's x, y, width and height into corners, e.g. {512, 0,
                // 512, 512} gives (512, 0, 1024, 512); output size comes from the tile's edges.
                captionPosition.RenderTile(childReason.captionPosition.UnregisterBitmap, childReason.TestToolbar, new BoundingBox(tileBuffer.urlLength[0], tileBuffer.urlLength[1], tileBuffer.urlLength[0] + tileBuffer.urlLength[2], tileBuffer.urlLength[1] + tileBuffer.urlLength[3]), tileBuffer.parentMessage,
                    tileBuffer.keywordsAvailable, tileBuffer.keywordsLength, tileBuffer.valuesToken, tileBuffer.colorCount - tileBuffer.keywordsLength, tileBuffer.rootOptions - tileBuffer.valuesToken, this.lineInstance, this.lineInstance, renderList, colorCount);
            }
            catch
            { }

            TimeSpan stopTime = DateTime.Now.Subtract(startTime);

            // Reached even after an exception, which the catch swallows, so every queued job
            // reports completion.
            previousReason.Post(containerCount, this);
        }

        /// <summary>
        /// Renders with the list stored in EnableActivator rather than a passed one.
        /// </summary>
        internal void UnregisterBitmap(object lastNode)
        {
            FreeTreeNode(valuesToken);
        }

    }
}
