/*
 * Blends source pixels into a destination span under a per-pixel coverage mask, using the
 * color-dodge formula in its premultiplied form. Where a channel's source and destination terms
 * together reach source alpha times destination alpha, the channel saturates; otherwise the
 * destination is divided by one minus source over source alpha. The overloads cover four pixel
 * layouts: packed alpha-red-green-blue ints, four-byte red-green-blue-alpha runs, opaque
 * three-byte red-green-blue runs, and one-byte single-channel runs. Each layout is fed from either
 * a source array or one solid color. The mask scales only the source alpha, and a pixel whose mask
 * byte or scaled alpha is zero is left untouched.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Holds no state: every method works only on its arguments and writes into dest in place.
  /// </summary>
  internal class ComponentLayout : DeploymentScope
  {
    public ComponentLayout() : base() { }

    /// <summary>
    /// Packed-int version: src and dest are indexed one int per pixel from their offsets, and the
    /// mask holds one byte per pixel; a width of zero or less writes nothing.
    /// </summary>
    internal override void BatchBuildMenu(int[] dest, int destOffset, int width, int[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invSrc;
      int drca, dgca, dbca;
      int sra, sga, sba;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        // A mask byte of 0 means no coverage, so this destination pixel is kept exactly as it is.
        if (mask[maskOffset + i] != 0)
        {
          // The right shift is arithmetic, so an alpha of 128 or more brings sign bits down with
          // it; the & 0xFF is what recovers the plain byte.
          sa = (byte)((src[srcOffset + i] >> 24) & 0xFF);
          sr = (byte)((src[srcOffset + i] >> 16) & 0xFF);
          sg = (byte)((src[srcOffset + i] >> 8) & 0xFF);
          sb = (byte)((src[srcOffset + i]) & 0xFF);

          // Full coverage (255) skips the scaling so alpha stays exact; partial coverage rounds
          // up, so alpha 255 with mask 128 gives (32640 + 255) >> 8 = 128.
          if (mask[maskOffset + i] < 0xFF)
          {
            // Only alpha is scaled here; the three color channels keep their full values.
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          // A nonzero alpha times a nonzero mask is at least 1, and the round-up turns that into
          // at least 1, so this skip happens only when the source alpha itself is 0.
          if (sa != 0)
          {
            da = (byte)((dest[destOffset + i] >> 24) & 0xFF);
            dr = (byte)((dest[destOffset + i] >> 16) & 0xFF);
            dg = (byte)((dest[destOffset + i] >> 8) & 0xFF);
            db = (byte)((dest[destOffset + i]) & 0xFF);

            // Despite its name, invSa holds 255 minus the destination alpha, while invSrc holds
            // 255 minus the source alpha.
            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            // Destination channels weighted by source alpha and, below, source channels weighted
            // by destination alpha; their sum decides which branch of the blend each channel
            // takes.
            drca = dr * sa;
            dgca = dg * sa;
            dbca = db * sa;

            sra = sr * da;
            sga = sg * da;
            sba = sb * da;

            // sa_mul is the full-overlap alpha on the same 0..65025 scale as the products above.
            sa_mul = sa * da;

            // Saturating branch: sa = da = 255, sr = 200 and dr = 100 give 51000 + 25500 = 76500
            // >= 65025, so the result is (65025 + 255) >> 8 = 255. Dodge branch: sr = 100 and dr =
            // 50 give 38250 < 65025, so the result is 12750 / (255 - 25600 / 255) = 12750 / 155 =
            // 82, plus the uncovered terms, here (0 + 0 + 255) >> 8 = 0.
            dr = (byte)((sra + drca) >= sa_mul ? (sa_mul + sr * invSa + dr * invSrc + 0xFF) >> 8 : drca / (0xff - ((sr << 8) / sa)) + ((sr * invSa + dr * invSrc + 0xFF) >> 8));
            dg = (byte)((sga + dgca) >= sa_mul ? (sa_mul + sg * invSa + dg * invSrc + 0xFF) >> 8 : dgca / (0xff - ((sg << 8) / sa)) + ((sg * invSa + dg * invSrc + 0xFF) >> 8));
            db = (byte)((sba + dbca) >= sa_mul ? (sa_mul + sb * invSa + db * invSrc + 0xFF) >> 8 : dbca / (0xff - ((sb << 8) / sa)) + ((sb * invSa + db * invSrc + 0xFF) >> 8));

            // This must follow the three channel lines, which read the original da. It forms the
            // source-over alpha union: sa = da = 128 give 128 + 128 - ((16384 + 255) >> 8) = 192.
            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

            // Repacks the pixel as alpha, red, green, blue from the high byte down; an alpha of
            // 128 or more lands in the sign bit, which the masked reads above undo.
            dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
          }
        }
      }
    }
    /// <summary>
    /// Same blend, but with one solid color, packed alpha-red-green-blue like the int pixels, in
    /// place of a source array.
    /// </summary>
    internal override void BatchBuildMenu(int[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invSrc;
      int drca, dgca, dbca;
      int sra, sga, sba;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          // The color is unpacked again for every pixel because the mask step overwrites sa;
          // unpacking it once before the loop would carry one pixel's scaled alpha into the next.
          sa = (byte)((color >> 24) & 0xFF);
          sr = (byte)((color >> 16) & 0xFF);
          sg = (byte)((color >> 8) & 0xFF);
          sb = (byte)((color) & 0xFF);

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            da = (byte)((dest[destOffset + i] >> 24) & 0xFF);
            dr = (byte)((dest[destOffset + i] >> 16) & 0xFF);
            dg = (byte)((dest[destOffset + i] >> 8) & 0xFF);
            db = (byte)((dest[destOffset + i]) & 0xFF);

            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            drca = dr * sa;
            dgca = dg * sa;
            dbca = db * sa;

            sra = sr * da;
            sga = sg * da;
            sba = sb * da;

            sa_mul = sa * da;

            dr = (byte)((sra + drca) >= sa_mul ? (sa_mul + sr * invSa + dr * invSrc + 0xFF) >> 8 : drca / (0xff - ((sr << 8) / sa)) + ((sr * invSa + dr * invSrc + 0xFF) >> 8));
            dg = (byte)((sga + dgca) >= sa_mul ? (sa_mul + sg * invSa + dg * invSrc + 0xFF) >> 8 : dgca / (0xff - ((sg << 8) / sa)) + ((sg * invSa + dg * invSrc + 0xFF) >> 8));
            db = (byte)((sba + dbca) >= sa_mul ? (sa_mul + sb * invSa + db * invSrc + 0xFF) >> 8 : dbca / (0xff - ((sb << 8) / sa)) + ((sb * invSa + db * invSrc + 0xFF) >> 8));

            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

            dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
          }
        }
      }
    }
    /// <summary>
    /// Byte version: both buffers hold four bytes per pixel in red, green, blue, alpha order, so
    /// pixel i starts at offset + i * 4; the mask still holds one byte per pixel.
    /// </summary>
    internal override void BatchBuildMenu(byte[] dest, int destOffset, int width, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invSrc;
      int drca, dgca, dbca;
      int sra, sga, sba;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          sr = src[srcOffset + (i << 2)];
          sg = src[srcOffset + (i << 2) + 1];
          sb = src[srcOffset + (i << 2) + 2];
          sa = src[srcOffset + (i << 2) + 3];

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + (i << 2)];
            dg = dest[destOffset + (i << 2) + 1];
            db = dest[destOffset + (i << 2) + 2];
            da = dest[destOffset + (i << 2) + 3];

            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            drca = dr * sa;
            dgca = dg * sa;
            dbca = db * sa;

            sra = sr * da;
            sga = sg * da;
            sba = sb * da;

            sa_mul = sa * da;

            dr = (byte)((sra + drca) >= sa_mul ? (sa_mul + sr * invSa + dr * invSrc + 0xFF) >> 8 : drca / (0xff - ((sr << 8) / sa)) + ((sr * invSa + dr * invSrc + 0xFF) >> 8));
            dg = (byte)((sga + dgca) >= sa_mul ? (sa_mul + sg * invSa + dg * invSrc + 0xFF) >> 8 : dgca / (0xff - ((sg << 8) / sa)) + ((sg * invSa + dg * invSrc + 0xFF) >> 8));
            db = (byte)((sba + dbca) >= sa_mul ? (sa_mul + sb * invSa + db * invSrc + 0xFF) >> 8 : dbca / (0xff - ((sb << 8) / sa)) + ((sb * invSa + db * invSrc + 0xFF) >> 8));

            // da is replaced only after all three channels have used its original value.
            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

            // Written back in the same red, green, blue, alpha byte order it was read in.
            dest[destOffset + (i << 2)] = dr;
            dest[destOffset + (i << 2) + 1] = dg;
            dest[destOffset + (i << 2) + 2] = db;
            dest[destOffset + (i << 2) + 3] = da;
          }
        }
      }
    }
    /// <summary>
    /// Solid-color fill into four-byte pixels: the color int is unpacked from its
    /// alpha-red-green-blue bit layout, then stored in the buffer's red-green-blue-alpha byte
    /// order.
    /// </summary>
    internal override void BatchBuildMenu(byte[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invSrc;
      int drca, dgca, dbca;
      int sra, sga, sba;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          sa = (byte)((color >> 24) & 0xFF);
          sr = (byte)((color >> 16) & 0xFF);
          sg = (byte)((color >> 8) & 0xFF);
          sb = (byte)((color) & 0xFF);

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + (i << 2)];
            dg = dest[destOffset + (i << 2) + 1];
            db = dest[destOffset + (i << 2) + 2];
            da = dest[destOffset + (i << 2) + 3];

            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            drca = dr * sa;
            dgca = dg * sa;
            dbca = db * sa;

            sra = sr * da;
            sga = sg * da;
            sba = sb * da;

            sa_mul = sa * da;

            dr = (byte)((sra + drca) >= sa_mul ? (sa_mul + sr * invSa + dr * invSrc + 0xFF) >> 8 : drca / (0xff - ((sr << 8) / sa)) + ((sr * invSa + dr * invSrc + 0xFF) >> 8));
            dg = (byte)((sga + dgca) >= sa_mul ? (sa_mul + sg * invSa + dg * invSrc + 0xFF) >> 8 : dgca / (0xff - ((sg << 8) / sa)) + ((sg * invSa + dg * invSrc + 0xFF) >> 8));
            db = (byte)((sba + dbca) >= sa_mul ? (sa_mul + sb * invSa + db * invSrc + 0xFF) >> 8 : dbca / (0xff - ((sb << 8) / sa)) + ((sb * invSa + db * invSrc + 0xFF) >> 8));

            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

            dest[destOffset + (i << 2)] = dr;
            dest[destOffset + (i << 2) + 1] = dg;
            dest[destOffset + (i << 2) + 2] = db;
            dest[destOffset + (i << 2) + 3] = da;
          }
        }
      }
    }
    /// <summary>
    /// Three-byte red-green-blue destination with no alpha channel: it is treated as fully opaque,
    /// so da is fixed at 255 and no alpha byte is read or written.
    /// </summary>
    internal override void DisposeAssistant(byte[] dest, int destOffset, int width, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte da = 0xff;
      byte sa, sr, sg, sb;
      byte dr, dg, db;
      byte invSa, invSrc;
      int drca, dgca, dbca;
      int sra, sga, sba;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          // The source stays four bytes per pixel, indexed by i * 4, while dest is indexed by i *
          // 3.
          sr = src[srcOffset + (i << 2)];
          sg = src[srcOffset + (i << 2) + 1];
          sb = src[srcOffset + (i << 2) + 2];
          sa = src[srcOffset + (i << 2) + 3];

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + 3 * i];
            dg = dest[destOffset + 3 * i + 1];
            db = dest[destOffset + 3 * i + 2];

            // With da = 255, invSa is 0, so the source-only term drops out and sa_mul becomes sa *
            // 255.
            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            drca = dr * sa;
            dgca = dg * sa;
            dbca = db * sa;

            sra = sr * da;
            sga = sg * da;
            sba = sb * da;

            sa_mul = sa * da;

            dr = (byte)((sra + drca) >= sa_mul ? (sa_mul + sr * invSa + dr * invSrc + 0xFF) >> 8 : drca / (0xff - ((sr << 8) / sa)) + ((sr * invSa + dr * invSrc + 0xFF) >> 8));
            dg = (byte)((sga + dgca) >= sa_mul ? (sa_mul + sg * invSa + dg * invSrc + 0xFF) >> 8 : dgca / (0xff - ((sg << 8) / sa)) + ((sg * invSa + dg * invSrc + 0xFF) >> 8));
            db = (byte)((sba + dbca) >= sa_mul ? (sa_mul + sb * invSa + db * invSrc + 0xFF) >> 8 : dbca / (0xff - ((sb << 8) / sa)) + ((sb * invSa + db * invSrc + 0xFF) >> 8));

            // Only the three color bytes are written back, so the destination stays opaque.
            dest[destOffset + 3 * i] = dr;
            dest[destOffset + 3 * i + 1] = dg;
            dest[destOffset + 3 * i + 2] = db;
          }
        }
      }
    }
    /// <summary>
    /// Solid color onto the opaque three-byte layout; the color's alpha, scaled by the mask, is the
    /// only alpha in play.
    /// </summary>
    internal override void DisposeAssistant(byte[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte da = 0xff;
      byte sa, sr, sg, sb;
      byte dr, dg, db;
      byte invSa, invSrc;
      int drca, dgca, dbca;
      int sra, sga, sba;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          sa = (byte)((color >> 24) & 0xFF);
          sr = (byte)((color >> 16) & 0xFF);
          sg = (byte)((color >> 8) & 0xFF);
          sb = (byte)((color) & 0xFF);

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + 3 * i];
            dg = dest[destOffset + 3 * i + 1];
            db = dest[destOffset + 3 * i + 2];

            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            drca = dr * sa;
            dgca = dg * sa;
            dbca = db * sa;

            sra = sr * da;
            sga = sg * da;
            sba = sb * da;

            sa_mul = sa * da;

            dr = (byte)((sra + drca) >= sa_mul ? (sa_mul + sr * invSa + dr * invSrc + 0xFF) >> 8 : drca / (0xff - ((sr << 8) / sa)) + ((sr * invSa + dr * invSrc + 0xFF) >> 8));
            dg = (byte)((sga + dgca) >= sa_mul ? (sa_mul + sg * invSa + dg * invSrc + 0xFF) >> 8 : dgca / (0xff - ((sg << 8) / sa)) + ((sg * invSa + dg * invSrc + 0xFF) >> 8));
            db = (byte)((sba + dbca) >= sa_mul ? (sa_mul + sb * invSa + db * invSrc + 0xFF) >> 8 : dbca / (0xff - ((sb << 8) / sa)) + ((sb * invSa + db * invSrc + 0xFF) >> 8));

            dest[destOffset + 3 * i] = dr;
            dest[destOffset + 3 * i + 1] = dg;
            dest[destOffset + 3 * i + 2] = db;
          }
        }
      }
    }
    /// <summary>
    /// One-byte single-channel destination, treated as opaque; the source holds two bytes per
    /// pixel, a value then an alpha, so pixel i sits at srcOffset + i * 2.
    /// </summary>
    internal override void ReplaceView(byte[] dest, int destOffset, int width, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte da = 0xff;
      byte sa, s, d;
      byte invSa, invSrc;
      int dca;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          s = src[srcOffset + (i << 1)];
          sa = src[srcOffset + (i << 1) + 1];

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            d = dest[destOffset + i];

            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            dca = d * sa;

            sa_mul = sa * da;

            // Same dodge on one channel: sa = 255, s = 100 and d = 50 give 25500 + 12750 = 38250 <
            // 65025, so d becomes 12750 / 155 = 82 plus (0 + 0 + 255) >> 8 = 0.
            d = (byte)((s * da + dca) >= sa_mul ? (sa_mul + d * invSrc + s * invSa + 0xFF) >> 8 : dca / (0xff - ((s << 8) / sa)) + ((d * invSrc + s * invSa + 0xFF) >> 8));

            dest[destOffset + i] = d;
          }
        }
      }
    }
    /// <summary>
    /// Single-channel color in one int: bits 8 to 15 hold the alpha and bits 0 to 7 the value;
    /// higher bits are ignored.
    /// </summary>
    internal override void ReplaceView(byte[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte da = 0xff;
      byte sa, s, d;
      byte invSa, invSrc;
      int dca;
      int sa_mul;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          sa = (byte)((color >> 8) & 0xFF);
          s = (byte)((color) & 0xFF);

          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            d = dest[destOffset + i];

            invSa = (byte)(255 - da);
            invSrc = (byte)(255 - sa);

            dca = d * sa;
            sa_mul = sa * da;

            d = (byte)((s * da + dca) >= sa_mul ? (sa_mul + d * invSrc + s * invSa + 0xFF) >> 8 : dca / (0xff - ((s << 8) / sa)) + ((d * invSrc + s * invSa + 0xFF) >> 8));

            dest[destOffset + i] = d;
          }
        }
      }
    }
  }
}
