using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Clip operator delegate.
    /// </summary>
    internal delegate void DeviceList(PdfRenderingGraphicsState gs);
}
