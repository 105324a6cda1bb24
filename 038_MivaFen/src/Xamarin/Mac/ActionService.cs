/*
 * Decodes one signed integer through ViewEditor.Attach, using image.optionsDisposed as a
 * probability table indexed by a running context ctx. A sign bit comes first. Up to five prefix
 * bits then pick a range, and a fixed number of bits give the offset within that range.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class ActionService
  {
    internal static int SearchFunction(ToolboxSettings image, ClientToken decoder, ref int output)
    {
      byte[] prob = image.optionsDisposed;
      int ctx = 1;
      int bit;
      int sign;

      // ctx starts at 1, so each bit shifted in keeps a leading 1 that shows how many bits have
      // been read.
      sign = ViewEditor.Attach(decoder, ref prob[ctx]);
      ctx = (ctx << 1) | sign;

      int exponent;
      int base_shift;

      bit = ViewEditor.Attach(decoder, ref prob[ctx]);
      ctx = (ctx << 1) | bit;

      if (bit != 0)
      {
        bit = ViewEditor.Attach(decoder, ref prob[ctx]);
        ctx = (ctx << 1) | bit;

        if (bit != 0)
        {
          bit = ViewEditor.Attach(decoder, ref prob[ctx]);
          ctx = (ctx << 1) | bit;

          if (bit != 0)
          {
            bit = ViewEditor.Attach(decoder, ref prob[ctx]);
            ctx = (ctx << 1) | bit;

            if (bit != 0)
            {
              bit = ViewEditor.Attach(decoder, ref prob[ctx]);
              ctx = (ctx << 1) | bit;

              if (bit != 0)
              {
                // For prefix 11111, 32 bits are read and 4436 is added. Each base is the previous
                // base plus 2 to the previous bit count, e.g. 340 + 2^12 = 4436.
                exponent = 32;
                base_shift = 4436;
              }
              else
              {
                exponent = 12;
                base_shift = 340;
              }
            }
            else
            {
              exponent = 8;
              base_shift = 84;
            }
          }
          else
          {
            exponent = 6;
            base_shift = 20;
          }
        }
        else
        {
          exponent = 4;
          base_shift = 4;
        }
      }
      else
      {
        exponent = 2;
        base_shift = 0;
      }

      int result = 0;

      for (int i = 0; i < exponent; i++)
      {
        bit = ViewEditor.Attach(decoder, ref prob[ctx]);
        // This keeps ctx below 512, so prob needs at least 512 entries. Once bit 256 is set, it
        // stays set.
        ctx = ((ctx << 1) & 511) | (ctx & 256) | bit;
        result = (result << 1) | bit;
      }

      result = result + base_shift;

      result = sign != 0 ? -result : result;

      output = result;

      // Returns 1 only when the sign is set and the magnitude is zero, e.g. sign 1, prefix 0, bits
      // 00. Every other case returns 0.
      if (sign == 0 || result != 0)
      {
        return 0;
      }

      return 1;
    }
  }
}
