/*
 * Coordinates tile rendering for one view, owning a tile cache, a ClientTable worker and a shared
 * pixel buffer. SelectControl looks up each tile in the cache and collects the ones needing
 * drawing. It sends one request covering their combined bounds. The worker's callbacks, posted
 * through the owner's UI SynchronizationContext, return the tiles to the item and the cache.
 * Dispose waits for the worker thread before releasing the cache.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using MivaFen.Annotations;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class ServerFactory : IDisposable
    {
        private GroupFactory owner;
        private TemplateType tileCache;
        private int[] pixelBuffer;
        private ClientTable tileWorker;
        private uint requestCounter;

        internal ServerFactory(GroupFactory owner)
        {
            this.owner = owner;
            this.tileCache = new TemplateType();
            this.tileWorker = new ClientTable(this);
            this.tileWorker.currentNames += new SendOrPostCallback(this.OnTilesRendered);
            this.tileWorker.caption += new SendOrPostCallback(this.OnTilesDiscarded);
            this.tileWorker.valuesDisposed += new SendOrPostCallback(this.OnRenderingCompleted);
            this.requestCounter = 0;
        }

        internal GroupFactory ShowCondition
        {
            get { return this.owner; }
        }

        internal TemplateType ProcessAssistant
        {
            get { return this.tileCache; }
        }

        internal IGraphicRendererFactory PublishComponent
        {
            get { return this.tileWorker.UpdateWindow; }
            set { this.tileWorker.UpdateWindow = value; }
        }

        internal bool BatchBuildPage
        {
            get { return this.tileWorker.UncheckGroup; }
        }

        /// <summary>
        /// Returns the tiles to show, keyed by tile.ToggleToolbar for tiles needing drawing and by
        /// the caller's key otherwise. A tile already held by pendingTiles is shown but not
        /// requested again.
        /// </summary>
        internal Dictionary<long, ActivatorContext> SelectControl(ActionCollection item, Dictionary<long, ActivatorContext> tiles, SolutionSet pendingTiles, int appearanceIndex, double scaleX, double scaleY)
        {
            Dictionary<long, ActivatorContext> result = new Dictionary<long, ActivatorContext>();
            List<ActivatorContext> tilesToRender = new List<ActivatorContext>();

            foreach (KeyValuePair<long, ActivatorContext> pair in tiles)
            {
                // Gets either the cache's up-to-date tile or the given tile flagged with
                // ProcessRegistry.
                ActivatorContext tile = this.tileCache.BatchBuildPage(pair.Value);

                if (tile.ProcessRegistry)
                {
                    if (!pendingTiles.CopyAddin(pair.Value))
                    {
                        tilesToRender.Add(tile);
                        tile.ViewAspect();
                        pendingTiles.SortAddin(tile);
                    }

                    result.Add(tile.ToggleToolbar, tile);
                }
                else
                {
                    result.Add(pair.Key, tile);
                }
            }

            // At most one worker request per call; nothing is queued when every tile is current or
            // already pending.
            if (tilesToRender.Count > 0)
            {
                ConnectionEditor pageItem = item as ConnectionEditor;

                if (pageItem != null)
                {
                    pageItem.DeletePane();
                }

                int[] bounds = this.ComputeBounds(tilesToRender);
                StubHelper renderData = null;
                PdfRenderList renderList = null;

                // Page items use the page's render list. Annotation items take slot 2 *
                // annotationIndex + appearanceIndex, so annotation 2 with appearance 1 uses slot
                // 5. A set ExtractDisk.FindPage requests annotation-only render data and is
                // cleared once used.
                if (pageItem != null)
                {
                    renderData = this.owner.Document.CleanContext(this.owner.UISyncContext, pageItem.SplitSelection.Page);
                    renderList = renderData.ProcessSelection;
                }
                else
                {
                    PathManager annotationItem = item as PathManager;
                    PdfPage page = annotationItem.ExtractDisk.VisualPage.Page;
                    PdfAnnotation annotation = annotationItem.ExtractDisk.Annotation;
                    int annotationIndex = page.Annotations.IndexOf(annotation);

                    if (annotationItem.ExtractDisk.FindPage)
                    {
                        renderData = this.owner.Document.OrderContext(this.owner.UISyncContext, annotation);
                        annotationItem.ExtractDisk.FindPage = false;
                    }
                    else
                    {
                        renderData = this.owner.Document.CleanContext(this.owner.UISyncContext, page);
                    }

                    renderList = renderData.ShowCondition[2 * annotationIndex + appearanceIndex];
                }

                this.pixelBuffer = this.UpdateWindow(bounds);

                SelectionSettings request = new SelectionSettings(this.owner.UISyncContext, item, tilesToRender, bounds, scaleX, scaleY, renderData, renderList, this.pixelBuffer);
                request.FindPage = appearanceIndex;
                request.UncheckGroup = this.requestCounter++;
                // The snapshot of document id, zoom, dpi and client size is what the worker tests
                // every queued request against.
                this.tileWorker.CleanContext(request, new PdfDocumentView.TeltanexSerializer(this.owner.DocumentID, this.owner.ScaledZoom, this.owner.ScreenDpi, this.owner.AvailableClientSize));
            }

            return result;
        }

        /// <summary>
        /// Runs on the UI context for dropped or uncopied requests. DisposeResource is cleared
        /// first because the cache ignores tiles with that flag set. Tiles with IncreaseToolbar set
        /// are disposed rather than cached.
        /// </summary>
        private void OnTilesDiscarded(object state)
        {
            SelectionSettings request = (SelectionSettings)state;
            request.ListCondition.FindStream(request.UpdateWindow, request.FindPage);

            foreach (ActivatorContext tile in request.UpdateWindow)
            {
                tile.DisposeResource = false;

                if (tile.IncreaseToolbar)
                {
                    tile.Dispose();
                    continue;
                }

                this.tileCache.PublishComponent(tile);
            }

            request.PrintDrive();
        }

        /// <summary>
        /// Runs on the UI context after pixels were copied: clears the flags, disposes
        /// IncreaseToolbar tiles, passes the list to RebuildTeltanex, then empties it.
        /// </summary>
        private void OnTilesRendered(object state)
        {
            SelectionSettings request = (SelectionSettings)state;

            foreach (ActivatorContext tile in request.UpdateWindow)
            {
                tile.ProcessRegistry = false;
                tile.DisposeResource = false;

                if (tile.IncreaseToolbar)
                {
                    tile.Dispose();
                }
            }

            request.ListCondition.RebuildTeltanex(request.UpdateWindow, true, request.FindPage, this.owner.ExtraData);
            request.PrintDrive();
        }

        private void OnRenderingCompleted(object state)
        {
            this.owner.RenderingRequestsCompleted();
        }

        /// <summary>
        /// Sets ProcessRegistry on cached tiles whose CheckPath equals index, so SelectControl
        /// sends them for drawing when next requested.
        /// </summary>
        internal void RegisterMemory(int index)
        {
            this.tileCache.SelectControl(index);
        }

        internal void ListCondition()
        {
            this.tileWorker.OrderContext();
            this.tileCache.PrintDisk();
        }

        /// <summary>
        /// Union of the tiles as {left, top, right, bottom}. Tiles at (0, 0) and (256, 0), each
        /// with NavigateReference and RebuildOptions of 256, give {0, 0, 512, 256}. It is only
        /// called with a non-empty list.
        /// </summary>
        private int[] ComputeBounds(List<ActivatorContext> tiles)
        {
            int left = int.MaxValue;
            int top = int.MaxValue;
            int right = int.MinValue;
            int bottom = int.MinValue;

            foreach (ActivatorContext tile in tiles)
            {
                if (tile.SelectSolution < left)
                {
                    left = tile.SelectSolution;
                }

                if (tile.ToggleActivator < top)
                {
                    top = tile.ToggleActivator;
                }

                if (tile.SelectSolution + tile.NavigateReference > right)
                {
                    right = tile.SelectSolution + tile.NavigateReference;
                }

                if (tile.ToggleActivator + tile.RebuildOptions > bottom)
                {
                    bottom = tile.ToggleActivator + tile.RebuildOptions;
                }
            }

            return new int[] { left, top, right, bottom };
        }

        /// <summary>
        /// Reuses the buffer if it holds width times height ints, otherwise allocates with 256
        /// extra columns and rows. A 512 by 256 region allocates 768 * 512 = 393216 ints.
        /// </summary>
        internal int[] UpdateWindow(int[] bounds)
        {
            int width = bounds[2] - bounds[0];
            int height = bounds[3] - bounds[1];

            if ((this.pixelBuffer == null) || (this.pixelBuffer.Length < (width * height)))
            {
                this.pixelBuffer = new int[(width + 256) * (height + 256)];
            }

            return this.pixelBuffer;
        }

        /// <summary>
        /// Blocks until the worker has left its loop and set the event, then detaches two handlers
        /// and disposes every cached tile.
        /// </summary>
        public void Dispose()
        {
            ManualResetEventSlim stoppedEvent = new ManualResetEventSlim(false);
            this.tileWorker.CleanBuilder(stoppedEvent);
            stoppedEvent.Wait();
            stoppedEvent.Dispose();
            this.tileWorker.currentNames -= new SendOrPostCallback(this.OnTilesRendered);
            this.tileWorker.caption -= new SendOrPostCallback(this.OnTilesDiscarded);
            this.tileWorker = null;
            this.tileCache.Dispose();
        }
    }

}
