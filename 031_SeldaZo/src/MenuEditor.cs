/*
 * Holds a mask surface with its bounding box, plus a second mask surface, and rebuilds their
 * combined surface (wrapperID) and box (cancelList) when either changes. SaveQueue narrows or
 * unions the first mask and FreeBitmap swaps the second. Both then normally end in
 * UpdateCondition, which derives the combined result from whichever of the two masks are present.
 */
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class MenuEditor
	{
		internal BoundingBox cancelList;
		internal IMaskRenderingSurface wrapperID;
		internal IMaskRenderingSurface addressList;
		internal BoundingBox activeLog;
		internal IMaskRenderingSurface firstFont;
		internal bool lastLock;
		
    	internal MenuEditor() { }
    	internal MenuEditor(MenuEditor other)
    	{
    		cancelList = other.cancelList;
    		wrapperID = other.wrapperID;
    		addressList = other.addressList;
    		activeLog = other.activeLog;
    		firstFont = other.firstFont;
    		lastLock = other.lastLock;
    	}
		
    	
    	/// <summary>
    	/// If the stored and new lastLock are both true, the new mask is unioned in. Otherwise the
    	/// box is intersected with the new one, and the new mask is stored only if that
    	/// intersection has positive width and height. If that leaves no mask while a combined
    	/// result exists, the result is cut to the new box by Extract and UpdateCondition is
    	/// skipped.
    	/// </summary>
    	internal void SaveQueue(IMaskRenderingSurface addressList, BoundingBox activeLog, bool lastLock)
    	{
    		bool _change = true;
    		
    		if (this.lastLock && lastLock)
    			ViewSolution(addressList);
    		else
    		{
    			this.activeLog = BoundingBox.Intersect(this.activeLog, activeLog);
    			if (this.activeLog.X2 > this.activeLog.X1 && this.activeLog.Y2 > this.activeLog.Y1)
	    			this.addressList = addressList;
    			else
    				this.addressList = null;
    			
	    		if (this.addressList == null && this.wrapperID != null)
	    		{
	    			this.wrapperID = this.wrapperID.Extract(this.activeLog);
	    			this.cancelList = this.activeLog;
	    			_change = false;
	    		}
    		}
    		
    		this.lastLock = lastLock;
    		if (_change)
    			UpdateCondition();
    	}
    	internal void FreeBitmap(IMaskRenderingSurface firstFont)
    	{
    		bool _change = this.firstFont != null || firstFont != null;
    		this.firstFont = firstFont;
   			if (_change)
    			UpdateCondition();
    	}
    	
    	internal void ViewSolution(IMaskRenderingSurface firstFont)
    	{
    		if (addressList != null)
    		{
    			addressList = addressList.Union(addressList, firstFont);
    			// The as-cast needs a PdfRenderingSurface; any other type yields null, and reading
    			// Bounds then throws.
    			activeLog = (addressList as PdfRenderingSurface).Bounds;
    		}
    	}
    	
    	private void UpdateCondition()
    	{
    		if (addressList != null && firstFont != null)
    		{
    			BoundingBox rr = BoundingBox.Intersect(activeLog, (firstFont as PdfRenderingSurface).Bounds);
    			if (rr.Width > 0 && rr.Height > 0)
    				wrapperID = addressList.Merge(firstFont, rr);
    			else
    				wrapperID = addressList;
    			cancelList = activeLog;
    		}
    		else if (addressList != null)
    		{
    			wrapperID = addressList;
    			cancelList = activeLog;
    		}
    		else if (firstFont != null)
    		{
    			cancelList = activeLog;
    			wrapperID = firstFont.Expand(cancelList);
    		}
    		else
    		{
    			cancelList = activeLog;
    			wrapperID = null;
    		}
    	}
    }
}
