/*
 * Drives scanline rendering: while the rasterizer yields scanlines, CloseTeltanex hands each one
 * to the renderer's UnregisterBuilder. UncheckActivity instead works span by span through the
 * shared color array and the renderer's DisablePackage. Both methods do nothing when SaveLine
 * returns false.
 */
namespace SeldaZo
{
    internal class PluginSerializer
    {
        /// <summary>
        /// This color buffer is shared by every span from offset 0, so it must hold the longest
        /// span.
        /// </summary>
        internal int[] dataPosition;

        internal PluginSerializer(int[] colors)
        {
            this.dataPosition = colors;
        }

        internal void CloseTeltanex(EditorTable rasterizer, MethodSerializer scanline, BookmarkSite renderer, bool evenOdd, double factor)
        {
            if (rasterizer.SaveLine())
            {
                scanline.PrintToolbar(rasterizer.lockList.syncObjectHeader, rasterizer.lockList.queryCache, null);

                while (rasterizer.SearchProcess(scanline, evenOdd, factor))
                {
                    renderer.UnregisterBuilder(scanline);
                }
            }
        }

        internal void UncheckActivity(EditorTable rasterizer, MethodSerializer scanline, BookmarkSite renderer, TextFileSerializer generator)
        {
            if (rasterizer.SaveLine())
            {
                scanline.PrintToolbar(rasterizer.lockList.syncObjectHeader, rasterizer.lockList.queryCache, null);

                // ExtractGroup runs once, before the loop, and this path passes a fixed false and
                // 1 to SearchProcess.
                generator.ExtractGroup();

                while (rasterizer.SearchProcess(scanline, false, 1))
                {
                    this.BatchBuildTemplate(scanline, renderer, generator);
                }
            }
        }

        internal void BatchBuildTemplate(MethodSerializer scanline, BookmarkSite renderer, TextFileSerializer generator)
        {
            int y = scanline.OrderMenu;
            int count = scanline.DisposeTextFile();

            for (int i = 1; i <= count; i++)
            {
                // The generator gets the array along with the span's x, y and length, before the
                // renderer reads that same array from offset 0.
                generator.SearchProcess(this.dataPosition, 0, scanline.syncObjectList[i].dataPosition, y, scanline.syncObjectList[i].activeNode);
                renderer.DisablePackage(scanline.syncObjectList[i].dataPosition, y, scanline.syncObjectList[i].activeNode, this.dataPosition, 0, scanline.reasonHandle, scanline.syncObjectList[i].previousVersion);
            }
        }
    }
}
