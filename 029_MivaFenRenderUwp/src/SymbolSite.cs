/*
 * Splits a page across several tile renderers, one worker thread each. ReduceCommand rebases the
 * bounds to the origin and splits them into one part per worker. Each part gets a PdfTileRenderer
 * with its own clone of the graphic renderer, wrapped in a DiskInvoker that starts at once.
 * QuoteIcon sends every command to all workers, and each worker counts the shared node down when
 * done. The event array needs at least workers+1 slots, because worker i signals slot i+1.
 * SaveConnection gathers any worker errors afterwards.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal class SymbolSite : PdfTileRenderer
    {
        // Fields

        Int32 windowLength;
        Int32 nextContainer;
        DiskInvoker[] keywordsList;
        ManualResetEventSlim[] childUserData;

        // Constructors

        internal SymbolSite(Int32 timer, Int32 nextContainer, IGraphicRenderer valuesMap, ManualResetEventSlim[] captionEnabled) : base(0, nextContainer)
        {
            this.windowLength = timer;
            this.nextContainer = nextContainer;
            graphicRenderer = valuesMap;
            childUserData = captionEnabled;
        }

        // Methods

        internal override void ReduceCommand(PdfRenderingSurface timer, BoundingBox nextContainer, BoundingBox valuesMap, PdfStandardRectangle captionEnabled, PdfRendererSettings containerID, Int32 cancelMap, Double windowLength)
        {
            if (graphicRenderer == null)
            {
                // Created on first use when no graphic renderer was supplied.
                graphicRenderer = new NetworkSite(this.nextContainer, containerID);
            }

            // Rebases the box to the origin, so (100,50,300,150) becomes (0,0,200,100).
            nextContainer.X2 = nextContainer.X2 - nextContainer.X1;
            nextContainer.Y2 = nextContainer.Y2 - nextContainer.Y1;
            nextContainer.X1 = 0;
            nextContainer.Y1 = 0;
            timer.Bounds = nextContainer;

            // With a single worker, that worker gets the whole box.
            BoundingBox[] cy = (this.nextContainer > 1) ? nextContainer.Split(this.nextContainer) : new BoundingBox[] { nextContainer };
            keywordsList = new DiskInvoker[this.nextContainer];
            for (Int32 i = 0; i < this.nextContainer; i++)
            {
                PdfTileRenderer helper = new PdfTileRenderer(i, this.nextContainer, containerID.EnableRenderingCache);
                // Each tile renderer works on its own Clone rather than the shared instance.
                helper.GraphicRenderer = graphicRenderer.Clone();
                helper.ReduceCommand(timer, nextContainer, cy[i], captionEnabled, containerID, cancelMap, windowLength);
                // Slot 0 is not written here; worker i uses slot i+1.
                childUserData[i + 1] = new ManualResetEventSlim(false);
                keywordsList[i] = new DiskInvoker(helper, this.windowLength, containerID, childUserData[i + 1]);
                keywordsList[i].ReduceCommand = "Renderer " + i.ToString();
                // Workers start polling immediately, before any command is queued.
                keywordsList[i].SearchMenuItem();
            }
        }

        internal override void SearchMenuItem()
        {
            for (Int32 i = 0; i < nextContainer; i++)
            {
                keywordsList[i].InsertAssembly.SearchMenuItem();
            }
        }

        internal void ShowDockingPane()
        {
            for (Int32 i = 0; i < nextContainer; i++)
            {
                keywordsList[i].InsertAssembly.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void QuoteIcon(PdfRenderNode timer, PdfRendererSettings nextContainer)
        {
            for (Int32 i = 0; i < this.nextContainer; i++)
            {
                // The same node goes to every queue. Its counter therefore drops once per worker,
                // so it reaches zero only after all workers have handled it, if it starts at the
                // worker count.
                keywordsList[i].QuoteIcon((BookmarkInvoker)timer);
            }
        }

        internal List<PdfRenderingError> SaveConnection()
        {
            List<PdfRenderingError> errorList = new List<PdfRenderingError>();

            // This requires ReduceCommand to have run first, because keywordsList is created
            // there.
            for (Int32 i = 0; i < keywordsList.Length; i++)
            {
                if (keywordsList[i].FreePane != null)
                {
                    errorList.Add(keywordsList[i].FreePane);
                }
            }

            return errorList;
        }
    }
}
