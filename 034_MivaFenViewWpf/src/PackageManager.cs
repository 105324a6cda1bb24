/*
 * Converts PDF pages and their annotations into render lists on a background worker thread.
 * SelectControl records the latest visible page hash codes, queues a request and releases a
 * semaphore. DeployOutline drains the queue and posts filterMap for pages no longer visible. For
 * the rest it rebuilds the whole page plus every annotation, or only the annotation in
 * request.BatchBuildPage, then posts addressInstance. PrintDisk interrupts a running conversion
 * and stops the loop, and the worker sets the caller's event on exit.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class PackageManager
    {
        private volatile bool stopRequested;
        private ConcurrentQueue<SelectionDictionary> requestQueue;
        private Thread workerThread;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Each inner array holds page hash codes; each SelectControl call replaces the whole list,
        /// and the worker reads it at dequeue time.
        /// </summary>
        private List<int[]> visiblePages;
        private SemaphoreSlim requestSignal;
        private ManualResetEventSlim stoppedEvent;
        internal SendOrPostCallback addressInstance, filterMap;
        internal PackageManager()
        {
            this.requestQueue = new ConcurrentQueue<SelectionDictionary>();
            this.workerThread = new Thread(new ThreadStart(this.DeployOutline));
            this.workerThread.IsBackground = true;
            this.workerThread.Name = PackageInvoker.SearchEditor(6397);
            this.stopRequested = false;
            this.pageRenderer = (null);
            this.requestSignal = new SemaphoreSlim(0);
            this.workerThread.Start();
        }

        internal void SelectControl(SelectionDictionary request, List<int[]> visiblePages)
        {
            this.visiblePages = visiblePages;
            this.requestQueue.Enqueue(request);
            this.requestSignal.Release();
        }

        /// <summary>
        /// Asks the renderer of the request in progress, if any, to stop its page conversion before
        /// the stop flag is raised.
        /// </summary>
        internal void PrintDisk(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;

            if (this.pageRenderer != null)
            {
                this.pageRenderer.StopPageToRenderListConversion();
            }

            this.stopRequested = true;
            this.requestSignal.Release();
        }

        internal void DeployOutline()
        {
            // Settings, a 1 MiB work buffer and the graphic paths are created once on the worker
            // thread and reused for every request.
            PdfRendererSettings settings = new PdfRendererSettings();
            settings.InternalContext.RenderListWorkbuffer = new Byte[1048576];
            settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
            settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
            settings.ErrorHandling = PdfRenderingErrorHandling.CollectAllErrors;
            PdfContentExtractionContext extractionContext = new PdfContentExtractionContext();
            PdfFixedDocument currentDocument = null;

            while (!this.stopRequested)
            {
                this.requestSignal.Wait();
                SelectionDictionary request = null;
                while (this.requestQueue.TryDequeue(out request))
                {
                    if (this.stopRequested)
                    {
                        break;
                    }

                    List<int[]> pages = this.visiblePages;

                    // IsPageVisible has already posted filterMap; the render data's BatchBuildPage
                    // is called before the request is skipped.
                    if (!this.IsPageVisible(request, pages))
                    {
                        request.SelectControl.BatchBuildPage();
                        continue;
                    }

                    // The field exposes the current renderer so PrintDisk, on another thread, can
                    // stop it.
                    this.pageRenderer = new PdfPageRenderer(request.PublishComponent);

                    // The global cache is cleared only when the document changes, so pages of one
                    // document share it.
                    if (currentDocument != request.PublishComponent.Document)
                    {
                        currentDocument = request.PublishComponent.Document;
                        settings.GlobalCache.Clear();
                    }

                    if (request.BatchBuildPage == null)
                    {
                        try
                        {
                            settings.InternalContext.Data = request.SelectControl.ProcessSelection;
                            this.pageRenderer.ConvertPageToRenderList(settings);

                            // Collected errors end the page's render list with an EndPage node
                            // appended after its last node and store an exception in PrintDisk. A
                            // thrown exception is stored there instead. Either way, annotations
                            // are still converted.
                            if (this.pageRenderer.RenderingErrors != null)
                            {
                                if (this.pageRenderer.RenderingErrors.Length != 0)
                                {
                                    PdfRenderNode node = request.SelectControl.ProcessSelection.Root;

                                    while (node.Next != null)
                                    {
                                        node = node.Next;
                                    }

                                    node.Next = new PdfRenderNode(PdfRenderCommand.EndPage);
                                    request.PrintDisk = new Exception(PackageInvoker.SearchEditor(6159));
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            request.PrintDisk = exception;
                        }

                        // Annotation i owns slots 2i and 2i+1 in ShowCondition for appearances 0
                        // and 1; slot 2i+1 is filled only when non-null. Annotation 3 uses slots 6
                        // and 7, matching ServerFactory's 2 * index + appearanceIndex.
                        for (int i = 0; i < request.PublishComponent.Annotations.Count; i++)
                        {
                            settings.InternalContext.Data = request.SelectControl.ShowCondition[2 * i];
                            this.pageRenderer.ConvertAnnotationToRenderList(request.PublishComponent.Annotations[i], settings, 0);

                            if (request.SelectControl.ShowCondition[2 * i + 1] != null)
                            {
                                settings.InternalContext.Data = request.SelectControl.ShowCondition[2 * i + 1];
                                this.pageRenderer.ConvertAnnotationToRenderList(request.PublishComponent.Annotations[i], settings, 1);
                            }
                        }

                        PdfContentExtractor extractor = new PdfContentExtractor(request.PublishComponent);
                        request.SelectControl.ProcessAssistant = extractor.ExtractTextFragments(extractionContext);
                        // The extraction context is shared across pages and emptied after each
                        // one.
                        extractionContext.Clear();
                    }
                    else
                    {
                        // IndexOf gives -1 when the annotation is no longer on the page, and then
                        // nothing is redrawn for it.
                        int annotationIndex = request.PublishComponent.Annotations.IndexOf(request.BatchBuildPage);
                        if (annotationIndex >= 0)
                        {
                            settings.InternalContext.Data = request.SelectControl.ShowCondition[2 * annotationIndex];
                            this.pageRenderer.ConvertAnnotationToRenderList(request.PublishComponent.Annotations[annotationIndex], settings, 0);

                            if (request.SelectControl.ShowCondition[2 * annotationIndex + 1] != null)
                            {
                                settings.InternalContext.Data = request.SelectControl.ShowCondition[2 * annotationIndex + 1];
                                this.pageRenderer.ConvertAnnotationToRenderList(request.PublishComponent.Annotations[annotationIndex], settings, 1);
                            }
                        }
                    }

                    // Both branches post addressInstance; clearing the renderer field and the Data
                    // slot keeps neither tied to this page.
                    request.ProcessAssistant.Post(this.addressInstance, request);
                    this.pageRenderer = null;
                    settings.InternalContext.Data = null;
                    request = null;
                }
            }

            this.stoppedEvent.Set();
        }

        /// <summary>
        /// Visible means the page's hash code occurs in any array; the scan does not stop at a
        /// match. A page not found gets filterMap posted here.
        /// </summary>
        private bool IsPageVisible(SelectionDictionary request, List<int[]> visiblePages)
        {
            bool visible = false;

            for (int i = 0; i < visiblePages.Count; i++)
            {
                foreach (int pageHash in visiblePages[i])
                {
                    if (pageHash == request.PublishComponent.GetHashCode())
                    {
                        visible = true;
                    }
                }

            }

            if (!visible)
            {
                request.ProcessAssistant.Post(this.filterMap, request);
            }

            return visible;
        }
    }

}
