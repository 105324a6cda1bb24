/*
 * Holds the raw 32-bit pixels a render job writes for one tile, and turns them into an Android
 * bitmap on first access.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    internal class TileBitmap
    {
        private bool swapRedBlue;
        private Bitmap bitmap;
        internal Tile tile;
        private int[] pixels;
        internal double zoom;

        internal TileBitmap(Tile tile)
        {
            this.tile = tile;
        }

        internal Bitmap RenderedBitmap
        {
            get
            {
                if (this.bitmap == null)
                {
                    int[] pixelsArray = this.pixels;
                    
                    if (this.swapRedBlue == true)
                    {
                        pixelsArray = new int[this.pixels.Length];

                        // Swaps the low and high colour bytes and keeps alpha and green:
                        // 0xFF112233 becomes 0xFF332211.
                        for (int y = 0; y < this.pixels.Length; y++)
                            pixelsArray[y] = (int)((this.pixels[y] & 0xff00ff00)) | ((this.pixels[y] >> 16) & 0xff) | ((this.pixels[y] << 16) & 0xff0000);
                    }

                    int width = this.tile.right - this.tile.left;
                    int height = this.tile.bottom - this.tile.top;

                    this.bitmap = Bitmap.CreateBitmap(pixelsArray, width, height, Bitmap.Config.Argb8888);
                    // The pixel array is dropped once the bitmap exists. Pixels must therefore be
                    // complete before the first RenderedBitmap read, and later writes to it are
                    // not shown.
                    this.pixels = null;
                }

                return this.bitmap;
            }
        }

        /// <summary>
        /// TileRenderManager passes its renderer factory as settings[0], so channels are swapped
        /// whenever a factory is set.
        /// </summary>
        internal void Initialize(object[] settings)
        {
            this.swapRedBlue = settings[0] != null;
        }


        /// <summary>
        /// Only the Android bitmap is released; a pixel array not yet converted is left as it is.
        /// </summary>
        internal void Dispose()
        {
            if (this.bitmap != null)
                this.bitmap.Dispose();
        }

        internal int[] Pixels
        {
            get { return this.pixels; }
            set { this.pixels = value; }
        }
    }
}
