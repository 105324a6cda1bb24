/*
 * Lists rich media content kinds; Unknown comes last at 4, not at 0.
 */
namespace MivaFen.Annotations
{
	public enum PdfRichMediaType
	{
		ThreeD,
		Flash,
		Sound,
		Video,
		Unknown
	}
}
