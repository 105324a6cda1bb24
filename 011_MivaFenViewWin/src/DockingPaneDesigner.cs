using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents class used for page rendering and character extraction. 
    /// </summary>
    internal class DockingPaneDesigner
    {
       /// <summary>
       /// Guards signalled; every Wait and Pulse on this object pairs with a read or write of that
       /// flag.
       /// </summary>
       private object syncObject;
       /// <summary>
       /// Latches a wake-up: a Pulse sent while the worker is busy is lost, but this flag stays
       /// true, so the worker's next wait returns at once.
       /// </summary>
       private bool signalled;
       private Thread renderingThread;
       private ConcurrentQueue<ActivityHelper> parameterQueue;
       private PdfPageRenderer renderer;
       private List<int[]> assignedDocumentHashCodes;
       /// <summary>
       /// Volatile because another thread writes it and the worker reads it without taking the
       /// lock.
       /// </summary>
       private volatile bool stopConversion;
       private ManualResetEventSlim conversionStoppedEvent;

       /// <summary>
       /// The callback used to render page.
       /// </summary>
       internal SendOrPostCallback renderedCallback;

       /// <summary>
       /// The callback used to update list of assigned document hash codes.
       /// </summary>
       internal SendOrPostCallback updateHashCodesCallback;

       /// <summary>
       /// Initializes a new instance of the <see cref="DockingPaneDesigner"/> class.
       /// </summary>
       internal DockingPaneDesigner()
        {
           parameterQueue = new ConcurrentQueue<ActivityHelper>();

           // Background thread, so it does not keep the process alive. It starts in the
           // constructor and runs until a stop request.
           renderingThread = new Thread(ResolveConfig);
           renderingThread.IsBackground = true;
           renderingThread.Name = VectorStack.OpenNode(239);

           stopConversion = false;
           renderer = null;
           syncObject = new object();
           renderingThread.Start();
        }

       /// <summary>
       /// Signal to start render page bitmap.
       /// </summary>
       internal void FreeConfig(ActivityHelper parameters, List<int[]> assignedDocumentHashCodes)
       {
           // The list is shared by reference. The worker reads this field once per item, so a
           // later call changes the list used for items dequeued after it.
           this.assignedDocumentHashCodes = assignedDocumentHashCodes;

           // pass parameters.
           parameterQueue.Enqueue(parameters);

           // The flag is set under the lock before Pulse. This keeps the signal if the worker has
           // not yet entered Wait.
           lock (syncObject)
           {
               signalled = true;
               Monitor.Pulse(syncObject);
           }
       }

       /// <summary>
       /// Stops the conversion.
       /// </summary>
       /// <param name="resetEvent">The reset event.</param>
       internal void ExitIcon(ManualResetEventSlim resetEvent)
       {
           // Must be stored before the stop flag is raised. The worker calls Set on it after
           // leaving its loop and needs a non-null event.
           conversionStoppedEvent = resetEvent;

           // Interrupts a conversion already running so the worker reaches its stop check sooner.
           PdfPageRenderer currentRenderer = renderer;
           if (currentRenderer != null)
           {
               currentRenderer.StopPageToRenderListConversion();
           }

           // request render page thread to stop.
           stopConversion = true;

           lock (syncObject)
           {
               signalled = true;
               Monitor.Pulse(syncObject);
           }
       }

       /// <summary>
       /// The page rendering thread.
       /// </summary>
       internal void ResolveConfig()
       {
           // Starts true, so the worker checks the queue before it ever waits. It waits only after
           // a dequeue finds nothing.
           bool nonEmpty = true;

           // create rendererSettings.
           PdfRendererSettings rendererSettings = new PdfRendererSettings();
           // 1048576 bytes (1024 × 1024), allocated once per thread and reused for every page.
           rendererSettings.InternalContext.RenderListWorkbuffer = new byte[1048576];
           rendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
           rendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
           // Errors do not abort the conversion. They are read from renderer.RenderingErrors
           // afterwards.
           rendererSettings.ErrorHandling = PdfRenderingErrorHandling.Ignore;

           // create content extraction context used during character extraction.
           PdfContentExtractionContext contentExtractionContext = new PdfContentExtractionContext();

           // Compared by reference to decide when GlobalCache is cleared.
           PdfFixedDocument lastRenderedDocument = null;

           while (true)
           {
               ActivityHelper parameters;

               nonEmpty = parameterQueue.TryDequeue(out parameters);

               if (nonEmpty)
               {
                   // One read of the field, so the whole membership check uses a single list even
                   // if FreeConfig replaces it meanwhile.
                   List<int[]> assignedDocumentHashCodes = this.assignedDocumentHashCodes;

                   // set assigned document hash codes.
                   bool added = RegisterStream(parameters, assignedDocumentHashCodes);

                   // Page not assigned: the view gets its completion markers and is flagged
                   // disposed, so drawing code waiting on it can finish. Nothing is rendered.
                   if (!added)
                   {
                       // add empty render list for rendered page.
                       parameters.AddDomain.AddView();
                       // Goes straight back to the queue. The stop check runs once an item renders
                       // or the queue is empty.
                       continue;
                   }
                   // START page rendering

                   // create PDF page renderer.
                   renderer = new PdfPageRenderer(parameters.GenerateConfig);

                   // clear cache if document changed.
                   if (lastRenderedDocument != parameters.GenerateConfig.Document)
                   {
                       // GlobalCache entries belong to one document, so the cache is emptied
                       // whenever the document object changes.
                       lastRenderedDocument = parameters.GenerateConfig.Document;
                       ((Dictionary<long, object>)rendererSettings.GlobalCache).Clear();
                   }

                   // With no annotation, the request covers the page, every annotation and the
                   // text. Otherwise only that one annotation is converted.
                   if (parameters.AddView == null)
                   {
                       try
                       {
                           // render page with PDF rendering conversion errors ignored.
                           rendererSettings.InternalContext.Data = parameters.AddDomain.ExitSolution;
                           PdfRenderList renderList = renderer.ConvertPageToRenderList(rendererSettings);

                           // Errors were ignored, so the completion marker is appended here by
                           // hand. The caller gets a generic exception instead of the collected
                           // errors.
                           if (renderer.RenderingErrors != null && renderer.RenderingErrors.Length > 0)
                           {
                               // set indicator that there were rendering error during page rendering.
                               PdfRenderNode lastNode = parameters.AddDomain.ExitSolution.Root;

                               while (lastNode.Next != null)
                               {
                                   lastNode = lastNode.Next;
                               }

                               lastNode.Next = new PdfRenderNode(PdfRenderCommand.NotifyPageRenderingCompleted);
                               // The message comes from the stored string table.
                               parameters.FreeConfig = new Exception(VectorStack.OpenNode(1));
                           }
                       }
                       catch (Exception e)
                       {
                           // set page rendering exception.
                           parameters.FreeConfig = e;
                       }

                       // convert annotations to render lists.
                       for (int i = 0; i < parameters.GenerateConfig.Annotations.Count; i++)
                       {
                           // render annotation's normal appearance stream.
                           rendererSettings.InternalContext.Data = parameters.AddDomain.EditResource[2 * i];
                           // Slots come in pairs per annotation: 2*i normal, 2*i+1 rollover.
                           // Annotation 3 uses slots 6 and 7.
                           PdfRenderList annotationRenderList = renderer.ConvertAnnotationToRenderList(parameters.GenerateConfig.Annotations[i], rendererSettings, 0);

                           // render annotation's rollover appearance stream if it available.
                           if (parameters.AddDomain.EditResource[2 * i + 1] != null)
                           {
                               rendererSettings.InternalContext.Data = parameters.AddDomain.EditResource[2 * i + 1];
                               // State argument 1 is the rollover appearance; a null slot means
                               // there is none.
                               annotationRenderList = renderer.ConvertAnnotationToRenderList(parameters.GenerateConfig.Annotations[i], rendererSettings, 1);
                           }
                       }

                       // extract page characters.

                       // create page characters extractor.
                       PdfContentExtractor pageCharacterExtractor = new PdfContentExtractor(parameters.GenerateConfig);

                       // extract all characters on page.
                       parameters.AddDomain.DeploySelection = pageCharacterExtractor.ExtractTextFragments(contentExtractionContext);

                       // clear content extraction context.
                       contentExtractionContext.Clear();
                   }
                   else
                   {
                       // The annotation must be in the page's Annotations list; its position i
                       // selects slots 2*i and 2*i+1.
                       int annotationIndex = parameters.GenerateConfig.Annotations.IndexOf(parameters.AddView);

                       // render annotation's normal appearance stream.
                       rendererSettings.InternalContext.Data = parameters.AddDomain.EditResource[2 * annotationIndex];
                       PdfRenderList annotationRenderList = renderer.ConvertAnnotationToRenderList(parameters.GenerateConfig.Annotations[annotationIndex], rendererSettings, 0);

                       // render annotation's rollover appearance stream if it available.
                       if (parameters.AddDomain.EditResource[2 * annotationIndex + 1] != null)
                       {
                           rendererSettings.InternalContext.Data = parameters.AddDomain.EditResource[2 * annotationIndex + 1];
                           annotationRenderList = renderer.ConvertAnnotationToRenderList(parameters.GenerateConfig.Annotations[annotationIndex], rendererSettings, 1);
                       }
                   }

                   // give the result back to caller.
                   parameters.DeploySelection.Post(renderedCallback, parameters);
                   // Cleared after posting, so a later stop request does not reach a renderer that
                   // has finished.
                   renderer = null;
                   // END page rendering

                   rendererSettings.InternalContext.Data = null;
               }

               // thread have to stop?
               if (stopConversion)
               {
                   // Checked only after a whole item, so a request in progress completes or is
                   // interrupted first.
                   break;
               }

               // wait for the next set of parameters.
               if (!nonEmpty)
               {
                   lock (syncObject)
                   {
                       // The loop handles spurious wake-ups: only a set flag ends the wait.
                       while (!signalled)
                       {
                           Monitor.Wait(syncObject);
                       }
                       // One reset covers any number of enqueues, because the queue is drained
                       // again before the next wait.
                       signalled = false;
                   }

                   // thread have to stop?
                   if (stopConversion)
                   {
                       break;
                   }
               }
           }

           // notify that render page thread stopped.
           conversionStoppedEvent.Set();
       }

       /// <summary>
       /// Checks whether the page hash code is among the assigned document hash codes.
       /// </summary>
       private bool RegisterStream(ActivityHelper parameters, List<int[]> assignedDocumentHashCodes)
       {
           // check if page hash code is assigned.
           bool isFound = false;

           // Compares every entry of every array with the page's GetHashCode. Duplicates do no
           // harm.
           for (int i = 0; i < assignedDocumentHashCodes.Count; i++)
           {
               foreach (int item in assignedDocumentHashCodes[i])
               {
                   if (item == parameters.GenerateConfig.GetHashCode())
                   {
                       isFound = true;
                   }
               }
           }

           // request update of the assigned document hash codes.
           if (!isFound)
           {
               // Posted on the request's context so the caller can refresh the list. This request
               // is dropped.
               parameters.DeploySelection.Post(updateHashCodesCallback, parameters);
           }

           return isFound;
       }
    }
}
