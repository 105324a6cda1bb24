/*
 * Runs page-tile rendering on one background thread. Callers queue a TreeNodeSerializer request
 * with OrderImage, which also stores the latest SolutionFactory and wakes the worker through a
 * semaphore. The worker drains the queue and drops requests that no longer match the latest
 * settings or touch nothing visible. It renders the rest into each request's pixel buffer and
 * posts the textFont, posyAttr or widthAttr callback through the request's SynchronizationContext.
 * ViewView stops the worker and hands it an event that the worker sets when it has finished. The
 * three callbacks must be assigned before requests arrive, because the worker posts them as they
 * stand.
 */
using MivaFen.Rendering;
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using System.Threading;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class DatabaseTable
    {
        private ProjectStream lowerBound;

        private Thread upperBound;

        /// <summary>
        /// OrderImage fills this on the caller's thread and only the worker drains it, so the
        /// concurrent queue lets both sides use it without a lock.
        /// </summary>
        private ConcurrentQueue<TreeNodeSerializer> node;

        private PdfRendererSettings offScreenRenderingSettings;


        /// <summary>
        /// Stop flag, set only by ViewView. The worker checks it between requests and after each
        /// wake-up, so a stop takes effect after the current tile and leaves any still-queued
        /// requests unprocessed.
        /// </summary>
        private volatile bool childId;

        private MivaFen.Rendering.Core.IGraphicRendererFactory textColor;

        private PdfTileRenderer offScreenTileRenderer;

        /// <summary>
        /// Supplied by ViewView; setting it is the worker's last step, so a caller can wait on it
        /// for shutdown.
        /// </summary>
        private ManualResetEventSlim depth;

        /// <summary>
        /// Starts at zero, and each Release (one per queued request, one for a stop) lets Wait
        /// return once. The worker empties the whole queue per wake-up, so leftover counts only
        /// cause empty passes.
        /// </summary>
        private SemaphoreSlim nodeSignal;

        private int hashValue;
        private int rotation;

        /// <summary>
        /// Only the latest settings are kept; queued requests are checked against these, not
        /// against the settings current when they were queued.
        /// </summary>
        private PdfDocumentView.SolutionFactory deviceSettings;

        internal SendOrPostCallback textFont;

        internal SendOrPostCallback posyAttr;

        internal SendOrPostCallback widthAttr;

        private bool lineHeight;

        internal DatabaseTable(ProjectStream pageContainer)
        {
            lowerBound = pageContainer;


            node = new ConcurrentQueue<TreeNodeSerializer>();

            offScreenRenderingSettings = new PdfRendererSettings();

            nodeSignal = new SemaphoreSlim(0);


            // The worker reads textColor once at startup, so a factory assigned later reaches the
            // renderer only through the QuoteNode setter.
            upperBound = new Thread(DisconnectOutline);
            upperBound.IsBackground = true;
            upperBound.Name = QueueProvider.DeployAspect(278);
            upperBound.Start();

        }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory QuoteNode
        {
            get { return textColor; }
            set
            {
                textColor = value;
                // The renderer is created on the worker thread and may still be null here; in that
                // case the worker picks the factory up when it starts.
                if (offScreenTileRenderer != null)
                {
                    if (textColor != null)
                        offScreenTileRenderer.GraphicRenderer = textColor.CreateRenderer();
                    else
                        offScreenTileRenderer.GraphicRenderer = null;
                }
            }
        }

        internal bool NavigateAspect
        {
            get { return lineHeight; }
        }

        internal void OrderImage(TreeNodeSerializer data, PdfDocumentView.SolutionFactory info)
        {
            deviceSettings = info;
            // JoinSelection must be non-empty, since index 0 is read without a check.
            hashValue = data.JoinSelection[0].FormatConfig;
            rotation = data.JoinSelection[0].SearchXmlFile;

            node.Enqueue(data);

            // Set before Release, so the busy flag is already true by the time the worker can
            // clear it.
            lineHeight = true;

            nodeSignal.Release();
        }

        internal void ShowDevice()
        {
        }

        internal void ViewView(ManualResetEventSlim info)
        {
            // The event is stored before the flag is raised, so the worker never sees the stop
            // without an event to set; the Release wakes it if it is waiting.
            depth = info;
            childId = true;
            int releaseCount = nodeSignal.Release();
        }

        internal void DisconnectOutline()
        {
            offScreenTileRenderer = new PdfTileRenderer(0, 1);
            offScreenTileRenderer.TileRenderingProgress += DeployTeltanex;
            offScreenTileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
            MivaFen.Rendering.Core.IGraphicRendererFactory graphicFactory = textColor;
            if (graphicFactory != null)
                offScreenTileRenderer.GraphicRenderer = graphicFactory.CreateRenderer();
            SynchronizationContext programSourceContext = null;

            while (!childId)
            {
                nodeSignal.Wait();

                while (true)
                {
                    TreeNodeSerializer tileinfo;
                    if (!node.TryDequeue(out tileinfo))
                        break;

                    // A stop during a batch abandons the remaining queued requests.
                    if (childId)
                        break;

                    programSourceContext = tileinfo.BuildTextFile;

                    PdfDocumentView.SolutionFactory pageRequestInfo = deviceSettings;

                    // When SaveMenu returns false, the request is skipped with no render and no
                    // cleanup here.
                    if (SaveMenu(tileinfo, pageRequestInfo))
                    {
                        ProjectSet blockRenderIndex = tileinfo.JoinActivity;

                        offScreenRenderingSettings.BackgroundColor = (blockRenderIndex.SelectNode) ?
                                                          -1 : 0xFFFFFF;

                        // Render exceptions are swallowed, so a failed tile is still posted and
                        // cleanup still runs.
                        try
                        {
                            // The page box runs from (CopyRegistry, CloneMemory) to that point
                            // plus (BuildGroup, TestTeltanex). QuoteNode holds left, top, right
                            // and bottom; for example {100,50,400,250} gives origin (100,50) and a
                            // 300×200 area.
                            offScreenTileRenderer.RenderTile(-1, tileinfo.ShowDevice, new MivaFen.Rendering.Core.BoundingBox(blockRenderIndex.CopyRegistry, blockRenderIndex.CloneMemory, blockRenderIndex.CopyRegistry + blockRenderIndex.BuildGroup, blockRenderIndex.CloneMemory + blockRenderIndex.TestTeltanex), blockRenderIndex.UnregisterConnection, blockRenderIndex.ViewMethod, tileinfo.QuoteNode[0], tileinfo.QuoteNode[1], tileinfo.QuoteNode[2] - tileinfo.QuoteNode[0], tileinfo.QuoteNode[3] - tileinfo.QuoteNode[1], tileinfo.DeployTeltanex, tileinfo.SaveMenu, tileinfo.OrderImage, offScreenRenderingSettings);


                        }
                        catch
                        {
                        }

                        // NavigateAspect must be non-null here. When its HideBuilder is false, the
                        // buffer goes to the tiles and textFont is posted; otherwise posyAttr is
                        // posted.
                        if (!tileinfo.NavigateAspect.HideBuilder)
                        {

                            CheckTeltanex(tileinfo.ShowDevice, tileinfo.JoinSelection, tileinfo.QuoteNode, true);
                            programSourceContext.Post(textFont, tileinfo);
                        }
                        else
                            programSourceContext.Post(posyAttr, tileinfo);

                        //clean up
                        offScreenTileRenderer.Reset();
                        // Dropping these references stops a posted request from keeping the render
                        // list and command set alive.
                        tileinfo.OrderImage = null;
                        tileinfo.NavigateAspect = null;
                    }
                }

                // Once the queue is empty and no stop is pending, widthAttr is posted once per
                // batch, and only if a request was dequeued; then the busy flag is cleared.
                if (!childId)
                {
                    if (programSourceContext != null)
                        programSourceContext.Post(widthAttr, null);

                    programSourceContext = null;

                    lineHeight = false;
                }
            }

            // depth is non-null here because only ViewView sets childId.
            node = null;
            offScreenTileRenderer.TileRenderingProgress -= DeployTeltanex;
            depth.Set();


            lowerBound = null;
        }

        private void DeployTeltanex()
        {
            bool cancel = childId;
        }

       
        /// <summary>
        /// Returns false without posting anything when the first tile's FormatConfig or
        /// SearchXmlFile differs from NavigateSelection or GenerateTreeNode. Otherwise it checks
        /// whether any tile overlaps the HideBuilder.Width×Height view; if none does, it posts
        /// posyAttr itself and returns false.
        /// </summary>
        private bool SaveMenu(TreeNodeSerializer data, PdfDocumentView.SolutionFactory info)
        {
            if (data.JoinSelection[0].FormatConfig != info.NavigateSelection)
                return false;

            if (data.JoinSelection[0].SearchXmlFile != info.GenerateTreeNode)
                return false;

            bool somethingToRender = false;

            for (int e = 0; e < data.JoinSelection.Count; e++)
            {
                if (data.JoinActivity.ToggleTemplate(data.JoinSelection[e], info.HideBuilder.Width, info.HideBuilder.Height))
                {
                    somethingToRender = true;
                    break;
                }
            }

            if (somethingToRender)
            {
                double byteResult = info.OrderStub;

                // Each tile whose SelectView is false is prepared with AddControl. The designer's
                // Logger is cast to MenuItemEventArgs, which throws for any other type.
                for (int u = 0; u < data.JoinSelection.Count; u++)
                {
                    if (!data.JoinSelection[u].SelectView)
                    {
                        data.JoinSelection[u].AddControl(!data.JoinActivity.SelectNode, byteResult, (MenuItemEventArgs)data.JoinActivity.SplitStore.Logger);
                    }
                }
            }
            else
            {
                // skip this tile rendering but clean the queue
                data.BuildTextFile.Post(posyAttr, data);
            }

            return somethingToRender;
        }

        /// <summary>
        /// Passes each SelectView tile the buffer, its offset inside the draw area and the area
        /// width. A tile at (300,150) in an area starting at (100,50) gets offset (200,100). The
        /// worker passes cached as true, so UnregisterConnection ends up false.
        /// </summary>
        private void CheckTeltanex(int[] underlyingDir, List<DriveList> newTiles, int[] selectedTiles, bool cached)
        {
            int drawLeft = selectedTiles[0];
            int drawTop = selectedTiles[1];
            int drawWidth = selectedTiles[2] - selectedTiles[0];
            int drawHeight = selectedTiles[3] - selectedTiles[1];

            foreach (var pg in newTiles)
            {
                int x = pg.DeleteDrive;
                int y = pg.CleanBuilder;
                int w = pg.PrintPage;
                int h = pg.ResolveProject;

                if (pg.SelectView)
                {
                    pg.FindWindow(underlyingDir, x - drawLeft, y - drawTop, drawWidth);
                }

                pg.UnregisterConnection = !cached;
            }
        }


    }
}
