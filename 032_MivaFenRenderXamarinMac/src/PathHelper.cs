/*
 * Blends spans of pixels into a destination buffer in place, using the separable multiply formula
 * Sc·Dc + Sc·(1−Da) + Dc·(1−Sa) in 8-bit fixed point. Here (x·y + 255) >> 8 stands for x·y/255.
 * PathHelper overrides every kernel IconFactory declares and follows the same per-pixel path as
 * DriveStream: check coverage, scale the source alpha, premultiply, combine and write back. The
 * layouts match: packed ARGB ints, RGBA bytes, opaque RGB bytes, opaque one-byte gray, and
 * gray-plus-alpha pairs. In the four ReplaceSelection overloads, a fully transparent destination
 * pixel is replaced by the source instead of being blended.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Has no fields; every override reads and writes only its arguments.
  /// </summary>
  class PathHelper : IconFactory
  {
    public PathHelper()
      : base()
    {

    }

    /// <summary>
    /// Multiplies a packed ARGB source span into a packed ARGB destination, using one coverage byte
    /// per pixel at childManager + i. All three arrays are indexed from their own offsets.
    /// </summary>
    internal override void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      // The byte operands are promoted to int by C# before each multiply, so the sums stay exact
      // until the final (byte) cast.
      byte alpha;
      byte red;
      byte green;
      byte blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;

      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      for (i = 0; i < addressDisposed; i++)
      {
        // Zero coverage leaves the destination untouched, and the source is not read.
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        // Computes (value >> 24) & 0xff, since >> binds tighter than &. The & also drops the sign
        // bits that the arithmetic shift of a negative int brings in.
        src_alpha = (byte)(sessionList[nextOptions + i] >> 24 & 0xff);
        src_red = (byte)(sessionList[nextOptions + i] >> 16 & 0xff);
        src_green = (byte)(sessionList[nextOptions + i] >> 8 & 0xff);
        src_blue = (byte)(sessionList[nextOptions + i] & 0xff);

        if (currentNames[childManager + i] < 0xff)
        {
          // Computes (a·m + 255) >> 8. For example, alpha 255 at coverage 64 gives (16320 + 255)
          // >> 8 = 64.
          src_alpha = (byte)(src_alpha * currentNames[childManager + i] + 0xff >> 8);
        }

        // This is reached only when the source alpha is zero, because the +255 bias keeps any
        // non-zero product at 1 or more.
        if (src_alpha == 0)
        {
          continue;
        }

        // Sc, the premultiplied source. For example, red 255 at alpha 64 gives (16320 + 255) >> 8
        // = 64.
        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        alpha = (byte)(firstGenerator[childData + i] >> 24 & 0xff);
        dst_red = (byte)(firstGenerator[childData + i] >> 16 & 0xff);
        dst_green = (byte)(firstGenerator[childData + i] >> 8 & 0xff);
        dst_blue = (byte)(firstGenerator[childData + i] & 0xff);

        // A transparent destination takes the source directly. The else branch copies the straight
        // source channels and the scaled alpha, not the premultiplied Sc values.
        if (alpha != 0)
        {
          dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
          dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
          dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

          alpha_inverse = (byte)(255 - src_alpha);
          dst_alpha_inverse = (byte)(255 - alpha);

          // Example: source red 128 at alpha 255 over destination red 200 at alpha 255. Sc is 128
          // and Dc is 200, and both leftover terms are 0. The result is (25600 + 255) >> 8 = 100,
          // about 128·200/255.
          dst_red = (byte)(red * dst_red_premult + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
          dst_green = (byte)(green * dst_green_premult + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
          dst_blue = (byte)(blue * dst_blue_premult + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

          // Computes Sa + Da − Sa·Da. For example, 128 over 200 gives 128 + 200 − 100 = 228.
          alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));
        }
        else
        {
          dst_red = src_red;
          dst_green = src_green;
          dst_blue = src_blue;
          alpha = src_alpha;
        }

        // Repacks with alpha back in the top byte. An alpha of 128 or more sets the sign bit,
        // which the & 0xff in every unpacking absorbs.
        firstGenerator[childData + i] = (alpha << 24) | (dst_red << 16) | (dst_green << 8) | dst_blue;
      }
    }

    /// <summary>
    /// Applies one packed ARGB colour to a packed ARGB destination, with coverage bytes at
    /// nextOptions[currentNames + i].
    /// </summary>
    internal override void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha;
      byte red;
      byte green;
      byte blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;

      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      // The channels are the same for every pixel, so they are unpacked once. Alpha is not,
      // because the coverage scaling rewrites it for each pixel.
      src_red = (byte)(sessionList >> 16 & 0xff);
      src_green = (byte)(sessionList >> 8 & 0xff);
      src_blue = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // Taken fresh for each pixel so that the previous pixel's coverage does not carry over.
        src_alpha = (byte)(sessionList >> 24 & 0xff);

        if (nextOptions[currentNames + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * nextOptions[currentNames + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        alpha = (byte)(firstGenerator[childData + i] >> 24 & 0xff);
        dst_red = (byte)(firstGenerator[childData + i] >> 16 & 0xff);
        dst_green = (byte)(firstGenerator[childData + i] >> 8 & 0xff);
        dst_blue = (byte)(firstGenerator[childData + i] & 0xff);

        // Same transparent-destination shortcut as the span overload: the colour's straight
        // channels and scaled alpha are copied.
        if (alpha != 0)
        {
          dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
          dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
          dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

          alpha_inverse = (byte)(255 - src_alpha);
          dst_alpha_inverse = (byte)(255 - alpha);

          dst_red = (byte)(red * dst_red_premult + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
          dst_green = (byte)(green * dst_green_premult + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
          dst_blue = (byte)(blue * dst_blue_premult + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

          alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));
        }
        else
        {
          dst_red = src_red;
          dst_green = src_green;
          dst_blue = src_blue;
          alpha = src_alpha;
        }

        firstGenerator[childData + i] = (alpha << 24) | (dst_red << 16) | (dst_green << 8) | dst_blue;
      }
    }

    /// <summary>
    /// Blends an RGBA byte source span into an RGBA byte destination. Both use four bytes per pixel
    /// in R, G, B, A order at offset + 4·i, and coverage is one byte per pixel.
    /// </summary>
    internal override void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      byte alpha;
      byte red;
      byte green;
      byte blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;

      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      for (i = 0; i < addressDisposed; i++)
      {
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        src_red = sessionList[nextOptions + (4 * i)];
        src_green = sessionList[nextOptions + (4 * i) + 1];
        src_blue = sessionList[nextOptions + (4 * i) + 2];
        src_alpha = sessionList[nextOptions + (4 * i) + 3];

        if (currentNames[childManager + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * currentNames[childManager + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        dst_red = firstGenerator[childData + (4 * i)];
        dst_green = firstGenerator[childData + (4 * i) + 1];
        dst_blue = firstGenerator[childData + (4 * i) + 2];
        alpha = firstGenerator[childData + (4 * i) + 3];

        // Example of the shortcut: a destination pixel of 0, 0, 0, 0 under source 10, 20, 30 at
        // scaled alpha 50 becomes 10, 20, 30, 50.
        if (alpha != 0)
        {
          dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
          dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
          dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

          alpha_inverse = (byte)(255 - src_alpha);
          dst_alpha_inverse = (byte)(255 - alpha);

          // With an opaque destination, Da is 255 and the Sc·(1 − Da) term is zero.
          dst_red = (byte)(red * dst_red_premult + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
          dst_green = (byte)(green * dst_green_premult + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
          dst_blue = (byte)(blue * dst_blue_premult + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

          alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));
        }
        else
        {
          dst_red = src_red;
          dst_green = src_green;
          dst_blue = src_blue;
          alpha = src_alpha;
        }

        // The write offsets mirror the reads: R at +0 through A at +3.
        firstGenerator[childData + (4 * i)] = dst_red;
        firstGenerator[childData + (4 * i) + 1] = dst_green;
        firstGenerator[childData + (4 * i) + 2] = dst_blue;
        firstGenerator[childData + (4 * i) + 3] = alpha;
      }
    }

    /// <summary>
    /// Applies one packed ARGB colour to an RGBA byte destination. The colour's top byte is written
    /// at offset +3.
    /// </summary>
    internal override void ReplaceSelection(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha;
      byte red;
      byte green;
      byte blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;

      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      src_red = (byte)(sessionList >> 16 & 0xff);
      src_green = (byte)(sessionList >> 8 & 0xff);
      src_blue = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // Taken again for each pixel because the coverage step below overwrites it.
        src_alpha = (byte)(sessionList >> 24 & 0xff);

        if (nextOptions[currentNames + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * nextOptions[currentNames + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        dst_red = firstGenerator[childData + (4 * i)];
        dst_green = firstGenerator[childData + (4 * i) + 1];
        dst_blue = firstGenerator[childData + (4 * i) + 2];
        alpha = firstGenerator[childData + (4 * i) + 3];

        if (alpha != 0)
        {
          dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
          dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
          dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

          alpha_inverse = (byte)(255 - src_alpha);
          dst_alpha_inverse = (byte)(255 - alpha);

          dst_red = (byte)(red * dst_red_premult + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
          dst_green = (byte)(green * dst_green_premult + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
          dst_blue = (byte)(blue * dst_blue_premult + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

          alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));
        }
        else
        {
          dst_red = src_red;
          dst_green = src_green;
          dst_blue = src_blue;
          alpha = src_alpha;
        }

        firstGenerator[childData + (4 * i)] = dst_red;
        firstGenerator[childData + (4 * i) + 1] = dst_green;
        firstGenerator[childData + (4 * i) + 2] = dst_blue;
        firstGenerator[childData + (4 * i) + 3] = alpha;
      }
    }

    /// <summary>
    /// Blends an RGBA source span into a three-byte RGB destination that has no alpha channel.
    /// alpha stays at 255, so the destination counts as opaque and no alpha is written.
    /// </summary>
    internal override void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      byte alpha = 255;
      byte red;
      byte green;
      byte blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;
      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      for (i = 0; i < addressDisposed; i++)
      {
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        src_red = sessionList[nextOptions + (4 * i)];
        src_green = sessionList[nextOptions + (4 * i) + 1];
        src_blue = sessionList[nextOptions + (4 * i) + 2];
        src_alpha = sessionList[nextOptions + (4 * i) + 3];

        if (currentNames[childManager + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * currentNames[childManager + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        // The destination stride is 3 and the source stride is 4; coverage is indexed by i alone.
        dst_red = firstGenerator[childData + (3 * i)];
        dst_green = firstGenerator[childData + (3 * i) + 1];
        dst_blue = firstGenerator[childData + (3 * i) + 2];

        // Dc equals the stored channel because the destination is opaque, so no multiply is
        // needed.
        dst_red_premult = dst_red;
        dst_green_premult = dst_green;
        dst_blue_premult = dst_blue;

        alpha_inverse = (byte)(255 - src_alpha);
        // Always 0 here, so the Sc·(1 − Da) term drops out and each channel is (Sc·Dc + Dc·(255 −
        // Sa) + 255) >> 8.
        dst_alpha_inverse = (byte)(255 - alpha);

        // Example: source red 0 at scaled alpha 128 over destination red 200. The sum is 0 + 0 +
        // 200·127 = 25400, giving (25400 + 255) >> 8 = 100, so the destination is half darkened.
        dst_red = (byte)(red * dst_red_premult + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(green * dst_green_premult + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(blue * dst_blue_premult + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + (3 * i)] = dst_red;
        firstGenerator[childData + (3 * i) + 1] = dst_green;
        firstGenerator[childData + (3 * i) + 2] = dst_blue;
      }
    }

    /// <summary>
    /// Applies one packed ARGB colour to the opaque three-byte RGB destination.
    /// </summary>
    internal override void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha = 255;
      byte red;
      byte green;
      byte blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;
      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      // Colour channels are unpacked once, since they do not vary across the span.
      src_red = (byte)(sessionList >> 16 & 0xff);
      src_green = (byte)(sessionList >> 8 & 0xff);
      src_blue = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // Taken again for each pixel because the coverage scaling below overwrites it.
        src_alpha = (byte)(sessionList >> 24 & 0xff);

        if (nextOptions[currentNames + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * nextOptions[currentNames + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        dst_red = firstGenerator[childData + (3 * i)];
        dst_green = firstGenerator[childData + (3 * i) + 1];
        dst_blue = firstGenerator[childData + (3 * i) + 2];

        dst_red_premult = dst_red;
        dst_green_premult = dst_green;
        dst_blue_premult = dst_blue;

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        dst_red = (byte)(red * dst_red_premult + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(green * dst_green_premult + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(blue * dst_blue_premult + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + (3 * i)] = dst_red;
        firstGenerator[childData + (3 * i) + 1] = dst_green;
        firstGenerator[childData + (3 * i) + 2] = dst_blue;
      }
    }

    /// <summary>
    /// Blends a gray-plus-alpha source span into a one-byte gray destination treated as opaque.
    /// Only gray is written.
    /// </summary>
    internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      byte alpha = 255;
      byte src_alpha;
      byte gray;
      byte gray_premult;
      byte dst_gray;
      byte dst_gray_premult;
      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;

      for (i = 0; i < addressDisposed; i++)
      {
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        // The source has two bytes per pixel, gray then alpha; the destination has one byte per
        // pixel.
        gray = sessionList[nextOptions + (2 * i)];
        src_alpha = sessionList[nextOptions + (2 * i) + 1];

        if (currentNames[childManager + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * currentNames[childManager + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        gray_premult = (byte)(gray * src_alpha + 0xff >> 8);
        dst_gray = firstGenerator[childData + i];
        dst_gray_premult = dst_gray;

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);
        // With Da at 255 this is (Sc·Dc + Dc·(255 − Sa) + 255) >> 8. For example, gray 255 at
        // alpha 255 over gray 90 gives (22950 + 255) >> 8 = 90, since multiplying by white keeps
        // the destination.
        dst_gray = (byte)(gray_premult * dst_gray_premult + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + i] = dst_gray;
      }
    }

    /// <summary>
    /// Applies a packed gray colour, with gray in bits 0–7 and alpha in bits 8–15, to the opaque
    /// one-byte gray destination.
    /// </summary>
    internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha = 255;
      byte src_alpha;
      byte gray_premult;
      byte dst_gray;
      byte dst_gray_premult;
      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;

      byte gray;

      gray = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // (sessionList >> 8) & 0xff, taken again for each pixel because the coverage step rewrites
        // it.
        src_alpha = (byte)(sessionList >> 8 & 0xff);

        if (nextOptions[currentNames + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * nextOptions[currentNames + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        gray_premult = (byte)(gray * src_alpha + 0xff >> 8);
        dst_gray = firstGenerator[childData + i];
        dst_gray_premult = dst_gray;

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);
        dst_gray = (byte)(gray_premult * dst_gray_premult + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + i] = dst_gray;
      }
    }

    /// <summary>
    /// Blends a gray-plus-alpha source span into a gray-plus-alpha destination and writes both
    /// bytes. Unlike the ReplaceSelection overloads, it has no shortcut for a transparent
    /// destination.
    /// </summary>
    internal override void PrintTextFile(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      byte alpha;

      int i;
      byte dst_gray;
      byte dst_gray_premult;
      byte alpha_inverse;
      byte dst_alpha_inverse;

      byte gray;
      byte src_alpha;
      byte gray_premult;

      for (i = 0; i < addressDisposed; i++)
      {
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        gray = sessionList[nextOptions + (2 * i)];
        src_alpha = sessionList[nextOptions + (2 * i) + 1];

        if (currentNames[childManager + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * currentNames[childManager + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        gray_premult = (byte)(gray * src_alpha + 0xff >> 8);
        dst_gray = firstGenerator[childData + (2 * i)];
        // The destination alpha is stored per pixel, at offset + 2·i + 1.
        alpha = firstGenerator[childData + (2 * i) + 1];

        // The stored gray is premultiplied by the destination alpha, as in the colour kernels.
        dst_gray_premult = (byte)(dst_gray * alpha + 0xff >> 8);

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        // With destination alpha 0, Dc and both Dc terms are zero, and the result is (Sc·255 +
        // 255) >> 8 = Sc, the premultiplied source gray.
        dst_gray = (byte)(gray_premult * dst_gray_premult + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);
        // Union alpha. For example, source 100 over destination 0 gives 100, so a transparent
        // destination takes the source alpha.
        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        firstGenerator[childData + (2 * i)] = dst_gray;
        firstGenerator[childData + (2 * i) + 1] = alpha;
      }
    }

    /// <summary>
    /// Packed gray colour version of the gray-plus-alpha blend, with gray in bits 0–7 and alpha in
    /// bits 8–15.
    /// </summary>
    internal override void PrintTextFile(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha;

      int i;
      byte dst_gray;
      byte dst_gray_premult;
      byte alpha_inverse;
      byte dst_alpha_inverse;

      byte src_alpha;
      byte gray_premult;

      byte gray;

      // Gray is constant across the span, so it is extracted once, before the loop.
      gray = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // The alpha byte of the packed colour, taken again for each pixel because the coverage
        // scaling rewrites it.
        src_alpha = (byte)(sessionList >> 8 & 0xff);

        if (nextOptions[currentNames + i] < 0xff)
        {
          src_alpha = (byte)(src_alpha * nextOptions[currentNames + i] + 0xff >> 8);
        }

        if (src_alpha == 0)
        {
          continue;
        }

        gray_premult = (byte)(gray * src_alpha + 0xff >> 8);
        dst_gray = firstGenerator[childData + (2 * i)];
        alpha = firstGenerator[childData + (2 * i) + 1];

        dst_gray_premult = (byte)(dst_gray * alpha + 0xff >> 8);

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        // Example: source gray 0 at scaled alpha 255 over gray 200 at alpha 255 gives (0 + 0 + 0 +
        // 255) >> 8 = 0, since multiplying by black gives black.
        dst_gray = (byte)(gray_premult * dst_gray_premult + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);
        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        firstGenerator[childData + (2 * i)] = dst_gray;
        firstGenerator[childData + (2 * i) + 1] = alpha;
      }
    }
  }
}
