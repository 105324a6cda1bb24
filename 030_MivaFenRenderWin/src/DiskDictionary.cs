/*
 * Tracks clip state for painting: a clip surface with its bounds, an optional blend mask, and the
 * derived mask and paint bounds. AttachStream and EditOptions change the inputs. QuotePage then
 * rebuilds mask and paint from whichever of clip and blend mask are present.
 */
using System.Drawing.Drawing2D;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class DiskDictionary
	{			
		internal BoundingBox paint;
		internal IMaskRenderingSurface mask;
		internal IMaskRenderingSurface clip;
		internal BoundingBox databounds;				
		internal IMaskRenderingSurface _blendMask;
		internal bool _blendMaskActive;
									
		internal DiskDictionary()
		{		
		}

		internal DiskDictionary(DiskDictionary copy)
		{
			paint = copy.paint;
			mask = copy.mask;
			clip = copy.clip;
			databounds = copy.databounds;									
			_blendMask = copy._blendMask;
			_blendMaskActive = copy._blendMaskActive;
										
	    }

		internal void AttachStream(IMaskRenderingSurface mask, BoundingBox databounds, bool alphamask)
		{
			bool _isdirty = true;

			// When a blend mask is active and the new mask is one too, the mask is unioned into
			// the current clip instead of narrowing the bounds.
			if(_blendMaskActive && alphamask)
			{
				JoinPage(mask);
			}
			else
			{
				this.databounds = BoundingBox.Intersect(this.databounds, databounds);
		
				if (this.databounds.X2 > this.databounds.X1 && this.databounds.Y2 > this.databounds.Y1)
				{
					this.clip = mask;
				}
				else
				{
					this.clip = null;
				}

				// An empty intersection with an existing mask cuts that mask to the new bounds and
				// skips the rebuild.
				if(this.clip == null && this.mask != null)
				{
					this.mask = this.mask.Extract(this.databounds);
					this.paint = this.databounds;
					_isdirty = false;
				}
			}

			_blendMaskActive = alphamask;

			if(_isdirty)
			{
				QuotePage();
			}
		}

		internal void EditOptions(IMaskRenderingSurface mask)
		{
			// Rebuilds only when a blend mask is set or cleared; replacing null with null changes
			// nothing.
			bool _isdirty = this._blendMask != null || mask != null;

			this._blendMask = mask;

			if(_isdirty)
			{
				QuotePage();
			}
		}

		internal void JoinPage(IMaskRenderingSurface mask)
		{
			if(this.clip != null)
			{
				clip = clip.Union(clip, mask);
				this.databounds = ((PdfRenderingSurface)this.clip).Bounds;
			}
		}

		private void QuotePage()
		{
			if(clip != null && _blendMask != null)
			{
				BoundingBox _common = BoundingBox.Intersect(databounds, ((PdfRenderingSurface)this._blendMask).Bounds);

				// Merge runs only over a non-empty overlap; otherwise the clip alone is the mask.
				if(_common.Width > 0 && _common.Height > 0)
				{
					this.mask = clip.Merge(this._blendMask, _common);
				}
				else
				{
					this.mask = clip;
				}

				this.paint = databounds;
			}
			else if(clip != null)
			{
				this.mask = clip;
				this.paint = this.databounds;
			}
			else if(_blendMask != null)
			{
				this.paint = databounds;
				this.mask = _blendMask.Expand(databounds);
			}
			else
			{
				this.paint = this.databounds;
				this.mask = null;
			}
		}		
	}	
}
