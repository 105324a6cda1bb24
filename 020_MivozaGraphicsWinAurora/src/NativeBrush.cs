/*
 * Wraps a native brush handle built from a NativeColor, with bounds and shading set afterward
 * through further native calls; NativeRenderSurface.FillPath takes its Handle. A zero handle on
 * creation raises OutOfMemoryException, and Dispose or the finalizer closes the handle at most
 * once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NativeBrush : IDisposable
    {
        internal IntPtr Handle;

        private bool disposed;

        internal NativeBrush(NativeColor color)
        {
            // The four colour components go to native code as the packed Components struct.
            this.Handle = NativeMethods.fz_new_draw_device_with_bbox(color.Values);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.ValidationCommon_NotEnoughMemory);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            
            if (this.Handle != IntPtr.Zero)
            {
                NativeMethods.fz_close_draw_device(this.Handle);
            }

            this.disposed = true;
        }

        ~NativeBrush()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void SetBounds(double left, double top, double right, double bottom)
        {
            NativeMethods.fz_run_display_list_c(this.Handle, left, top, right, bottom);
        }

        /// <summary>
        /// Passes only the shading's handle; the NativeShading stays owned by the caller, which
        /// disposes it separately.
        /// </summary>
        internal void SetShading(NativeShading shading)
        {
            NativeMethods.fz_run_display_list(this.Handle, shading.Handle);
        }
    }
}
