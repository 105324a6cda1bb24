/*
 * Wraps a native handle created from a XmlFileResolver's handle, and implements the ViewConverter
 * operations by passing each call to a ToolbarSet function with that handle first. Most methods
 * pass their arguments through unchanged. A few adapt them first: rectangles become corner pairs,
 * colors are packed into integers, a bool becomes 0 or 1, and some null wrappers become
 * IntPtr.Zero. The handle is released at most once, through Dispose or the finalizer, guarded by
 * the disposed flag.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    class ConnectionEventArgs : ViewConverter, IDisposable // encapsulates brush classes
    {
        /// <summary>
        /// Handle returned by ToolbarSet.ReduceEmulator; it is non-zero once the constructor
        /// returns, and every override passes it as the first native argument.
        /// </summary>
        internal IntPtr nextReason;

        /// <summary>
        /// Set after the first release, so a second Dispose or a later finalizer run does not free
        /// the handle again.
        /// </summary>
        bool disposed;

        /// <summary>
        /// Creates brush object for the specified pen.
        /// </summary>
        /// <param name="pen">The pen object.</param>
        internal ConnectionEventArgs(XmlFileResolver pen)
        {
            // Only the pen's handle is used here. A zero result throws OutOfMemoryException with a
            // message from PageContext.HideConnection. The finalizer can still run on such a
            // half-built object, and the zero check in BatchBuildAction then skips the release.
            nextReason = ToolbarSet.ReduceEmulator(pen.nextReason);
            if (nextReason == IntPtr.Zero) throw new OutOfMemoryException(PageContext.HideConnection(125));
        }

        /// <summary>
        /// Frees the handle through ToolbarSet.CleanActivator. The disposing flag is not consulted,
        /// so Dispose and the finalizer take the same path.
        /// </summary>
        protected virtual void BatchBuildAction(bool disposing)
        {
            //Free any other managed objects here.
            if (!disposed)
            {
                //Free any unmanaged objects here.

                if (nextReason != IntPtr.Zero)
                    ToolbarSet.CleanActivator(nextReason

                        );

                disposed = true;
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~ConnectionEventArgs()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            BatchBuildAction(false);
        }

        /// <summary>
        /// Overrides ViewConverter's public virtual Dispose, so code holding only a base reference
        /// still frees the native handle. Suppressing finalization afterwards stops the finalizer
        /// from running the release path again.
        /// </summary>
        public override void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            BatchBuildAction(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The plain numeric methods pass their doubles to native code unchanged and in the same
        /// order; nothing is checked on this side.
        /// </summary>
        internal override void CheckPath(double a,
            double b,
            double c,
            double d,
            double e,
            double f)
        {
            ToolbarSet.FreeNode(
                this.nextReason,
                a,
                b,
                c,
                d,
                e,
                f);
        }

        internal override void GeneratePane(
            double a,
            double b,
            double c,
            double d,
            double e,
            double f)
        {
            ToolbarSet.FormatAddin(
                this.nextReason,
                a,
                b,

                c,
                d,
                e,
                f);
        }

        internal override void RemoveFunction(
            double a,
            double b,
            double c,
            double d)
        {
            ToolbarSet.UnregisterBuilder(
                this.nextReason,
                a,
                b,
                c,
                d);
        }

        /// <summary>
        /// Changes default brush parameter.
        /// </summary>
        /// <param name="parameterId">The parameter ID</param>
        internal override void FindFunction(int parameterId)
        {
            // Unlike the other calls, this one checks the native result: any nonzero return raises
            // InvalidOperationException.
            if (ToolbarSet.ReduceControl(nextReason, parameterId) != 0) throw new InvalidOperationException(PageContext.HideConnection(64));
        }

        internal override void ExtractOutline(int value)
        {
            ToolbarSet.NavigateStore(nextReason, value);
        }

        internal override void ConnectToolbox(int value)
        {
            ToolbarSet.FormatWindow(this.nextReason, value);
        }

        internal override void DisconnectControl(double a,
            double b,
            double c,
            double d,
            double e,
            double f)
        {
            ToolbarSet.SplitConnection(
                this.nextReason,
                a,
                b,
                c,
                d,
                e,
                f);
        }

        /// <summary>
        /// Gets brush matrix.
        /// </summary>
        /// <returns>Matrix.</returns>
        internal override MivaFen.Graphics.PdfMatrix TestProcess()
        {
            // The six values start as the identity (1,0,0,1,0,0). ToolbarSet.JoinPath can then
            // overwrite them through the ref parameters, and the PdfMatrix is built from whatever
            // they hold afterwards.
            double matrix11 = 1;
            double matrix12 = 0;
            double matrix21 = 0;
            double matrix22 = 1;
            double offsetX = 0;
            double offsetY = 0;
            ToolbarSet.JoinPath(this.nextReason, ref matrix11, ref matrix12, ref matrix21, ref matrix22, ref offsetX, ref offsetY);
            return new MivaFen.Graphics.PdfMatrix(matrix11, matrix12, matrix21, matrix22, offsetX, offsetY);
        }

        internal override MivaFen.Graphics.PdfMatrix ExitStub()
        {
            double matrix11 = 1;
            double matrix12 = 0;
            double matrix21 = 0;
            double matrix22 = 1;
            double offsetX = 0;
            double offsetY = 0;
            ToolbarSet.ProcessMenuItem(nextReason, ref matrix11, ref matrix12, ref matrix21, ref matrix22, ref offsetX, ref offsetY);
            return new MivaFen.Graphics.PdfMatrix(matrix11, matrix12, matrix21, matrix22, offsetX, offsetY);
        }

        internal override void ViewFunction(ActivatorHelper graphics, OutlineToken path)
        {
            // Reads the handle fields of the graphics and path wrappers at call time. Both must be
            // non-null, or a NullReferenceException occurs before the native call.
            ToolbarSet.BuildPage(this.nextReason, graphics.activeMessage, path.activeMessage);
        }

        internal override void ProcessTeltanex(BitmapInvoker bitmap, OutlineToken path, int x, int y)
        {
            ToolbarSet.RebuildDatabase(this.nextReason, bitmap.activeMessage, path.activeMessage, x, y);
        }

        internal override void UpdateBitmap(MethodEventArgs frame, double value)
        {
            ToolbarSet.DisposeSymbol(this.nextReason, frame.activeMessage, value);
        }

        internal override void PrintOutline(OutlineToken path, ActivatorHelper graphics, byte firstFlag, byte secondFlag)
        {
            // A null graphics is allowed and becomes IntPtr.Zero, but path must not be null.
            IntPtr materialPointer = (graphics == null) ? IntPtr.Zero : graphics.activeMessage;
            ToolbarSet.FreeQueue(this.nextReason, path.activeMessage, materialPointer, firstFlag, secondFlag);
        }

        internal override void DisableEditor(int x, int y, int width, int height)
        {
            // The native call takes corners rather than a size: x=10, y=20, width=5, height=8 is
            // passed as 10, 20, 15, 28.
            ToolbarSet.DeleteDialog(this.nextReason, x, y, x + width, y + height);
        }

        internal override void PrintToolbar(XmlFileResolver pen)
        {
            // A null pen is forwarded as IntPtr.Zero instead of throwing.
            if (pen != null) ToolbarSet.FormatEditor(this.nextReason, pen.nextReason);
            else ToolbarSet.FormatEditor(this.nextReason, IntPtr.Zero);
        }

        internal override void DisposeAddin(ref int x, ref int y, ref int width, ref int height)
        {
            int lx = 0;
            int ly = 0;

            // x, y, lx and ly are all passed by ref. lx and ly are then treated as the far corner
            // and turned back into a size: x=2, lx=12 gives width 10. If lx stays 0, width comes
            // out as -x.
            ToolbarSet.CloneBookmark(this.nextReason, ref x, ref y, ref lx, ref ly);

            width = lx - x;
            height = ly - y;
        }

        internal override void ResolveSelection(XmlFileResolver pen, int x, int y)
        {
            // Here pen is dereferenced directly, so unlike in PrintToolbar it must be non-null.
            ToolbarSet.TestComponent(this.nextReason, pen.nextReason, x, y);
        }

        internal override void DisconnectIcon(byte[] data, UInt32 width, UInt32 height, int stride, double value)
        {
            // Each pixel operation has a byte[] overload for a managed array and an IntPtr
            // overload for a caller-owned buffer, each bound to its own ToolbarSet function.
            // width, height and stride are forwarded without being checked against the buffer's
            // length.
            ToolbarSet.ResolveCondition(this.nextReason, data, width, height, stride, value);
        }

        internal override void DisconnectIcon(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
            ToolbarSet.BatchBuildEditor(this.nextReason, data, width, height, stride, value);
        }

        internal override void ListMethod(byte[] data, UInt32 width, UInt32 height, int stride, double value)
        {
            ToolbarSet.ConnectNode(this.nextReason, data, width, height, stride, value);
        }

        internal override void ListMethod(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
            ToolbarSet.ExitDatabase(this.nextReason, data, width, height, stride, value);
        }

        internal override void AttachForm(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
            ToolbarSet.CheckNode(this.nextReason, data, width, height, stride, value);
        }

        internal override void SaveSolution(byte[] data, UInt32 width, UInt32 height, int stride, double value)
        {
            ToolbarSet.CloseClient(this.nextReason, data, width, height, stride, value);
        }

        internal override void SaveSolution(IntPtr data, UInt32 width, UInt32 height, int stride, double value)
        {
            ToolbarSet.AttachDockingPane(this.nextReason, data, width, height, stride, value);
        }

        internal override void InsertTemplate(byte[] data, UInt32 width, UInt32 height, int stride,
            byte[] mask, UInt32 maskStride, double value)
        {
            // The mask variants add a mask buffer. InsertTemplate also passes maskStride, while
            // AttachSolution passes no stride for its mask.
            ToolbarSet.BuildIcon(this.nextReason, data, width, height, stride, mask, maskStride, value);
        }

        internal override void InsertTemplate(IntPtr data, UInt32 width, UInt32 height, int stride,
            byte[] mask, UInt32 maskStride, double value)
        {
            ToolbarSet.ReduceFunction(this.nextReason, data, width, height, stride, mask, maskStride, value);
        }

        internal override void AttachSolution(byte[] data, UInt32 width, UInt32 height, int stride,
            byte[] mask, double value)
        {
            ToolbarSet.UncheckMenuItem(this.nextReason, data, width, height, stride, mask, value);
        }

        internal override void AttachSolution(IntPtr data, UInt32 width, UInt32 height, int stride,
            byte[] mask, double value)
        {
            ToolbarSet.OrderOutline(this.nextReason, data, width, height, stride, mask, value);
        }

        internal override void OrderConnection(double x1,
            double y1,
            double x2,
            double y2,
            ActivatorConverter startColor,
            ActivatorConverter endColor,
            bool option)
        {
            // Each color is packed by ActivatorConverter.HideConnection into one uint with red in
            // the top byte. For example, red 1, green 0.5, blue 0, alpha 1 gives 0xFF8000FF, since
            // 0.5*255+0.5 = 128 = 0x80. The bool becomes 1 or 0, and both colors must be non-null.
            ToolbarSet.ResolveDeployment(this.nextReason, x1, y1, x2, y2, startColor.HideConnection(), endColor.HideConnection(), option ? 1 : 0);
        }

        internal override void ChangeAddin(XmlFileResolver pen, double value)
        {
            // Passes the pen's handle, so pen must be non-null.
            ToolbarSet.GenerateProcess(this.nextReason, pen.nextReason, value);
        }

    }
}
