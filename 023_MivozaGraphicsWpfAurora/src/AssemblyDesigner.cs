using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Skips the runtime security stack walk on each native call made from this class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class AssemblyDesigner
        :
        IDisposable
    {
        /// <summary>
        /// The handle
        /// </summary>
        internal readonly IntPtr generator;

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyDesigner"/> class.
        /// </summary>
        /// <param name="color"></param>
        internal AssemblyDesigner(DiskList color)
        {
            // The object is created from the specified color.
            this.generator = PartitionProvider.SortCondition(color.generator);
            // A zero handle means native creation failed; throwing here means no instance ever
            // exists without a handle.
            if (this.generator == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(1));
            }
        }

        /// <summary>
        /// The disposing flag is not consulted: Dispose and the finalizer free the handle the same
        /// way.
        /// </summary>
        protected virtual void ConnectPath(bool disposing)
        {
            // Ensures that we only free/call Dispose once.
            if (!this.disposed)
            {
                if (this.generator != IntPtr.Zero)
                {
                    PartitionProvider.DeleteMenu(this.generator);
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Frees the handle if Dispose was never called.
        /// </summary>
        ~AssemblyDesigner()
        {
            ConnectPath(false);
        }

        /// <summary>
        /// Free brush resources
        /// </summary>
        public void Dispose()
        {
            ConnectPath(true);
            // The handle is already freed, so the finalizer would do nothing.
            GC.SuppressFinalize(this);
        }

        internal void SortImage(double red, double green, double blue, double alpha)
        {
            PartitionProvider.DisconnectBuilder(this.generator, red, green, blue, alpha);
        }

        internal void FindVector(SolutionFactory pattern)
        {
            PartitionProvider.FreePane(this.generator, pattern.generator);
        }
    }
}
