using System;
using MivaFen.Drawing;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	// Delegate declaration.

	/// <summary>
	/// Represents the method that will handle a client form event.
	/// </summary>
	/// <param name="formXObject">Form XObject Cos stream.</param>
	/// <param name="gs">Current graphics state.</param>
	/// <param name="isType3Glyph">True if form XObject represents type 3 glyph.</param>
	internal delegate void StubSerializer(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
