/*
 * Drives the scanline sweep of a PageOptions rasterizer into an AssistantTable renderer. Both
 * sweeps first call CloneStub and stop if it returns false. They then call scanline.PublishBitmap
 * with two values from the cell store and call SplitDisk until it returns false. FreeControl
 * passes each row to the renderer whole. ReduceDialog instead fills the shared keywordsAvailable
 * buffer per span through a MemoryInvoker and hands it to InsertMenu.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DomainType
	{
		internal int[] keywordsAvailable;

		internal DomainType(int[] colors)
		{
			keywordsAvailable = colors;
		}

		internal void FreeControl(PageOptions rasterizer, ControlHelper scanline, AssistantTable renderer, bool aliased, double coverScale)
		{
			if (rasterizer.CloneStub())
			{
				scanline.PublishBitmap(rasterizer.sessionInitialized.propStoreHeader, rasterizer.sessionInitialized.filterID, null);
				while (rasterizer.SplitDisk(scanline, aliased, coverScale))
				{
					renderer.AddIcon(scanline);
				}
			}
		}

		internal void ReduceDialog(PageOptions rasterizer, ControlHelper scanline, AssistantTable renderer, MemoryInvoker spanGenerator)
		{
			if (rasterizer.CloneStub())
			{
				scanline.PublishBitmap(rasterizer.sessionInitialized.propStoreHeader, rasterizer.sessionInitialized.filterID, null);
				spanGenerator.PublishCondition();
				while (rasterizer.SplitDisk(scanline, false, 1.0))
				{
					InsertBookmark(scanline, renderer, spanGenerator);
				}
			}
		}

		internal void InsertBookmark(ControlHelper scanline, AssistantTable renderer, MemoryInvoker spanGenerator)
		{
			int y = scanline.EnableXmlFile;
			int spanCount = scanline.FindQueue();
			for (int i = 1; i <= spanCount; i++)
			{
				ActionSettings span = scanline.wrapperEnabled[i];
				// The buffer is rewritten from index 0 for every span, so it must be at least as
				// long as the longest span.
				spanGenerator.BuildStub(keywordsAvailable, 0, span.keywordsAvailable, y, span.lastUserData);
				renderer.InsertMenu(span.keywordsAvailable, y, span.lastUserData, keywordsAvailable, 0, scanline.outputInitialized, span.namesCount);
			}
		}
	}
}
