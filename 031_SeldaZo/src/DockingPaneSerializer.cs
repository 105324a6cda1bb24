/*
 * Callback type taking a pattern dictionary, a graphics state and a stroke flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace SeldaZo
{
    internal delegate void DockingPaneSerializer(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs,
        bool isStroke);
}
