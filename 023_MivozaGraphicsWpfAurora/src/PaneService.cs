/*
 * Wraps a native object created by ServerScope.ReduceStub from two ints. A zero result throws
 * OutOfMemoryException, and the handle is released once through ConnectGroup. Its methods forward
 * points, point triples, a handle-only call and a pair of arrays to ServerScope.
 * AssistantInvoker.EnableMethod, UncheckStore and InsertForm hand this handle to native code.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class PaneService : System.IDisposable
    {
        internal nint userDataAvailable;
        private bool disposed;

        internal PaneService(int first, int second)
        {
            this.userDataAvailable = ServerScope.ReduceStub(first, second);

            if (this.userDataAvailable == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(194));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.userDataAvailable != System.IntPtr.Zero)
                {
                    ServerScope.ConnectGroup(this.userDataAvailable);
                }

                disposed = true;
            }
        }

        ~PaneService()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void SortOutline(double x, double y)
        {
            ServerScope.EnableDirectory(this.userDataAvailable, x, y);
        }

        internal void FindView(double x, double y)
        {
            ServerScope.DisposePackage(this.userDataAvailable, x, y);
        }

        /// <summary>
        /// Sends three coordinate pairs in one call.
        /// </summary>
        internal void EnableNetwork(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ServerScope.FreeActivator(this.userDataAvailable, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Forwards only the handle, with no other arguments.
        /// </summary>
        internal void TestAssembly()
        {
            ServerScope.DeleteAddin(userDataAvailable);
        }

        internal void LoadDomain(byte[] bytes, double[] values)
        {
            // Both lengths come from the arrays themselves, so neither array may be null. Unlike
            // OutlineStack.FindView, a null here throws NullReferenceException before the native
            // call.
            ServerScope.UnregisterToolbar(this.userDataAvailable, bytes, bytes.Length, values, values.Length);
        }
    }
}
