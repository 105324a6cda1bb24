/*
 * Hands out ViewEditor cells from a reusable chain linked through parentManager, behind a sentinel
 * node. ExtractWindow walks forward and allocates only when the chain runs out. JoinPlugin rewinds
 * to reuse cells, and PrintDockingPane starts a new chain.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
	//placed here to avoid new operator and GC
	class AspectService
	{
		private ViewEditor firstNode;
		private ViewEditor lastNode;
		internal AspectService()
        {
            PrintDockingPane();
        }

		/// <summary>
		/// A reused cell gets the given values and cleared lockHeader and logHandle links, so it
		/// looks freshly built.
		/// </summary>
		internal ViewEditor ExtractWindow(int x, int y, int cover, int area)
		{
            // get from pool
			ViewEditor obj = lastNode.parentManager;

			if (obj == null)
			{
				obj = new ViewEditor(x, y, cover, area);
                lastNode.parentManager = obj;
			}
			else
			{
				obj.addressInstance = x;
				obj.queryHeader = y;
				obj.currentCategory = cover;
				obj.urlHandle = area;
				obj.lockHeader = null;
				obj.logHandle = null;
			}
			
            lastNode = lastNode.parentManager;
			return obj;
		}

		internal void JoinPlugin()
		{
            lastNode = firstNode;
		}


		internal void PrintDockingPane()
		{
			firstNode = lastNode = new ViewEditor(0x7FFF, 0x7FFF, 0, 0);
		}

	}
}
