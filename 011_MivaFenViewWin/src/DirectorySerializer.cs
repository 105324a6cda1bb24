/*
 * Wraps a tile's int pixel array in a GDI+ Bitmap that draws straight from the array's memory, so
 * no pixel data is copied. The array must be assigned through BatchBuild before QuoteVector pins
 * it and builds the bitmap. UncheckMemory releases both again, and the pair must stay matched.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security;

namespace MivaFen.View.Win
{
    internal class DirectorySerializer
    {
        private GCHandle gch;
        private Bitmap objBitmap;

        #region Internal Fields

        internal PaneCollection childObject;

        private int[] intArray2D;

        internal double dRes;

        #endregion

        #region Constructors

        internal DirectorySerializer(PaneCollection childObject)
        {
            this.childObject = childObject;
        }

        #endregion

        #region Internal Properties

        internal Bitmap QuoteNode
        {
            get
            {
                return objBitmap;
            }
        }

        /// <summary>
        /// Gets or sets the pixel data.
        /// </summary>
        /// <value>The pixel data.</value>
        internal int[] BatchBuild
        {
            get
            {
                return intArray2D;
            }
            set
            {
                intArray2D = value;
            }
        }

        #endregion

        #region Internal Methods

        [SecuritySafeCritical]
        internal void QuoteVector(object[] args)
        {
            // Pinning keeps the garbage collector from moving the array while the bitmap holds a
            // raw pointer into it.
            gch = GCHandle.Alloc(intArray2D, GCHandleType.Pinned);
            IntPtr intPtr = Marshal.UnsafeAddrOfPinnedArrayElement(intArray2D, 0);
            int w = childObject.containerAvailable - childObject.addressInitialized;
            // Each Format32bppArgb pixel takes four bytes, so the stride is w * 4. For example,
            // containerAvailable 612 and addressInitialized 100 give w 512 and a stride of 2048.
            // The array must hold at least width times height ints, which FileHelper.BatchBuild
            // provides.
            objBitmap = new Bitmap(w, childObject.variableEnabled - childObject.timerEnabled, w * 4, PixelFormat.Format32bppArgb, intPtr);
        }

        [SecuritySafeCritical]
        internal void UncheckMemory()
        {
            // The bitmap is disposed before the handle is freed, because once the array is
            // unpinned it may move under the bitmap's pointer.
            objBitmap.Dispose();
            gch.Free();
        }

        #endregion
    }
}
