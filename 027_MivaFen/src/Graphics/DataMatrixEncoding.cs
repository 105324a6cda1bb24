/*
 * Auto is 0 and the default; ASCII, Base256 and Numeric are 1 to 3.
 */
namespace MivaFen.Graphics
{
public enum DataMatrixEncoding
{
Auto = 0,
ASCII = 1,
Base256 = 2,
Numeric = 3,
}
}
