/*
 * Owns a tile's pixel buffer and a GDI+ Bitmap that wraps that buffer directly. The order is: set
 * the int array through LoadVector, call DetachProject to pin it and build the bitmap, and call
 * RebuildTextFile once the bitmap is no longer needed to dispose it and free the pin. Renderer
 * writes into the array appear in the bitmap.
 */
#pragma warning disable 1591
using System.Drawing;
using System.Security;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
    class ComponentStack
    {
        internal ComponentStack(ComponentSerializer job)
        {
            this.valuesEnabled = job;
        }
        GCHandle pinHandle;
        Bitmap bitmap;
        internal ComponentSerializer valuesEnabled;

        private int[] pixels;

        internal Bitmap SelectLine { get { return bitmap; } }

        /// <summary>
        /// Zoom the pixels were rendered at; the cache and PartitionHelper compare it for exact
        /// equality.
        /// </summary>
        internal double firstPath;

        /// <summary>
        /// Pinning stops the garbage collector from moving the array while the bitmap points into
        /// it. The stride is 4 * width bytes, one int per ARGB pixel, so the array must hold width
        /// * height ints.
        /// </summary>
        [SecuritySafeCritical]
        internal void DetachProject(object[] destinationArray)
        {
            // The bitmap keeps pointing at this address until RebuildTextFile frees the handle.
            pinHandle = GCHandle.Alloc(this.pixels, GCHandleType.Pinned);
            System.IntPtr address1 = Marshal.UnsafeAddrOfPinnedArrayElement(this.pixels, 0);
            int strideX = valuesEnabled.syncObjectCollection - valuesEnabled.syncObject;
            this.bitmap = new Bitmap(strideX, valuesEnabled.valuesCollection - valuesEnabled.valuesInitialized, 4 * strideX, System.Drawing.Imaging.PixelFormat.Format32bppArgb, address1);
        }

        [SecuritySafeCritical]
        internal void RebuildTextFile()
        {
            this.bitmap.Dispose();
            this.pinHandle.Free();
        }

        internal int[] LoadVector
        {
            get { return pixels; }
            set { pixels = value; }
        }
    }
}
#pragma warning restore 1591
