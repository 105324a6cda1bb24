/*
 * Splits the rendering of one clip area across threadCount tile renderers. Each tile renderer is
 * driven by its own AssistantToken thread. ClearDockingPane must run first: it creates the tiles,
 * their queues and their threads, and starts the threads. SplitControl then copies each incoming
 * node to every tile's queue. ExtractTreeNode and JoinToolbar forward to the tile renderers, and
 * FormatPackage gathers the errors the threads recorded. completedEvents is shared with the
 * caller; this class fills slots 1..threadCount and never touches slot 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class ConnectionEventArgs : PdfTileRenderer
    {
        private int graphicId;

        private int threadCount;

        private AssistantToken[] cds;

        private ManualResetEventSlim[] completedEvents;

        internal ConnectionEventArgs(int graphicId, int threadCount, IGraphicRenderer igr, ManualResetEventSlim[] completedEvents) : base(0, threadCount)
        {
            this.graphicId = graphicId;
            this.threadCount = threadCount;
            this.graphicRenderer = igr;
            this.completedEvents = completedEvents;
        }

        internal override void ClearDockingPane(Rendering.RenderingSurfaces.PdfRenderingSurface rs, BoundingBox clipBox, BoundingBox maxBox, PdfStandardRectangle pathBounds, PdfRendererSettings rpi, int documentPageIndex, double pageAngle)
        {
            // A renderer is built here only when the constructor was given none.
            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new AssemblyAttribute(this.threadCount, rpi);
            }

			// shift to zero
			clipBox.X2 = clipBox.X2 - clipBox.X1;
			clipBox.Y2 = clipBox.Y2 - clipBox.Y1;
			clipBox.X1 = 0;
			clipBox.Y1 = 0;

			// The clip box is moved to the origin before it becomes the surface bounds. For
			// example, (100,50)-(300,250) becomes (0,0)-(200,200).
			rs.Bounds = clipBox;

            // With one thread, the whole clip box is that thread's only tile.
            BoundingBox[] boxes = this.threadCount > 1 ? clipBox.Split(this.threadCount) : new BoundingBox[] { clipBox };
            this.cds = new AssistantToken[this.threadCount];
            for (int i = 0; i < this.threadCount; i++)
            {
                PdfTileRenderer ar = new PdfTileRenderer(i, this.threadCount, rpi.EnableRenderingCache);
                // Each tile renderer gets a clone of the graphic renderer, not the shared
                // instance.
                ar.GraphicRenderer = this.graphicRenderer.Clone();
                ar.ClearDockingPane(rs, clipBox, boxes[i], pathBounds, rpi, documentPageIndex, pageAngle);
                // Uses slot i+1, so the caller's array needs threadCount + 1 entries.
                this.completedEvents[i + 1] = new ManualResetEventSlim(false);
                this.cds[i] = new AssistantToken(ar, this.graphicId, rpi, this.completedEvents[i + 1]);
                this.cds[i].ClearDockingPane = "SaveTile" + i;
                // The thread starts at once and loops on its queue until a ParseComplete node
                // arrives.
                this.cds[i].ExtractTreeNode();
            }
        }

        internal override void ExtractTreeNode()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                this.cds[i].JoinMenu.ExtractTreeNode();
            }
        }

        internal void JoinToolbar()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                this.cds[i].JoinMenu.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void SplitControl(PdfRenderNode node, PdfRendererSettings rpi)
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                // Every tile receives the same node. A node that is not a TeltanexProvider throws
                // InvalidCastException at the cast.
                this.cds[i].SplitControl((TeltanexProvider)node);
            }
        }

        internal List<PdfRenderingError> FormatPackage()
        {
            List<PdfRenderingError> result = new List<PdfRenderingError>();

            // Threads that recorded no error are skipped, so the list is empty when no tile
            // failed.
            for (int i = 0; i < this.cds.Length; i++)
            {
                if (this.cds[i].AddMemory != null)
                {
                    result.Add(this.cds[i].AddMemory);
                }
            }

            return result;
        }
    }
}
