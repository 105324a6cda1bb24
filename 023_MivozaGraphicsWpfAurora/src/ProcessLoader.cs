/*
 * Creates a native object from a TreeNodeCollection's handle, twelve doubles and a mode integer,
 * and frees it once through the dispose pattern. BitmapList.SearchPage and
 * FormSite.UpdateComponent pass its handle on to their own native calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ProcessLoader : IDisposable
    {

        internal IntPtr activeVersion;

        private bool disposed;

        internal ProcessLoader(TreeNodeCollection image, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
        {

            // The image's handle (currentUri) goes to the native call with the doubles in the
            // given order. A zero result throws, so a live instance always holds a non-zero
            // handle.
            this.activeVersion = BookmarkSettings.DisconnectSolution(image.currentUri, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);

            if (this.activeVersion == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MethodConverter.EnableVector(0xff));
            }
        }

        protected virtual void DisconnectTemplate(bool disposing)
        {
            if (!disposed)
            {
                if (this.activeVersion != IntPtr.Zero)
                {
                    // LoadActivator releases the handle. The disposed flag keeps it from running a
                    // second time.
                    BookmarkSettings.LoadActivator(this.activeVersion);
                }

                disposed = true;
            }
        }

        ~ProcessLoader()
        {
            DisconnectTemplate(false);
        }

        public void Dispose()
        {
            DisconnectTemplate(true);
            GC.SuppressFinalize(this);
        }
    }
}
