/*
 * Owns a native pattern built from a surface, a 2x3 matrix, a bounds rectangle, step sizes and a
 * tile mode, and frees it once on Dispose or finalization. Brushes, pens and drawing contexts use
 * the pattern through its handle field.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DirectoryService : IDisposable
    {
        internal IntPtr urlList;

        private bool disposed;

        /// <summary>
        /// surface must be non-null. A zero handle from the native side throws
        /// OutOfMemoryException, so a constructed instance holds a non-zero handle.
        /// </summary>
        internal DirectoryService(GroupResolver surface, double m11, double m12, double m21, double m22, double offsetX, double offsetY, double left, double top, double right, double bottom, double stepX, double stepY, int tileMode)
        {
            this.urlList = ControlToken.FormatDrive(surface.colorHeader, m11, m12, m21, m22, offsetX, offsetY, left, top, right, bottom, stepX, stepY, tileMode);
            if (this.urlList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(255));
            }
        }

        protected virtual void NavigateForm(bool disposing)
        {
            if (!disposed)
            {
                if (this.urlList != IntPtr.Zero)
                {
                    ControlToken.DetachStream(this.urlList);
                }
                disposed = true;
            }
        }

        ~DirectoryService()
        {
            NavigateForm(false);
        }

        public void Dispose()
        {
            NavigateForm(true);
            GC.SuppressFinalize(this);
        }
    }
}
