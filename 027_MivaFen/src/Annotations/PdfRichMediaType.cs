/*
 * Unknown comes last at 4, so a zero value reads as ThreeD.
 */
namespace MivaFen.Annotations
{
public enum PdfRichMediaType
{
ThreeD,
Flash,
Sound,
Video,
Unknown,
}
}
