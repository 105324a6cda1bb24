/*
 * Implements the exclusion blend as four QuoteSymbol overloads, each blending one row of pixels in
 * place into a destination buffer. Two take the destination as packed Int32 pixels with alpha in
 * the top byte, and two take it as bytes, four per pixel, with alpha in the fourth. Each form
 * comes paired with either a per-pixel source buffer or a single packed color. For every pixel a
 * mask byte decides the work: zero skips it, 255 uses the source as is, and any other value scales
 * all four source components first. All working values are locals, so the overloads can be called
 * in any order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace SeldaZo
{
  /// <summary>
  /// Describes color blend operations.
  /// </summary>
    internal class FormTable : MenuItemContext
  {
    public FormTable()
    {
    }

    /// <summary>
    /// Performs the exclusion blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 32-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">Source 32-bit image data.</param>
    /// <param name="timerDisposed">Offset in source data.</param>
    /// <param name="activePath">Alpha mask.</param>
    /// <param name="rootHandler">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Int32[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32[] colorHandle, Int32 timerDisposed, Byte[] activePath, Int32 rootHandler)
    {
      unchecked
      {
        Byte sa;
        Byte dr;
        Byte dg;
        Byte db;

        Byte srr;
        Byte srg;
        Byte srb;
        Byte sra;

        // valuesAvailable counts pixels, so zero or a negative count leaves the destination
        // untouched; the destination, source and mask are each indexed from their own offset plus
        // i.
        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (activePath[rootHandler + i] != 0)
          {
            // A packed source pixel holds alpha in bits 24-31 and three color channels below it;
            // srr is paired with destination bits 16-23, srg with bits 8-15, and srb with bits
            // 0-7.
            sa = (Byte)((colorHandle[timerDisposed + i] >> 24) & 0xFF);
            srr = (Byte)((colorHandle[timerDisposed + i] >> 16) & 0xFF);
            srg = (Byte)((colorHandle[timerDisposed + i] >> 8) & 0xFF);
            srb = (Byte)(colorHandle[timerDisposed + i] & 0xFF);

            if (activePath[rootHandler + i] != 0xFF)
            {
              // apply premultiplied color
              unchecked
              {
                // Scales by mask/256, rounding up. For example, srr = 200 and mask = 128 give
                // (25600 + 255) >> 8 = 100.
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * activePath[rootHandler + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * activePath[rootHandler + i]) + 0xFF) >> 8);
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            // Because the mask scaling adds 255 before the shift, any sa of 1 or more times a
            // nonzero mask stays at least 1. So this test skips only pixels whose source alpha was
            // 0 to begin with.
            if (sa > 0x00)
            {
              // In the destination, dr holds the alpha from bits 24-31, and dg, db and sra hold
              // the three color channels.
              dr = (Byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xFF);
              dg = (Byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xFF);
              db = (Byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xFF);
              sra = (Byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              // B and V are the uncovered fractions of destination and source. The terms srr*B and
              // dg*V carry each side through where the other is absent.
              Byte V = (Byte)(0xFF - sa);

              // srr*dr + srr*B equals srr*255, and dg*sa + dg*V equals dg*255, so the result is
              // roughly s + d - 2sd/255. With s = 200, d = 100 and both alphas 255, this gives
              // (51000 + 25500 - 40000 + 255) >> 8 = 143.
              dg = (Byte)((srr * dr + dg * sa - 2 * srr * dg + srr * B + dg * V + 0xFF) >> 8);
              db = (Byte)((srg * dr + db * sa - 2 * srg * db + srg * B + db * V + 0xFF) >> 8);
              sra = (Byte)((srb * dr + sra * sa - 2 * srb * sra + srb * B + sra * V + 0xFF) >> 8);
              // dr is updated after the three channels because their formulas need the old
              // destination alpha. The new alpha is the union sa + dr - sa*dr/255; for example, sa
              // = 128 and dr = 200 give 128 + 200 - 100 = 228.
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              // Repacks the pixel in the same bit layout it was read from, and it is written only
              // when sa > 0.
              userDataAvailable[userDataInitialized + i] = ((Int32)dr << 24) + ((Int32)dg << 16) + ((Int32)db << 8) + ((Int32)sra);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the exclusion blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 32-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Int32[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      unchecked
      {
        Byte sa;
        Byte dr;
        Byte dg;
        Byte db;

        Byte srr;
        Byte srg;
        Byte srb;
        Byte sra;

        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (timerDisposed[activePath + i] != 0)
          {
            // The color is unpacked again for every pixel because the mask scaling overwrites
            // these locals, and a value scaled for one pixel must not carry over to the next.
            sa = (Byte)((colorHandle >> 24) & 0xFF);
            srr = (Byte)((colorHandle >> 16) & 0xFF);
            srg = (Byte)((colorHandle >> 8) & 0xFF);
            srb = (Byte)(colorHandle & 0xFF);

            if (timerDisposed[activePath + i] != 0xFF)
            {
              // apply premultiplied color
              unchecked
              {
                srr = (Byte)(((srr * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * timerDisposed[activePath + i]) + 0xFF) >> 8);
                sa = (Byte)(((sa * timerDisposed[activePath + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              dr = (Byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xFF);
              dg = (Byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xFF);
              db = (Byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xFF);
              sra = (Byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);

              // This uses the same exclusion arithmetic as the buffer-source overload. The only
              // difference is that every pixel starts from the same source color.
              dg = (Byte)((srr * dr + dg * sa - 2 * srr * dg + srr * B + dg * V + 0xFF) >> 8);
              db = (Byte)((srg * dr + db * sa - 2 * srg * db + srg * B + db * V + 0xFF) >> 8);
              sra = (Byte)((srb * dr + sra * sa - 2 * srb * sra + srb * B + sra * V + 0xFF) >> 8);
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              userDataAvailable[userDataInitialized + i] = ((Int32)dr << 24) + ((Int32)dg << 16) + ((Int32)db << 8) + ((Int32)sra);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the exclusion blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">Source image data.</param>
    /// <param name="timerDisposed">Offset in source data.</param>
    /// <param name="activePath">Alpha mask.</param>
    /// <param name="rootHandler">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Byte[] colorHandle, Int32 timerDisposed, Byte[] activePath, Int32 rootHandler)
    {
      unchecked
      {
        Byte sa;
        Byte dr;
        Byte dg;
        Byte db;

        Byte srr;
        Byte srg;
        Byte srb;
        Byte sra;

        // Here the image and source offsets count bytes, while the mask offset counts pixels. That
        // is why the image and source indexes step by i * 4 and the mask index steps by i.
        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (activePath[rootHandler + i] != 0)
          {
            // Source bytes 0-2 are color channels and byte 3 is alpha. They are paired with the
            // destination bytes at the same positions.
            srr = colorHandle[timerDisposed + (i * 4)];
            srg = colorHandle[timerDisposed + (i * 4) + 1];
            srb = colorHandle[timerDisposed + (i * 4) + 2];
            sa = colorHandle[timerDisposed + (i * 4) + 3];

            if (activePath[rootHandler + i] < 0xFF)
            {
              // apply premultiplied color
              unchecked
              {
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * activePath[rootHandler + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * activePath[rootHandler + i]) + 0xFF) >> 8);
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              // Destination byte 3 is alpha, so it goes into dr; bytes 0-2 go into dg, db and sra,
              // in that order.
              dr = userDataAvailable[userDataInitialized + (i * 4) + 3];
              dg = userDataAvailable[userDataInitialized + (i * 4)];
              db = userDataAvailable[userDataInitialized + (i * 4) + 1];
              sra = userDataAvailable[userDataInitialized + (i * 4) + 2];

              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);

              dg = (Byte)((srr * dr + dg * sa - 2 * srr * dg + srr * B + dg * V + 0xFF) >> 8);
              db = (Byte)((srg * dr + db * sa - 2 * srg * db + srg * B + db * V + 0xFF) >> 8);
              sra = (Byte)((srb * dr + sra * sa - 2 * srb * sra + srb * B + sra * V + 0xFF) >> 8);
              // This must stay after the three channel lines, which read the old dr as the
              // destination alpha.
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              // Each channel is written back to the byte it was read from, so the byte layout is
              // kept unchanged.
              userDataAvailable[userDataInitialized + (i * 4)] = dg;
              userDataAvailable[userDataInitialized + (i * 4) + 1] = db;
              userDataAvailable[userDataInitialized + (i * 4) + 2] = sra;
              userDataAvailable[userDataInitialized + (i * 4) + 3] = dr;
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the exclusion blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      unchecked
      {
        Byte sa;
        Byte dr;
        Byte dg;
        Byte db;

        Byte srr;
        Byte srg;
        Byte srb;
        Byte sra;

        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (timerDisposed[activePath + i] != 0)
          {
            // The packed color supplies alpha from bits 24-31. Bits 16-23 go to destination byte
            // 0, bits 8-15 to byte 1, and bits 0-7 to byte 2.
            sa = (Byte)((colorHandle >> 24) & 0xFF);
            srr = (Byte)((colorHandle >> 16) & 0xFF);
            srg = (Byte)((colorHandle >> 8) & 0xFF);
            srb = (Byte)(colorHandle & 0xFF);

            // For a byte-sized mask this is the same test as != 0xFF used elsewhere: only values
            // 1-254 reach the scaling.
            if (timerDisposed[activePath + i] < 0xFF)
            {
              // apply premultiplied color
              unchecked
              {
                srr = (Byte)(((srr * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * timerDisposed[activePath + i]) + 0xFF) >> 8);
                sa = (Byte)(((sa * timerDisposed[activePath + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              dr = userDataAvailable[userDataInitialized + (i * 4) + 3];
              dg = userDataAvailable[userDataInitialized + (i * 4)];
              db = userDataAvailable[userDataInitialized + (i * 4) + 1];
              sra = userDataAvailable[userDataInitialized + (i * 4) + 2];

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);

              // Results are cast to Byte inside unchecked, so any intermediate above 255 is
              // truncated to its low byte instead of raising an overflow.
              dg = (Byte)((srr * dr + dg * sa - 2 * srr * dg + srr * B + dg * V + 0xFF) >> 8);
              db = (Byte)((srg * dr + db * sa - 2 * srg * db + srg * B + db * V + 0xFF) >> 8);
              sra = (Byte)((srb * dr + sra * sa - 2 * srb * sra + srb * B + sra * V + 0xFF) >> 8);
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              // Pixels skipped by a zero mask or zero source alpha are never written, and their
              // bytes keep their old values.
              userDataAvailable[userDataInitialized + (i * 4)] = dg;
              userDataAvailable[userDataInitialized + (i * 4) + 1] = db;
              userDataAvailable[userDataInitialized + (i * 4) + 2] = sra;
              userDataAvailable[userDataInitialized + (i * 4) + 3] = dr;
            }
          }
        }
      }
    }
  }
}
