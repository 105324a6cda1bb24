/*
 * Wraps a native path handle that callers build step by step with MoveTo, LineTo, CurveTo and
 * ClosePath, or fill in bulk from command and coordinate arrays with AddSegments.
 * NativeRenderSurface passes the handle to its stroke, fill and clip calls together with a pen or
 * brush. A zero handle on creation raises OutOfMemoryException, and Dispose or the finalizer
 * releases it at most once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NativePath : IDisposable
    {
        internal IntPtr Handle;

        private bool disposed;

        internal NativePath(int commandCapacity, int coordinateCapacity)
        {
            // Both capacities are passed to native code unchanged.
            this.Handle = NativeMethods.fz_new_path(commandCapacity, coordinateCapacity);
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
                NativeMethods.fz_drop_path(this.Handle);
            }

            disposed = true;
        }

        ~NativePath()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void MoveTo(double x, double y)
        {
            NativeMethods.fz_moveto(this.Handle, x, y);
        }

        internal void LineTo(double x, double y)
        {
            NativeMethods.fz_lineto(this.Handle, x, y);
        }

        internal void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            NativeMethods.fz_curveto(this.Handle, x1, y1, x2, y2, x3, y3);
        }

        internal void ClosePath()
        {
            NativeMethods.fz_closepath(Handle);
        }

        internal void AddSegments(byte[] commands, double[] coordinates)
        {
            // Array lengths are read here and sent with the arrays; a null array throws
            // NullReferenceException before any native call.
            NativeMethods.fz_set_path_pattern(this.Handle, commands, commands.Length, coordinates, coordinates.Length);
        }
    }
}
