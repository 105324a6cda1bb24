/*
 * Targets for rendering layer content. AllContent is 0 and so is the default.
 */
namespace MivaFen.Rendering
{
	public enum PdfLayerRenderTarget
	{
		AllContent,
		View,
		Print,
		Export
	}
}
