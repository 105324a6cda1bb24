using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Callback run with the current graphics state.
	/// </summary>
	internal delegate void IconInfo(PdfRenderingGraphicsState gs);
}
