/*
 * Wraps one native drawing context created from a GroupResolver surface's handle and exposes it
 * through the virtual members of DirectoryInfo, so callers holding a DirectoryInfo reach native
 * drawing through these overrides. Construction fails with OutOfMemoryException when the native
 * side returns a zero handle. Each other member passes that handle and its arguments to one
 * ControlToken function. Pens, brushes, paths, patterns and other surfaces are passed as their own
 * native handles, so those objects must not be disposed while a call runs. Dispose or the
 * finalizer releases the context.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Skips the runtime's per-call unmanaged code permission check for the native calls made in
    /// this class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ActivatorDesigner : DirectoryInfo, IDisposable
    {
        /// <summary>
        /// Native context handle. It is non-zero after a successful constructor and is the first
        /// argument of every ControlToken call below.
        /// </summary>
        internal IntPtr colorHeader;

        /// <summary>
        /// Set by the first DetachDevice call, so repeated Dispose calls release the handle at most
        /// once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The context is derived from surface's handle, so surface must be non-null and not yet
        /// disposed.
        /// </summary>
        internal ActivatorDesigner(GroupResolver surface)
        {
            colorHeader = ControlToken.DeployDomain(surface.colorHeader);
            if (colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(125));
            }
        }

        /// <summary>
        /// The disposing argument is not read; the Dispose path and the finalizer path do the same
        /// single native release.
        /// </summary>
        protected virtual void DetachDevice(bool disposing)
        {
            if (!disposed)
            {
                if (colorHeader != IntPtr.Zero)
                {
                    ControlToken.ResolveDomain(colorHeader);
                }
                disposed = true;
            }
        }

        ~ActivatorDesigner()
        {
            DetachDevice(false);
        }

        public override void Dispose()
        {
            DetachDevice(true);
            // The handle is already released, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        internal override void ConnectOptions(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ControlToken.RebuildLine(this.colorHeader, x1, y1, x2, y2, x3, y3);
        }

        internal override void SortBookmark(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ControlToken.OpenXmlFile(this.colorHeader, x1, y1, x2, y2, x3, y3);
        }

        internal override void ListBitmap(double x, double y, double width, double height)
        {
            ControlToken.ShowPath(this.colorHeader, x, y, width, height);
        }

        /// <summary>
        /// This is the only setter here that checks the native result: any non-zero status becomes
        /// an InvalidOperationException.
        /// </summary>
        internal override void SearchAspect(int value)
        {
            int num = ControlToken.SortDevice(colorHeader, value);
            if (num != 0)
            {
                throw new InvalidOperationException(DialogLoader.TestPartition(64));
            }
        }

        internal override void DisconnectPage(int value)
        {
            ControlToken.ResolveLine(colorHeader, value);
        }

        internal override void AllocateStub(int value)
        {
            ControlToken.BuildActivity(colorHeader, value);
        }

        internal override void UncheckPlugin(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            ControlToken.SaveResource(this.colorHeader, m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// The locals start at the identity values 1,0,0,1,0,0. Any component that the native call
        /// does not write comes back as identity, not zero.
        /// </summary>
        internal override PdfMatrix QuoteMethod()
        {
            double m11 = 1.0;
            double m12 = 0.0;
            double m21 = 0.0;
            double m22 = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;
            ControlToken.ClearTemplate(colorHeader, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Uses the same identity seed as QuoteMethod but queries through a different native
        /// function.
        /// </summary>
        internal override PdfMatrix AllocateProject()
        {
            double m11 = 1.0;
            double m12 = 0.0;
            double m21 = 0.0;
            double m22 = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;
            ControlToken.OrderTextFile(this.colorHeader, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Both pen and path are dereferenced for their handles, so neither may be null.
        /// </summary>
        internal override void ChangeDialog(TreeNodeTree pen, WindowSettings path)
        {
            ControlToken.ChangeMenuItem(this.colorHeader, pen.urlList, path.urlList);
        }

        internal override void EditRegistry(GroupToken brush, WindowSettings path, int mode, int flags)
        {
            ControlToken.FormatTemplate(this.colorHeader, brush.urlList, path.urlList, mode, flags);
        }

        internal override void FormatRegistry(DirectoryService pattern, double opacity)
        {
            ControlToken.OrderPackage(this.colorHeader, pattern.urlList, opacity);
        }

        /// <summary>
        /// Only the pen is optional here. A null pen is sent as a zero handle, while path must
        /// still be non-null.
        /// </summary>
        internal override void EnablePath(WindowSettings path, TreeNodeTree pen, byte mode, byte flags)
        {
            IntPtr intPtr = ((pen != null) ? pen.urlList : IntPtr.Zero);
            ControlToken.PrintOptions(this.colorHeader, path.urlList, intPtr, mode, flags);
        }

        /// <summary>
        /// Converts width and height to the right and bottom edges that the native call takes. For
        /// x=10 and width=30 it passes right=40.
        /// </summary>
        internal override void CloseActivity(int x, int y, int width, int height)
        {
            ControlToken.DetachFile(this.colorHeader, x, y, x + width, y + height);
        }

        /// <summary>
        /// A null surface is sent as a zero handle instead of throwing.
        /// </summary>
        internal override void NavigateActivity(GroupResolver surface)
        {
            if (surface != null)
            {
                ControlToken.DisposeXmlFile(colorHeader, surface.colorHeader);
            }
            else
            {
                ControlToken.DisposeXmlFile(colorHeader, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Does the reverse of CloseActivity. The native call writes x, y and the right and bottom
        /// edges, which are then turned into sizes, so x=10 and right=40 give width=30.
        /// </summary>
        internal override void PrintDeployment(ref int x, ref int y, ref int width, ref int height)
        {
            int right = 0;
            int bottom = 0;
            ControlToken.GenerateQueue(this.colorHeader, ref x, ref y, ref right, ref bottom);
            width = right - x;
            height = bottom - y;
        }

        internal override void ToggleSelection(GroupResolver surface, int x, int y)
        {
            ControlToken.CopyCommand(this.colorHeader, surface.colorHeader, x, y);
        }

        /// <summary>
        /// Each raster operation has separate native entry points for managed byte arrays and for
        /// raw pointers. With the IntPtr overloads, the caller must keep the memory valid during
        /// the call.
        /// </summary>
        internal override void BatchBuildServer(byte[] data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.DetachWindow(this.colorHeader, data, width, height, stride, opacity);
        }

        internal override void BatchBuildServer(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.SearchAction(this.colorHeader, data, width, height, stride, opacity);
        }

        internal override void JoinConfig(byte[] data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.AttachCommand(this.colorHeader, data, width, height, stride, opacity);
        }

        internal override void JoinConfig(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.DetachClient(this.colorHeader, data, width, height, stride, opacity);
        }

        /// <summary>
        /// This operation has only a pointer overload.
        /// </summary>
        internal override void ProcessNetwork(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.HideDatabase(this.colorHeader, data, width, height, stride, opacity);
        }

        internal override void ResolveMemory(byte[] data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.HideCommand(this.colorHeader, data, width, height, stride, opacity);
        }

        internal override void ResolveMemory(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            ControlToken.GenerateRegistry(this.colorHeader, data, width, height, stride, opacity);
        }

        internal override void ExtractPath(byte[] data, uint width, uint height, int stride, byte[] mask, uint colorKey, double opacity)
        {
            ControlToken.DeleteDirectory(this.colorHeader, data, width, height, stride, mask, colorKey, opacity);
        }

        internal override void ExtractPath(IntPtr data, uint width, uint height, int stride, byte[] mask, uint colorKey, double opacity)
        {
            ControlToken.Unregister(this.colorHeader, data, width, height, stride, mask, colorKey, opacity);
        }

        internal override void OpenWindow(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
            ControlToken.ClosePane(this.colorHeader, data, width, height, stride, mask, opacity);
        }

        internal override void OpenWindow(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
            ControlToken.AllocateForm(this.colorHeader, data, width, height, stride, mask, opacity);
        }

        /// <summary>
        /// Both colors are packed into 32-bit values by DirectoryQueue.TestPartition, and extend is
        /// sent as 1 or 0.
        /// </summary>
        internal override void ReplaceDirectory(double x1, double y1, double x2, double y2, DirectoryQueue startColor, DirectoryQueue endColor, bool extend)
        {
            ControlToken.EnableContext(this.colorHeader, x1, y1, x2, y2, startColor.TestPartition(), endColor.TestPartition(), extend ? 1 : 0);
        }

        /// <summary>
        /// surface must be non-null; its handle is passed together with the opacity.
        /// </summary>
        internal override void ClearTeltanex(GroupResolver surface, double opacity)
        {
            ControlToken.ReplaceClient(this.colorHeader, surface.colorHeader, opacity);
        }
    }
}
