namespace MivaFen.Render.Uwp
{
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;
    using System.Runtime.CompilerServices;
    using Windows.Foundation;
    using Windows.UI.Popups;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Navigation;

    /// <summary>
    /// Callback for a pattern dictionary. isStroke selects whether it is used for stroking or
    /// filling.
    /// </summary>
    internal delegate void ViewLoader(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
