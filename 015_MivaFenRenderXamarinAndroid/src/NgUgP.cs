/*
 * Declares a void callback taking a GraphicShading and the current PdfRenderingGraphicsState.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void EmulatorQueue(GraphicShading sh, PdfRenderingGraphicsState gs);
}
