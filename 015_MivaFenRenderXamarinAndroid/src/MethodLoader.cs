/*
 * Keeps a running mask built from two optional surfaces, one clipped to a bounding box and one set
 * on its own, and recomputes the combined result and its bounds when either changes.
 * CheckComponent feeds the clipped surface and Replace the other, and both finish in
 * AttachControl, which writes childReason and rootSyncObject.
 */
#region Namespaces

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace MivaFen.Render.Xamarin.Android
{
    internal class MethodLoader
    {
        #region Constructors

        internal MethodLoader()
        {
        }

        /// <summary>
        /// Copies all six fields, so the new instance refers to the same surface objects as the
        /// source.
        /// </summary>
        internal MethodLoader(MethodLoader source)
        {
            rootSyncObject = source.rootSyncObject;
            childReason = source.childReason;
            uriLength = source.uriLength;
            timerList = source.timerList;
            colorToken = source.colorToken;
            categoryID = source.categoryID;
        }

        #endregion

        #region Internal Methods

        internal void CheckComponent(IMaskRenderingSurface surface, BoundingBox connectPackage, bool metaString)
        {
	        var svalue = true;
	        // The surface is merged into the current one only when this call and the previous one
	        // both pass true; otherwise the box is narrowed and the surface taken afresh.
	        if (categoryID & metaString)
	        {
	            CloneDockingPane(surface);
	        }
	        else
	        {
				timerList = BoundingBox.Intersect(timerList, connectPackage);
				// A box with zero width or height, for example X1 = X2 = 5, counts as empty and
				// drops the surface.
				if ((timerList.X2 > timerList.X1) & (timerList.Y2 > timerList.Y1))
				{
					uriLength = surface;
				}
				else
				{
					uriLength = null;
				}
	            // With no surface left, the existing result is cut down to the narrowed box and
	            // kept, and the recompute is skipped.
	            if ((uriLength == null) & (childReason != null))
	            {
	                childReason = childReason.Extract(timerList);
	                rootSyncObject = timerList;
	                svalue = false;
	            }
	        }

			categoryID = metaString;
			if (svalue)
			{
				AttachControl();
			}
		}

		internal void Replace(IMaskRenderingSurface surface)
		{
			// Recomputes only if a surface is present before or after the swap; replacing null
			// with null changes nothing.
			var svalue = (colorToken != null) | (surface != null);
			colorToken = surface;
			if (svalue)
			{
				AttachControl();
			}
		}

		internal void CloneDockingPane(IMaskRenderingSurface surface)
		{
			if (uriLength != null)
			{
				uriLength = uriLength.Union(uriLength, surface);
				timerList = (uriLength as PdfRenderingSurface).Bounds;
			}
		}

		#endregion

		#region Other Methods

		private void AttachControl()
		{
			if ((uriLength != null) & (colorToken != null))
			{
				var rect = BoundingBox.Intersect(timerList, (colorToken as PdfRenderingSurface).Bounds);
				// An overlap of zero area leaves the clipped surface as the result, unmerged.
				if ((rect.Width > 0) & (rect.Height > 0))
				{
					childReason = uriLength.Merge(colorToken, rect);
				}
				else
				{
					childReason = uriLength;
				}
				rootSyncObject = timerList;
			}
			else if (uriLength != null)
			{
				childReason = uriLength;
				rootSyncObject = timerList;
			}
			else if (colorToken != null)
			{
				rootSyncObject = timerList;
				childReason = colorToken.Expand(rootSyncObject);
			}
			else
			{
				rootSyncObject = timerList;
				childReason = null;
			}
		}

        #endregion

        #region Other Fields

        internal BoundingBox rootSyncObject;

        internal IMaskRenderingSurface childReason;

        internal IMaskRenderingSurface uriLength;

        internal BoundingBox timerList;

        internal IMaskRenderingSurface colorToken;

        internal bool categoryID;

        #endregion
    }
}
