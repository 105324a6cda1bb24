/*
 * Declares a callback type that receives only a graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
	internal delegate void FileService(PdfRenderingGraphicsState gs);
}
