/*
 * Unknown is 0; the color space kinds Rgb through Pattern run 1 to 11.
 */
namespace MivaFen.Graphics
{
public enum PdfColorSpaceType
{
Unknown = 0,
Rgb = 1,
Cmyk = 2,
Gray = 3,
CalGray = 4,
CalRgb = 5,
Lab = 6,
IccBased = 7,
Indexed = 8,
Separation = 9,
DeviceN = 10,
Pattern = 11,
}
}
