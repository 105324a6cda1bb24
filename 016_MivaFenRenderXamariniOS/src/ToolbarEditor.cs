/*
 * Keeps a small pool of mask rendering surfaces for reuse: surfaces handed back go into a set
 * holding at most eight, and a request removes and returns the smallest-area one big enough, or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CoreGraphics;
using CoreImage;

using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ToolbarEditor
	{
		private HashSet<IMaskRenderingSurface> sessionCount;

		internal ToolbarEditor()
		{
			sessionCount = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface SplitClient(int sessionCount, int activePath)
		{
			if (this.sessionCount.Count == 0)
			{
				return null;
			}

			int minSize = int.MaxValue;
			IMaskRenderingSurface remove = null;
			foreach (var item in this.sessionCount)
			{
				var toolbarIndex = item.MaskBounds.Width;
				var toolbarElement = item.MaskBounds.Height;
				// Best fit: asking for 100x50 with 120x60 and 200x50 held picks 120x60, since 7200
				// is less than 10000.
				if (toolbarIndex >= sessionCount && toolbarElement >= activePath && toolbarIndex * toolbarElement < minSize)
				{
					remove = item;
					minSize = toolbarIndex * toolbarElement;
				}
			}

			if (remove != null)
			{
				this.sessionCount.Remove(remove);
			}
			return remove;
		}

		internal void UncheckTemplate(IMaskRenderingSurface sessionCount)
		{
			// Once eight are held, further surfaces are not kept; one already in the set is not
			// added twice.
			if (this.sessionCount.Count < 8)
			{
				this.sessionCount.Add(sessionCount);
			}
		}
	}
}
