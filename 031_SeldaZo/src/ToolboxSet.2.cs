/*
 * Declares two internal callback signatures, one for a graphic path with graphics state, fill mode
 * and text-path flag, one for a form XObject stream, plus a three-value enumeration.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	#region Delegates

	internal delegate void ContextStream(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	internal delegate void TextFileAttribute(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
	#endregion

	#region Enumerations

	internal enum ToolbarAttribute
	{
		messageInitialized,
		userDataCache,
		currentData
	}
	#endregion
}
