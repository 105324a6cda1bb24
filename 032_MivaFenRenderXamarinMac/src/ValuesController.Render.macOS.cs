/*
 * Keeps a clip surface, an optional mask surface and their bounds, and derives from them a
 * combined surface in previousColor with bounds in generatorCollection. ChangeServer either unions
 * a surface into the clip or intersects the clip bounds. OpenDrive replaces the mask. Both then
 * call ClearDeployment to recompute the combined result. The copy constructor copies all six
 * fields, so surface references are shared rather than cloned.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ComponentDesigner
	{
		internal MivaFen.Rendering.Core.BoundingBox generatorCollection;
			internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface previousColor;
			internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lastLog;
			internal MivaFen.Rendering.Core.BoundingBox urlLength;
			internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface rootFilter;
			internal bool childCategory;
			internal ComponentDesigner ()
			{
			}
			internal ComponentDesigner (ComponentDesigner other)
			{
				this.generatorCollection = other.generatorCollection;
				this.previousColor = other.previousColor;
				this.lastLog = other.lastLog;
				this.urlLength = other.urlLength;
				this.rootFilter = other.rootFilter;
				this.childCategory = other.childCategory;
			}

			internal void ChangeServer (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, MivaFen.Rendering.Core.BoundingBox clipBounds, bool append)
			{
				bool updateMask = true;
				// The union path runs only when the previous call also appended, since
				// childCategory keeps the last append flag.
				if (childCategory & append) {
					GenerateQueue (surface);
				} else {
					this.urlLength = MivaFen.Rendering.Core.BoundingBox.Intersect (this.urlLength, clipBounds);
					// An empty or inverted intersection, such as one where X2 equals X1, leaves no
					// clip surface.
					if (this.urlLength.X2 > this.urlLength.X1 && this.urlLength.Y2 > this.urlLength.Y1) {
						this.lastLog = surface;
					} else {
						this.lastLog = null;
					}
					// When the clip is empty but a combined surface exists, that surface is
					// cropped to the new bounds and the full recompute is skipped.
					if (this.lastLog == null && this.previousColor != null) {
						this.previousColor = this.previousColor.Extract (this.urlLength);
						this.generatorCollection = this.urlLength;
						updateMask = false;
					}
				}
				childCategory = append;
				if (updateMask) {
					ClearDeployment ();
				}
			}

			internal void OpenDrive (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
			{
				// The recompute is skipped only when the old and new masks are both null.
				bool changed = rootFilter != null || mask != null;

				rootFilter = mask;
				if (changed) {
					ClearDeployment ();
				}
			}

			internal void GenerateQueue (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
			{
				if (lastLog != null) {
					lastLog = lastLog.Union (lastLog, surface);
					// The new bounds are read through PdfRenderingSurface, so the union result is
					// expected to be one.
					urlLength = (lastLog as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds;
				}
			}

			private void ClearDeployment ()
			{
				// The order of precedence is clip merged with mask over their overlap, then clip
				// alone, then mask expanded to the clip bounds, then null.
				if (lastLog != null) {
					if (rootFilter != null) {
						MivaFen.Rendering.Core.BoundingBox intersection = MivaFen.Rendering.Core.BoundingBox.Intersect (
							urlLength,
							(rootFilter as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds
						);

						if (intersection.Width > 0 && intersection.Height > 0) {
							previousColor = lastLog.Merge (rootFilter, intersection);
						} else {
							previousColor = lastLog;
						}
						generatorCollection = urlLength;
						return;
					}
				}
				if (lastLog != null) {
					previousColor = lastLog;
					generatorCollection = urlLength;
					return;
				}
				if (rootFilter != null) {
					generatorCollection = urlLength;
					previousColor = rootFilter.Expand (
						generatorCollection
					);
					return;
				}
				generatorCollection = urlLength;
				previousColor = null;
			}
	}
}
