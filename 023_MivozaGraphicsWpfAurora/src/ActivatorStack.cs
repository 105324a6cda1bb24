/*
 * Defines a base surface type whose virtual operations all do nothing: void methods return at
 * once, the two matrix getters return a new default PdfMatrix, and PrintPage reports an empty
 * size. Callers can hold an ActivatorStack reference and make coordinate, matrix, pixel-buffer and
 * object-passing calls without knowing which implementation they have. AssistantInvoker overrides
 * every one of these members and forwards each to a native context handle. The base class keeps no
 * handle of its own.
 */
using PdfMatrix = MivaFen.Graphics.PdfMatrix;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ActivatorStack
    {
        internal object userDataAvailable;

        internal ActivatorStack()
        {
        }

        /// <summary>
        /// Dispose is virtual and empty here, and ActivatorStack does not implement IDisposable, so
        /// a using statement cannot take a variable of this static type. AssistantInvoker overrides
        /// this method to release its native handle, so callers should still call Dispose through
        /// the base reference.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void SortOutline(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        internal virtual void FindView(double x1, double y1, double x2, double y2, double x3, double y3)
        {
        }

        internal virtual void EnableNetwork(double x, double y, double width, double height)
        {
        }

        internal virtual void TestAssembly(int value)
        {
        }

        internal virtual void LoadDomain(int value)
        {
        }

        internal virtual void RegisterQueue(int value)
        {
        }
        
        internal virtual void ProcessBuilder(double m11, double m12, double m21, double m22, double dx, double dy)
        {
        }

        /// <summary>
        /// Both matrix getters return a PdfMatrix from its parameterless constructor. The
        /// AssistantInvoker overrides instead seed the identity values (1,0,0,1,0,0) and let native
        /// code overwrite them.
        /// </summary>
        internal virtual PdfMatrix JoinReference()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix OpenAddin()
        {
            return new PdfMatrix();
        }

        internal virtual void EnableMethod(Mivoza.Graphics.Wpf.Aurora.OutlineStack outlineStack, Mivoza.Graphics.Wpf.Aurora.PaneService paneService)
        {
        }

        internal virtual void UncheckStore(Mivoza.Graphics.Wpf.Aurora.QueueEditor queueEditor, Mivoza.Graphics.Wpf.Aurora.PaneService paneService, int first, int second)
        {
        }

        internal virtual void ReplaceForm(Mivoza.Graphics.Wpf.Aurora.ImageQueue imageQueue, double value)
        {
        }

        internal virtual void InsertForm(Mivoza.Graphics.Wpf.Aurora.PaneService paneService, Mivoza.Graphics.Wpf.Aurora.OutlineStack outlineStack, byte first, byte second)
        {
        }

        internal virtual void DisposePane(int x, int y, int width, int height)
        {
        }

        internal virtual void SortEditor(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder)
        {
        }

        /// <summary>
        /// Only width and height are reset; x and y keep whatever the caller passed in, so the
        /// caller sees an empty rectangle at its own origin.
        /// </summary>
        internal virtual void PrintPage(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void UncheckDatabase(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder, int x, int y)
        {
        }

        /// <summary>
        /// Most pixel operations come in pairs, one taking a managed byte[] and one a raw nint
        /// pointer. SortAction has only the nint form.
        /// </summary>
        internal virtual void TestContext(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void TestContext(nint data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void PrintToolbar(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void PrintToolbar(nint data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void SortAction(nint data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ReplaceBuilder(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ReplaceBuilder(nint data, uint width, uint height, int stride, double value)
        {
        }

        /// <summary>
        /// FormatQueue takes an explicit extraLength next to extraData, while SortPackage takes the
        /// extra array with no length.
        /// </summary>
        internal virtual void FormatQueue(byte[] data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
        }

        internal virtual void FormatQueue(nint data, uint width, uint height, int stride, byte[] extraData, uint extraLength, double value)
        {
        }

        internal virtual void SortPackage(byte[] data, uint width, uint height, int stride, byte[] extraData, double value)
        {
        }

        internal virtual void SortPackage(nint data, uint width, uint height, int stride, byte[] extraData, double value)
        {
        }

        /// <summary>
        /// The two OutlineSite colors and the flag are packed into native-friendly values only in
        /// the override.
        /// </summary>
        internal virtual void IncreaseFunction(double x1, double y1, double x2, double y2, Mivoza.Graphics.Wpf.Aurora.OutlineSite firstColor, Mivoza.Graphics.Wpf.Aurora.OutlineSite secondColor, bool flag)
        {
        }

        internal virtual void BuildBuilder(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner builder, double value)
        {
        }
    }
}
