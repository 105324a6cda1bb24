/*
 * Wraps a native pen handle built from a NativeColor and a line width, then adjusted through line
 * and dash settings. NativeRenderSurface passes it to StrokePath and, when one is given, to
 * ClipPath. A zero handle on creation raises OutOfMemoryException, and Dispose or the finalizer
 * releases it at most once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NativePen : IDisposable
    {
        internal IntPtr Handle;
        
        private bool disposed;

        internal NativePen(NativeColor color, double width)
        {
            this.Handle = NativeMethods.fz_new_stroke_state_with_dash_len(color.Values, width);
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
                NativeMethods.fz_drop_stroke_state(this.Handle);
            }

            disposed = true;
        }

        ~NativePen()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void SetLineStyle(double value1, double value2, double value3, double value4)
        {
            // The four values go to native code unchanged and in the same order.
            NativeMethods.fz_set_linewidth(this.Handle, value1, value2, value3, value4);
        }

        internal void SetDashStyle(double value1, double value2, double value3, double value4, double value5, double value6, double[] dashPattern, int option1, int option2, double dashPhase)
        {
            // A null dashPattern is allowed: the count becomes 0 and null is passed on, while a
            // non-null pattern travels with its length so native code has the element count.
            var dashCount = dashPattern == null ? 0 : dashPattern.Length;
            NativeMethods.fz_set_stroke_state_dash(this.Handle, value1, value2, value3, value4, value5, value6, dashPattern, dashCount, option1, option2, dashPhase);
        }

        internal void SetShading(NativeShading shading)
        {
            // Passes only the shading's handle; the NativeShading stays owned and disposed by the
            // caller.
            NativeMethods.fz_clip_stroke_path(this.Handle, shading.Handle);
        }
    }
}
