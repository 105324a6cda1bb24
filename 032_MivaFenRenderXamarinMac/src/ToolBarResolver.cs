/*
 * Tracks the current clip mask, soft mask and the combined mask built from them, each with its
 * bounding box. Push narrows or unions the clip, SetSoftMask replaces the soft mask, and both may
 * call the private Resolve to rebuild _mask and _maskBounds. The copy constructor copies every
 * field, so both instances refer to the same mask surfaces.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ToolbarResolver
    {
        internal BoundingBox _maskBounds;
	    internal IMaskRenderingSurface _mask;
	    internal IMaskRenderingSurface _clipMask;
	    internal BoundingBox _clipBounds;
	    internal IMaskRenderingSurface _softMask;
	    internal bool _lastUnion;

	    internal ToolbarResolver()
	    {
	    }

	    internal ToolbarResolver(ToolbarResolver other)
	    {
		    _maskBounds = other._maskBounds;

		    _mask = other._mask;
		    _clipMask = other._clipMask;
		    _clipBounds = other._clipBounds;
		    _softMask = other._softMask;
		    _lastUnion = other._lastUnion;
	    }

	    internal void Push(IMaskRenderingSurface surface, BoundingBox clipRectangle, bool union)
	    {
		    var updated = true;

		    // Two union pushes in a row merge into the existing clip mask instead of intersecting
		    // bounds.
		    if (_lastUnion == true && union == true)
		    {
			    UnionClip(surface);
		    }
		    else
		    {
			    _clipBounds = BoundingBox.Intersect(_clipBounds, clipRectangle);

			    if (_clipBounds.X2 > _clipBounds.X1 && _clipBounds.Y2 > _clipBounds.Y1)
			    {
				    _clipMask = surface;
			    }
			    else
			    {
				    _clipMask = null;
			    }

			    // When the intersected clip is empty and a mask exists, the mask is cut to the new
			    // bounds and Resolve is skipped.
			    if (_clipMask == null && _mask != null)
			    {
				    _mask = _mask.Extract(_clipBounds);
				    _maskBounds = _clipBounds;
                    
				    updated = false;
			    }
		    }

		    _lastUnion = union;

		    if (updated)
		    {
			    Resolve();
		    }
	    }

	    internal void SetSoftMask(IMaskRenderingSurface surface)
	    {
		    // Resolve is skipped only when the old and new soft masks are both null.
		    var updated = _softMask != null || surface != null;

		    _softMask = surface;

		    if (updated)
		    {
			    Resolve();
		    }
	    }

	    internal void UnionClip(IMaskRenderingSurface surface)
	    {
		    if (_clipMask != null)
		    {
			    _clipMask = _clipMask.Union(_clipMask, surface);
			    // The clip mask must be a PdfRenderingSurface here; otherwise the as-cast yields
			    // null and reading Bounds throws.
			    _clipBounds = (_clipMask as PdfRenderingSurface).Bounds;
		    }
	    }

	    private void Resolve()
	    {
		    if (_clipMask != null)
		    {
			    if (_softMask != null)
			    {
				    var intersect = BoundingBox.Intersect(_clipBounds, (_softMask as PdfRenderingSurface).Bounds);

				    if (intersect.Width > 0 && intersect.Height > 0)
				    {
					    _mask = _clipMask.Merge(_softMask, intersect);
				    }
				    else
				    {
					    _mask = _clipMask;
				    }

				    _maskBounds = _clipBounds;
			    }
			    else
			    {
				    _mask = _clipMask;
				    _maskBounds = _clipBounds;
			    }
		    }
		    else
		    {
                // Without a clip mask, _mask comes from the soft mask alone over the clip bounds,
                // or is null.
                if (_softMask != null)
                {
                    _maskBounds = _clipBounds;
                    _mask = _softMask.Expand(_maskBounds);
                }
                else
                {
                    _maskBounds = _clipBounds;
                    _mask = null;
                }
		    }
	    }
    }
}
