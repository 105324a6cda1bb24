/*
 * Keeps the current clip region, soft mask and the effective mask built from them, together with
 * its bounds. SearchClient narrows or unions the clip, SortQueue sets the soft mask, and both
 * rebuild the effective mask through PrintCondition, which merges clip and soft mask over their
 * overlap. The copy constructor copies every field reference.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.Linq;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Drawing;
	using CoreGraphics;
	using CoreImage;
	using Foundation;
	using UIKit;
	using MivaFen.Rendering.RenderingSurfaces;

	class ClientTree
	{
		internal BoundingBox previousMessage;
		internal IMaskRenderingSurface firstColor;
		internal IMaskRenderingSurface generatorList;
		internal BoundingBox queryInstance;
		internal IMaskRenderingSurface nextCategory;
		internal bool managerCollection = false;

		internal ClientTree()
		{
		}

		internal ClientTree(ClientTree source)
		{
			this.previousMessage = source.previousMessage;
			this.firstColor = source.firstColor;
			this.generatorList = source.generatorList;
			this.queryInstance = source.queryInstance;
			this.nextCategory = source.nextCategory;
			this.managerCollection = source.managerCollection;
		}

		internal void SearchClient(IMaskRenderingSurface clipSurface, BoundingBox clipBounds, bool unionClip)
		{
			bool update = true;

			// Only when the previous clip was also a union clip is the new surface united with the
			// current one; otherwise the bounds are intersected.
			if ((managerCollection == true) && (unionClip == true))
			{
				AddConnection(clipSurface);
			}
			else
			{
				queryInstance = BoundingBox.Intersect(queryInstance, clipBounds);

				if ((queryInstance.X2 > queryInstance.X1) && (queryInstance.Y2 > queryInstance.Y1))
				{
					this.generatorList = clipSurface;
				}
				else
				{
					this.generatorList = null;
				}

				// If the intersection is empty but an effective mask exists, that mask is cut to
				// the new bounds and the rebuild is skipped.
				if ((this.generatorList == null) && (this.firstColor != null))
				{
					this.firstColor = this.firstColor.Extract(queryInstance);
					this.previousMessage = queryInstance;
					update = false;
				}
			}

			// Stored so that the next call knows whether it may union.
			managerCollection = unionClip;

			if (update == true)
			{
				PrintCondition();
			}
		}

		internal void SortQueue(IMaskRenderingSurface softMask)
		{
			// The rebuild runs when a soft mask is set or removed; null replaced by null changes
			// nothing.
			bool update = (nextCategory != null) || (softMask != null);

			nextCategory = softMask;

			if (update == true)
			{
				PrintCondition();
			}
		}

		internal void AddConnection(IMaskRenderingSurface clipSurface)
		{
			// With no current clip, a union leaves all state unchanged.
			if (generatorList != null)
			{
				generatorList = generatorList.Union(generatorList, clipSurface);
				queryInstance = ((PdfRenderingSurface)generatorList).Bounds;
			}
		}

		private void PrintCondition()
		{
			if (((generatorList != null) && (nextCategory != null)))
			{
				BoundingBox bounds = BoundingBox.Intersect(queryInstance, ((PdfRenderingSurface)nextCategory).Bounds);

				// If there is no overlapping area, the soft mask is ignored and the clip alone is
				// used.
				if ((bounds.Width > 0) && (bounds.Height > 0))
				{
					this.firstColor = generatorList.Merge(nextCategory, bounds);
				}
				else
				{
					this.firstColor = generatorList;
				}

				this.previousMessage = queryInstance;
			}
			else
			{
				if ((generatorList != null))
				{
					this.firstColor = generatorList;
					this.previousMessage = queryInstance;
				}
				else if ((nextCategory != null))
				{
					this.previousMessage = queryInstance;
					this.firstColor = nextCategory.Expand(this.previousMessage);
				}
				else
				{
					this.previousMessage = queryInstance;
					this.firstColor = null;
				}
			}
		}
	}
}
