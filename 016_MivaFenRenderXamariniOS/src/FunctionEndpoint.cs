/*
 * Tracks the clip-mask state for one drawing context: the current clip mask with its bounds, an
 * optional soft mask, and the effective mask with its bounds that UpdateMask derives from them.
 * TestPage adds a clip mask, uniting it with the previous one when both calls ask to unite, or
 * otherwise intersecting the bounds and replacing the mask; JoinMenu sets the soft mask. Both end
 * by recomputing the effective mask unless nothing changed. The copy constructor copies the mask
 * fields as references, so both instances point at the same surfaces.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{ class ToolbarSite
    { internal BoundingBox wrapperHeader;
      /// <summary>
      /// Effective mask: set by UpdateMask or cropped in TestPage; wrapperHeader holds its bounds.
      /// </summary>
      internal IMaskRenderingSurface syncObjectCollection;
      /// <summary>
      /// Current clip mask; null once its bounds have no area.
      /// </summary>
      internal IMaskRenderingSurface urlCount;
      internal BoundingBox rootQuery;
      /// <summary>
      /// Soft mask, set only through JoinMenu.
      /// </summary>
      internal IMaskRenderingSurface address;
      /// <summary>
      /// Whether the last TestPage call asked to unite; only two uniting calls in a row merge
      /// masks.
      /// </summary>
      internal bool childPath;

        // Default constructor.
        internal ToolbarSite()
        { }

        // Copy constructor.
        internal ToolbarSite(ToolbarSite source)
        { this.wrapperHeader = source.wrapperHeader;
          this.syncObjectCollection = source.syncObjectCollection;
          this.urlCount = source.urlCount;
          rootQuery = source.rootQuery;
          address = source.address;
          childPath = source.childPath; }

        // Adds soft mask.
        internal void TestPage(IMaskRenderingSurface mask,
                               BoundingBox bounds,
                               bool unite)
        { bool update = true;

          // A first uniting call still intersects, because childPath is false until it is set
          // below.
          if (this.childPath && unite)
          { this.AddMemory(mask); }
          else
          { rootQuery = BoundingBox.Intersect(rootQuery, bounds);
            // E.g. (0,0)-(10,10) intersected with (5,5)-(20,20) gives (5,5)-(10,10), which has
            // area, so the mask is kept; a result with X1 equal to X2 drops it.
            if (rootQuery.X2 > rootQuery.X1 &&
                rootQuery.Y2 > rootQuery.Y1)
            { this.urlCount = mask; }
            else
            { this.urlCount = null; }
            // With no surviving clip mask, the existing effective mask is cropped to the new
            // bounds instead of being recomputed, so update is turned off.
            if (this.urlCount == null &&
                this.syncObjectCollection != null)
            { this.syncObjectCollection =
                this.syncObjectCollection.Extract(rootQuery);
              this.wrapperHeader = rootQuery;
              update = false; } }
          this.childPath = unite;
          if (update) this.UpdateMask(); }

        // Set SM.
        internal void JoinMenu(IMaskRenderingSurface mask)
        { bool update = this.address != null ||
                         mask != null;
          this.address = mask;
          if (update) this.UpdateMask(); }

        // Union current and next.
        internal void AddMemory(IMaskRenderingSurface mask)
        { if (this.urlCount != null)
            { this.urlCount =
                this.urlCount.Union(
                     this.urlCount,
                     mask);
              rootQuery =
                (this.urlCount as PdfRenderingSurface).Bounds; } }

        private void UpdateMask()
        { // Intersect overlap and combine by alpha.
          if (this.urlCount != null)
          { if (this.address != null)
            { BoundingBox boxBox =
                         BoundingBox.Intersect(rootQuery,
                                               (this.address as PdfRenderingSurface).Bounds);
              // The soft mask is merged only over an overlap with positive width and height;
              // otherwise the clip mask is used alone.
              if (boxBox.Width > 0 && boxBox.Height > 0)
              { this.syncObjectCollection = this.urlCount.Merge(this.address, boxBox); }
              else this.syncObjectCollection = this.urlCount;
              this.wrapperHeader = rootQuery; }
            else
            { this.syncObjectCollection = this.urlCount;
              this.wrapperHeader = rootQuery; } }
          else if (this.address != null)
          { this.wrapperHeader = rootQuery;
            // With only a soft mask, it is expanded to the current clip bounds.
            this.syncObjectCollection = this.address.Expand(this.wrapperHeader); }
          else
          { this.wrapperHeader = rootQuery;
            this.syncObjectCollection = null; } }

    }
}
