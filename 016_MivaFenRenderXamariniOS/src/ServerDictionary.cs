/*
 * Drives a DeploymentResolver's scanline sweep into a SelectionInvoker, either with the spans' own
 * covers or with per-pixel colors from a generator. Both paths call AddRegistry first and size
 * spans from the cell store's bounds. They then call DetachConnection until it returns false.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ServerDictionary
    {
        /// <summary>
        /// Every span's colors are generated into this array from index 0, so it must hold the
        /// longest span.
        /// </summary>
        internal int[] managerCache;

        internal ServerDictionary(int[] colors)
        {
            this.managerCache = colors;
        }

        internal void UnregisterClient(DeploymentResolver rasterizer, MemoryList spans, SelectionInvoker renderer, bool aliased, double coverScale)
        {
            if (rasterizer.AddRegistry())
            {
                spans.AllocateEditor(rasterizer.reasonAvailable.idCache, rasterizer.reasonAvailable.handlerCache, null);

                while (rasterizer.DetachConnection(spans, aliased, coverScale))
                {
                    renderer.ReduceDeployment(spans);
                }
            }
        }

        internal void ViewStream(DeploymentResolver rasterizer, MemoryList spans, SelectionInvoker renderer, ReferenceDesigner generator)
        {
            if (rasterizer.AddRegistry())
            {
                spans.AllocateEditor(rasterizer.reasonAvailable.idCache, rasterizer.reasonAvailable.handlerCache, null);
                generator.CloneForm();

                // The sweep runs with aliasing off and cover scale 1.0. Each span's generated
                // colors are then blended with that span's covers.
                while (rasterizer.DetachConnection(spans, false, 1.0))
                {
                    RebuildSolution(spans, renderer, generator);
                }
            }
        }

        internal void RebuildSolution(MemoryList spans, SelectionInvoker renderer, ReferenceDesigner generator)
        {
            int y = spans.LoadDirectory;

            for (int count = spans.EditGroup(), i = 1; i <= count; i++)
            {
                generator.NavigateXmlFile(this.managerCache, 0, spans.rootKeywords[i].managerCache, y, spans.rootKeywords[i].uriCache);
                renderer.FormatSolution(spans.rootKeywords[i].managerCache, y, spans.rootKeywords[i].uriCache, this.managerCache, 0, spans.previousCancel, spans.rootKeywords[i].handlerInitialized);
            }
        }
    }
}
