/*
 * Pixel layouts for a rendering surface. Unknown is 0 and so is the default.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	public enum PdfRenderingSurfaceType
	{
		Unknown,
		ArgbInt,
		ArgbByte,
		RgbaInt,
		RgbaByte,
		RgbByte,
		BgraInt,
		BgraByte,
		BgrByte,
		Gray8,
		BlackWhite
	}
}
