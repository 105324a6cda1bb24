/*
 * Skips three bytes of the stream and reads the fourth as a flag byte. It then returns all
 * remaining bytes, bit-inverted when bit 0x20 of the inverted flag is set.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  using System.IO;
  internal class OptionsAttribute
  {
    #region InternalMethods


    internal static byte[] SearchFunction(long offset, System.IO.Stream s)
    {
      
      int l;

      for (l = 1; l < 4; l++)
      {
        int j = s.ReadByte();
        
      }

      ushort m = (ushort)s.ReadByte();

      m = (ushort)~m;

      // Sized from Length minus Position, so the stream must be seekable.
      byte[] input = new byte[s.Length - s.Position];

      s.Read(input, 0, input.Length);


      if ((m & 0x20) != 0)
      {
        for (int i = 0; i < input.Length; i++)
        {
          input[i] = (byte)~input[i];
        }
      }

      return input;

    }

    #endregion
  }
}
