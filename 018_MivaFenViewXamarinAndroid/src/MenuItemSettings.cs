/*
 * Coordinates tile rendering for a PdfCoreView. Finished tiles live in an ActivatorInfo cache, and
 * in-flight jobs live in a dictionary keyed by tile key. A request checks the cache and, when the
 * tile is missing or at another scale, starts a ContextEventArgs job on the thread pool. Each job
 * posts back to PrintImage on the view's synchronization context. PrintImage moves a finished tile
 * into the cache and notifies the view, or disposes a cancelled one. Cancelling only flags a job;
 * it leaves the job table when its completion arrives.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System.Threading;
    using System.Collections.Generic;

    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    class MenuItemSettings
    {
        private PdfCoreView currentView;
        private ActivatorInfo drawCache;
        private Dictionary<int, ContextEventArgs> buildManager;
        private IGraphicRendererFactory graphicRendererFactory;

        internal MenuItemSettings(PdfCoreView currentView)
        {
            this.currentView = currentView;
            drawCache = new ActivatorInfo();
            buildManager = new Dictionary<int, ContextEventArgs>();
        }

        internal ActivatorInfo ChangePage
        {
            get{ return drawCache; }
        }

        internal IGraphicRendererFactory EditComponent
        {
            get { return graphicRendererFactory; }
            set { graphicRendererFactory = value; }
        }

        /// <summary>
        /// Cancels jobs whose key is absent from loaderTable. The loop only sets flags, so the
        /// dictionary is not changed while it is enumerated.
        /// </summary>
        internal void PrintDockingPane(Dictionary<int, LineLoader> loaderTable)
        {
            foreach (KeyValuePair<int, ContextEventArgs> pair in buildManager)
            {
                if(!loaderTable.ContainsKey(pair.Key))
                {
                    pair.Value.RemoveServer();
                }
            }
        }

        internal MenuItemTree UpdateQueue(LineLoader entry, double resolution)
        {
            return UpdateQueue(entry, resolution, true, true);
        }

        /// <summary>
        /// Returns whatever the cache holds, possibly a tile at an older scale when anyResolution
        /// is true, while a fresh render starts in the background. If the document yields no render
        /// list, no job starts and the result may be null.
        /// </summary>
        internal MenuItemTree UpdateQueue(LineLoader entry, double resolution, bool useLoaderDocScale, bool anyResolution)
        {
            MenuItemTree row = drawCache.ConnectServer(entry.UncheckPane, resolution, anyResolution);

            if (useLoaderDocScale)
            {
                if (row == null || row.sessionSet != currentView.BuildWindow)
                {
                    PdfRenderList renderList = currentView.Document.PrintDockingPane(currentView, entry.SplitXmlFile.containerPosition.Page);
                    if (renderList != null)
                    {
                        FindCommand(entry, renderList);
                    }
                }
            }
            return row;
        }

        internal void FindCommand(LineLoader entry, PdfRenderList renderList)
        {
            double viewScale = currentView.BuildWindow;
            MenuItemTree row = drawCache.ConnectServer(entry.UncheckPane, viewScale, true);
            // A job already running for this key at the current scale is left alone, so repeated
            // requests during rendering start nothing new. A job at an older scale is cancelled
            // and replaced.
            if (row == null || row.sessionSet != viewScale)
            {
                if (buildManager.ContainsKey(entry.UncheckPane))
                {
                    ContextEventArgs thread = buildManager[entry.UncheckPane];
                    if (thread.FindDisk.sessionSet != viewScale)
                    {
                        thread.RemoveServer();
                        bool b = buildManager.Remove(entry.UncheckPane);
                    }
                }

                if (!buildManager.ContainsKey(entry.UncheckPane))
                {
                    object[] options = new object[] { graphicRendererFactory };

                    row = new MenuItemTree(entry);
                    // One int per tile pixel; e.g. a 512 by 512 tile allocates 262144 entries.
                    row.FindCommand = new int[(entry.rootCancel - entry.containerPosition) * (entry.rootReason - entry.messageHandle)];
                    row.sessionSet = viewScale;
                    // A non-null renderer factory makes the tile swap red and blue when its bitmap
                    // is built.
                    row.PrintDockingPane(options);

                    // Passes zoom times dpi over 72, which the job divides by 100 to get its pixel
                    // scale.
                    ContextEventArgs thread = new ContextEventArgs(row, viewScale * currentView.Dpi / 72.0, currentView.ExitDialog, currentView.SaveXmlFile);
                    if (graphicRendererFactory != null)
                    {
                        thread.OpenPackage = graphicRendererFactory.CreateRenderer();
                    }
                    buildManager[entry.UncheckPane] = thread;
                    thread.lineDisposed += PrintImage;
                    ThreadPool.QueueUserWorkItem(thread.CloneDomain, renderList);
                }
            }
        }

        private void PrintImage(object state)
        {
            ContextEventArgs thread = (ContextEventArgs)state;
            thread.lineDisposed -= PrintImage;
            ContextEventArgs current;
            // The job is removed only if the table still maps the key to this same instance, so a
            // newer job started for that key after a cancel is kept.
            bool b = buildManager.TryGetValue(thread.FindDisk.activeTimer.UncheckPane, out current) && ReferenceEquals(current, thread) && buildManager.Remove(thread.FindDisk.activeTimer.UncheckPane);
            // If the job was not cancelled, the tile is cached and the view is told; if it was
            // cancelled, the tile's bitmap is disposed.
            if (!thread.sessionSet)
            {
                drawCache.ReduceOutline(thread.FindDisk);
                currentView.RegisterConfig(thread.FindDisk);
            }
            else
            {
                thread.FindDisk.UpdateQueue();
            }

            thread.FindDisk = null;

            // When the last job ends, the view is notified and cached tiles at any scale other
            // than the current one are purged.
            if (buildManager.Count == 0)
            {
                currentView.DetachStub();
                drawCache.PrintDockingPane(currentView.BuildWindow);
            }
        }

        /// <summary>
        /// Flags the jobs for tiles on the given page index; their completions later remove them
        /// from the table.
        /// </summary>
        internal void TestAction(int pageIndex)
        {
            foreach (KeyValuePair<int, ContextEventArgs> pair in buildManager)
            {
                if (pair.Value.FindDisk.activeTimer.SortResource == pageIndex)
                {
                    pair.Value.RemoveServer();
                }
            }
        }

        internal void FindDisk()
        {
            foreach (KeyValuePair<int, ContextEventArgs> pair in buildManager)
            {
                pair.Value.RemoveServer();
            }
        }

        internal void OpenPackage(LineLoader bitmapRow)
        {
            drawCache.ChangePage(bitmapRow);
        }

        internal void RebuildIcon()
        {
            drawCache.EditComponent();
        }
    }
}
