/*
 * Declares a callback type that takes a PdfRenderingGraphicsState and returns nothing.
 */
namespace SeldaZo
{
    using System.Windows;
    using MivaFen.Core;
    using MivaFen.Core.Colors;
    using MivaFen.Decoding;
    using MivaFen.GlyphPath;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal delegate void ActivatorStack(PdfRenderingGraphicsState gs);
}
