/*
 * Declares a callback that takes the current PdfRenderingGraphicsState and returns nothing.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ProjectSettings(PdfRenderingGraphicsState gs);
}
