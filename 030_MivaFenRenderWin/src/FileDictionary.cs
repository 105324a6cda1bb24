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
	internal delegate void FileDictionary(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
