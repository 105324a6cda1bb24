/*
 * Runs a background thread that turns queued page jobs into render lists: the whole page plus each
 * annotation, or a single annotation when the job names one. Convert stores the latest list of
 * neighbour hash arrays and enqueues the job. The thread skips jobs whose page hash is not in that
 * list, converts the rest with a PdfPageRenderer, and posts doneCallback through the job's
 * RegisterSymbol. Stop asks any running conversion to stop, sets the shutdown flag and wakes the
 * thread, which sets the given event on exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen;

namespace MivaFen.View.Wpf
  {
  internal class PackageLoader
    {
    private Thread worker;
    private ConcurrentQueue<ServerCollection> jobQueue;
    private PdfPageRenderer ptrSet;
    private List<int[]> neightbourBoundingBoxes;
    private volatile bool shutdown;
    private ManualResetEventSlim manualResetEventSlim;
    private SemaphoreSlim processSemaphoreSlim;
    internal SendOrPostCallback doneCallback;
    internal SendOrPostCallback notDuplicatedCallback;

    internal PackageLoader()
      {
      this.jobQueue = new ConcurrentQueue<ServerCollection>();
      this.worker = new Thread(this.WorkerThreadFunc);
      this.worker.IsBackground = true;
      this.worker.Name = "PDF Page to Package Converting";
      this.shutdown = false;
      this.ptrSet = null;
      this.processSemaphoreSlim = new SemaphoreSlim(0);
      this.worker.Start();
      }

    internal void Convert(ServerCollection node, List<int[]> conversionAreas)
      {
      // Shared by all queued jobs: the worker reads this when a job is dequeued, so a later call
      // changes the filter for jobs already queued.
      this.neightbourBoundingBoxes = conversionAreas;
      this.jobQueue.Enqueue(node);
      this.processSemaphoreSlim.Release();
      }

    internal void Stop(ManualResetEventSlim manualResetEventSlim)
      {
      this.manualResetEventSlim = manualResetEventSlim;

      // Read once into a local because the worker sets the field to null after each job.
      PdfPageRenderer renderer = this.ptrSet;
      if (renderer != null)
        renderer.StopPageToRenderListConversion();

      this.shutdown = true;
      this.processSemaphoreSlim.Release();
      }

    internal void WorkerThreadFunc()
      {
      PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
      // One 1048576-byte (1 MiB) work buffer and both graphic paths are created once and reused
      // for every job on this thread.
      pdfRendererSettings.InternalContext.RenderListWorkbuffer = new byte[1048576];
      pdfRendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
      pdfRendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
      pdfRendererSettings.ErrorHandling = PdfRenderingErrorHandling.All;
      PdfContentExtractionContext extractionContext = new PdfContentExtractionContext();
      PdfFixedDocument currentDocument = null;

      while (this.shutdown == false)
        {
        this.processSemaphoreSlim.Wait();

        while (true)
          {
          ServerCollection node;
          if (this.jobQueue.TryDequeue(out node) && this.shutdown == false)
            {
            List<int[]> boundingBoxes = this.neightbourBoundingBoxes;

            // A job whose page is in no neighbour list gets notDuplicatedCallback posted and its
            // HideCommand.SearchGroup called, and is not converted.
            if (this.IsAnyNeigbourWithTheSameDocument(node, boundingBoxes) == false)
              {
              node.HideCommand.SearchGroup();
              continue;
              }

            // Stored in the field so Stop can interrupt a conversion from another thread.
            this.ptrSet = new PdfPageRenderer(node.RemoveStream);

            // The settings' global cache is emptied whenever the page belongs to a different
            // document than the previous job's page.
            if (currentDocument != node.RemoveStream.Document)
              {
              currentDocument = node.RemoveStream.Document;
              pdfRendererSettings.GlobalCache.Clear();
              }

            if (node.SearchGroup == null)
              {
              try
                {
                pdfRendererSettings.InternalContext.Data = node.HideCommand.FindVector;
                this.ptrSet.ConvertPageToRenderList(pdfRendererSettings);

                // On rendering errors an EndOfNodes node is appended after the list's last node
                // and an exception is stored in SplitAddin. An exception thrown by the conversion
                // is stored there too, and the annotations are still converted.
                if (this.ptrSet.RenderingErrors != null && this.ptrSet.RenderingErrors.Length != 0)
                  {
                  PdfRenderNode n;
                  n = node.HideCommand.FindVector.Root;
                  while (n.Next != null)
                    {
                    n = n.Next;
                    }
                  n.Next = new PdfRenderNode(PdfRenderCommand.EndOfNodes);
                  node.SplitAddin = new Exception("ERROR!\nErrors during page rendering!");
                  }
                }
              catch (Exception psetException)
                {
                node.SplitAddin = psetException;
                }

              // Annotation i owns render lists 2i and 2i + 1; for i = 3 that is slots 6 and 7. The
              // second slot is filled, with argument 1, only when it is not null.
              for (int annotationIndex = 0; annotationIndex < node.RemoveStream.Annotations.Count; annotationIndex++)
                {
                pdfRendererSettings.InternalContext.Data = node.HideCommand.OpenAssistant[2 * annotationIndex];
                this.ptrSet.ConvertAnnotationToRenderList(node.RemoveStream.Annotations[annotationIndex], pdfRendererSettings, 0);

                if (node.HideCommand.OpenAssistant[2 * annotationIndex + 1] != null)
                  {
                  pdfRendererSettings.InternalContext.Data = node.HideCommand.OpenAssistant[2 * annotationIndex + 1];
                  this.ptrSet.ConvertAnnotationToRenderList(node.RemoveStream.Annotations[annotationIndex], pdfRendererSettings, 1);
                  }
                }

              PdfContentExtractor extractor = new PdfContentExtractor(node.RemoveStream);
              node.HideCommand.RegisterSymbol = extractor.ExtractTextFragments(extractionContext);
              // The extraction context is reused by later jobs, so it is cleared after each page.
              extractionContext.Clear();
              }
            else
              {
              // IndexOf returns -1 if the annotation is no longer on the page, and then nothing is
              // redrawn for it.
              int annotationIdx = node.RemoveStream.Annotations.IndexOf(node.SearchGroup);
              if (annotationIdx >= 0)
                {
                pdfRendererSettings.InternalContext.Data = node.HideCommand.OpenAssistant[2 * annotationIdx];
                this.ptrSet.ConvertAnnotationToRenderList(node.RemoveStream.Annotations[annotationIdx], pdfRendererSettings, 0);

                if (node.HideCommand.OpenAssistant[2 * annotationIdx + 1] != null)
                  {
                  pdfRendererSettings.InternalContext.Data = node.HideCommand.OpenAssistant[2 * annotationIdx + 1];
                  this.ptrSet.ConvertAnnotationToRenderList(node.RemoveStream.Annotations[annotationIdx], pdfRendererSettings, 1);
                  }
                }
              }

            // Posted before the field is cleared; a job that fails the neighbour check never
            // reaches here.
            node.RegisterSymbol.Post(this.doneCallback, node);
            this.ptrSet = null;
            pdfRendererSettings.InternalContext.Data = null;
            }
          else
            {
            break;
            }
          }

        }

      this.manualResetEventSlim.Set();
      }

    private bool IsAnyNeigbourWithTheSameDocument(ServerCollection node, List<int[]> boundingBoxes)
      {
      bool hasDuplicate = false;

      for (int index = 0; index < boundingBoxes.Count; index++)
        {
        foreach (int intBox in boundingBoxes[index])
          {
          // Compares every entry of every array with the page's hash code, without stopping at the
          // first match.
          if (intBox == node.RemoveStream.GetHashCode()) hasDuplicate = true;
          }
        }

      if (hasDuplicate == false)
        {
        node.RegisterSymbol.Post(this.notDuplicatedCallback, node);
        }

      return hasDuplicate;
      }
    }
  }
