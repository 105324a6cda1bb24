/*
 * Holds one rendered tile, first as a raw int pixel array filled by the renderer. On the first
 * read of EditComponent it becomes an Android Bitmap, and the array is released. The tile size
 * comes from its LineLoader's pixel bounds, and sessionSet records the scale it was rendered at.
 */
namespace MivaFen.View.Xamarin.Android
{
    using Bitmap = global::Android.Graphics.Bitmap;

    using MivaFen.Graphics;

    class MenuItemTree
    {
        private bool swapRedBlue;
        private Bitmap bitmap;
        internal LineLoader activeTimer;
        private int[] pixels;
        internal double sessionSet;

        internal MenuItemTree(LineLoader loader)
        {
            activeTimer = loader;
        }

        internal Bitmap EditComponent
        {
            get
            {
                if (bitmap == null)
                {
                    int[] buffer = pixels;

                    if (swapRedBlue)
                    {
                        buffer = new int[pixels.Length];
                        for (int i = 0; i < pixels.Length; i++)
                        {
                            // Swaps the lowest and third bytes and keeps the other two; e.g.
                            // 0xFF112233 becomes 0xFF332211.
                            buffer[i] = (int)(((uint)pixels[i] & 0xFF00FF00) | ((pixels[i] >> 16) & 0xFF) | ((pixels[i] << 16) & 0xFF0000));
                        }
                    }

                    int width = activeTimer.rootCancel - activeTimer.containerPosition;
                    int height = activeTimer.rootReason - activeTimer.messageHandle;
                    bitmap = Bitmap.CreateBitmap(buffer, width, height, Bitmap.Config.Argb8888);
                    // The array is dropped once copied, so FindCommand returns null afterwards.
                    pixels = null;
                }
                return bitmap;
            }
        }

        internal void PrintDockingPane(object[] options)
        {
            swapRedBlue = (options[0] != null);
        }

        /// <summary>
        /// Only a bitmap that was created is disposed; a tile never displayed holds just its array.
        /// </summary>
        internal void UpdateQueue()
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
        }

        internal int[] FindCommand
        {
            get { return pixels; }
            set { pixels = value; }
        }
    }
}
