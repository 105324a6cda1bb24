/*
 * Blends spans of pixels into a destination buffer with the screen formula s + d − s·d/255, in
 * 8-bit integer math where (x·y + 255) >> 8 stands in for x·y/255. The ChangeGroup overloads work
 * on four-channel pixels, either packed ARGB ints or R,G,B,A byte quads. QuotePlugin writes
 * three-byte R,G,B destinations that are treated as opaque, and ConnectView combines into one byte
 * per destination pixel. Every overload walks count pixels and reads one mask byte per pixel,
 * which scales the source before the source is premultiplied, blended and written back in place.
 * The class has no fields, so calls need no particular order and do not affect each other.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A class that represents objects of type <c>Dialog</c>.
    /// </summary>
    internal class Dialog : RegistryLayout
    {
        /// <summary>
        /// Holds no state, so a single instance can be shared by any number of callers; every
        /// override works only on the arrays and offsets passed to it.
        /// </summary>
        public Dialog()
        {
        }
        /// <summary>
        /// Screen-blends count packed ARGB source pixels into packed ARGB destination pixels, both
        /// read from index offset + i, with the mask byte at maskOffset + i. The destination is
        /// treated as unpremultiplied both when it is read and when it is written.
        /// </summary>
        internal override void ChangeGroup(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The originPixel* locals are reused three times per pixel: first for source channels,
            // then for destination channels, then for the blended result. A change to one stage
            // must keep the next stage reading the values it expects.
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;
            byte premultiplyGreen, premultiplyBlue, premultiplyRed;

            // Source, destination and mask all advance by one element per pixel, so each array
            // must hold at least offset + count elements.
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The packed layout is alpha in bits 24–31, red in 16–23, green in 8–15 and blue
                // in 0–7.
                glyphAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                originPixelRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                originPixelGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                originPixelBlue = (byte)((source[sourceOffset + i]) & 0xff);

                // The scaling is skipped at 255 because (x·255 + 255) >> 8 equals x for every x
                // from 0 to 255, so the branch only saves work. For example, x = 128 gives 32895
                // >> 8 = 128.
                if (mask[maskOffset + i] < 0xff)
                {
                    // This scales all four source channels by the mask, and the colour channels
                    // are later multiplied again by the already scaled alpha. Example: 200 with
                    // mask 128 gives (25600 + 255) >> 8 = 100, close to 200·128/255 ≈ 100.4.
                    originPixelRed = (byte)((originPixelRed * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelGreen = (byte)((originPixelGreen * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelBlue = (byte)((originPixelBlue * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                // After scaling, alpha can be zero only when the source alpha was zero, because
                // (x·m + 255) >> 8 is at least 1 whenever x and m are both at least 1. Fully
                // transparent source pixels therefore leave the destination untouched.
                if (glyphAlpha == 0)
                {
                    continue;
                }

                // This premultiplies the mask-scaled source colour by the mask-scaled alpha, so
                // the screen step below works on premultiplied values.
                premultiplyRed = (byte)((originPixelRed * glyphAlpha + 0xff) >> 8);
                premultiplyGreen = (byte)((originPixelGreen * glyphAlpha + 0xff) >> 8);
                premultiplyBlue = (byte)((originPixelBlue * glyphAlpha + 0xff) >> 8);
                originPixelAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                originPixelRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                originPixelGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                originPixelBlue = (byte)((destination[destinationOffset + i]) & 0xff);
                // The destination is stored unpremultiplied. It is premultiplied by its own alpha
                // here and divided back by the new alpha before the write.
                destinationPixelRed = (byte)((originPixelRed * originPixelAlpha + 0xff) >> 8);
                destinationPixelGreen = (byte)((originPixelGreen * originPixelAlpha + 0xff) >> 8);
                destinationPixelBlue = (byte)((originPixelBlue * originPixelAlpha + 0xff) >> 8);
                // The screen formula s + d − s·d/255 never exceeds 255, so the byte cast does not
                // wrap. If either input is 255 the result is 255: 255 + d − ((255·d + 255) >> 8) =
                // 255 + d − d. If one input is 0, the other input passes through unchanged.
                originPixelRed = (byte)(premultiplyRed + destinationPixelRed - ((premultiplyRed * destinationPixelRed + 0xff) >> 8));
                originPixelGreen = (byte)(premultiplyGreen + destinationPixelGreen - ((premultiplyGreen * destinationPixelGreen + 0xff) >> 8));
                originPixelBlue = (byte)(premultiplyBlue + destinationPixelBlue - ((premultiplyBlue * destinationPixelBlue + 0xff) >> 8));
                // The new alpha is the union of both alphas. It is never below glyphAlpha, which
                // is at least 1 at this point, so the divisions below always have a nonzero
                // divisor.
                originPixelAlpha = (byte)(glyphAlpha + originPixelAlpha - ((glyphAlpha * originPixelAlpha + 0xff) >> 8));
                // This divides the premultiplied result back by the new alpha. Min caps the result
                // at 255, because rounding in the integer multiplies can leave a premultiplied
                // channel slightly above its alpha.
                originPixelRed = (byte)System.Math.Min(0xff, originPixelRed * 0xff / originPixelAlpha);
                originPixelGreen = (byte)System.Math.Min(0xff, originPixelGreen * 0xff / originPixelAlpha);
                originPixelBlue = (byte)System.Math.Min(0xff, originPixelBlue * 0xff / originPixelAlpha);
                // Worked example: source 0x80FF0000 (alpha 128, red 255) over destination
                // 0xFF0000FF with mask 255. Premultiplied red is 128 and destination blue is 255.
                // Screening gives red 128, blue 255 and alpha 255, so after dividing by 255 the
                // pixel becomes 0xFF8000FF.
                destination[destinationOffset + i] = (originPixelAlpha << 24) + (originPixelRed << 16) + (originPixelGreen << 8) + originPixelBlue;
            }
        }
        /// <summary>
        /// Same screen blend as the packed-source overload, but one ARGB colour is applied to every
        /// pixel in the span while the mask still varies per pixel.
        /// </summary>
        internal override void ChangeGroup(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;
            byte premultiplyGreen, premultiplyBlue, premultiplyRed;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The colour is unpacked again on every pixel because the mask step below
                // overwrites these locals. Moving the unpacking out of the loop would let one
                // pixel's mask scaling carry over into the next pixel.
                glyphAlpha = (byte)((color >> 24) & 0xff);
                originPixelRed = (byte)((color >> 16) & 0xff);
                originPixelGreen = (byte)((color >> 8) & 0xff);
                originPixelBlue = (byte)((color) & 0xff);

                if (mask[maskOffset + i] < 0xff)
                {
                    originPixelRed = (byte)((originPixelRed * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelGreen = (byte)((originPixelGreen * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelBlue = (byte)((originPixelBlue * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                premultiplyRed = (byte)((originPixelRed * glyphAlpha + 0xff) >> 8);
                premultiplyGreen = (byte)((originPixelGreen * glyphAlpha + 0xff) >> 8);
                premultiplyBlue = (byte)((originPixelBlue * glyphAlpha + 0xff) >> 8);
                // The destination is unpacked from packed ARGB exactly as in the packed-source
                // overload and is treated as unpremultiplied.
                originPixelAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                originPixelRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                originPixelGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                originPixelBlue = (byte)((destination[destinationOffset + i]) & 0xff);
                destinationPixelRed = (byte)((originPixelRed * originPixelAlpha + 0xff) >> 8);
                destinationPixelGreen = (byte)((originPixelGreen * originPixelAlpha + 0xff) >> 8);
                destinationPixelBlue = (byte)((originPixelBlue * originPixelAlpha + 0xff) >> 8);
                originPixelRed = (byte)(premultiplyRed + destinationPixelRed - ((premultiplyRed * destinationPixelRed + 0xff) >> 8));
                originPixelGreen = (byte)(premultiplyGreen + destinationPixelGreen - ((premultiplyGreen * destinationPixelGreen + 0xff) >> 8));
                originPixelBlue = (byte)(premultiplyBlue + destinationPixelBlue - ((premultiplyBlue * destinationPixelBlue + 0xff) >> 8));
                // The alpha union is at least glyphAlpha, which is at least 1 here, so the
                // divisions that follow cannot divide by zero.
                originPixelAlpha = (byte)(glyphAlpha + originPixelAlpha - ((glyphAlpha * originPixelAlpha + 0xff) >> 8));
                originPixelRed = (byte)System.Math.Min(0xff, originPixelRed * 0xff / originPixelAlpha);
                originPixelGreen = (byte)System.Math.Min(0xff, originPixelGreen * 0xff / originPixelAlpha);
                originPixelBlue = (byte)System.Math.Min(0xff, originPixelBlue * 0xff / originPixelAlpha);
                // The destination pixel is fully replaced: alpha and all three colour channels are
                // rewritten.
                destination[destinationOffset + i] = (originPixelAlpha << 24) + (originPixelRed << 16) + (originPixelGreen << 8) + originPixelBlue;
            }
        }
        /// <summary>
        /// Byte-array form of the four-channel screen blend. Source and destination both store four
        /// bytes per pixel in R,G,B,A order, so pixel i starts at offset + 4·i, while the mask
        /// still has one byte per pixel at maskOffset + i.
        /// </summary>
        internal override void ChangeGroup(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;
            byte premultiplyGreen, premultiplyBlue, premultiplyRed;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The byte order here is R,G,B,A, not the A,R,G,B order of the packed int layout,
                // so the alpha is read from the fourth byte.
                originPixelRed = source[sourceOffset + 4 * i];
                originPixelGreen = source[sourceOffset + 4 * i + 1];
                originPixelBlue = source[sourceOffset + 4 * i + 2];
                glyphAlpha = source[sourceOffset + 4 * i + 3];

                if (mask[maskOffset + i] < 0xff)
                {
                    originPixelRed = (byte)((originPixelRed * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelGreen = (byte)((originPixelGreen * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelBlue = (byte)((originPixelBlue * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                premultiplyRed = (byte)((originPixelRed * glyphAlpha + 0xff) >> 8);
                premultiplyGreen = (byte)((originPixelGreen * glyphAlpha + 0xff) >> 8);
                premultiplyBlue = (byte)((originPixelBlue * glyphAlpha + 0xff) >> 8);
                // The destination is read in the same R,G,B,A order and is then premultiplied by
                // its own alpha, as in the int overloads.
                originPixelRed = destination[destinationOffset + 4 * i];
                originPixelGreen = destination[destinationOffset + 4 * i + 1];
                originPixelBlue = destination[destinationOffset + 4 * i + 2];
                originPixelAlpha = destination[destinationOffset + 4 * i + 3];
                destinationPixelRed = (byte)((originPixelRed * originPixelAlpha + 0xff) >> 8);
                destinationPixelGreen = (byte)((originPixelGreen * originPixelAlpha + 0xff) >> 8);
                destinationPixelBlue = (byte)((originPixelBlue * originPixelAlpha + 0xff) >> 8);
                originPixelRed = (byte)(premultiplyRed + destinationPixelRed - ((premultiplyRed * destinationPixelRed + 0xff) >> 8));
                originPixelGreen = (byte)(premultiplyGreen + destinationPixelGreen - ((premultiplyGreen * destinationPixelGreen + 0xff) >> 8));
                originPixelBlue = (byte)(premultiplyBlue + destinationPixelBlue - ((premultiplyBlue * destinationPixelBlue + 0xff) >> 8));
                // The new alpha is the union of the glyph and destination alphas. It is never
                // below glyphAlpha, so it is never zero on this path.
                originPixelAlpha = (byte)(glyphAlpha + originPixelAlpha - ((glyphAlpha * originPixelAlpha + 0xff) >> 8));
                originPixelRed = (byte)System.Math.Min(0xff, originPixelRed * 0xff / originPixelAlpha);
                originPixelGreen = (byte)System.Math.Min(0xff, originPixelGreen * 0xff / originPixelAlpha);
                originPixelBlue = (byte)System.Math.Min(0xff, originPixelBlue * 0xff / originPixelAlpha);
                // All four destination bytes are overwritten in R,G,B,A order with unpremultiplied
                // colour.
                destination[destinationOffset + 4 * i] = originPixelRed;
                destination[destinationOffset + 4 * i + 1] = originPixelGreen;
                destination[destinationOffset + 4 * i + 2] = originPixelBlue;
                destination[destinationOffset + 4 * i + 3] = originPixelAlpha;
            }
        }
        /// <summary>
        /// Blends one colour into an R,G,B,A byte destination. The colour argument is still
        /// unpacked as a packed ARGB int, so callers pass it in the int layout even though the
        /// destination stores bytes in R,G,B,A order.
        /// </summary>
        internal override void ChangeGroup(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;
            byte premultiplyGreen, premultiplyBlue, premultiplyRed;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The colour is unpacked per pixel because the mask scaling below reuses the same
                // locals.
                glyphAlpha = (byte)((color >> 24) & 0xff);
                originPixelRed = (byte)((color >> 16) & 0xff);
                originPixelGreen = (byte)((color >> 8) & 0xff);
                originPixelBlue = (byte)((color) & 0xff);

                if (mask[maskOffset + i] < 0xff)
                {
                    originPixelRed = (byte)((originPixelRed * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelGreen = (byte)((originPixelGreen * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelBlue = (byte)((originPixelBlue * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                premultiplyRed = (byte)((originPixelRed * glyphAlpha + 0xff) >> 8);
                premultiplyGreen = (byte)((originPixelGreen * glyphAlpha + 0xff) >> 8);
                premultiplyBlue = (byte)((originPixelBlue * glyphAlpha + 0xff) >> 8);
                // Destination bytes are read as R,G,B,A at offset + 4·i.
                originPixelRed = destination[destinationOffset + 4 * i];
                originPixelGreen = destination[destinationOffset + 4 * i + 1];
                originPixelBlue = destination[destinationOffset + 4 * i + 2];
                originPixelAlpha = destination[destinationOffset + 4 * i + 3];
                destinationPixelRed = (byte)((originPixelRed * originPixelAlpha + 0xff) >> 8);
                destinationPixelGreen = (byte)((originPixelGreen * originPixelAlpha + 0xff) >> 8);
                destinationPixelBlue = (byte)((originPixelBlue * originPixelAlpha + 0xff) >> 8);
                originPixelRed = (byte)(premultiplyRed + destinationPixelRed - ((premultiplyRed * destinationPixelRed + 0xff) >> 8));
                originPixelGreen = (byte)(premultiplyGreen + destinationPixelGreen - ((premultiplyGreen * destinationPixelGreen + 0xff) >> 8));
                originPixelBlue = (byte)(premultiplyBlue + destinationPixelBlue - ((premultiplyBlue * destinationPixelBlue + 0xff) >> 8));
                originPixelAlpha = (byte)(glyphAlpha + originPixelAlpha - ((glyphAlpha * originPixelAlpha + 0xff) >> 8));
                originPixelRed = (byte)System.Math.Min(0xff, originPixelRed * 0xff / originPixelAlpha);
                originPixelGreen = (byte)System.Math.Min(0xff, originPixelGreen * 0xff / originPixelAlpha);
                originPixelBlue = (byte)System.Math.Min(0xff, originPixelBlue * 0xff / originPixelAlpha);
                // The result is written back in R,G,B,A order, which is the reverse of the ARGB
                // bit order used for the colour argument.
                destination[destinationOffset + 4 * i] = originPixelRed;
                destination[destinationOffset + 4 * i + 1] = originPixelGreen;
                destination[destinationOffset + 4 * i + 2] = originPixelBlue;
                destination[destinationOffset + 4 * i + 3] = originPixelAlpha;
            }
        }
        /// <summary>
        /// Screen-blends R,G,B,A source pixels into a destination with three bytes per pixel and no
        /// alpha. The destination is treated as fully opaque, so no alpha is stored and the result
        /// is not divided back by an alpha.
        /// </summary>
        internal override void QuotePlugin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;
            byte premultiplyGreen, premultiplyBlue, premultiplyRed;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                originPixelRed = source[sourceOffset + 4 * i];
                originPixelGreen = source[sourceOffset + 4 * i + 1];
                originPixelBlue = source[sourceOffset + 4 * i + 2];
                glyphAlpha = source[sourceOffset + 4 * i + 3];

                if (mask[maskOffset + i] < 0xff)
                {
                    originPixelRed = (byte)((originPixelRed * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelGreen = (byte)((originPixelGreen * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelBlue = (byte)((originPixelBlue * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                premultiplyRed = (byte)((originPixelRed * glyphAlpha + 0xff) >> 8);
                premultiplyGreen = (byte)((originPixelGreen * glyphAlpha + 0xff) >> 8);
                premultiplyBlue = (byte)((originPixelBlue * glyphAlpha + 0xff) >> 8);
                // Destination pixels use a stride of three bytes while source pixels use a stride
                // of four, so the two offsets advance at different rates.
                originPixelRed = destination[destinationOffset + 3 * i];
                originPixelGreen = destination[destinationOffset + 3 * i + 1];
                originPixelBlue = destination[destinationOffset + 3 * i + 2];
                // With alpha fixed at 255, the premultiply step below returns each byte unchanged,
                // because (x·255 + 255) >> 8 = x for every byte value.
                originPixelAlpha = 255;
                destinationPixelRed = (byte)((originPixelRed * originPixelAlpha + 0xff) >> 8);
                destinationPixelGreen = (byte)((originPixelGreen * originPixelAlpha + 0xff) >> 8);
                destinationPixelBlue = (byte)((originPixelBlue * originPixelAlpha + 0xff) >> 8);
                // Since the destination counts as opaque, the union alpha would always be 255. The
                // screened premultiplied values are therefore already the final colour and are
                // written without division.
                originPixelRed = (byte)(premultiplyRed + destinationPixelRed - ((premultiplyRed * destinationPixelRed + 0xff) >> 8));
                originPixelGreen = (byte)(premultiplyGreen + destinationPixelGreen - ((premultiplyGreen * destinationPixelGreen + 0xff) >> 8));
                originPixelBlue = (byte)(premultiplyBlue + destinationPixelBlue - ((premultiplyBlue * destinationPixelBlue + 0xff) >> 8));
                // Only the three colour bytes of the pixel are written.
                destination[destinationOffset + 3 * i] = originPixelRed;
                destination[destinationOffset + 3 * i + 1] = originPixelGreen;
                destination[destinationOffset + 3 * i + 2] = originPixelBlue;
            }
        }
        /// <summary>
        /// Same opaque three-byte destination as the source-array overload, with a single ARGB
        /// colour applied to every pixel.
        /// </summary>
        internal override void QuotePlugin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;
            byte premultiplyGreen, premultiplyBlue, premultiplyRed;
            // The constant 255 alpha makes the destination premultiply an identity, because (x·255
            // + 255) >> 8 = x.
            byte originAlpha = 255;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The colour is unpacked per pixel because the mask scaling overwrites these
                // locals.
                glyphAlpha = (byte)(color >> 24 & 255);
                originPixelRed = (byte)(color >> 16 & 255);
                originPixelGreen = (byte)(color >> 8 & 255);
                originPixelBlue = (byte)(color & 255);

                if (mask[maskOffset + i] < 0xff)
                {
                    originPixelRed = (byte)((originPixelRed * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelGreen = (byte)((originPixelGreen * mask[maskOffset + i] + 0xff) >> 8);
                    originPixelBlue = (byte)((originPixelBlue * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                premultiplyRed = (byte)((originPixelRed * glyphAlpha + 0xff) >> 8);
                premultiplyGreen = (byte)((originPixelGreen * glyphAlpha + 0xff) >> 8);
                premultiplyBlue = (byte)((originPixelBlue * glyphAlpha + 0xff) >> 8);
                originPixelRed = destination[destinationOffset + 3 * i];
                originPixelGreen = destination[destinationOffset + 3 * i + 1];
                originPixelBlue = destination[destinationOffset + 3 * i + 2];
                // This multiplication by originAlpha leaves each destination byte unchanged, so
                // destinationPixel* equal the stored bytes.
                destinationPixelRed = (byte)((originPixelRed * originAlpha + 0xff) >> 8);
                destinationPixelGreen = (byte)((originPixelGreen * originAlpha + 0xff) >> 8);
                destinationPixelBlue = (byte)((originPixelBlue * originAlpha + 0xff) >> 8);
                originPixelRed = (byte)(premultiplyRed + destinationPixelRed - ((premultiplyRed * destinationPixelRed + 0xff) >> 8));
                originPixelGreen = (byte)(premultiplyGreen + destinationPixelGreen - ((premultiplyGreen * destinationPixelGreen + 0xff) >> 8));
                originPixelBlue = (byte)(premultiplyBlue + destinationPixelBlue - ((premultiplyBlue * destinationPixelBlue + 0xff) >> 8));
                // Writes three bytes per pixel at offset + 3·i. There is no alpha byte to update.
                destination[destinationOffset + 3 * i] = originPixelRed;
                destination[destinationOffset + 3 * i + 1] = originPixelGreen;
                destination[destinationOffset + 3 * i + 2] = originPixelBlue;
            }
        }
        /// <summary>
        /// Combines into a destination with one byte per pixel from a source with two bytes per
        /// pixel at sourceOffset + 2·i. The two source bytes are multiplied together and then
        /// united with the destination byte by the screen formula.
        /// </summary>
        internal override void ConnectView(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte originAlpha = 255;
            byte premultiplyAlpha;
            byte glyphAlpha;
            byte destinationAlpha;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The first source byte goes to premultiplyAlpha and the second to glyphAlpha. The
                // zero test below looks only at the second byte after mask scaling.
                premultiplyAlpha = source[sourceOffset + 2 * i];
                glyphAlpha = source[sourceOffset + 2 * i + 1];

                if (mask[maskOffset + i] < 0xff)
                {
                    premultiplyAlpha = (byte)((premultiplyAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                // The two source bytes are multiplied together. For example, 200 and 128 give
                // (25600 + 255) >> 8 = 100.
                glyphAlpha = (byte)((premultiplyAlpha * glyphAlpha + 0xff) >> 8);
                destinationAlpha = destination[destinationOffset + i];
                // Multiplying by originAlpha (255) leaves the destination byte unchanged.
                destinationAlpha = (byte)((destinationAlpha * originAlpha + 0xff) >> 8);
                // Union by the screen formula. For example, 100 onto 100 gives 200 − ((10000 +
                // 255) >> 8) = 200 − 40 = 160. The result never falls below either input.
                destinationAlpha = (byte)(glyphAlpha + destinationAlpha - ((glyphAlpha * destinationAlpha + 0xff) >> 8));
                destination[destinationOffset + i] = destinationAlpha;
            }
        }
        /// <summary>
        /// Colour form of the two-byte combine. Bits 8–15 of color act as the second source byte
        /// and bits 0–7 as the first. The upper sixteen bits are ignored.
        /// </summary>
        internal override void ConnectView(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte originAlpha = 255;
            byte premultiplyAlpha;
            byte glyphAlpha;
            byte destinationAlpha;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // These are unpacked per pixel because the mask step overwrites both locals.
                glyphAlpha = (byte)(color >> 8 & 255);
                premultiplyAlpha = (byte)(color & 255);

                if (mask[maskOffset + i] < 0xff)
                {
                    premultiplyAlpha = (byte)((premultiplyAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                }

                if (glyphAlpha == 0)
                {
                    continue;
                }

                glyphAlpha = (byte)((premultiplyAlpha * glyphAlpha + 0xff) >> 8);
                // Each destination pixel is a single byte at offset + i, with no stride.
                destinationAlpha = destination[destinationOffset + i];
                destinationAlpha = (byte)((destinationAlpha * originAlpha + 0xff) >> 8);
                destinationAlpha = (byte)(glyphAlpha + destinationAlpha - ((glyphAlpha * destinationAlpha + 0xff) >> 8));
                destination[destinationOffset + i] = destinationAlpha;
            }
        }
    }
}
