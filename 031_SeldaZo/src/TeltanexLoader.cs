/*
 * Callback type that takes a graphic path, the graphics state and a text-path flag, with no fill
 * mode.
 */
using System.Windows;
using MivaFen.Core.Cos;
using MivaFen.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void TeltanexLoader(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
