/*
 * Wraps a native shading handle created from a NativeBitmap, twelve numeric parameters and an
 * integer kind. NativeBrush.SetShading, NativePen.SetShading and NativeRenderSurface.FillShading
 * take its handle. A zero handle on creation raises OutOfMemoryException, and Dispose or the
 * finalizer releases it at most once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NativeShading : IDisposable
    {
        internal IntPtr Handle;

        private bool disposed;

        internal NativeShading(NativeBitmap bitmap, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int kind)
        {
            // The bitmap's handle is passed in, but this class keeps no reference to the
            // NativeBitmap; its lifetime stays with the caller.
            this.Handle = NativeMethods.fz_new_shade(bitmap.Handle, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, kind);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.ValidationCommon_NotEnoughMemory);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            
            if (this.Handle != IntPtr.Zero)
            {
                NativeMethods.fz_drop_shade(this.Handle);
            }

            disposed = true;
        }
        
        ~NativeShading()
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
