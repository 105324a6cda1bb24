using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Native object built from a source surface, twelve doubles and an option value. It is
    /// released once through Dispose or through the finalizer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class FileCollection : IDisposable
    {
        internal IntPtr logPosition;
        private bool disposed = false;

        internal FileCollection(StreamSerializer source, double value1, double value2,
                                double value3, double value4, double value5, double value6,
                                double value7, double value8, double value9, double value10,
                                double value11, double value12, int option)
        {
            // Only the source's handle is passed, so the source surface must stay undisposed while
            // this object is in use.
            this.logPosition = MemoryList.DisposeActivator(source.managerInitialized, value1, value2,
                                                     value3, value4, value5, value6, value7,
                                                     value8, value9, value10, value11,
                                                     value12, option);

            // A zero handle from the engine means creation failed and is reported as
            // OutOfMemoryException.
            if (this.logPosition == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(255));
            }
        }

        /// <summary>
        /// The disposing argument is ignored because the object holds no managed resources; both
        /// paths release only the native handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.logPosition != IntPtr.Zero)
                {
                    MemoryList.RemoveAssistant(this.logPosition);
                }

                disposed = true;
            }
        }

        ~FileCollection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
