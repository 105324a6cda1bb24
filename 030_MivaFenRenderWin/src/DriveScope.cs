using System;
using MivaFen.Drawing;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	// Delegate declaration.
	internal delegate void DriveScope(PdfRenderingGraphicsState gs);
}
