/*
 * Holds one tile's rendered pixels and, when first asked, turns them into an Android bitmap sized
 * by the tile's pixel bounds. LineSite allocates the buffer and stamps namesPosition with the
 * zoom, the renderer fills it, and DeleteOptions then builds the bitmap once and releases the
 * array, so RemoveAssistant returns null afterwards.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class EmulatorStream {
        #region private fields
        private bool swapRedBlue;
        private global::Android.Graphics.Bitmap bitmap;
        internal ConfigInvoker userDataHandle;
        private int[] pixels;
        internal double namesPosition;
        #endregion

        #region internal constructors
        internal EmulatorStream(ConfigInvoker tile) {
            userDataHandle = tile;
        }
        #endregion

        #region internal properties
        internal global::Android.Graphics.Bitmap DeleteOptions {
            get {
                if (bitmap == null) {
                    int[] colors = pixels;
                    if (swapRedBlue) {
                        colors = new int[pixels.Length];
                        for (int i = 0; i < pixels.Length; i++) {
                            // Keeps alpha and the second byte and swaps the lowest byte with the
                            // third, exchanging red and blue in each packed pixel.
                            colors[i] = (int)(pixels[i] & 4278255360L) | pixels[i] >> 16 & 255 | pixels[i] << 16 & 16711680;
                        }
                    }
                    int width = userDataHandle.managerID - userDataHandle.fontSet;
                    int height = userDataHandle.keywordsList - userDataHandle.variableInitialized;
                    bitmap = global::Android.Graphics.Bitmap.CreateBitmap(colors, width, height, global::Android.Graphics.Bitmap.Config.Argb8888);
                    pixels = null;
                }
                return bitmap;
            }
        }
        #endregion

        #region internal methods
        internal void DisableBitmap(object[] options) {
            // LineSite passes the renderer factory here, so channels are swapped only when a
            // factory is set.
            this.swapRedBlue = options[0] != null;
        }
        internal void AllocateTemplate() {
            if (bitmap != null) {
                bitmap.Dispose();
            }
        }
        #endregion

        #region internal properties
        internal int[] RemoveAssistant {
            get {
                return pixels;
            }
            set {
                pixels = value;
            }
        }
        #endregion
    }
}
