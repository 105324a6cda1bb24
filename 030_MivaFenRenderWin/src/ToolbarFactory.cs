/*
 * Keeps a running mask and its bounds, optionally combines them with a second mask, and caches the
 * result in lastPath with its bounds in lastFont. GenerateToolbar and FindTemplate update these
 * inputs, and then FindComponent rebuilds the cached result. When two opaque GenerateToolbar calls
 * follow each other, the new mask is unioned into the running one instead of replacing it.
 * ActionType is a pool of at most eight mask surfaces. A caller takes from it the smallest surface
 * that is at least a requested size.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	
	internal class ToolbarFactory
	{
		
		internal ToolbarFactory()
		{
		}

		/// <summary>
		/// Copies every field, so the mask surfaces are shared with other rather than duplicated.
		/// </summary>
		internal ToolbarFactory(ToolbarFactory other)
		{
			this.lastFont = other.lastFont;
			this.lastPath = other.lastPath;
			this.wrapperCount = other.wrapperCount;
			this.propStoreHeader = other.propStoreHeader;
			this.handlerHandle = other.handlerHandle;
			this.wrapperMap = other.wrapperMap;
		}

		internal void GenerateToolbar(IMaskRenderingSurface mask, BoundingBox maskBbox, bool opaque)
		{
			bool flag = true;
			// The new mask is unioned into the running one only when both the previous call and
			// this one are opaque.
			bool flag2 = this.wrapperMap && opaque;
			if (flag2)
			{
				this.SelectDisk(mask);
			}
			else
			{
				// Otherwise the running bounds are intersected with maskBbox, and an empty result
				// (no positive width or height) drops the running mask.
				this.propStoreHeader = BoundingBox.Intersect(this.propStoreHeader, maskBbox);
				bool flag3 = this.propStoreHeader.X2 > this.propStoreHeader.X1 && this.propStoreHeader.Y2 > this.propStoreHeader.Y1;
				if (flag3)
				{
					this.wrapperCount = mask;
				}
				else
				{
					this.wrapperCount = null;
				}
				// With no running mask, the previous result is cut down to the new bounds
				// directly, and the full rebuild below is skipped.
				bool flag4 = this.wrapperCount == null && this.lastPath != null;
				if (flag4)
				{
					this.lastPath = this.lastPath.Extract(this.propStoreHeader);
					this.lastFont = this.propStoreHeader;
					flag = false;
				}
			}
			// Remembered so that the next call can tell whether two opaque masks follow each
			// other.
			this.wrapperMap = opaque;
			bool flag5 = flag;
			if (flag5)
			{
				this.FindComponent();
			}
		}

		internal void FindTemplate(IMaskRenderingSurface newShape)
		{
			// The result is rebuilt only when the second mask was or becomes non-null, since
			// replacing null with null changes nothing.
			bool flag = this.handlerHandle != null || newShape != null;
			this.handlerHandle = newShape;
			bool flag2 = flag;
			if (flag2)
			{
				this.FindComponent();
			}
		}

		internal void SelectDisk(IMaskRenderingSurface newGlyphData)
		{
			// Without a running mask there is nothing to union into, so newGlyphData is ignored.
			bool flag = this.wrapperCount != null;
			if (flag)
			{
				this.wrapperCount = this.wrapperCount.Union(this.wrapperCount, newGlyphData);
				// The running bounds are reset to those of the union, read through a cast to
				// PdfRenderingSurface.
				this.propStoreHeader = (this.wrapperCount as PdfRenderingSurface).Bounds;
			}
		}

		private void FindComponent()
		{
			bool flag = this.wrapperCount != null;
			bool flag2 = flag;
			if (flag2)
			{
				bool flag3 = this.handlerHandle != null;
				bool flag4 = flag3;
				if (flag4)
				{
					// When both masks are present, they are merged only over the intersection of
					// the running bounds and the second mask's bounds. If that intersection has no
					// area, the running mask is used alone.
					BoundingBox boundingBox = BoundingBox.Intersect(this.propStoreHeader, (this.handlerHandle as PdfRenderingSurface).Bounds);
					bool flag5 = boundingBox.Width > 0 && boundingBox.Height > 0;
					if (flag5)
					{
						this.lastPath = this.wrapperCount.Merge(this.handlerHandle, boundingBox);
					}
					else
					{
						this.lastPath = this.wrapperCount;
					}
					this.lastFont = this.propStoreHeader;
					return;
				}
			}
			bool flag6 = this.wrapperCount != null;
			bool flag7 = flag6;
			if (flag7)
			{
				this.lastPath = this.wrapperCount;
				this.lastFont = this.propStoreHeader;
			}
			else
			{
				// When only the second mask is present, it is expanded to the running bounds. When
				// neither is present, the result is null.
				bool flag8 = this.handlerHandle != null;
				bool flag9 = flag8;
				if (flag9)
				{
					this.lastFont = this.propStoreHeader;
					this.lastPath = this.handlerHandle.Expand(this.lastFont);
				}
				else
				{
					this.lastFont = this.propStoreHeader;
					this.lastPath = null;
				}
			}
		}

		internal BoundingBox lastFont;

		internal IMaskRenderingSurface lastPath;

		internal IMaskRenderingSurface wrapperCount;

		internal BoundingBox propStoreHeader;

		internal IMaskRenderingSurface handlerHandle;

		internal bool wrapperMap;
	}
	internal class ActionType
	{
		
		internal ActionType()
		{
			this.lastFont = new System.Collections.Generic.HashSet<IMaskRenderingSurface>();
		}

		/// <summary>
		/// Returns the pooled surface with the smallest area that is at least width by height, and
		/// removes it from the pool. Returns null when none fits. For example, for a 100x50 request
		/// with 200x60 (area 12000) and 120x80 (area 9600) pooled, it returns 120x80.
		/// </summary>
		internal IMaskRenderingSurface ConnectActivity(int width, int height)
		{
			bool flag = this.lastFont.Count == 0;
			IMaskRenderingSurface result;
			if (flag)
			{
				result = null;
			}
			else
			{
				int num = 2147483647;
				IMaskRenderingSurface maskRenderingSurface = null;
				foreach (IMaskRenderingSurface maskRenderingSurface2 in this.lastFont)
				{
					int width2 = maskRenderingSurface2.MaskBounds.Width;
					int height2 = maskRenderingSurface2.MaskBounds.Height;
					bool flag2 = width2 >= width && height2 >= height && width2 * height2 < num;
					if (flag2)
					{
						maskRenderingSurface = maskRenderingSurface2;
						num = width2 * height2;
					}
				}
				bool flag3 = maskRenderingSurface != null;
				if (flag3)
				{
					this.lastFont.Remove(maskRenderingSurface);
				}
				result = maskRenderingSurface;
			}
			return result;
		}

		internal void RegisterClient(IMaskRenderingSurface mrs)
		{
			// Surfaces offered once the pool holds eight are dropped. Because the pool is a set, a
			// surface already held is not added twice.
			bool flag = this.lastFont.Count < 8;
			if (flag)
			{
				this.lastFont.Add(mrs);
			}
		}

		private System.Collections.Generic.HashSet<IMaskRenderingSurface> lastFont;
	}
}
