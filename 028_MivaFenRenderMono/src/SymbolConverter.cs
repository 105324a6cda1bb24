using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
  // helpers to keep track of masks
  internal class SymbolConverter
  {
    internal BoundingBox rootManager;

    internal IMaskRenderingSurface fontHeader;
    internal IMaskRenderingSurface fontList;
    internal BoundingBox lastHandler;
    internal IMaskRenderingSurface colorSet;
    internal bool activeTimer;

    internal SymbolConverter()
    {
    }

    /// <summary>
    /// Copies references only. The mask surfaces are shared with the source, not duplicated.
    /// </summary>
    internal SymbolConverter(SymbolConverter rootManager)
    {
      this.rootManager = rootManager.rootManager;
      this.fontHeader = rootManager.fontHeader; // we don't make a copy of the pixels since we are not modifying them
      this.fontList = rootManager.fontList;
      this.lastHandler = rootManager.lastHandler;
      this.colorSet = rootManager.colorSet;
      this.activeTimer = rootManager.activeTimer;
    }

    /// <summary>
    /// Updates the current mask for a newly affected area. When the flag is set both now and
    /// before, the new mask is unioned into the current one instead of replacing it.
    /// </summary>
    internal void FindDevice(IMaskRenderingSurface rootManager, BoundingBox fontHeader, bool fontList)
    {
      bool colorSet = true;

      if (this.activeTimer & fontList) // function based merge
      {
        this.ToggleContext(rootManager);
      }
      else // usual case
      {
        // compute intersection from affected area
        this.lastHandler = BoundingBox.Intersect(this.lastHandler, fontHeader);

        // create impact mask if there is an shape intersection
        // otherwise deallocate
        if (this.lastHandler.X2 > this.lastHandler.X1 && this.lastHandler.Y2 > this.lastHandler.Y1)
        {
          this.fontList = rootManager;
        }
        else
        {
          this.fontList = null;
        }

        // do intersection between composite mask and clip mask
        if (this.fontList == null && this.fontHeader != null)
        {
          this.fontHeader = this.fontHeader.Extract(this.lastHandler);
          this.rootManager = this.lastHandler;
          colorSet = false;
        }
      }

      this.activeTimer = fontList;

      if (colorSet)
      {
        this.SelectPage();
      }
    }

    /// <summary>
    /// Replaces the clip mask. The combined mask is recomputed only when a clip existed before or
    /// exists now.
    /// </summary>
    internal void TestActivator(IMaskRenderingSurface rootManager)
    {
      bool colorSet = this.colorSet != null || rootManager != null;
      this.colorSet = rootManager;
      if (colorSet)
      {
        this.SelectPage();
      }
    }

    /// <summary>
    /// Has no effect when there is no current mask. Otherwise the area grows to the bounds of the
    /// union.
    /// </summary>
    internal void ToggleContext(IMaskRenderingSurface rootManager)
    {
      if (this.fontList != null)
      {
        this.fontList = this.fontList.Union(this.fontList, rootManager);
        this.lastHandler = (this.fontList as PdfRenderingSurface).Bounds;
      }
    }

    /// <summary>
    /// Rebuilds the combined mask from the current mask and the clip mask. The combined area always
    /// ends up equal to lastHandler.
    /// </summary>
    private void SelectPage()
    {
      if (this.fontList != null && this.colorSet != null)
      {
        // do intersection between current mask and clip mask
        BoundingBox updatedSize = BoundingBox.Intersect(this.lastHandler, (this.colorSet as PdfRenderingSurface).Bounds);
        // The two masks are merged only where they overlap with positive width and height.
        if (updatedSize.Width > 0 && updatedSize.Height > 0)
        {
          this.fontHeader = this.fontList.Merge(this.colorSet, updatedSize);
        }
        else // no intersection - so just use current mask
        {
          this.fontHeader = this.fontList;
        }
        this.rootManager = this.lastHandler;
      }
      else if (this.fontList != null) // otherwise don't modify impact mask to save on allocations
      {
        this.fontHeader = this.fontList;
        this.rootManager = this.lastHandler;
      }
      else if (this.colorSet != null) // use clip mask as impact mask - note that there is implicit copy on write here
      {
        this.rootManager = this.lastHandler;
        this.fontHeader = this.colorSet.Expand(this.rootManager);
      }
      else // there are no masks
      {
        this.rootManager = this.lastHandler;
        this.fontHeader = null;
      }
    }
  }
}
