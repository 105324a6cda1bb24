/*
 * Declares a callback taking a GraphicPath, rendering graphics state, fill mode and a text-path
 * flag, plus an interface exposing a read-only Bitmap byte array.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal delegate void GroupOptions(GraphicPath path, PdfRenderingGraphicsState gs,
    PdfFillMode fillMode, bool isTextPath);

    internal interface RegistryEditor
    {
        byte[] Bitmap { get; }
    }
}
