/*
 * Wraps a native stroke object created from a color and a width, and frees it once through Dispose
 * or the finalizer. The color and the stroke settings can be changed afterwards; a dash pattern is
 * passed together with its length, and a shading is linked by its handle. A zero handle at
 * creation throws OutOfMemoryException.
 */
using System;
using System.Security;
using MivaFen.Resources;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class ToolbarHelper : IDisposable
    {
        internal nint valuesCount;
        private bool disposed;
        internal ToolbarHelper(SymbolSet color, double width)
        {
            this.valuesCount = SymbolInvoker.SearchReference(color.valuesCount, width);
            if (this.valuesCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(322));
            }
        }

        /// <summary>
        /// disposing is not read; the disposed flag stops a second free.
        /// </summary>
        protected virtual void DisposePackage(bool disposing)
        {
            if (!disposed)
            {
                if (this.valuesCount != IntPtr.Zero)
                {
                    SymbolInvoker.GeneratePackage(this.valuesCount);
                }
                disposed = true;
            }
        }

        ~ToolbarHelper()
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
            SymbolInvoker.CloneResource(this.valuesCount, alpha, red, green, blue);
        }
        /// <summary>
        /// A null pattern is passed with a length of zero, so callers can omit dashes without
        /// making an empty array.
        /// </summary>
        internal void CloseProject(double value1, double value2, double value3, double value4, double value5, double value6, double[] pattern, int option1, int option2, double value7)
        {
            int patternLength = pattern != null ? pattern.Length : 0;
            SymbolInvoker.CheckActivator(this.valuesCount, value1, value2, value3, value4, value5, value6, pattern, patternLength, option1, option2, value7);
        }
        /// <summary>
        /// Only the shading's handle is stored natively, so that AddinList has to outlive its use
        /// by this pen.
        /// </summary>
        internal void FormatNetwork(AddinList shading)
        {
            SymbolInvoker.EditPage(this.valuesCount, shading.valuesCount);
        }
    }
}
