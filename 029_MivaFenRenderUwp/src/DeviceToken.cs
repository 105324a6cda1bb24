using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Callback that gets a path, the graphics state and whether the path is text, with no fill
	/// mode.
	/// </summary>
	internal delegate void DeviceToken(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
