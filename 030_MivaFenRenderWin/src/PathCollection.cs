/*
 * Tracks a parent mask surface, a clip mask surface and the box they may cover, and derives from
 * them the group surface and bounds to draw into. ChangeSolution and CopyAddin change these inputs
 * and then, where needed, call Cover to recompute group and bbox. The copy constructor copies
 * references, so a copy shares its surfaces with the source.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win {
   // structure to hold group surface and appropriate groups
   internal class PathCollection {
      internal BoundingBox bbox;
      internal IMaskRenderingSurface group;
      internal IMaskRenderingSurface group_parent;
      internal BoundingBox clip_bbox;
      internal IMaskRenderingSurface clip_group;
      internal bool use_smasks;

      internal PathCollection() {
      }

      internal PathCollection(PathCollection src) {
         bbox = src.bbox;
         group = src.group;
         group_parent = src.group_parent;
         clip_bbox = src.clip_bbox;
         clip_group = src.clip_group;
         use_smasks = src.use_smasks;
      }

      /// <summary>
      /// When both the stored and the new use_smasks are true, OrderStore merges the parent in.
      /// Otherwise clip_bbox is cut to bbox, and the parent is kept only if the cut has positive
      /// width and height. For example, (0,0,10,10) cut by (5,5,20,20) keeps it, while a cut by
      /// (10,0,20,10) leaves zero width and drops it.
      /// </summary>
      internal void ChangeSolution(IMaskRenderingSurface group_parent, BoundingBox bbox, bool use_smasks) {
         bool refresh = true;

         if (this.use_smasks & use_smasks) {
            OrderStore(group_parent);
         } else {
            this.clip_bbox = BoundingBox.Intersect(this.clip_bbox, bbox);
            if (this.clip_bbox.X2 > this.clip_bbox.X1 && this.clip_bbox.Y2 > this.clip_bbox.Y1) {
               this.group_parent = group_parent;
            } else {
               this.group_parent = null;
            }

            // With no parent left, the existing group is cropped to the clip box, and Cover is
            // skipped so that it does not replace that crop.
            if (this.group_parent == null && this.group != null) {
               this.group = this.group.Extract(this.clip_bbox);
               this.bbox = this.clip_bbox;
               refresh = false;
            }
         }

         // Stored only after the branch above has compared the old value.
         this.use_smasks = use_smasks;

         if (refresh) {
            Cover();
         }
      }

      /// <summary>
      /// Recomputes only when a clip group was present before or is given now; null replaced by
      /// null changes nothing.
      /// </summary>
      internal void CopyAddin(IMaskRenderingSurface clip_group) {
         bool success = this.clip_group != null || clip_group != null;
         this.clip_group = clip_group;

         if (success) {
            Cover();
         }
      }

      /// <summary>
      /// Does nothing without a stored parent; the union is cast to PdfRenderingSurface to read its
      /// bounds.
      /// </summary>
      internal void OrderStore(IMaskRenderingSurface group_parent) {
         if (this.group_parent != null) {
            this.group_parent = this.group_parent.Union(this.group_parent, group_parent);
            this.clip_bbox = ((PdfRenderingSurface)this.group_parent).Bounds;
         }
      }

      /// <summary>
      /// With both inputs, the clip merges into the parent over their shared box, or the parent
      /// stands alone when that box is empty. A parent alone is used directly, a clip alone is
      /// expanded to clip_bbox, and neither gives null. In each case bbox ends equal to clip_bbox.
      /// </summary>
      private void Cover() {
         if (group_parent != null && clip_group != null) {
            BoundingBox bbox = BoundingBox.Intersect(clip_bbox, ((PdfRenderingSurface)clip_group).Bounds);
            if (bbox.Width > 0 && bbox.Height > 0) {
               this.group = group_parent.Merge(clip_group, bbox);
            } else {
               this.group = group_parent;
            }

            this.bbox = clip_bbox;
         } else if (group_parent != null) {
            this.group = group_parent;
            this.bbox = clip_bbox;
         } else if (clip_group != null) {
            this.bbox = clip_bbox;
            this.group = clip_group.Expand(this.bbox);
         } else {
            this.bbox = clip_bbox;
            this.group = null;
         }
      }
   }
}
