/*
 * Creates a native object from an ActionTree's handle plus twelve doubles and an int, and frees it
 * with CheckOutline once, on Dispose or finalization. BuilderType, MenuItemLayout and
 * DeploymentOptions pass its lastFont handle to their own native calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ComponentInfo : IDisposable
    {
        internal IntPtr lastFont;

        private bool lastPath;

        /// <summary>
        /// Arguments go through in order; the ActionTree must be non-null since its handle is read,
        /// and a null native result throws OutOfMemoryException.
        /// </summary>
        internal ComponentInfo(ActionTree lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl, double urlHandle, double previousNode, double handlerInstance, double nameHandle, double pathSet, double lockEnabled, int versionEnabled)
        {
            this.lastFont = DockingPaneConverter.SaveNetwork(lastFont.lastPath, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle, previousNode, handlerInstance, nameHandle, pathSet, lockEnabled, versionEnabled);
            if (this.lastFont == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(255));
            }
        }

        /// <summary>
        /// The flag lastPath makes any second call return early, so the handle is freed at most
        /// once.
        /// </summary>
        protected virtual void RegisterClient(bool lastFont)
        {
            if (this.lastPath)
            {
                return;
            }
            if (this.lastFont != IntPtr.Zero)
            {
                DockingPaneConverter.CheckOutline(this.lastFont);
            }
            this.lastPath = true;
        }

        ~ComponentInfo()
        {
            this.RegisterClient(false);
        }

        public void Dispose()
        {
            this.RegisterClient(true);
            GC.SuppressFinalize(this);
        }
    }
}
