/*
 * Keeps a set of at most eight mask surfaces. EnablePartition adds one while fewer than eight are
 * held. GenerateWindow removes and returns the smallest-area surface whose mask bounds cover the
 * requested width and height, or null if none does.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ComponentProvider
	{
		private HashSet<IMaskRenderingSurface> timerPosition;

		internal ComponentProvider()
		{
			this.timerPosition = new HashSet<IMaskRenderingSurface>();
		}

		internal IMaskRenderingSurface GenerateWindow(int timerPosition, int parentContainer)
		{
			if (this.timerPosition.Count == 0)
				return null;

			int minTimerSize = int.MaxValue;
			IMaskRenderingSurface result = null;

			foreach (IMaskRenderingSurface timer in this.timerPosition)
			{
				int width = timer.MaskBounds.Width;
				int height = timer.MaskBounds.Height;
				// For a 100×50 request, 120×60 (area 7200) beats 200×50 (area 10000); on equal
				// areas the strict < keeps whichever the set enumerates first.
				if (width >= timerPosition && height >= parentContainer)
				{
					int timerSize = width * height;
					if (timerSize < minTimerSize)
					{
						result = timer;
						minTimerSize = timerSize;
					}
				}
			}

			if (result != null)
			{
				bool removed = this.timerPosition.Remove(result);
			}

			return result;
		}

		internal void EnablePartition(IMaskRenderingSurface timerPosition)
		{
			if (this.timerPosition.Count < 8)
			{
				bool added = this.timerPosition.Add(timerPosition);
			}
		}
	}
}
