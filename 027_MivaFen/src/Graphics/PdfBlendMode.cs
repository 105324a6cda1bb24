/*
 * None is -1, below the blend set; Normal at 0 through Luminosity at 15 follow.
 */
namespace MivaFen.Graphics
{
public enum PdfBlendMode
{
None = -1,
Normal = 0,
Multiply = 1,
Screen = 2,
Overlay = 3,
Darken = 4,
Lighten = 5,
ColorDodge = 6,
ColorBurn = 7,
HardLight = 8,
SoftLight = 9,
Difference = 10,
Exclusion = 11,
Hue = 12,
Saturation = 13,
Color = 14,
Luminosity = 15,
}
}
