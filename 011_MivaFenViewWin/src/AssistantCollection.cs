/*
 * Holds one tile's bitmap over a managed pixel array. The caller assigns UnregisterAddin,
 * SearchQueue pins that array and wraps it in a 32-bit ARGB Bitmap, and AttachXmlFile disposes the
 * bitmap and then unpins. Pixels written into the array show through the bitmap without copying.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;

namespace MivaFen.View.Win
{
    internal class AssistantCollection
    {
        private GCHandle pinHandle;
        private Bitmap bitmap;
        internal ViewStream lastReason;
        private int[] pixels;
        internal double currentWrapper;

        internal AssistantCollection(ViewStream tile)
        {
            lastReason = tile;
        }

        internal Bitmap ResolveActivity
        {
            get
            {
                return bitmap;
            }
        }

        [SecuritySafeCritical]
        internal void SearchQueue(object[] args)
        {
            // The Bitmap reads the array's memory directly, so the array stays pinned for the
            // bitmap's lifetime. The stride is width*4, for example 2048 bytes for a
            // 512-pixel-wide tile.
            this.pinHandle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);
            int width = lastReason.firstCaption - lastReason.nextManager;
            bitmap = new Bitmap(width, lastReason.previousOutput - lastReason.nextGenerator, width * 4, PixelFormat.Format32bppArgb, ptr);
        }

        [SecuritySafeCritical]
        internal void AttachXmlFile()
        {
            bitmap.Dispose();
            pinHandle.Free();
        }

        internal int[] UnregisterAddin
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
    }
}
