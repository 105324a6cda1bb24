namespace MivaFen.View.Wpf
{
    using global::MivaFen.Graphics;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Base for page and overlay items. It holds the screen origin, the pixel size, the pass
    /// counter and the pending tile set.
    /// </summary>
    internal class TiledItem
    {
        #region Internal variables
        protected bool isPage;
        protected int zoom;
        protected IPdfView viewer;
        protected TiledView view;
        protected PendingTileSet pendingTiles;
        protected int left;
        protected int top;
        protected int width;
        protected int height;
        protected int imageLeft;
        protected int imageTop;
        protected int pass;
        #endregion Internal variables

        #region Construction
        internal TiledItem()
        {
            this.pass = 0;
            this.isPage = false;
            this.pendingTiles = new PendingTileSet();
        }
        #endregion Construction

        #region Internal properties
        internal bool IsPage
        {
            get
            {
                return this.isPage;
            }
        }

        internal int Zoom
        {
            get
            {
                return this.zoom;
            }
        }

        internal IPdfView Viewer
        {
            get
            {
                return this.viewer;
            }
            set
            {
                this.viewer = value;
            }
        }

        internal TiledView View
        {
            get
            {
                return this.view;
            }
            set
            {
                this.view = value;
            }
        }

        internal PendingTileSet PendingTiles
        {
            get
            {
                return this.pendingTiles;
            }
        }

        internal int Left
        {
            get
            {
                return this.left;
            }
            set
            {
                this.left = value;
            }
        }

        internal int Top
        {
            get
            {
                return this.top;
            }
            set
            {
                this.top = value;
            }
        }

        internal int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        internal int Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        internal int ImageLeft
        {
            get
            {
                return this.imageLeft;
            }
        }

        internal int ImageTop
        {
            get
            {
                return this.imageTop;
            }
        }

        internal virtual PdfStandardRectangle PageBox
        {
            get
            {
                return null;
            }
        }

        internal virtual int PageRotation
        {
            get
            {
                return 0;
            }
        }

        internal int Pass
        {
            get
            {
                return this.pass;
            }
            set
            {
                this.pass = value;
            }
        }

        internal virtual int LayerCount
        {
            get
            {
                return 1;
            }
        }
        #endregion Internal properties

        #region Internal methods
        /// <summary>
        /// Inclusive on the left and top edges, so an item touching the clip edge counts as
        /// visible. It is exclusive on the right and bottom edges.
        /// </summary>
        internal bool Intersects(int left, int top, int width, int height, int clipLeft, int clipTop, int clipWidth, int clipHeight)
        {
            return left + width >= clipLeft && top + height >= clipTop && top < clipTop + clipHeight && left < clipLeft + clipWidth;
        }

        /// <summary>
        /// Visibility against a viewport of the given size that starts at 0,0.
        /// </summary>
        internal virtual bool IsVisible(int clipWidth, int clipHeight)
        {
            return this.Intersects(this.left, this.top, this.width, this.height, 0, 0, clipWidth, clipHeight);
        }

        internal virtual void OnTilesRendered(IEnumerable<Tile> tiles, bool isFinalPass, int layer, object source)
        {
        }

        /// <summary>
        /// Marks the tiles as built before running a non-final completion step.
        /// </summary>
        internal void OnTilesDiscarded(List<Tile> tiles, int layer)
        {
            int num = 0;
            while (num < tiles.Count)
            {
                tiles[num].NeedsRendering = true;
                num++;
            }

            this.CompleteTiles(tiles, false, layer);
        }

        internal virtual void SetZoom(int zoom, double zoomFactor)
        {
        }

        internal virtual void RequestTiles(int layer, int zoom, int clipWidth, int clipHeight)
        {
        }

        internal virtual void ClearPendingTiles(int layer)
        {
            this.pendingTiles.RemoveLayer(layer);
        }

        internal virtual bool IsTileVisible(Tile tile, int clipWidth, int clipHeight)
        {
            return this.Intersects(tile.Left + this.left, tile.Top + this.top, tile.ImageWidth, tile.ImageHeight, 0, 0, clipWidth, clipHeight);
        }

        /// <summary>
        /// Hit test in viewport pixels. It is inclusive on the left and top, and exclusive on the
        /// right and bottom.
        /// </summary>
        internal virtual bool Contains(int location_x, int location_y)
        {
            if (location_x >= this.left)
            {
                if (location_x < this.left + this.width && location_y >= this.top)
                {
                    return location_y < this.top + this.height;
                }
            }

            return false;
        }
        #endregion Internal methods

        #region Protected methods
        protected virtual void CompleteTiles(IEnumerable<Tile> tiles, bool isFinalPass, int layer)
        {
        }
        #endregion Protected methods
    }
}
