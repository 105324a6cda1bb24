/*
 * Holds one rendered tile: an ARGB pixel buffer that is filled elsewhere and turned into an
 * Android bitmap the first time the bitmap is requested. The bitmap's size comes from the tile's
 * DomainInfo bounds, and red and blue can be swapped on the way. RebuildQueue must be called
 * before that first request, since the swap is decided there.
 */
using Android.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    class DatabaseConverter
    {
        bool swapRedBlue;
        Bitmap bitmap;
        /// <summary>
        /// The tile's position and bounds; the bitmap's width and height are derived from it.
        /// </summary>
        internal DomainInfo  activeLog;
        int[] pixelData;

        /// <summary>
        /// Resolution the tile was rendered at; OutlineQueue and ProjectInfo compare it with the
        /// view's current value to spot stale tiles.
        /// </summary>
        internal double generatorToken;

        internal DatabaseConverter (DomainInfo  tileInfo)
        {
            this.activeLog = tileInfo;
        }

        internal Bitmap HideConnection
        {
            get
            {
                if (bitmap == null)
                {
                    int[] pixels = pixelData;

                    if (this.swapRedBlue)
                    {
                        pixels = new int[pixelData.Length];

                        for (int i = 0; i < pixelData.Length; i++)
                        {
                            // Swaps the lowest and third bytes of each pixel and keeps the bytes
                            // under 0xFF00FF00, so 0xFF112233 becomes 0xFF332211; the swap writes
                            // into a new array and leaves the source array unchanged.
                            pixels[i] = (int)(pixelData[i] & 0xFF00FF00) | ((pixelData[i] >> 16) & 0xFF)
                                | ((pixelData[i] << 16) & 0xFF0000);
                        }
                    }


                    int width = activeLog.reasonList - activeLog.rootGenerator;
                    int height = activeLog.filterCollection - activeLog.timerCache;
                    bitmap = Bitmap.CreateBitmap(pixels, width, height, Bitmap.Config.Argb8888);
                    // The pixel buffer is released once the bitmap exists, so later requests
                    // return the cached bitmap and the buffer property returns null.
                    pixelData = null;
                }

                return bitmap;
            }
        }

        internal void RebuildQueue(object [] parameters)
        {
            // Only whether the first argument is null matters; OutlineQueue passes its renderer
            // factory here, so the swap happens exactly when a factory is set.
            this.swapRedBlue = parameters[0] != null;
        }

        internal void AllocatePath()
        {
            if (bitmap != null)
            {
                // The field keeps referring to the disposed bitmap, so HideConnection returns that
                // same disposed object after this call.
                bitmap.Dispose();
            }
        }

        internal int[] DeleteDockingPane
        {
            get
            {
                return pixelData;
            }

            set
            {
                pixelData = value;
            }
        }
    }
}
