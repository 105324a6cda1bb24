/*
 * Delegate signature: a PdfCosDictionary, a PdfRenderingGraphicsState and a boolean stroke flag.
 */
using MivaFen.Rendering;

using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono;

internal delegate void TextFileAttribute(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
