/*
 * Holds one rendered tile: the raw pixel array the renderer fills, the scale it was rendered at,
 * and the Android Bitmap built from those pixels. The Bitmap is created on the first read of
 * OpenMenuItem, after which the array is released, so TestToolbar must be filled before that read.
 * SelectImage disposes the Bitmap.
 */
using Android.Graphics;
using MivaFen.Rendering;

using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    class EditorScope
    {
        /// <summary>
        /// Set by ResolveDialog; when true, red and blue are swapped as the Bitmap is built.
        /// </summary>
        private bool lastNode;
        private Bitmap nextReason;

        internal ResourceEditor captionPosition;
        private int[] lineInstance;
        internal double variableCollection;

        internal EditorScope(ResourceEditor lastNode)
        {
            this.captionPosition = lastNode;
        }

        internal Bitmap OpenMenuItem
        {
            get
            {
                if (nextReason == null)
                {
                    int[] pixels = lineInstance;
                    if (lastNode)
                    {
                        pixels = new int[lineInstance.Length];
                        for (int i = 0; i < lineInstance.Length; i++)
                        {
                            // Keeps alpha and green and swaps the two outer colour bytes, e.g.
                            // 0xFF112233 becomes 0xFF332211.
                            pixels[i] = (int)(lineInstance[i] & 0xff00ff00) | ((lineInstance[i] >> 16) & 0xff) | ((lineInstance[i] << 16) & 0xff0000);
                        }

                    }

                    // Width times height must equal the array length set by EditorProvider from
                    // the same edges.
                    int width = captionPosition.colorCount - captionPosition.keywordsLength;
                    int height = captionPosition.rootOptions - captionPosition.valuesToken;

                    nextReason = Bitmap.CreateBitmap(pixels, width, height, Bitmap.Config.Argb8888);
                    // Released once copied, so TestToolbar returns null afterwards.
                    lineInstance = null;
                }

                return nextReason;
            }
        }

        internal void ResolveDialog(object[] lastNode)
        {
            this.lastNode = lastNode[0] != null;
        }

        internal void SelectImage()
        {
            // Only disposes; the Bitmap reference itself is kept.
            if (nextReason != null) { nextReason.Dispose(); }

        }

        internal int[] TestToolbar
        {
            get { return lineInstance; }
            set { lineInstance = value; }
        }

    }
}
