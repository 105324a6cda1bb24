/*
 * Declares the drawing operations a context offers, each as a virtual method whose default does
 * nothing, so a plain WindowTree instance silently ignores all drawing. RegistryInfo overrides
 * every member to forward the call to native code, and callers can hold either type through this
 * base. Dispose is virtual here so that a base reference can release whatever a subclass owns.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class WindowTree
    {
        #region Internal Fields

        internal object urlPosition;

        #endregion

        #region Internal Methods

        /// <summary>
        /// Operations taking six doubles receive three coordinate pairs; the default ignores them.
        /// </summary>
        internal virtual void OpenPackage(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        internal virtual void ShowSymbol(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        internal virtual void CleanResource(double x, double y, double width, double height)
        {
        }

        internal virtual void FreeConnection(int value)
        {
        }

        internal virtual void ClearDeployment(int value)
        {
        }

        internal virtual void FormatStub(int value)
        {
        }

        internal virtual void DisableDevice(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        /// <summary>
        /// Both matrix getters return a default-constructed PdfMatrix here; RegistryInfo instead
        /// returns values read from native code, starting from identity.
        /// </summary>
        internal virtual PdfMatrix DetachBitmap()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix BatchBuildActivator()
        {
            return new PdfMatrix();
        }

        internal virtual void ShowReference(File file, ConfigEditor editor)
        {
        }

        internal virtual void ViewImage(XmlFileFactory factory, ConfigEditor editor, int x, int y)
        {
        }

        internal virtual void FormatPane(ConnectionDictionary dictionary, double value)
        {
        }

        internal virtual void PrintProcess(ConfigEditor editor, File file, byte first, byte second)
        {
        }

        internal virtual void ShowComponent(int x, int y, int width, int height)
        {
        }

        internal virtual void ReduceControl(FormEventArgs surface)
        {
        }

        /// <summary>
        /// Only width and height are reset to zero, while x and y keep whatever the caller passed,
        /// so a default context reports an empty rectangle at the caller's origin.
        /// </summary>
        internal virtual void PublishCommand(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void RemoveServer(FormEventArgs surface, int x, int y)
        {
        }

        /// <summary>
        /// Pixel operations come in byte[] and IntPtr forms with the same width, height, stride and
        /// opacity parameters; the defaults drop the data without reading it.
        /// </summary>
        internal virtual void CloneBuilder(byte[] pixels, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void CloneBuilder(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ReduceTreeNode(byte[] pixels, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ReduceTreeNode(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void ViewIcon(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void FreeConfig(byte[] pixels, uint width, uint height, int stride, double opacity)
        {
        }

        internal virtual void FreeConfig(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
        }

        /// <summary>
        /// The mask forms add a mask array, and ReplaceGroup also adds a stride for that mask.
        /// </summary>
        internal virtual void ReplaceGroup(byte[] pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
        }

        internal virtual void ReplaceGroup(IntPtr pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
        }

        internal virtual void DeleteDirectory(byte[] pixels, uint width, uint height, int stride, byte[] mask, double opacity)
        {
        }

        internal virtual void DeleteDirectory(IntPtr pixels, uint width, uint height, int stride, byte[] mask, double opacity)
        {
        }

        /// <summary>
        /// Gradient colours are given as ProcessQueue objects, which the RegistryInfo override
        /// packs into 32-bit values.
        /// </summary>
        internal virtual void DetachOutline(double x1, double y1, double x2, double y2, ProcessQueue startColor, ProcessQueue endColor, bool extend)
        {
        }

        internal virtual void DeleteClient(FormEventArgs surface, double value)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This class does not implement IDisposable; RegistryInfo adds the interface and overrides
        /// this method to free its handle.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
