/*
 * Applies a lighten blend under a per-pixel coverage mask. Where source and destination overlap,
 * each channel takes the larger of the source and destination values, each weighted by the other's
 * alpha; where only one layer covers, that layer shows through. Each overload takes a pixel span
 * or one solid color as the source and handles one format: packed ARGB ints, RGBA bytes, RGB
 * bytes, gray bytes or gray/alpha byte pairs. The mask scales the source alpha, and pixels with a
 * zero mask or zero masked alpha are skipped. All channel math is integer: colors are
 * premultiplied, combined, and, where the destination has alpha, divided back by the new union
 * alpha before storing.
 */
namespace MivaFen.Render.Uwp
{
    
    /// <summary>
    /// Stateless overrides of BlendCompositor's per-format hooks; the overloads share the
    /// premultiply-and-combine step and differ in pixel layout, in where the source alpha comes
    /// from, and in whether a destination alpha exists to update.
    /// </summary>
    internal class LightenBlendCompositor : BlendCompositor
    {
        
        public LightenBlendCompositor()
        {
        }
        
        /// <summary>
        /// Packed ARGB ints in both spans, with alpha in bits 24–31 followed by red, green and
        /// blue, one int per pixel at offset + i in each array.
        /// </summary>
        internal override void BlendRgba(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, premultDestRed, premultDestGreen, premultDestBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue, premultSrcRed, premultSrcGreen, premultSrcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
                    srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
                    srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
                    srcBlue = (byte)(source[sourceOffset + i] & 255);
                    // A full mask would leave the alpha unchanged anyway, since (a * 255 + 255) >>
                    // 8 equals a for every byte a, so the multiply is skipped.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    // A fully transparent masked source leaves the destination pixel untouched.
                    if (srcAlpha != 0)
                    {
                        // Premultiplies with (c * a + 255) >> 8, roughly c * a / 255: red 200 at
                        // alpha 128 gives (25600 + 255) >> 8 = 100.
                        premultSrcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                        premultSrcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        premultSrcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        // The destination is premultiplied the same way; an opaque destination
                        // keeps its values, because scaling by 255 this way returns the input,
                        // e.g. (100 * 255 + 255) >> 8 = 100.
                        premultDestRed = (byte)(destRed * destAlpha + 255 >> 8);
                        premultDestGreen = (byte)(destGreen * destAlpha + 255 >> 8);
                        premultDestBlue = (byte)(destBlue * destAlpha + 255 >> 8);
                        // Complements of the two alphas, used for the part of each layer that the
                        // other does not cover.
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Lighten term: max(Cs*ad, Cd*as) + Cs*(255-ad) + Cd*(255-as), all scaled
                        // by 1/256. Each product is at most about 65025, so the sum fits in an
                        // int. The result is divided back by the new alpha when it is stored.
                        destRed = (byte)(System.Math.Max(premultSrcRed * destAlpha, premultDestRed * srcAlpha) + premultSrcRed * invDestAlpha + premultDestRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(System.Math.Max(premultSrcGreen * destAlpha, premultDestGreen * srcAlpha) + premultSrcGreen * invDestAlpha + premultDestGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(System.Math.Max(premultSrcBlue * destAlpha, premultDestBlue * srcAlpha) + premultSrcBlue * invDestAlpha + premultDestBlue * invSrcAlpha + 255 >> 8);
                        // Union alpha, as + ad - as * ad / 255. Example: source red 200 at alpha
                        // 128 over opaque red 100 gives premultiplied 100 and 100 and a red sum of
                        // 25500 + 0 + 12700 + 255 = 38455, shifted to 150; alpha is 128 + 255 -
                        // 128 = 255, and the stored red is 150 * 255 / 255 = 150.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Un-premultiplies each channel by the new alpha with integer division;
                        // Math.Min caps the quotient at 255 so the value shifted into its byte
                        // cannot spill into the next channel.
                        destination[destinationOffset + i] = (destAlpha << 24) + (System.Math.Min(255, destRed * 255 / destAlpha) << 16) + (System.Math.Min(255, destGreen * 255 / destAlpha) << 8) + System.Math.Min(255, destBlue * 255 / destAlpha);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same lighten blend as the span overload, with one ARGB color as the source; its red,
        /// green and blue are unpacked once before the loop.
        /// </summary>
        internal override void BlendRgba(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, premultDestRed, premultDestGreen, premultDestBlue, srcAlpha;
            byte colorRed = (byte)(color >> 16 & 255);
            byte colorGreen = (byte)(color >> 8 & 255);
            byte colorBlue = (byte)(color & 255);
            byte premultSrcRed, premultSrcGreen, premultSrcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The color alpha is re-read on each pixel because the mask step below
                    // overwrites srcAlpha.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcRed = (byte)(colorRed * srcAlpha + 255 >> 8);
                        premultSrcGreen = (byte)(colorGreen * srcAlpha + 255 >> 8);
                        premultSrcBlue = (byte)(colorBlue * srcAlpha + 255 >> 8);
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        premultDestRed = (byte)(destRed * destAlpha + 255 >> 8);
                        premultDestGreen = (byte)(destGreen * destAlpha + 255 >> 8);
                        premultDestBlue = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destRed = (byte)(System.Math.Max(premultSrcRed * destAlpha, premultDestRed * srcAlpha) + premultSrcRed * invDestAlpha + premultDestRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(System.Math.Max(premultSrcGreen * destAlpha, premultDestGreen * srcAlpha) + premultSrcGreen * invDestAlpha + premultDestGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(System.Math.Max(premultSrcBlue * destAlpha, premultDestBlue * srcAlpha) + premultSrcBlue * invDestAlpha + premultDestBlue * invSrcAlpha + 255 >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + i] = (destAlpha << 24) + (System.Math.Min(255, destRed * 255 / destAlpha) << 16) + (System.Math.Min(255, destGreen * 255 / destAlpha) << 8) + System.Math.Min(255, destBlue * 255 / destAlpha);
                    }
                }
            }
        }
        
        /// <summary>
        /// RGBA byte spans, four bytes per pixel in R, G, B, A order, with pixel i starting at
        /// offset + 4 * i in both source and destination.
        /// </summary>
        internal override void BlendRgba(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, premultDestRed, premultDestGreen, premultDestBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue, premultSrcRed, premultSrcGreen, premultSrcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    // Same full-mask shortcut as the int overloads: a mask of 255 would give back
                    // the alpha unchanged.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                        premultSrcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        premultSrcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        premultDestRed = (byte)(destRed * destAlpha + 255 >> 8);
                        premultDestGreen = (byte)(destGreen * destAlpha + 255 >> 8);
                        premultDestBlue = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destRed = (byte)(System.Math.Max(premultSrcRed * destAlpha, premultDestRed * srcAlpha) + premultSrcRed * invDestAlpha + premultDestRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(System.Math.Max(premultSrcGreen * destAlpha, premultDestGreen * srcAlpha) + premultSrcGreen * invDestAlpha + premultDestGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(System.Math.Max(premultSrcBlue * destAlpha, premultDestBlue * srcAlpha) + premultSrcBlue * invDestAlpha + premultDestBlue * invSrcAlpha + 255 >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Same un-premultiply and 255 cap as the int overload, written back as
                        // separate bytes instead of one packed int.
                        destination[destinationOffset + 4 * i] = (byte)System.Math.Min(255, destRed * 255 / destAlpha);
                        destination[destinationOffset + 4 * i + 1] = (byte)System.Math.Min(255, destGreen * 255 / destAlpha);
                        destination[destinationOffset + 4 * i + 2] = (byte)System.Math.Min(255, destBlue * 255 / destAlpha);
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }
        
        /// <summary>
        /// One ARGB int color blended into RGBA bytes: the color's channels come from bit
        /// positions, the destination's from byte positions.
        /// </summary>
        internal override void BlendRgba(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, premultDestRed, premultDestGreen, premultDestBlue, srcAlpha;
            byte colorRed = (byte)(color >> 16 & 255);
            byte colorGreen = (byte)(color >> 8 & 255);
            byte colorBlue = (byte)(color & 255);
            byte premultSrcRed, premultSrcGreen, premultSrcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read on each pixel because the masked value replaces it.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcRed = (byte)(colorRed * srcAlpha + 255 >> 8);
                        premultSrcGreen = (byte)(colorGreen * srcAlpha + 255 >> 8);
                        premultSrcBlue = (byte)(colorBlue * srcAlpha + 255 >> 8);
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        premultDestRed = (byte)(destRed * destAlpha + 255 >> 8);
                        premultDestGreen = (byte)(destGreen * destAlpha + 255 >> 8);
                        premultDestBlue = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destRed = (byte)(System.Math.Max(premultSrcRed * destAlpha, premultDestRed * srcAlpha) + premultSrcRed * invDestAlpha + premultDestRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(System.Math.Max(premultSrcGreen * destAlpha, premultDestGreen * srcAlpha) + premultSrcGreen * invDestAlpha + premultDestGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(System.Math.Max(premultSrcBlue * destAlpha, premultDestBlue * srcAlpha) + premultSrcBlue * invDestAlpha + premultDestBlue * invSrcAlpha + 255 >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 4 * i] = (byte)System.Math.Min(255, destRed * 255 / destAlpha);
                        destination[destinationOffset + 4 * i + 1] = (byte)System.Math.Min(255, destGreen * 255 / destAlpha);
                        destination[destinationOffset + 4 * i + 2] = (byte)System.Math.Min(255, destBlue * 255 / destAlpha);
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }
        
        /// <summary>
        /// RGB destination with three bytes per pixel and no alpha, from RGBA source bytes;
        /// destAlpha is fixed at 255 so every destination pixel counts as opaque.
        /// </summary>
        internal override void BlendRgb(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destRed, destGreen, destBlue, premultDestRed, premultDestGreen, premultDestBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue, premultSrcRed, premultSrcGreen, premultSrcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcRed = (byte)(srcRed * srcAlpha + 255 >> 8);
                        premultSrcGreen = (byte)(srcGreen * srcAlpha + 255 >> 8);
                        premultSrcBlue = (byte)(srcBlue * srcAlpha + 255 >> 8);
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        // With destAlpha 255 these premultiplications return the stored values
                        // unchanged.
                        premultDestRed = (byte)(destRed * destAlpha + 255 >> 8);
                        premultDestGreen = (byte)(destGreen * destAlpha + 255 >> 8);
                        premultDestBlue = (byte)(destBlue * destAlpha + 255 >> 8);
                        // invDestAlpha is 0 here, so the source-only term drops out and the sum
                        // reduces to max(Cs * 255, Cd * as) + Cd * (255 - as), with both colors
                        // premultiplied.
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destRed = (byte)(System.Math.Max(premultSrcRed * destAlpha, premultDestRed * srcAlpha) + premultSrcRed * invDestAlpha + premultDestRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(System.Math.Max(premultSrcGreen * destAlpha, premultDestGreen * srcAlpha) + premultSrcGreen * invDestAlpha + premultDestGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(System.Math.Max(premultSrcBlue * destAlpha, premultDestBlue * srcAlpha) + premultSrcBlue * invDestAlpha + premultDestBlue * invSrcAlpha + 255 >> 8);
                        // The union alpha here would be as + 255 - as = 255, so the sums are
                        // already straight colors and are stored with no division and no alpha
                        // write.
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }
        
        /// <summary>
        /// One ARGB color into RGB bytes, with the same opaque-destination shortcut as the span
        /// overload.
        /// </summary>
        internal override void BlendRgb(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destRed, destGreen, destBlue, premultDestRed, premultDestGreen, premultDestBlue, srcAlpha;
            byte colorRed = (byte)(color >> 16 & 255);
            byte colorGreen = (byte)(color >> 8 & 255);
            byte colorBlue = (byte)(color & 255);
            byte premultSrcRed, premultSrcGreen, premultSrcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read on each pixel because the masked value replaces it.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcRed = (byte)(colorRed * srcAlpha + 255 >> 8);
                        premultSrcGreen = (byte)(colorGreen * srcAlpha + 255 >> 8);
                        premultSrcBlue = (byte)(colorBlue * srcAlpha + 255 >> 8);
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        premultDestRed = (byte)(destRed * destAlpha + 255 >> 8);
                        premultDestGreen = (byte)(destGreen * destAlpha + 255 >> 8);
                        premultDestBlue = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destRed = (byte)(System.Math.Max(premultSrcRed * destAlpha, premultDestRed * srcAlpha) + premultSrcRed * invDestAlpha + premultDestRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(System.Math.Max(premultSrcGreen * destAlpha, premultDestGreen * srcAlpha) + premultSrcGreen * invDestAlpha + premultDestGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(System.Math.Max(premultSrcBlue * destAlpha, premultDestBlue * srcAlpha) + premultSrcBlue * invDestAlpha + premultDestBlue * invSrcAlpha + 255 >> 8);
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gray destination with one byte per pixel, treated as opaque, from a source of gray/alpha
        /// pairs at 2 * i and 2 * i + 1.
        /// </summary>
        internal override void BlendGray(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray, premultDestGray, srcAlpha, srcGray, premultSrcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                        destGray = destination[destinationOffset + i];
                        premultDestGray = (byte)(destGray * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        // Source gray 200 at alpha 128 over gray 100 gives 150, as in the RGBA
                        // example; source gray 50 at alpha 255 leaves 100 in place, because max(50
                        // * 255, 100 * 255) picks the destination.
                        destGray = (byte)(System.Math.Max(premultSrcGray * destAlpha, premultDestGray * srcAlpha) + premultSrcGray * invDestAlpha + premultDestGray * invSrcAlpha + 255 >> 8);
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }
        
        /// <summary>
        /// The gray color int carries alpha in bits 8–15 and gray in bits 0–7; the alpha is re-read
        /// on each pixel because the mask step overwrites it.
        /// </summary>
        internal override void BlendGray(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray, premultDestGray, srcAlpha;
            byte colorGray = (byte)(color & 255);
            byte premultSrcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)(color >> 8 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcGray = (byte)(colorGray * srcAlpha + 255 >> 8);
                        destGray = destination[destinationOffset + i];
                        premultDestGray = (byte)(destGray * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destGray = (byte)(System.Math.Max(premultSrcGray * destAlpha, premultDestGray * srcAlpha) + premultSrcGray * invDestAlpha + premultDestGray * invSrcAlpha + 255 >> 8);
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gray/alpha pairs in both spans; like the RGBA overloads, it updates the destination
        /// alpha and divides the gray back by it.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha, destGray, premultDestGray, srcAlpha, srcGray, premultSrcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcGray = (byte)(srcGray * srcAlpha + 255 >> 8);
                        destGray = destination[destinationOffset + 2 * i];
                        destAlpha = destination[destinationOffset + 2 * i + 1];
                        premultDestGray = (byte)(destGray * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destGray = (byte)(System.Math.Max(premultSrcGray * destAlpha, premultDestGray * srcAlpha) + premultSrcGray * invDestAlpha + premultDestGray * invSrcAlpha + 255 >> 8);
                        // Union alpha. Over an empty destination (alpha 0), source gray 100 at
                        // alpha 200 premultiplies to 79; the sum reduces to 79, the alpha to 200 +
                        // 0 - 0 = 200, and the stored gray is 79 * 255 / 200 = 100.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Un-premultiplies by the new alpha and caps at 255 so the result fits in
                        // the gray byte.
                        destination[destinationOffset + 2 * i] = (byte)System.Math.Min(255, destGray * 255 / destAlpha);
                        destination[destinationOffset + 2 * i + 1] = destAlpha;
                    }
                }
            }
        }
        
        /// <summary>
        /// One gray/alpha color, with alpha in bits 8–15 and gray in bits 0–7, blended into
        /// gray/alpha pairs.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destGray, premultDestGray, srcAlpha;
            byte colorGray = (byte)(color & 255);
            byte premultSrcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read on each pixel because the masked value replaces it.
                    srcAlpha = (byte)(color >> 8 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        premultSrcGray = (byte)(colorGray * srcAlpha + 255 >> 8);
                        destGray = destination[destinationOffset + 2 * i];
                        destAlpha = destination[destinationOffset + 2 * i + 1];
                        premultDestGray = (byte)(destGray * destAlpha + 255 >> 8);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        destGray = (byte)(System.Math.Max(premultSrcGray * destAlpha, premultDestGray * srcAlpha) + premultSrcGray * invDestAlpha + premultDestGray * invSrcAlpha + 255 >> 8);
                        // Same union alpha and division as the span overload, with the color's
                        // gray as the source for every pixel.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 2 * i] = (byte)System.Math.Min(255, destGray * 255 / destAlpha);
                        destination[destinationOffset + 2 * i + 1] = destAlpha;
                    }
                }
            }
        }
    }
}
