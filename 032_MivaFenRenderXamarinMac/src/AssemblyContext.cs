/*
 * Holds per-context drawing state: a new instance starts with blend mode Normal, and the copy
 * constructor builds a fresh ComponentDesigner from the source's one and takes over its blend
 * mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AssemblyContext
    {
        internal string generatorCollection;
        internal ComponentDesigner previousColor;
        internal PdfBlendMode lastLog;

        internal AssemblyContext()
        {
            lastLog = PdfBlendMode.Normal;
        }

        internal AssemblyContext(AssemblyContext source)
        {
            previousColor = new ComponentDesigner(source.previousColor);
            lastLog = source.lastLog;
        }
    }
}
