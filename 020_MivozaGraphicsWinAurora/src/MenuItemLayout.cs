/*
 * Wraps a native handle created from an AddinStream's packed struct and frees it once with
 * QuoteCondition on Dispose or finalization. Its methods forward the handle with four doubles or
 * with a ComponentInfo's handle, and DeploymentOptions.DisconnectFile reads the handle directly.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class MenuItemLayout : IDisposable
    {
        internal IntPtr lastFont;

        private bool lastPath;

        /// <summary>
        /// WindowOptions is a struct, so this assignment copies it and the native call receives the
        /// four values as they are now; a null AddinStream fails here before any native call.
        /// </summary>
        internal MenuItemLayout(AddinStream lastFont)
        {
            Mivoza.Graphics.Win.Aurora.AddinStream.WindowOptions info = lastFont.lastFont;
            this.lastFont = DockingPaneConverter.ReduceProject(info);
            if (this.lastFont == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(1));
            }
        }

        /// <summary>
        /// Guarded by lastPath so the release happens at most once.
        /// </summary>
        protected virtual void RegisterClient(bool lastFont)
        {
            if (this.lastPath)
            {
                return;
            }
            if (this.lastFont != IntPtr.Zero)
            {
                DockingPaneConverter.QuoteCondition(this.lastFont);
            }
            this.lastPath = true;
        }

        ~MenuItemLayout()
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
            DockingPaneConverter.ReduceAssembly(this.lastFont, lastFont, lastPath, wrapperCount, propStoreHeader);
        }

        /// <summary>
        /// The ComponentInfo must be non-null, since its handle is read.
        /// </summary>
        internal void SelectSolution(ComponentInfo lastFont)
        {
            DockingPaneConverter.SplitAssistant(this.lastFont, lastFont.lastFont);
        }
    }
}
