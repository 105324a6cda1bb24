/*
 * Owns a native brush created from a DirectoryQueue color, which is sent as its packed struct. The
 * brush can later be given a new color from four doubles or a DirectoryService pattern. It is
 * released once through Dispose or the finalizer, and ActivatorDesigner reads its handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class GroupToken : IDisposable
    {
        internal IntPtr urlList;
        private bool disposed;

        /// <summary>
        /// Throws OutOfMemoryException when the native side returns zero.
        /// </summary>
        internal GroupToken(DirectoryQueue color)
        {
            this.urlList = ControlToken.BuildImage(color.urlList);
            if (this.urlList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(1));
            }
        }

        protected virtual void NavigateForm(bool disposing)
        {
            if (!disposed)
            {
                if (this.urlList != IntPtr.Zero)
                {
                    ControlToken.ShowComponent(this.urlList);
                }
                disposed = true;
            }
        }

        ~GroupToken()
        {
            NavigateForm(false);
        }

        public void Dispose()
        {
            NavigateForm(true);
            GC.SuppressFinalize(this);
        }

        internal void ConnectOptions(double red, double green, double blue, double alpha)
        {
            ControlToken.SaveCommand(this.urlList, red, green, blue, alpha);
        }

        /// <summary>
        /// pattern must be non-null; only its handle is passed.
        /// </summary>
        internal void SortBookmark(DirectoryService pattern)
        {
            ControlToken.ShowTemplate(this.urlList, pattern.urlList);
        }
    }
}
