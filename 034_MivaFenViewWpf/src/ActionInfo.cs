/*
 * Runs one background thread that turns queued render requests into render lists and posts each
 * finished request back to the caller's synchronization context. JoinNode enqueues a request,
 * replaces the visible-page list and pulses a monitor. The worker drains the queue, drops requests
 * whose page is no longer visible, and sleeps on the monitor when the queue is empty.
 * ChangeActivity interrupts any page conversion in progress, sets the stop flag and wakes the
 * worker, which sets the supplied event as it exits. The renderer settings, work buffer and cache
 * belong to the worker thread and are reused across requests.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Concurrent;

namespace MivaFen.View.Wpf
{
    internal class ActionInfo
    {
        /// <summary>
        /// Lock object for the signaled flag, used with Monitor.Wait and Monitor.Pulse.
        /// </summary>
        private object syncRoot;
        /// <summary>
        /// Set under the lock by producers and cleared by the worker after it wakes, so a pulse
        /// sent while the worker is busy is not lost.
        /// </summary>
        private bool signaled;
        private Thread worker;
        private ConcurrentQueue<MenuStack> queue;
        private PdfPageRenderer renderer;
        /// <summary>
        /// Replaced as a whole by each JoinNode call; each array holds PdfPage hash codes that
        /// IsPageVisible compares against.
        /// </summary>
        private List<int[]> visiblePages;
        /// <summary>
        /// Volatile so the worker loop sees a stop request without taking the lock.
        /// </summary>
        private volatile bool stopping;
        private ManualResetEventSlim stoppedEvent;
        /// <summary>
        /// Posted with the request as state: lineLength after a request is processed, parentFilter
        /// when it is dropped because its page is not visible.
        /// </summary>
        internal SendOrPostCallback lineLength;
        internal SendOrPostCallback parentFilter;

        internal ActionInfo()
        {
            this.queue = new ConcurrentQueue<MenuStack>();
            // The thread is started last in the constructor, so the queue and syncRoot already
            // exist when the worker loop first uses them.
            this.worker = new Thread(new ThreadStart(this.QuoteBuilder));
            this.worker.IsBackground = true;
            this.worker.Name = ConditionQueue.RebuildConfig(5652);
            this.stopping = false;
            this.renderer = null;
            this.syncRoot = new object();
            this.worker.Start();
        }

        /// <summary>
        /// Enqueues before signaling, so a worker woken by the pulse finds the item waiting.
        /// </summary>
        internal void JoinNode(MenuStack request, List<int[]> visiblePages)
        {
            this.visiblePages = visiblePages;
            this.queue.Enqueue(request);
            lock (this.syncRoot)
            {
                this.signaled = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// Stores stoppedEvent before setting the stop flag, so the worker has it when it exits.
        /// The renderer field is read into a local because the worker may set it to null at any
        /// moment.
        /// </summary>
        internal void ChangeActivity(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;
            PdfPageRenderer currentRenderer = this.renderer;
            if (currentRenderer != null)
                currentRenderer.StopPageToRenderListConversion();
            this.stopping = true;
            lock (this.syncRoot)
            {
                this.signaled = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// Worker loop. Each pass tries one dequeue; only when the queue is empty does it check the
        /// stop flag and then wait for a signal.
        /// </summary>
        internal void QuoteBuilder()
        {
            bool dequeued = true;
            PdfRendererSettings settings = new PdfRendererSettings();
            // One 1 MB work buffer and two graphic paths are allocated once and reused for every
            // request.
            settings.InternalContext.RenderListWorkbuffer = new byte[1024 * 1024];
            settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
            settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
            // A failed page or annotation conversion still returns a render list rather than only
            // failing.
            settings.ErrorHandling = PdfRenderingErrorHandling.FailPageConversionReturnRenderListAndFailAnnotationConversionReturnRenderList;
            Content.PdfContentExtractionContext extractionContext = new Content.PdfContentExtractionContext();
            PdfFixedDocument document = null;
            while (true)
            {
                MenuStack m;
                // dequeued records whether this pass found work; only an empty queue leads to
                // waiting.
                if (dequeued = this.queue.TryDequeue(out m))
                {
                    List<int[]> k = this.visiblePages;
                    // A hidden page has LoadView called on its target and the request is dropped;
                    // continue goes straight to the next dequeue, so a run of hidden requests is
                    // discarded before the stop flag is checked.
                    if (this.IsPageVisible(m, k) == false)
                    {
                        m.FormatResource.LoadView();
                        continue;
                    }
                    // Publishing the renderer in the field lets ChangeActivity stop this page's
                    // conversion from another thread.
                    this.renderer = new PdfPageRenderer(m.AllocateContext);
                    // The global cache is cleared whenever the document changes, so cached objects
                    // from one document are not reused for another.
                    if (document != m.AllocateContext.Document)
                    {
                        document = m.AllocateContext.Document;
                        ((Dictionary<long, object>)settings.GlobalCache).Clear();
                    }
                    // No annotation means a full-page request: page content, every annotation and
                    // the text fragments. Otherwise only the named annotation is re-rendered.
                    if (m.LoadView == null)
                    {
                        try
                        {
                            settings.InternalContext.Data = m.FormatResource.DeleteConnection;
                            PdfRenderList renderList = this.renderer.ConvertPageToRenderList(settings);
                            // When the renderer reports errors, the loop walks to the last node of
                            // the target's render chain, appends a ClosePath node, and stores an
                            // exception on the request.
                            if (this.renderer.RenderingErrors != null && this.renderer.RenderingErrors.Length > 0)
                            {
                                PdfRenderNode c = m.FormatResource.DeleteConnection.Root;
                                while (c.Next != null)
                                {
                                    c = c.Next;
                                }
                                c.Next = new PdfRenderNode(PdfRenderCommand.ClosePath);
                                m.JoinNode = new Exception(ConditionQueue.RebuildConfig(5414));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is kept on the request instead of thrown, so the
                            // worker thread survives and the posted request carries the failure.
                            m.JoinNode = ex;
                        }
                        // OrderAssistant holds two slots per annotation: slot 2i for pass 0 and
                        // slot 2i+1 for an optional pass 1, run only when that slot is not null.
                        // Annotation 3 uses slots 6 and 7.
                        for (int i = 0; i < m.AllocateContext.Annotations.Count; i++)
                        {
                            settings.InternalContext.Data = m.FormatResource.OrderAssistant[i * 2];
                            PdfRenderList renderList = this.renderer.ConvertAnnotationToRenderList(m.AllocateContext.Annotations[i], settings, 0);
                            if (m.FormatResource.OrderAssistant[i * 2 + 1] != null)
                            {
                                settings.InternalContext.Data = m.FormatResource.OrderAssistant[i * 2 + 1];
                                renderList = this.renderer.ConvertAnnotationToRenderList(m.AllocateContext.Annotations[i], settings, 1);
                            }
                        }
                        // The extraction context is cleared after use so the next page starts from
                        // an empty context.
                        Content.PdfContentExtractor extractor = new Content.PdfContentExtractor(m.AllocateContext);
                        m.FormatResource.PrintResource = extractor.ExtractTextFragments(extractionContext);
                        extractionContext.Clear();
                    }
                    else
                    {
                        // Re-renders one annotation, if it is still on the page; IndexOf returns -1
                        // once it is gone.
                        int z = m.AllocateContext.Annotations.IndexOf(m.LoadView);
                        if (z >= 0)
                        {
                            settings.InternalContext.Data = m.FormatResource.OrderAssistant[z * 2];
                            PdfRenderList renderList = this.renderer.ConvertAnnotationToRenderList(m.AllocateContext.Annotations[z], settings, 0);
                            if (m.FormatResource.OrderAssistant[z * 2 + 1] != null)
                            {
                                settings.InternalContext.Data = m.FormatResource.OrderAssistant[z * 2 + 1];
                                renderList = this.renderer.ConvertAnnotationToRenderList(m.AllocateContext.Annotations[z], settings, 1);
                            }
                        }
                    }
                    // After posting, renderer and Data are reset so ChangeActivity cannot stop a
                    // finished conversion and the next request starts without stale data.
                    m.PrintResource.Post(this.lineLength, m);
                    this.renderer = null;
                    settings.InternalContext.Data = null;
                }
                if (this.stopping)
                {
                    break;
                }
                else if (dequeued == false)
                {
                    lock (this.syncRoot)
                    {
                        // Waiting in a loop on the flag guards against wakeups that arrive without
                        // a signal.
                        while (this.signaled == false)
                        {
                            System.Threading.Monitor.Wait(this.syncRoot);
                        }
                        this.signaled = false;
                    }
                    // Rechecked after waking because ChangeActivity signals through the same flag
                    // as JoinNode.
                    if (this.stopping) break;
                }
            }
            this.stoppedEvent.Set();
        }

        /// <summary>
        /// Matches the request's page by GetHashCode against every entry of every array and scans
        /// them all even after a match. A miss also posts parentFilter for the request before
        /// returning false.
        /// </summary>
        private bool IsPageVisible(MenuStack request, List<int[]> visiblePages)
        {
            bool found = false;
            for (int i = 0; i < visiblePages.Count; i++)
            {
                foreach (int j in visiblePages[i])
                {
                    if (j == request.AllocateContext.GetHashCode())
                    {
                        found = true;
                    }
                }
            }
            if (!found)
            {
                request.PrintResource.Post(this.parentFilter, request);
            }
            return found;
        }
    }
}
