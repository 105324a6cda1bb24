/*
 * Renders pages on a dedicated background thread. Build queues a ProcessSettings request and
 * releases a semaphore. The worker in SelectGroup drains the queue and skips pages no longer among
 * the visible keys. For each remaining request it renders the page and its annotations, or one
 * annotation, into the request's BuilderProvider, then posts the request back through its
 * SynchronizationContext. ExitView asks the worker to stop, and the worker signals the given event
 * when it ends.
 */
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Wpf;

internal class XmlFileResolver
{
    private Thread workerThread;
    private ConcurrentQueue<ProcessSettings> requests;
    private PdfPageRenderer renderer;
    /// <summary>
    /// Replaced wholesale by each Build call. The worker reads whichever list is current when it
    /// dequeues a request, not the one passed with it.
    /// </summary>
    private List<int[]> visiblePageKeys;
    private volatile bool stopRequested;
    private ManualResetEventSlim stoppedEvent;
    /// <summary>
    /// Each Build and the stop request release it once.
    /// </summary>
    private SemaphoreSlim signal;

    internal SendOrPostCallback fontInitialized;
    internal SendOrPostCallback activeCategory;

    internal XmlFileResolver()
    {
        requests = new ConcurrentQueue<ProcessSettings>();
        workerThread = new Thread(SelectGroup)
        {
            IsBackground = true,
            Name = ReferenceList.ViewDomain(5727)
        };
        stopRequested = false;

        renderer = null;
        signal = new SemaphoreSlim(0);

        workerThread.Start();
    }

    internal void Build(ProcessSettings request, List<int[]> pageKeys)
    {
        visiblePageKeys = pageKeys;
        requests.Enqueue(request);
        signal.Release();
    }

    internal void ExitView(ManualResetEventSlim stoppedEvent)
    {
        // The event is stored before stopRequested is set, so once the worker sees the flag it has
        // an event to signal.
        this.stoppedEvent = stoppedEvent;
        renderer?.StopPageToRenderListConversion();
        stopRequested = true;
        // Wakes a worker blocked in Wait so it can observe the flag.
        var previousCount = signal.Release();
    }

    internal void SelectGroup()
    {
        var rendererSettings = new PdfRendererSettings();
        // The 1 MiB work buffer and the graphic paths are allocated once and reused for every
        // request on this thread.
        rendererSettings.InternalContext.RenderListWorkbuffer = new byte[1024 * 1024];
        rendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
        rendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
        rendererSettings.ErrorHandling = PdfRenderingErrorHandling.ExceptionAndTrace;

        var extractionContext = new PdfContentExtractionContext();

        PdfFixedDocument document = null;
        while (!stopRequested)
        {
            // One drain may handle several requests, so leftover semaphore counts can wake the
            // worker with an empty queue; the loop then simply waits again.
            signal.Wait();

            while (requests.TryDequeue(out var request))
            {
                // Requests still queued when stopping are abandoned.
                if (stopRequested)
                {
                    break;
                }

                var list = visiblePageKeys;
                if (!ToggleStore(request, list))
                {
                    // A skipped page still gets EndPath terminators, so its lists are closed.
                    request.Build.BatchBuildForm();
                    continue;
                }

                renderer = new PdfPageRenderer(request.HideActivity);

                // The global cache is cleared only when the document changes between requests.
                if (document != request.HideActivity.Document)
                {
                    document = request.HideActivity.Document;
                    ((Dictionary<long, object>)rendererSettings.GlobalCache).Clear();
                }

                if (request.BatchBuildForm is null)
                {
                    try
                    {
                        rendererSettings.InternalContext.Data = request.Build.AddDatabase;

                        renderer.ConvertPageToRenderList(rendererSettings);

                        // On rendering errors the page list is terminated here and an error is
                        // recorded, but annotations and text are still processed.
                        if (renderer.RenderingErrors is not null && renderer.RenderingErrors.Length > 0)
                        {
                            var node = request.Build.AddDatabase.Root;
                            for (; node.Next is not null; node = node.Next)
                            {
                            }
                            node.Next = new PdfRenderNode(PdfRenderCommand.EndPath);

                            request.ExitView = new Exception(ReferenceList.ViewDomain(5489));
                        }
                    }
                    catch (Exception exc)
                    {
                        request.ExitView = exc;
                    }

                    for (var index = 0; index < request.HideActivity.Annotations.Count; index++)
                    {
                        // Slot 2*i takes appearance 0 of annotation i, and slot 2*i+1, when
                        // non-null, takes appearance 1. The builder must hold both slots for every
                        // annotation, or indexing throws.
                        rendererSettings.InternalContext.Data = request.Build.ChangeGroup[2 * index];

                        var renderList = renderer.ConvertAnnotationToRenderList(request.HideActivity.Annotations[index], rendererSettings, 0);

                        if (request.Build.ChangeGroup[(2 * index) + 1] is not null)
                        {
                            rendererSettings.InternalContext.Data = request.Build.ChangeGroup[(2 * index) + 1];

                            var renderList1 = renderer.ConvertAnnotationToRenderList(request.HideActivity.Annotations[index], rendererSettings, 1);
                        }
                    }

                    var extractor = new PdfContentExtractor(request.HideActivity);

                    request.Build.CloneXmlFile = extractor.ExtractTextFragments(extractionContext);

                    extractionContext.Clear();
                }
                else
                {
                    // With an annotation set, only that annotation is re-rendered. If it no longer
                    // belongs to the page, nothing is rendered, but the request is still posted.
                    var index = request.HideActivity.Annotations.IndexOf(request.BatchBuildForm);

                    if (index >= 0)
                    {
                        rendererSettings.InternalContext.Data = request.Build.ChangeGroup[2 * index];

                        var renderList = renderer.ConvertAnnotationToRenderList(request.HideActivity.Annotations[index], rendererSettings, 0);

                        if (request.Build.ChangeGroup[(2 * index) + 1] is not null)
                        {
                            rendererSettings.InternalContext.Data = request.Build.ChangeGroup[(2 * index) + 1];

                            var renderList1 = renderer.ConvertAnnotationToRenderList(request.HideActivity.Annotations[index], rendererSettings, 1);
                        }
                    }
                }

                request.CloneXmlFile.Post(fontInitialized, request);

                renderer = null;
                rendererSettings.InternalContext.Data = null;
            }
        }

        // Reached only after ExitView has set the flag, so stoppedEvent is already assigned.
        stoppedEvent.Set();
    }

    private bool ToggleStore(ProcessSettings request, List<int[]> pageKeys)
    {
        var found = false;
        for (var i = 0; i < pageKeys.Count; i++)
        {
            foreach (var key in pageKeys[i])
            {
                // Compares the page's hash code with every key in every list; the scan continues
                // after a match.
                if (key == request.HideActivity.GetHashCode())
                {
                    found = true;
                }
            }
        }
        if (!found)
        {
            request.CloneXmlFile.Post(activeCategory, request);
        }

        return found;
    }
}
