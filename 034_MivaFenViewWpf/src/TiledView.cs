/*
 * Base canvas for views whose content is drawn as image tiles supplied by a TiledItem. tileImages
 * maps each tile key to the TileImage showing it, and every add or remove updates the map and the
 * canvas children together. Tiles sit on a grid of DPI-adjusted 512-unit cells. After a zoom
 * change, images from the old zoom are scaled in place until new tiles arrive; then stale images
 * are removed or handed to the rendering engine's cache. Each operation has a virtual form acting
 * on this canvas and a form taking a target canvas, so subclasses can redirect it to an inner
 * canvas.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MivaFen.Graphics;
using Annots = MivaFen.Annotations;
using System;
using MivaFen.Content;
using MivaFen.View.Content;
using W = System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class TiledView : Canvas
    {
        protected Dictionary<long, TileImage> tileImages;
        /// <summary>
        /// One key-to-tile set per layer; GetLayer picks the set that AllTilesRendered reads, and
        /// the base creates a single layer.
        /// </summary>
        protected Dictionary<long, Tile>[] layerTiles;
        protected TiledItem item;

        internal TiledView(TiledItem item)
        {
            this.item = item;
            if (item != null)
            {
                // The item keeps a back-reference to the view that shows it.
                item.View = this;
            }
            tileImages = new Dictionary<long, TileImage>();
            CreateLayerTiles();
        }
        internal TiledItem Item
        {
            get { return item; }
            set
            {
                // Assigning the same item again does nothing. A new non-null item is linked and
                // OnItemChanged rebuilds item-specific content, while null is only stored.
                if ((object)item != (object)value)
                {
                    item = value;
                    if (item != null)
                    {
                        item.View = this;
                        OnItemChanged();
                    }
                }
            }
        }
        /// <summary>
        /// True when no tile in the current level's set reports NeedsRendering. An empty set gives
        /// true.
        /// </summary>
        internal bool AllTilesRendered
        {
            get
            {
                bool result = true;
                int index = GetLayer();
                foreach (KeyValuePair<long, Tile> entry in layerTiles[index])
                {
                    // Once a tile needs rendering, && stops reading NeedsRendering, but the loop
                    // still runs to the end.
                    result = result && !entry.Value.NeedsRendering;
                }
                return result;
            }
        }

        internal virtual void UpdatePlacement()
        {
        }

        protected virtual void CreateLayerTiles()
        {
            layerTiles = new Dictionary<long, Tile>[1];
            layerTiles[0] = new Dictionary<long, Tile>();
        }

        internal virtual int GetLayer()
        {
            return 0;
        }

        internal virtual void OnItemChanged()
        {
        }

        internal virtual void ShowTiles(IEnumerable<Tile> tiles)
        {
            ShowTiles(this, tiles, 0);
        }

        internal void ShowTiles(Canvas canvas, IEnumerable<Tile> tiles, int insertIndex)
        {
            // Example: with a tileSize of 512, the tile at column 2, row 1 is placed at (1024,
            // 512).
            int tileSize = item.Viewer.AdjustSizeWithScreenDpi(512d);
            foreach (Tile tile in tiles)
            {
                // A key already shown only gets its new image; its position and size stay as first
                // set.
                if (tileImages.ContainsKey(tile.Key))
                {
                    tileImages[tile.Key].Source = tile.Image;
                }
                else
                {
                    TileImage tileImage = new TileImage(tile);
                    tileImage.SnapsToDevicePixels = true;
                    tileImage.Source = tile.Image;
                    tileImage.Width = tile.Image.Width;
                    tileImage.Height = tile.Image.Height;
                    SetLeft(tileImage, (double)(tile.Column * tileSize));
                    SetTop(tileImage, (double)(tile.Row * tileSize));
                    // New tiles are inserted from insertIndex upward, which keeps their given
                    // order ahead of whatever already sat at that index.
                    canvas.Children.Insert(insertIndex, tileImage);
                    insertIndex++;
                    tileImages[tile.Key] = tileImage;
                }
            }
        }

        internal virtual void RemoveStaleTiles(Dictionary<long, Tile> tiles)
        {
            RemoveStaleTiles(this, tiles);
        }

        internal void RemoveStaleTiles(Canvas canvas, Dictionary<long, Tile> tiles)
        {
            // The zoom of the incoming set is read from its first tile; an empty set leaves zoom
            // at 0.
            int zoom = 0;
            foreach (Tile tile in tiles.Values)
            {
                zoom = tile.Zoom;
                break;
            }
            // Iterates a copy because entries are removed from tileImages inside the loop, which a
            // Dictionary enumerator does not allow.
            Dictionary<long, TileImage> snapshot = new Dictionary<long, TileImage>(tileImages);
            foreach (KeyValuePair<long, TileImage> entry in snapshot)
            {
                if (!tiles.ContainsKey(entry.Key))
                {
                    // Only images at the same zoom are removed; images from other zooms remain,
                    // scaled, until they are released.
                    if (entry.Value.Tile.Zoom == zoom)
                    {
                        canvas.Children.Remove(entry.Value);
                        tileImages.Remove(entry.Key);
                    }
                }
            }
        }

        internal virtual void RemoveShownTiles(Dictionary<long, Tile> tiles)
        {
            RemoveShownTiles(this, tiles);
        }

        internal void RemoveShownTiles(Canvas canvas, Dictionary<long, Tile> tiles)
        {
            // Removes from the caller's set every key already on screen, leaving only the tiles
            // still to be shown; tileImages itself is not modified during the loop.
            foreach (KeyValuePair<long, TileImage> entry in tileImages)
            {
                if (tiles.ContainsKey(entry.Key))
                {
                    tiles.Remove(entry.Key);
                }
            }
        }

        internal virtual void ClearTiles()
        {
            ClearTiles(this);
        }

        internal void ClearTiles(Canvas canvas)
        {
            // Walks backwards so that RemoveAt keeps the unvisited indexes valid.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                if (canvas.Children[i] is TileImage)
                {
                    canvas.Children.RemoveAt(i);
                }
            }
            tileImages.Clear();
            ReleaseTiles(canvas);
        }

        internal virtual void CopyEmulator()
        {
            CopyEmulator(this);
        }

        internal void CopyEmulator(Canvas canvas)
        {
        }

        internal virtual void ScaleOldTiles()
        {
            ScaleOldTiles(this);
        }

        internal void ScaleOldTiles(Canvas canvas)
        {
            int i = 0;
            while (i < canvas.Children.Count)
            {
                TileImage tileImage = canvas.Children[i] as TileImage;
                if (tileImage != null)
                {
                    // Example: a tile rendered at zoom 100, shown at item zoom 200 with Left 300,
                    // gets scale 2 and left (int)600 + 1 = 601, and is drawn twice as large. Tiles
                    // already at the item's zoom are left alone.
                    if (tileImage.Tile.Zoom != item.Zoom)
                    {
                        double scale = (double)item.Zoom / (double)tileImage.Tile.Zoom;
                        SetLeft(tileImage, (double)((int)(tileImage.Tile.Left * scale) + 1));
                        SetTop(tileImage, (double)((int)(tileImage.Tile.Top * scale) + 1));
                        tileImage.RenderTransform = new ScaleTransform(scale, scale);
                    }
                }
                i++;
            }
        }

        internal virtual void ReleaseOldTiles()
        {
            ReleaseOldTiles(this);
        }

        internal void ReleaseOldTiles(Canvas canvas)
        {
            // Walks backwards for safe RemoveAt. Old-zoom tiles leave both the map and the canvas,
            // and their Tile goes to the engine cache; the cast requires the tile manager to be a
            // PdfVisualDocumentRenderingEngine.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                TileImage tileImage = canvas.Children[i] as TileImage;
                if (tileImage != null)
                {
                    if (tileImage.Tile.Zoom != item.Zoom)
                    {
                        tileImages.Remove(tileImage.Tile.Key);
                        ((PdfVisualDocumentRenderingEngine)item.Viewer.TileManager).Cache.Add(tileImage.Tile);
                        canvas.Children.RemoveAt(i);
                    }
                }
            }
        }

        internal virtual void ReleaseTiles()
        {
            ReleaseTiles(this);
        }

        internal void ReleaseTiles(Canvas canvas)
        {
            // Returns every shown tile to the cache but leaves the images on the canvas and in
            // tileImages.
            int i = 0;
            while (i < canvas.Children.Count)
            {
                TileImage tileImage = canvas.Children[i] as TileImage;
                if (tileImage != null)
                {
                    ((PdfVisualDocumentRenderingEngine)item.Viewer.TileManager).Cache.Add(tileImage.Tile);
                }
                i++;
            }
        }

        internal virtual void Reset()
        {
            // Children and the map are cleared together so they stay in step.
            Children.Clear();
            tileImages.Clear();
        }

        internal virtual Point ToPageUnits(double x, double y)
        {
            // The base has no page mapping and always returns the origin; PageView overrides this.
            return new Point(0d, 0d);
        }
    }
}
