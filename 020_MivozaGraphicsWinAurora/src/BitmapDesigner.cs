/*
 * Wraps handles returned by ResourceOptions. BitmapDesigner is built from a MemoryOptions, whose
 * four doubles sit in a packed PackageTable struct, and it holds the resulting handle until
 * Dispose or the finalizer releases it. MemoryOptions can also pack its four values into one
 * UInt32, one byte per value. Other wrappers reach the handle directly through nextPropStore, as
 * ServerQueue.DeployForm does.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    [SuppressUnmanagedCodeSecurity]
    internal class BitmapDesigner : IDisposable
    {
        /// <summary>
        /// Handle from ResourceOptions.LoadMemory, read directly by ServerQueue.DeployForm.
        /// </summary>
        internal IntPtr nextPropStore;

        bool disposed = false;

        internal BitmapDesigner(MemoryOptions color)
        {
            this.nextPropStore = ResourceOptions.LoadMemory(color.nextPropStore);
            // A zero handle counts as allocation failure, so a constructed instance never holds
            // zero.
            if (this.nextPropStore == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(1));
            }
        }

        protected virtual void AllocateVector(bool disposing)
        {
            if (this.disposed == false)
            {
                // The handle is zero only if the constructor threw, and the finalizer still runs
                // on such a partly built object.
                if (this.nextPropStore != IntPtr.Zero)
                {
                    ResourceOptions.IncreaseContext(this.nextPropStore);
                }

                this.disposed = true;
            }
        }

        ~BitmapDesigner()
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
            ResourceOptions.ProcessAssembly(this.nextPropStore, value1, value2, value3, value4);
        }

        internal void RegisterServer(SelectionResolver resolver)
        {
            ResourceOptions.JoinView(this.nextPropStore, resolver.nextPropStore);
        }
    }

    /// <exclude />
    internal class MemoryOptions
    {
        internal PackageTable nextPropStore;

        internal MemoryOptions(double value1, double value2, double value3, double value4)
        {
            this.nextPropStore = new PackageTable();
            this.nextPropStore.nextPropStore = value1;
            this.nextPropStore.currentNames = value2;
            this.nextPropStore.firstLock = value3;
            this.nextPropStore.sessionCache = value4;
        }

        internal UInt32 ShowSelection()
        {
            // Each value is scaled by 255 and rounded by adding 0.5 before truncation, then
            // shifted into its byte. For example, (1, 0.5, 0, 1) gives 255, 128, 0, 255, which is
            // 0xFF8000FF. The parts are added, not masked, so a value above 1 carries into the
            // next byte up.
            return ((UInt32)(this.nextPropStore.nextPropStore * 255.0 + 0.5) << 24) +
                   ((UInt32)(this.nextPropStore.currentNames * 255.0 + 0.5) << 16) +
                   ((UInt32)(this.nextPropStore.firstLock * 255.0 + 0.5) << 8) +
                    (UInt32)(this.nextPropStore.sessionCache * 255.0 + 0.5);
        }

        #region Internal structs

        /// <summary>
        /// Sequential layout with Pack=1 keeps the four doubles in declaration order with no
        /// padding, 32 bytes in all.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi, Pack=1)]
        internal struct PackageTable
        {
            internal double nextPropStore;

            internal double currentNames;

            internal double firstLock;

            internal double sessionCache;
        }

        #endregion
    }
}
