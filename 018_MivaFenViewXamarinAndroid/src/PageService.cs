/*
 * Holds one rendered tile. The renderer fills Pixels, and the first read of Bitmap turns them into
 * an Android ARGB_8888 bitmap sized to the tile's pixel rectangle, then drops the array.
 * OnTileGenerated decides beforehand whether red and blue are swapped, and Dispose frees the
 * bitmap.
 */
using System;
using MivaFen.View;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Rendered page tile.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class PageService
    {
        private bool invert = false;
        private global::Android.Graphics.Bitmap bm;
        internal TreeNodeDesigner tileObj;
        private int[] pixels;
        internal double scale;

        internal PageService(TreeNodeDesigner tileObj)
        {
            this.tileObj = tileObj;
        }

        internal global::Android.Graphics.Bitmap Bitmap
        {
            get
            {
                if (bm == null)
                {
                    Int32[] pixels = this.pixels;
                    if (invert)
                    {
                        pixels = new Int32[this.pixels.Length];
                        for (int px = 0; px < this.pixels.Length; px++)
                        {
                            // Swaps the red and blue bytes and keeps alpha and green, so
                            // 0xFF112233 becomes 0xFF332211.
                            pixels[px] = (Int32)(this.pixels[px] & 0xff00ff00) | ((this.pixels[px] >> 16) & 0xff) | ((this.pixels[px] << 16) & 0xff0000);
                        }
                    }
                    int w = tileObj.tileX2 - tileObj.tileX1;
                    int h = tileObj.tileY2 - tileObj.tileY1;
                    // The array must hold at least w times h pixels, one for each tile pixel.
                    bm = global::Android.Graphics.Bitmap.CreateBitmap(pixels, w, h, global::Android.Graphics.Bitmap.Config.Argb8888);
                    // From here on Pixels returns null, and later reads reuse bm.
                    this.pixels = null;
                }
                return bm;
            }
        }

        internal void OnTileGenerated(object[] args)
        {
            // Only whether the first argument is non-null matters; the call must come before
            // Bitmap is first read to take effect.
            invert = (args[0] != null);
        }

        internal void Dispose()
        {
            if (bm != null)
            {
                bm.Dispose();
            }
        }

        internal int[] Pixels
        {
            get
            {
                return pixels;
            }
            set
            {
                pixels = value;
            }
        }
    }
}
