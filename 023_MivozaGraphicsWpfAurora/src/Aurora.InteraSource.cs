/*
 * Wraps a handle that SolutionProvider.QuoteDatabase builds from a NetworkToken's handle, twelve
 * doubles and an id. The handle is released once through SolutionProvider.CloneDatabase.
 * ActionToken, DiskEventArgs and EditorService pass this handle on.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class EmulatorStream : IDisposable
    {

        #region Fields
        internal System.IntPtr _data;
        private bool _disposed = false;
        #endregion


        #region Constructors
        internal EmulatorStream(NetworkToken token, double x, double y, double s, double d, double t, double u, double v, double w, double xx, double xy, double yx, double yy, int id)
        {
            this._data = SolutionProvider.QuoteDatabase(token._data, x, y, s, d, t, u, v, w, xx, xy, yx, yy, id);

            // The token argument must be non-null, and a zero result is raised as an
            // OutOfMemoryException.
            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(255));
        }

        protected virtual void AppendLibrary(bool disposing)
        {
            // The _disposed flag limits release to one call from Dispose or the finalizer.
            if (!_disposed)
            {
                if (this._data != System.IntPtr.Zero)
                {
                    SolutionProvider.CloneDatabase(this._data);

                }
                _disposed = true;
            }
        }

        ~EmulatorStream()
        {
            AppendLibrary(false);
        }

        public void Dispose()
        {
            AppendLibrary(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
