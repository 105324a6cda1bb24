/*
 * Holds one mutable PdfMatrix in a public field, which stays null until assigned.
 */
namespace MivaFen.Rendering.Xaml
{
	public class XamlCanvasState
	{
		public MivaFen.Graphics.PdfMatrix QVRenderingMatrix = null;
	}
}
