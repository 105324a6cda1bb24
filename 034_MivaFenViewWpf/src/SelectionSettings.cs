/*
 * Carries one tile-rendering request from ServerFactory to the ClientTable worker and back to the
 * UI-side callbacks. It holds the item, its tiles, the pixel region and buffer, scale factors,
 * render data and the SynchronizationContext the results are posted to.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using MivaFen.Rendering;

    internal class SelectionSettings
    {
        private AddinStream logger;
        private ActionCollection item;
        private SynchronizationContext syncContext;
        private List<ActivatorContext> tiles;
        private uint requestId;
        /// <summary>
        /// Four values {left, top, right, bottom}, as built by ServerFactory.ComputeBounds.
        /// </summary>
        private int[] bounds;
        private StubHelper renderData;
        private PdfRenderList renderList;
        /// <summary>
        /// ServerFactory's shared pixel buffer, reused across requests.
        /// </summary>
        private int[] pixels;
        /// <summary>
        /// Chooses which of an annotation's two render-list slots applies; also handed to the
        /// item's callbacks.
        /// </summary>
        private int appearanceIndex;
        private bool cancelled;
        private double scaleX;
        private double scaleY;
        internal SelectionSettings(SynchronizationContext syncContext, ActionCollection item, List<ActivatorContext> tiles, int[] bounds, double scaleX, double scaleY, StubHelper renderData, PdfRenderList renderList, int[] pixels)
        {
            this.syncContext = syncContext;
            this.item = item;
            this.tiles = tiles;
            this.bounds = bounds;
            this.scaleX = scaleX;
            this.scaleY = scaleY;
            this.renderData = renderData;
            this.renderList = renderList;
            this.pixels = pixels;
            // The cast throws InvalidCastException if the logger is a non-null object of another
            // type.
            this.logger = (AddinStream)item.ListMenu.Logger;
        }

        internal AddinStream RegisterMemory
        {
            get { return this.logger; }
        }

        internal ActionCollection ListCondition
        {
            get { return this.item; }
        }

        internal SynchronizationContext ClearDisk
        {
            get { return this.syncContext; }
        }

        internal List<ActivatorContext> UpdateWindow
        {
            get { return this.tiles; }
        }

        internal uint UncheckGroup
        {
            get { return this.requestId; }
            set
            {
                this.requestId = value;
            }
        }

        internal int[] CleanContext
        {
            get { return this.bounds; }
        }

        internal StubHelper OrderContext
        {
            get { return this.renderData; }
            set
            {
                this.renderData = value;
            }
        }

        /// <summary>
        /// The worker nulls this and OrderContext once the request has been rendered and posted.
        /// </summary>
        internal PdfRenderList CleanBuilder
        {
            get { return this.renderList; }
            set
            {
                this.renderList = value;
            }
        }

        internal int[] BuildResource
        {
            get { return this.pixels; }
        }

        internal int FindPage
        {
            get { return this.appearanceIndex; }
            set
            {
                this.appearanceIndex = value;
            }
        }

        internal bool UncheckEditor
        {
            get { return this.cancelled; }
            set
            {
                this.cancelled = value;
            }
        }

        internal double ReduceNode
        {
            get { return this.scaleX; }
        }

        internal double ReduceMenuItem
        {
            get { return this.scaleY; }
        }

        /// <summary>
        /// Clears the tile list in place; ServerFactory's handlers call it after handing the tiles
        /// back.
        /// </summary>
        internal void PrintDrive()
        {
            this.tiles.Clear();
        }
    }

}
