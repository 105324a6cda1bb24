/*
 * Runs the per-row fill loop: when the rasterizer reports something to draw, the scanline is sized
 * to its x range with no mask, and each row it produces goes to a writer. DisposeToolbox hands
 * whole rows to the writer, while UpdateConfig has a generator write each span's colours into the
 * shared pixel array and then writes those pixels with the span's coverage.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class DialogConverter
    {
        internal int[] fontMap;

        internal DialogConverter(int[] pixels)
        {
            this.fontMap = pixels;
        }

        internal void DisposeToolbox(EmulatorSet rasterizer, OutlineFactory scanline, 
            AssemblySerializer writer, bool flag)
        {
            if (rasterizer.ReplaceContext())
            {
                scanline.PrintAction(rasterizer.previousVersion.optionsAvailable,
                    rasterizer.previousVersion.dataLength, null);
                while (rasterizer.DeleteCommand(scanline, flag))
                {
                    writer.DeployIcon(scanline);
                }
            }
        }

        internal void UpdateConfig(EmulatorSet rasterizer, OutlineFactory scanline,
            AssemblySerializer writer, ReferenceQueue generator)
        {
            if (rasterizer.ReplaceContext())
            {
                scanline.PrintAction(rasterizer.previousVersion.optionsAvailable, 
                    rasterizer.previousVersion.dataLength, null);
                generator.CleanMenuItem();
                while (rasterizer.DeleteCommand(scanline, false))
                {
                    SelectEmulator(scanline, writer, generator);
                }
            }
        }

        internal void SelectEmulator(OutlineFactory scanline, AssemblySerializer writer,
            ReferenceQueue generator)
        {
            int y = scanline.ExitBookmark;
            int count = scanline.CleanPartition();
            // Spans start at index 1; the scanline never fills slot 0.
            for (int i = 1; i <= count; i++)
            {
                // Each span reuses the pixel array from index 0, so it must hold at least the
                // longest span.
                generator.CloseNetwork(this.fontMap, 0, scanline.lineCount[i].fontMap,
                    y, scanline.lineCount[i].logToken);
                writer.InsertStore(scanline.lineCount[i].fontMap, y, scanline.lineCount[i].logToken,
                    this.fontMap, 0, scanline.currentContainer, scanline.lineCount[i].sessionToken);
            }
        }
    }
}
