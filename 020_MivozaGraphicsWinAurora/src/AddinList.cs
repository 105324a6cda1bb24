/*
 * Wraps a native object created from a surface's native handle, twelve doubles and a flags value,
 * and keeps its handle until Dispose or the finalizer frees it. A zero handle from the native call
 * makes the constructor throw OutOfMemoryException, so any instance that is built holds a nonzero
 * handle.
 */
using System;
using System.Security;
using MivaFen.Resources;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class AddinList : IDisposable
    {
        internal nint valuesCount;
        private bool disposed;
        internal AddinList(ConfigToken surface, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int flags)
        {
            this.valuesCount = SymbolInvoker.JoinDevice(surface.handlerCollection, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, flags);
            if (this.valuesCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(255));
            }
        }

        /// <summary>
        /// The disposing argument is not read, so Dispose and the finalizer free the handle the
        /// same way, and the disposed flag stops a second free.
        /// </summary>
        protected virtual void DisposePackage(bool disposing)
        {
            if (!disposed)
            {
                if (this.valuesCount != IntPtr.Zero)
                {
                    SymbolInvoker.ReduceOptions(this.valuesCount);
                }
                disposed = true;
            }
        }

        ~AddinList()
        {
            DisposePackage(false);
        }

        public void Dispose()
        {
            DisposePackage(true);
            GC.SuppressFinalize(this);
        }

    }
}
