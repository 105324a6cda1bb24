/*
 * Drives scanline rendering. Once the rasterizer reports content, the scanline is sized to its x
 * range, and each row it fills is passed on. FormatMethod hands rows straight to the renderer;
 * EditActivator first asks the span generator for colors, which go into the handlerDisposed array.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessSite
	{
		internal int[] handlerDisposed;
		internal ProcessSite(int[] colors)
		{
			this.handlerDisposed = colors;
		}
		internal void FormatMethod(DriveEditor rasterizer, SymbolHelper scanline, BookmarkCollection renderer, bool flag)
		{
			if (rasterizer.ExtractToolbox())
			{
				scanline.ConnectIcon(rasterizer.outputHandle.timerLength, rasterizer.outputHandle.firstHandler, null);
				while (rasterizer.TestPane(scanline, flag))
				{
					renderer.ExtractRegistry(scanline);
				}
			}
		}
		internal void EditActivator(DriveEditor rasterizer, SymbolHelper scanline, BookmarkCollection renderer, FunctionLoader spanGenerator)
		{
			if (rasterizer.ExtractToolbox())
			{
				scanline.ConnectIcon(rasterizer.outputHandle.timerLength, rasterizer.outputHandle.firstHandler, null);
				spanGenerator.CloseDialog();
				while (rasterizer.TestPane(scanline, false))
				{
					ExitConfig(scanline, renderer, spanGenerator);
				}
			}
		}
		internal void ExitConfig(SymbolHelper scanline, BookmarkCollection renderer, FunctionLoader spanGenerator)
		{
			int y = scanline.RemoveWindow;
			int spanCount = scanline.GeneratePartition();
			// Spans are numbered from 1. Each span's colors are generated into handlerDisposed
			// starting at index 0, so the array is reused for every span and has to hold the
			// longest one.
			for (int i = 1; i <= spanCount; i++)
			{
				spanGenerator.RemoveOptions(this.handlerDisposed, 0, scanline.propStoreDisposed[i].handlerDisposed, y, scanline.propStoreDisposed[i].logID);
				renderer.PrintFile(scanline.propStoreDisposed[i].handlerDisposed, y, scanline.propStoreDisposed[i].logID, this.handlerDisposed, 0, scanline.propStoreHandle, scanline.propStoreDisposed[i].variable);
			}
		}
	}
}
