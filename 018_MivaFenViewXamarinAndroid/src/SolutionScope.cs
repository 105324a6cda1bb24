/*
 * Holds the rendered pixels for one tile (captionToken) together with the zoom they were made at,
 * and builds an Android Bitmap from those pixels on first access.
 */
using Android.Graphics;
namespace MivaFen.View.Xamarin.Android
{
    class SolutionScope
    {
        bool swapRedBlue;
        Bitmap bitmap;
        internal ResourceEditor captionToken;
        int[] pixels;
        internal double addressInstance;
        internal SolutionScope(ResourceEditor tile)
        {
            this.captionToken = tile;
        }
        /// <summary>
        /// On the first get, creates an ARGB_8888 bitmap of the tile's width and height from the
        /// pixel array, then drops the array, so RemoveToolbox returns null afterwards. Later gets
        /// return the same bitmap.
        /// </summary>
        internal Bitmap SearchDeployment
        {
            get
            {
                if (bitmap == null)
                {
                    int[] colors = pixels;
                    if (this.swapRedBlue)
                    {
                        colors = new int[pixels.Length];
                        for (int i = 0; i < pixels.Length; i++)
                        {
                            // Keeps alpha and green and exchanges the red and blue bytes;
                            // 0xFF112233 becomes 0xFF332211.
                            colors[i] = (int)(pixels[i] & 0xff00ff00)
                                | (pixels[i] >> 16) & 0xff | (pixels[i] << 16) & 0xff0000;
                        }
                    }
                    int width = this.captionToken.parentVersion - this.captionToken.reasonAvailable;
                    int height = this.captionToken.categoryPosition - this.captionToken.queryMap;
                    bitmap = Bitmap.CreateBitmap(colors, width, height, Bitmap.Config.Argb8888);
                    this.pixels = null;
                }
                return bitmap;
            }
        }
        /// <summary>
        /// A non-null first option turns on swapping; OutlineDesigner passes its renderer factory
        /// in that slot.
        /// </summary>
        internal void CleanMenuItem(object[] options) { this.swapRedBlue = options[0] != null; }
        /// <summary>
        /// Disposes the bitmap if it has been built; pixels not yet converted are left untouched.
        /// </summary>
        internal void InsertNetwork()
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
        }
        internal int[] RemoveToolbox { get { return pixels; } set {pixels = value;} }
    }
}
