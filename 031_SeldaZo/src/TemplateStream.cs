/*
 * Declares a holder of five double fields and two void callback types: one takes a path, graphics
 * state and fill mode, the other only graphics state.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;

namespace SeldaZo
{
    /// <summary>
    /// Each field is public to the assembly and writable, and starts at zero until set.
    /// </summary>
    internal class TemplateStream
    {
        internal double windowToken;
        internal double childAddress;
        internal double nodeList;
        internal double lockCollection;
        internal double versionAvailable;
    }

    internal delegate void ConditionDictionary(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal delegate void ToolbarFactory(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
