/*
 * Implements every drawing operation declared by WindowTree by forwarding it to native code, using
 * a context handle created from a FormEventArgs surface. Callers hold it as a WindowTree and issue
 * paths, transforms, clips, image blits and gradients against that surface. Geometry arguments
 * pass through unchanged, except where rectangles are converted between size form and corner form.
 * The handle is released once by Dispose or the finalizer.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class RegistryInfo : WindowTree, IDisposable
    {
        #region Internal Constructors

        /// <summary>
        /// Only the surface's handle is read here; the surface object itself is not kept, so its
        /// lifetime is left to the caller.
        /// </summary>
        internal RegistryInfo(FormEventArgs surface)
        {
            filterEnabled = MethodAttribute.PrintProject(surface.filterEnabled);
            if (filterEnabled == IntPtr.Zero) throw new OutOfMemoryException(CommandLayout.SearchPackage(125));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Releases the native context at most once, whether it is reached from Dispose or from the
        /// finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (filterEnabled != IntPtr.Zero) MethodAttribute.ExitNode(filterEnabled);

                disposed = true;
            }
        }

        #endregion

        #region Destructors

        ~RegistryInfo()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overrides the base no-op so that disposing through a WindowTree reference releases the
        /// native context.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        internal override void OpenPackage(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // OpenPackage, ShowSymbol and DisableDevice each forward three coordinate pairs to a
            // different native entry point; CleanResource forwards a rectangle as an origin plus a
            // size.
            MethodAttribute.ResolveToolbar(this.filterEnabled, x1, y1, x2, y2, x3, y3);
        }

        internal override void ShowSymbol(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            MethodAttribute.AttachAddin(this.filterEnabled, x1, y1, x2, y2, x3, y3);
        }

        internal override void CleanResource(double x, double y, double width, double height)
        {
            MethodAttribute.FreeGroup(this.filterEnabled, x, y, width, height);
        }

        internal override void FreeConnection(int value)
        {
            // Of the integer setters, only this one checks the native result, turning any non-zero
            // return into InvalidOperationException; ClearDeployment and FormatStub check no
            // result.
            if (MethodAttribute.BatchBuildSolution(filterEnabled, value) != 0) throw new InvalidOperationException(CommandLayout.SearchPackage(64));
        }

        internal override void ClearDeployment(int value)
        {
            MethodAttribute.RebuildMethod(filterEnabled, value);
        }

        internal override void FormatStub(int value)
        {
            MethodAttribute.DeployIcon(filterEnabled, value);
        }

        internal override void DisableDevice(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            MethodAttribute.BatchBuildWindow(this.filterEnabled, x1, y1, x2, y2, x3, y3);
        }

        internal override PdfMatrix DetachBitmap()
        {
            // Starts from the identity matrix, so any component the native call leaves unwritten
            // stays at its identity value.
            double m11 = 1.0D;
            double m12 = 0.0D;
            double m21 = 0.0D;
            double m22 = 1.0D;
            double offsetX = 0.0D;
            double offsetY = 0.0D;

            // The six values come back by reference and are copied into a new PdfMatrix;
            // BatchBuildActivator does the same with a second native query.
            MethodAttribute.ViewForm(filterEnabled, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override PdfMatrix BatchBuildActivator()
        {
            double m11 = 1.0D;
            double m12 = 0.0D;
            double m21 = 0.0D;
            double m22 = 1.0D;
            double offsetX = 0.0D;
            double offsetY = 0.0D;

            MethodAttribute.UncheckDialog(filterEnabled, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal override void ShowReference(File file, ConfigEditor editor)
        {
            // Uses the handles held in urlPosition of the file and editor objects, so both must be
            // non-null.
            MethodAttribute.ExitProject(this.filterEnabled, file.urlPosition, editor.urlPosition);
        }

        internal override void ViewImage(XmlFileFactory factory, ConfigEditor editor, int x, int y)
        {
            MethodAttribute.ClearDomain(this.filterEnabled, factory.urlPosition, editor.urlPosition, x, y);
        }

        internal override void FormatPane(ConnectionDictionary dictionary, double value)
        {
            MethodAttribute.JoinWindow(this.filterEnabled, dictionary.urlPosition, value);
        }

        internal override void PrintProcess(ConfigEditor editor, File file, byte first, byte second)
        {
            // A null file is allowed and is sent as a zero handle, while editor is always
            // dereferenced.
            IntPtr pageContentRenderStateReference = file != null ? file.urlPosition : IntPtr.Zero;

            MethodAttribute.AttachLine(this.filterEnabled, editor.urlPosition, pageContentRenderStateReference, first, second);
        }

        internal override void ShowComponent(int x, int y, int width, int height)
        {
            // Converts an origin plus a size into corners: (5, 10, 100, 50) becomes (5, 10, 105,
            // 60).
            MethodAttribute.UpdateFunction(this.filterEnabled, x, y, x + width, y + height);
        }

        internal override void ReduceControl(FormEventArgs surface)
        {
            // A null surface is passed as a zero handle rather than causing a failure.
            if (surface != null)
                MethodAttribute.FindView(filterEnabled, surface.filterEnabled);
            else
                MethodAttribute.FindView(filterEnabled, IntPtr.Zero);
        }

        internal override void PublishCommand(ref int x, ref int y, ref int width, ref int height)
        {
            int x2 = 0;
            int y2 = 0;

            // Native code reports opposite corners, and x and y are overwritten in place with the
            // first corner.
            MethodAttribute.ConnectView(this.filterEnabled, ref x, ref y, ref x2, ref y2);

            // Corners (5, 10) and (105, 60) give width 100 and height 50.
            width = x2 - x;
            height = y2 - y;
        }

        internal override void RemoveServer(FormEventArgs surface, int x, int y)
        {
            // Unlike in ReduceControl, surface must be non-null here.
            MethodAttribute.SelectToolbar(this.filterEnabled, surface.filterEnabled, x, y);
        }

        /// <summary>
        /// Each pixel operation has a byte[] overload for managed buffers and an IntPtr overload
        /// for unmanaged memory, and each overload maps to its own native entry point. Width,
        /// height, stride and opacity are forwarded unchanged.
        /// </summary>
        internal override void CloneBuilder(byte[] pixels, uint width, uint height, int stride, double opacity)
        {
            MethodAttribute.PrintDatabase(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void CloneBuilder(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
            MethodAttribute.DisposePlugin(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void ReduceTreeNode(byte[] pixels, uint width, uint height, int stride, double opacity)
        {
            MethodAttribute.RegisterNode(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void ReduceTreeNode(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
            MethodAttribute.UpdateStub(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void ViewIcon(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
            // This operation exists only in an IntPtr form.
            MethodAttribute.Show(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void FreeConfig(byte[] pixels, uint width, uint height, int stride, double opacity)
        {
            MethodAttribute.JoinQueue(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void FreeConfig(IntPtr pixels, uint width, uint height, int stride, double opacity)
        {
            MethodAttribute.BatchBuildDialog(this.filterEnabled, pixels, width, height, stride, opacity);
        }

        internal override void ReplaceGroup(byte[] pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
            // The mask variants add a mask array, here with its own stride; DeleteDirectory below
            // takes a mask without a stride.
            MethodAttribute.DeployVector(this.filterEnabled, pixels, width, height, stride, mask, maskStride, opacity);
        }

        internal override void ReplaceGroup(IntPtr pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
            MethodAttribute.UncheckAspect(this.filterEnabled, pixels, width, height, stride, mask, maskStride, opacity);
        }

        internal override void DeleteDirectory(byte[] pixels, uint width, uint height, int stride, byte[] mask, double opacity)
        {
            MethodAttribute.AllocateToolbar(this.filterEnabled, pixels, width, height, stride, mask, opacity);
        }

        internal override void DeleteDirectory(IntPtr pixels, uint width, uint height, int stride, byte[] mask, double opacity)
        {
            MethodAttribute.CloseClient(this.filterEnabled, pixels, width, height, stride, mask, opacity);
        }

        internal override void DetachOutline(double x1, double y1, double x2, double y2, ProcessQueue startColor, ProcessQueue endColor, bool extend)
        {
            // Both colours are packed into 32-bit values by ProcessQueue.SearchPackage, and the
            // extend flag becomes 1 or 0 for the native call.
            MethodAttribute.FormatQueue(this.filterEnabled, x1, y1, x2, y2, startColor.SearchPackage(), endColor.SearchPackage(), extend ? 1 : 0);
        }

        internal override void DeleteClient(FormEventArgs surface, double value)
        {
            // Passes the surface's handle together with a double value, so surface must be
            // non-null.
            MethodAttribute.ResolveCondition(this.filterEnabled, surface.filterEnabled, value);
        }

        #endregion

        #region Internal Fields

        /// <summary>
        /// Native context handle; it is non-zero for every constructed instance because the
        /// constructor throws otherwise.
        /// </summary>
        internal IntPtr filterEnabled;
        private bool disposed;

        #endregion
    }
}
