/*
 * Drives a rasterizer one scanline at a time and passes each scanline to a renderer. Solid fills
 * go straight to the renderer; image fills first fill the shared colors array from an image source
 * for each span.
 */
namespace MivaFen.Render.Win
{
    internal class VectorProvider
    {
        /// <summary>
        /// Shared scratch colors. Each span overwrites it from index 0, so it must hold at least as
        /// many entries as the longest span.
        /// </summary>
        internal int[] windowInstance;
        internal VectorProvider(int[] colors)
        {
            this.windowInstance = colors;
        }

        internal void EnableEmulator(BuilderType rasterizer, VectorContext scanline, NodeTree renderer, bool fillMode)
        {
            if (rasterizer.OrderGroup())
            {
                scanline.GenerateAction(rasterizer.syncObjectList.captionCollection, rasterizer.syncObjectList.lineInstance, null);
                while (rasterizer.BuildProcess(scanline, fillMode))
                {
                    renderer.SelectComponent(scanline);
                }
            }
        }

        internal void ResolveAssembly(BuilderType rasterizer, VectorContext scanline, NodeTree renderer, EmulatorOptions imageSource)
        {
            if (rasterizer.OrderGroup())
            {
                scanline.GenerateAction(rasterizer.syncObjectList.captionCollection, rasterizer.syncObjectList.lineInstance, null);
                // ViewAddin runs once per shape before any scanline is generated. This path always
                // passes false where the fill mode goes.
                imageSource.ViewAddin();
                while (rasterizer.BuildProcess(scanline, false))
                {
                    this.SelectFunction(scanline, renderer, imageSource);
                }
            }
        }

        internal void SelectFunction(VectorContext scanline, NodeTree renderer, EmulatorOptions imageSource)
        {
            int y = scanline.CopyComponent;
            int spanCount = scanline.ReduceAssistant();
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                // The span's caption is passed as the pixel count, and previousKeywords as the
                // offset into the scanline's lastNode coverage array.
                imageSource.BuildFunction(this.windowInstance, 0, scanline.managerCache[spanIndex].windowInstance, y, scanline.managerCache[spanIndex].caption);
                renderer.Register(scanline.managerCache[spanIndex].windowInstance, y, scanline.managerCache[spanIndex].caption, this.windowInstance, 0, scanline.lastNode, scanline.managerCache[spanIndex].previousKeywords);
            }
        }
    }
}
