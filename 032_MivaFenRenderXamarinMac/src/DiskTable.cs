/*
 * Blends source pixels into a destination span under a per-pixel coverage mask, using the darken
 * formula in its premultiplied form. Each channel becomes the smaller of source times destination
 * alpha and destination times source alpha, plus the parts of each that the other does not cover.
 * The overloads mirror ComponentLayout's four layouts, each fed from a source array or one color:
 * packed alpha-red-green-blue ints, four-byte red-green-blue-alpha runs, opaque three-byte runs
 * and one-byte single-channel runs. Unlike ComponentLayout, partial coverage scales all four
 * source channels, except in the single-channel ReplaceView overloads, which scale only alpha.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Holds no state; compared with ComponentLayout, only the per-channel blend term and the mask
  /// scaling differ.
  /// </summary>
  internal class DiskTable : DeploymentScope
  {
    public DiskTable() : base() { }

    /// <summary>
    /// Packed-int version: src and dest are read one int per pixel as alpha-red-green-blue from the
    /// high byte down, and the result is written back in place.
    /// </summary>
    internal override void BatchBuildMenu(int[] dest, int destOffset, int width, int[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invDst;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          sa = (byte)((src[srcOffset + i] >> 24) & 0xFF);
          sr = (byte)((src[srcOffset + i] >> 16) & 0xFF);
          sg = (byte)((src[srcOffset + i] >> 8) & 0xFF);
          sb = (byte)((src[srcOffset + i]) & 0xFF);

          // Partial coverage scales every source channel with round-up, keeping color and alpha in
          // step: sr = 200 with mask 128 gives (25600 + 255) >> 8 = 100.
          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
            sr = (byte)((sr * mask[maskOffset + i] + 0xFF) >> 8);
            sg = (byte)((sg * mask[maskOffset + i] + 0xFF) >> 8);
            sb = (byte)((sb * mask[maskOffset + i] + 0xFF) >> 8);
          }

          // A zero source alpha leaves dest unchanged; the round-up never turns a nonzero alpha to
          // 0, so scaling alone cannot trigger this skip.
          if (sa != 0)
          {
            da = (byte)((dest[destOffset + i] >> 24) & 0xFF);
            dr = (byte)((dest[destOffset + i] >> 16) & 0xFF);
            dg = (byte)((dest[destOffset + i] >> 8) & 0xFF);
            db = (byte)((dest[destOffset + i]) & 0xFF);

            // invSa is 255 minus the destination alpha, and invDst is 255 minus the source alpha,
            // despite what the names suggest.
            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            // Darken with both opaque: sa = da = 255, sr = 200 and dr = 100 make the min pick
            // 25500, giving (25500 + 255) >> 8 = 100. With da = 0 instead, the min is 0 and the
            // result is (200 * 255 + 255) >> 8 = 200.
            dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * invSa + dr * invDst + 0xFF) >> 8);
            dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * invSa + dg * invDst + 0xFF) >> 8);
            db = (byte)((System.Math.Min(sb * da, db * sa) + sb * invSa + db * invDst + 0xFF) >> 8);

            // This must run after the channel lines, which read the original da: sa = 255 and da =
            // 64 give 255 + 64 - ((16320 + 255) >> 8) = 255.
            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

            // An alpha of 128 or more sets the sign bit of the packed int; the masked unpacking
            // above undoes that on the next read.
            dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
          }
        }
      }
    }
    /// <summary>
    /// Fills with one alpha-red-green-blue color instead of a source array; the color is re-read
    /// for each pixel because mask scaling overwrites all four source bytes.
    /// </summary>
    internal override void BatchBuildMenu(int[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invDst;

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
            sr = (byte)((sr * mask[maskOffset + i] + 0xFF) >> 8);
            sg = (byte)((sg * mask[maskOffset + i] + 0xFF) >> 8);
            sb = (byte)((sb * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            da = (byte)((dest[destOffset + i] >> 24) & 0xFF);
            dr = (byte)((dest[destOffset + i] >> 16) & 0xFF);
            dg = (byte)((dest[destOffset + i] >> 8) & 0xFF);
            db = (byte)((dest[destOffset + i]) & 0xFF);

            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * invSa + dr * invDst + 0xFF) >> 8);
            dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * invSa + dg * invDst + 0xFF) >> 8);
            db = (byte)((System.Math.Min(sb * da, db * sa) + sb * invSa + db * invDst + 0xFF) >> 8);

            da = (byte)(sa + da - ((sa * da + 0xFF) >> 8));

            dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + (db);
          }
        }
      }
    }
    /// <summary>
    /// Both buffers hold four bytes per pixel in red, green, blue, alpha order, so pixel i starts
    /// at i * 4 past each offset.
    /// </summary>
    internal override void BatchBuildMenu(byte[] dest, int destOffset, int width, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invDst;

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
            sr = (byte)((sr * mask[maskOffset + i] + 0xFF) >> 8);
            sg = (byte)((sg * mask[maskOffset + i] + 0xFF) >> 8);
            sb = (byte)((sb * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + (i << 2)];
            dg = dest[destOffset + (i << 2) + 1];
            db = dest[destOffset + (i << 2) + 2];
            da = dest[destOffset + (i << 2) + 3];

            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * invSa + dr * invDst + 0xFF) >> 8);
            dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * invSa + dg * invDst + 0xFF) >> 8);
            db = (byte)((System.Math.Min(sb * da, db * sa) + sb * invSa + db * invDst + 0xFF) >> 8);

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
    /// The color int is unpacked from its alpha-red-green-blue bit layout, then stored in the
    /// buffer's red-green-blue-alpha byte order.
    /// </summary>
    internal override void BatchBuildMenu(byte[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invDst;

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
            sr = (byte)((sr * mask[maskOffset + i] + 0xFF) >> 8);
            sg = (byte)((sg * mask[maskOffset + i] + 0xFF) >> 8);
            sb = (byte)((sb * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + (i << 2)];
            dg = dest[destOffset + (i << 2) + 1];
            db = dest[destOffset + (i << 2) + 2];
            da = dest[destOffset + (i << 2) + 3];

            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * invSa + dr * invDst + 0xFF) >> 8);
            dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * invSa + dg * invDst + 0xFF) >> 8);
            db = (byte)((System.Math.Min(sb * da, db * sa) + sb * invSa + db * invDst + 0xFF) >> 8);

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
    /// Opaque three-byte red-green-blue destination indexed by i * 3, under a four-byte source
    /// indexed by i * 4; no alpha is stored.
    /// </summary>
    internal override void DisposeAssistant(byte[] dest, int destOffset, int width, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invDst;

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
            sr = (byte)((sr * mask[maskOffset + i] + 0xFF) >> 8);
            sg = (byte)((sg * mask[maskOffset + i] + 0xFF) >> 8);
            sb = (byte)((sb * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + 3 * i];
            dg = dest[destOffset + 3 * i + 1];
            db = dest[destOffset + 3 * i + 2];
            // Fixing da at 255 makes invSa 0, so the covered part comes from min(sr * 255, dr *
            // sa) alone, plus what the source leaves of the destination.
            da = 0xFF;

            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * invSa + dr * invDst + 0xFF) >> 8);
            dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * invSa + dg * invDst + 0xFF) >> 8);
            db = (byte)((System.Math.Min(sb * da, db * sa) + sb * invSa + db * invDst + 0xFF) >> 8);

            // Only the three color bytes are written, so the destination stays opaque.
            dest[destOffset + 3 * i] = dr;
            dest[destOffset + 3 * i + 1] = dg;
            dest[destOffset + 3 * i + 2] = db;
          }
        }
      }
    }
    /// <summary>
    /// Solid color onto the opaque three-byte layout; a fully transparent color, or a mask byte of
    /// 0, leaves the pixel alone.
    /// </summary>
    internal override void DisposeAssistant(byte[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte sa, sr, sg, sb;
      byte da, dr, dg, db;
      byte invSa, invDst;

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
            sr = (byte)((sr * mask[maskOffset + i] + 0xFF) >> 8);
            sg = (byte)((sg * mask[maskOffset + i] + 0xFF) >> 8);
            sb = (byte)((sb * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            dr = dest[destOffset + 3 * i];
            dg = dest[destOffset + 3 * i + 1];
            db = dest[destOffset + 3 * i + 2];
            da = 0xFF;

            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * invSa + dr * invDst + 0xFF) >> 8);
            dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * invSa + dg * invDst + 0xFF) >> 8);
            db = (byte)((System.Math.Min(sb * da, db * sa) + sb * invSa + db * invDst + 0xFF) >> 8);

            dest[destOffset + 3 * i] = dr;
            dest[destOffset + 3 * i + 1] = dg;
            dest[destOffset + 3 * i + 2] = db;
          }
        }
      }
    }
    /// <summary>
    /// One-byte destination treated as opaque; the source pairs a value byte with an alpha byte,
    /// two bytes per pixel.
    /// </summary>
    internal override void ReplaceView(byte[] dest, int destOffset, int width, byte[] src, int srcOffset, byte[] mask, int maskOffset)
    {
      byte da = 0xff;
      byte sa, s, d;
      byte invSa, invDst;

      int i = 0;
      for (; i < width; i++)
      {
        if (mask[maskOffset + i] != 0)
        {
          s = src[srcOffset + (i << 1)];
          sa = src[srcOffset + (i << 1) + 1];

          // Only alpha is scaled here, so the value byte enters the blend at full strength.
          if (mask[maskOffset + i] < 0xFF)
          {
            sa = (byte)((sa * mask[maskOffset + i] + 0xFF) >> 8);
          }

          if (sa != 0)
          {
            d = dest[destOffset + i];

            invSa = (byte)(255 - da);
            invDst = (byte)(255 - sa);

            // With da = 255 this is min(s * 255, d * sa) + d * (255 - sa), rounded: s = 40, d =
            // 200 and sa = 128 give (10200 + 25400 + 255) >> 8 = 140.
            d = (byte)((System.Math.Min(s * da, d * sa) + s * invSa + d * invDst + 0xFF) >> 8);

            dest[destOffset + i] = d;
          }
        }
      }
    }
    /// <summary>
    /// Value and alpha share one int: alpha in bits 8 to 15 and value in bits 0 to 7.
    /// </summary>
    internal override void ReplaceView(byte[] dest, int destOffset, int width, int color, byte[] mask, int maskOffset)
    {
      byte da = 0xff;
      byte sa, s, d;
      byte invSa, invDst;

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
            invDst = (byte)(255 - sa);

            d = (byte)((System.Math.Min(s * da, d * sa)
                          + s * invSa + d * invDst + 0xFF) >> 8);

            dest[destOffset + i] = d;
          }
        }
      }
    }
  }
}
