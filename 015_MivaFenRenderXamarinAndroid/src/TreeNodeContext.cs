/*
 * Combines a node's current bounds and mask surface with an optional second surface into a result
 * surface and result bounds. ViewServer either unions a new surface into the mask, when this call
 * and the previous one both pass true, or clips the bounds and replaces the mask. SearchImage
 * swaps the second surface. Both then rebuild the result through CheckBookmark.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeContext
	{
		internal BoundingBox handlerID;
		internal IMaskRenderingSurface wrapperHandle;
		internal IMaskRenderingSurface previousReason;
		internal BoundingBox fontHeader;
		internal IMaskRenderingSurface pathCount;
		internal bool idPosition;

		internal TreeNodeContext()
		{
		}

		/// <summary>
		/// Surface fields end up referring to the same objects as the source context.
		/// </summary>
		internal TreeNodeContext(TreeNodeContext handlerID)
		{
			this.handlerID = handlerID.handlerID;
			this.wrapperHandle = handlerID.wrapperHandle;
			this.previousReason = handlerID.previousReason;
			this.fontHeader = handlerID.fontHeader;
			this.pathCount = handlerID.pathCount;
			this.idPosition = handlerID.idPosition;
		}

		internal void ViewServer(IMaskRenderingSurface handlerID, BoundingBox wrapperHandle, bool previousReason)
		{
			bool chunk = true;

			if (idPosition && previousReason)
			{
				OpenImage(handlerID);
			}
			else
			{
				fontHeader = BoundingBox.Intersect(fontHeader, wrapperHandle);
				// A zero or negative width or height, such as X1 = X2 = 5, drops the mask to null.
				if ((fontHeader.X2 > fontHeader.X1) && (fontHeader.Y2 > fontHeader.Y1))
				{
					this.previousReason = handlerID;
				}
				else
				{
					this.previousReason = null;
				}

				// With no mask left, the existing result is cut to the clipped bounds and the
				// rebuild is skipped, so it is kept rather than cleared.
				if ((this.previousReason == null) && (this.wrapperHandle != null))
				{
					this.wrapperHandle = this.wrapperHandle.Extract(fontHeader);
					this.handlerID = fontHeader;
					chunk = false;
				}
			}

			idPosition = previousReason;

			if (chunk)
			{
				CheckBookmark();
			}
		}

		internal void SearchImage(IMaskRenderingSurface handlerID)
		{
			// Rebuilds only when a second surface was set before or is set now.
			bool chunk = (pathCount != null) || (handlerID != null);

			pathCount = handlerID;

			if (chunk)
			{
				CheckBookmark();
			}
		}

		internal void OpenImage(IMaskRenderingSurface handlerID)
		{
			if (previousReason != null)
			{
				previousReason = previousReason.Union(previousReason, handlerID);
				this.fontHeader = (previousReason as PdfRenderingSurface).Bounds;
			}
		}

		private void CheckBookmark()
		{
			if ((previousReason != null) && (pathCount != null))
			{
				var pathNumber = BoundingBox.Intersect(fontHeader, (pathCount as PdfRenderingSurface).Bounds);

				// Merges only where the second surface overlaps the current bounds.
				if ((pathNumber.Width > 0) && (pathNumber.Height > 0))
				{
					wrapperHandle = previousReason.Merge(pathCount, pathNumber);
				}
				else
				{
					wrapperHandle = previousReason;
				}

				this.handlerID = fontHeader;
			}
			else if (previousReason != null)
			{
				wrapperHandle = previousReason;
				this.handlerID = fontHeader;
			}
			else if (pathCount != null)
			{
				this.handlerID = fontHeader;
				wrapperHandle = pathCount.Expand(this.handlerID);
			}
			else
			{
				this.handlerID = fontHeader;
				wrapperHandle = null;
			}
		}
	}
}
