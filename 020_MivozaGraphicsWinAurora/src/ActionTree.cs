/*
 * Wraps a native handle (lastPath) obtained from one of several DockingPaneConverter creation
 * calls, and releases it once through DisconnectMemory whether the object is disposed or
 * finalized. Each constructor stores two extents computed as differences of its coordinate
 * arguments. It then throws OutOfMemoryException when the native call returns a null handle. Other
 * wrappers in the document read lastPath directly to pass this handle on. GenerateToolbar and
 * FindTemplate forward the handle with stored or caller-supplied extents, and SelectDisk and
 * FindComponent forward it with a byte buffer.
 */
using System;
using System.Security;


namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ActionTree : IDisposable
    {
        /// <summary>
        /// Holds 4 or 1 depending on which native creation call the constructor chose; the third
        /// constructor copies the source tree's value instead.
        /// </summary>
        private int lastFont;

        internal IntPtr lastPath;

        internal int wrapperCount;

        internal int propStoreHeader;

        /// <summary>
        /// Disposal flag: once true, DisconnectMemory returns at once, so the native release runs
        /// at most one time.
        /// </summary>
        private bool handlerHandle;

        /// <summary>
        /// Delegates with the flag true, so the handle comes from SplitXmlFile and lastFont becomes
        /// 4.
        /// </summary>
        internal ActionTree(int lastFont, int lastPath, int wrapperCount, int propStoreHeader)
            : this(lastFont, lastPath, wrapperCount, propStoreHeader, true)
        {
        }

        internal ActionTree(int lastFont, int lastPath, int wrapperCount, int propStoreHeader, bool handlerHandle)
        {
            // Stores third minus first and fourth minus second: for (10, 20, 110, 70) that is 100
            // here and 50 on the next line.
            this.wrapperCount = (wrapperCount - lastFont);
            this.propStoreHeader = (propStoreHeader - lastPath);
            if (handlerHandle)
            {
                this.lastFont = 4;
                this.lastPath = DockingPaneConverter.SplitXmlFile(lastFont, lastPath, wrapperCount, propStoreHeader);
            }
            else
            {
                this.lastFont = 1;
                this.lastPath = DockingPaneConverter.ExitEditor(lastFont, lastPath, wrapperCount, propStoreHeader);
            }
            // A null handle means creation failed; throwing here means a constructed instance
            // never holds a null handle.
            if (this.lastPath == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(381));
            }
        }

        internal ActionTree(IntPtr lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle, bool wrapperMap)
        {
            // Extents are the third int minus the first and the fourth minus the second: for (ptr,
            // 5, 8, 25, 48) this stores 20 and then 40.
            this.wrapperCount = (propStoreHeader - lastPath);
            this.propStoreHeader = (handlerHandle - wrapperCount);
            // The IntPtr argument reaches native code only when wrapperMap is true; otherwise
            // ExitEditor is called with the four ints alone.
            if (wrapperMap)
            {
                this.lastFont = 4;
                this.lastPath = DockingPaneConverter.FreeConfig(lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle);
            }
            else
            {
                this.lastFont = 1;
                this.lastPath = DockingPaneConverter.ExitEditor(lastPath, wrapperCount, propStoreHeader, handlerHandle);
            }
            if (this.lastPath == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(381));
            }
        }

        /// <summary>
        /// Builds a new handle from another tree's handle via HideAction and inherits its lastFont
        /// value; the source must be non-null since its fields are read.
        /// </summary>
        internal ActionTree(ActionTree lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle)
        {
            this.lastFont = lastFont.lastFont;
            this.wrapperCount = (propStoreHeader - lastPath);
            this.propStoreHeader = (handlerHandle - wrapperCount);
            this.lastPath = DockingPaneConverter.HideAction(lastFont.lastPath, lastPath, wrapperCount, propStoreHeader, handlerHandle);
            if (this.lastPath == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(381));
            }
        }

        /// <summary>
        /// Shared release path for Dispose and the finalizer; frees the handle with ConnectPane
        /// only when it is non-null.
        /// </summary>
        protected virtual void DisconnectMemory(bool lastFont)
        {
            if (this.handlerHandle)
            {
                return;
            }
            if (this.lastPath != IntPtr.Zero)
            {
                DockingPaneConverter.ConnectPane(this.lastPath);
            }
            this.handlerHandle = true;
        }

        ~ActionTree()
        {
            this.DisconnectMemory(false);
        }

        public void Dispose()
        {
            this.DisconnectMemory(true);
            // After an explicit release the finalizer would only repeat a no-op, so it is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the extents stored at construction, while FindTemplate takes all four values from
        /// the caller.
        /// </summary>
        internal void GenerateToolbar(int lastFont, int lastPath)
        {
            DockingPaneConverter.DeployWindow(this.lastPath, lastFont, lastPath, this.wrapperCount, this.propStoreHeader);
        }

        internal void FindTemplate(int lastFont, int lastPath, int wrapperCount, int propStoreHeader)
        {
            DockingPaneConverter.DeployWindow(this.lastPath, lastFont, lastPath, wrapperCount, propStoreHeader);
        }

        internal void SelectDisk(Byte[] lastFont)
        {
            DockingPaneConverter.ListImage(this.lastPath, lastFont);
        }

        internal void FindComponent(Byte[] lastFont)
        {
            DockingPaneConverter.EnableBookmark(this.lastPath, lastFont);
        }
    }
}
