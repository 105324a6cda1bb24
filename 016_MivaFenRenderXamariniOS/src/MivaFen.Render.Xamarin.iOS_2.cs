using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Jbig2;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
  /// <summary>
  /// This holds a single static string hash.
  /// </summary>
  sealed class ImageDesigner
  {
    /// <summary>Computes the FNV-1a hash of a string; a null string hashes to zero.</summary>
    internal static uint RemoveProject(string text)
    {
      // A null string returns zero rather than the offset basis, so null and empty hash
      // differently.
      uint hash = 0;
      if (text != null)
      {
        // 2166136261 is the 32-bit FNV offset basis.
        hash = 2166136261;
        var index = 0;
        while (index < text.Length)
        {
          // Each UTF-16 code unit is combined whole, not byte by byte, and the multiply wraps
          // modulo 2^32.
          hash = ((text[index]) ^ hash) * 16777619;
          ++index;
        }
      }
      return hash;
    }
  }
}
