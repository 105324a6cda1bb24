/*
 * Holds a handle that StreamQueue.IncreaseDisk creates from a NodeInfo's four-double struct, and
 * throws OutOfMemoryException if the handle comes back zero. The handle is released once, through
 * PublishProject, on Dispose or finalization. The two methods hand it to StreamQueue together with
 * four doubles or an IconProvider's handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity()]
    internal class EmulatorDictionary: IDisposable
    {
        internal IntPtr nodeCount;
        private bool colorHeader;

        internal EmulatorDictionary(NodeInfo nodeCount)
        {
            this.nodeCount = StreamQueue.IncreaseDisk(nodeCount.nodeCount);
            
            if (this.nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(1));
            }
        }

        protected virtual void RegisterRegistry(Boolean nodeCount)
        {
            // The flag is set after the first release, so later calls from Dispose or the
            // finalizer skip PublishProject.
            if (!colorHeader)
            {
                if (this.nodeCount != IntPtr.Zero)
                {
                    StreamQueue.PublishProject(this.nodeCount);
                }

                colorHeader = true;
            }
        }

        ~EmulatorDictionary()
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
            StreamQueue.DisableQueue(this.nodeCount, nodeCount, colorHeader, parentPropStore, managerCount);
        }

        internal void DisableMenuItem(IconProvider nodeCount)
        {
            StreamQueue.AllocateBitmap(this.nodeCount, nodeCount.nodeCount);
        }
    }
}
