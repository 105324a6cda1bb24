/*
 * Blends spans of pixels into a destination buffer in place, using the separable lighten formula
 * max(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa) in 8-bit fixed point. DriveStream overrides every
 * kernel that IconFactory declares, and each kernel follows the same path for each of
 * addressDisposed pixels. It reads a coverage byte and skips the pixel when that byte is zero. It
 * then scales the source alpha by the coverage and skips the pixel if the result is zero.
 * Otherwise it premultiplies the source and destination, combines them, and writes the result
 * back. The overloads differ only in pixel layout: packed 32-bit ARGB, four-byte RGBA, three-byte
 * opaque RGB, one-byte opaque gray, and two-byte gray-plus-alpha. Each layout comes as a
 * source-span variant and a single-packed-colour variant.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Has no fields, so the overrides read and change nothing but their arguments, and only the
  /// first array is ever written.
  /// </summary>
  class DriveStream : IconFactory
  {
    public DriveStream()
      : base()
    {

    }

    /// <summary>
    /// Blends a span of packed ARGB source ints (alpha in bits 24–31, then red, green, blue) into a
    /// packed ARGB destination that starts at childData. The source pixel is
    /// sessionList[nextOptions + i] and its coverage is currentNames[childManager + i], for i from
    /// 0 to addressDisposed − 1. The coverage array is read for every i. The source and destination
    /// are read only where coverage is non-zero. An index past an array's end throws
    /// IndexOutOfRangeException.
    /// </summary>
    internal override void ReplaceSelection(int[] firstGenerator, int childData, int addressDisposed, int[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      // Every byte·byte product below is promoted to int by C#, so the intermediate sums cannot
      // overflow before the (byte) casts.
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

      // An addressDisposed of zero or less runs no iteration and leaves the destination unchanged.
      for (i = 0; i < addressDisposed; i++)
      {
        // Zero coverage leaves the destination pixel exactly as it was, without reading the source
        // or the destination.
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        // Here >> binds tighter than &, so this is (value >> 24) & 0xff. The & also strips the
        // sign bits that the arithmetic shift brings in when the int is negative, that is, when
        // alpha is 128 or more.
        src_alpha = (byte)(sessionList[nextOptions + i] >> 24 & 0xff);
        src_red = (byte)(sessionList[nextOptions + i] >> 16 & 0xff);
        src_green = (byte)(sessionList[nextOptions + i] >> 8 & 0xff);
        src_blue = (byte)(sessionList[nextOptions + i] & 0xff);

        // (a·255 + 255) >> 8 equals a for every byte a, so skipping the multiply at full coverage
        // saves work without changing the result.
        if (currentNames[childManager + i] < 0xff)
        {
          // Addition binds tighter than >>, so this is (a·m + 255) >> 8, which approximates
          // a·m/255. For example, alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
          src_alpha = (byte)(src_alpha * currentNames[childManager + i] + 0xff >> 8);
        }

        // Because of the +255 bias, any non-zero product gives at least 1, so this is zero only
        // when the source alpha itself is zero. For example, alpha 1 at coverage 1 gives (1 + 255)
        // >> 8 = 1.
        if (src_alpha == 0)
        {
          continue;
        }

        // Computes the premultiplied source channels, Sc in the formula. For example, red 200 at
        // alpha 100 gives (20000 + 255) >> 8 = 79.
        red = (byte)(src_red * src_alpha + 0xff >> 8);
        green = (byte)(src_green * src_alpha + 0xff >> 8);
        blue = (byte)(src_blue * src_alpha + 0xff >> 8);

        // Reads the destination as straight colour plus its own alpha; the lines after it
        // premultiply these channels to get Dc.
        alpha = (byte)(firstGenerator[childData + i] >> 24 & 0xff);
        dst_red = (byte)(firstGenerator[childData + i] >> 16 & 0xff);
        dst_green = (byte)(firstGenerator[childData + i] >> 8 & 0xff);
        dst_blue = (byte)(firstGenerator[childData + i] & 0xff);

        dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
        dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
        dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

        // Holds 1 − Da and 1 − Sa on the 0..255 scale.
        dst_alpha_inverse = (byte)(0xff - alpha);
        alpha_inverse = (byte)(0xff - src_alpha);

        // Worked example with an opaque destination of red 150 and a source of red 200 at scaled
        // alpha 128. Sc is 100 and Dc is 150. max(100·255, 150·128) = 25500, plus 0 plus 150·127 =
        // 19050, so (44550 + 255) >> 8 = 175, close to the exact 200·0.502 + 150·0.498.
        dst_red = (byte)(Math.Max(red * alpha, dst_red_premult * src_alpha) + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(Math.Max(green * alpha, dst_green_premult * src_alpha) + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(Math.Max(blue * alpha, dst_blue_premult * src_alpha) + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        // Computes the union of the two alphas, Sa + Da − Sa·Da. For example, 128 and 128 give 128
        // + 128 − 64 = 192. A scaled source alpha of 255 always yields 255.
        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));


        // Writes the blended channels exactly as computed, with no division by the new alpha, and
        // puts alpha back in the top byte.
        firstGenerator[childData + i] = (alpha << 24) | (dst_red << 16) | (dst_green << 8) | dst_blue;
      }
    }

    /// <summary>
    /// Applies the same lighten blend with one packed ARGB colour in sessionList as the source. The
    /// coverage for pixel i is nextOptions[currentNames + i].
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

      // The colour channels are the same for every pixel, so they are unpacked once, before the
      // loop.
      src_red = (byte)(sessionList >> 16 & 0xff);
      src_green = (byte)(sessionList >> 8 & 0xff);
      src_blue = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // Alpha is extracted again for each pixel because the coverage step below overwrites
        // src_alpha. Extracting it once would compound the scaling from pixel to pixel.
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

        dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
        dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
        dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

        dst_alpha_inverse = (byte)(0xff - alpha);
        alpha_inverse = (byte)(0xff - src_alpha);

        // With a fully transparent destination (alpha 0), Dc and the max term are both zero. Each
        // channel then becomes (Sc·255 + 255) >> 8 = Sc, and the pixel becomes the premultiplied
        // source with alpha Sa.
        dst_red = (byte)(Math.Max(red * alpha, dst_red_premult * src_alpha) + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(Math.Max(green * alpha, dst_green_premult * src_alpha) + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(Math.Max(blue * alpha, dst_blue_premult * src_alpha) + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        firstGenerator[childData + i] = (alpha << 24) | (dst_red << 16) | (dst_green << 8) | dst_blue;
      }
    }

    /// <summary>
    /// Byte-array variant: source and destination hold four bytes per pixel in R, G, B, A order at
    /// offset + 4·i. Coverage stays at one byte per pixel, at childManager + i. Both pixel arrays
    /// need 4·addressDisposed bytes past their offsets.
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

        // Red comes first and alpha last here, unlike the packed-int overloads, which keep alpha
        // in the top byte.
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
        // The destination alpha is the fourth byte of each pixel and feeds both the
        // premultiplication and the alpha union below.
        alpha = firstGenerator[childData + (4 * i) + 3];

        dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
        dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
        dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

        dst_alpha_inverse = (byte)(0xff - alpha);
        alpha_inverse = (byte)(0xff - src_alpha);

        dst_red = (byte)(Math.Max(red * alpha, dst_red_premult * src_alpha) + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(Math.Max(green * alpha, dst_green_premult * src_alpha) + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(Math.Max(blue * alpha, dst_blue_premult * src_alpha) + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        // The write offsets +0 to +3 mirror the read order above: R, G, B, A.
        firstGenerator[childData + (4 * i)] = dst_red;
        firstGenerator[childData + (4 * i) + 1] = dst_green;
        firstGenerator[childData + (4 * i) + 2] = dst_blue;
        firstGenerator[childData + (4 * i) + 3] = alpha;
      }
    }

    /// <summary>
    /// Applies one packed ARGB colour to a four-byte RGBA destination. The colour arrives packed
    /// but the destination is byte-ordered, so the colour's top byte ends up at offset +3.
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

        // Read again for each pixel, as in the packed-int colour overload, because the coverage
        // step rewrites it.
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

        dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
        dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
        dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

        dst_alpha_inverse = (byte)(0xff - alpha);
        alpha_inverse = (byte)(0xff - src_alpha);

        dst_red = (byte)(Math.Max(red * alpha, dst_red_premult * src_alpha) + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(Math.Max(green * alpha, dst_green_premult * src_alpha) + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(Math.Max(blue * alpha, dst_blue_premult * src_alpha) + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        firstGenerator[childData + (4 * i)] = dst_red;
        firstGenerator[childData + (4 * i) + 1] = dst_green;
        firstGenerator[childData + (4 * i) + 2] = dst_blue;
        firstGenerator[childData + (4 * i) + 3] = alpha;
      }
    }

    /// <summary>
    /// Blends a four-byte RGBA source span into a three-byte RGB destination that has no alpha
    /// channel. alpha stays at 255 for the whole call, so the destination counts as opaque and no
    /// alpha byte is written.
    /// </summary>
    internal override void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      byte alpha = 255;
      byte red;
      byte green;
      byte blue;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;

      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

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

        // The destination stride is 3 while the source stride is 4; the coverage index uses
        // neither.
        dst_red = firstGenerator[childData + (3 * i)];
        dst_green = firstGenerator[childData + (3 * i) + 1];
        dst_blue = firstGenerator[childData + (3 * i) + 2];

        // With alpha fixed at 255, (d·255 + 255) >> 8 equals d for every byte d, so these values
        // equal the stored channels.
        dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
        dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
        dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

        // dst_alpha_inverse is always 0 here, so the Sc·(1 − Da) term vanishes and each channel is
        // max(Sc·255, Dc·Sa) + Dc·(255 − Sa).
        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        // Example: source red 40 at scaled alpha 255 over destination red 200. Sc is 40 and
        // max(10200, 51000) = 51000, so (51000 + 255) >> 8 = 200, and the lighter destination
        // value is kept.
        dst_red = (byte)(Math.Max(red * alpha, dst_red_premult * src_alpha) + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(Math.Max(green * alpha, dst_green_premult * src_alpha) + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(Math.Max(blue * alpha, dst_blue_premult * src_alpha) + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + (3 * i)] = dst_red;
        firstGenerator[childData + (3 * i) + 1] = dst_green;
        firstGenerator[childData + (3 * i) + 2] = dst_blue;
      }
    }

    /// <summary>
    /// Applies one packed ARGB colour to the opaque three-byte RGB destination. The colour's top
    /// byte is its alpha, taken again for each pixel.
    /// </summary>
    internal override void OpenDrive(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha = 255;
      byte red;
      byte green;
      byte blue;

      byte src_alpha;
      byte src_red;
      byte src_green;
      byte src_blue;

      byte alpha_inverse;
      byte dst_alpha_inverse;

      int i;
      byte dst_red;
      byte dst_green;
      byte dst_blue;

      byte dst_red_premult;
      byte dst_green_premult;
      byte dst_blue_premult;

      src_red = (byte)(sessionList >> 16 & 0xff);
      src_green = (byte)(sessionList >> 8 & 0xff);
      src_blue = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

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

        dst_red_premult = (byte)(dst_red * alpha + 0xff >> 8);
        dst_green_premult = (byte)(dst_green * alpha + 0xff >> 8);
        dst_blue_premult = (byte)(dst_blue * alpha + 0xff >> 8);

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        dst_red = (byte)(Math.Max(red * alpha, dst_red_premult * src_alpha) + red * dst_alpha_inverse + dst_red_premult * alpha_inverse + 0xff >> 8);
        dst_green = (byte)(Math.Max(green * alpha, dst_green_premult * src_alpha) + green * dst_alpha_inverse + dst_green_premult * alpha_inverse + 0xff >> 8);
        dst_blue = (byte)(Math.Max(blue * alpha, dst_blue_premult * src_alpha) + blue * dst_alpha_inverse + dst_blue_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + (3 * i)] = dst_red;
        firstGenerator[childData + (3 * i) + 1] = dst_green;
        firstGenerator[childData + (3 * i) + 2] = dst_blue;
      }
    }

    /// <summary>
    /// Blends a two-byte gray-plus-alpha source span into a one-byte gray destination treated as
    /// opaque (alpha fixed at 255). Only the gray byte is written back.
    /// </summary>
    internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, byte[] sessionList, int nextOptions, byte[] currentNames, int childManager)
    {
      byte alpha = 255;
      int i;
      byte gray;
      byte src_alpha;
      byte gray_premult;
      byte dst_gray;
      byte dst_gray_premult;
      byte alpha_inverse;
      byte dst_alpha_inverse;

      for (i = 0; i < addressDisposed; i++)
      {
        if (currentNames[childManager + i] == 0)
        {
          continue;
        }

        // Each source pixel is gray then alpha, at offset + 2·i, while the destination advances
        // one byte per pixel.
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
        // Multiplying by the fixed 255 returns dst_gray unchanged, for the same reason as in the
        // RGB kernels.
        dst_gray_premult = (byte)(dst_gray * alpha + 0xff >> 8);

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        // Example: source gray 255 at alpha 128 over gray 100. Sc is 128 and max(32640, 12800) =
        // 32640. Adding 100·127 = 12700 gives (45340 + 255) >> 8 = 178.
        dst_gray = (byte)(Math.Max(gray_premult * alpha, dst_gray_premult * src_alpha) + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + i] = dst_gray;
      }
    }

    /// <summary>
    /// Packed gray colour: gray sits in bits 0–7 and alpha in bits 8–15. Bits above 15 are ignored
    /// by both extractions.
    /// </summary>
    internal override void RegisterOutline(byte[] firstGenerator, int childData, int addressDisposed, int sessionList, byte[] nextOptions, int currentNames)
    {
      byte alpha = 255;
      int i;
      byte src_alpha;
      byte gray_premult;
      byte dst_gray;
      byte dst_gray_premult;
      byte alpha_inverse;
      byte dst_alpha_inverse;

      byte gray;

      gray = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

        // Computes (sessionList >> 8) & 0xff, the alpha byte. It is taken again for each pixel
        // because the coverage scaling overwrites it.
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
        dst_gray_premult = (byte)(dst_gray * alpha + 0xff >> 8);

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        dst_gray = (byte)(Math.Max(gray_premult * alpha, dst_gray_premult * src_alpha) + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);

        firstGenerator[childData + i] = dst_gray;
      }
    }

    /// <summary>
    /// Blends a gray-plus-alpha source span into a gray-plus-alpha destination, two bytes per pixel
    /// on both sides. It writes both the blended gray and the union alpha.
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
        // Unlike RegisterOutline, the destination alpha comes from the pixel. At alpha 0 the gray
        // becomes (Sc·255 + 255) >> 8 = Sc, so the source shows through.
        alpha = firstGenerator[childData + (2 * i) + 1];
        dst_gray_premult = (byte)(dst_gray * alpha + 0xff >> 8);

        alpha_inverse = (byte)(255 - src_alpha);
        dst_alpha_inverse = (byte)(255 - alpha);

        dst_gray = (byte)(Math.Max(gray_premult * alpha, dst_gray_premult * src_alpha) + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);
        // Example: source alpha 64 over destination alpha 255 gives 64 + 255 − 64 = 255, so an
        // opaque destination stays opaque.
        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        firstGenerator[childData + (2 * i)] = dst_gray;
        firstGenerator[childData + (2 * i) + 1] = alpha;
      }
    }

    /// <summary>
    /// Packed gray colour version of the gray-plus-alpha blend, with sessionList laid out as in the
    /// packed RegisterOutline overload.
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

      // Gray does not change across the span, so it is extracted once, before the loop.
      gray = (byte)(sessionList & 0xff);

      for (i = 0; i < addressDisposed; i++)
      {
        if (nextOptions[currentNames + i] == 0)
        {
          continue;
        }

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

        dst_gray = (byte)(Math.Max(gray_premult * alpha, dst_gray_premult * src_alpha) + gray_premult * dst_alpha_inverse + dst_gray_premult * alpha_inverse + 0xff >> 8);
        alpha = (byte)(src_alpha + alpha - (src_alpha * alpha + 0xff >> 8));

        firstGenerator[childData + (2 * i)] = dst_gray;
        firstGenerator[childData + (2 * i) + 1] = alpha;
      }
    }
  }
}
