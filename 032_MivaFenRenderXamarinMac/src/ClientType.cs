/*
 * Declares a delegate that receives a rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.Mac
{
internal delegate void ClientType(PdfRenderingGraphicsState gs);
}
