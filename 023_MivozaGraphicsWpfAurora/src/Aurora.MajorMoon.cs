/*
 * Wraps a handle that SolutionProvider.AddPackage builds from an ActivatorConverter's raw color
 * struct and an offset. It forwards three calls on that handle and releases it once through
 * SolutionProvider.BatchBuildMenu. EditorService passes the handle in DisableAddin, and optionally
 * in FindPlugin.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DiskEventArgs : IDisposable
    {

        #region Fields
        internal System.IntPtr _data;
        private bool _disposed = false;

        #endregion


        #region Constructors
        internal DiskEventArgs(ActivatorConverter brush, double gradientOffset)
        {
            // The brush argument must be non-null. Its four-double struct is passed, not the
            // packed value from ListVector.
            this._data = SolutionProvider.AddPackage(brush._data, gradientOffset);

            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(322));
        }

        protected virtual void AppendLibrary(bool disposing)
        {
            // The _disposed flag limits release to one call, whichever of Dispose or the finalizer
            // comes first.
            if (!_disposed)
            {
                if (this._data != System.IntPtr.Zero)
                {
                    SolutionProvider.BatchBuildMenu(this._data);

                }
                _disposed = true;
            }
        }

        ~DiskEventArgs()
        {
            AppendLibrary(false);
        }

        public void Dispose()
        {
            AppendLibrary(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        #region Methods
        internal void AddOutline(double xmlValues, double propertyCount, double propertyValues, double propertyLength)
        {
            SolutionProvider.CleanReference(this._data, xmlValues, propertyCount, propertyValues, propertyLength);
        }

        internal void CheckTeltanex(double quoteDepth, double strAndFlush, double k, double preserveStrings, double depth, double strAndFlush2, double[] maxTagLength, int addQuoteChar, int doubleQuote, double propertyLiteral)
        {
            // The maxTagLength array may be null, in which case a length of 0 is sent with it.
            // Otherwise its element count is sent, so the callee always gets a length matching the
            // array.
            int maxTagLengthLen = maxTagLength != null ? maxTagLength.Length : 0;
            SolutionProvider.DetachDrive(this._data, quoteDepth, strAndFlush, k, preserveStrings, depth, strAndFlush2, maxTagLength, maxTagLengthLen, addQuoteChar, doubleQuote, propertyLiteral);
        }

        internal void DeleteClient(EmulatorStream str)
        {
            // The str argument must be non-null, since its handle is read.
            SolutionProvider.OpenPane(this._data, str._data);
        }
        #endregion
    }
}
