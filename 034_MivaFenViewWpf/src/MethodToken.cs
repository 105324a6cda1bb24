/*
 * Base class for a page-like item laid out in the view. It holds its position and pixel size
 * relative to the visible area, the image-box origin, dpi, opacity, a layout version and a tile
 * queue. Its geometry helpers answer hit tests and visibility for the item and for its tiles,
 * whose offsets are relative to the item. Rendering, scaling and tile completion are virtual hooks
 * that do nothing here and are overridden by NodeFactory.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class MethodToken
    {
        /// <summary>
        /// False by default; CommandSerializer renders non-opaque items with a different background
        /// value.
        /// </summary>
        protected bool _isOpaque;
        protected int _dpi;
        protected bool _isEnabled;
        protected PdfDocumentView _documentView;
        protected ClientLayout _visualElement;
        protected ConfigQueue _tileQueue;
        /// <summary>
        /// Position in the visible area's coordinates; IsVisibleInArea tests it against a rectangle
        /// at (0, 0).
        /// </summary>
        protected int _x;
        protected int _y;
        protected int _width;
        protected int _height;
        protected int _imageBoxX;
        protected int _imageBoxY;
        protected int _layoutVersion;

        internal MethodToken()
        {
            _layoutVersion = 0;
            _isOpaque = false;
            _tileQueue = new ConfigQueue();
            _isEnabled = true;
        }

        internal bool IsOpaque => _isOpaque;

        internal int Dpi => _dpi;

        internal bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        internal PdfDocumentView DocumentView
        {
            get { return _documentView; }
            set { _documentView = value; }
        }

        internal ClientLayout VisualElement
        {
            get { return _visualElement; }
            set { _visualElement = value; }
        }

        internal ConfigQueue TileQueue => _tileQueue;

        internal int X
        {
            get { return _x; }
            set { _x = value; }
        }

        internal int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        internal int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        internal int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        internal int ImageBoxX => _imageBoxX;

        internal int ImageBoxY => _imageBoxY;

        internal virtual PdfStandardRectangle VisibleBox => null;

        internal virtual int Rotation => 0;

        internal int LayoutVersion
        {
            get { return _layoutVersion; }
            set { _layoutVersion = value; }
        }

        internal virtual int LayerCount => 1;

        /// <summary>
        /// True unless the first rectangle lies wholly left of, above, below or right of the area.
        /// For example, (600, 0, 100, 50) overlaps the area (0, 0, 800, 600); with x = 800 it does
        /// not.
        /// </summary>
        internal bool Intersects(int x, int y, int width, int height, int areaX, int areaY, int areaWidth, int areaHeight)
        {
            return !(x + width < areaX || y + height < areaY || y >= areaY + areaHeight || x >= areaX + areaWidth);
        }

        internal virtual bool IsVisibleInArea(int areaWidth, int areaHeight)
        {
            return Intersects(_x, _y, _width, _height, 0, 0, areaWidth, areaHeight);
        }

        internal virtual void OnTilesRendered(IEnumerable<ConfigEventArgs> tiles, bool isCompleted, int tag, object state)
        {
        }

        /// <summary>
        /// Every tile is flagged through EditSolution before CompleteTiles runs with isRendered
        /// false.
        /// </summary>
        internal void CancelTiles(List<ConfigEventArgs> tiles, int tag)
        {
            for (var index = 0; index < tiles.Count; index++)
                tiles[index].EditSolution = true;
            CompleteTiles(tiles, false, tag);
        }

        internal virtual void UpdateScale(int dpi, double scale)
        {
        }

        internal virtual void RequestRender(int layer, int requestId, int areaWidth, int areaHeight)
        {
        }

        internal virtual void ResetTiles(int value)
        {
            _tileQueue.EnableNetwork(value);
        }

        /// <summary>
        /// Tile offsets are relative to the item, so _x/_y are added before testing against the
        /// visible area.
        /// </summary>
        internal virtual bool IsTileVisible(ConfigEventArgs tile, int areaWidth, int areaHeight)
        {
            return Intersects(tile.QuoteBitmap + _x, tile.LoadView + _y, tile.CloseBuilder, tile.OrderMenu, 0, 0, areaWidth, areaHeight);
        }

        /// <summary>
        /// The bounds are half-open: x = _x is inside, but x = _x + _width is not.
        /// </summary>
        internal virtual bool Contains(int x, int y)
        {
            if (x >= _x && x < _x + _width && y >= _y)
                return y < _y + _height;
            return false;
        }

        protected virtual void CompleteTiles(IEnumerable<ConfigEventArgs> tiles, bool isRendered, int tag)
        {
        }
    }
}
