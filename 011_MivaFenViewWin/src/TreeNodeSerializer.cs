/*
 * Carries one tile-render request to DatabaseTable's worker thread. It bundles the
 * SynchronizationContext that results are posted to, the page view and its tiles, the draw area,
 * the pixel buffer, the zoom values, the render list and the command set. After rendering, the
 * worker nulls OrderImage and NavigateAspect so the posted request does not keep them alive.
 */
using MivaFen.Rendering;
using System.Threading;
using System.Collections.Generic;

namespace MivaFen.View.Win
{


    internal class TreeNodeSerializer
    {
        internal TreeNodeSerializer(SynchronizationContext context, ProjectSet pageView,
                                    List<DriveList> newTiles, int[] usedPageCanvas, double maxPageDimension,
                                    double startZoom, CommandSet lessTiles, PdfRenderList pagesInTheWay,
                                    int[] boundary)
        {
            this.context = context;
            this.pageView = pageView;
            // Keeps the caller's list instance, so CheckTeltanex clears it for every holder of
            // that list.
            this.tiles = newTiles;
            this.drawArea = usedPageCanvas;
            this.maxPageDimension = maxPageDimension;
            this.startZoom = startZoom;
            this.commandSet = lessTiles;
            this.renderList = pagesInTheWay;
            this.pixelBuffer = boundary;
        }

        private ProjectSet pageView;

        private SynchronizationContext context;

        private List<DriveList> tiles;

        private uint orderValue;

        /// <summary>
        /// Left, top, right, bottom; the worker derives width as [2]-[0] and height as [3]-[1].
        /// </summary>
        private int[] drawArea;

        private CommandSet commandSet;

        private PdfRenderList renderList;

        /// <summary>
        /// Buffer the worker renders into and then hands to the tiles.
        /// </summary>
        private int[] pixelBuffer;

        private int viewValue;

        private bool outlineFlag;

        private double maxPageDimension;

        private double startZoom;

        internal ProjectSet JoinActivity
        {
            get { return pageView; }
        }

        internal SynchronizationContext BuildTextFile
        {
            get { return context; }
        }

        internal List<DriveList> JoinSelection
        {
            get { return tiles; }
        }


        internal uint OrderView
        {
            get { return orderValue; }
            set { orderValue = value; }
        }


        internal int[] QuoteNode
        {
            get { return drawArea; }
        }


        internal CommandSet NavigateAspect
        {
            get { return commandSet; }
            set { commandSet = value; }
        }

        internal PdfRenderList OrderImage
        {
            get { return renderList; }
            set { renderList = value; }
        }

        internal int[] ShowDevice
        {
            get { return pixelBuffer; }
        }


        internal int ViewView
        {
            get { return viewValue; }
            set { viewValue = value; }
        }

        internal bool DisconnectOutline
        {
            get { return outlineFlag; }
            set { outlineFlag = value; }
        }


        internal double DeployTeltanex
        {
            get { return maxPageDimension; }
        }


        internal double SaveMenu
        {
            get { return startZoom; }
        }

        internal void CheckTeltanex()
        {
            tiles.Clear();
        }

    }
}
