/*
 * Wraps a native object created by ServerScope.CheckConnection from an OutlineSite's component
 * struct. A zero result throws OutOfMemoryException, and the handle is released once through
 * PublishQueue. SortOutline forwards four values, and FindView links an ImageQueue's handle.
 * AssistantInvoker.UncheckStore passes this handle to native code alongside a PaneService.
 */
using CLSCompliantAttribute = System.CLSCompliantAttribute;
using GC = System.GC;
using OutOfMemoryException = System.OutOfMemoryException;
using IntPtr = System.IntPtr;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class QueueEditor : System.IDisposable
    {
        internal nint userDataAvailable;
        private bool disposed;

        /// <summary>
        /// color must be non-null; its component struct is copied by value into the native call.
        /// </summary>
        internal QueueEditor(Mivoza.Graphics.Wpf.Aurora.OutlineSite color)
        {
            this.userDataAvailable = ServerScope.CheckConnection(color.userDataAvailable);
            
            if (this.userDataAvailable == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileContext.CloneMenu(1));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.userDataAvailable != IntPtr.Zero)
                {
                    ServerScope.PublishQueue(this.userDataAvailable);
                }

                disposed = true;
            }
        }

        ~QueueEditor()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void SortOutline(double value1, double value2, double value3, double value4)
        {
            ServerScope.EnableDatabase(this.userDataAvailable, value1, value2, value3, value4);
        }

        /// <summary>
        /// imageQueue must be non-null and still alive, since its raw handle is passed on.
        /// </summary>
        internal void FindView(Mivoza.Graphics.Wpf.Aurora.ImageQueue imageQueue)
        {
            ServerScope.ExtractMenu(this.userDataAvailable, imageQueue.userDataAvailable);
        }
    }
}
