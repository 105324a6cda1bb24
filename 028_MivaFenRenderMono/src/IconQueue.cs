/*
 * Feeds scanline spans from an edge list to a painter, and for image fills first fetches each
 * span's pixels from an image source. The edge list fills the scanline once per iteration of
 * CopyMenu until it runs out. The int buffer given to the constructor is the shared scratch area
 * that BatchBuildServer writes and the painter reads.
 */
namespace MivaFen.Render.Mono
{
    internal class IconQueue
    {
        /// <summary>
        /// Scratch pixels for one span, written from index 0; it must hold as many pixels as the
        /// longest span.
        /// </summary>
        internal int[] dataSet;
        internal IconQueue(int[] buffer)
        {
            this.dataSet = buffer;
        }

        internal void DeleteDomain(BookmarkEventArgs edges, ComponentEditor scanline, VectorList painter, bool fillFlag)
        {
            // Spans are produced only when RegisterMenuItem reports edges to walk; otherwise
            // nothing is drawn.
            if (edges.RegisterMenuItem())
            {
                scanline.ViewAspect(edges.activeUrl.variableList, edges.activeUrl.node, null);

                while (edges.CopyMenu(scanline, fillFlag))
                {
                    painter.NavigateFunction(scanline);
                }
            }
        }

        internal void ViewAction(BookmarkEventArgs edges, ComponentEditor scanline, VectorList painter, AssistantSite imageSource)
        {
            if (edges.RegisterMenuItem())
            {
                scanline.ViewAspect(edges.activeUrl.variableList, edges.activeUrl.node, null);

                // The image source is prepared once per fill, before any span samples it.
                imageSource.ChangeDomain();

                while (edges.CopyMenu(scanline, false))
                {
                    BatchBuildServer(scanline, painter, imageSource);
                }
            }
        }

        internal void BatchBuildServer(ComponentEditor scanline, VectorList painter, AssistantSite imageSource)
        {
            int origin = scanline.SelectPackage;
            int pointsCount = scanline.SearchDialog();
            FormTable subPath;

            // Span entries are 1-based, so the loop runs from 1 to pointsCount inclusive.
            for (int p = 1; p <= pointsCount; ++p)
            {
                subPath = scanline.logInitialized[p];
                // Samples nextData pixels starting at column dataSet on row origin into the
                // scratch buffer, and the painter then writes those same pixels back with the
                // span's coverage.
                imageSource.SplitStub(this.dataSet, 0, subPath.dataSet, origin, subPath.nextData);
                painter.DisposeView(subPath.dataSet, origin, subPath.nextData, this.dataSet, 0, scanline.nodeCollection, subPath.propStoreInitialized);

            }
        }
    }
}
