/*
 * Identifies one square tile of a rendered page by page id, row and column, and packs them into
 * Key, the integer NodeCollection uses to look tiles up. Callers fill the pixel rectangle, bounds,
 * media box and rotation. UpdateTileRect then turns the row and column into the matching part of
 * tileMBoxRect in page units and stores it in boxRect. ToString formats page id, row and column
 * with resource string 276.
 */
using System.Text;
using MivaFen.Graphics;
using Java.IO;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android;
using MivaFen.View;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Page tile helper.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class TreeNodeDesigner
    {
        /// <summary>
        /// Edge length of a tile in pixels; UpdateTileRect divides it by the rendered page size to
        /// get the tile's share of the media box.
        /// </summary>
        internal const int TileSize = 512;
        internal const int PageShift = 16;
        private MethoselneNoer vTile;
        private int key;
        private int pageId;
        private int row;
        private int col;
        internal bool CancelRenderingThread;
        internal int tileX1;
        internal int tileY1;
        internal int tileX2;
        internal int tileY2;
        /// <summary>
        /// Rendered page as x, y, width, height in pixels; UpdateTileRect divides by bounds[2] and
        /// bounds[3].
        /// </summary>
        internal int[] bounds;
        internal PdfStandardRectangle tileMBoxRect;
        internal int rotation;
        internal PdfStandardRectangle boxRect;

        internal TreeNodeDesigner(MethoselneNoer vTile, byte row, byte col)
        {
            this.vTile = vTile;
            pageId = vTile.vPage.UncheckOptions;
            this.row = row;
            this.col = col;
            // row and col are bytes, so each fits in 8 bits below the page id: page 3, row 2,
            // column 5 gives 196608 + 512 + 5 = 197125.
            key = (pageId << TreeNodeDesigner.PageShift) + (row << 8) + col;
        }

        internal MethoselneNoer VPageTile
        {
            get
            {
                return vTile;
            }
            set
            {
                vTile = value;
            }
        }

        internal int Key
        {
            get
            {
                return key;
            }
        }

        internal int PageId
        {
            get
            {
                return pageId;
            }
        }

        internal int Row
        {
            get
            {
                return row;
            }
        }

        internal int Column
        {
            get
            {
                return col;
            }
        }

        internal void UpdateTileRect(int rotateBy)
        {
            double tLeft = tileMBoxRect.LLX;
            double tBottom = tileMBoxRect.LLY;
            double tRight = tileMBoxRect.URX;
            double tTop = tileMBoxRect.URY;

            // Any other angle matches no case and leaves boxRect as the whole media box.
            switch (rotateBy)
            {
                case 0:
                case 360:

                    // Example: bounds[2] 1024 and a media box from 0 to 612 wide, column 1 gives
                    // tLeft 306 and tRight 612; a tile past the edge is clamped to URX.
                    tLeft = tileMBoxRect.LLX + (col * TileSize) / (double)bounds[2] * tileMBoxRect.Width;
                    tRight = tLeft + TileSize / (double)bounds[2] * tileMBoxRect.Width;

                    if (tRight > tileMBoxRect.URX)
                    {
                        tRight = tileMBoxRect.URX;
                    }

                    // Rows count down from the top edge.
                    tTop = tileMBoxRect.URY - (row * TileSize) / (double)bounds[3] * tileMBoxRect.Height;
                    tBottom = tTop - TileSize / (double)bounds[3] * tileMBoxRect.Height;

                    if (tBottom < tileMBoxRect.LLY)
                    {
                        tBottom = tileMBoxRect.LLY;
                    }

                    break;

                case 90:
                case -270:

                    // Turned a quarter: rows run along x against the rendered height, and columns
                    // run up from the bottom against the rendered width.
                    tLeft = tileMBoxRect.LLX + (row * TileSize) / (double)bounds[3] * tileMBoxRect.Width;
                    tRight = tLeft + TileSize / (double)bounds[3] * tileMBoxRect.Width;

                    if (tRight > tileMBoxRect.URX)
                    {
                        tRight = tileMBoxRect.URX;
                    }

                    tBottom = tileMBoxRect.LLY + (col * TileSize) / (double)bounds[2] * tileMBoxRect.Height;
                    tTop = tBottom + TileSize / (double)bounds[2] * tileMBoxRect.Height;

                    if (tTop > tileMBoxRect.URY)
                    {
                        tTop = tileMBoxRect.URY;
                    }

                    break;

                case 180:
                case -180:

                    // Upside down: columns count from the right edge and rows from the bottom.
                    tRight = tileMBoxRect.URX - (col * TileSize) / (double)bounds[2] * tileMBoxRect.Width;
                    tLeft = tRight - TileSize / (double)bounds[2] * tileMBoxRect.Width;

                    if (tLeft < tileMBoxRect.LLX)
                    {
                        tLeft = tileMBoxRect.LLX;
                    }

                    tBottom = tileMBoxRect.LLY + (row * TileSize) / (double)bounds[3] * tileMBoxRect.Height;
                    tTop = tBottom + TileSize / (double)bounds[3] * tileMBoxRect.Height;

                    if (tTop > tileMBoxRect.URY)
                    {
                        tTop = tileMBoxRect.URY;
                    }

                    break;

                case 270:
                case -90:

                    // Columns count down from the top along y, and rows count leftward from the
                    // right edge along x.
                    tTop = tileMBoxRect.URY - (col * TileSize) / (double)bounds[2] * tileMBoxRect.Height;
                    tBottom = tTop - TileSize / (double)bounds[2] * tileMBoxRect.Height;

                    if (tBottom < tileMBoxRect.LLY)
                    {
                        tBottom = tileMBoxRect.LLY;
                    }

                    tRight = tileMBoxRect.URX - (row * TileSize) / (double)bounds[3] * tileMBoxRect.Width;
                    tLeft = tRight - TileSize / (double)bounds[3] * tileMBoxRect.Width;

                    if (tLeft < tileMBoxRect.LLX)
                    {
                        tLeft = tileMBoxRect.LLX;
                    }

                    break;
            }

            // Lower-left corner first, then upper-right, as in the media box.
            boxRect = new PdfStandardRectangle(tLeft, tBottom, tRight, tTop);
        }

        public override string ToString()
        {
            return string.Format(DriveOptions.GetString(276), pageId, row, col);
        }
    }
}
