/*
 * Carries one render job from TreeNodeOptions to the FormEventArgs worker thread and back to the
 * UI callbacks. It holds the nodes to draw, their combined bounding box, the render list and pixel
 * buffer, and the UI SynchronizationContext used to post results. The worker clears Worker and
 * FullRenderList after posting, and the UI callbacks call ReleaseResources.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
  {
  internal class CachedPageRender
    {
    private List<SolutionStack> cahingCandidates;
    private uint nodeId;
    /// <summary>
    /// Holds xMin, yMin, xMax and yMax as built by TreeNodeOptions.FindBBOX; the worker derives
    /// width and height from it.
    /// </summary>
    private int[] renderArea;
    private IconInvoker worker;
    private PdfRenderList fullRenderList;
    /// <summary>
    /// TreeNodeOptions reuses this same array for every job; the worker renders into it and then
    /// passes it to each editable node's UnregisterStore.
    /// </summary>
    private int[] renderBuffer;
    /// <summary>
    /// Added to 2 * annotation index to pick one of an annotation's two render lists.
    /// </summary>
    private int convertIndex;
    private double pageScale;
    private double resolutionScaleFactor;

    internal CachedPageRender(SynchronizationContext uiSyncContext, QueueSettings queue, List<SolutionStack> cahingCandidates, int[] renderArea, double pageScale, double resolutionScaleFactor, IconInvoker worker, PdfRenderList fullRenderList, int[] renderBuffer)
      {
      this.Context = uiSyncContext;
      this.Queue = queue;
      this.cahingCandidates = cahingCandidates;
      this.renderArea = renderArea;
      this.pageScale = pageScale;
      this.resolutionScaleFactor = resolutionScaleFactor;
      this.Worker = worker;
      this.FullRenderList = fullRenderList;
      this.renderBuffer = renderBuffer;
      }

    internal SynchronizationContext Context
      {
      get;
      private set;
      }

    internal QueueSettings Queue
      {
      get;
      private set;
      }

    internal List<SolutionStack> CahingCandidates
      {
      get
        {
        return cahingCandidates;
        }
      }

    internal uint NodeId
      {
      get
        {
        return nodeId;
        }
      set
        {
        this.nodeId = value;
        }
      }

    internal int[] RenderArea
      {
      get
        {
        return renderArea;
        }
      }

    internal IconInvoker Worker
      {
      get
        {
        return worker;
        }
      set
        {
        this.worker = value;
        }
      }

    internal PdfRenderList FullRenderList
      {
      get
        {
        return fullRenderList;
        }
      set
        {
        this.fullRenderList = value;
        }
      }

    internal int[] RenderBuffer
      {
      get
        {
        return renderBuffer;
        }
      }

    internal int ConvertIndex
      {
      get
        {
        return convertIndex;
        }
      set
        {
        this.convertIndex = value;
        }
      }

    internal bool ForceRefresh
      {
      get;
      set;
      }

    internal double PageScale
      {
      get
        {
        return pageScale;
        }
      }

    internal double ResolutionScaleFactor
      {
      get
        {
        return resolutionScaleFactor;
        }
      }

    /// <summary>
    /// Clears the very list passed to the constructor, so the caller's node list is emptied too.
    /// </summary>
    internal void ReleaseResources()
      {
      this.cahingCandidates.Clear();
      }
    }
  }
