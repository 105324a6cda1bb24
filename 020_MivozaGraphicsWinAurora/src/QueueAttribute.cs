/*
 * Wraps a native fill object created from a color and freed once by Dispose or the finalizer. The
 * constructor passes the SymbolSet's four-double struct by value, and ClearPath can later reset
 * the color from separate components. CloseProject links a shading by its handle, so that
 * AddinList must stay undisposed while this brush uses it. A zero handle at creation throws
 * OutOfMemoryException.
 */
using System;
using MivaFen.Resources;
using MivaFen.Graphics;
using MivaFen.Render.Win.Shapes;
using MivaFen.Render.Win;
using MivaFen.Render.Win.Resources;
using MivaFen.Render.Win.Shading;
using MivaFen.Functions;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class QueueAttribute : IDisposable
    {
        internal nint valuesCount;
        private bool disposed;
        internal QueueAttribute(SymbolSet color)
        {
            this.valuesCount = SymbolInvoker.UnregisterSelection(color.valuesCount);
            if (this.valuesCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(1));
            }
        }

        /// <summary>
        /// The disposing argument is unused; the flag prevents a second native free.
        /// </summary>
        protected virtual void DisposePackage(bool disposing)
        {
            if (!disposed)
            {
                if (this.valuesCount != IntPtr.Zero)
                {
                    SymbolInvoker.AttachGroup(this.valuesCount);
                }
                disposed = true;
            }
        }

        ~QueueAttribute()
        {
            DisposePackage(false);
        }

        public void Dispose()
        {
            DisposePackage(true);
            GC.SuppressFinalize(this);
        }

        internal void ClearPath(double alpha, double red, double green, double blue)
        {
            SymbolInvoker.LoadActivator(this.valuesCount, alpha, red, green, blue);
        }

        internal void CloseProject(AddinList shading)
        {
            SymbolInvoker.GenerateBookmark(this.valuesCount, shading.valuesCount);
        }

    }
}
