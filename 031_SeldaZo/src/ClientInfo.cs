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
    internal class ClientInfo : MenuItemContext
  {
    public ClientInfo()
    {
    }

    /// <summary>
    /// Performs the difference blending operation.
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
      // Difference blend over one row of premultiplied packed pixels, with alpha in the top byte
      // and three colour bytes below it. The unchecked block keeps every Byte cast truncating even
      // when the build turns on overflow checking. A width of zero or less leaves the row
      // unchanged. Each offset plus the width must stay inside its array.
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
            // The source is unpacked inside the loop because the mask step scales these copies in
            // place.
            sa = (Byte)((colorHandle[timerDisposed + i] >> 24) & 0xFF);
            srr = (Byte)((colorHandle[timerDisposed + i] >> 16) & 0xFF);
            srg = (Byte)((colorHandle[timerDisposed + i] >> 8) & 0xFF);
            srb = (Byte)(colorHandle[timerDisposed + i] & 0xFF);

            // maks alpha, if alpha less 100%
            if (activePath[rootHandler + i] != 0xFF)
            {
              // apply premultiplied color
              unchecked
              {
                // Scaling all four channels by the mask keeps the source premultiplied. (x * m +
                // 0xFF) >> 8 stands in for x * m / 255, so 255 at mask 128 gives (32640 + 255) >>
                // 8 = 128. At mask 255 the result equals x for every byte, so skipping that case
                // only saves work.
                srr = (Byte)(((srr * activePath[rootHandler + i]) + 0xFF) >> 8);
                srg = (Byte)(((srg * activePath[rootHandler + i]) + 0xFF) >> 8);
                srb = (Byte)(((srb * activePath[rootHandler + i]) + 0xFF) >> 8);
                sa = (Byte)(((sa * activePath[rootHandler + i]) + 0xFF) >> 8);
              }
            }

            // no reason to process if source alpha equal 0 
            // because no change in value happens.
            if (sa > 0x00)
            {
              // dr takes the destination alpha, and dg, db, sra take the destination colour bytes
              // in the same order as srr, srg, srb.
              dr = (Byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xFF);
              dg = (Byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xFF);
              db = (Byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xFF);
              sra = (Byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

              // Premultiplied difference is Cs + Cb - 2 * min(Cs * Ab, Cb * As) / 255, with dr as
              // Ab and sa as As. Opaque 200 over opaque 100 gives 300 - ((2 * 25500 + 255) >> 8) =
              // 300 - 200 = 100. With no colour byte above its alpha the result fits a byte;
              // otherwise the cast can wrap instead of clamping.
              dg = (Byte)((srr + dg) - ((2 * Math.Min((srr * dr), (dg * sa)) + 0xFF) >> 8));
              db = (Byte)((srg + db) - ((2 * Math.Min((srg * dr), (db * sa)) + 0xFF) >> 8));
              sra = (Byte)((srb + sra) - ((2 * Math.Min((srb * dr), (sra * sa)) + 0xFF) >> 8));
              // This must come after the colour lines, which read the old destination alpha.
              // Result alpha is As + Ab - As * Ab / 255, so 128 over 128 gives 256 - 64 = 192.
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              // The four parts never overlap, so + packs them the same as |. An alpha of 128 or
              // more gives a negative Int32 that still carries the intended bits.
              userDataAvailable[userDataInitialized + i] = ((Int32)dr << 24) + ((Int32)dg << 16) + ((Int32)db << 8) + ((Int32)sra);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the difference blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output 32-bit image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Int32[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      // Same blend with one packed colour instead of a source row. The colour is unpacked again
      // for every pixel because the mask step overwrites the unpacked copies.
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

            // maks alpha, if alpha less 100%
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

            // no reason to process if source alpha equal 0 
            // because no change in value happens.
            if (sa > 0x00)
            {
              dr = (Byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xFF);
              dg = (Byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xFF);
              db = (Byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xFF);
              sra = (Byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

              dg = (Byte)((srr + dg) - ((2 * Math.Min((srr * dr), (dg * sa)) + 0xFF) >> 8));
              db = (Byte)((srg + db) - ((2 * Math.Min((srg * dr), (db * sa)) + 0xFF) >> 8));
              sra = (Byte)((srb + sra) - ((2 * Math.Min((srb * dr), (sra * sa)) + 0xFF) >> 8));
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              userDataAvailable[userDataInitialized + i] = ((Int32)dr << 24) + ((Int32)dg << 16) + ((Int32)db << 8) + ((Int32)sra);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the difference blending operation.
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
            // Byte rows hold four bytes per pixel, three colour bytes and then alpha, in both
            // source and destination.
            srr = colorHandle[timerDisposed + (i * 4)];
            srg = colorHandle[timerDisposed + (i * 4) + 1];
            srb = colorHandle[timerDisposed + (i * 4) + 2];
            sa = colorHandle[timerDisposed + (i * 4) + 3];

            // maks alpha, if alpha less 100%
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

            // no reason to process if source alpha equal 0 
            // because no change in value happens.
            if (sa > 0x00)
            {
              // The fourth byte is the destination alpha. Reading it into dr keeps the formulas
              // the same as in the packed overloads.
              dr = userDataAvailable[userDataInitialized + (4 * i) + 3];
              dg = userDataAvailable[userDataInitialized + (4 * i)];
              db = userDataAvailable[userDataInitialized + (4 * i) + 1];
              sra = userDataAvailable[userDataInitialized + (4 * i) + 2];

              dg = (Byte)((srr + dg) - ((2 * Math.Min((srr * dr), (dg * sa)) + 0xFF) >> 8));
              db = (Byte)((srg + db) - ((2 * Math.Min((srg * dr), (db * sa)) + 0xFF) >> 8));
              sra = (Byte)((srb + sra) - ((2 * Math.Min((srb * dr), (sra * sa)) + 0xFF) >> 8));
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              // Each channel goes back to the byte it was read from, with alpha last at +3.
              userDataAvailable[userDataInitialized + (4 * i)] = dg;
              userDataAvailable[userDataInitialized + (4 * i) + 1] = db;
              userDataAvailable[userDataInitialized + (4 * i) + 2] = sra;
              userDataAvailable[userDataInitialized + (4 * i) + 3] = dr;
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs the difference blending operation.
    /// </summary>
    /// <param name="userDataAvailable">Input/output image data.</param>
    /// <param name="userDataInitialized">Offset in image data.</param>
    /// <param name="valuesAvailable">Width in pixels.</param>
    /// <param name="colorHandle">32-bit color.</param>
    /// <param name="timerDisposed">Alpha mask.</param>
    /// <param name="activePath">Offset in alpha mask.</param>
    internal override void QuoteSymbol(Byte[] userDataAvailable, Int32 userDataInitialized, Int32 valuesAvailable, Int32 colorHandle, Byte[] timerDisposed, Int32 activePath)
    {
      // One packed colour, alpha in its top byte, blended into a four-byte row.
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

            // maks alpha, if alpha less 100%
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

            // no reason to process if source alpha equal 0 
            // because no change in value happens.
            if (sa > 0x00)
            {
              dr = userDataAvailable[userDataInitialized + (4 * i) + 3];
              dg = userDataAvailable[userDataInitialized + (4 * i)];
              db = userDataAvailable[userDataInitialized + (4 * i) + 1];
              sra = userDataAvailable[userDataInitialized + (4 * i) + 2];

              dg = (Byte)((srr + dg) - ((2 * Math.Min((srr * dr), (dg * sa)) + 0xFF) >> 8));
              db = (Byte)((srg + db) - ((2 * Math.Min((srg * dr), (db * sa)) + 0xFF) >> 8));
              sra = (Byte)((srb + sra) - ((2 * Math.Min((srb * dr), (sra * sa)) + 0xFF) >> 8));
              dr = (Byte)((sa + dr) - (((dr * sa) + 0xFF) >> 8));

              userDataAvailable[userDataInitialized + (4 * i)] = dg;
              userDataAvailable[userDataInitialized + (4 * i) + 1] = db;
              userDataAvailable[userDataInitialized + (4 * i) + 2] = sra;
              userDataAvailable[userDataInitialized + (4 * i) + 3] = dr;
            }
          }
        }
      }
    }
  }
}
