/*
 * Wraps a native handle created from a DiskList color struct and a width, and forwards color, dash
 * and pattern settings to PartitionProvider with that handle. A zero handle fails construction
 * with OutOfMemoryException. SearchBitmap releases the handle once, through Dispose or the
 * finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class GroupLayout
        :
        IDisposable
    {
        /// <summary>
        /// The handle
        /// </summary>
        internal readonly IntPtr generator;

        private bool disposed;

        internal GroupLayout(DiskList color, double width)
        {
            this.generator = PartitionProvider.EnablePlugin(color.generator, width);
            if (this.generator == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(322));
            }
        }

        protected virtual void ConnectPath(bool disposing)
        {
            // The disposed flag stops a second SearchBitmap call on the same handle.
            if (!disposed)
            {
                if (this.generator != IntPtr.Zero)
                {
                    PartitionProvider.SearchBitmap(this.generator);
                }
                disposed = true;
            }
        }

        ~GroupLayout()
        {
            ConnectPath(false);
        }

        public void Dispose()
        {
            ConnectPath(true);
            GC.SuppressFinalize(this);
        }

        internal void SortImage(double red, double green, double blue, double alpha)
        {
            PartitionProvider.QuoteFile(this.generator, red, green, blue, alpha);
        }

        internal void FindVector(double value1, double value2, double value3, double value4, double value5, double value6, double[] dashes, int firstOption, int secondOption, double extraValue)
        {
            // A null dashes array is sent as null with a count of 0, so callers may omit dashes;
            // otherwise the count is the array length.
            int count = dashes != null ? dashes.Length : 0;
            PartitionProvider.BuildBuilder(this.generator, value1, value2, value3, value4, value5, value6, dashes, count, firstOption, secondOption, extraValue);
        }

        internal void OpenAssistant(SolutionFactory pattern)
        {
            // A null pattern throws NullReferenceException when its handle is read.
            PartitionProvider.ReplaceStore(this.generator, pattern.generator);
        }
    }
}
