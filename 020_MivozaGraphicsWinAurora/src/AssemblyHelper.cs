/*
 * Wraps a handle that StreamQueue.SortOutline creates from a NodeInfo's four values and a double.
 * The handle is released once, through StreamQueue.DeleteProject, by Dispose or by the finalizer.
 * The other methods pass that handle, with their arguments, to further StreamQueue calls. The
 * field is not reset on release, so those calls belong before Dispose.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity()]
    internal class AssemblyHelper : IDisposable
    {
        internal IntPtr nodeCount;
        private bool colorHeader;

        /// <summary>
        /// A zero handle from SortOutline means creation failed, so the constructor throws rather
        /// than leave an object that holds no handle.
        /// </summary>
        internal AssemblyHelper(NodeInfo nodeCount, Double colorHeader)
        {
            this.nodeCount = StreamQueue.SortOutline(nodeCount.nodeCount, colorHeader);

            if (this.nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(322));
            }
        }

        protected virtual void RegisterRegistry(Boolean nodeCount)
        {
            // colorHeader records that the release already happened, so a Dispose followed by the
            // finalizer, or a second Dispose, frees the handle only once.
            if (!colorHeader)
            {
                if (this.nodeCount != IntPtr.Zero)
                {
                    StreamQueue.DeleteProject(this.nodeCount);
                }

                colorHeader = true;
            }
        }

        ~AssemblyHelper()
        {
            RegisterRegistry(false);
        }

        public void Dispose()
        {
            RegisterRegistry(true);
            GC.SuppressFinalize(this);
        }

        internal void RegisterContext(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount)
        {
            StreamQueue.UnregisterImage(this.nodeCount, nodeCount, colorHeader, parentPropStore, managerCount);
        }

        internal void DisableMenuItem(Double nodeCount, Double colorHeader, Double parentPropStore, Double managerCount, Double parentTimer, Double filterCollection, Double[] firstVariable, Int32 handlerToken, Int32 idEnabled, Double cancelSet)
        {
            // A null array is passed on with a count of 0 instead of failing on Length.
            Int32 count = (firstVariable != null) ? firstVariable.Length : 0;

            StreamQueue.BatchBuildXmlFile(this.nodeCount, nodeCount, colorHeader, parentPropStore, managerCount, parentTimer, filterCollection, firstVariable, count, handlerToken, idEnabled, cancelSet);
        }

        internal void ClearBuilder(IconProvider nodeCount)
        {
            StreamQueue.DisconnectDrive(this.nodeCount, nodeCount.nodeCount);
        }
    }
}
