/*
 * Wraps a native object created through ServerScope.UpdateSymbol from a BuilderDesigner bitmap,
 * twelve doubles and an int option. A zero result throws OutOfMemoryException, and the handle is
 * released once through ReplaceBookmark. AssistantInvoker.ReplaceForm, OutlineStack.EnableNetwork
 * and QueueEditor.FindView consume the handle.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class ImageQueue : System.IDisposable
    {
        internal nint userDataAvailable;
        private bool disposed;

        /// <summary>
        /// The twelve values go to native code in the order given, unchanged. The builder must be
        /// non-null.
        /// </summary>
        internal ImageQueue(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int option)
        {
            this.userDataAvailable = ServerScope.UpdateSymbol(builder.userDataInitialized, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, option);

            if (this.userDataAvailable == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(255));
            }
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls harmless and keeps ReplaceBookmark to one
        /// call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.userDataAvailable != System.IntPtr.Zero)
                {
                    ServerScope.ReplaceBookmark(this.userDataAvailable);
                }

                disposed = true;
            }
        }

        ~ImageQueue()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
