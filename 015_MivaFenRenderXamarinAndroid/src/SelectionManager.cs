/*
 * Drives row-by-row rendering of a rasterized shape: once the rasterizer's Resolve returns true,
 * the scanline is sized to the x range in rasterizer.uriToken, and each ExitPane call that returns
 * true leaves one row ready. CopyClient draws each row through the renderer's span routine, while
 * ChangeAssistant asks a span generator for per-pixel colors that DisconnectPage blends through
 * the renderer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SelectionManager
    {
        /// <summary>
        /// Color scratch array shared by all spans; each span is written from index 0, so it must
        /// hold the longest span.
        /// </summary>
        internal int[] containerToken;

        internal SelectionManager(int[] colors)
        {
            containerToken = colors;
        }

        internal void CopyClient(BuilderType rasterizer, MenuItemEventArgs scanline, MenuItemOptions renderer, bool sweepFlag, double sweepFactor)
        {
            if (rasterizer.Resolve())
            {
                scanline.RemoveDrive(rasterizer.uriToken.previousQuery, rasterizer.uriToken.parentGenerator, null);
                while (rasterizer.ExitPane(scanline, sweepFlag, sweepFactor))
                {
                    renderer.DisconnectServer(scanline);
                }
            }
        }

        internal void ChangeAssistant(BuilderType rasterizer, MenuItemEventArgs scanline, MenuItemOptions renderer, ProjectStream spanGenerator)
        {
            if (rasterizer.Resolve())
            {
                scanline.RemoveDrive(rasterizer.uriToken.previousQuery, rasterizer.uriToken.parentGenerator, null);
                // Called once, before the first row is produced.
                spanGenerator.SearchDisk();
                while (rasterizer.ExitPane(scanline, false, 1.0))
                {
                    DisconnectPage(scanline, renderer, spanGenerator);
                }
            }
        }

        internal void DisconnectPage(MenuItemEventArgs scanline, MenuItemOptions renderer, ProjectStream spanGenerator)
        {
            int y = scanline.CheckDirectory;
            int spanCount = scanline.UpdateToolbar();
            for (int i = 1; i <= spanCount; i++)
            {
                // The generator fills colors for this span's x, row and length; CloneImage then
                // blends them with the span's covers.
                spanGenerator.AllocateDialog(containerToken, 0, scanline.previousHandler[i].containerToken, y, scanline.previousHandler[i].lastUserData);
                renderer.CloneImage(scanline.previousHandler[i].containerToken, y, scanline.previousHandler[i].lastUserData, containerToken, 0, scanline.parentVariable, scanline.previousHandler[i].lockHeader);
            }
        }
    }
}
