/*
 * Keeps mask state: a current surface (variableCache) with its bounds (dataHeader), a second
 * surface (pathToken), and an effective surface (idInstance) with its bounds (previousName).
 * Uncheck either narrows the current bounds and surface or, on back-to-back accumulating calls,
 * unions the new surface into the current one. CopyActivity swaps the second surface. Both then
 * rebuild the effective surface through UpdateEffectiveMask, which prefers a Merge of the two
 * surfaces over their overlap. The copy constructor copies all six fields and shares the surface
 * references.
 */
namespace MivaFen.Render.Mono {
	using System;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;
	
	internal class DirectoryHelper {
		
		internal BoundingBox previousName;
		
		internal IMaskRenderingSurface idInstance;
		
		internal IMaskRenderingSurface variableCache;
		
		internal BoundingBox dataHeader;
		
		internal IMaskRenderingSurface pathToken;
		
		internal Boolean reasonCount;

		
		internal DirectoryHelper() {
		}

		internal DirectoryHelper(DirectoryHelper source) {
			this.previousName = source.previousName;
			this.idInstance = source.idInstance;
			this.variableCache = source.variableCache;
			this.dataHeader = source.dataHeader;
			this.pathToken = source.pathToken;
			this.reasonCount = source.reasonCount;
		}

		internal void Uncheck(IMaskRenderingSurface surface, BoundingBox bounds, Boolean accumulate) {
			Boolean recompose = true;
			// Union happens only when both this call and the one before it accumulate, because
			// reasonCount keeps the previous call's flag.
			if (this.reasonCount & accumulate) {
				this.UpdateCommand(surface);
			} else {
				this.dataHeader = BoundingBox.Intersect(this.dataHeader, bounds);
				// An empty intersection, such as X1 = X2 = 10, clears the current surface.
				if ((this.dataHeader.X2 > this.dataHeader.X1) && (this.dataHeader.Y2 > this.dataHeader.Y1)) {
					this.variableCache = surface;
				} else {
					this.variableCache = null;
				}
				// With no current surface but an existing effective one, the effective surface is
				// narrowed by Extract and the rebuild is skipped.
				if ((this.variableCache == null) && (this.idInstance != null)) {
					this.idInstance = this.idInstance.Extract(this.dataHeader);
					this.previousName = this.dataHeader;
					recompose = false;
				}
			}
			this.reasonCount = accumulate;
			if (recompose) {
				this.UpdateEffectiveMask();
			}
		}
		internal void CopyActivity(IMaskRenderingSurface surface) {
			// A rebuild is needed only if the old or the new surface is non-null; going from null
			// to null changes nothing.
			Boolean changed = this.pathToken != null || surface != null;
			this.pathToken = surface;
			if (changed) {
				this.UpdateEffectiveMask();
			}
		}
		/// <summary>
		/// Does nothing without a current surface; otherwise the bounds follow the Union result,
		/// and the cast requires that result to be a PdfRenderingSurface.
		/// </summary>
		internal void UpdateCommand(IMaskRenderingSurface surface) {
			if (this.variableCache != null) {
				this.variableCache = this.variableCache.Union(this.variableCache, surface);
				this.dataHeader = (this.variableCache as PdfRenderingSurface).Bounds;
			}
		}
		/// <summary>
		/// Precedence: with both surfaces present, merge them if they overlap, else use the current
		/// one. With only the current one, use it. With only the second, Expand it to the current
		/// bounds. With neither, the result is null.
		/// </summary>
		private void UpdateEffectiveMask() {
			if (this.variableCache != null) {
				if (this.pathToken != null) {
					BoundingBox overlap = BoundingBox.Intersect(this.dataHeader, (this.pathToken as PdfRenderingSurface).Bounds);
					if (overlap.Width > 0 && overlap.Height > 0) {
						this.idInstance = this.variableCache.Merge(this.pathToken, overlap);
					}
					else {
						this.idInstance = this.variableCache;
					}
					this.previousName = this.dataHeader;
					return;
				}
			}
			if (this.variableCache != null) {
				this.idInstance = this.variableCache;
				this.previousName = this.dataHeader;
				return;
			}
			if (this.pathToken != null) {
				this.previousName = this.dataHeader;
				this.idInstance = this.pathToken.Expand(this.previousName);
				return;
			}
			this.previousName = this.dataHeader;
			this.idInstance = null;
		}
	}
}
