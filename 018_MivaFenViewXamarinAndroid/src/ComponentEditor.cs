/*
 * Holds one tile's rendered ARGB pixels and turns them into an Android Bitmap the first time Image
 * is read. PaneEditor fills Pixels on a worker thread. The getter then builds the bitmap once,
 * swaps red and blue if asked, and drops the pixel array. level records the zoom the pixels were
 * rendered at, and the caches compare it against the view's level.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class ComponentEditor
    {
        bool swapRedBlue;
        Bitmap bitmap;

        internal ActivatorManager tile;

        int[] pixels;
        internal double level;

        internal ComponentEditor(ActivatorManager tile)
        {
            this.tile = tile;
        }

        internal Bitmap Image
        {
            get
            {
                if (this.bitmap is null)
                {
                    int[] pixels = this.pixels;
                    if (this.swapRedBlue)
                    {
                        pixels = new int[this.pixels.Length];
                        for (int index = 0; index < this.pixels.Length; index++)
                        {
                            // Keeps alpha and green and exchanges the bytes in bits 0-7 and 16-23.
                            // For example, 0xFF112233 becomes 0xFF332211.
                            pixels[index] = (int)((uint)(this.pixels[index] & 0xFF00FF00) | ((uint)(this.pixels[index] >> 16) & 0xFF) | (((uint)this.pixels[index] << 16) & 0xFF0000));
                        }
                    }

                    int width = this.tile.width - this.tile.dx;
                    int height = this.tile.height - this.tile.dy;

                    bitmap = Bitmap.CreateBitmap(pixels, width, height, Bitmap.Config.Argb8888);
                    // After conversion the bitmap is the only copy, so Pixels reads null from then
                    // on.
                    this.pixels = null;
                }

                return this.bitmap;
            }
        }

        internal void Initialize(object[] javaItems)
        {
            // The swap is enabled only when the first item is non-null. DatabaseFactory passes its
            // graphic renderer factory in that slot.
            this.swapRedBlue = javaItems[0] != null;
        }

        internal void Dispose()
        {
            if (!(this.bitmap is null))
            {
                this.bitmap.Dispose();
            }
        }

        internal int[] Pixels
        {
            get
            {
                return this.pixels;
            }

            set
            {
                this.pixels = value;
            }
        }
    }
}
