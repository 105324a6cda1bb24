/*
 * Owns a native handle created from an AddinStream's four-component struct plus a double, and
 * frees it once via ChangeDrive on Dispose or finalization. Its methods forward that handle with
 * caller data, and DeploymentOptions reads the handle directly in OpenRegistry and OrderEditor.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class BuilderType : IDisposable
    {
        internal IntPtr lastFont;

        private bool lastPath;

        /// <summary>
        /// A null result throws OutOfMemoryException, so a constructed instance never holds a null
        /// handle.
        /// </summary>
        internal BuilderType(AddinStream lastFont, double lastPath)
        {
            this.lastFont = DockingPaneConverter.ChangePackage(lastFont.lastFont, lastPath);
            if (this.lastFont == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(322));
            }
        }

        /// <summary>
        /// Runs the release only on the first call; lastPath records that it has happened.
        /// </summary>
        protected virtual void RegisterClient(bool lastFont)
        {
            if (this.lastPath)
            {
                return;
            }
            if (this.lastFont != IntPtr.Zero)
            {
                DockingPaneConverter.ChangeDrive(this.lastFont);
            }
            this.lastPath = true;
        }

        ~BuilderType()
        {
            this.RegisterClient(false);
        }

        public void Dispose()
        {
            this.RegisterClient(true);
            GC.SuppressFinalize(this);
        }

        internal void OrderDockingPane(double lastFont, double lastPath, double wrapperCount, double propStoreHeader)
        {
            DockingPaneConverter.GenerateDockingPane(this.lastFont, lastFont, lastPath, wrapperCount, propStoreHeader);
        }

        /// <summary>
        /// The array length is computed here rather than taken from the caller, and a null array
        /// becomes length 0, so native code gets a count that matches the array.
        /// </summary>
        internal void SelectSolution(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, Double[] rootUrl, Int32 urlHandle, Int32 previousNode, double handlerInstance)
        {
            Int32 handlerInstanceInt = (rootUrl == null) ? 0 : rootUrl.Length;
            DockingPaneConverter.PrintBuilder(this.lastFont, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl, handlerInstanceInt, urlHandle, previousNode, handlerInstance);
        }

        /// <summary>
        /// Passes the ComponentInfo's native handle, so that argument must be non-null.
        /// </summary>
        internal void DisconnectMemory(ComponentInfo lastFont)
        {
            DockingPaneConverter.CheckToolbox(this.lastFont, lastFont.lastFont);
        }
    }
}
