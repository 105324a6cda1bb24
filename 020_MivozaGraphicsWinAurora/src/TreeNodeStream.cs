/*
 * Owns a handle that ResourceOptions.ListMemory builds from a MemoryOptions struct and one double,
 * and releases it once through Dispose or the finalizer. The methods send the handle four values,
 * a longer value set with an optional array, or a SelectionResolver's handle. ServerQueue passes
 * the handle on in ExtractAction and InsertSolution, and InsertSolution turns a null stream into
 * IntPtr.Zero.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    [SuppressUnmanagedCodeSecurity]
    internal class TreeNodeStream : IDisposable
    {
        internal IntPtr nextPropStore;
        
        bool disposed = false;

        internal TreeNodeStream(MemoryOptions color, double value)
        {
            // The struct form of the color is passed here, not its packed UInt32 from
            // ShowSelection.
            this.nextPropStore = ResourceOptions.ListMemory(color.nextPropStore, value);
            if (this.nextPropStore == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(322));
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
                    ResourceOptions.TestGroup(this.nextPropStore);
                }

                this.disposed = true;
            }
        }

        ~TreeNodeStream()
        {
            this.AllocateVector(false);
        }

        public void Dispose()
        {
            this.AllocateVector(true);
            GC.SuppressFinalize(this);
        }

        internal void ViewConfig(double value1, double value2, double value3, double value4)
        {
            ResourceOptions.NavigatePackage(this.nextPropStore, value1, value2, value3, value4);
        }

        internal void RegisterServer(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int value7, int value8, double value9)
        {
            // A null values array is allowed and is sent with length 0. Otherwise its real length
            // is sent.
            int arrayLength = 0;

            if (values != null)
            {
                arrayLength = values.Length;
            }

            ResourceOptions.DisableTemplate(this.nextPropStore, value1, value2, value3, value4, value5, value6, values, arrayLength, value7, value8, value9);
        }

        internal void RebuildDevice(SelectionResolver resolver)
        {
            // The resolver must not be null, and only its handle is passed.
            ResourceOptions.RegisterRegistry(this.nextPropStore, resolver.nextPropStore);
        }
    }
}
