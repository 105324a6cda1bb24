/*
 * Element for check widgets; it keeps all widget element behaviour and only overrides the layer
 * count, reporting two layers.
 */
using System.Windows;
using MivaFen.View.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class CheckWidgetAnnotationElement : WidgetAnnotationElement
    {
        internal CheckWidgetAnnotationElement(PdfVisualCheckWidget widget, PageContainer page) : base(widget, page)
        {
        }

        internal override int LayerCount => 2;
    }
}
