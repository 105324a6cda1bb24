/*
 * A native drawing context bound to a ConfigToken surface, which overrides each AssistantStack
 * member and forwards it to SymbolInvoker together with its own handle. Pens, brushes, paths and
 * shadings are passed by their native handles, so those wrapper objects have to stay undisposed
 * for as long as they are drawn with. Geometry crosses the boundary as rectangles given by edges,
 * and the bounds and rectangle methods convert between that and width and height. Colors are
 * packed to 32-bit values before being passed, and matrices are read back into PdfMatrix values.
 */
using System;
using System.Security;
using MivaFen.Resources;
using MivaFen.Render.Win;
using MivaFen.Render.Win.Shading;
using MivaFen.Render.Win.Shapes;
using MivaFen.Render.Win.Resources;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class PluginSettings : AssistantStack, IDisposable
    {
        internal nint handlerCollection;
        private bool disposed;
        /// <summary>
        /// The surface is used only for its handle at creation; a zero result throws
        /// OutOfMemoryException, so later calls never pass a zero context handle.
        /// </summary>
        internal PluginSettings(ConfigToken surface)
        {
            handlerCollection = SymbolInvoker.ViewDrive(surface.handlerCollection);
            if (handlerCollection == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineInvoker.RebuildFunction(125));
            }
        }

        /// <summary>
        /// Frees the context once; the disposing argument is not read, so Dispose and the finalizer
        /// behave alike.
        /// </summary>
        protected virtual void ConnectBookmark(bool disposing)
        {
            if (!disposed)
            {
                if (handlerCollection != IntPtr.Zero)
                {
                    SymbolInvoker.UncheckSolution(handlerCollection);
                }
                disposed = true;
            }
        }

        ~PluginSettings()
        {
            ConnectBookmark(false);
        }

        public override void Dispose()
        {
            ConnectBookmark(true);
            GC.SuppressFinalize(this);
        }

        internal override void ClearPath(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            SymbolInvoker.ListActivity(this.handlerCollection, value1, value2, value3, value4, value5, value6);
        }

        internal override void CloseProject(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            SymbolInvoker.ConnectResource(this.handlerCollection, value1, value2, value3, value4, value5, value6);
        }

        internal override void FormatNetwork(double value1, double value2, double value3, double value4)
        {
            SymbolInvoker.UnregisterOptions(this.handlerCollection, value1, value2, value3, value4);
        }

        /// <summary>
        /// The only forwarded call whose native result is checked: any nonzero return throws
        /// InvalidOperationException.
        /// </summary>
        internal override void AttachStream(int value)
        {
            if (SymbolInvoker.OrderMenu(handlerCollection, value) != 0)
            {
                throw new InvalidOperationException(OutlineInvoker.RebuildFunction(64));
            }
        }
        internal override void EditOptions(int value)
        {
            SymbolInvoker.JoinActivity(handlerCollection, value);
        }

        internal override void JoinPage(int value)
        {
            SymbolInvoker.CheckTreeNode(handlerCollection, value);
        }

        internal override void QuotePage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
            SymbolInvoker.ResolveImage(this.handlerCollection, value1, value2, value3, value4, value5, value6);
        }

        /// <summary>
        /// The locals start as the identity matrix and are filled through ref by the native call,
        /// so if it writes nothing the result is 1, 0, 0, 1, 0, 0.
        /// </summary>
        internal override PdfMatrix TestStream()
        {
            double m11 = 1.0;
            double m12 = 0.0;
            double m21 = 0.0;
            double m22 = 1.0;
            double m31 = 0.0;
            double m32 = 0.0;
            SymbolInvoker.RemoveMenuItem(handlerCollection, ref m11, ref m12, ref m21, ref m22, ref m31, ref m32);
            return new PdfMatrix(m11, m12, m21, m22, m31, m32);
        }

        /// <summary>
        /// Same read-back pattern as TestStream, through a different native call.
        /// </summary>
        internal override PdfMatrix ExitNode()
        {
            double m11 = 1.0;
            double m12 = 0.0;
            double m21 = 0.0;
            double m22 = 1.0;
            double m31 = 0.0;
            double m32 = 0.0;
            SymbolInvoker.ConnectMenu(handlerCollection, ref m11, ref m12, ref m21, ref m22, ref m31, ref m32);
            return new PdfMatrix(m11, m12, m21, m22, m31, m32);
        }

        internal override void RegisterDialog(ToolbarHelper pen, TextFileSite path)
        {
            SymbolInvoker.FreeReference(this.handlerCollection, pen.valuesCount, path.valuesCount);
        }

        internal override void ClearDirectory(QueueAttribute brush, TextFileSite path, int option1, int option2)
        {
            SymbolInvoker.SplitDirectory(this.handlerCollection, brush.valuesCount, path.valuesCount, option1, option2);
        }

        internal override void DisconnectImage(AddinList shading, double value)
        {
            SymbolInvoker.SplitMenuItem(this.handlerCollection, shading.valuesCount, value);
        }

        /// <summary>
        /// A null pen is allowed and passes a zero handle, while path is dereferenced and must not
        /// be null.
        /// </summary>
        internal override void AttachBuilder(TextFileSite path, ToolbarHelper pen, byte option1, byte option2)
        {
            IntPtr hClip = pen != null ? pen.valuesCount : IntPtr.Zero;
            SymbolInvoker.AddActivity(this.handlerCollection, path.valuesCount, hClip, option1, option2);
        }

        /// <summary>
        /// Native code takes right and bottom edges, not a size: x 10, width 30 gives a right edge
        /// of 40.
        /// </summary>
        internal override void IncreaseTemplate(int x, int y, int width, int height)
        {
            SymbolInvoker.CloseDisk(this.handlerCollection, x, y, x + width, y + height);
        }

        /// <summary>
        /// A null surface is passed as a zero handle instead of being dereferenced.
        /// </summary>
        internal override void ShowPage(ConfigToken surface)
        {
            if (surface != null)
            {
                SymbolInvoker.FreeToolbox(handlerCollection, surface.handlerCollection);
            }
            else
            {
                SymbolInvoker.FreeToolbox(handlerCollection, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Inverse of IncreaseTemplate: native code writes x, y and the right and bottom edges, and
        /// the size is their difference, e.g. x 5 and right 25 give width 20.
        /// </summary>
        internal override void QuoteMethod(ref int x, ref int y, ref int width, ref int height)
        {
            int lpWidth = 0;
            int lpHeight = 0;
            SymbolInvoker.OrderTextFile(this.handlerCollection, ref x, ref y, ref lpWidth, ref lpHeight);
            width = lpWidth - x;
            height = lpHeight - y;
        }

        /// <summary>
        /// Unlike ShowPage, a null surface is not handled here; it is dereferenced.
        /// </summary>
        internal override void ResolveSelection(ConfigToken surface, int x, int y)
        {
            SymbolInvoker.BatchBuildTextFile(this.handlerCollection, surface.handlerCollection, x, y);
        }

        /// <summary>
        /// Managed-array and pointer overloads go to separate native entry points even though their
        /// parameters match.
        /// </summary>
        internal override void ClearTemplate(byte[] data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.CheckVector(this.handlerCollection, data, width, height, stride, opacity);
        }

        internal override void ClearTemplate(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.PrintNetwork(this.handlerCollection, data, width, height, stride, opacity);
        }

        internal override void RemoveXmlFile(byte[] data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.TestPlugin(this.handlerCollection, data, width, height, stride, opacity);
        }

        internal override void RemoveXmlFile(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.GenerateAssistant(this.handlerCollection, data, width, height, stride, opacity);
        }

        /// <summary>
        /// Only a pointer form exists for this operation, in the base as well.
        /// </summary>
        internal override void GenerateStore(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.ConnectLine(this.handlerCollection, data, width, height, stride, opacity);
        }

        internal override void NavigateComponent(byte[] data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.AllocateTeltanex(this.handlerCollection, data, width, height, stride, opacity);
        }

        internal override void NavigateComponent(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            SymbolInvoker.CheckClient(this.handlerCollection, data, width, height, stride, opacity);
        }

        /// <summary>
        /// The mask length is passed explicitly here; FreeView passes its mask with no length.
        /// </summary>
        internal override void SelectDisk(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskLength, double opacity)
        {
            SymbolInvoker.SelectToolbar(this.handlerCollection, data, width, height, stride, mask, maskLength, opacity);
        }
        internal override void SelectDisk(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskLength, double opacity)
        {
            SymbolInvoker.JoinLine(this.handlerCollection, data, width, height, stride, mask, maskLength, opacity);
        }

        internal override void FreeView(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
            SymbolInvoker.OpenBookmark(this.handlerCollection, data, width, height, stride, mask, opacity);
        }
        internal override void FreeView(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
        {
            SymbolInvoker.PublishContext(this.handlerCollection, data, width, height, stride, mask, opacity);
        }

        /// <summary>
        /// Colors are packed to ARGB by SymbolSet.RebuildFunction, and the flag crosses as 1 or 0
        /// because the native side takes an integer.
        /// </summary>
        internal override void ToggleReference(double value1, double value2, double value3, double value4, SymbolSet startColor, SymbolSet endColor, bool option)
        {
            SymbolInvoker.UncheckAction(this.handlerCollection, value1, value2, value3, value4, startColor.RebuildFunction(), endColor.RebuildFunction(), (option != false ? 1 : 0));
        }

        /// <summary>
        /// Passes the source surface's handle, so surface must not be null.
        /// </summary>
        internal override void SaveIcon(ConfigToken surface, double opacity)
        {
            SymbolInvoker.DisableFunction(this.handlerCollection, surface.handlerCollection, opacity);
        }

    }
}
