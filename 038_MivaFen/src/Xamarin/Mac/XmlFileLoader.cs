/*
 * Holds one static table of signed 16-bit values in an otherwise empty class.
 */
using MivaFen.Graphics.Fonts.Otf;

using System.Runtime.CompilerServices;

namespace MivaFen.Xamarin.Mac
{
  internal class XmlFileLoader
  {
      public XmlFileLoader()
      {
      }

      /// <summary>
      /// As an internal static array, it is created once for the type. Any code in the assembly can
      /// read or overwrite its elements, and every user sees those changes.
      /// </summary>
      internal static short[] previousFilter = new short[]
      {
          0, 0, 0, 0, 1, -1, 0, 0, 2, 0, -2, 0, 0, 0, 0, 2, 0, -2, 0, 0, 0, 0, 0, 16, 0, 0, 0, -16, 0, 0, 1, -1,
          0, 0, 0, 1, -1, 0, 0, 0, 0, 1, -1, 0, 3, 3, 3, -3, -3, -3, 0, 0, 0, 2016, 0, 0, 0, 0, 0, 2527, 1923, 1914,
          1918, 0, 2250, 0, 0, 0, 0, 0, 0, 138, 0, 7, 0, 0, -7, 0, 0, 0, 1, -1, 1, -1, -1, 1, -1, 0, 1824, 0, 0, 0,
          0, 0, 2104, 0, 2108, 2106, 0, 2106, 1316, 0, 0, 0, 0, 1, -1, 1, -1, -138, 0, 0, 1, -1, 8, 8, 8, 0, 7, 7, 0, 0,
          -8, -8, -8, -7, -7, 0, 1, -1, 0, 2, -1316, 1, -1, 0, -1, 1, -1, 1, -1, 3, 1, -1, -3, 1, -1, 1, -1, 0, 0, -1914,
          -1918, 0, 0, -1923, -1824, 0, 0, 0, 0, -2016, 0, 0, 1, -1, 0, 1, 0, 0, -2104, 0, 0, 0, 0, -2106, -2108, -2106, 0, 0, 1, -1,
          -2250, 0, 0, 0, -2527, 0, 0, -2, 0, 1, -1, 0, 1, -1
      };
  }
}
