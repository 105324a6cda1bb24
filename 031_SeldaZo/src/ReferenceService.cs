using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	/// <summary>
	/// Tracks the current clip surface, an optional mask context and the combined surface that
	/// results from them.
	/// </summary>
	internal class ReferenceService
	{
		internal ReferenceService()
		{
		}

		/// <summary>
		/// Copies every field from the parent, so a nested state starts with the same clip and mask
		/// and can change them independently.
		/// </summary>
		internal ReferenceService(ReferenceService parent)
		{
			this.bounds = parent.bounds;
			this.child = parent.child;
			this.surface = parent.surface;
			this.mask = parent.mask;
			this.maskContext = parent.maskContext;
			this.lastMaskDescriptor = parent.lastMaskDescriptor;
		}

		internal void ConnectNode(IMaskRenderingSurface newChild, BoundingBox newBounds, bool newDescriptor)
		{
			bool flag = true;
			// Two descriptors in a row join the new surface into the current clip instead of
			// narrowing the clip area.
			if (this.lastMaskDescriptor && newDescriptor)
			{
				this.DetachAssembly(newChild);
			}
			else
			{
				this.mask = BoundingBox.Intersect(this.mask, newBounds);
				// An empty or inverted intersection means nothing can be drawn, so the clip
				// surface is dropped.
				if (this.mask.X2 > this.mask.X1 && this.mask.Y2 > this.mask.Y1)
				{
					this.surface = newChild;
				}
				else
				{
					this.surface = null;
				}
				// With no clip surface left, the combined surface is cut down to the new area here
				// and the rebuild is skipped.
				if (this.surface == null && this.child != null)
				{
					this.child = this.child.Extract(this.mask);
					this.bounds = this.mask;
					flag = false;
				}
			}
			this.lastMaskDescriptor = newDescriptor;
			if (flag)
			{
				this.ChangeWindow();
			}
		}

		internal void ShowAspect(IMaskRenderingSurface newMaskContext)
		{
			// Rebuild only when a mask context was set before or is set now; going from null to
			// null changes nothing.
			bool flag = this.maskContext != null || newMaskContext != null;
			this.maskContext = newMaskContext;
			if (flag)
			{
				this.ChangeWindow();
			}
		}

		internal void DetachAssembly(IMaskRenderingSurface newMaskContext)
		{
			if (this.surface != null)
			{
				// Does nothing while there is no clip surface; otherwise the clip area follows the
				// bounds of the joined surface.
				this.surface = this.surface.Union(this.surface, newMaskContext);
				this.mask = (this.surface as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Rebuilds child and bounds from the surface and mask context; bounds always ends equal to
		/// mask.
		/// </summary>
		private void ChangeWindow()
		{
			if (this.surface != null)
			{
				if (this.maskContext != null)
				{
					BoundingBox boundingBox = BoundingBox.Intersect(this.mask, (this.maskContext as PdfRenderingSurface).Bounds);
					// Merge only over an area with positive width and height; otherwise the clip
					// surface is used unchanged.
					if (boundingBox.Width > 0 && boundingBox.Height > 0)
					{
						this.child = this.surface.Merge(this.maskContext, boundingBox);
					}
					else
					{
						this.child = this.surface;
					}
					this.bounds = this.mask;
					return;
				}
			}
			if (this.surface != null)
			{
				this.child = this.surface;
				this.bounds = this.mask;
				return;
			}
			if (this.maskContext != null)
			{
				this.bounds = this.mask;
				this.child = this.maskContext.Expand(this.bounds);
				return;
			}
			this.bounds = this.mask;
			this.child = null;
		}

		internal BoundingBox bounds = null;

		internal IMaskRenderingSurface child = null;

		internal IMaskRenderingSurface surface = null;

		internal BoundingBox mask = null;

		internal IMaskRenderingSurface maskContext = null;

		internal bool lastMaskDescriptor = false;
	}
}
