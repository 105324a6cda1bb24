/*
 * Wraps a native drawing context created over a BuilderDesigner bitmap and forwards every
 * ActivatorStack operation to a ServerScope call, with that handle as the first argument. The
 * constructor asks ServerScope for the context and throws OutOfMemoryException if it gets zero.
 * Dispose or the finalizer releases the handle once, through NavigateForm. Arguments such as
 * OutlineStack, PaneService, QueueEditor, ImageQueue and BuilderDesigner are handed over as their
 * raw handles, so those objects must still be alive during each call. The matrix getters and
 * PrintPage read native results back through ref parameters.
 */
using System.Security;
using PdfMatrix = MivaFen.Graphics.PdfMatrix;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class AssistantInvoker : ActivatorStack, System.IDisposable
    {
        /// <summary>
        /// Native context handle. It is non-zero once the constructor returns, and every override
        /// reads it.
        /// </summary>
        internal nint userDataInitialized;
        private bool disposed;

        /// <summary>
        /// The builder must be non-null, since its handle is read without a check.
        /// </summary>
        internal AssistantInvoker(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder)
        {
            userDataInitialized = ServerScope.TestDockingPane(builder.userDataInitialized);

            if (userDataInitialized == System.IntPtr.Zero)
            {
                // A zero handle is treated as allocation failure. The message text comes from
                // TextFileContext.CloneMenu.
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(125));
            }
        }

        /// <summary>
        /// The disposing flag is not consulted because the only resource is the native handle,
        /// which has to be released on both the explicit path and the finalizer path. The disposed
        /// flag keeps NavigateForm to a single call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (userDataInitialized != System.IntPtr.Zero)
                {
                    ServerScope.NavigateForm(userDataInitialized);
                }

                disposed = true;
            }
        }

        ~AssistantInvoker()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize runs after the release so the finalizer does not call Dispose(false)
        /// again.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        internal override void SortOutline(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ServerScope.AddEmulator(this.userDataInitialized, x1, y1, x2, y2, x3, y3);
        }

        internal override void FindView(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ServerScope.FreeForm(this.userDataInitialized, x1, y1, x2, y2, x3, y3);
        }

        internal override void EnableNetwork(double x, double y, double width, double height)
        {
            ServerScope.TestConnection(this.userDataInitialized, x, y, width, height);
        }

        /// <summary>
        /// This is the only forwarding call here that checks a native return value: any non-zero
        /// result becomes an InvalidOperationException.
        /// </summary>
        internal override void TestAssembly(int value)
        {
            if (ServerScope.ListSymbol(userDataInitialized, value) != 0)
            {
                throw new System.InvalidOperationException(TextFileContext.CloneMenu(64));
            }
        }

        internal override void LoadDomain(int value)
        {
            ServerScope.UnregisterImage(userDataInitialized, value);
        }

        internal override void RegisterQueue(int value)
        {
            ServerScope.FreeNode(userDataInitialized, value);
        }

        internal override void ProcessBuilder(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            ServerScope.RemoveEmulator(this.userDataInitialized, m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// The six locals start as the identity matrix, and ShowAssistant may overwrite them
        /// through ref. They are then passed in the same order (a, b, c, d, h, v) to the PdfMatrix
        /// constructor.
        /// </summary>
        internal override PdfMatrix JoinReference()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double h = 0;
            double v = 0;

            ServerScope.ShowAssistant(userDataInitialized, ref a, ref b, ref c, ref d, ref h, ref v);

            return new PdfMatrix(a, b, c, d, h, v);
        }

        /// <summary>
        /// Follows the same pattern as JoinReference, but reads its values through ChangeToolbar.
        /// </summary>
        internal override PdfMatrix OpenAddin()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double h = 0;
            double v = 0;

            ServerScope.ChangeToolbar(userDataInitialized, ref a, ref b, ref c, ref d, ref h, ref v);

            return new PdfMatrix(a, b, c, d, h, v);
        }

        internal override void EnableMethod(Mivoza.Graphics.Wpf.Aurora.OutlineStack outlineStack, Mivoza.Graphics.Wpf.Aurora.PaneService paneService)
        {
            ServerScope.FindSolution(this.userDataInitialized, outlineStack.userDataAvailable, paneService.userDataAvailable);
        }

        internal override void UncheckStore(Mivoza.Graphics.Wpf.Aurora.QueueEditor queueEditor, Mivoza.Graphics.Wpf.Aurora.PaneService paneService, int first, int second)
        {
            ServerScope.DeleteMethod(this.userDataInitialized, queueEditor.userDataAvailable, paneService.userDataAvailable, first, second);
        }

        internal override void ReplaceForm(Mivoza.Graphics.Wpf.Aurora.ImageQueue imageQueue, double value)
        {
            ServerScope.UncheckFile(this.userDataInitialized, imageQueue.userDataAvailable, value);
        }

        internal override void InsertForm(Mivoza.Graphics.Wpf.Aurora.PaneService paneService, Mivoza.Graphics.Wpf.Aurora.OutlineStack outlineStack, byte first, byte second)
        {
            // outlineStack may be null, in which case a zero handle is sent; paneService is
            // dereferenced and must not be null.
            nint hfont = outlineStack != null ? outlineStack.userDataAvailable : System.IntPtr.Zero;
            ServerScope.CopyPartition(this.userDataInitialized, paneService.userDataAvailable, hfont, first, second);
        }

        internal override void DisposePane(int x, int y, int width, int height)
        {
            // Width and height are turned into a far corner. For example, x 10, y 20, width 30,
            // height 40 sends the corners (10,20) and (40,60).
            ServerScope.ReplaceEmulator(this.userDataInitialized, x, y, x + width, y + height);
        }

        internal override void SortEditor(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder)
        {
            // A null builder sends a zero handle instead of throwing, and the early return keeps
            // the call from running twice.
            if (builder != null)
            {
                ServerScope.CleanXmlFile(userDataInitialized, builder.userDataInitialized);
                return;
            }
            ServerScope.CleanXmlFile(userDataInitialized, System.IntPtr.Zero);
        }

        /// <summary>
        /// Native code fills the near corner into x and y and the far corner into x1 and y1. The
        /// difference gives the size: for example, corners (5,8) and (105,58) give width 100 and
        /// height 50.
        /// </summary>
        internal override void PrintPage(ref int x, ref int y, ref int width, ref int height)
        {
            int x1 = 0;
            int y1 = 0;

            ServerScope.EnableClient(this.userDataInitialized, ref x, ref y, ref x1, ref y1);

            width = x1 - x;
            height = y1 - y;
        }

        internal override void UncheckDatabase(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder, int x, int y)
        {
            ServerScope.PublishStub(this.userDataInitialized, builder.userDataInitialized, x, y);
        }

        /// <summary>
        /// Each byte[]/nint overload pair maps to a different ServerScope entry point, here
        /// DeleteOutline and ListPackage, so a change to one overload does not carry over to its
        /// twin.
        /// </summary>
        internal override void TestContext(byte[] data, uint width, uint height, int stride, double value)
        {
            ServerScope.DeleteOutline(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void TestContext(nint data, uint width, uint height, int stride, double value)
        {
            ServerScope.ListPackage(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void PrintToolbar(byte[] data, uint width, uint height, int stride, double value)
        {
            ServerScope.AllocateTemplate(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void PrintToolbar(nint data, uint width, uint height, int stride, double value)
        {
            ServerScope.ClearTextFile(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void SortAction(nint data, uint width, uint height, int stride, double value)
        {
            ServerScope.BuildDirectory(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void ReplaceBuilder(byte[] data, uint width, uint height, int stride, double value)
        {
            ServerScope.EnableReference(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void ReplaceBuilder(nint data, uint width, uint height, int stride, double value)
        {
            ServerScope.NavigateStub(this.userDataInitialized, data, width, height, stride, value);
        }

        internal override void FormatQueue(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
            // extraLength is forwarded as given rather than taken from extraData.Length.
            ServerScope.DisposeConfig(this.userDataInitialized, data, width, height, stride, extraData, extraLength, value);
        }

        internal override void FormatQueue(nint data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
            ServerScope.HideDevice(this.userDataInitialized, data, width, height, stride, extraData, extraLength, value);
        }

        internal override void SortPackage(byte[] data, uint width, uint height, int stride, byte[] extraData, double value)
        {
            ServerScope.OrderComponent(this.userDataInitialized, data, width, height, stride, extraData, value);
        }

        internal override void SortPackage(nint data, uint width, uint height, int stride, byte[] extraData, double value)
        {
            ServerScope.AddDomain(this.userDataInitialized, data, width, height, stride, extraData, value);
        }

        internal override void IncreaseFunction(double x1, double y1, double x2, double y2, Mivoza.Graphics.Wpf.Aurora.OutlineSite firstColor, Mivoza.Graphics.Wpf.Aurora.OutlineSite secondColor, bool flag)
        {
            // Each color is packed into a uint by OutlineSite.CloneMenu, and the bool becomes 1 or
            // 0 for the native call. Both colors must be non-null.
            ServerScope.ClearCommand(this.userDataInitialized, x1, y1, x2, y2, firstColor.CloneMenu(), secondColor.CloneMenu(), flag ? 1 : 0);
        }

        internal override void BuildBuilder(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder, double value)
        {
            // Passes another bitmap's native handle, so builder must be non-null.
            ServerScope.ListView(this.userDataInitialized, builder.userDataInitialized,  value);
        }
    }
}
