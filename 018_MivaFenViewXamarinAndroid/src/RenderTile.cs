/*
 * Holds one rendered tile: a pixel buffer filled by the renderer, and an Android bitmap built from
 * it on first access. The Bitmap getter may swap the red and blue channels, then creates an
 * ARGB_8888 bitmap sized from Position. It then drops the pixel array, so later reads return the
 * cached bitmap.
 */
using Android.Runtime;
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    internal class RenderTile
    {
        internal RenderTile(MivaFen.View.Xamarin.Android.TilePosition displayTilePosition)
        {
            this.Position = displayTilePosition;
        }

        internal global::Android.Graphics.Bitmap Bitmap
        {
            get
            {
                // The swap writes into a copy, leaving Pixels untouched until it is nulled.
                // Example: 0xFF112233 becomes 0xFF332211. Pixels must hold (Right - Left) *
                // (Bottom - Top) values.
                if (this.bitmap == null) { int[] pixelsCopy = pixels; if (this.swapRedBlue) { pixelsCopy = new int[pixels.Length]; for (int i = 0; i < pixels.Length; i++) { pixelsCopy[i] = (int)(pixels[i] & 0xFF00FF00) | (int)((pixels[i] >> 16) & 0xFF) | (int)((pixels[i] << 16) & 0xFF0000); } } int width = Position.Right - Position.Left; int height = Position.Bottom - Position.Top; this.bitmap = global::Android.Graphics.Bitmap.CreateBitmap(pixelsCopy, width, height, global::Android.Graphics.Bitmap.Config.Argb8888); pixels = null; }
                return this.bitmap;
            }
        }

        internal void Initialize(object[] parameters)
        {
            // Any non-null first element turns the red/blue swap on.
            this.swapRedBlue = parameters[0] != null;
        }

        internal void ReleaseBitmap()
        {
            // Does nothing if the bitmap was never created.
            if (bitmap != null) { bitmap.Dispose(); }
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

        private bool swapRedBlue; private global::Android.Graphics.Bitmap bitmap; internal MivaFen.View.Xamarin.Android.TilePosition Position; private int[] pixels; internal double RenderScale;
    }
}
