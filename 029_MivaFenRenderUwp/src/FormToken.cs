namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Extensions;
    using System.Runtime.CompilerServices;
    using Windows.Foundation;
    using Windows.UI.Popups;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Navigation;

    /// <summary>
    /// Callback for drawing an image under the current graphics state.
    /// </summary>
    internal delegate void FormToken(GraphicImage img, PdfRenderingGraphicsState gs);
}
