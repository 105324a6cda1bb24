/*
 * Image scaling modes. NearestNeighbour is 0 and so is the default.
 */
namespace MivaFen.Rendering
{
	public enum PdfRendererImageScalingMode
	{
		NearestNeighbour,
		Bilinear,
		Bicubic
	}
}
