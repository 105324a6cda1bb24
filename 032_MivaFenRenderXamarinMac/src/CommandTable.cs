/*
 * Blends spans of pixels into a destination span under a per-pixel coverage mask, taking the
 * incoming pixels from a source span or from one packed color. The overloads differ in pixel
 * layout: packed ARGB ints, four bytes per pixel in R,G,B,A order, three-byte R,G,B destinations
 * with an implied opaque background, and two-byte value-plus-alpha sources written into one-byte
 * destinations. For each pixel, the mask byte scales only the incoming alpha, not its color.
 * Pixels with a zero mask or a zero resulting alpha are left alone. Each color channel is then
 * chosen between two formulas by comparing cross-multiplied colors and alphas against the product
 * of the two alphas. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Has no fields. The constructor only calls the base, and every override follows the same
  /// sequence: read, mask, blend, then write back in place.
  /// </summary>
  class CommandTable : ImageSerializer
  {
    public CommandTable():base()
    {
    }

    /// <summary>
    /// Both spans hold packed ints with alpha in bits 24-31, red in 16-23, green in 8-15 and blue
    /// in 0-7. Index i of source, destination and mask refers to the same pixel, so each array must
    /// hold count elements past its own offset.
    /// </summary>
    internal override void GenerateContext(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        // A zero mask byte means no coverage, so the destination pixel is neither read nor
        // written.
        if (mask[maskOffset + index] != 0)
        {
          // The & 0xFF after each shift is needed because >> on a negative int sign-extends, and
          // any pixel with alpha 128 or more is negative as an int.
          contextAlpha = (byte)((source[sourceOffset + index] >> 24) & 0xFF);
          contextRed = (byte)((source[sourceOffset + index] >> 16) & 0xFF);
          contextGreen = (byte)((source[sourceOffset + index] >> 8) & 0xFF);
          contextBlue = (byte)((source[sourceOffset + index]) & 0xFF);

          // Only partial coverage rescales alpha. A mask of 255 is skipped because (a*255+255)>>8
          // equals a for every byte a. Example: alpha 255 under mask 128 gives (32640+255)>>8 =
          // 128. The color channels are left unscaled.
          if (mask[maskOffset + index] < 255)
          {
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          // Alpha after masking is zero only when the source alpha was already zero, since
          // (a*m+255)>>8 is at least 1 for any nonzero a and m. Fully transparent pixels therefore
          // never touch the destination.
          if (contextAlpha != 0)
          {
            backgroundAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
            backgroundRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
            backgroundGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
            backgroundBlue = (byte)((destination[destinationOffset + index]) & 0xFF);

            // These are the uncovered fractions, 255 minus each alpha. They weight the terms that
            // carry one layer's color where the other layer is absent.
            int backInvAlpha = 255 - backgroundAlpha;
            byte contextInvAlpha = (byte)(255 - contextAlpha);
            // Each channel of one layer is multiplied by the other layer's alpha. These cross
            // products feed the branch test below, and the background one is also the dividend of
            // the else branch.
            int backRedTimesAlpha = backgroundRed * contextAlpha, backGreenTimesAlpha = backgroundGreen * contextAlpha, backBlueTimesAlpha = backgroundBlue * contextAlpha;
            int contextRedTimesAlpha = contextRed * backgroundAlpha, contextGreenTimesAlpha = contextGreen * backgroundAlpha, contextBlueTimesAlpha = contextBlue * backgroundAlpha;
            int alphaProduct = contextAlpha * backgroundAlpha;

            // The test compares sourceRed*backAlpha + backRed*sourceAlpha with the alpha product.
            // If it is at least the product, the result is the product plus both uncovered terms,
            // rounded by +255 and >>8. Otherwise backRed*sourceAlpha is divided by 255 -
            // (sourceRed<<8)/sourceAlpha, and the uncovered terms are added. The else branch runs
            // only with nonzero backgroundAlpha and contextRed below contextAlpha, so the divisor
            // is at least 1. Example with both alphas 255, source 100 and back 50: the sum is
            // 38250, below 65025, so 12750/155 = 82.
            backgroundRed = (byte)((((uint)contextRedTimesAlpha + (uint)backRedTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha)) + 255) >> 8 : (backRedTimesAlpha / (255 - ((contextRed << 8) / contextAlpha))) + (((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha) + 255) >> 8));
            // Green and blue repeat the red rule on their own channels. All three read the
            // original backgroundAlpha, which is why alpha is only updated after them.
            backgroundGreen = (byte)((((uint)contextGreenTimesAlpha + (uint)backGreenTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha)) + 255) >> 8 : (backGreenTimesAlpha / (255 - ((contextGreen << 8) / contextAlpha))) + (((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha) + 255) >> 8));
            backgroundBlue = (byte)((((uint)contextBlueTimesAlpha + (uint)backBlueTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha)) + 255) >> 8 : (backBlueTimesAlpha / (255 - ((contextBlue << 8) / contextAlpha))) + (((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha) + 255) >> 8));
            // This is the rounded union alpha a + b - ab/255. Example: a=128 and b=128 give 256 -
            // ((16384+255)>>8) = 192. For byte inputs the result stays within 0..255, so the cast
            // does not wrap.
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));

            // The four fields do not overlap, so | assembles the ARGB int. An alpha of 128 or more
            // makes it negative, which the masked reads above account for.
            destination[destinationOffset + index] = (backgroundAlpha << 24) | (backgroundRed << 16) | (backgroundGreen << 8) | backgroundBlue;

          }
        }
      }
    }

    /// <summary>
    /// Performs the same blend as the span overload above, but every covered pixel takes the one
    /// packed ARGB color, so only destination and mask advance with index.
    /// </summary>
    internal override void GenerateContext(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          // The color is unpacked again for each covered pixel because the mask step below
          // overwrites contextAlpha for that pixel.
          contextAlpha = (byte)((color >> 24) & 0xFF);
          contextRed = (byte)((color >> 16) & 0xFF);
          contextGreen = (byte)((color >> 8) & 0xFF);
          contextBlue = (byte)((color) & 0xFF);

          if (mask[maskOffset + index] < 255)
          {
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          // Zero is possible only when the color's own alpha is zero, in which case no pixel of
          // the span changes.
          if (contextAlpha != 0)
          {
            backgroundAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
            backgroundRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
            backgroundGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
            backgroundBlue = (byte)((destination[destinationOffset + index]) & 0xFF);

            // The inverse alphas and cross products are computed exactly as in the span overload,
            // from the unpacked destination and the masked color.
            int backInvAlpha = 255 - backgroundAlpha;
            byte contextInvAlpha = (byte)(255 - contextAlpha);
            int backRedTimesAlpha = backgroundRed * contextAlpha, backGreenTimesAlpha = backgroundGreen * contextAlpha, backBlueTimesAlpha = backgroundBlue * contextAlpha;
            int contextRedTimesAlpha = contextRed * backgroundAlpha, contextGreenTimesAlpha = contextGreen * backgroundAlpha, contextBlueTimesAlpha = contextBlue * backgroundAlpha;
            int alphaProduct = contextAlpha * backgroundAlpha;

            // The channel formulas are identical to the span overload. The else-branch divisor
            // stays at least 1 for the same reason: that branch needs contextRed below
            // contextAlpha.
            backgroundRed = (byte)((((uint)contextRedTimesAlpha + (uint)backRedTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha)) + 255) >> 8 : (backRedTimesAlpha / (255 - ((contextRed << 8) / contextAlpha))) + (((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha) + 255) >> 8));
            backgroundGreen = (byte)((((uint)contextGreenTimesAlpha + (uint)backGreenTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha)) + 255) >> 8 : (backGreenTimesAlpha / (255 - ((contextGreen << 8) / contextAlpha))) + (((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha) + 255) >> 8));
            backgroundBlue = (byte)((((uint)contextBlueTimesAlpha + (uint)backBlueTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha)) + 255) >> 8 : (backBlueTimesAlpha / (255 - ((contextBlue << 8) / contextAlpha))) + (((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha) + 255) >> 8));
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));

            // The result is repacked in the same alpha-in-top-byte layout that was read.
            destination[destinationOffset + index] = (backgroundAlpha << 24) | (backgroundRed << 16) | (backgroundGreen << 8) | backgroundBlue;

          }
        }
      }
    }

    /// <summary>
    /// Pixels are four consecutive bytes in R,G,B,A order, so pixel i starts at offset + i*4 (index
    /// &lt;&lt; 2) in both source and destination, while the mask advances one byte per pixel.
    /// Example: index 3 reads bytes offset+12 through offset+15.
    /// </summary>
    internal override void GenerateContext(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          contextRed = source[sourceOffset + (index << 2)];
          contextGreen = source[sourceOffset + (index << 2) + 1];
          contextBlue = source[sourceOffset + (index << 2) + 2];
          contextAlpha = source[sourceOffset + (index << 2) + 3];

          if (mask[maskOffset + index] < 255)
          {
            // As in the int overloads, only alpha is scaled by partial coverage. Red, green and
            // blue keep their source bytes.
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            backgroundRed = destination[destinationOffset + (index << 2)];
            backgroundGreen = destination[destinationOffset + (index << 2) + 1];
            backgroundBlue = destination[destinationOffset + (index << 2) + 2];
            // Here alpha is the fourth byte of the pixel, not the top byte of an int.
            backgroundAlpha = destination[destinationOffset + (index << 2) + 3];

            int backInvAlpha = 255 - backgroundAlpha;
            byte contextInvAlpha = (byte)(255 - contextAlpha);
            int backRedTimesAlpha = backgroundRed * contextAlpha, backGreenTimesAlpha = backgroundGreen * contextAlpha, backBlueTimesAlpha = backgroundBlue * contextAlpha;
            int contextRedTimesAlpha = contextRed * backgroundAlpha, contextGreenTimesAlpha = contextGreen * backgroundAlpha, contextBlueTimesAlpha = contextBlue * backgroundAlpha;
            int alphaProduct = contextAlpha * backgroundAlpha;

            // Each channel uses the same two-branch rule as the int overloads, applied to
            // byte-addressed values.
            backgroundRed = (byte)((((uint)contextRedTimesAlpha + (uint)backRedTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha)) + 255) >> 8 : (backRedTimesAlpha / (255 - ((contextRed << 8) / contextAlpha))) + (((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha) + 255) >> 8));
            backgroundGreen = (byte)((((uint)contextGreenTimesAlpha + (uint)backGreenTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha)) + 255) >> 8 : (backGreenTimesAlpha / (255 - ((contextGreen << 8) / contextAlpha))) + (((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha) + 255) >> 8));
            backgroundBlue = (byte)((((uint)contextBlueTimesAlpha + (uint)backBlueTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha)) + 255) >> 8 : (backBlueTimesAlpha / (255 - ((contextBlue << 8) / contextAlpha))) + (((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha) + 255) >> 8));
            // The union alpha is computed after the channels because they read the old
            // backgroundAlpha.
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));

            // The pixel is written back in the same R,G,B,A order, overwriting the destination in
            // place.
            destination[destinationOffset + (index << 2)] = backgroundRed;
            destination[destinationOffset + (index << 2) + 1] = backgroundGreen;
            destination[destinationOffset + (index << 2) + 2] = backgroundBlue;
            destination[destinationOffset + (index << 2) + 3] = backgroundAlpha;

          }
        }
      }
    }

    /// <summary>
    /// Blends one packed ARGB color into four-byte R,G,B,A pixels. The color argument keeps the int
    /// bit layout, while the destination is byte-ordered.
    /// </summary>
    internal override void GenerateContext(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          // The color's top byte is alpha and is eventually stored as byte 3 of each destination
          // pixel.
          contextAlpha = (byte)((color >> 24) & 0xFF);
          contextRed = (byte)((color >> 16) & 0xFF);
          contextGreen = (byte)((color >> 8) & 0xFF);
          contextBlue = (byte)((color) & 0xFF);

          if (mask[maskOffset + index] < 255)
          {
            // Partial coverage rescales only the color's alpha, rounding with +255 before the
            // shift.
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            // The destination pixel is read only after the pixel passes both the mask and the
            // alpha check.
            backgroundRed = destination[destinationOffset + (index << 2)];
            backgroundGreen = destination[destinationOffset + (index << 2) + 1];
            backgroundBlue = destination[destinationOffset + (index << 2) + 2];
            backgroundAlpha = destination[destinationOffset + (index << 2) + 3];

            int backInvAlpha = 255 - backgroundAlpha;
            byte contextInvAlpha = (byte)(255 - contextAlpha);
            int backRedTimesAlpha = backgroundRed * contextAlpha, backGreenTimesAlpha = backgroundGreen * contextAlpha, backBlueTimesAlpha = backgroundBlue * contextAlpha;
            int contextRedTimesAlpha = contextRed * backgroundAlpha, contextGreenTimesAlpha = contextGreen * backgroundAlpha, contextBlueTimesAlpha = contextBlue * backgroundAlpha;
            int alphaProduct = contextAlpha * backgroundAlpha;

            // The channel rule matches the other overloads. Only the sources of the inputs differ.
            backgroundRed = (byte)((((uint)contextRedTimesAlpha + (uint)backRedTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha)) + 255) >> 8 : (backRedTimesAlpha / (255 - ((contextRed << 8) / contextAlpha))) + (((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha) + 255) >> 8));
            backgroundGreen = (byte)((((uint)contextGreenTimesAlpha + (uint)backGreenTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha)) + 255) >> 8 : (backGreenTimesAlpha / (255 - ((contextGreen << 8) / contextAlpha))) + (((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha) + 255) >> 8));
            backgroundBlue = (byte)((((uint)contextBlueTimesAlpha + (uint)backBlueTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha)) + 255) >> 8 : (backBlueTimesAlpha / (255 - ((contextBlue << 8) / contextAlpha))) + (((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha) + 255) >> 8));
            backgroundAlpha = (byte)((uint)contextAlpha + (uint)backgroundAlpha - ((((uint)contextAlpha * (uint)backgroundAlpha) + 255) >> 8));

            // The four bytes are stored back at index*4 in R,G,B,A order.
            destination[destinationOffset + (index << 2)] = backgroundRed;
            destination[destinationOffset + (index << 2) + 1] = backgroundGreen;
            destination[destinationOffset + (index << 2) + 2] = backgroundBlue;
            destination[destinationOffset + (index << 2) + 3] = backgroundAlpha;

          }
        }
      }
    }
    
    /// <summary>
    /// Blends four-byte R,G,B,A source pixels into a three-byte R,G,B destination that has no alpha
    /// channel. The destination is treated as opaque: backgroundAlpha is fixed at 255, so
    /// backInvAlpha is 0 and every term weighted by it drops out. Pixel i sits at 4*i in source and
    /// 3*i in destination. Example: index 2 reads source offset+8 and destination offset+6.
    /// </summary>
    internal override void ReduceResource(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      // This is set once before the loop because there is no destination alpha to read.
      backgroundAlpha = 255;
      int backInvAlpha = 255 - backgroundAlpha;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          // Source bytes are read at index*4 while destination bytes are read at 3*index, so the
          // two arrays advance at different strides.
          contextRed = source[sourceOffset + (index << 2)];
          contextGreen = source[sourceOffset + (index << 2) + 1];
          contextBlue = source[sourceOffset + (index << 2) + 2];
          contextAlpha = source[sourceOffset + (index << 2) + 3];

          if (mask[maskOffset + index] < 255)
          {
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            backgroundRed = destination[destinationOffset + 3 * index];
            backgroundGreen = destination[destinationOffset + 3 * index + 1];
            backgroundBlue = destination[destinationOffset + 3 * index + 2];

            // With backgroundAlpha 255, alphaProduct is contextAlpha*255, and the test compares
            // contextRed*255 + backgroundRed*contextAlpha against it.
            byte contextInvAlpha = (byte)(255 - contextAlpha);
            int backRedTimesAlpha = backgroundRed * contextAlpha, backGreenTimesAlpha = backgroundGreen * contextAlpha, backBlueTimesAlpha = backgroundBlue * contextAlpha;
            int contextRedTimesAlpha = contextRed * backgroundAlpha, contextGreenTimesAlpha = contextGreen * backgroundAlpha, contextBlueTimesAlpha = contextBlue * backgroundAlpha;
            int alphaProduct = contextAlpha * backgroundAlpha;

            // No alpha is computed or written, because a + 255 - ((255a+255)>>8) equals 255 for
            // every byte a, so the background would stay opaque anyway.
            backgroundRed = (byte)((((uint)contextRedTimesAlpha + (uint)backRedTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha)) + 255) >> 8 : (backRedTimesAlpha / (255 - ((contextRed << 8) / contextAlpha))) + (((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha) + 255) >> 8));
            backgroundGreen = (byte)((((uint)contextGreenTimesAlpha + (uint)backGreenTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha)) + 255) >> 8 : (backGreenTimesAlpha / (255 - ((contextGreen << 8) / contextAlpha))) + (((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha) + 255) >> 8));
            backgroundBlue = (byte)((((uint)contextBlueTimesAlpha + (uint)backBlueTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha)) + 255) >> 8 : (backBlueTimesAlpha / (255 - ((contextBlue << 8) / contextAlpha))) + (((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha) + 255) >> 8));

            // Exactly three bytes are written at 3*index, matching the stride used for the reads.
            destination[destinationOffset + 3 * index] = backgroundRed;
            destination[destinationOffset + 3 * index + 1] = backgroundGreen;
            destination[destinationOffset + 3 * index + 2] = backgroundBlue;
          }
        }
      }
    }

    /// <summary>
    /// Performs the same opaque three-byte blend as the span overload, with one packed ARGB color
    /// in place of a source span.
    /// </summary>
    internal override void ReduceResource(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      int index;
      byte backgroundAlpha, backgroundRed, backgroundGreen, backgroundBlue;
      byte contextAlpha, contextRed, contextGreen, contextBlue;

      backgroundAlpha = 255;
      int backInvAlpha = 255 - backgroundAlpha;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          // The color is unpacked per pixel because partial coverage overwrites contextAlpha.
          contextAlpha = (byte)((color >> 24) & 0xFF);
          contextRed = (byte)((color >> 16) & 0xFF);
          contextGreen = (byte)((color >> 8) & 0xFF);
          contextBlue = (byte)((color) & 0xFF);

          if (mask[maskOffset + index] < 255)
          {
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          // Only covered, non-transparent pixels read and rewrite their three destination bytes.
          if (contextAlpha != 0)
          {
            backgroundRed = destination[destinationOffset + 3 * index];
            backgroundGreen = destination[destinationOffset + 3 * index + 1];
            backgroundBlue = destination[destinationOffset + 3 * index + 2];

            byte contextInvAlpha = (byte)(255 - contextAlpha);
            int backRedTimesAlpha = backgroundRed * contextAlpha, backGreenTimesAlpha = backgroundGreen * contextAlpha, backBlueTimesAlpha = backgroundBlue * contextAlpha;
            int contextRedTimesAlpha = contextRed * backgroundAlpha, contextGreenTimesAlpha = contextGreen * backgroundAlpha, contextBlueTimesAlpha = contextBlue * backgroundAlpha;
            int alphaProduct = contextAlpha * backgroundAlpha;

            // The branch test and formulas match the span overload, with backInvAlpha fixed at 0.
            backgroundRed = (byte)((((uint)contextRedTimesAlpha + (uint)backRedTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha)) + 255) >> 8 : (backRedTimesAlpha / (255 - ((contextRed << 8) / contextAlpha))) + (((contextRed * backInvAlpha) + (backgroundRed * contextInvAlpha) + 255) >> 8));
            backgroundGreen = (byte)((((uint)contextGreenTimesAlpha + (uint)backGreenTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha)) + 255) >> 8 : (backGreenTimesAlpha / (255 - ((contextGreen << 8) / contextAlpha))) + (((contextGreen * backInvAlpha) + (backgroundGreen * contextInvAlpha) + 255) >> 8));
            backgroundBlue = (byte)((((uint)contextBlueTimesAlpha + (uint)backBlueTimesAlpha >= alphaProduct)) ? (alphaProduct + ((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha)) + 255) >> 8 : (backBlueTimesAlpha / (255 - ((contextBlue << 8) / contextAlpha))) + (((contextBlue * backInvAlpha) + (backgroundBlue * contextInvAlpha) + 255) >> 8));
            
            destination[destinationOffset + 3 * index] = backgroundRed;
            destination[destinationOffset + 3 * index + 1] = backgroundGreen;
            destination[destinationOffset + 3 * index + 2] = backgroundBlue;
          }
        }
      }
    }

    /// <summary>
    /// This is the single-channel variant. Source pixels are two bytes, value then alpha, at 2*i,
    /// and the destination holds one byte per pixel at i. The destination is treated as opaque
    /// (backgroundAlpha 255, backInvAlpha 0), and the same branch rule used for color channels
    /// elsewhere in this class is applied to the one value.
    /// </summary>
    internal override void QuoteXmlFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
      byte backgroundAlpha;
      byte contextColor, contextAlpha;
      backgroundAlpha = 255;
      int backInvAlpha = 255 - backgroundAlpha;
      int index;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {
          // The value and its alpha sit in adjacent bytes, hence the index << 1 stride.
          contextColor = source[sourceOffset + (index << 1)];
          contextAlpha = source[sourceOffset + (index << 1) + 1];

          if (mask[maskOffset + index] < 255)
          {
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            // colorMinusAlpha is the source's uncovered fraction. Because the background alpha is
            // fixed, valueAColor is sourceValue*255 and valueColorMinusAlpha is sourceAlpha*255.
            byte colorMinusAlpha = (byte)(255 - contextAlpha);
            int valueAColor = contextColor * backgroundAlpha, valueColorMinusAlpha = contextAlpha * backgroundAlpha;
            int alphaTimescolor = (contextAlpha * destination[destinationOffset + index]);
            // The first product is always zero here since backInvAlpha is 0, so only the
            // destination's share under the uncovered source counts.
            int Multipliedcolor = (contextColor * backInvAlpha) + (destination[destinationOffset + index] * colorMinusAlpha);

            // Example: source value 0, alpha 255 and destination 100 give 0 + 25500 < 65025. The
            // else branch then gives 25500/255 = 100 plus (0+255)>>8 = 0, so the destination stays
            // 100.
            destination[destinationOffset + index] = (byte)((((uint)valueAColor + (uint)alphaTimescolor >= (uint)valueColorMinusAlpha)) ? ((uint)valueColorMinusAlpha + Multipliedcolor + 255) >> 8 : (alphaTimescolor / (255 - ((contextColor << 8) / contextAlpha))) + (((uint)Multipliedcolor + 255) >> 8));
          }
        }
      }
    }

    /// <summary>
    /// The gray value comes from bits 0-7 of color and alpha from bits 8-15, unlike the
    /// four-channel overloads, where alpha is in bits 24-31.
    /// </summary>
    internal override void QuoteXmlFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
      byte backgroundAlpha;
      byte contextColor, contextAlpha;      
      backgroundAlpha = 255;      
      int backInvAlpha = 255 - backgroundAlpha;      
      int index;

      for (index = 0; index < count; index++)
      {
        if (mask[maskOffset + index] != 0)
        {          
          contextAlpha = (byte)((color >> 8) & 0xFF);
          contextColor = (byte)((color) & 0xFF);

          if (mask[maskOffset + index] < 255)
          {
            // Partial coverage scales the color's alpha exactly as in the span version.
            contextAlpha = (byte)(((contextAlpha) * (((uint)mask[maskOffset + index])) + 255) >> 8);
          }

          if (contextAlpha != 0)
          {
            byte colorMinusAlpha = (byte)(255 - contextAlpha);
            int valueAColor = contextColor * backgroundAlpha, valueColorMinusAlpha = contextAlpha * backgroundAlpha;
            int alphaTimescolor = (contextAlpha * destination[destinationOffset + index]);
            int Multipliedcolor = (contextColor * backInvAlpha) + (destination[destinationOffset + index] * colorMinusAlpha);

            // The result uses the same two-branch rule as the span overload, written to the single
            // destination byte.
            destination[destinationOffset + index] = (byte)((((uint)valueAColor + (uint)alphaTimescolor >= (uint)valueColorMinusAlpha)) ? ((uint)valueColorMinusAlpha + Multipliedcolor + 255) >> 8 : (alphaTimescolor / (255 - ((contextColor << 8) / contextAlpha))) + (((uint)Multipliedcolor + 255) >> 8));
          }
        }
      }
    }
  }
}
