/*
 * Wraps a native handle created from two ints and frees it once with AttachFunction on Dispose or
 * finalization. The methods pass this handle to DockingPaneConverter along with doubles or arrays.
 * DeploymentOptions reads the handle directly in OpenRegistry, DisconnectFile and OrderEditor.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class XmlFileScope : IDisposable
    {
        internal IntPtr lastFont;

        private bool lastPath;

        /// <summary>
        /// Throws OutOfMemoryException when GenerateBuilder returns a null handle, so a constructed
        /// instance never holds a null one.
        /// </summary>
        internal XmlFileScope(int lastFont, int lastPath)
        {
            Int32 x1 = lastFont;
            Int32 y1 = lastPath;

            this.lastFont = DockingPaneConverter.GenerateBuilder(x1, y1);
            if (this.lastFont == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TextFileEventArgs.ConnectActivity(194));
            }
        }

        /// <summary>
        /// The first call releases the handle and sets lastPath; later calls return at once.
        /// </summary>
        protected virtual void RegisterClient(bool lastFont)
        {
            if (this.lastPath)
            {
                return;
            }
            if (this.lastFont != IntPtr.Zero)
            {
                DockingPaneConverter.AttachFunction(this.lastFont);
            }
            this.lastPath = true;
        }

        ~XmlFileScope()
        {
            this.RegisterClient(false);
        }

        public void Dispose()
        {
            this.RegisterClient(true);
            GC.SuppressFinalize(this);
        }

        internal void OrderDockingPane(double lastFont, double lastPath)
        {
            DockingPaneConverter.UnregisterDatabase(this.lastFont, lastFont, lastPath);
        }

        internal void SelectSolution(double lastFont, double lastPath)
        {
            DockingPaneConverter.FreeTextFile(this.lastFont, lastFont, lastPath);
        }

        internal void DisconnectMemory(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
        {
            DockingPaneConverter.GenerateMenuItem(this.lastFont, lastFont, lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap);
        }

        internal void GenerateToolbar()
        {
            DockingPaneConverter.NavigateClient(this.lastFont);
        }

        /// <summary>
        /// Each array is sent with its own length, so the two may differ in size; both must be
        /// non-null, since Length is read before the native call.
        /// </summary>
        internal void FindTemplate(Byte[] lastFont, Double[] lastPath)
        {
            DockingPaneConverter.HideMethod(this.lastFont, lastFont, lastFont.Length, lastPath, lastPath.Length);
        }
    }
}
