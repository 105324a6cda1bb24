/*
 * Blends a source into a destination pixel buffer in place, one pixel per loop step:
 * NetworkDictionary uses a premultiplied color-dodge rule and MenuProvider an exclusion rule, both
 * as ControlInfo overrides. Each method walks namesCount pixels and reads a coverage byte per
 * pixel from a mask. It skips pixels whose coverage or resulting source alpha is zero, and
 * otherwise mixes each color channel and, where the destination has alpha, combines the alphas.
 * The source is either a per-pixel buffer or one packed color reused for every pixel, and the
 * overloads differ in pixel layout. Products stay on a 0..255 scale by adding 255 and shifting
 * right by 8 in place of dividing by 255.
 */
namespace MivaFen.Render.Xamarin.iOS
{
  /// <summary>
  /// Color-dodge blender. The DisposeResource overloads write destinations that carry their own
  /// alpha. InsertBookmark writes three-byte destinations and FreeControl writes one-byte gray
  /// destinations, and both of these pass 0xFF as the destination alpha, so the destination is
  /// treated as opaque.
  /// </summary>
  internal class NetworkDictionary : ControlInfo
  {
    public NetworkDictionary()
    {
    }

    /// <summary>
    /// Takes one premultiplied channel of each layer with both alphas, all on 0..255. If s*da +
    /// d*sa reaches sa*da, the result saturates to sa*da plus the uncovered parts of each layer.
    /// Otherwise it divides d*sa by (255 - s*256/sa) and adds the same uncovered parts. The caller
    /// must pass a nonzero sourceAlpha, because the second branch divides by it.
    /// </summary>
    private static byte ColorDodge(byte source, byte dest, byte sourceAlpha, byte destAlpha)
    {
      // The inverse alphas weight the part of each layer that the other layer does not cover.
      int invDestAlpha = 0xFF - destAlpha;
      int invSourceAlpha = 0xFF - sourceAlpha;
      int destTerm = dest * sourceAlpha;
      int sourceTerm = source * destAlpha;
      int bothAlpha = sourceAlpha * destAlpha;

      // Example with sa = da = 255, s = 200 and d = 100: 51000 + 25500 = 76500 is at least 65025,
      // so this branch is taken and the channel saturates.
      if (sourceTerm + destTerm >= bothAlpha)
      {
        // Adding 255 before the shift rounds the division by 255 upward. In the example above the
        // uncovered terms are zero, so (65025 + 255) >> 8 = 255.
        return (byte)((bothAlpha + source * invDestAlpha + dest * invSourceAlpha + 255) >> 8);
      }

      // Reached only when s < sa. If da is 0, the test above reads d*sa >= 0, which always holds;
      // otherwise s*da < sa*da. So (source << 8) / sourceAlpha is at most 254 and the divisor is
      // at least 1. Example with sa = da = 255, s = 128 and d = 100: 32768 / 255 = 128, 25500 /
      // 127 = 200, and the uncovered part is (255 >> 8) = 0, giving 200. With s = 0 the result is
      // 25500 / 255 = 100, so the channel is unchanged.
      return (byte)(destTerm / (255 - (source << 8) / sourceAlpha) + ((source * invDestAlpha + dest * invSourceAlpha + 255) >> 8));
    }

