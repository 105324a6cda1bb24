/*
 * Splits a page into tiles and gives each tile its own worker; the other methods then forward
 * calls to every worker. PrintDeployment must run first, because it builds the workers array that
 * the other methods index. It shifts the page bounds to the origin and assigns them to the
 * surface. Each tile renderer gets a clone of the shared graphic renderer. RegisterTemplate
 * collects the non-null GenerateTreeNode value of each worker as the list of errors.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MenuResolver 
        : PdfTileRenderer
    {
        private int workerArgument = 0;
        private int tileCount;

        /// <summary>
        /// Supplied by the caller. PrintDeployment fills slots 1 to tileCount, so the array needs
        /// at least tileCount + 1 entries; slot 0 is not written here.
        /// </summary>
        private ManualResetEventSlim[] completionEvents;

        private OutlineEditor[] workers = null;

        internal MenuResolver(
            int workerArgument,
            int tileCount,
            IGraphicRenderer renderer,
            ManualResetEventSlim[] completionEvents)
            : base(0, tileCount)
        {
            this.workerArgument = workerArgument;
            this.tileCount = tileCount;
            this.graphicRenderer = renderer;
            this.completionEvents = completionEvents;
        }

        internal override void PrintDeployment(
            PdfRenderingSurface surface, 
            BoundingBox pageBounds, 
            BoundingBox tileBox, 
            MivaFen.Graphics.PdfStandardRectangle pageRectangle, 
            PdfRendererSettings settings,
            int mode,
            double factor)
        {
            // A renderer passed to the constructor is kept. A new one is built from the tile count
            // and settings only when none was supplied.
            if (graphicRenderer == null)
                graphicRenderer = new RegistryOptions(this.tileCount, settings);

            // Moves the box to the origin and keeps its size. For example, X1=100, X2=700 becomes
            // X1=0, X2=600.
            pageBounds.X2 = pageBounds.X2 - pageBounds.X1;
            pageBounds.Y2 = pageBounds.Y2 - pageBounds.Y1;
            pageBounds.X1 = 0;
            pageBounds.Y1 = 0;

            surface.Bounds = pageBounds;

            // With one tile, or fewer, the whole page box is the only tile. Split is called only
            // for two or more tiles.
            var tiles = this.tileCount > 1 ? pageBounds.Split(this.tileCount) : new BoundingBox[]{pageBounds};
            workers = new OutlineEditor[this.tileCount];

            for (var i = 0; i < this.tileCount; i++)
            {
                var tileRenderer = new PdfTileRenderer(i, this.tileCount, settings.EnableRenderingCache);
                // Each tile gets a separate clone, so renderer state is not shared between tiles.
                tileRenderer.GraphicRenderer = graphicRenderer.Clone();
                tileRenderer.PrintDeployment(surface, pageBounds, tiles[i], pageRectangle, settings, mode, factor);
                completionEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new OutlineEditor(tileRenderer, this.workerArgument, settings, completionEvents[i + 1]);
                workers[i].PrintDeployment = "Renderer " + i.ToString();
                workers[i].UncheckOptions();
            }
        }

        internal override void UncheckOptions()
        {
            for (int i = 0; i < tileCount; i++)
            {
                workers[i].ListMemory.UncheckOptions();
            }
        }

        internal void ReduceAspect()
        {
            for (int i = 0; i < tileCount; i++)
            {
                workers[i].ListMemory.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void InsertMenuItem(PdfRenderNode renderNode, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.tileCount; i++)
            {
                // The node is cast to SymbolInfo, so any other PdfRenderNode type throws
                // InvalidCastException. The settings argument is not used.
                workers[i].InsertMenuItem((SymbolInfo)renderNode);
            }
        }

        internal List<PdfRenderingError> RegisterTemplate()
        {
            var errors = new List<PdfRenderingError>();

            // This loop bounds by workers.Length, not tileCount. After PrintDeployment the two are
            // equal.
            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].GenerateTreeNode != null)
                    errors.Add(workers[i].GenerateTreeNode);
            }

            return errors;
        }
    }
}
