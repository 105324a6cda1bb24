/*
 * Owns one native handle created from a surface's handle, twelve double values and a mode, and
 * releases it once through Dispose or the finalizer. Other classes read the handle directly from
 * urlPosition.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ConnectionDictionary : IDisposable
    {
        #region Internal Constructors

        internal ConnectionDictionary(FormEventArgs surface, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
        {
            this.urlPosition = MethodAttribute.DeployAddin(surface.filterEnabled, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
            // A zero handle means native creation failed; it is reported as OutOfMemoryException,
            // so no constructed instance holds a zero handle.
            if (this.urlPosition == IntPtr.Zero) throw new OutOfMemoryException(CommandLayout.SearchPackage(255));
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose(bool disposing)
        {
            // The flag prevents a second release when Dispose is called more than once.
            if (!disposed)
            {
                if (this.urlPosition != IntPtr.Zero) MethodAttribute.UnregisterAspect(this.urlPosition);
                disposed = true;
            }
        }

        #endregion

        #region Destructors

        ~ConnectionDictionary()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            // Once the handle is released explicitly, the finalizer has nothing left to do, so it
            // is skipped.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Fields

        internal IntPtr urlPosition;
        private bool disposed;

        #endregion
    }
}
