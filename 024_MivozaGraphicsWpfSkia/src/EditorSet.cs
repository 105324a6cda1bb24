/*
 * Plain holder of five doubles: ToolbarTable fills the first two with a transformed point and the
 * last three with RGB scaled to 0..1.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class EditorSet
    {
        internal double activeName;
        internal double keywordsDisposed;

        internal double filterID;
        internal double cancelCollection;
        internal double handlerCollection;
    }
}
