/*
 * Declares two graphics-state callback delegates, one of which also takes a form stream and a
 * glyph flag, plus an enum with three members.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
	internal delegate void TextFileConverter(PdfRenderingGraphicsState gs);

	internal delegate void ActivatorSerializer(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

	internal enum ActionToken { X, Y, T }
}
