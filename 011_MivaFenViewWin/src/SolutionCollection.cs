/*
 * Pairs a Bitmap with unmanaged pixel memory. The constructor allocates width×height×4 bytes and
 * builds a 32-bit ARGB Bitmap over them, so GenerateTreeNode and OrderStub expose the same pixels,
 * one as a raw pointer and one as a Bitmap. A 256×256 surface takes 262,144 bytes.
 */
using System.Drawing.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
    internal class SolutionCollection : global::System.IDisposable
    {
        private MenuItemEventArgs log;

        private nint byteArray;

        private bool disposed;

        private Bitmap byteCount;


        internal SolutionCollection(int width, int height, float res, MenuItemEventArgs aa)

        {
            log = aa;
            byteArray = Marshal.AllocHGlobal(width * height * 4);

            // A stride of width*4 packs rows with no padding, matching the allocation size.
            byteCount = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, byteArray);

            byteCount.SetResolution(res, res);
        }


        internal nint GenerateTreeNode
        {
            get { return byteArray; }
        }


        internal Bitmap OrderStub
        {
            get { return byteCount; }
        }

        #region IDisposable Members

        protected virtual void NavigateSelection(bool disposing)
        {
            if (!disposed)
            {
                // The Bitmap is disposed before the memory it draws on is freed. That memory is
                // freed only through Dispose.
                if (disposing)
                {
                    byteCount.Dispose();
                    byteCount = null;
                    Marshal.FreeHGlobal(byteArray);
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            this.NavigateSelection(true);
            global::System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
