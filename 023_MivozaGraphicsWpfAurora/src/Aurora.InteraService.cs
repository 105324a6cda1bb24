/*
 * Wraps a handle that SolutionProvider.BatchBuildConfig creates from two integers and forwards
 * five calls on it. The handle is released once through SolutionProvider.FreeAssistant on Dispose
 * or finalization. EditorService reads the handle in DisableAddin, FormatDialog and FindPlugin.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DatabaseStream : IDisposable
    {

        #region Fields
        internal System.IntPtr _data;
        private bool _disposed = false;
        #endregion


        #region Constructors
        internal DatabaseStream(int updateHint, int updateCount)
        {
            this._data = SolutionProvider.BatchBuildConfig(updateHint, updateCount);

            // A zero handle is reported as an OutOfMemoryException, so a constructed instance
            // never holds zero.
            if (this._data == System.IntPtr.Zero) throw new OutOfMemoryException(PageService.ListVector(194));
        }

        protected virtual void AppendLibrary(bool disposing)
        {
            // The _disposed flag keeps release to a single call; the disposing flag does not alter
            // it.
            if (!_disposed)
            {
                if (this._data != System.IntPtr.Zero)
                {
                    SolutionProvider.FreeAssistant(this._data);

                }
                _disposed = true;
            }
        }

        ~DatabaseStream()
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
        internal void AddOutline(double propertyCount, double xmlValues)
        {
            SolutionProvider.RegisterAction(this._data, propertyCount, xmlValues);
        }

        internal void CheckTeltanex(double quoteDepth, double strAndFlush)
        {
            SolutionProvider.FreeTextFile(this._data, quoteDepth, strAndFlush);
        }

        internal void DeleteClient(double height, double scrollWidth, double captionHeight, double captionBottom, double captionRight, double captionWidth)
        {
            SolutionProvider.EnableOptions(this._data, height, scrollWidth, captionHeight, captionBottom, captionRight, captionWidth);
        }

        internal void SortOutline()
        {
            SolutionProvider.AttachFile(_data);
        }

        internal void PrintDevice(Byte[] xDashes, double[] dashes)
        {
            // Each array is sent with its own length. Both must be non-null because Length is
            // read, and the two lengths need not match.
            SolutionProvider.ShowMethod(this._data, xDashes, xDashes.Length, dashes, dashes.Length);
        }
        #endregion
    }
}
