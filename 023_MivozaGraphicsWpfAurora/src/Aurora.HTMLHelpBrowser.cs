/*
 * Wraps a handle that SolutionProvider.ReduceDatabase builds from an ActivatorConverter's color
 * struct, forwards two calls on it, and releases it through SolutionProvider.AddContext on Dispose
 * or finalization. EditorService.FormatDialog also reads the handle directly.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ActionToken : IDisposable
    {
        internal System.IntPtr _data;
        private bool _disposed = false;

        internal ActionToken(ActivatorConverter font)
        {
            this._data = SolutionProvider.ReduceDatabase(font._data);

            // A zero handle is treated as an allocation failure, so a constructed instance never
            // holds a zero handle.
            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(1));
        }

        protected virtual void AppendLibrary(bool disposing)
        {
            // The _disposed flag limits release to one call, whether Dispose or the finalizer runs
            // first. The disposing flag does not change the work.
            if (!_disposed)
            {
                if (this._data != System.IntPtr.Zero)
                {
                    SolutionProvider.AddContext(this._data);

                }
                _disposed = true;
            }
        }

        ~ActionToken()
        {
            AppendLibrary(false);
        }

        public void Dispose()
        {
            AppendLibrary(true);
            GC.SuppressFinalize(this);
        }

        internal void AddOutline(double r, double g, double b, double a)
        {
            SolutionProvider.EnableLine(this._data, r, g, b, a);
        }

        internal void CheckTeltanex(EmulatorStream stream)
        {
            SolutionProvider.ExtractComponent(this._data, stream._data);
        }
    }
}
