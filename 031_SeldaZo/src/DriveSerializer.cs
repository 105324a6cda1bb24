/*
 * Composites a source onto destination pixels with a per-channel rule. It adds source times
 * destination alpha and destination times source alpha, subtracts twice the product of the two
 * colour values, and adds the uncovered source and destination terms; alpha becomes the union asrc
 * + a - asrc*a/255. Each overload skips pixels whose mask byte is 0, scales the source by a mask
 * below 0xff using (value*mask + 0xff) >> 8, and leaves the destination as it was when the scaled
 * source alpha is 0. The four overloads cover packed int and four-byte RGBA destinations, each
 * with either a per-pixel source array or one packed colour.
 */
namespace SeldaZo
{
  /// <summary>
  /// Holds no fields; every override writes only into the destination array passed to it.
  /// </summary>
  internal class DriveSerializer: BuilderList
  {
    public DriveSerializer()
    {
    }

    /// <summary>
    /// Source and destination are packed ints with alpha in the top byte, read at addressDisposed
    /// and currentUri plus the pixel index. Mask bytes come from childKeywords starting at
    /// uriLength.
    /// </summary>
    internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        if (childKeywords[uriLength + pixel] != 0)
        {
          // Unpacked afresh for each pixel because the mask scaling below overwrites these locals.
          asrc = (byte)((rootLine[addressDisposed + pixel] >> 24) & 0xff);
          rsrc = (byte)((rootLine[addressDisposed + pixel] >> 16) & 0xff);
          gsrc = (byte)((rootLine[addressDisposed + pixel] >> 8) & 0xff);
          bsrc = (byte)(rootLine[addressDisposed + pixel] & 0xff);

          // Scaling all four source channels by the same mask keeps them in step; alpha 255 under
          // mask 64 becomes (16320 + 255) >> 8 = 64.
          if (childKeywords[uriLength + pixel] < 0xff)
          {
            rsrc = (byte)((rsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            gsrc = (byte)((gsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            bsrc = (byte)((bsrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
            asrc = (byte)((asrc * childKeywords[uriLength + pixel] + 0xff) >> 8);
          }

          if (asrc != 0)
          {
            a = (byte)((activeVersion[currentUri + pixel] >> 24) & 0xff);
            r = (byte)((activeVersion[currentUri + pixel] >> 16) & 0xff);
            g = (byte)((activeVersion[currentUri + pixel] >> 8) & 0xff);
            b = (byte)(activeVersion[currentUri + pixel] & 0xff);

            // oneMinusSourceAlpha is 255 minus the destination alpha and weights the source term.
            // oneMinusSourceAlphaTemp is 255 minus the source alpha and weights the destination
            // term.
            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            // Over a black destination (b 0, a 255), source 200 at alpha 255 gives 51000 + 0 - 0 +
            // 0 + 0 + 255 = 51255, and 51255 >> 8 = 200, so the source shows unchanged. The
            // colours come before the alpha line because they read the old destination alpha.
            b = (byte)((bsrc * a + b * asrc - 2 * bsrc * b + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((gsrc * a + g * asrc - 2 * gsrc * g + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((rsrc * a + r * asrc - 2 * rsrc * r + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            // A destination alpha of 255 stays 255 whatever the source alpha: with source alpha
            // 100, 100 + 255 - ((25500 + 255) >> 8) = 100 + 255 - 100 = 255.
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            activeVersion[currentUri + pixel] = (a << 24) + (r << 16) + (g << 8) + b;
          }
        }
      }
    }

    /// <summary>
    /// Solid-colour form: rootLine is one packed colour used for every pixel, and addressDisposed
    /// holds the mask bytes starting at childKeywords.
    /// </summary>
    internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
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
            a = (byte)((activeVersion[currentUri + pixel] >> 24) & 0xff);
            r = (byte)((activeVersion[currentUri + pixel] >> 16) & 0xff);
            g = (byte)((activeVersion[currentUri + pixel] >> 8) & 0xff);
            b = (byte)(activeVersion[currentUri + pixel] & 0xff);

            byte oneMinusSourceAlpha = (byte)(0xff - a);
            byte oneMinusSourceAlphaTemp = (byte)(0xff - asrc);

            b = (byte)((bsrc * a + b * asrc - 2 * bsrc * b + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((gsrc * a + g * asrc - 2 * gsrc * g + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((rsrc * a + r * asrc - 2 * rsrc * r + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            activeVersion[currentUri + pixel] = (a << 24) + (r << 16) + (g << 8) + b;
          }
        }
      }
    }

    /// <summary>
    /// Four bytes per pixel, in red, green, blue, alpha order, for both source and destination.
    /// Pixel offsets step by 4 while the mask steps by 1.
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

            b = (byte)((bsrc * a + b * asrc - 2 * bsrc * b + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((gsrc * a + g * asrc - 2 * gsrc * g + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((rsrc * a + r * asrc - 2 * rsrc * r + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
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
    /// One packed int colour, alpha in the top byte, blended onto four-byte RGBA destination pixels
    /// under a per-pixel mask.
    /// </summary>
    internal override void GenerateNetwork(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
    {
      byte b, g, r, a;
      byte bsrc, gsrc, rsrc, asrc;

      for (int pixel = 0; pixel < valuesLength; pixel++)
      {
        // A zero mask byte skips the pixel, so the colour is unpacked only for masked pixels.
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

            b = (byte)((bsrc * a + b * asrc - 2 * bsrc * b + bsrc * oneMinusSourceAlpha + b * oneMinusSourceAlphaTemp + 0xff) >> 8);
            g = (byte)((gsrc * a + g * asrc - 2 * gsrc * g + gsrc * oneMinusSourceAlpha + g * oneMinusSourceAlphaTemp + 0xff) >> 8);
            r = (byte)((rsrc * a + r * asrc - 2 * rsrc * r + rsrc * oneMinusSourceAlpha + r * oneMinusSourceAlphaTemp + 0xff) >> 8);
            a = (byte)(asrc + a - ((asrc * a + 0xff) >> 8));
            activeVersion[currentUri + 4 * pixel] = r;
            activeVersion[currentUri + 4 * pixel + 1] = g;
            activeVersion[currentUri + 4 * pixel + 2] = b;
            activeVersion[currentUri + 4 * pixel + 3] = a;
          }
        }
      }
    }
  }
}