    /// <summary>
    /// Per-pixel blend of packed ints. The destination is keywordsAvailable from lastUserData, the
    /// source is handlerCollection from propStoreHeader, and the coverage is parentData from
    /// filterID, each stepping one element per pixel. Each array must reach its start plus
    /// namesCount - 1, or indexing throws IndexOutOfRangeException. A namesCount of zero or less
    /// does nothing.
    /// </summary>
    internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = parentData[filterID + i];
        if (coverage != 0)
        {
          int source = handlerCollection[propStoreHeader + i];
          // Packed layout: alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7.
          byte sourceAlpha = (byte)((source >> 24) & 0xFF);
          byte sourceRed = (byte)((source >> 16) & 0xFF);
          byte sourceGreen = (byte)((source >> 8) & 0xFF);
          byte sourceBlue = (byte)(source & 0xFF);

          // alpha
          if (coverage < 0xFF)
          {
            // Only the alpha is scaled by coverage; the color channels go to ColorDodge as read.
            // Example: alpha 255 at coverage 128 gives (32640 + 255) >> 8 = 128. Because of the
            // added 0xFF, the result is 0 only when sourceAlpha was 0: alpha 1 at coverage 1 gives
            // (1 + 255) >> 8 = 1.
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          // Skipping here leaves the destination pixel untouched and keeps ColorDodge from
          // dividing by zero.
          if (sourceAlpha != 0)
          {
            int dest = keywordsAvailable[lastUserData + i];
            byte destAlpha = (byte)((dest >> 24) & 0xFF);
            byte destRed = (byte)((dest >> 16) & 0xFF);
            byte destGreen = (byte)((dest >> 8) & 0xFF);
            byte destBlue = (byte)(dest & 0xFF);

            // All three channels use the same pre-blend destAlpha, because destAlpha is replaced
            // only after them.
            destRed = ColorDodge(sourceRed, destRed, sourceAlpha, destAlpha);
            destGreen = ColorDodge(sourceGreen, destGreen, sourceAlpha, destAlpha);
            destBlue = ColorDodge(sourceBlue, destBlue, sourceAlpha, destAlpha);

            //combined alpha
            destAlpha = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 255) >> 8));

