namespace MivaFen.Render.Uwp
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Extensions;
    using System.Runtime.CompilerServices;
    using Windows.Foundation;
    using Windows.UI;
    using Windows.UI.Popups;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Navigation;

    /// <summary>
    /// Callback for drawing a path with a fill mode. isTextPath marks paths that come from glyph
    /// outlines.
    /// </summary>
    internal delegate void AspectTree(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
