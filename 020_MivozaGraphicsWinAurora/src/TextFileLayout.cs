/*
 * Owns a handle that ResourceOptions.UnregisterRegistry creates from two integers, and releases it
 * once through Dispose or the finalizer. The instance methods send points, six-value sets and
 * paired byte and double arrays to that handle. ServerQueue's ExtractAction, DeployForm and
 * InsertSolution pass the handle on by reading nextPropStore.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    [SuppressUnmanagedCodeSecurity]
    internal class TextFileLayout : IDisposable
    {
        internal IntPtr nextPropStore;
        
        bool disposed = false;

        internal TextFileLayout(int value1, int value2)
        {
            this.nextPropStore = ResourceOptions.UnregisterRegistry(value1, value2);
            // A zero result counts as allocation failure, so a constructed instance holds a
            // nonzero handle.
            if (this.nextPropStore == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(194));
            }
        }

        protected virtual void AllocateVector(bool disposing)
        {
            if (this.disposed == false)
            {
                if (this.nextPropStore != IntPtr.Zero)
                {
                    // The handle is zero only when the constructor threw, and the finalizer still
                    // runs then.
                    ResourceOptions.UpdateMemory(this.nextPropStore);
                }

                this.disposed = true;
            }
        }

        ~TextFileLayout()
        {
            this.AllocateVector(false);
        }

        public void Dispose()
        {
            this.AllocateVector(true);
            GC.SuppressFinalize(this);
        }

        internal void ViewConfig(double x, double y)
        {
            ResourceOptions.SearchIcon(this.nextPropStore, x, y);
        }

        internal void RegisterServer(double x, double y)
        {
            ResourceOptions.DisableBuilder(this.nextPropStore, x, y);
        }

        internal void RebuildDevice(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            ResourceOptions.ConnectProject(this.nextPropStore, value1, value2, value3, value4, value5, value6);
        }

        internal void PublishDialog()
        {
            ResourceOptions.OrderDeployment(this.nextPropStore);
        }

        internal void ClearCommand(byte[] bytes, double[] values)
        {
            // Each array is sent with its own length. A null array throws NullReferenceException
            // here before the call, unlike TreeNodeStream.RegisterServer, which maps null to
            // length 0.
            ResourceOptions.ListSelection(this.nextPropStore, bytes, bytes.Length, values, values.Length);
        }
    }
}
