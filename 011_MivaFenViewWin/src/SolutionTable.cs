/*
 * Runs a background thread that turns queued PathInvoker requests into render lists for a page or
 * a single annotation, and extracts the page's text. Each finished request is posted back on its
 * SynchronizationContext. ExtractMemory enqueues a request together with the latest set of visible
 * page hashes. Requests for pages no longer visible are skipped and reported through
 * activeContainer. The idle wait uses the same signaled flag and monitor pulse as ImageLoader, and
 * TestControl stops the thread, interrupting any conversion in progress.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Content;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    internal class SolutionTable
    {
        #region Fields

        private object syncRoot;
        private bool signaled;
        private System.Threading.Thread workerThread;
        private ConcurrentQueue<PathInvoker> queue;

        /// <summary>
        /// Non-null only while a request is being converted, which lets TestControl interrupt it
        /// from another thread.
        /// </summary>
        private MivaFen.Rendering.PdfPageRenderer currentRenderer;

        /// <summary>
        /// Replaced on every ExtractMemory and read by the worker at dequeue time, so visibility is
        /// judged against the newest list, not the one sent with the request.
        /// </summary>
        private List<int[]> visiblePages;
        private volatile bool stopRequested;

        private ManualResetEventSlim stoppedEvent;

        /// <summary>
        /// captionInitialized is posted after a request is processed; activeContainer is posted for
        /// a request skipped as not visible.
        /// </summary>
        internal System.Threading.SendOrPostCallback captionInitialized;
        internal System.Threading.SendOrPostCallback activeContainer;

        #endregion

        #region Contructors

        internal SolutionTable()
        {
            this.queue = new System.Collections.Concurrent.ConcurrentQueue<PathInvoker>();
            this.workerThread = new Thread(Build);
            this.workerThread.IsBackground = true;
            this.workerThread.Name = DatabaseDesigner.NavigateActivity(1);
            this.stopRequested = false;
            this.currentRenderer = null;

            this.syncRoot = new object();

            this.workerThread.Start();
        }

        #endregion

        #region Methods

        internal void ExtractMemory(PathInvoker request, List<int[]> visiblePages)
        {
            this.visiblePages = visiblePages;
            queue.Enqueue(request);
            lock (this.syncRoot)
            {
                this.signaled = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// The event must be stored before stopRequested is set, because the worker sets it right
        /// after leaving its loop.
        /// </summary>
        internal void TestControl(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;

            if (this.currentRenderer != null)
            {
                this.currentRenderer.StopPageToRenderListConversion();
            }

            stopRequested = true;

            lock (this.syncRoot)
            {
                signaled = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        internal void Build()
        {
            bool dequeued = true;
            var settings = new MivaFen.Rendering.PdfRendererSettings();
            // A 1 MiB work buffer and two graphic paths are created once and reused for every
            // request on this thread.
            settings.InternalContext.RenderListWorkbuffer = new byte[1048576];
            settings.InternalContext.ParsingGraphicPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
            settings.InternalContext.RenderingGraphicPath = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
            // ThrowException makes page conversion errors surface as exceptions, which the page
            // step catches and stores on the request.
            settings.ErrorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException |
                              MivaFen.Rendering.PdfRenderingErrorHandling.ExcludeInvalidAnnotations;

            var extractionContext = new MivaFen.Content.PdfContentExtractionContext();

            PdfFixedDocument currentDocument = null;
            while (true)
            {
                PathInvoker request;
                if (dequeued = queue.TryDequeue(out request))
                {
                    var pages = this.visiblePages;

                    if (!this.IsPageVisible(request, pages))
                    {
                        // A skipped request still gets JoinBuilder.ReduceMemory called, and
                        // IsPageVisible has already posted activeContainer for it.
                        request.JoinBuilder.ReduceMemory();
                        continue;
                    }

                    this.currentRenderer = new PdfPageRenderer(request.AddOutline);
                    // The global cache is cleared only when the document changes between
                    // consecutive requests, so pages of the same document share it.
                    if (currentDocument != request.AddOutline.Document)
                    {
                        currentDocument = request.AddOutline.Document;
                        settings.GlobalCache.Clear();
                    }

                    // A null ReduceMemory means the whole page: its content, every annotation and
                    // its text. Otherwise only that one annotation is converted again.
                    if (request.ReduceMemory == null)
                    {
                        try
                        {
                            // InternalContext.Data selects the target of the next conversion; page
                            // content goes into JoinBuilder.DisconnectComponent.
                            settings.InternalContext.Data = request.JoinBuilder.DisconnectComponent;
                            this.currentRenderer.ConvertPageToRenderList(settings);
                        }
                        catch (Exception ex)
                        {
                            request.ExtractMemory = ex;
                        }

                        // AllocateRegistry holds two slots per annotation: background at 2i and
                        // foreground at 2i+1. The foreground is converted only when its slot is
                        // non-null. Example: annotation 3 uses slots 6 and 7.
                        for (int i = 0; i < request.AddOutline.Annotations.Count; i++)
                        {
                            settings.InternalContext.Data = request.JoinBuilder.AllocateRegistry[i*2];
                            this.currentRenderer.ConvertAnnotationToRenderList(request.AddOutline.Annotations[i], settings,
                                PdfAnnotationDrawingLayer.Background);

                            if (request.JoinBuilder.AllocateRegistry[i*2 + 1] != null)
                            {
                                settings.InternalContext.Data = request.JoinBuilder.AllocateRegistry[i*2 + 1];
                                this.currentRenderer.ConvertAnnotationToRenderList(request.AddOutline.Annotations[i], settings,
                                    PdfAnnotationDrawingLayer.Foreground);
                            }

                        }

                        var extractor = new PdfContentExtractor(request.AddOutline);
                        request.JoinBuilder.LoadRegistry = extractor.ExtractTextFragments(extractionContext);
                        // The extraction context is reused between pages, so it is cleared after
                        // each one.
                        extractionContext.Clear();
                    }
                    else
                    {
                        // IndexOf maps the annotation to its slot pair, using the same 2i and 2i+1
                        // layout as the full-page path.
                        int annotationIndex = request.AddOutline.Annotations.IndexOf(request.ReduceMemory);

                        settings.InternalContext.Data = request.JoinBuilder.AllocateRegistry[annotationIndex*2];

                        this.currentRenderer.ConvertAnnotationToRenderList(request.AddOutline.Annotations[annotationIndex], settings,
                            PdfAnnotationDrawingLayer.Background);

                        if (request.JoinBuilder.AllocateRegistry[annotationIndex*2 + 1] != null)
                        {
                            settings.InternalContext.Data = request.JoinBuilder.AllocateRegistry[annotationIndex*2 + 1];
                            this.currentRenderer.ConvertAnnotationToRenderList(request.AddOutline.Annotations[annotationIndex], settings,
                                PdfAnnotationDrawingLayer.Foreground);
                        }
                    }

                    // Posted for every request that passed the visibility check, even when page
                    // conversion threw and ExtractMemory holds the exception.
                    request.LoadRegistry.Post(this.captionInitialized, request);
                    this.currentRenderer = null;
                    // Cleared so the settings keep no reference to this request's data while idle.
                    settings.InternalContext.Data = null;
                }

                if (stopRequested)
                {
                    break;
                }

                // Only waits when the queue was empty; after a processed request it goes straight
                // back to dequeue.
                if (!dequeued)
                {
                    lock (syncRoot)
                    {
                        while (!signaled)
                        {
                            System.Threading.Monitor.Wait(syncRoot);
                        }
                        signaled = false;
                    }
                    
                    if (stopRequested)
                    {
                        break;
                    }
                }
            }

            this.stoppedEvent.Set();
        }

        /// <summary>
        /// Compares the page's GetHashCode with every value in every array, and any match counts as
        /// visible. When nothing matches, activeContainer is posted here before returning false.
        /// </summary>
        private bool IsPageVisible(PathInvoker request, List<int[]> visiblePages)
        {
            var found = false;
            for (int i = 0; i < visiblePages.Count; i++)
            {
                foreach (var pageHash in visiblePages[i])
                {
                    if (pageHash == request.AddOutline.GetHashCode())
                    {
                        found = true;
                    }
                }
            }

            if (!found)
            {
                request.LoadRegistry.Post(this.activeContainer, request);
            }

            return found;
        }
        #endregion
    }
}
