/*
 * Twelve lighting style names, valued 0 to 11 by declaration order.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DLightingStyle
{
Artwork,
None,
White,
Day,
Night,
Hard,
Primary,
Blue,
Red,
Cube,
CAD,
Headlamp,
}
}
