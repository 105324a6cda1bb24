/*
 * Splits one page render across several tile renderers that run as separate tasks. JoinStub moves
 * the clipped box to the origin, cuts it into one region per task, and builds a PdfTileRenderer
 * for each region with its own copy of the graphic renderer. Each of those renderers is wrapped in
 * a FormLoader with its own reset event. The other methods loop over these FormLoaders to forward
 * calls, post-process surfaces or collect errors. JoinStub must run first, because it creates the
 * FormLoader array that the other methods index.
 */
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal class ActivityResolver : PdfTileRenderer
    {
        /// <summary>
        /// Passed unchanged to every FormLoader as its second constructor argument.
        /// </summary>
        private int inflateLevel;
        private int syncObjectEnabled;
        private FormLoader[] syncObjectManager;
        /// <summary>
        /// Event array owned by the caller. JoinStub fills slots 1 up to the task count and never
        /// touches slot 0, so the array needs at least task count plus one entries.
        /// </summary>
        private ManualResetEventSlim[] syncObjectMap;

        internal ActivityResolver(
            int compressionLevel,
            int numberOfTasks,
            IGraphicRenderer renderer,
            ManualResetEventSlim[] handles)
            : base(0, numberOfTasks)
        {
            inflateLevel = compressionLevel;
            this.syncObjectEnabled = numberOfTasks;
            this.graphicRenderer = renderer;
            this.syncObjectMap = handles;
        }

        internal override void JoinStub(
            PdfRenderingSurface renderingSurface,
            BoundingBox clippedBBox,
            BoundingBox definedBBox,
            PdfStandardRectangle pagebox,
            PdfRendererSettings options,
            int type,
            double globalAlpha)
        {
            // Created here, using the task count, only when the constructor received null.
            if (graphicRenderer == null) 
				graphicRenderer = new RegistryQueue(syncObjectEnabled, options);

            // Convert clippedBBox into offset coordinates.
            clippedBBox.X2 = clippedBBox.X2 - clippedBBox.X1;
            clippedBBox.Y2 = clippedBBox.Y2 - clippedBBox.Y1;
            clippedBBox.X1 = 0;
            clippedBBox.Y1 = 0;
            renderingSurface.Bounds = clippedBBox;
            // With a single task, the whole box is used without splitting.
            BoundingBox[] boundingBoxes = syncObjectEnabled > 1 ? clippedBBox.Split(syncObjectEnabled) : new[] { clippedBBox };

            syncObjectManager = new FormLoader[syncObjectEnabled];

            PdfTileRenderer renderer;
            for (int i = 0; i < syncObjectEnabled; i++)
            {
                // Each tile gets its own Clone() of the shared graphic renderer, not the shared
                // instance itself.
                renderer = new PdfTileRenderer(i, syncObjectEnabled, options.EnableRenderingCache) { GraphicRenderer = graphicRenderer.Clone() };
                renderer.JoinStub(renderingSurface, clippedBBox, boundingBoxes[i], pagebox, options, type, globalAlpha);
                syncObjectMap[i + 1] = new ManualResetEventSlim(false);
                syncObjectManager[i] = new FormLoader(renderer, inflateLevel, options, syncObjectMap[i + 1]);
                // The assigned value differs per task by the loop index i.
                syncObjectManager[i].JoinStub = FormContext.CleanServer(28913) + i;
                syncObjectManager[i].FreeTemplate();
            }
        }

        internal override void FreeTemplate()
        {
            for (int i = 0; i < syncObjectEnabled; i++)
            {
                syncObjectManager[i].UncheckQueue.FreeTemplate();
            }
        }

        internal void UnregisterPackage()
        {
            for (int i = 0; i < syncObjectEnabled; i++)
            {
                syncObjectManager[i].UncheckQueue.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void FreeEmulator(PdfRenderNode task, PdfRendererSettings options)
        {
            for (int i = 0; i < syncObjectEnabled; i++)
            {
                syncObjectManager[i].FreeEmulator((ConnectionType)task);
            }
        }

        /// <summary>
        /// Gathers the non-null ResolveSymbol of each loader. The list is empty when no loader
        /// reported an error.
        /// </summary>
        internal List<PdfRenderingError> CheckEditor()
        {
            var result = new List<PdfRenderingError>();

            for (int i = 0; i < syncObjectManager.Length; i++)
            {
                if (syncObjectManager[i].ResolveSymbol != null)
                {
                    result.Add(syncObjectManager[i].ResolveSymbol);
                }
            }

            return result;
        }
    }
}
