/*
 * Runs one background thread that turns queued page items into render lists for the page and its
 * annotations, then extracts the page's text fragments. ExtractContext queues an item and replaces
 * the list of requested page hashes. The worker drops items whose page is not in the latest list.
 * Results are posted through each item's synchronization context. DisconnectToolbox stops the
 * thread and supplies the event the worker sets on exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Converts PDF pages and their annotations to render lists on a background thread.
    /// </summary>
    internal class DatabaseToken
    {
        #region Classic Code

        private object syncRoot;

        /// <summary>
        /// Set before each Pulse and cleared by the worker after it wakes. If a signal arrives
        /// while the worker is busy, the worker sees true and skips Wait, so the signal is not
        /// lost.
        /// </summary>
        private bool signaled;

        private Thread workerThread;

        private ConcurrentQueue<AssemblyInfo> queue;

        /// <summary>
        /// Holds the current item's renderer so that DisconnectToolbox, running on another thread,
        /// can interrupt a page conversion in progress.
        /// </summary>
        private PdfPageRenderer renderer;

        private List<int[]> requestedPages;

        private volatile bool stopRequested;

        /// <summary>
        /// Assigned in DisconnectToolbox before stopRequested becomes true, so it is in place
        /// whenever the worker exits.
        /// </summary>
        private ManualResetEventSlim stoppedEvent;

        internal SendOrPostCallback previousCaption;

        internal SendOrPostCallback optionsLength;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseToken"/> class. 
        /// </summary>
        internal DatabaseToken()
        {
            this.queue = new ConcurrentQueue<AssemblyInfo>();

            this.workerThread = new Thread(this.AddBuilder);
            this.workerThread.IsBackground = true;
            this.workerThread.Name = ClientToken.ConnectStream(1);

            this.stopRequested = false;
            this.renderer = null;

            this.syncRoot = new object();

            this.workerThread.Start();
        }

        #endregion

        #region Internal Methods

        internal void ExtractContext(AssemblyInfo item, List<int[]> requestedPages)
        {
            // The list is replaced, not merged. The worker reads the latest list for each item it
            // dequeues, so items queued earlier are checked against this newer list.
            this.requestedPages = requestedPages;

            this.queue.Enqueue(item);

            lock (this.syncRoot)
            {
                this.signaled = true;

                Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// Dispose worker thread.
        /// </summary>
        internal void DisconnectToolbox(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;

            if (this.renderer != null)
            {
                this.renderer.StopPageToRenderListConversion();
            }

            this.stopRequested = true;

            lock (this.syncRoot)
            {
                this.signaled = true;

                Monitor.Pulse(this.syncRoot);
            }
        }

        #endregion

        #region private Methods

        internal void AddBuilder()
        {
            bool loopIfNotEmpty = true;

            while (true)
            {
                AssemblyInfo item;
                // The assignment records whether an item was taken. An empty queue leads to the
                // wait below instead of another pass.
                if (loopIfNotEmpty = this.queue.TryDequeue(out item))
                {
                    List<int[]> pages = this.requestedPages;

                    if (!this.IsPageRequested(item, pages))
                    {
                        // The skipped item was already posted through optionsLength. The loop
                        // returns to dequeue without checking for a stop request.
                        item.ClearAssembly.ShowReference();
                        continue;
                    }

                    this.renderer = new PdfPageRenderer(item.SplitContext);

                    PdfRendererSettings settings = new PdfRendererSettings();

                    if (item.ShowReference == null)
                    {
                        try
                        {
                            settings.Data = item.ClearAssembly.IncreaseStream;
                            this.renderer.ConvertPageToRenderList(settings);
                        }
                        catch (System.Exception ex)
                        {
                            // A failed page conversion is stored on the item, and the annotation
                            // and text steps still run.
                            item.ExtractContext = ex;
                        }

                        for (int i = 0; i < item.SplitContext.Annotations.Count; i++)
                        {
                            // Each annotation owns two slots in AttachOutline, i*2 and i*2+1,
                            // rendered with modes 0 and 1. For example, annotation 3 uses slots 6
                            // and 7. The second slot is skipped when it is null.
                            settings.Data = item.ClearAssembly.AttachOutline[i * 2 + 0];
                            PdfRenderList rl0 = this.renderer.ConvertAnnotationToRenderList(item.SplitContext.Annotations[i], settings, 0);

                            if (item.ClearAssembly.AttachOutline[i * 2 + 1] != null)
                            {
                                settings.Data = item.ClearAssembly.AttachOutline[i * 2 + 1];
                                PdfRenderList rl1 = this.renderer.ConvertAnnotationToRenderList(item.SplitContext.Annotations[i], settings, 1);
                            }
                        }

                        PdfContentExtractor extractor = new PdfContentExtractor(item.SplitContext);

                        item.ClearAssembly.BuildPage = extractor.ExtractTextFragments();
                    }
                    else
                    {
                        // Only the given annotation is converted again. The page and its text are
                        // left untouched.
                        int index = item.SplitContext.Annotations.IndexOf(item.ShowReference);

                        settings.Data = item.ClearAssembly.AttachOutline[index * 2 + 0];
                        this.renderer.ConvertAnnotationToRenderList(item.SplitContext.Annotations[index], settings, 0);

                        if (item.ClearAssembly.AttachOutline[index * 2 + 1] != null)
                        {
                            settings.Data = item.ClearAssembly.AttachOutline[index * 2 + 1];
                            this.renderer.ConvertAnnotationToRenderList(item.SplitContext.Annotations[index], settings, 1);
                        }
                    }

                    item.BuildPage.Post(this.previousCaption, item);
                }

                if (this.stopRequested)
                {
                    break;
                }

                if (!loopIfNotEmpty)
                {
                    lock (this.syncRoot)
                    {
                        // signaled is reset under the lock, so the next wait needs a new Pulse.
                        while (!this.signaled)
                        {
                            Monitor.Wait(this.syncRoot);
                        }

                        this.signaled = false;
                    }

                    // A stop that arrives during the wait ends the loop here, and any items still
                    // queued are left unprocessed.
                    if (this.stopRequested)
                    {
                        break;
                    }
                }
            }

            this.stoppedEvent.Set();
        }

        private bool IsPageRequested(AssemblyInfo item, List<int[]> requestedPages)
        {
            bool result = false;

            for (int n = 0; n < requestedPages.Count; n++)
            {
                int[] selectedElements = requestedPages[n];

                // The page matches if its GetHashCode equals any value in any array. The scan
                // continues after a match.
                foreach (int hash in selectedElements)
                {
                    if (hash == item.SplitContext.GetHashCode())
                    {
                        result = true;
                    }
                }
            }

            if (!result)
            {
                item.BuildPage.Post(this.optionsLength, item);
            }

            return result;
        }

        #endregion

        #endregion
    }
}
