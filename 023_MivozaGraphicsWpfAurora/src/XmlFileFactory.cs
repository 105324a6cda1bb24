/*
 * Owns a native handle created from a colour, which is released once through Dispose or the
 * finalizer. It forwards either a rectangle or a ConnectionDictionary's handle to native calls on
 * that handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class XmlFileFactory : IDisposable
    {
        #region Internal Constructors

        internal XmlFileFactory(ProcessQueue color)
        {
            // The colour's ImageTable struct is passed as it is, so its field order fixes the
            // component order that native code sees.
            this.urlPosition = MethodAttribute.UnregisterEditor(color.urlPosition);
            // A creation failure, seen as a zero handle, becomes OutOfMemoryException.
            if (this.urlPosition == IntPtr.Zero) throw new OutOfMemoryException(CommandLayout.SearchPackage(1));
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.urlPosition != IntPtr.Zero) MethodAttribute.IncreaseClient(this.urlPosition);

                disposed = true;
            }
        }

        #endregion

        #region Destructors

        ~XmlFileFactory()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        internal void OpenPackage(double x, double y, double width, double height)
        {
            // The rectangle is given as an origin plus a width and a height.
            MethodAttribute.SearchPath(this.urlPosition, x, y, width, height);
        }

        internal void ShowSymbol(ConnectionDictionary dictionary)
        {
            // dictionary must be non-null because its handle is read directly.
            MethodAttribute.FormatStore(this.urlPosition, dictionary.urlPosition);
        }

        #endregion

        #region Internal Fields

        internal IntPtr urlPosition;
        private bool disposed;

        #endregion
    }
}
