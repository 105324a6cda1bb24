/*
 * Specializes AspectQueue for check widgets. It inherits the lock-dependent AttachOptions and
 * overrides only UnregisterBitmap, which returns a constant 2.
 */
namespace MivaFen.View.Wpf
{
    internal class SymbolResolver : AspectQueue
    {
        internal SymbolResolver(global::MivaFen.View.Forms.PdfVisualCheckWidget axisParameters, ConnectionEditor activeNode)
            : base((global::MivaFen.View.Forms.PdfVisualFieldWidget)axisParameters, activeNode) { }
        internal override int UnregisterBitmap
        {
            get
            {
                return 2;
            }
        }
    }
}
