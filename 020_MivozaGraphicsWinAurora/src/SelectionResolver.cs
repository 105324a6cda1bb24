/*
 * Owns a handle that ResourceOptions.OpenTextFile builds from a ComponentContext handle, twelve
 * doubles and a mode, and releases it once through Dispose or the finalizer.
 * BitmapDesigner.RegisterServer, TreeNodeStream.RebuildDevice and ServerQueue.CopyRegistry pass
 * the handle on by reading nextPropStore directly.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    [SuppressUnmanagedCodeSecurity]
    internal class SelectionResolver : IDisposable
    {
        internal IntPtr nextPropStore;
        
        bool disposed = false;

        internal SelectionResolver(ComponentContext context, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
        {
            // Only the context's handle is passed. The ComponentContext object is not referenced
            // afterwards.
            this.nextPropStore = ResourceOptions.OpenTextFile(context.currentNames, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
            if (this.nextPropStore == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(255));
            }
        }

        protected virtual void AllocateVector(bool disposing)
        {
            if (this.disposed == false)
            {
                // The handle is zero only when the constructor threw, and the finalizer still runs
                // then.
                if (this.nextPropStore != IntPtr.Zero)
                {
                    ResourceOptions.ExitDockingPane(this.nextPropStore);
                }

                this.disposed = true;
            }
        }

        ~SelectionResolver()
        {
            this.AllocateVector(false);
        }

        public void Dispose()
        {
            this.AllocateVector(true);
            // This stops the finalizer from running the release a second time.
            GC.SuppressFinalize(this);
        }
    }
}
