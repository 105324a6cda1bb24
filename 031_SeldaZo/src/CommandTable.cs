/*
 * Composites masked pixel spans onto a destination buffer at half the source opacity, using
 * straight (non-premultiplied) alpha and double-precision weights. Each method walks `count`
 * pixels from the given offsets and takes one mask byte per pixel. Pixels come in five layouts:
 * packed ARGB ints, 4-byte R,G,B,A, 3-byte R,G,B, 2-byte gray plus alpha, and 1-byte gray. Each
 * target layout has one overload that reads a source buffer and one that paints a single packed
 * color. The source alpha is scaled by the mask and then halved, and pixels whose resulting alpha
 * is zero are left untouched. Where the destination carries an alpha that is not opaque, both its
 * alpha and the color weight are adjusted so that partly transparent backgrounds take more of the
 * source color.
 */
using System.Windows;


namespace SeldaZo
{
  /// <summary>
  /// Every overload divides the source alpha by two before blending, so an opaque source at full
  /// mask reaches at most 127 and covers about half of what lies beneath it.
  /// </summary>
  internal class CommandTable : MenuItemContext
  {
    public CommandTable()
    {

    }

    /// <summary>
    /// Blends `count` packed ARGB source pixels onto packed ARGB destination pixels, with alpha in
    /// bits 24-31, then red, green and blue in the lower bytes. Source, destination and mask all
    /// advance one element per pixel from their own offsets.
    /// </summary>
    internal override void QuoteSymbol(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte srcAlpha;
      byte srcRed;
      byte srcGreen;
      byte srcBlue;
      double coverage;
      double inverse;
      double combinedAlpha;

      int i = 0;
      while (i < count) {
        // Scales the source alpha by the mask with `(a*m+255)>>8`, which is about a*m/255. For
        // example, alpha 200 under mask 128 gives (25600+255)>>8 = 100, and a zero mask always
        // gives 0.
        srcAlpha = (byte)((((source[sourceOffset + i] >> 24) & 255) * mask[maskOffset + i] + 255) >> 8);
        // Integer halving truncates, so alpha 100 becomes 50 and alpha 1 becomes 0, which then
        // skips the pixel.
        srcAlpha = (byte)(srcAlpha / 2);
        if (srcAlpha != 0) {
          if (srcAlpha == 255) {
            destination[destinationOffset + i] = source[sourceOffset + i];
          } else {
            srcRed = (byte)((source[sourceOffset + i] >> 16) & 255);
            srcGreen = (byte)((source[sourceOffset + i] >> 8) & 255);
            srcBlue = (byte)(source[sourceOffset + i] & 255);
            destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
            destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
            destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
            destBlue = (byte)(destination[destinationOffset + i] & 255);

            // Coverage is the halved alpha as a fraction. It stays above zero here because the
            // zero case was filtered out, which keeps the division further down finite.
            coverage = srcAlpha / 255.0;
            // An opaque destination skips this step and keeps alpha 255. Otherwise the new alpha
            // is the usual 'over' union da + c - da*c, and the color weight is divided by it. With
            // destination alpha 0 the union equals c, so the weight becomes 1 and the pixel takes
            // the source color outright.
            if (destAlpha != 255) {
              combinedAlpha = destAlpha / 255.0;
              combinedAlpha = (combinedAlpha + coverage) - (combinedAlpha * coverage);
              destAlpha = (byte)(combinedAlpha * 255);
              coverage = coverage / combinedAlpha;
            }

            // Linear mix of each channel, truncated by the byte cast. For example, opaque
            // destination red 100 under source red 200 at halved alpha 127 gives 100*128/255 +
            // 200*127/255 ≈ 149.8, stored as 149.
            inverse = 1.0 - coverage;
            destBlue = (byte)((destBlue * inverse) + (srcBlue * coverage));
            destGreen = (byte)((destGreen * inverse) + (srcGreen * coverage));
            destRed = (byte)((destRed * inverse) + (srcRed * coverage));

            // The fields do not overlap, so adding them equals OR-ing them. An alpha of 128 or
            // more sets the sign bit, which gives a negative int with the intended bit pattern.
            destination[destinationOffset + i] = (destAlpha << 24) +
              (destRed << 16) + (destGreen << 8) + destBlue;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints one packed ARGB color through the mask. Its channels are unpacked once before the
    /// loop, and only the per-pixel alpha depends on the mask.
    /// </summary>
    internal override void QuoteSymbol(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte colorAlpha = (byte)((color >> 24) & 255);
      byte alpha;
      byte colorRed = (byte)((color >> 16) & 255);
      byte colorGreen = (byte)((color >> 8) & 255);
      byte colorBlue = (byte)(color & 255);
      double coverage;
      double inverse;
      double combinedAlpha;

      int i = 0;
      while (i < count) {
        // Same mask scaling and halving as the source overload, applied to the color's own alpha.
        alpha = (byte)((colorAlpha * mask[maskOffset + i] + 255) >> 8);
        alpha = (byte)(alpha / 2);
        if (alpha != 0) {
          if (alpha == 255) {
            destination[destinationOffset + i] = color;
          } else {
            destAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
            destRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
            destGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
            destBlue = (byte)(destination[destinationOffset + i] & 255);

            coverage = alpha / 255.0;
            if (destAlpha != 255) {
              combinedAlpha = destAlpha / 255.0;
              combinedAlpha = (combinedAlpha + coverage) - (combinedAlpha * coverage);
              destAlpha = (byte)(combinedAlpha * 255);
              coverage = coverage / combinedAlpha;
            }

            inverse = 1.0 - coverage;
            destBlue = (byte)((destBlue * inverse) + (colorBlue * coverage));
            destGreen = (byte)((destGreen * inverse) + (colorGreen * coverage));
            destRed = (byte)((destRed * inverse) + (colorRed * coverage));

            destination[destinationOffset + i] = (destAlpha << 24) +
              (destRed << 16) + (destGreen << 8) + destBlue;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Works on byte buffers with 4 bytes per pixel in R,G,B,A order, while the mask stays at one
    /// byte per pixel. A zero mask byte skips the pixel before any channel is read.
    /// </summary>
    internal override void QuoteSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte srcAlpha;
      byte srcRed;
      byte srcGreen;
      byte srcBlue;
      double coverage;
      double inverse;
      double combinedAlpha;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          srcAlpha = source[sourceOffset + 4 * i + 3];
          srcAlpha = (byte)(srcAlpha / 2);
          if (srcAlpha != 0) {
            srcRed = source[sourceOffset + 4 * i];
            srcGreen = source[sourceOffset + 4 * i + 1];
            srcBlue = source[sourceOffset + 4 * i + 2];
            destRed = destination[destinationOffset + 4 * i];
            destGreen = destination[destinationOffset + 4 * i + 1];
            destBlue = destination[destinationOffset + 4 * i + 2];
            destAlpha = destination[destinationOffset + 4 * i + 3];

            // The mask is folded into the weight here rather than into the alpha byte. For
            // example, mask 255 with source alpha 200 halved to 100 gives 255*100/255/255 ≈ 0.392.
            coverage = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;
            if (destAlpha != 255) {
              combinedAlpha = destAlpha / 255.0;
              combinedAlpha = (combinedAlpha + coverage) - (combinedAlpha * coverage);
              destAlpha = (byte)(combinedAlpha * 255);
              coverage = coverage / combinedAlpha;
            }

            inverse = 1.0 - coverage;
            destBlue = (byte)((destBlue * inverse) + (srcBlue * coverage));
            destGreen = (byte)((destGreen * inverse) + (srcGreen * coverage));
            destRed = (byte)((destRed * inverse) + (srcRed * coverage));

            destination[destinationOffset + 4 * i] = destRed;
            destination[destinationOffset + 4 * i + 1] = destGreen;
            destination[destinationOffset + 4 * i + 2] = destBlue;
            destination[destinationOffset + 4 * i + 3] = destAlpha;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints a packed ARGB color into 4-byte R,G,B,A pixels. Unlike the int overload, it halves
    /// the color alpha before applying the mask, and it writes the alpha byte together with the
    /// channels.
    /// </summary>
    internal override void QuoteSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte alpha;
      byte colorRed = (byte)((color >> 16) & 255);
      byte colorGreen = (byte)((color >> 8) & 255);
      byte colorBlue = (byte)(color & 255);
      double coverage;
      double inverse;
      double combinedAlpha;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          alpha = (byte)((color >> 24) & 255);
          alpha = (byte)(alpha / 2);
          if (alpha != 0) {
            // Mask scaling after halving. An opaque color under mask 255 gives (127*255+255)>>8 =
            // 127. Any nonzero mask keeps at least 1 here, because (1*1+255)>>8 is 1.
            alpha = (byte)((alpha * mask[maskOffset + i] + 255) >> 8);
            if (alpha == 255) {
              destination[destinationOffset + 4 * i] = colorRed;
              destination[destinationOffset + 4 * i + 1] = colorGreen;
              destination[destinationOffset + 4 * i + 2] = colorBlue;
              destination[destinationOffset + 4 * i + 3] = alpha;
            } else {
              destRed = destination[destinationOffset + 4 * i];
              destGreen = destination[destinationOffset + 4 * i + 1];
              destBlue = destination[destinationOffset + 4 * i + 2];
              destAlpha = destination[destinationOffset + 4 * i + 3];

              coverage = alpha / 255.0;
              if (destAlpha != 255) {
                combinedAlpha = destAlpha / 255.0;
                combinedAlpha = (combinedAlpha + coverage) - (combinedAlpha * coverage);
                destAlpha = (byte)(combinedAlpha * 255);
                coverage = coverage / combinedAlpha;
              }

              inverse = 1.0 - coverage;
              destBlue = (byte)((destBlue * inverse) + (colorBlue * coverage));
              destGreen = (byte)((destGreen * inverse) + (colorGreen * coverage));
              destRed = (byte)((destRed * inverse) + (colorRed * coverage));

              destination[destinationOffset + 4 * i] = destRed;
              destination[destinationOffset + 4 * i + 1] = destGreen;
              destination[destinationOffset + 4 * i + 2] = destBlue;
              destination[destinationOffset + 4 * i + 3] = destAlpha;
            }
          }
        }
        i++;
      }
    }

    /// <summary>
    /// The destination is one gray byte per pixel with no alpha of its own, so it is treated as
    /// opaque and mixed linearly. The source holds gray and alpha pairs, 2 bytes per pixel.
    /// </summary>
    internal override void CloneMenu(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destGray;
      byte srcAlpha;
      byte srcGray;
      double coverage;
      double inverse;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          srcAlpha = source[sourceOffset + 2 * i + 1];
          srcAlpha = (byte)(srcAlpha / 2);
          if (srcAlpha != 0) {
            srcGray = source[sourceOffset + 2 * i];
            destGray = destination[destinationOffset + i];
            coverage = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;
            inverse = 1.0 - coverage;
            destGray = (byte)((destGray * inverse) + (srcGray * coverage));
            destination[destinationOffset + i] = destGray;
          }
        }
        i++;
      }
    }

    internal override void CloneMenu(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destGray;
      // For gray targets the color packs alpha in bits 8-15 and gray in bits 0-7. The alpha is
      // halved once up front, so a halved alpha of 0 turns every pixel into a no-op.
      byte colorAlpha = (byte)(((color >> 8) & 255) / 2);
      byte colorGray = (byte)(color & 255);
      double coverage;
      double inverse;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          if (colorAlpha != 0) {
            destGray = destination[destinationOffset + i];
            coverage = mask[maskOffset + i] * colorAlpha / 255.0 / 255.0;
            inverse = 1.0 - coverage;
            destGray = (byte)((destGray * inverse) + (colorGray * coverage));
            destination[destinationOffset + i] = destGray;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// The destination holds gray and alpha pairs, so it follows the same union-alpha rule as the
    /// RGBA overloads and writes both bytes back.
    /// </summary>
    internal override void BatchBuild(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destGray;
      byte srcAlpha;
      byte srcGray;
      double coverage;
      double inverse;
      double combinedAlpha;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          srcAlpha = source[sourceOffset + 2 * i + 1];
          srcAlpha = (byte)(srcAlpha / 2);
          if (srcAlpha != 0) {
            srcGray = source[sourceOffset + 2 * i];
            destGray = destination[destinationOffset + 2 * i];
            destAlpha = destination[destinationOffset + 2 * i + 1];
            coverage = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;
            if (destAlpha != 255) {
              combinedAlpha = destAlpha / 255.0;
              combinedAlpha = (combinedAlpha + coverage) - (combinedAlpha * coverage);
              destAlpha = (byte)(combinedAlpha * 255);
              coverage = coverage / combinedAlpha;
            }

            inverse = 1.0 - coverage;
            destGray = (byte)((destGray * inverse) + (srcGray * coverage));
            destination[destinationOffset + 2 * i] = destGray;
            destination[destinationOffset + 2 * i + 1] = destAlpha;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Paints a packed gray color (alpha in bits 8-15, gray in bits 0-7) into gray and alpha pairs,
    /// adjusting both the alpha and the color weight for non-opaque destinations.
    /// </summary>
    internal override void BatchBuild(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destAlpha;
      byte destGray;
      byte colorAlpha = (byte)(((color >> 8) & 255) / 2);
      byte colorGray = (byte)(color & 255);
      double coverage;
      double inverse;
      double combinedAlpha;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          if (colorAlpha != 0) {
            destGray = destination[destinationOffset + 2 * i];
            destAlpha = destination[destinationOffset + 2 * i + 1];
            coverage = mask[maskOffset + i] * colorAlpha / 255.0 / 255.0;
            if (destAlpha != 255) {
              combinedAlpha = destAlpha / 255.0;
              combinedAlpha = (combinedAlpha + coverage) - (combinedAlpha * coverage);
              destAlpha = (byte)(combinedAlpha * 255);
              coverage = coverage / combinedAlpha;
            }

            inverse = 1.0 - coverage;
            destGray = (byte)((destGray * inverse) + (colorGray * coverage));
            destination[destinationOffset + 2 * i] = destGray;
            destination[destinationOffset + 2 * i + 1] = destAlpha;
          }
        }
        i++;
      }
    }

    /// <summary>
    /// Blends 4-byte R,G,B,A source pixels into a 3-byte R,G,B destination. The destination has no
    /// alpha, so it is mixed as opaque and only the color bytes are written.
    /// </summary>
    internal override void SortOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
      byte destRed;
      byte destGreen;
      byte destBlue;
      byte srcAlpha;
      byte srcRed;
      byte srcGreen;
      byte srcBlue;
      double coverage;
      double inverse;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          srcAlpha = source[sourceOffset + 4 * i + 3];
          srcAlpha = (byte)(srcAlpha / 2);
          if (srcAlpha != 0) {
            srcRed = source[sourceOffset + 4 * i];
            srcGreen = source[sourceOffset + 4 * i + 1];
            srcBlue = source[sourceOffset + 4 * i + 2];
            destRed = destination[destinationOffset + 3 * i];
            destGreen = destination[destinationOffset + 3 * i + 1];
            destBlue = destination[destinationOffset + 3 * i + 2];
            coverage = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;
            inverse = 1.0 - coverage;
            destBlue = (byte)((destBlue * inverse) + (srcBlue * coverage));
            destGreen = (byte)((destGreen * inverse) + (srcGreen * coverage));
            destRed = (byte)((destRed * inverse) + (srcRed * coverage));
            destination[destinationOffset + 3 * i] = destRed;
            destination[destinationOffset + 3 * i + 1] = destGreen;
            destination[destinationOffset + 3 * i + 2] = destBlue;
          }
        }
        i++;
      }
    }

    internal override void SortOutline(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
      byte destRed;
      byte destGreen;
      byte destBlue;
      // Halves the packed color's alpha once before the loop. The channels are mixed into 3-byte
      // R,G,B pixels by the same linear weight used in the source overload.
      byte colorAlpha = (byte)(((color >> 24) & 255) / 2);
      byte colorRed = (byte)((color >> 16) & 255);
      byte colorGreen = (byte)((color >> 8) & 255);
      byte colorBlue = (byte)(color & 255);
      double coverage;
      double inverse;

      int i = 0;
      while (i < count) {
        if (mask[maskOffset + i] != 0) {
          if (colorAlpha != 0) {
            destRed = destination[destinationOffset + 3 * i];
            destGreen = destination[destinationOffset + 3 * i + 1];
            destBlue = destination[destinationOffset + 3 * i + 2];
            coverage = mask[maskOffset + i] * colorAlpha / 255.0 / 255.0;
            inverse = 1.0 - coverage;
            destBlue = (byte)((destBlue * inverse) + (colorBlue * coverage));
            destGreen = (byte)((destGreen * inverse) + (colorGreen * coverage));
            destRed = (byte)((destRed * inverse) + (colorRed * coverage));
            destination[destinationOffset + 3 * i] = destRed;
            destination[destinationOffset + 3 * i + 1] = destGreen;
            destination[destinationOffset + 3 * i + 2] = destBlue;
          }
        }
        i++;
      }
    }
  }
}
