/*
 * Drives scan conversion from a DriveInvoker into a MenuContext blitter, using either the stored
 * colour array or a paint object. Each entry point sizes the DriveScope to the manager's x range
 * without a mask, then blits every line that DeleteBookmark produces.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// This class is for scan conversion.
	/// </summary>
	internal class NodeType
    {
		internal int[] activeValues;

		internal NodeType(int[] colors)
		{
            this.activeValues = colors;        
        }

		internal void TestLine(DriveInvoker rasterizer, DriveScope scanLine, MenuContext blitter, bool noAntialias, double coverageScale)
		{
			if (rasterizer.GeneratePlugin())
			{
				scanLine.ExtractImage(rasterizer.previousReason.valuesLength, rasterizer.previousReason.variable, null);
				while (rasterizer.DeleteBookmark(scanLine, noAntialias, coverageScale))
				{
					blitter.OpenPlugin(scanLine);
				}
			}
		}

		internal void CheckVector(DriveInvoker rasterizer, DriveScope scanLine, MenuContext blitter, ToolbarInfo paint)
		{
			if (rasterizer.GeneratePlugin())
			{
				scanLine.ExtractImage(rasterizer.previousReason.valuesLength, rasterizer.previousReason.variable, null);
				paint.NavigateStore();
				// Paint-driven fills always antialias at full coverage scale; NavigateStore is
				// called once before the first line.
				while (rasterizer.DeleteBookmark(scanLine, false, 1.0))
				{
					CopyPackage(scanLine, blitter, paint);
				}
			}
		}

        internal void CopyPackage(DriveScope scanLine, MenuContext blitter, ToolbarInfo paint)
        {
			// For each span, paint fills activeValues with that run's colours, and the blitter
			// then writes them with the span's coverage bytes.
			int y = scanLine.CheckTextFile;
            for (int count = scanLine.SearchActivity(), span = 1; span <= count; span++)
			{
				paint.ClearPane(this.activeValues, 0, scanLine.variableAvailable[span].activeValues, y,
					scanLine.variableAvailable[span].urlDisposed);
				blitter.ReplaceToolbar(scanLine.variableAvailable[span].activeValues, y, scanLine.variableAvailable[span].urlDisposed, this.activeValues, 
					0, scanLine.lastUrl, scanLine.variableAvailable[span].keywordsMap);
            }
        }
    }
}
