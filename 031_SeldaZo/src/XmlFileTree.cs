/*
 * Callback type with the same signature as ActivatorLoader and BuilderStack. C# does not
 * implicitly convert between delegate types, even when their signatures match.
 */
using System.Windows;
using MivaFen.Core.Cos;
using MivaFen.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void XmlFileTree(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
