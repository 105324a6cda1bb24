/*
 * Composites a source onto a run of destination pixels with a darken rule. For each channel it
 * takes the smaller of source times destination alpha and destination times source alpha, then
 * adds the parts of each that the other's alpha leaves uncovered; this is the darken formula for
 * premultiplied colour. Every overload walks valuesLength pixels, skips those whose mask byte is
 * 0, scales the source by a mask below 0xff, and leaves the destination as it was where the scaled
 * source alpha is 0. The overloads differ only in layout: packed int pixels, four-byte RGBA,
 * three-byte RGB taken as opaque, or two-byte grey plus alpha. Each layout takes either a
 * per-pixel source array or one packed colour.
 */
using System;

namespace SeldaZo
{
  /// <summary>
  /// Holds no fields; every override reads its inputs and writes only into the destination array it
  /// is given.
  /// </summary>
  internal class AspectFactory: BuilderList
  {
    public AspectFactory()
    {
    }

    /// <summary>
    /// Source pixels come from rootLine starting at addressDisposed, destination pixels from
    /// activeVersion starting at currentUri, and mask bytes from childKeywords starting at
    /// uriLength. All three advance one element per pixel, and each int holds alpha in bits 24 to
    /// 31, then red, green and blue.
    /// </summary>
    internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        // A mask of 0 skips the pixel entirely, so neither the source nor the destination is read.
        if (childKeywords[uriLength + pixel] != 0)
        {
          asrc = (byte)((rootLine[addressDisposed + pixel] >> 24) & 0xff);
          rsrc = (byte)((rootLine[addressDisposed + pixel] >> 16) & 0xff);
          gsrc = (byte)((rootLine[addressDisposed + pixel] >> 8) & 0xff);
          bsrc = (byte)(rootLine[addressDisposed + pixel] & 0xff);

          // A full mask of 0xff needs no scaling. Otherwise each channel becomes (value*mask +
          // 0xff) >> 8, an approximate divide by 255: 255 with mask 128 gives (32640 + 255) >> 8 =
          // 128. Any nonzero value with a nonzero mask stays at least 1.
          if (childKeywords[uriLength + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
          }

          // A source alpha of 0, whether from the pixel itself or from mask scaling, leaves the
          // destination pixel as it was.
          if (asrc != 0)
          {
            a = (byte)((activeVersion[currentUri + pixel] >> 24) & 0xff);
            r = (byte)((activeVersion[currentUri + pixel] >> 16) & 0xff);
            g = (byte)((activeVersion[currentUri + pixel] >> 8) & 0xff);
            b = (byte)(activeVersion[currentUri + pixel] & 0xff);

            // Despite its name, oneMinusSourceAlpha is 255 minus the destination alpha and weights
            // the source term. oneMinusSourceAlphaTemp is 255 minus the source alpha and weights
            // the destination term.
            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            // The colours are computed before the alpha line because they read the old destination
            // alpha a. With an opaque source and destination, bsrc 200 and b 100 give min(51000,
            // 25500) + 0 + 0 + 255 = 25755, and 25755 >> 8 = 100, the darker of the two.
            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((Math.Min(gsrc * a, g * asrc) + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((Math.Min(rsrc * a, r * asrc) + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            // Alpha is the union asrc + a - asrc*a/255: 128 over 128 gives 128 + 128 - ((16384 +
            // 255) >> 8) = 128 + 128 - 64 = 192.
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            // Packs the result back in the same layout it was unpacked from, alpha in the highest
            // byte.
            activeVersion[currentUri + pixel] = (a << 24) + (r << 16) + (g << 8) + b;
          }
        }
      }
    }

    /// <summary>
    /// Solid-colour form: rootLine is one packed colour used for every pixel, and addressDisposed
    /// holds the mask bytes starting at childKeywords. Only the destination index and the mask
    /// index advance.
    /// </summary>
    internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (addressDisposed[childKeywords + pixel] != 0)
        {
          // The colour is unpacked again for each pixel because the mask scaling below overwrites
          // these locals.
          asrc = (byte)((rootLine >> 24) & 0xff);
          rsrc = (byte)((rootLine >> 16) & 0xff);
          gsrc = (byte)((rootLine >> 8) & 0xff);
          bsrc = (byte)(rootLine & 0xff);

          if (addressDisposed[childKeywords + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            a = (byte)((activeVersion[currentUri + pixel] >> 24) & 0xff);
            r = (byte)((activeVersion[currentUri + pixel] >> 16) & 0xff);
            g = (byte)((activeVersion[currentUri + pixel] >> 8) & 0xff);
            b = (byte)(activeVersion[currentUri + pixel] & 0xff);

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((Math.Min(gsrc * a, g * asrc) + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((Math.Min(rsrc * a, r * asrc) + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            activeVersion[currentUri + pixel] = (a << 24) + (r << 16) + (g << 8) + b;
          }
        }
      }
    }

    /// <summary>
    /// Byte-array form with four bytes per pixel, in red, green, blue, alpha order, for both source
    /// and destination. Pixel offsets step by 4 while the mask still steps by 1.
    /// </summary>
    internal override void GenerateNetwork(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (childKeywords[uriLength + pixel] != 0)
        {
          rsrc = rootLine[addressDisposed + 4 * pixel];
          gsrc = rootLine[addressDisposed + 4 * pixel + 1];
          bsrc = rootLine[addressDisposed + 4 * pixel + 2];
          asrc = rootLine[addressDisposed + 4 * pixel + 3];

          if (childKeywords[uriLength + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            r = activeVersion[currentUri + 4 * pixel];
            g = activeVersion[currentUri + 4 * pixel + 1];
            b = activeVersion[currentUri + 4 * pixel + 2];
            a = activeVersion[currentUri + 4 * pixel + 3];

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            // Same darken blend as the int form. The order of the three colour lines does not
            // matter; what matters is that all three come before alpha is overwritten.
            r = (byte)((Math.Min(rsrc * a, r * asrc) + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((Math.Min(gsrc * a, g * asrc) + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            activeVersion[currentUri + 4 * pixel] = r;
            activeVersion[currentUri + 4 * pixel + 1] = g;
            activeVersion[currentUri + 4 * pixel + 2] = b;
            activeVersion[currentUri + 4 * pixel + 3] = a;
          }
        }
      }
    }

    /// <summary>
    /// One packed int colour, unpacked as alpha, red, green, blue from high byte to low, blended
    /// onto four-byte RGBA destination pixels under a per-pixel mask.
    /// </summary>
    internal override void GenerateNetwork(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (addressDisposed[childKeywords + pixel] != 0)
        {
          asrc = (byte)((rootLine >> 24) & 0xff);
          rsrc = (byte)((rootLine >> 16) & 0xff);
          gsrc = (byte)((rootLine >> 8) & 0xff);
          bsrc = (byte)(rootLine & 0xff);

          if (addressDisposed[childKeywords + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            r = activeVersion[currentUri + 4 * pixel];
            g = activeVersion[currentUri + 4 * pixel + 1];
            b = activeVersion[currentUri + 4 * pixel + 2];
            a = activeVersion[currentUri + 4 * pixel + 3];

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((Math.Min(gsrc * a, g * asrc) + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((Math.Min(rsrc * a, r * asrc) + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            activeVersion[currentUri + 4 * pixel] = r;
            activeVersion[currentUri + 4 * pixel + 1] = g;
            activeVersion[currentUri + 4 * pixel + 2] = b;
            activeVersion[currentUri + 4 * pixel + 3] = a;
          }
        }
      }
    }

    /// <summary>
    /// Four-byte RGBA source onto a three-byte RGB destination that has no alpha; the source steps
    /// by 4 and the destination by 3.
    /// </summary>
    internal override void LoadDeployment(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (childKeywords[uriLength + pixel] != 0)
        {
          rsrc = rootLine[addressDisposed + 4 * pixel];
          gsrc = rootLine[addressDisposed + 4 * pixel + 1];
          bsrc = rootLine[addressDisposed + 4 * pixel + 2];
          asrc = rootLine[addressDisposed + 4 * pixel + 3];

          if (childKeywords[uriLength + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            r = activeVersion[currentUri + 3 * pixel];
            g = activeVersion[currentUri + 3 * pixel + 1];
            b = activeVersion[currentUri + 3 * pixel + 2];
            // The destination is taken as fully opaque, which makes oneMinusSourceAlpha 0. The
            // source-only term drops out, so each channel reduces to min(src*255, dst*asrc) +
            // dst*(255 - asrc), then rounded and shifted down by 8 bits.
            a = 0xff;

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            r = (byte)((Math.Min(rsrc * a, r * asrc) + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((Math.Min(gsrc * a, g * asrc) + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            // No alpha is written, since the destination layout has no slot for it.
            activeVersion[currentUri + 3 * pixel] = r;
            activeVersion[currentUri + 3 * pixel + 1] = g;
            activeVersion[currentUri + 3 * pixel + 2] = b;
          }
        }
      }
    }

    /// <summary>
    /// Packed int colour onto a three-byte RGB destination, with the destination taken as opaque as
    /// in the preceding overload.
    /// </summary>
    internal override void LoadDeployment(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (addressDisposed[childKeywords + pixel] != 0)
        {
          asrc = (byte)((rootLine >> 24) & 0xff);
          rsrc = (byte)((rootLine >> 16) & 0xff);
          gsrc = (byte)((rootLine >> 8) & 0xff);
          bsrc = (byte)(rootLine & 0xff);

          if (addressDisposed[childKeywords + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            r = activeVersion[currentUri + 3 * pixel];
            g = activeVersion[currentUri + 3 * pixel + 1];
            b = activeVersion[currentUri + 3 * pixel + 2];
            a = 0xff;

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            r = (byte)((Math.Min(rsrc * a, r * asrc) + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((Math.Min(gsrc * a, g * asrc) + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            activeVersion[currentUri + 3 * pixel] = r;
            activeVersion[currentUri + 3 * pixel + 1] = g;
            activeVersion[currentUri + 3 * pixel + 2] = b;
          }
        }
      }
    }

    /// <summary>
    /// Grey plus alpha source, two bytes per pixel, onto a one-byte grey target taken as opaque.
    /// The grey and the alpha are both scaled by the mask, as every channel is in the colour
    /// overloads.
    /// </summary>
    internal override void EnableVector(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
    {
      byte b;
      byte bsrc, asrc;

      // The target alpha is fixed at 0xff for every pixel, so, as in the RGB overloads, the
      // source-only term is multiplied by zero.
      byte a = 0xff;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (childKeywords[uriLength + pixel] != 0)
        {
          // The source steps by 2, grey first and alpha second, while the destination steps by 1.
          bsrc = rootLine[addressDisposed + 2 * pixel];
          asrc = rootLine[addressDisposed + 2 * pixel + 1];

          if (childKeywords[uriLength + pixel] < 0xff)
          {
            bsrc = (byte)((bsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            b = activeVersion[currentUri + pixel];

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            // Unmasked source grey 50 at alpha 255 over target 200 gives min(12750, 51000) + 0 + 0
            // + 255 = 13005, and 13005 >> 8 = 50.
            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            activeVersion[currentUri + pixel] = b;
          }
        }
      }
    }

    /// <summary>
    /// Solid grey-plus-alpha form: only the low two bytes of rootLine are used, grey in the lowest
    /// byte and alpha in the next.
    /// </summary>
    internal override void EnableVector(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
    {
      byte b;
      byte bsrc, asrc;

      byte a = 0xff;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (addressDisposed[childKeywords + pixel] != 0)
        {
          asrc = (byte)((rootLine >> 8) & 0xff);
          bsrc = (byte)(rootLine & 0xff);

          if (addressDisposed[childKeywords + pixel] < 0xff)
          {
            bsrc = (byte)((bsrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * addressDisposed[childKeywords + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            b = activeVersion[currentUri + pixel];

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            b = (byte)((Math.Min(bsrc * a, b * asrc) + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            activeVersion[currentUri + pixel] = b;
          }
        }
      }
    }
  }
}
