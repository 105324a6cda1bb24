 /*
  * Tracks a clip mask and a soft mask, each with bounds, and derives from them the effective mask
  * and bounds used for drawing. SetClip and SetSoftMask change one input and then usually
  * recompute the effective mask through UpdateEffectiveMask. The copy constructor copies every
  * field, so a saved state keeps the same surface references.
  */
 using MivaFen.Rendering.Core;
 using MivaFen.Rendering.RenderingSurfaces;

 namespace SeldaZo
 {
 internal class MaskState
 {
 internal BoundingBox effectiveBounds;
 internal IMaskRenderingSurface effectiveMask;
 internal IMaskRenderingSurface clipMask;
 internal BoundingBox clipBounds;
 internal IMaskRenderingSurface softMask;
 internal bool accumulateClip;
 internal MaskState()
 {
 }
 internal MaskState(MaskState other)
 {
 effectiveBounds = other.effectiveBounds;
 effectiveMask = other.effectiveMask;
 clipMask = other.clipMask;
 clipBounds = other.clipBounds;
 softMask = other.softMask;
 accumulateClip = other.accumulateClip;
 }
 internal void SetClip(IMaskRenderingSurface mask, BoundingBox bounds, bool accumulate)
 {
 bool update = true;
 // When both the current and the new clip accumulate, the new mask is unioned into the existing
 // clip instead of narrowing the bounds.
 if (accumulateClip & accumulate)
 {
 UnionClip(mask);
 }
 else
 {
 // Example: bounds (0,0,100,100) intersected with (50,50,200,200) give (50,50,100,100); an empty
 // result drops the clip mask.
 clipBounds = BoundingBox.Intersect(clipBounds, bounds);
 if (clipBounds.X2 > clipBounds.X1 && clipBounds.Y2 > clipBounds.Y1)
 {
 clipMask = mask;
 }
 else
 {
 clipMask = null;
 }
 // With no clip left but an existing effective mask, that mask is cropped to the new bounds and
 // the full recompute is skipped.
 if (clipMask == null && effectiveMask != null)
 {
 effectiveMask = effectiveMask.Extract(clipBounds);
 effectiveBounds = clipBounds;
 update = false;
 }
 }
 accumulateClip = accumulate;
 if (update)
 {
 UpdateEffectiveMask();
 }
 }
 internal void SetSoftMask(IMaskRenderingSurface mask)
 {
 // Recomputes only when a soft mask is set or cleared; null replacing null changes nothing.
 bool update = softMask != null || mask != null;
 softMask = mask;
 if (update)
 {
 UpdateEffectiveMask();
 }
 }
 internal void UnionClip(IMaskRenderingSurface mask)
 {
 // Does nothing without an existing clip mask; the bounds are then read back from the unioned
 // surface.
 if (clipMask != null)
 {
 clipMask = clipMask.Union(clipMask, mask);
 clipBounds = (clipMask as PdfRenderingSurface).Bounds;
 }
 }
 private void UpdateEffectiveMask()
 {
 if (clipMask != null && softMask != null)
 {
 BoundingBox intersection = BoundingBox.Intersect(clipBounds, (softMask as PdfRenderingSurface).Bounds);
 // Merges only over a non-empty overlap; otherwise the clip alone applies.
 if (intersection.Width > 0 && intersection.Height > 0)
 {
 effectiveMask = clipMask.Merge(softMask, intersection);
 }
 else
 {
 effectiveMask = clipMask;
 }
 effectiveBounds = clipBounds;
 return;
 }
 if (clipMask != null)
 {
 effectiveMask = clipMask;
 effectiveBounds = clipBounds;
 return;
 }
 if (softMask != null)
 {
 // With only a soft mask, it is expanded to cover the clip bounds.
 effectiveBounds = clipBounds;
 effectiveMask = softMask.Expand(effectiveBounds);
 return;
 }
 effectiveBounds = clipBounds;
 effectiveMask = null;
 }
 }
 }
