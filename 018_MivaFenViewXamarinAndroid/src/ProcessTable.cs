/*
 * Holds one rendered tile: the raw ARGB ints the renderer writes, the zoom it was rendered at and
 * an Android bitmap built lazily. OpenPath builds the bitmap on first access, optionally swapping
 * red and blue, then drops the int buffer. TogglePane disposes the bitmap.
 */
namespace MivaFen.View.Xamarin.Android
{
    using global::Android.Graphics;

    internal class ProcessTable
    {
        private bool swapRedBlue;
        private Bitmap bitmap;

        internal TreeNodeService valuesMap;

        private int[] pixels;

        /// <summary>
        /// Zoom the tile was rendered at, compared exactly by the cache and the scheduler.
        /// </summary>
        internal double queryInitialized;

        internal ProcessTable(TreeNodeService tile)
        {
            this.valuesMap = tile;
        }

        internal Bitmap OpenPath
        {
            get
            {
                if (this.bitmap == null)
                {
                    int[] colors = this.pixels;

                    if (this.swapRedBlue)
                    {
                        colors = new int[this.pixels.Length];
                        for (int i = 0; i < this.pixels.Length; i++)
                        {
                            // Keeps alpha and green and swaps the low and third bytes: 0xFF112233
                            // becomes 0xFF332211. The 0xFF mask discards sign bits from the
                            // arithmetic shift.
                            colors[i] = (int)((this.pixels[i] & 0xFF00FF00) | ((this.pixels[i] >> 16) & 0xFF) | ((this.pixels[i] << 16) & 0xFF0000));
                        }
                    }

                    int width = this.valuesMap.previousUrl - this.valuesMap.nameEnabled;
                    int height = this.valuesMap.containerAvailable - this.valuesMap.managerHeader;

                    this.bitmap = Bitmap.CreateBitmap(colors, width, height, Bitmap.Config.Argb8888);
                    // The buffer is released once the bitmap owns the pixels, so later reads of
                    // OpenTextFile return null.
                    this.pixels = null;
                }

                return this.bitmap;
            }
        }

        internal void GenerateResource(object[] args)
        {
            this.swapRedBlue = args[0] != null;
        }

        internal void TogglePane()
        {
            if (this.bitmap != null)
            {
                this.bitmap.Dispose();
            }
        }

        internal int[] OpenTextFile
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
