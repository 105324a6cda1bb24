/*
 * Holds a rendered tile's raw ARGB pixel array until the bitmap is first requested. It then builds
 * an Android bitmap from the array, swapping red and blue when asked to, and drops the array, so
 * Pixels is null afterwards.
 */
using MivaFen.View.Xamarin.Android;
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android {
    internal class RenderedTile {
       
        private bool swapRedBlue;
        private Bitmap bitmap;
        internal PageTile pageTile;
        private int[] pixels;

        internal double scale;

        internal RenderedTile(PageTile pageTile) {
            this.pageTile = pageTile;
        }

        internal Bitmap TileBitmap {
            get {
                if (bitmap == null) {
                    int[] data = pixels;
                    // The swap keeps alpha and green and exchanges the lowest and third bytes, so
                    // 0xFF112233 becomes 0xFF332211.
                    if (swapRedBlue) {
                        data = new int[pixels.Length];
                        for (int i = 0; i < pixels.Length; i++) {
                            data[i] = (int)(pixels[i] & 0xFF00FF00) | (int)((pixels[i] >> 16) & 0xFF) | (int)((pixels[i] << 16) & 0x00FF0000);
                        }
                    }
                    // The pixel array must hold exactly width times height values taken from the
                    // tile's pixel rectangle.
                    int width = pageTile.right - pageTile.left;
                    int height = pageTile.bottom - pageTile.top;
                    bitmap = global::Android.Graphics.Bitmap.CreateBitmap(data, width, height, Bitmap.Config.Argb8888);
                    pixels = null;
                }
                return bitmap;
            }
        }

        internal void Initialize(object[] properties) {
            // Any non-null first property turns the swap on; TileRenderManager passes its renderer
            // factory in this slot.
            this.swapRedBlue = properties[0] != null;
        }

        internal void ReleaseBitmap() {
            if (bitmap != null) {
                bitmap.Dispose();
            }
        }

        internal int[] Pixels {
            get {
                return pixels;
            }
            set { pixels = value; }
        }
    }
}
