/*
 * Drives the row-by-row output of a rasterised outline. Once IconDictionary.SavePath succeeds,
 * each true result from DisconnectDockingPane leaves one row of coverage spans in the
 * MenuItemFactory, and that row is then written out. ShowConfig passes each row straight to a
 * TextFileTable. ListLine first has a FunctionSerializer write per-pixel values into the shared
 * int buffer, then passes those values together with the coverage.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class Addin
	{
		internal int[] namesAvailable;

		internal Addin (int[] namesAvailable)
		{
			this.namesAvailable = namesAvailable;
		}

		internal void ShowConfig (IconDictionary namesAvailable, MenuItemFactory captionCache, TextFileTable namesID, bool outputMap)
		{
			if (!namesAvailable.SavePath ())
				return;
			captionCache.ListView (namesAvailable.dataInstance.activeKeywords, namesAvailable.dataInstance.parentColor, null);
			while (namesAvailable.DisconnectDockingPane (captionCache, outputMap))
				namesID.RegisterMethod (captionCache);
		}

		internal void ListLine (IconDictionary namesAvailable, MenuItemFactory captionCache, TextFileTable namesID, FunctionSerializer outputMap)
		{
			if (!namesAvailable.SavePath ())
				return;
			captionCache.ListView (namesAvailable.dataInstance.activeKeywords, namesAvailable.dataInstance.parentColor, null);
			outputMap.ShowActivity ();
			while (namesAvailable.DisconnectDockingPane (captionCache, false))
				this.UpdateXmlFile (captionCache, namesID, outputMap);
		}

		internal void UpdateXmlFile (MenuItemFactory namesAvailable, TextFileTable captionCache, FunctionSerializer namesID)
		{
			int row = namesAvailable.ToggleReference;
			int spanCount = namesAvailable.DeployNetwork ();
			// Spans are read from index 1 up to and including the count DeployNetwork returns. The
			// int buffer is refilled from offset 0 for each span, so it must hold the longest
			// span.
			for (int index = 1; index <= spanCount; ++index)
			{
				var span = namesAvailable.syncObjectList [index];
				namesID.SplitOutline (this.namesAvailable, 0, span.namesAvailable, row, span.captionCache);
				captionCache.Delete (span.namesAvailable, row, span.captionCache, this.namesAvailable, 0, namesAvailable.wrapperLength, span.namesID);
			}
		}
	}
}
