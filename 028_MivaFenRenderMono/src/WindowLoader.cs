/*
 * Keeps a clip surface with its bounds and an optional soft mask, and derives from them one
 * effective mask surface (sessionEnabled) and its bounds (activeNode). QuoteAspect narrows or
 * unions the clip, ExitBookmark replaces the soft mask, and either one normally ends in
 * RebuildMask, which sets both derived fields.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
  internal class WindowLoader
  {
    internal BoundingBox activeNode;
    internal IMaskRenderingSurface sessionEnabled;
    internal IMaskRenderingSurface syncObjectID;
    internal BoundingBox currentWrapper;
    internal IMaskRenderingSurface firstTimer;
    internal bool lockInstance;

    internal WindowLoader()
    {
    }

    internal WindowLoader (WindowLoader source)
    {
      activeNode = source.activeNode;
      sessionEnabled = source.sessionEnabled;
      syncObjectID = source.syncObjectID;
      currentWrapper = source.currentWrapper;
      firstTimer = source.firstTimer;
      lockInstance = source.lockInstance;
    }

    internal void QuoteAspect (IMaskRenderingSurface clipSurface,
      BoundingBox clipBounds,
      bool combine)
    {
      bool rebuild = true;

      // Two combining calls in a row union the new surface into the clip; otherwise the clip
      // bounds are intersected.
      if (lockInstance & combine)
      {
        ProcessGroup (clipSurface);
      }
      else
      {
        currentWrapper = BoundingBox.Intersect(currentWrapper, clipBounds);

        // Disjoint bounds, such as X 0–10 and 20–30, give X2 ≤ X1, so the clip surface is dropped.
        if (currentWrapper.X2 > currentWrapper.X1 && currentWrapper.Y2 > currentWrapper.Y1)
        {
          syncObjectID = clipSurface;
        }
        else
        {
          syncObjectID = null;
        }

        // With no clip left, the existing mask is cut to the new bounds and the rebuild is
        // skipped.
        if (syncObjectID == null && sessionEnabled != null)
        {
          sessionEnabled = sessionEnabled.Extract(currentWrapper);
          activeNode = currentWrapper;
          rebuild = false;
        }
      }

      // The next QuoteAspect reads this to decide whether to union.
      lockInstance = combine;

      if (rebuild)
      {
        RebuildMask ();
      }
    }

    internal void ExitBookmark (IMaskRenderingSurface softMask)
    {
      // A rebuild is needed only if a mask was set before or is being set now.
      bool rebuild = firstTimer != null || softMask != null;
      firstTimer = softMask;

      if (rebuild)
      {
        RebuildMask ();
      }
    }

    internal void ProcessGroup (IMaskRenderingSurface clipSurface)
    {
      if (syncObjectID != null)
      {
        syncObjectID = syncObjectID.Union (syncObjectID, clipSurface);
        currentWrapper = (syncObjectID as PdfRenderingSurface).Bounds;
      }
    }

    /// <summary>
    /// Every branch sets activeNode to the clip bounds, and the mask is built from whichever of the
    /// clip surface and soft mask exist.
    /// </summary>
    void RebuildMask ()
    {
      if (syncObjectID != null
        && firstTimer != null)
      {
        BoundingBox overlap = BoundingBox.Intersect (currentWrapper,
                            (firstTimer as PdfRenderingSurface).Bounds);

        // Merges only on a positive overlap; otherwise the clip surface is used alone.
        if (overlap.Width > 0
                  && overlap.Height > 0)
        {
          sessionEnabled = syncObjectID.Merge (firstTimer, overlap);
        }
        else
        {
          sessionEnabled = syncObjectID;
        }

        activeNode = currentWrapper;
      }
      else if (syncObjectID != null)
      {
        sessionEnabled = syncObjectID;
        activeNode = currentWrapper;
      }
      else if (firstTimer != null)
      {
        activeNode = currentWrapper;
        sessionEnabled = firstTimer.Expand (activeNode);
      }
      else
      {
        activeNode = currentWrapper;
        sessionEnabled = null;
      }
    }
  }
}
