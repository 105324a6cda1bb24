using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// The class owns one native handle, which it releases once through Dispose or, failing that,
    /// through the finalizer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ProcessList : IDisposable
    {
        internal IntPtr logPosition;
        private bool disposed = false;

        /// <summary>
        /// The native object is built from the four components held in the given DirectoryTable.
        /// </summary>
        internal ProcessList(DirectoryTable color)
        {
            this.logPosition = MemoryList.DeploySelection(color.logPosition);
            // A zero handle from the engine means allocation failed, so construction stops here
            // rather than leaving an unusable wrapper.
            if (this.logPosition == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(1));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // A zero handle is never passed to the native release call.
                if (this.logPosition != IntPtr.Zero)
                {
                    MemoryList.LoadNetwork(this.logPosition);
                }

                // The flag makes repeated Dispose calls, or Dispose followed by finalization,
                // release the handle at most once.
                disposed = true;
            }
        }

        ~ProcessList()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The four components are forwarded to the native object in the order given.
        /// </summary>
        internal void CopyAddin(double component1, double component2, double component3, double component4)
        {
            MemoryList.SaveIcon(this.logPosition, component1, component2, component3, component4);
        }

        internal void ProcessSelection(FileCollection fileCollection)
        {
            MemoryList.ReduceServer(this.logPosition, fileCollection.logPosition);
        }
    }
}
