using System;
using System.Runtime.ConstrainedExecution;

using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns one native surface handle created from a color. It is released at most once, through
    /// Dispose or the finalizer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class NodeQueue : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        /// <summary>
        /// The disposed flag makes repeated calls harmless. The handle is released on both paths
        /// because it is unmanaged.
        /// </summary>
        protected virtual void SaveStub(bool disposing)
        {
            if (!disposed)
            {
                if (this.handle != IntPtr.Zero)
                {
                    Directory.InsertAssembly(this.handle);
                }

                disposed = true;
            }
        }

        ~NodeQueue()
        {
            SaveStub(false);
        }

        public void Dispose()
        {
            SaveStub(true);

            GC.SuppressFinalize(this);
        }
        
        
        internal NodeQueue(Node color)
        {
            // A zero handle means the native call failed, and it is reported as out of memory.
            this.handle = Directory.CloneNetwork(color.value);
            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(1));
        }
        
        internal void CloseIcon(double first, double second, double third, double fourth)
        {
            Directory.UncheckPage(this.handle, first, second, third, fourth);
        }

        internal void JoinMemory(OptionsInfo source)
        {
            Directory.UpdateCondition(this.handle, source.handle);
        }
    }
}
