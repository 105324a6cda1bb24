/*
 * Renders one tile on a thread-pool thread and hands the result back through a
 * SynchronizationContext. CloneDomain reads the tile geometry from the MenuItemTree's LineLoader
 * and draws into the tile's pixel array. It then posts lineDisposed with itself as state, whether
 * rendering succeeded, threw or was cancelled. RemoveServer, called from the owning side, sets the
 * volatile sessionSet flag and stops an active renderer; the completion handler reads that flag to
 * decide whether to keep the tile.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System.Collections.Generic;
    using System.Threading;

    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    class ContextEventArgs
    {
        private Dictionary<object, object> resources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double renderScale;
        internal volatile bool sessionSet;
        private SynchronizationContext syncContext;
        private MenuItemTree bitmapRow;
        internal System.Threading.SendOrPostCallback lineDisposed;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        /// <summary>
        /// viewScale arrives as zoom times dpi over 72, so dividing by 100 gives the pixel scale.
        /// For example, zoom 100 at 144 dpi arrives as 200 and gives a render scale of 2.0.
        /// </summary>
        internal ContextEventArgs(MenuItemTree row, double viewScale, SynchronizationContext ctx, Dictionary<object, object> sharedResources)
        {
            this.renderScale = viewScale / 100;
            this.bitmapRow = row;
            this.syncContext = ctx;
            this.sharedResources = sharedResources;
            this.resources = new Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
        }

        internal MenuItemTree FindDisk
        {
            get{ return bitmapRow; }
            set{ bitmapRow = value; }
        }

        internal IGraphicRenderer OpenPackage
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList RebuildIcon
        {
            get { return renderList; }
            set { renderList = value; }
        }

        internal PdfRendererSettings DisconnectCommand
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// tileRenderer stays null until CloneDomain starts, so a cancel before then only sets the
        /// flag, which the completion handler still sees.
        /// </summary>
        internal void RemoveServer()
        {
            this.sessionSet = true;
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        internal void CloneDomain(object state)
        {
            PdfRenderList renderList = (PdfRenderList) state;
            LineLoader entry = bitmapRow.activeTimer;

            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;

            try
            {
                settings.BackgroundColor = -1;
                // The page area is passed as left, top, right, bottom, built from
                // currentCategory's x, y, width and height. The output size is the tile's pixel
                // width and height; e.g. containerPosition 512 and rootCancel 1024 give 512
                // columns.
                tileRenderer.RenderTile(bitmapRow.activeTimer.UncheckPane, bitmapRow.FindCommand, new BoundingBox(entry.currentCategory[0], entry.currentCategory[1], entry.currentCategory[0] + entry.currentCategory[2],
                                                                    entry.currentCategory[1] + entry.currentCategory[3]), entry.previousTimer, entry.idPosition, entry.containerPosition, entry.messageHandle, entry.rootCancel - entry.containerPosition, entry.rootReason - entry.messageHandle, renderScale, renderScale, renderList, settings);
            }
            catch
            {
            }

            // This post runs even after an exception, so the owner always learns that the job
            // ended and can take it out of its job table.
            syncContext.Post(lineDisposed, this);
        }

        internal void SplitXmlFile(object state)
        {
            CloneDomain(renderList);
        }
    }
}
