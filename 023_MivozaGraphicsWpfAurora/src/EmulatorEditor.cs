/*
 * Binds a native renderer to a device context and forwards each ControlService operation to native
 * code, passing its renderer handle first. Pens, brushes, paths, patterns and other contexts are
 * passed as their own native handles, so those wrappers must stay undisposed while a call uses
 * them. Only PublishPartition checks a native result. The handle is released once, from Dispose or
 * the finalizer.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    using System.Security.Permissions;
    using MivaFen.Graphics;

    /// <summary>
    /// PDF render API native library wrapper.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, HostProtection(SecurityAction.LinkDemand, MayLeakOnAbort = true)]
    internal class EmulatorEditor : ControlService, IDisposable
    {
        /// <summary>
        /// PDF render API native library instance.
        /// </summary>
        internal IntPtr generatorDisposed;

        /// <summary>
        /// dispose instance flag.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Represents PDF render API native library wrapper.
        /// </summary>
        /// <param name="context">device context.</param>
        internal EmulatorEditor(ConnectionProvider context)
        {
            // The renderer is created over the handle of an already-built ConnectionProvider, so
            // the context must exist first.
            generatorDisposed = AddinToken.OrderDrive(context.generatorDisposed);
            if (generatorDisposed == IntPtr.Zero)
            {
                // A zero handle means native creation failed. It is reported as
                // OutOfMemoryException, so a constructed instance always holds a nonzero handle.
                throw new OutOfMemoryException(MenuItemType.RegisterTemplate(125));
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used.
        /// </summary>
        /// <param name="disposing">flag, indicating that method called explicitly.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag keeps the handle from being released twice when Dispose is called more than
            // once. The handle itself is not reset to zero afterwards.
            if (!disposed)
            {
                if (generatorDisposed != IntPtr.Zero)
                {
                    // The release runs whether disposing is true or false, because the only
                    // resource is the native handle.
                    AddinToken.ProcessWindow(generatorDisposed);
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Retrieves object's memory used.
        /// </summary>
        ~EmulatorEditor()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public override void Dispose()
        {
            // SuppressFinalize comes after the release so the finalizer will not call
            // Dispose(false) on a handle already freed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override void DisposeMemory(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            AddinToken.UnregisterClient(this.generatorDisposed, value1, value2, value3, value4, value5, value6);
        }

        internal override void CloseDomain(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            AddinToken.InsertTextFile(this.generatorDisposed, value1, value2, value3, value4, value5, value6);
        }

        internal override void SelectDatabase(double value1, double value2, double value3, double value4)
        {
            AddinToken.HideReference(this.generatorDisposed, value1, value2, value3, value4);
        }

        /// <summary>
        /// Render graphics contents.
        /// </summary>
        /// <param name="mode">rendering mode flag.</param>
        internal override void PublishPartition(int mode)
        {
            // A nonzero status from the native render call is turned into an
            // InvalidOperationException with a message looked up by number.
            if (AddinToken.PrintImage(generatorDisposed, mode) != 0)
            {
                throw new InvalidOperationException(MenuItemType.RegisterTemplate(64));
            }
        }

        internal override void QuoteEmulator(int value)
        {
            AddinToken.BatchBuildCommand(generatorDisposed, value);
        }

        internal override void ClearView(int value)
        {
            AddinToken.ViewBookmark(generatorDisposed, value);
        }

        internal override void AddPackage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            AddinToken.FindPlugin(this.generatorDisposed, value1, value2, value3, value4, value5, value6);
        }

        /// <summary>
        /// Get current transformation matrix.
        /// </summary>
        /// <returns>current transformation matrix.</returns>
        internal override PdfMatrix PublishTreeNode()
        {
            // The six values start as the identity matrix (1, 0, 0, 1, 0, 0). The native call then
            // overwrites them through ref.
            double x00 = 1;
            double x01 = 0;
            double x10 = 0;
            double x11 = 1;
            double offsetX = 0;
            double offsetY = 0;
            AddinToken.DisconnectStream(generatorDisposed, ref x00, ref x01, ref x10, ref x11, ref offsetX, ref offsetY);
            // The arguments go to PdfMatrix in the same order the native call filled them: the
            // four linear terms, then the two offsets.
            return new PdfMatrix(x00, x01, x10, x11, offsetX, offsetY);
        }

        /// <summary>
        /// Get default transformation matrix.
        /// </summary>
        /// <returns>default transformation matrix.</returns>
        internal override PdfMatrix IncreaseFile()
        {
            double x00 = 1;
            double x01 = 0;
            double x10 = 0;
            double x11 = 1;
            double offsetX = 0;
            double offsetY = 0;
            // This uses the same identity seeding as PublishTreeNode, but reads the renderer's
            // default matrix rather than its current one.
            AddinToken.DeploySolution(generatorDisposed, ref x00, ref x01, ref x10, ref x11, ref offsetX, ref offsetY);
            return new PdfMatrix(x00, x01, x10, x11, offsetX, offsetY);
        }

        internal override void CloneView(ComponentEditor pen, PathFactory path)
        {
            AddinToken.GenerateTextFile(this.generatorDisposed, pen.uriInitialized, path.uriInitialized);
        }

        internal override void UncheckPage(XmlFileInfo brush, PathFactory path, int width, int height)
        {
            AddinToken.OpenContext(this.generatorDisposed, brush.uriInitialized, path.uriInitialized, width, height);
        }

        internal override void UnregisterActivator(PackageDictionary pattern, double value)
        {
            AddinToken.FindDevice(this.generatorDisposed, pattern.uriInitialized, value);
        }

        internal override void UnregisterMethod(PathFactory path, ComponentEditor pen, byte flag1, byte flag2)
        {
            // A null pen is allowed and becomes a zero handle. The path is dereferenced and must
            // not be null.
            IntPtr nativePath = pen != null ? pen.uriInitialized : IntPtr.Zero;
            AddinToken.SaveDomain(this.generatorDisposed, path.uriInitialized, nativePath, flag1, flag2);
        }

        /// <summary>
        /// Fills rectangle.
        /// </summary>
        /// <param name="x">x-coordinate of upper-left corner of rectangle to be filled.</param>
        /// <param name="y">y-coordinate of upper-left corner of rectangle to be filled.</param>
        /// <param name="width">width of rectangle to be filled.</param>
        /// <param name="height">height of rectangle to be filled.</param>
        internal override void JoinToolbar(int x, int y, int width, int height)
        {
            // Width and height are turned into right and bottom edges for the native call.
            // Example: x = 10 with width 20 gives a right edge of 30.
            AddinToken.BuildStream(this.generatorDisposed, x, y, x + width, y + height);
        }

        internal override void UnregisterTemplate(ConnectionProvider context)
        {
            // A null context is sent as a zero handle rather than rejected.
            if (context != null)
            {
                AddinToken.CleanFile(generatorDisposed, context.generatorDisposed);
            }
            else
            {
                AddinToken.CleanFile(generatorDisposed, IntPtr.Zero);
            }
        }

        internal override void InsertToolbox(ref int left, ref int top, ref int width, ref int height)
        {
            int right = 0;
            int bottom = 0;
            // The native call reports the four edges, and width and height are then derived from
            // them. Example: left 5 and right 25 give width 20.
            AddinToken.SaveForm(this.generatorDisposed, ref left, ref top, ref right, ref bottom);
            width = right - left;
            height = bottom - top;
        }

        internal override void GenerateBuilder(ConnectionProvider context, int x, int y)
        {
            // Unlike UnregisterTemplate, this dereferences the context, so a null context throws.
            AddinToken.TestDatabase(this.generatorDisposed, context.generatorDisposed, x, y);
        }

        internal override void ToggleAssistant(byte[] data, uint width, uint height, int stride, double alpha)
        {
            // The managed-array overload goes to a different native function than the pointer
            // overload below. Stride is passed signed, unchanged.
            AddinToken.BuildStub(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void ToggleAssistant(IntPtr data, uint width, uint height, int stride, double alpha)
        {
            AddinToken.ShowSolution(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void UncheckAssembly(byte[] data, uint width, uint height, int stride, double alpha)
        {
            AddinToken.PrintBitmap(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void UncheckAssembly(IntPtr data, uint width, uint height, int stride, double alpha)
        {
            AddinToken.JoinWindow(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void DeleteFunction(IntPtr data, uint width, uint height, int stride, double alpha)
        {
            AddinToken.AllocateMenuItem(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void ShowGroup(byte[] data, uint width, uint height, int stride, double alpha)
        {
            AddinToken.LoadAssistant(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void ShowGroup(IntPtr data, uint width, uint height, int stride, double alpha)
        {
            AddinToken.OrderRegistry(this.generatorDisposed, data, width, height, stride, alpha);
        }

        internal override void EditRegistry(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double alpha)
        {
            // The mask has its own stride, passed alongside the image stride.
            AddinToken.DeployLine(this.generatorDisposed, data, width, height, stride, mask, maskStride, alpha);
        }

        internal override void EditRegistry(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double alpha)
        {
            AddinToken.GenerateAssembly(this.generatorDisposed, data, width, height, stride, mask, maskStride, alpha);
        }

        internal override void TestReference(byte[] data, uint width, uint height, int stride, byte[] mask, double alpha)
        {
            // No separate mask stride is passed here, unlike EditRegistry.
            AddinToken.ExtractStore(this.generatorDisposed, data, width, height, stride, mask, alpha);
        }

        internal override void TestReference(IntPtr data, uint width, uint height, int stride, byte[] mask, double alpha)
        {
            AddinToken.RegisterStream(this.generatorDisposed, data, width, height, stride, mask, alpha);
        }

        internal override void IncreaseCommand(double x1, double y1, double x2, double y2, DomainSet startColor, DomainSet endColor, bool flag)
        {
            // Both colours are packed into 32-bit values by DomainSet.RegisterTemplate, and the
            // bool is sent as 1 or 0.
            AddinToken.ExitAction(this.generatorDisposed, x1, y1, x2, y2, startColor.RegisterTemplate(), endColor.RegisterTemplate(), flag != false ? 1 : 0);
        }

        internal override void OpenEditor(ConnectionProvider context, double value)
        {
            // The context is dereferenced, so it must not be null.
            AddinToken.RegisterMethod(this.generatorDisposed, context.generatorDisposed, value);
        }
    }
}
