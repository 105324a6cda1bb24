/*
 * Keeps two mask surfaces, one set through BuildAspect and one through CheckVector, and combines
 * them into parentFilter with bounds in activeOptions. Each setter updates its own input and then
 * FindPane rebuilds the result; cancelID holds the running bounds of the first mask.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering.Core;

	class ServerTable
	{
		internal BoundingBox					activeOptions;
		internal IMaskRenderingSurface			parentFilter;
		internal IMaskRenderingSurface			messageCount;
		internal BoundingBox					cancelID;
		internal IMaskRenderingSurface			versionPosition;
		/// <summary>
		/// True after a BuildAspect call with the flag set; a second such call in a row unions into
		/// the current mask instead of replacing it.
		/// </summary>
		internal bool							pathSet;

		internal ServerTable()
		{
		}

		internal ServerTable(ServerTable activeOptions)
		{
			this.activeOptions = activeOptions.activeOptions;
			this.parentFilter = activeOptions.parentFilter;
			this.messageCount = activeOptions.messageCount;
			this.cancelID = activeOptions.cancelID;
			this.versionPosition = activeOptions.versionPosition;
			this.pathSet = activeOptions.pathSet;
		}

		internal void BuildAspect(IMaskRenderingSurface activeOptions, BoundingBox parentFilter, bool messageCount)
		{
			bool toView = true;

			if (this.pathSet & messageCount)
			{
				NavigateGroup(activeOptions);
			}
			else
			{
				// Example: (0,0,10,10) clipped by (5,5,20,20) gives (5,5,10,10), which is not
				// empty, so the new mask is kept.
				cancelID = BoundingBox.Intersect(cancelID, parentFilter);

				if (cancelID.X2 > cancelID.X1 && cancelID.Y2 > cancelID.Y1)
					this.messageCount = activeOptions;
				else
					this.messageCount = null;

				// With no mask left, the current result is cut to the clipped bounds and FindPane
				// is skipped so that result is not replaced.
				if (this.messageCount == null && this.parentFilter != null)
				{
					this.parentFilter = this.parentFilter.Extract(cancelID);
					this.activeOptions = cancelID;
					toView = false;
				}
			}

			this.pathSet = messageCount;

			if (toView)
				FindPane();
		}

		internal void CheckVector(IMaskRenderingSurface activeOptions)
		{
			// Rebuilds only if a mask was there before or is set now.
			bool toView = this.versionPosition != null || activeOptions != null;

			this.versionPosition = activeOptions;
			if (toView) FindPane();
		}

		internal void NavigateGroup(IMaskRenderingSurface activeOptions)
		{
			if (messageCount != null)
			{
				messageCount = messageCount.Union(messageCount, activeOptions);
				cancelID = (messageCount as PdfRenderingSurface).Bounds;
			}
		}
		void FindPane()
		{
			if ((this.messageCount != null && this.versionPosition != null))
			{
				BoundingBox intersectionBounds = BoundingBox.Intersect(this.cancelID, (this.versionPosition as PdfRenderingSurface).Bounds);

				// With no overlap, the second mask is ignored.
				if (intersectionBounds.Width > 0 && intersectionBounds.Height > 0)
				{
					this.parentFilter = (this.messageCount.Merge(this.versionPosition, intersectionBounds));
				}
				else
				{
					this.parentFilter = (this.messageCount);
				}

				this.activeOptions = cancelID;
			}
			else if (this.messageCount != null)
			{
				this.parentFilter = this.messageCount;
				this.activeOptions = this.cancelID;
			}
			else if (this.versionPosition != null)
			{
				this.activeOptions = cancelID;
				this.parentFilter = (this.versionPosition.Expand(this.activeOptions));
			}
			else
			{
				this.activeOptions = cancelID;
				this.parentFilter = (null);
			}
		}
	}
}
