/*
 * Lists color space families, from Unknown at value 0 to Pattern last at 11.
 */
namespace MivaFen.Graphics
{
	public enum PdfColorSpaceType
	{
		Unknown,
		Rgb,
		Cmyk,
		Gray,
		CalGray,
		CalRgb,
		Lab,
		IccBased,
		Indexed,
		Separation,
		DeviceN,
		Pattern
	}
}
