/*
 * Delegate type for callbacks given a path, a graphics state, a fill mode and a flag marking text
 * paths.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void PluginToken(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
