/*
 * Wraps a native handle that RegisterTreeNode builds from an EmulatorType's handle, twelve doubles
 * and an integer of flags. A zero handle raises OutOfMemoryException during construction, and
 * IncreaseServer releases the handle once, through Dispose or the finalizer. GroupLayout,
 * AssemblyDesigner and MethodCollection read generator to pass this object to their native calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class SolutionFactory
        :
        IDisposable
    {
        /// <summary>
        /// The handle
        /// </summary>
        internal readonly IntPtr generator;

        private bool disposed;

        internal SolutionFactory(EmulatorType bitmap, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int flags)
        {
            // Only the bitmap's handle is passed, so this instance does not hold the EmulatorType
            // object.
            this.generator = PartitionProvider.RegisterTreeNode(bitmap.currentManager, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, flags);
            if (this.generator == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(255));
            }
        }

        protected virtual void ConnectPath(bool disposing)
        {
            // Ensures that we only free/call Dispose once.
            if (!this.disposed)
            {
                if (this.generator != IntPtr.Zero)
                {
                    PartitionProvider.IncreaseServer(this.generator);
                }
                this.disposed = true;
            }
        }

        ~SolutionFactory()
        {
            ConnectPath(false);
        }

        /// <summary>
        /// Free native resources
        /// </summary>
        public void Dispose()
        {
            ConnectPath(true);
            // The finalizer is suppressed after release, because nothing is left for it to free.
            GC.SuppressFinalize(this);
        }
    }
}
