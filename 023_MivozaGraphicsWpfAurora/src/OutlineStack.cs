/*
 * Wraps a native object created by ServerScope.UncheckConfig from an OutlineSite's component
 * struct and a double. A zero result throws OutOfMemoryException, and the handle is released once
 * through UncheckNetwork. The instance methods forward to ServerScope with the handle;
 * EnableNetwork links an ImageQueue's handle to this object. AssistantInvoker.EnableMethod and
 * InsertForm pass this handle to native code.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class OutlineStack : System.IDisposable
    {
        internal nint userDataAvailable;
        private bool disposed;

        /// <summary>
        /// color must be non-null; its struct is passed by value, so later changes to the
        /// OutlineSite do not affect this object.
        /// </summary>
        internal OutlineStack(Mivoza.Graphics.Wpf.Aurora.OutlineSite color, double value)
        {
            this.userDataAvailable = ServerScope.UncheckConfig(color.userDataAvailable, value);

            if (this.userDataAvailable == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(322));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.userDataAvailable != System.IntPtr.Zero)
                {
                    ServerScope.UncheckNetwork(this.userDataAvailable);
                }

                disposed = true;
            }
        }

        ~OutlineStack()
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
            ServerScope.DisconnectMethod(this.userDataAvailable, value1, value2, value3, value4);
        }

        internal void FindView(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int option1, int option2, double value7)
        {
            // A null array is allowed and is sent with length 0; otherwise the array's own length
            // is used.
            int syncLength = values != null ? values.Length : 0;
            ServerScope.FormatStream(this.userDataAvailable, value1, value2, value3, value4, value5, value6, values, syncLength, option1, option2, value7);

        }

        /// <summary>
        /// imageQueue must be non-null, since its handle is read directly.
        /// </summary>
        internal void EnableNetwork(ImageQueue imageQueue)
        {
            ServerScope.GeneratePane(this.userDataAvailable, imageQueue.userDataAvailable);
        }
    }
}
