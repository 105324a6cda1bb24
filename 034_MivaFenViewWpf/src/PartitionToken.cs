/*
 * Connects the view to the tile cache and the background renderer. FormatResource maps the tiles
 * to be shown to result tiles: cached tiles that are still current are reused, and the rest are
 * gathered into one render request over their combined bounds. That request goes to MemoryManager
 * with a snapshot of the view state. The worker posts back to OnRegionRendered or OnRegionSkipped,
 * which redraw the tiles and return them to the cache, and OnQueueDrained tells the owner all
 * requests are done. Dispose stops the worker and waits for it before disposing the cache.
 */
namespace MivaFen.View.Wpf
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Threading;
    using global::MivaFen.Rendering;
    using global::MivaFen.Rendering.Core;
    internal class PartitionToken : IDisposable
    {
        /// <summary>
        /// The counter grows once per submitted request and wraps after uint.MaxValue in the
        /// default unchecked context.
        /// </summary>
        private uint requestCounter;
        private MemoryManager renderManager;
        private ConditionLayout owner;
        private DriveService tileCache;
        /// <summary>
        /// The buffer is kept between requests so AllocateComponent can reuse it.
        /// </summary>
        private int[] pixelBuffer;
        internal PartitionToken(ConditionLayout owner)
        {
            this.owner = owner;
            tileCache = new DriveService();
            renderManager = new MemoryManager(this);
            renderManager.RegionRendered += OnRegionRendered;
            renderManager.RegionSkipped += OnRegionSkipped;
            renderManager.QueueDrained += OnQueueDrained;
            requestCounter = 0;
        }
        internal ConditionLayout OrderAssistant => owner;

        internal DriveService PrintResource => tileCache;

        internal IGraphicRendererFactory AllocateContext
        {
            get => renderManager.CheckClient;
            set => renderManager.CheckClient = value;
        }
        internal bool LoadView => renderManager.DetachDomain;

        internal Dictionary<long, AssistantOptions> FormatResource(Dictionary<long, AssistantOptions> pdfRenderElements, PackageInfo tileSet, int targetPage, double virtualPageSizeX, double virtualPageSizeY)
        {
            Dictionary<long, AssistantOptions> result = new Dictionary<long, AssistantOptions>();
            List<AssistantOptions> dragQuadList = new List<AssistantOptions>();
            //stage I identify what has changed
            foreach (KeyValuePair<long, AssistantOptions> item in pdfRenderElements)
            {
                // A current cached tile is taken out of the cache and returned as is. It is only
                // cached again if a later render request includes it.
                AssistantOptions dragQuad = this.tileCache.LoadView(item.Value);
                if (!dragQuad.CloseTreeNode)
                {
                    result.Add(item.Key, dragQuad);
                    continue;
                }

                // Tiles already in the tile set are not queued again. They are still returned,
                // keyed by the input key.
                if (tileSet.DeleteBookmark(item.Value) == false)
                {
                    // Adding the tile to the tile set here means a repeat of it in
                    // pdfRenderElements is not queued a second time.
                    dragQuadList.Add(dragQuad);
                    dragQuad.IncreaseComponent();
                    tileSet.DeployPartition(dragQuad);
                }
                result.Add(item.Key, dragQuad);
            }

            //stage II update output bitmap
            if (dragQuadList.Count > 0)
            {
                // Only the first queued tile is inspected, and all queued tiles are rendered with
                // the document and render list chosen from it.
                DialogSettings settings = dragQuadList[0].ClearXmlFile as DialogSettings;
                if (settings != null)
                    settings.OrderPartition();

                int[] regionSize = GetRegionBounds(dragQuadList);
                EmulatorSet document;

                PdfRenderList renderList;
                if (settings != null)
                {
                    document = this.owner.Document.ExtractIcon(this.owner.UISyncContext, settings.RegisterTreeNode.Page);
                    renderList = document.DeleteConnection;
                }
                else
                {
                    ConditionStream stream = dragQuadList[0].ClearXmlFile as ConditionStream;
                    PdfPage page = stream.SearchServer.VisualPage.Page;
                    var annotation = stream.SearchServer.Annotation;
                    var index = page.Annotations.IndexOf(annotation);
                    // The flag makes one request render the annotation's data; after it is
                    // cleared, later requests use the page data.
                    if (stream.SearchServer.TestDialog)
                    {
                        document = this.owner.Document.DeleteFile(this.owner.UISyncContext, annotation);
                        stream.SearchServer.TestDialog = false;
                    }
                    else
                        document = this.owner.Document.ExtractIcon(this.owner.UISyncContext, page);

                    // The list holds two entries per annotation, offset by the target page. For
                    // annotation index 3 and target page 1, the index is 7.
                    renderList = document.OrderAssistant[2 * index + targetPage];
                }

                this.pixelBuffer = AllocateComponent(regionSize);

                PartitionResolver requestToken = new PartitionResolver(owner.UISyncContext, dragQuadList, regionSize, virtualPageSizeX, virtualPageSizeY, document, renderList, this.pixelBuffer);
                requestToken.OpenStore = targetPage;
                requestToken.UnregisterProcess = requestCounter++;

                // This snapshot replaces the earlier one in MemoryManager, so requests still
                // queued from before are checked against it.
                renderManager.IncreaseDomain(requestToken, new PdfDocumentView.ActivatorHelper(owner.DocumentID, owner.ScaledZoom, owner.ScreenDpi, owner.AvailableClientSize));
            }

            return result;
        }

        /// <summary>
        /// Skipped tiles keep the HideNode and CloseTreeNode flags set by LoadView, so tiles marked
        /// on a cache miss are not stored by AllocateContext.
        /// </summary>
        private void OnRegionSkipped(object state)
        {
            PartitionResolver requestToken = (PartitionResolver)state;

            //stage III redraw canvas
            requestToken.QuoteBuilder[0].ClearXmlFile.PrintPath(requestToken.QuoteBuilder, requestToken.OpenStore);

            //stage IV cache redrawn areas
            tileCache.PrintResource(requestToken.QuoteBuilder);
        }

        private void OnRegionRendered(object state)
        {
            PartitionResolver requestToken = (PartitionResolver)state;

            //stage III redraw canvas
            foreach (var item in requestToken.QuoteBuilder)
            {
                // Clearing the flags lets AllocateContext cache these tiles, and a later LoadView
                // returns them without rendering again.
                item.CloseTreeNode = false;
                item.HideNode = false;
            }
            requestToken.QuoteBuilder[0].ClearXmlFile.JoinXmlFile(requestToken.QuoteBuilder, true, requestToken.OpenStore, owner.ExtraData);

            //stage IV cache redrawn areas
            tileCache.PrintResource(requestToken.QuoteBuilder);
        }
        private void OnQueueDrained(object state)
        {
            owner.RenderingRequestsCompleted();
        }

        internal void UnregisterProcess(int key)
        {
            tileCache.FormatResource(key);
        }
        internal void ExtractIcon()
        {
            tileCache.JoinNode();
        }
        /// <summary>
        /// Builds the union of the tile rectangles as left, top, right, bottom. Tiles at (0,0) and
        /// (256,0), each 256 by 256, give {0,0,512,256}. It is called only with a non-empty list;
        /// an empty one would return MaxValue and MinValue.
        /// </summary>
        private int[] GetRegionBounds(List<AssistantOptions> dragQuadList)
        {
            int dragQuadListLeft = int.MaxValue;
            int dragQuadListTop = int.MaxValue;
            int dragQuadListRight = int.MinValue;
            int dragQuadListBottom = int.MinValue;
            foreach (var item in dragQuadList)
            {
                if (item.IncreaseFile < dragQuadListLeft)
                    dragQuadListLeft = item.IncreaseFile;

                if (item.DisposeProcess < dragQuadListTop)
                    dragQuadListTop = item.DisposeProcess;

                if (item.IncreaseFile + item.JoinVector > dragQuadListRight)
                    dragQuadListRight = item.IncreaseFile + item.JoinVector;

                if (item.DisposeProcess + item.NavigateDialog > dragQuadListBottom)
                    dragQuadListBottom = item.DisposeProcess + item.NavigateDialog;
            }
            return new int[] { dragQuadListLeft, dragQuadListTop, dragQuadListRight, dragQuadListBottom }; 
        }
        internal int[] AllocateComponent(int[] regionSize)
        {
            int regionWidth = regionSize[2] - regionSize[0];
            int regionHeight = regionSize[3] - regionSize[1];
            // A 300 by 200 region needs 60000 ints. If the buffer is smaller, a new one of 556 by
            // 456, that is 253536 ints, is made, so later regions up to 256 larger in each
            // direction reuse it.
            if (pixelBuffer == null || pixelBuffer.Length < regionWidth * regionHeight)
            {
                    pixelBuffer = new int[(regionWidth + 256) * (regionHeight + 256)];
            }
            return pixelBuffer;
        }

        #region IDisposable Members
        public void Dispose()
        {
            // The calling thread blocks until the worker leaves its loop and sets the event;
            // requests still queued are not rendered.
            ManualResetEventSlim disposeEvent = new ManualResetEventSlim(false);
            renderManager.ConnectPartition(disposeEvent);

            disposeEvent.Wait();
            disposeEvent.Dispose();

            renderManager.RegionRendered -= OnRegionRendered;
            renderManager.RegionSkipped -= OnRegionSkipped;
            renderManager = null;

            // Disposing the cache also disposes every tile still held in it.
            tileCache.Dispose();
        }
        #endregion
    }
}
