using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Native object created from a color and one double value. It is released once through Dispose
    /// or through the finalizer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class BitmapResolver : IDisposable
    {
        internal IntPtr logPosition;
        private bool disposed = false;

        internal BitmapResolver(DirectoryTable color, double value)
        {
            this.logPosition = MemoryList.PublishDrive(color.logPosition, value);
            if (this.logPosition == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(322));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.logPosition != IntPtr.Zero)
                {
                    MemoryList.RebuildPackage(this.logPosition);
                }

                disposed = true;
            }
        }

        ~BitmapResolver()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void CopyAddin(double value1, double value2, double value3, double value4)
        {
            MemoryList.DisconnectActivity(this.logPosition, value1, value2, value3, value4);
        }

        /// <summary>
        /// A null values array is sent with a count of 0, so callers may omit it.
        /// </summary>
        internal void ProcessSelection(double value1, double value2, double value3, double value4,
                                     double value5, double value6, double[] values, int option1,
                                     int option2, double value7)
        {
            int valueCount = values != null ? values.Length : 0;
            MemoryList.DisconnectNode(this.logPosition, value1, value2, value3, value4,
                                      value5, value6, values, valueCount, option1, option2,
                                      value7);
        }

        /// <summary>
        /// The FileCollection must not be null, because its handle is read directly.
        /// </summary>
        internal void ShowCondition(FileCollection fileCollection)
        {
            MemoryList.FindLine(this.logPosition, fileCollection.logPosition);
        }
    }
}
