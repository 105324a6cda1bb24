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
    internal class TextFile : MenuItemContext
  {
    public TextFile()
    {
    }

    /// <summary>
    /// Performs the hard light blending operation.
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
      // Hard-light blend over one row of premultiplied packed pixels, with alpha in the top byte.
      // A zero mask, or a source alpha that is zero after masking, leaves the destination pixel
      // unchanged. A width of zero or less changes nothing.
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
          if (activePath[rootHandler + i] != 0)
          {
            sa = (Byte)((colorHandle[timerDisposed + i] >> 24) & 0xFF);
            srr = (Byte)((colorHandle[timerDisposed + i] >> 16) & 0xFF);
            srg = (Byte)((colorHandle[timerDisposed + i] >> 8) & 0xFF);
            srb = (Byte)(colorHandle[timerDisposed + i] & 0xFF);

            if (activePath[rootHandler + i] != 0xFF)
            {
              unchecked
              {
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * activePath[rootHandler + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              // dr is the destination alpha; dg, db, sra are its colour bytes.
              dr = (Byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xFF);
              dg = (Byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xFF);
              db = (Byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xFF);
              sra = (Byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              // V is the part of the destination the source leaves uncovered, as B is the part of
              // the source outside the destination. saT2 holds As * Ab for the screen branch.
              Byte V = (Byte)(0xFF - sa);
              Int32 saT2 = sa * dr;

              // For each channel, 2 * Cs < As picks the multiply branch 2 * Cs * Cb; this is the
              // premultiplied form of a source colour below one half. Otherwise the screen branch
              // As * Ab - 2 * (Ab - Cb) * (As - Cs) applies. Both branches add Cs * B + Cb * V.
              // For opaque gray, Cs 50 over Cb 100 gives 10000 >> 8 = 39, and Cs 200 over 100
              // gives (65025 - 2 * 155 * 55 + 255) >> 8 = 188.
              dg = (Byte)((((2 * srr) < sa) ? ((2 * srr * dg) + (srr * B) + (dg * V)) : (saT2 - 2 * (dr - dg) * (sa - srr) + (srr * B) + (dg * V) + 0xFF)) >> 8);
              db = (Byte)((((2 * srg) < sa) ? ((2 * srg * db) + (srg * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srg) + (srg * B) + (db * V) + 0xFF)) >> 8);
              sra = (Byte)((((2 * srb) < sa) ? ((2 * srb * sra) + (srb * B) + (sra * V)) : (saT2 - 2 * (dr - sra) * (sa - srb) + (srb * B) + (sra * V) + 0xFF)) >> 8);
              // This comes last because all three colour lines read the old destination alpha in
              // dr.
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              userDataAvailable[userDataInitialized + i] = ((Int32)dr << 24) + ((Int32)dg << 16) + ((Int32)db << 8) + ((Int32)sra);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the hard light blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 32-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Int32[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      // Same hard light with one packed colour. It is unpacked for each pixel because masking
      // overwrites sa.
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
            sa = (Byte)((colorHandle >> 24) & 0xFF);
            srr = (Byte)((colorHandle >> 16) & 0xFF);
            srg = (Byte)((colorHandle >> 8) & 0xFF);
            srb = (Byte)(colorHandle & 0xFF);

            if (timerDisposed[activePath + i] != 0xFF)
            {
              unchecked
              {
                sa = (Byte)(((sa * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * timerDisposed[activePath + i]) + 0xFF) >> 8);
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
              Int32 saT2 = sa * dr;

              dg = (Byte)((((2 * srr) < sa) ? ((2 * srr * dg) + (srr * B) + (dg * V)) : (saT2 - 2 * (dr - dg) * (sa - srr) + (srr * B) + (dg * V) + 0xFF)) >> 8);
              db = (Byte)((((2 * srg) < sa) ? ((2 * srg * db) + (srg * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srg) + (srg * B) + (db * V) + 0xFF)) >> 8);
              sra = (Byte)((((2 * srb) < sa) ? ((2 * srb * sra) + (srb * B) + (sra * V)) : (saT2 - 2 * (dr - sra) * (sa - srb) + (srb * B) + (sra * V) + 0xFF)) >> 8);
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              userDataAvailable[userDataInitialized + i] = ((Int32)dr << 24) + ((Int32)dg << 16) + ((Int32)db << 8) + ((Int32)sra);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the hard light blending operation.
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

        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (activePath[rootHandler + i] != 0)
          {
            // Each source pixel uses four bytes, three colour bytes then alpha.
            srr = colorHandle[timerDisposed + (i * 4)];
            srg = colorHandle[timerDisposed + (i * 4) + 1];
            srb = colorHandle[timerDisposed + (i * 4) + 2];
            sa = colorHandle[timerDisposed + (i * 4) + 3];

            // < 0xFF and != 0xFF are the same test on a byte.
            if (activePath[rootHandler + i] < 0xFF)
            {
              unchecked
              {
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * activePath[rootHandler + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              // The destination alpha sits at +3 and is read into dr so the formulas match the
              // packed overloads.
              dr = userDataAvailable[userDataInitialized + (i * 4) + 3];
              dg = userDataAvailable[userDataInitialized + (i * 4)];
              db = userDataAvailable[userDataInitialized + (i * 4) + 1];
              sra = userDataAvailable[userDataInitialized + (i * 4) + 2];

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);
              Int32 saT2 = sa * dr;

              dg = (Byte)((((2 * srr) < sa) ? ((2 * srr * dg) + (srr * B) + (dg * V)) : (saT2 - 2 * (dr - dg) * (sa - srr) + (srr * B) + (dg * V) + 0xFF)) >> 8);
              db = (Byte)((((2 * srg) < sa) ? ((2 * srg * db) + (srg * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srg) + (srg * B) + (db * V) + 0xFF)) >> 8);
              sra = (Byte)((((2 * srb) < sa) ? ((2 * srb * sra) + (srb * B) + (sra * V)) : (saT2 - 2 * (dr - sra) * (sa - srb) + (srb * B) + (sra * V) + 0xFF)) >> 8);
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              // Each value is written back to the byte it came from, with alpha last at +3.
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
    /// Performs the hard light blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      // One packed colour, alpha in its top byte, over a four-byte row.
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
            sa = (Byte)((colorHandle >> 24) & 0xFF);
            srr = (Byte)((colorHandle >> 16) & 0xFF);
            srg = (Byte)((colorHandle >> 8) & 0xFF);
            srb = (Byte)(colorHandle & 0xFF);

            if (timerDisposed[activePath + i] < 0xFF)
            {
              unchecked
              {
                sa = (Byte)(((sa * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * timerDisposed[activePath + i]) + 0xFF) >> 8);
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
              Int32 saT2 = sa * dr;

              dg = (Byte)((((2 * srr) < sa) ? ((2 * srr * dg) + (srr * B) + (dg * V)) : (saT2 - 2 * (dr - dg) * (sa - srr) + (srr * B) + (dg * V) + 0xFF)) >> 8);
              db = (Byte)((((2 * srg) < sa) ? ((2 * srg * db) + (srg * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srg) + (srg * B) + (db * V) + 0xFF)) >> 8);
              sra = (Byte)((((2 * srb) < sa) ? ((2 * srb * sra) + (srb * B) + (sra * V)) : (saT2 - 2 * (dr - sra) * (sa - srb) + (srb * B) + (sra * V) + 0xFF)) >> 8);
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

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
    /// Performs the hard light blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 24-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">Source image data.</param>
    /// <param name="timerDisposed">Offset in source data.</param>
    /// <param name="activePath">Alpha mask.</param>
    /// <param name="rootHandler">Offset in alpha mask.</param>
    internal override void SortOutline(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Byte[] colorHandle, Int32 timerDisposed, Byte[] activePath, Int32 rootHandler)
    {
      // Hard light into a three-byte destination that has no alpha. The source still uses four
      // bytes per pixel, so the source index steps by 4 and the destination index by 3.
      unchecked
      {
        // Every destination pixel counts as opaque. With dr at 255, B is zero, so the srr * B
        // terms drop out and saT2 is 255 * As.
        Byte dr = 0xFF;

        Byte sa;
        Byte dg;
        Byte db;

        Byte srr;
        Byte srg;
        Byte srb;
        Byte sra;

        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (activePath[rootHandler + i] != 0)
          {
            srr = colorHandle[timerDisposed + (i * 4)];
            srg = colorHandle[timerDisposed + (i * 4) + 1];
            srb = colorHandle[timerDisposed + (i * 4) + 2];
            sa = colorHandle[timerDisposed + (i * 4) + 3];

            if (activePath[rootHandler + i] < 0xFF)
            {
              unchecked
              {
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * activePath[rootHandler + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              dg = userDataAvailable[userDataInitialized + (i * 3)];
              db = userDataAvailable[userDataInitialized + (i * 3) + 1];
              sra = userDataAvailable[userDataInitialized + (i * 3) + 2];

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);
              Int32 saT2 = sa * dr;

              dg = (Byte)((((2 * srr) < sa) ? ((2 * srr * dg) + (srr * B) + (dg * V)) : (saT2 - 2 * (dr - dg) * (sa - srr) + (srr * B) + (dg * V) + 0xFF)) >> 8);
              db = (Byte)((((2 * srg) < sa) ? ((2 * srg * db) + (srg * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srg) + (srg * B) + (db * V) + 0xFF)) >> 8);
              sra = (Byte)((((2 * srb) < sa) ? ((2 * srb * sra) + (srb * B) + (sra * V)) : (saT2 - 2 * (dr - sra) * (sa - srb) + (srb * B) + (sra * V) + 0xFF)) >> 8);

              // Only the three colour bytes are written, since the destination has no alpha to
              // update.
              userDataAvailable[userDataInitialized + (i * 3)] = dg;
              userDataAvailable[userDataInitialized + (i * 3) + 1] = db;
              userDataAvailable[userDataInitialized + (i * 3) + 2] = sra;
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the hard light blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 24-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void SortOutline(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      // One packed colour, alpha in its top byte, over a three-byte destination treated as opaque.
      unchecked
      {
        Byte dr = 0xFF;

        Byte sa;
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
            // The colour is unpacked for each pixel because masking overwrites sa.
            sa = (Byte)((colorHandle >> 24) & 0xFF);
            srr = (Byte)((colorHandle >> 16) & 0xFF);
            srg = (Byte)((colorHandle >> 8) & 0xFF);
            srb = (Byte)(colorHandle & 0xFF);

            if (timerDisposed[activePath + i] != 0xFF)
            {
              unchecked
              {
                sa = (Byte)(((sa * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * timerDisposed[activePath + i]) + 0xFF) >> 8);
              }
            }

            if (sa > 0x00)
            {
              dg = userDataAvailable[userDataInitialized + (i * 3)];
              db = userDataAvailable[userDataInitialized + (i * 3) + 1];
              sra = userDataAvailable[userDataInitialized + (i * 3) + 2];

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);
              Int32 saT2 = sa * dr;

              dg = (Byte)((((2 * srr) < sa) ? ((2 * srr * dg) + (srr * B) + (dg * V)) : (saT2 - 2 * (dr - dg) * (sa - srr) + (srr * B) + (dg * V) + 0xFF)) >> 8);
              db = (Byte)((((2 * srg) < sa) ? ((2 * srg * db) + (srg * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srg) + (srg * B) + (db * V) + 0xFF)) >> 8);
              sra = (Byte)((((2 * srb) < sa) ? ((2 * srb * sra) + (srb * B) + (sra * V)) : (saT2 - 2 * (dr - sra) * (sa - srb) + (srb * B) + (sra * V) + 0xFF)) >> 8);

              userDataAvailable[userDataInitialized + (i * 3)] = dg;
              userDataAvailable[userDataInitialized + (i * 3) + 1] = db;
              userDataAvailable[userDataInitialized + (i * 3) + 2] = sra;
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the hard light blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 8-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">Source gray and alpha data.</param>
    /// <param name="timerDisposed">Offset in source data.</param>
    /// <param name="activePath">Alpha mask.</param>
    /// <param name="rootHandler">Offset in alpha mask.</param>
    internal override void CloneMenu(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Byte[] colorHandle, Int32 timerDisposed, Byte[] activePath, Int32 rootHandler)
    {
      // Hard light into a one-byte gray destination, treated as opaque through dr = 255. The
      // source holds two bytes per pixel, gray then alpha, so its index steps by 2 and the
      // destination index by 1.
      unchecked
      {
        Byte dr = 0xFF;

        Byte sa;
        Byte db;

        Byte srr;

        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (activePath[rootHandler + i] != 0)
          {
            srr = colorHandle[timerDisposed + (i * 2)];
            sa = colorHandle[timerDisposed + (i * 2) + 1];

            // maks alpha, if alpha less 100%
            if (activePath[rootHandler + i] < 0xFF)
            {
              // mask alpha
              unchecked
              {
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            // no reason to process if source alpha equal 0 
            // because no change in value happens.
            if (sa > 0x00)
            {
              db = userDataAvailable[userDataInitialized + i];

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);
              Int32 saT2 = sa * dr;

              // Gray 100 at alpha 128 over opaque 60 has 2 * 100 >= 128, which picks screen:
              // (32640 - 2 * 195 * 28 + 60 * 127 + 255) >> 8 = 115. That is about 128/255 of the
              // screen result plus 127/255 of the old 60.
              db = (Byte)((((2 * srr) < sa) ? ((2 * srr * db) + (srr * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srr) + (srr * B) + (db * V) + 0xFF)) >> 8);

              userDataAvailable[userDataInitialized + i] = db;
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the hard light blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 8-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">Gray value with alpha in the next byte.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void CloneMenu(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      // Same gray blend with one value: gray in the low byte and alpha in the next. Higher bytes
      // are ignored.
      unchecked
      {
        Byte dr = 0xFF;

        Byte sa;
        Byte db;

        Byte srr;

        for (Int32 i = 0; i < valuesAvailable; i++)
        {
          // get mask and check for transparent
          if (timerDisposed[activePath + i] != 0)
          {
            srr = (Byte)(colorHandle & 0xFF);
            sa = (Byte)((colorHandle >> 8) & 0xFF);

            // maks alpha, if alpha less 100%
            if (timerDisposed[activePath + i] < 0xFF)
            {
              // mask alpha
              unchecked
              {
                sa = (Byte)(((sa * timerDisposed[activePath + i]) + 0xFF) >> 8);
                srr = (Byte)(((srr * timerDisposed[activePath + i]) + 0xFF) >> 8);
              }
            }

            // no reason to process if source alpha equal 0 
            // because no change in value happens.
            if (sa > 0x00)
            {
              db = userDataAvailable[userDataInitialized + i];

              // worth to use simple multimplication in this case
              Byte B = (Byte)(0xFF - dr);
              Byte V = (Byte)(0xFF - sa);
              Int32 saT2 = sa * dr;

              db = (Byte)((((2 * srr) < sa) ? ((2 * srr * db) + (srr * B) + (db * V)) : (saT2 - 2 * (dr - db) * (sa - srr) + (srr * B) + (db * V) + 0xFF)) >> 8);

              userDataAvailable[userDataInitialized + i] = db;
            }
          }
        }
      }
    }
  }
}
