/*
 * Declares eight ushort constants with the consecutive values 1 through 8 and no other members, so
 * the class serves only to name these values.
 */
namespace MivaFen.Mono
{
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class VectorLayout
  {
    internal const ushort parentOptions = 1;
    internal const ushort valuesPosition = 2;
    internal const ushort addressCollection = 3;
    internal const ushort fontMap = 4;
    internal const ushort reasonCache = 5;
    internal const ushort timer = 6;
    internal const ushort containerCount = 7;
    internal const ushort nextData = 8;
  }
}
