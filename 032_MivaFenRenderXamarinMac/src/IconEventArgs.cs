/*
 * Drives a fill. When the rasterizer has cells, the scanline is reset to the outline's x range,
 * and each scanline produced then goes to the renderer, either whole through SelectProcess or span
 * by span after a span generator fills colors into the int buffer held here.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class IconEventArgs
    {
        /// <summary>
        /// Color buffer reused at offset 0 for every span.
        /// </summary>
        internal int[] optionsDisposed;

        internal IconEventArgs(int[] colors)
        {
            this.optionsDisposed = colors;
        }

        internal void InsertToolbox(EditorStream rasterizer, NodeProvider scanline, EditorHelper renderer, bool aliased, double coverScale)
        {
            if (rasterizer.TestEditor())
            {
                scanline.RebuildDirectory(rasterizer.syncObjectPosition.captionList, rasterizer.syncObjectPosition.currentCaption, null);
                while (rasterizer.EnablePath(scanline, aliased, coverScale))
                {
                    renderer.SelectProcess(scanline);
                }
            }
        }

        internal void BatchBuildSelection(EditorStream rasterizer, NodeProvider scanline, EditorHelper renderer, PackageDesigner spanGenerator)
        {
            if (rasterizer.TestEditor())
            {
                scanline.RebuildDirectory(rasterizer.syncObjectPosition.captionList, rasterizer.syncObjectPosition.currentCaption, null);
                // The span generator is prepared once before the sweep; this path passes false for
                // aliased and a coverScale of 1.
                spanGenerator.ReduceAction();
                while (rasterizer.EnablePath(scanline, false, 1.0d))
                {
                    PrintStore(scanline, renderer, spanGenerator);
                }
            }
        }

        internal void PrintStore(NodeProvider scanline, EditorHelper renderer, PackageDesigner spanGenerator)
        {
            var subpixel_x = scanline.AddSelection;
            var len = scanline.QuoteFile();
            // Spans are 1-based in lineAvailable because NodeProvider increments its count before
            // filling a slot; each span's pathMap is its offset into the cover array.
            for (var i = 1; i <= len; i++)
            {
                spanGenerator.CloneTeltanex(this.optionsDisposed, 0, scanline.lineAvailable[i].optionsDisposed, subpixel_x, scanline.lineAvailable[i].nextOptions);
                renderer.SplitAspect(scanline.lineAvailable[i].optionsDisposed, subpixel_x, scanline.lineAvailable[i].nextOptions, this.optionsDisposed, 0, scanline.propStoreLength, scanline.lineAvailable[i].pathMap);
            }
        }
    }
}
