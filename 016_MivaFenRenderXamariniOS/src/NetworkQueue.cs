/*
 * Keeps a clip region with its mask surfaces and maintains a combined mask and its bounds.
 * FormatImage narrows or grows the clip mask and BuildBuilder replaces the second mask. Both then
 * rebuild managerHeader and wrapperPosition through DisableOutline. rootId stores the last flag
 * passed to FormatImage, so two flagged calls in a row union masks rather than intersect bounds.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class NetworkQueue
	{
		internal BoundingBox wrapperPosition;
		internal IMaskRenderingSurface managerHeader;
		internal IMaskRenderingSurface nodeAvailable;
		internal BoundingBox lineList;
		internal IMaskRenderingSurface rootManager;
		internal bool rootId;

		internal NetworkQueue()
		{
		}

		/// <summary>
		/// Copies each field. The surfaces are shared references.
		/// </summary>
		internal NetworkQueue(NetworkQueue wrapperPosition)
		{
			this.wrapperPosition = wrapperPosition.wrapperPosition;
			this.managerHeader = wrapperPosition.managerHeader;
			this.nodeAvailable = wrapperPosition.nodeAvailable;
			this.lineList = wrapperPosition.lineList;
			this.rootManager = wrapperPosition.rootManager;
			this.rootId = wrapperPosition.rootId;
		}

		internal void FormatImage(IMaskRenderingSurface wrapperPosition, BoundingBox managerHeader, bool nodeAvailable)
		{
			bool refresh = true;

			// A union happens only when this call and the previous one both pass true.
			if (this.rootId && nodeAvailable)
			{
				this.IncreasePlugin(wrapperPosition);
			}
			else
			{
				this.lineList = BoundingBox.Intersect(this.lineList, managerHeader);
				// For example, clip (0,0,10,10) intersected with (5,5,20,20) keeps (5,5,10,10) and
				// the new mask; a result without positive width and height clears the mask.
				if (this.lineList.X2 > this.lineList.X1 && this.lineList.Y2 > this.lineList.Y1)
				{
					this.nodeAvailable = wrapperPosition;
				}
				else
				{
					this.nodeAvailable = null;
				}

				// With no mask left, the combined mask is cut to the clip and the full rebuild is
				// skipped.
				if (this.nodeAvailable == null && this.managerHeader != null)
				{
					this.managerHeader = this.managerHeader.Extract(this.lineList);
					this.wrapperPosition = this.lineList;
					refresh = false;
				}
			}

			this.rootId = nodeAvailable;
			if (refresh)
			{
				this.DisableOutline();
			}
		}

		internal void BuildBuilder(IMaskRenderingSurface wrapperPosition)
		{
			// When both the old and the new masks are null, nothing changes, so the rebuild is
			// skipped.
			bool refresh = this.rootManager != null || wrapperPosition != null;

			this.rootManager = wrapperPosition;

			if (refresh)
			{
				this.DisableOutline();
			}
		}

		internal void IncreasePlugin(IMaskRenderingSurface wrapperPosition)
		{
			if (this.nodeAvailable != null)
			{
				this.nodeAvailable = this.nodeAvailable.Union(this.nodeAvailable, wrapperPosition);
				this.lineList = (this.nodeAvailable as PdfRenderingSurface).Bounds;
			}
		}

		private void DisableOutline()
		{
			if (this.nodeAvailable != null)
			{
				if (this.rootManager != null)
				{
					BoundingBox bounds = BoundingBox.Intersect(this.lineList, (this.rootManager as PdfRenderingSurface).Bounds);

					// Merge only when the overlap has positive area; otherwise the clip mask is
					// used alone.
					if (bounds.Width > 0 && bounds.Height > 0)
					{
						this.managerHeader = this.nodeAvailable.Merge(this.rootManager, bounds);
					}
					else
					{
						this.managerHeader = this.nodeAvailable;
					}

					this.wrapperPosition = this.lineList;
				}

				else
				{
					this.managerHeader = this.nodeAvailable;
					this.wrapperPosition = this.lineList;
				}
			}
			else if (this.rootManager != null)
			{
				this.wrapperPosition = this.lineList;
				this.managerHeader = this.rootManager.Expand(this.wrapperPosition);
			}
			else
			{
				this.wrapperPosition = this.lineList;
				this.managerHeader = null;
			}
		}
	}
}
