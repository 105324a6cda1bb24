/*
 * Owns a handle that StreamQueue creates from four integers, and keeps two differences of those
 * integers in parentPropStore and managerCount. There are three constructors: one from four
 * integers, one from an existing IntPtr plus integers, and one from another DirectoryList plus
 * integers. Each picks a StreamQueue call and throws OutOfMemoryException when the handle comes
 * back zero. FormSet and IconProvider read colorHeader directly to reach the handle. The remaining
 * methods pass it on, with the stored differences or with a byte array.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity()]
    internal class DirectoryList : IDisposable
    {
        /// <summary>
        /// Set to 4 or 1 by the constructor flag, and copied by the DirectoryList-based
        /// constructor; no other member reads it.
        /// </summary>
        private Int32 nodeCount;
        internal IntPtr colorHeader;
        internal Int32 parentPropStore;
        internal Int32 managerCount;

        private bool parentTimer;

        /// <summary>
        /// Defaults the flag to true, which takes the ExitDrive path.
        /// </summary>
        internal DirectoryList(Int32 nodeCount, Int32 colorHeader, Int32 parentPropStore, Int32 managerCount)
            : this(nodeCount, colorHeader, parentPropStore, managerCount, true)
        {
        }

        internal DirectoryList(Int32 nodeCount, Int32 colorHeader, Int32 parentPropStore, Int32 managerCount, bool parentTimer)
        {
            // Stores differences, not the raw values: arguments (10, 20, 110, 70) give
            // parentPropStore 100 and managerCount 50.
            this.parentPropStore = parentPropStore - nodeCount;
            this.managerCount = managerCount - colorHeader;

            if (parentTimer)
            {
                this.nodeCount = 4;
                this.colorHeader = StreamQueue.ExitDrive(nodeCount, colorHeader, parentPropStore, managerCount);
            }
            else
            {
                this.nodeCount = 1;
                this.colorHeader = StreamQueue.DeployDeployment(nodeCount, colorHeader, parentPropStore, managerCount);
            }

            if (this.colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(381));
            }
        }

        internal DirectoryList(IntPtr nodeCount, Int32 colorHeader, Int32 parentPropStore, Int32 managerCount, Int32 parentTimer, bool filterCollection)
        {
            // Here the values start at the second argument, so (h, 5, 8, 45, 28, true) stores 40
            // and 20.
            this.parentPropStore = managerCount - colorHeader;
            this.managerCount = parentTimer - parentPropStore;

            if (filterCollection)
            {
                this.nodeCount = 4;
                this.colorHeader = StreamQueue.AttachCondition(nodeCount, colorHeader, parentPropStore, managerCount, parentTimer);
            }
            else
            {
                this.nodeCount = 1;
                this.colorHeader = StreamQueue.DeployDeployment(colorHeader, parentPropStore, managerCount, parentTimer);
            }

            if (this.colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(381));
            }
        }

        internal DirectoryList(DirectoryList nodeCount, Int32 colorHeader, Int32 parentPropStore, Int32 managerCount, Int32 parentTimer)
        {
            // Takes the 4-or-1 value from the source list instead of from a flag.
            this.nodeCount = nodeCount.nodeCount;
            this.parentPropStore = managerCount - colorHeader;
            this.managerCount = parentTimer - parentPropStore;

            this.colorHeader = StreamQueue.ConnectSymbol(nodeCount.colorHeader, colorHeader, parentPropStore, managerCount, parentTimer);

            if (this.colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(381));
            }
        }

        protected virtual void ClearBuilder(Boolean nodeCount)
        {
            // parentTimer marks the handle as released, so ReduceComponent runs at most once
            // across Dispose and the finalizer.
            if (!parentTimer)
            {
                if (colorHeader != IntPtr.Zero)
                {
                    StreamQueue.ReduceComponent(colorHeader);
                }
                parentTimer = true;
            }
        }

        ~DirectoryList()
        {
            ClearBuilder(false);
        }

        public void Dispose()
        {
            ClearBuilder(true);
            GC.SuppressFinalize(this);
        }

        internal void ChangeSolution(Int32 nodeCount,Int32 colorHeader)
        {
            // Passes the two given integers, followed by the differences stored by the
            // constructor.
            StreamQueue.DetachDatabase(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount);
        }

        internal void CopyAddin(Int32 nodeCount, Int32 colorHeader, Int32 parentPropStore, Int32 managerCount)
        {
            StreamQueue.DetachDatabase(this.colorHeader, nodeCount, colorHeader, parentPropStore, managerCount);
        }

        internal void OrderStore(Byte[] nodeCount)
        {
            StreamQueue.AllocatePartition(colorHeader, nodeCount);
        }

        internal void ResolvePane(Byte[] nodeCount)
        {
            StreamQueue.TestContext(colorHeader, nodeCount);
        }
    }
}