            // The combined alpha above is sa + da - sa*da/255. For example, 128 and 128 give 256 -
            // 64 = 192, and 255 with any alpha gives 255. The four parts occupy separate bits, so
            // + acts as |, and an alpha of 128 or more makes the int negative without changing its
            // bits.
            keywordsAvailable[lastUserData + i] = ((destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue);
          }
        }
      }
    }

    /// <summary>
    /// Solid-color variant. handlerCollection is one packed color applied to every pixel, and the
    /// coverage bytes come from propStoreHeader starting at parentData.
    /// </summary>
    internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = propStoreHeader[parentData + i];
        if (coverage != 0)
        {
          // The unpacked color is the same on every pass; it is re-read here because the coverage
          // step below overwrites sourceAlpha per pixel.
          byte sourceAlpha = (byte)((handlerCollection >> 24) & 0xFF);
          byte sourceRed = (byte)((handlerCollection >> 16) & 0xFF);
          byte sourceGreen = (byte)((handlerCollection >> 8) & 0xFF);
          byte sourceBlue = (byte)(handlerCollection & 0xFF);

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            // The destination is packed the same way as the source.
            int dest = keywordsAvailable[lastUserData + i];
            byte destAlpha = (byte)((dest >> 24) & 0xFF);
            byte destRed = (byte)((dest >> 16) & 0xFF);
            byte destGreen = (byte)((dest >> 8) & 0xFF);
            byte destBlue = (byte)(dest & 0xFF);

            destRed = ColorDodge(sourceRed, destRed, sourceAlpha, destAlpha);
            destGreen = ColorDodge(sourceGreen, destGreen, sourceAlpha, destAlpha);
            destBlue = ColorDodge(sourceBlue, destBlue, sourceAlpha, destAlpha);

            //combined alpha
            destAlpha = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 255) >> 8));

            keywordsAvailable[lastUserData + i] = ((destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue);
          }
        }
      }
    }

    /// <summary>
    /// Byte-buffer variant. Source and destination both hold four bytes per pixel in the order red,
    /// green, blue, alpha, while the coverage mask holds one byte per pixel. Each buffer must reach
    /// its start plus 4 * namesCount - 1.
    /// </summary>
    internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = parentData[filterID + i];
        if (coverage != 0)
        {
          byte sourceRed = handlerCollection[propStoreHeader + 4 * i];
          byte sourceGreen = handlerCollection[propStoreHeader + 4 * i + 1];
          byte sourceBlue = handlerCollection[propStoreHeader + 4 * i + 2];
          byte sourceAlpha = handlerCollection[propStoreHeader + 4 * i + 3];

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            int offset = lastUserData + 4 * i;
            // Alpha is read before any channel is written, so all three ColorDodge calls see the
            // pre-blend value.
            byte destAlpha = keywordsAvailable[offset + 3];

            keywordsAvailable[offset] = ColorDodge(sourceRed, keywordsAvailable[offset], sourceAlpha, destAlpha);
            keywordsAvailable[offset + 1] = ColorDodge(sourceGreen, keywordsAvailable[offset + 1], sourceAlpha, destAlpha);
            keywordsAvailable[offset + 2] = ColorDodge(sourceBlue, keywordsAvailable[offset + 2], sourceAlpha, destAlpha);

            //combined alpha
            keywordsAvailable[offset + 3] = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 255) >> 8));
          }
        }
      }
    }

    /// <summary>
    /// The single color arrives packed as alpha, red, green, blue in an int, but it is written into
    /// a destination laid out red, green, blue, alpha in bytes.
    /// </summary>
    internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = propStoreHeader[parentData + i];
        if (coverage != 0)
        {
          byte sourceAlpha = (byte)((handlerCollection >> 24) & 0xFF);
          byte sourceRed = (byte)((handlerCollection >> 16) & 0xFF);
          byte sourceGreen = (byte)((handlerCollection >> 8) & 0xFF);
          byte sourceBlue = (byte)(handlerCollection & 0xFF);

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            int offset = lastUserData + 4 * i;
            byte destAlpha = keywordsAvailable[offset + 3];

            keywordsAvailable[offset] = ColorDodge(sourceRed, keywordsAvailable[offset], sourceAlpha, destAlpha);
            keywordsAvailable[offset + 1] = ColorDodge(sourceGreen, keywordsAvailable[offset + 1], sourceAlpha, destAlpha);
            keywordsAvailable[offset + 2] = ColorDodge(sourceBlue, keywordsAvailable[offset + 2], sourceAlpha, destAlpha);

            //combined alpha
            keywordsAvailable[offset + 3] = (byte)(sourceAlpha + destAlpha - ((sourceAlpha * destAlpha + 255) >> 8));
          }
        }
      }
    }

    /// <summary>
    /// Source pixels are four bytes (red, green, blue, alpha). Destination pixels are three bytes
    /// with no alpha, so 0xFF stands in for the destination alpha and no alpha is written back.
    /// </summary>
    internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = parentData[filterID + i];
        if (coverage != 0)
        {
          byte sourceRed = handlerCollection[propStoreHeader + 4 * i];
          byte sourceGreen = handlerCollection[propStoreHeader + 4 * i + 1];
          byte sourceBlue = handlerCollection[propStoreHeader + 4 * i + 2];
          byte sourceAlpha = handlerCollection[propStoreHeader + 4 * i + 3];

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            // Stride 3 here against stride 4 for the source, so the destination must reach
            // lastUserData + 3 * namesCount - 1.
            int offset = lastUserData + 3 * i;

            // the destination is opaque
            keywordsAvailable[offset] = ColorDodge(sourceRed, keywordsAvailable[offset], sourceAlpha, 0xFF);
            keywordsAvailable[offset + 1] = ColorDodge(sourceGreen, keywordsAvailable[offset + 1], sourceAlpha, 0xFF);
            keywordsAvailable[offset + 2] = ColorDodge(sourceBlue, keywordsAvailable[offset + 2], sourceAlpha, 0xFF);
          }
        }
      }
    }

    /// <summary>
    /// Solid packed color blended into a three-byte opaque destination; the coverage bytes come
    /// from propStoreHeader starting at parentData.
    /// </summary>
    internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = propStoreHeader[parentData + i];
        if (coverage != 0)
        {
          byte sourceAlpha = (byte)((handlerCollection >> 24) & 0xFF);
          byte sourceRed = (byte)((handlerCollection >> 16) & 0xFF);
          byte sourceGreen = (byte)((handlerCollection >> 8) & 0xFF);
          byte sourceBlue = (byte)(handlerCollection & 0xFF);

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            int offset = lastUserData + 3 * i;

            // the destination is opaque
            keywordsAvailable[offset] = ColorDodge(sourceRed, keywordsAvailable[offset], sourceAlpha, 0xFF);
            keywordsAvailable[offset + 1] = ColorDodge(sourceGreen, keywordsAvailable[offset + 1], sourceAlpha, 0xFF);
            keywordsAvailable[offset + 2] = ColorDodge(sourceBlue, keywordsAvailable[offset + 2], sourceAlpha, 0xFF);
          }
        }
      }
    }

    /// <summary>
    /// Gray variant. Source pixels are two bytes (gray, then alpha), and destination pixels are one
    /// opaque gray byte, so the destination index steps by 1 while the source index steps by 2.
    /// </summary>
    internal override void FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = parentData[filterID + i];
        if (coverage != 0)
        {
          byte sourceGray = handlerCollection[propStoreHeader + 2 * i];
          byte sourceAlpha = handlerCollection[propStoreHeader + 2 * i + 1];

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            // the destination is opaque
            keywordsAvailable[lastUserData + i] = ColorDodge(sourceGray, keywordsAvailable[lastUserData + i], sourceAlpha, 0xFF);
          }
        }
      }
    }

    /// <summary>
    /// The solid gray color keeps its alpha in bits 8-15 and its gray value in bits 0-7; higher
    /// bits are ignored.
    /// </summary>
    internal override void FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
    {
      for (int i = 0; i < namesCount; i++)
      {
        byte coverage = propStoreHeader[parentData + i];
        if (coverage != 0)
        {
          byte sourceAlpha = (byte)((handlerCollection >> 8) & 0xFF);
          byte sourceGray = (byte)(handlerCollection & 0xFF);

          // alpha
          if (coverage < 0xFF)
          {
            sourceAlpha = (byte)((sourceAlpha * coverage + 0xFF) >> 8);
          }

          if (sourceAlpha != 0)
          {
            // the destination is opaque
            keywordsAvailable[lastUserData + i] = ColorDodge(sourceGray, keywordsAvailable[lastUserData + i], sourceAlpha, 0xFF);
          }
        }
      }
    }
  }

  /// <summary>
  /// Exclusion blender. Unlike NetworkDictionary, coverage scales all four source channels, not
  /// just alpha.
  /// </summary>
  internal class MenuProvider : ControlInfo
  {
    public MenuProvider()
    {
    }

    /// <summary>
    /// Per-pixel packed-int variant, with the same parameter roles and bounds as
    /// NetworkDictionary's matching overload.
    /// </summary>
    internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
      byte originalVal;
      byte destVal;
      byte originalRealAlpha;
      byte destRealAlpha;
      byte sourceRealRed;
      byte sourceRealGreen;
      byte sourceRealBlue;
      byte sourceRealAlpha;

      for (int i = 0; i < namesCount; i++)
      {
        if (parentData[filterID + i] != 0)
        {
          sourceRealRed = (byte)((handlerCollection[propStoreHeader + i] >> 16) & 0xFF);
          sourceRealGreen = (byte)((handlerCollection[propStoreHeader + i] >> 8) & 0xFF);
          sourceRealBlue = (byte)(handlerCollection[propStoreHeader + i] & 0xFF);
          sourceRealAlpha = (byte)((handlerCollection[propStoreHeader + i] >> 24) & 0xFF);

          // alpha
          if (parentData[filterID + i] < 0xFF)
          {
            // Each channel is scaled by the same coverage. For example, red 200 at coverage 128
            // gives (25600 + 255) >> 8 = 100.
            sourceRealRed = (byte)((sourceRealRed * parentData[filterID + i] + (0xFF)) >> 8);
            sourceRealGreen = (byte)((sourceRealGreen * parentData[filterID + i] + (0xFF)) >> 8);
            sourceRealBlue = (byte)((sourceRealBlue * parentData[filterID + i] + (0xFF)) >> 8);
            sourceRealAlpha = (byte)((sourceRealAlpha * parentData[filterID + i] + (0xFF)) >> 8);
          }

          if (sourceRealAlpha != 0)
          {
            // The local names do not match the content. originalRealAlpha holds the destination
            // alpha, originalVal red, destVal green and destRealAlpha blue.
            originalRealAlpha = (byte)((keywordsAvailable[lastUserData + i] >> 24) & 0xFF);
            originalVal = (byte)((keywordsAvailable[lastUserData + i] >> 16) & 0xFF);
            destVal = (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF);
            destRealAlpha = (byte)(keywordsAvailable[lastUserData + i] & 0xFF);

            byte invDestRealAlpha = (byte)(0xFF - originalRealAlpha);
            byte invSourceRealAlpha = (byte)(0xFF - sourceRealAlpha);

            // s*da + s*(255-da) sums to 255s, and likewise for d, so this is (255s + 255d - 2sd +
            // 255) >> 8, roughly s + d - 2sd/255, independent of both alphas. For example, s = 255
            // and d = 100 give 39780 >> 8 = 155, and s = 0 leaves 100 unchanged.
            originalVal = (byte)(((sourceRealRed * originalRealAlpha + originalVal * sourceRealAlpha - 2 * sourceRealRed * originalVal + sourceRealRed * invDestRealAlpha + originalVal * invSourceRealAlpha + 255) >> 8));
            // The green and blue destination values are re-read from keywordsAvailable rather than
            // taken from the locals. This gives the same value only because the pixel is not
            // written until the end; moving that write earlier would change these two channels.
            destVal = (byte)(((sourceRealGreen * originalRealAlpha + (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF) * sourceRealAlpha - 2 * sourceRealGreen * (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF) + sourceRealGreen * invDestRealAlpha + (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF) * invSourceRealAlpha + 255) >> 8));
            destRealAlpha = (byte)(((sourceRealBlue * originalRealAlpha + (byte)(keywordsAvailable[lastUserData + i] & 0xFF) * sourceRealAlpha - 2 * sourceRealBlue * (byte)(keywordsAvailable[lastUserData + i] & 0xFF) + sourceRealBlue * invDestRealAlpha + (byte)(keywordsAvailable[lastUserData + i] & 0xFF) * invSourceRealAlpha + 255) >> 8));


            //combined alpha
            originalRealAlpha = (byte)(sourceRealAlpha + originalRealAlpha - ((sourceRealAlpha * originalRealAlpha + 255) >> 8));

            // The new pixel is packed as alpha, red, green, blue, using the combined alpha
            // computed just above.
            keywordsAvailable[lastUserData + i] = ((originalRealAlpha << 24) + (originalVal << 16) + (destVal << 8) + destRealAlpha);
          }
        }
      }
    }

    /// <summary>
    /// Solid-color variant. handlerCollection is one packed color, and the coverage bytes come from
    /// propStoreHeader starting at parentData.
    /// </summary>
    internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
    {
      byte originalVal;
      byte destVal;
      byte originalRealAlpha;
      byte destRealAlpha;
      byte sourceRealRed;
      byte sourceRealGreen;
      byte sourceRealBlue;
      byte sourceRealAlpha;

      for (int i = 0; i < namesCount; i++)
      {
        if (propStoreHeader[parentData + i] != 0)
        {
          sourceRealRed = (byte)((handlerCollection >> 16) & 0xFF);
          sourceRealGreen = (byte)((handlerCollection >> 8) & 0xFF);
          sourceRealBlue = (byte)(handlerCollection & 0xFF);
          sourceRealAlpha = (byte)((handlerCollection >> 24) & 0xFF);

          // alpha
          if (propStoreHeader[parentData + i] < 0xFF)
          {
            // The single color is rescaled on every pass because the coverage can differ per
            // pixel.
            sourceRealRed = (byte)((sourceRealRed * propStoreHeader[parentData + i] + (0xFF)) >> 8);
            sourceRealGreen = (byte)((sourceRealGreen * propStoreHeader[parentData + i] + (0xFF)) >> 8);
            sourceRealBlue = (byte)((sourceRealBlue * propStoreHeader[parentData + i] + (0xFF)) >> 8);
            sourceRealAlpha = (byte)((sourceRealAlpha * propStoreHeader[parentData + i] + (0xFF)) >> 8);
          }

          if (sourceRealAlpha != 0)
          {
            originalRealAlpha = (byte)((keywordsAvailable[lastUserData + i] >> 24) & 0xFF);
            originalVal = (byte)((keywordsAvailable[lastUserData + i] >> 16) & 0xFF);
            destVal = (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF);
            destRealAlpha = (byte)(keywordsAvailable[lastUserData + i] & 0xFF);

            byte invDestRealAlpha = (byte)(0xFF - originalRealAlpha);
            byte invSourceRealAlpha = (byte)(0xFF - sourceRealAlpha);

            originalVal = (byte)(((sourceRealRed * originalRealAlpha + originalVal * sourceRealAlpha - 2 * sourceRealRed * originalVal + sourceRealRed * invDestRealAlpha + originalVal * invSourceRealAlpha + 255) >> 8));
            destVal = (byte)(((sourceRealGreen * originalRealAlpha + (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF) * sourceRealAlpha - 2 * sourceRealGreen * (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF) + sourceRealGreen * invDestRealAlpha + (byte)((keywordsAvailable[lastUserData + i] >> 8) & 0xFF) * invSourceRealAlpha + 255) >> 8));
            destRealAlpha = (byte)(((sourceRealBlue * originalRealAlpha + (byte)(keywordsAvailable[lastUserData + i] & 0xFF) * sourceRealAlpha - 2 * sourceRealBlue * (byte)(keywordsAvailable[lastUserData + i] & 0xFF) + sourceRealBlue * invDestRealAlpha + (byte)(keywordsAvailable[lastUserData + i] & 0xFF) * invSourceRealAlpha + 255) >> 8));


            //combined alpha
            originalRealAlpha = (byte)(sourceRealAlpha + originalRealAlpha - ((sourceRealAlpha * originalRealAlpha + 255) >> 8));

            keywordsAvailable[lastUserData + i] = ((originalRealAlpha << 24) + (originalVal << 16) + (destVal << 8) + destRealAlpha);
          }
        }
      }
    }

    /// <summary>
    /// Byte variant with four bytes per pixel in the order red, green, blue, alpha for both source
    /// and destination.
    /// </summary>
    internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
    {
      byte originalVal;
      byte destVal;
      byte originalRealAlpha;
      byte destRealAlpha;
      byte sourceRealRed;
      byte sourceRealGreen;
      byte sourceRealBlue;
      byte sourceRealAlpha;

      for (int i = 0; i < namesCount; i++)
      {
        if (parentData[filterID + i] != 0)
        {
          sourceRealRed = handlerCollection[propStoreHeader + 4 * i];
          sourceRealGreen = handlerCollection[propStoreHeader + 4 * i + 1];
          sourceRealBlue = handlerCollection[propStoreHeader + 4 * i + 2];
          sourceRealAlpha = handlerCollection[propStoreHeader + 4 * i + 3];

          // alpha
          if (parentData[filterID + i] < 0xFF)
          {
            sourceRealRed = (byte)((sourceRealRed * parentData[filterID + i] + (0xFF)) >> 8);
            sourceRealGreen = (byte)((sourceRealGreen * parentData[filterID + i] + (0xFF)) >> 8);
            sourceRealBlue = (byte)((sourceRealBlue * parentData[filterID + i] + (0xFF)) >> 8);
            sourceRealAlpha = (byte)((sourceRealAlpha * parentData[filterID + i] + (0xFF)) >> 8);
          }

          if (sourceRealAlpha != 0)
          {
            // Locals map to bytes as follows: destVal is red at index 0, destRealAlpha is green at
            // 1, originalVal is blue at 2 and originalRealAlpha is alpha at 3.
            destVal = keywordsAvailable[lastUserData + 4 * i];
            destRealAlpha = keywordsAvailable[lastUserData + 4 * i + 1];
            originalVal = keywordsAvailable[lastUserData + 4 * i + 2];
            originalRealAlpha = keywordsAvailable[lastUserData + 4 * i + 3];

            byte invDestRealAlpha = (byte)(0xFF - originalRealAlpha);
            byte invSourceRealAlpha = (byte)(0xFF - sourceRealAlpha);


            // Same exclusion rule as the packed overload: each channel becomes roughly s + d -
            // 2sd/255.
            destVal = (byte)(((sourceRealRed * originalRealAlpha + destVal * sourceRealAlpha - 2 * sourceRealRed * destVal + sourceRealRed * invDestRealAlpha + destVal * invSourceRealAlpha + 255) >> 8));
            destRealAlpha = (byte)(((sourceRealGreen * originalRealAlpha + destRealAlpha * sourceRealAlpha - 2 * sourceRealGreen * destRealAlpha + sourceRealGreen * invDestRealAlpha + destRealAlpha * invSourceRealAlpha + 255) >> 8));
            originalVal = (byte)(((sourceRealBlue * originalRealAlpha + originalVal * sourceRealAlpha - 2 * sourceRealBlue * originalVal + sourceRealBlue * invDestRealAlpha + originalVal * invSourceRealAlpha + 255) >> 8));


            //combined alpha
            originalRealAlpha = (byte)(sourceRealAlpha + originalRealAlpha - ((sourceRealAlpha * originalRealAlpha + 255) >> 8));

            // Bytes are written back in the same red, green, blue, alpha order they were read in.
            keywordsAvailable[lastUserData + 4 * i] = destVal;
            keywordsAvailable[lastUserData + 4 * i + 1] = destRealAlpha;
            keywordsAvailable[lastUserData + 4 * i + 2] = originalVal;
            keywordsAvailable[lastUserData + 4 * i + 3] = originalRealAlpha;
          }
        }
      }
    }

    /// <summary>
    /// The packed alpha, red, green, blue color is unpacked once per pixel and blended into a
    /// four-byte red, green, blue, alpha destination.
    /// </summary>
    internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
    {
      byte originalVal;
      byte destVal;
      byte originalRealAlpha;
      byte destRealAlpha;
      byte sourceRealRed;
      byte sourceRealGreen;
      byte sourceRealBlue;
      byte sourceRealAlpha;

      for (int i = 0; i < namesCount; i++)
      {
        if (propStoreHeader[parentData + i] != 0)
        {
          sourceRealRed = (byte)((handlerCollection >> 16) & 0xFF);
          sourceRealGreen = (byte)((handlerCollection >> 8) & 0xFF);
          sourceRealBlue = (byte)(handlerCollection & 0xFF);
          sourceRealAlpha = (byte)((handlerCollection >> 24) & 0xFF);

          // alpha
          if (propStoreHeader[parentData + i] < 0xFF)
          {
            sourceRealRed = (byte)((sourceRealRed * propStoreHeader[parentData + i] + (0xFF)) >> 8);
            sourceRealGreen = (byte)((sourceRealGreen * propStoreHeader[parentData + i] + (0xFF)) >> 8);
            sourceRealBlue = (byte)((sourceRealBlue * propStoreHeader[parentData + i] + (0xFF)) >> 8);
            sourceRealAlpha = (byte)((sourceRealAlpha * propStoreHeader[parentData + i] + (0xFF)) >> 8);
          }

          if (sourceRealAlpha != 0)
          {
            // Nothing is written until all four results are known, so each channel reads its
            // unblended destination value.
            destVal = keywordsAvailable[lastUserData + 4 * i];
            destRealAlpha = keywordsAvailable[lastUserData + 4 * i + 1];
            originalVal = keywordsAvailable[lastUserData + 4 * i + 2];
            originalRealAlpha = keywordsAvailable[lastUserData + 4 * i + 3];

            byte invDestRealAlpha = (byte)(0xFF - originalRealAlpha);
            byte invSourceRealAlpha = (byte)(0xFF - sourceRealAlpha);


            destVal = (byte)(((sourceRealRed * originalRealAlpha + destVal * sourceRealAlpha - 2 * sourceRealRed * destVal + sourceRealRed * invDestRealAlpha + destVal * invSourceRealAlpha + 255) >> 8));
            destRealAlpha = (byte)(((sourceRealGreen * originalRealAlpha + destRealAlpha * sourceRealAlpha - 2 * sourceRealGreen * destRealAlpha + sourceRealGreen * invDestRealAlpha + destRealAlpha * invSourceRealAlpha + 255) >> 8));
            originalVal = (byte)(((sourceRealBlue * originalRealAlpha + originalVal * sourceRealAlpha - 2 * sourceRealBlue * originalVal + sourceRealBlue * invDestRealAlpha + originalVal * invSourceRealAlpha + 255) >> 8));


            //combined alpha
            originalRealAlpha = (byte)(sourceRealAlpha + originalRealAlpha - ((sourceRealAlpha * originalRealAlpha + 255) >> 8));

            keywordsAvailable[lastUserData + 4 * i] = destVal;
            keywordsAvailable[lastUserData + 4 * i + 1] = destRealAlpha;
            keywordsAvailable[lastUserData + 4 * i + 2] = originalVal;
            keywordsAvailable[lastUserData + 4 * i + 3] = originalRealAlpha;
          }
        }
      }
    }
  }

}
