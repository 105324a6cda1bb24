/*
 * Owns a native path created from an operation count and a point count, and releases it once
 * through Dispose or the finalizer. Points are added one call at a time or in bulk from parallel
 * arrays. ActivatorDesigner passes its handle together with pens and brushes.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class WindowSettings : IDisposable
    {
        internal IntPtr urlList;

        private bool disposed;

        /// <summary>
        /// Throws OutOfMemoryException when the native side returns zero.
        /// </summary>
        internal WindowSettings(int operationCount, int pointCount)
        {
            this.urlList = ControlToken.ListCondition(operationCount, pointCount);
            if (this.urlList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(194));
            }
        }

        protected virtual void NavigateForm(bool disposing)
        {
            if (!disposed)
            {
                if (this.urlList != IntPtr.Zero)
                {
                    ControlToken.NavigateRegistry(this.urlList);
                }
                disposed = true;
            }
        }

        ~WindowSettings()
        {
            NavigateForm(false);
        }

        public void Dispose()
        {
            NavigateForm(true);
            GC.SuppressFinalize(this);
        }

        internal void ConnectOptions(double x, double y)
        {
            ControlToken.ReplaceDomain(this.urlList, x, y);
        }

        internal void SortBookmark(double x, double y)
        {
            ControlToken.AddReference(this.urlList, x, y);
        }

        /// <summary>
        /// Sends six coordinates, forming three points, in a single native call.
        /// </summary>
        internal void ListBitmap(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ControlToken.UncheckMethod(this.urlList, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Sends only the handle, with no coordinates.
        /// </summary>
        internal void SearchAspect()
        {
            ControlToken.RebuildControl(urlList);
        }

        /// <summary>
        /// Both arrays are dereferenced for their lengths, so neither may be null. Each length is
        /// sent as its own count, and the two are not compared here.
        /// </summary>
        internal void DisconnectPage(byte[] operations, double[] coordinates)
        {
            ControlToken.ConnectOutline(this.urlList, operations, operations.Length, coordinates, coordinates.Length);
        }
    }
}
