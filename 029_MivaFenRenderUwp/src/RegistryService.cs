/*
 * Tracks clip and soft-mask state. wrapperCollection and pathInitialized hold the clip surface and
 * its bounds, and sessionLength holds the soft mask. handlerInstance and keywordsSet hold the
 * combined mask and its bounds, which UpdateCombinedMask derives from the other fields.
 * UnregisterNetwork and FormatDomain change those inputs and then recompute the combined mask.
 * messageList records whether the last clip was appended, so that a following appended clip is
 * unioned rather than intersected.
 */
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	class RegistryService
	{
		internal BoundingBox keywordsSet;
		internal IMaskRenderingSurface handlerInstance;
		internal IMaskRenderingSurface wrapperCollection;
		internal BoundingBox pathInitialized;
		internal IMaskRenderingSurface sessionLength;
		internal bool messageList;

		internal RegistryService() { }

		/// <summary>
		/// Copies references only, so the copy shares its surface objects with the source.
		/// </summary>
		internal RegistryService(RegistryService source)
		{
			this.keywordsSet = source.keywordsSet;
			this.handlerInstance = source.handlerInstance;
			this.wrapperCollection = source.wrapperCollection;
			this.pathInitialized = source.pathInitialized;
			this.sessionLength = source.sessionLength;
			this.messageList = source.messageList;
		}


		internal void UnregisterNetwork(IMaskRenderingSurface clipSurface, BoundingBox clipBounds, bool append)
		{
			bool updateCombined = true;

			// When both the previous clip and this one are appended, the surface is unioned into
			// the current clip and the bounds are not intersected.
			if (this.messageList && append)
			{
				this.CopyDeployment(clipSurface);
			}
			else
			{
				this.pathInitialized = BoundingBox.Intersect(this.pathInitialized, clipBounds);

				// An empty intersection, for example X1 = 10 and X2 = 10, drops the clip surface.
				if (this.pathInitialized.X2 > this.pathInitialized.X1 && this.pathInitialized.Y2 > this.pathInitialized.Y1)
				{
					this.wrapperCollection = clipSurface;
				}
				else
				{
					this.wrapperCollection = null;
				}

				// With no clip surface, the existing combined mask is cut to the new bounds and
				// recomputation is skipped, so the soft mask is not merged again.
				if (this.wrapperCollection == null && this.handlerInstance != null)
				{
					this.handlerInstance = this.handlerInstance.Extract(this.pathInitialized);

					this.keywordsSet = this.pathInitialized;

					updateCombined = false;
				}
			}

			this.messageList = append;

			if (updateCombined)
			{
				this.UpdateCombinedMask();
			}
		}

		internal void FormatDomain(IMaskRenderingSurface softMask)
		{
			// Recomputes only when a mask is set or cleared; replacing null with null does
			// nothing.
			bool updateCombined = this.sessionLength != null || softMask != null;

			this.sessionLength = softMask;

			if (updateCombined)
			{
				this.UpdateCombinedMask();
			}
		}



		internal void CopyDeployment(IMaskRenderingSurface clipSurface)
		{
			if (this.wrapperCollection != null)
			{
				this.wrapperCollection = this.wrapperCollection.Union(this.wrapperCollection, clipSurface);
				// The bounds come from the unioned surface, so they can grow past the earlier
				// intersection.
				this.pathInitialized = (this.wrapperCollection as Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds;
			}
		}


		private void UpdateCombinedMask()
		{
			if (this.wrapperCollection != null && this.sessionLength != null)
			{
				BoundingBox intersection = BoundingBox.Intersect(this.pathInitialized, (this.sessionLength as Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds);

				// Merges only when the clip bounds and mask bounds overlap with positive area;
				// otherwise the clip alone is used.
				if (intersection.Width > 0 && intersection.Height > 0)
				{
					this.handlerInstance = this.wrapperCollection.Merge(this.sessionLength, intersection);
				}
				else
				{
					this.handlerInstance = this.wrapperCollection;
				}

				this.keywordsSet = this.pathInitialized;
			}
			else if (this.wrapperCollection != null)
			{
				this.handlerInstance = this.wrapperCollection;
				this.keywordsSet = this.pathInitialized;
			}
			else if (this.sessionLength != null)
			{
				this.keywordsSet = this.pathInitialized;
				// With only a soft mask, the mask is expanded to the clip bounds.
				this.handlerInstance = this.sessionLength.Expand(this.keywordsSet);
			}
			else
			{
				this.keywordsSet = this.pathInitialized;
				// With neither a clip nor a mask, there is no combined mask, but the bounds still
				// follow pathInitialized.
				this.handlerInstance = null;
			}
		}
	}
}
