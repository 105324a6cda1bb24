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
    /// <summary>
    /// Base canvas that keeps rendered tiles keyed by tile id. It binds itself back to its page and
    /// can host tiles directly or in a child canvas passed to the helpers.
    /// </summary>
    internal class ResourceCollection : Canvas
    {
        protected Dictionary<long, TreeNodeContext> currentKeywords;
        protected Dictionary<long, Tile>[] nameSet;
        protected TiledItem userDataCollection;

        internal ResourceCollection(TiledItem page)
        {
            userDataCollection = page;
            if (page != null)
            {
                page.View = this;
            }
            currentKeywords = new Dictionary<long, TreeNodeContext>();
            ResolveSolution();
        }
        internal TiledItem BuildActivator
        {
            get { return userDataCollection; }
            set
            {
                if ((object)userDataCollection != (object)value)
                {
                    userDataCollection = value;
                    if (userDataCollection != null)
                    {
                        userDataCollection.View = this;
                        DisconnectNetwork();
                    }
                }
            }
        }
        /// <summary>
        /// True when no tile in the current level's set reports NeedsRendering. An empty set gives
        /// true.
        /// </summary>
        internal bool HideVector
        {
            get
            {
                bool result = true;
                int index = UnregisterTreeNode();
                foreach (KeyValuePair<long, Tile> entry in nameSet[index])
                {
                    result = result && !entry.Value.NeedsRendering;
                }
                return result;
            }
        }

        internal virtual void SelectFunction()
        {
        }

        protected virtual void ResolveSolution()
        {
            nameSet = new Dictionary<long, Tile>[1];
            nameSet[0] = new Dictionary<long, Tile>();
        }

        internal virtual int UnregisterTreeNode()
        {
            return 0;
        }

        internal virtual void DisconnectNetwork()
        {
        }

        internal virtual void EditCommand(IEnumerable<Tile> tiles)
        {
            EditCommand(this, tiles, 0);
        }

        /// <summary>
        /// A tile id already present only gets its image swapped, so repeated deliveries never
        /// stack duplicates. New tiles sit at column and row times 512 units scaled to screen DPI,
        /// and are inserted in order from insertIndex.
        /// </summary>
        internal void EditCommand(Canvas canvas, IEnumerable<Tile> tiles, int insertIndex)
        {
            int tileSize = userDataCollection.Viewer.AdjustSizeWithScreenDpi(512d);
            foreach (Tile tile in tiles)
            {
                if (currentKeywords.ContainsKey(tile.Key))
                {
                    currentKeywords[tile.Key].Source = tile.Image;
                }
                else
                {
                    TreeNodeContext tileImage = new TreeNodeContext(tile);
                    tileImage.SnapsToDevicePixels = true;
                    tileImage.Source = tile.Image;
                    tileImage.Width = tile.Image.Width;
                    tileImage.Height = tile.Image.Height;
                    SetLeft(tileImage, (double)(tile.Column * tileSize));
                    SetTop(tileImage, (double)(tile.Row * tileSize));
                    canvas.Children.Insert(insertIndex, tileImage);
                    insertIndex++;
                    currentKeywords[tile.Key] = tileImage;
                }
            }
        }

        internal virtual void AddBookmark(Dictionary<long, Tile> tiles)
        {
            AddBookmark(this, tiles);
        }

        /// <summary>
        /// The zoom is read from the first incoming tile. An empty map leaves zoom at 0, so only
        /// tiles of zoom 0 are dropped. A copy is iterated because entries are removed from the map
        /// during the loop.
        /// </summary>
        internal void AddBookmark(Canvas canvas, Dictionary<long, Tile> tiles)
        {
            int zoom = 0;
            foreach (Tile tile in tiles.Values)
            {
                zoom = tile.Zoom;
                break;
            }
            Dictionary<long, TreeNodeContext> snapshot = new Dictionary<long, TreeNodeContext>(currentKeywords);
            foreach (KeyValuePair<long, TreeNodeContext> entry in snapshot)
            {
                if (!tiles.ContainsKey(entry.Key))
                {
                    if (entry.Value.BatchBuildMethod.Zoom == zoom)
                    {
                        canvas.Children.Remove(entry.Value);
                        currentKeywords.Remove(entry.Key);
                    }
                }
            }
        }

        internal virtual void ListActivator(Dictionary<long, Tile> tiles)
        {
            ListActivator(this, tiles);
        }

        /// <summary>
        /// Removes from the request the tiles already shown, so only missing tiles get rendered.
        /// </summary>
        internal void ListActivator(Canvas canvas, Dictionary<long, Tile> tiles)
        {
            foreach (KeyValuePair<long, TreeNodeContext> entry in currentKeywords)
            {
                if (tiles.ContainsKey(entry.Key))
                {
                    tiles.Remove(entry.Key);
                }
            }
        }

        internal virtual void RebuildOptions()
        {
            RebuildOptions(this);
        }

        /// <summary>
        /// All tile images are dropped and the map is emptied. The final pass then finds no tiles,
        /// so it calls nothing.
        /// </summary>
        internal void RebuildOptions(Canvas canvas)
        {
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                if (canvas.Children[i] is TreeNodeContext)
                {
                    canvas.Children.RemoveAt(i);
                }
            }
            currentKeywords.Clear();
            SortConnection(canvas);
        }

        internal virtual void CopyEmulator()
        {
            CopyEmulator(this);
        }

        internal void CopyEmulator(Canvas canvas)
        {
        }

        internal virtual void SortCommand()
        {
            SortCommand(this);
        }

        /// <summary>
        /// Tiles made at another zoom stay visible but are stretched by the zoom ratio until
        /// replacements arrive. Example: a zoom-100 tile at 512 under zoom 200 gets scale 2, is
        /// placed at 1025 and is drawn at double size. The +1 offset matches the page border.
        /// </summary>
        internal void SortCommand(Canvas canvas)
        {
            int i = 0;
            while (i < canvas.Children.Count)
            {
                TreeNodeContext tileImage = canvas.Children[i] as TreeNodeContext;
                if (tileImage != null)
                {
                    if (tileImage.BatchBuildMethod.Zoom != userDataCollection.Zoom)
                    {
                        double scale = (double)userDataCollection.Zoom / (double)tileImage.BatchBuildMethod.Zoom;
                        SetLeft(tileImage, (double)((int)(tileImage.BatchBuildMethod.Left * scale) + 1));
                        SetTop(tileImage, (double)((int)(tileImage.BatchBuildMethod.Top * scale) + 1));
                        tileImage.RenderTransform = new ScaleTransform(scale, scale);
                    }
                }
                i++;
            }
        }

        internal virtual void DetachDeployment()
        {
            DetachDeployment(this);
        }

        /// <summary>
        /// Tiles from another zoom are unmapped, handed back to the tile manager and removed. The
        /// loop walks backwards because it removes entries.
        /// </summary>
        internal void DetachDeployment(Canvas canvas)
        {
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                TreeNodeContext tileImage = canvas.Children[i] as TreeNodeContext;
                if (tileImage != null)
                {
                    if (tileImage.BatchBuildMethod.Zoom != userDataCollection.Zoom)
                    {
                        currentKeywords.Remove(tileImage.BatchBuildMethod.Key);
                        ((PdfVisualDocumentRenderingEngine)userDataCollection.Viewer.TileManager).Cache.Add(tileImage.BatchBuildMethod);
                        canvas.Children.RemoveAt(i);
                    }
                }
            }
        }

        internal virtual void SortConnection()
        {
            SortConnection(this);
        }

        /// <summary>
        /// Hands every displayed tile back to the tile manager but keeps it on screen and in the
        /// map.
        /// </summary>
        internal void SortConnection(Canvas canvas)
        {
            int i = 0;
            while (i < canvas.Children.Count)
            {
                TreeNodeContext tileImage = canvas.Children[i] as TreeNodeContext;
                if (tileImage != null)
                {
                    ((PdfVisualDocumentRenderingEngine)userDataCollection.Viewer.TileManager).Cache.Add(tileImage.BatchBuildMethod);
                }
                i++;
            }
        }

        internal virtual void SelectStore()
        {
            Children.Clear();
            currentKeywords.Clear();
        }

        internal virtual Point UncheckDirectory(double x, double y)
        {
            return new Point(0d, 0d);
        }
    }
}
