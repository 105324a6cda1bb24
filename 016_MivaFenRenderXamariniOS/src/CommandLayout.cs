/*
 * Combines a source with a destination pixel span under a one-byte-per-pixel mask, using the
 * screen rule s + d − s·d/255 in integer byte arithmetic. The source is first scaled by the mask
 * and premultiplied by its alpha, and the destination is premultiplied the same way. ShowClient
 * writes four-channel results, as packed ARGB ints or RGBA bytes, and divides the color back by
 * the new alpha. ReplaceAddin writes three-byte RGB, and QuoteComponent writes one gray byte per
 * pixel; both take the destination as opaque. Each call works in place and keeps no state between
 * calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Every override skips pixels whose mask byte is zero or whose masked source alpha is zero,
    /// leaving the destination bytes there untouched. length counts pixels, not array elements.
    /// </summary>
    internal class CommandLayout : PageInfo
    {
        public CommandLayout()
        {
        }

        /// <summary>
        /// Blends a per-pixel packed ARGB source into a packed ARGB destination; pixel i is element
        /// offset + i in each array.
        /// </summary>
        internal override void ShowClient(int[] destination, int destinationOffset, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte dstPremRed, dstPremGreen, dstPremBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte srcPremRed, srcPremGreen, srcPremBlue;

            for (int count = 0; count < length; count++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (mask[maskOffset + count] == 0) continue;
                srcAlpha = (byte) ((source[sourceOffset + count] >> 24) & 0xff);
                srcRed = (byte) ((source[sourceOffset + count] >> 16) & 0xff);
                srcGreen = (byte) ((source[sourceOffset + count] >> 8) & 0xff);
                srcBlue = (byte) (source[sourceOffset + count] & 0xff);
                // Partial coverage scales every source channel, alpha included, by the mask using
                // (x·m + 255) >> 8. For example, red 200 under mask 128 gives (25600 + 255) >> 8 =
                // 100. A full mask of 255 skips the scaling, so opaque coverage is exact.
                if (mask[maskOffset + count] < 255)
                {
                    srcRed = (byte) ((srcRed * mask[maskOffset + count] + 0xff) >> 8);
                    srcGreen = (byte) ((srcGreen * mask[maskOffset + count] + 0xff) >> 8);
                    srcBlue = (byte) ((srcBlue * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                // This skip also guarantees that the combined alpha below is at least srcAlpha and
                // hence nonzero, so the unpremultiply divisions never divide by zero.
                if (srcAlpha == 0) continue;
                // Premultiplying lets the screen rule weight each color by its opacity: red 100 at
                // alpha 128 gives (12800 + 255) >> 8 = 51.
                srcPremRed = (byte) ((srcRed * srcAlpha + 0xff) >> 8);
                srcPremGreen = (byte) ((srcGreen * srcAlpha + 0xff) >> 8);
                srcPremBlue = (byte) ((srcBlue * srcAlpha + 0xff) >> 8);
                dstAlpha = (byte) ((destination[destinationOffset + count] >> 24) & 0xff);
                dstRed = (byte) ((destination[destinationOffset + count] >> 16) & 0xff);
                dstGreen = (byte) ((destination[destinationOffset + count] >> 8) & 0xff);
                dstBlue = (byte) (destination[destinationOffset + count] & 0xff);
                // The destination is read as straight color and premultiplied the same way, so
                // both operands are on the same footing. A transparent destination yields zeros.
                dstPremRed = (byte) ((dstRed * dstAlpha + 0xff) >> 8);
                dstPremGreen = (byte) ((dstGreen * dstAlpha + 0xff) >> 8);
                dstPremBlue = (byte) ((dstBlue * dstAlpha + 0xff) >> 8);
                // Screen on premultiplied channels: a + b − a·b/255 stays within 0..255 for byte
                // inputs. For example, 51 and 128 give 51 + 128 − 26 = 153.
                dstRed = (byte) (srcPremRed + dstPremRed - ((srcPremRed * dstPremRed + 0xff) >> 8));
                dstGreen = (byte) (srcPremGreen + dstPremGreen - ((srcPremGreen * dstPremGreen + 0xff) >> 8));
                dstBlue = (byte) (srcPremBlue + dstPremBlue - ((srcPremBlue * dstPremBlue + 0xff) >> 8));
                // Alpha uses the same rule, so 128 and 128 give 192.
                dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                // Unpremultiplies with rounding by adding half the alpha before dividing: 64 at
                // alpha 192 gives (16320 + 96) / 192 = 85. Min caps the result at 255 when
                // rounding leaves a channel above its alpha.
                dstRed = (byte)System.Math.Min(0xff, (dstRed * 0xff + dstAlpha / 2) / dstAlpha);
                dstGreen = (byte)System.Math.Min(0xff, (dstGreen * 0xff + dstAlpha / 2) / dstAlpha);
                dstBlue = (byte)System.Math.Min(0xff, (dstBlue * 0xff + dstAlpha / 2) / dstAlpha);
                // Channels are written back straight, like the values read from the destination.
                destination[destinationOffset + count] = ((dstAlpha << 24) | (dstRed << 16) | (dstGreen << 8) | (dstBlue));
            }
        }

        /// <summary>
        /// Blends a constant packed ARGB color into a packed ARGB destination. The color is
        /// unpacked inside the loop because the mask scaling overwrites srcAlpha and the channels.
        /// Re-reading them at each pixel keeps one pixel's coverage from carrying into the next.
        /// </summary>
        internal override void ShowClient(int[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte dstPremRed, dstPremGreen, dstPremBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte srcPremRed, srcPremGreen, srcPremBlue;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                srcAlpha = (byte) ((color >> 24) & 0xff);
                srcRed = (byte) ((color >> 16) & 0xff);
                srcGreen = (byte) ((color >> 8) & 0xff);
                srcBlue = (byte) (color & 0xff);
                if (mask[maskOffset + count] < 255)
                {
                    srcRed = (byte) ((srcRed * mask[maskOffset + count] + 0xff) >> 8);
                    srcGreen = (byte) ((srcGreen * mask[maskOffset + count] + 0xff) >> 8);
                    srcBlue = (byte) ((srcBlue * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                if (srcAlpha == 0) continue;
                srcPremRed = (byte) ((srcRed * srcAlpha + 0xff) >> 8);
                srcPremGreen = (byte) ((srcGreen * srcAlpha + 0xff) >> 8);
                srcPremBlue = (byte) ((srcBlue * srcAlpha + 0xff) >> 8);
                dstAlpha = (byte) ((destination[destinationOffset + count] >> 24) & 0xff);
                dstRed = (byte) ((destination[destinationOffset + count] >> 16) & 0xff);
                dstGreen = (byte) ((destination[destinationOffset + count] >> 8) & 0xff);
                dstBlue = (byte) (destination[destinationOffset + count] & 0xff);
                dstPremRed = (byte) ((dstRed * dstAlpha + 0xff) >> 8);
                dstPremGreen = (byte) ((dstGreen * dstAlpha + 0xff) >> 8);
                dstPremBlue = (byte) ((dstBlue * dstAlpha + 0xff) >> 8);
                dstRed = (byte) (srcPremRed + dstPremRed - ((srcPremRed * dstPremRed + 0xff) >> 8));
                dstGreen = (byte) (srcPremGreen + dstPremGreen - ((srcPremGreen * dstPremGreen + 0xff) >> 8));
                dstBlue = (byte) (srcPremBlue + dstPremBlue - ((srcPremBlue * dstPremBlue + 0xff) >> 8));
                dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                dstRed = (byte)System.Math.Min(0xff, (dstRed * 0xff + dstAlpha / 2) / dstAlpha);
                dstGreen = (byte)System.Math.Min(0xff, (dstGreen * 0xff + dstAlpha / 2) / dstAlpha);
                dstBlue = (byte)System.Math.Min(0xff, (dstBlue * 0xff + dstAlpha / 2) / dstAlpha);
                // Repacked as ARGB with straight channels, matching the layout read at the top of
                // the loop.
                destination[destinationOffset + count] = ((dstAlpha << 24) | (dstRed << 16) | (dstGreen << 8) | (dstBlue));
            }
        }

        /// <summary>
        /// RGBA byte variant: four bytes per pixel in red, green, blue, alpha order at offset + 4·i
        /// in both arrays, with the mask still one byte per pixel.
        /// </summary>
        internal override void ShowClient(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte dstPremRed, dstPremGreen, dstPremBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte srcPremRed, srcPremGreen, srcPremBlue;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                srcRed = source[sourceOffset + (4 * count)];
                srcGreen = source[sourceOffset + (4 * count) + 1];
                srcBlue = source[sourceOffset + (4 * count) + 2];
                srcAlpha = source[sourceOffset + (4 * count) + 3];
                if (mask[maskOffset + count] < 255)
                {
                    srcRed = (byte) ((srcRed * mask[maskOffset + count] + 0xff) >> 8);
                    srcGreen = (byte) ((srcGreen * mask[maskOffset + count] + 0xff) >> 8);
                    srcBlue = (byte) ((srcBlue * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                if (srcAlpha == 0) continue;
                srcPremRed = (byte) ((srcRed * srcAlpha + 0xff) >> 8);
                srcPremGreen = (byte) ((srcGreen * srcAlpha + 0xff) >> 8);
                srcPremBlue = (byte) ((srcBlue * srcAlpha + 0xff) >> 8);
                // Destination bytes are read as straight values in the same order they are written
                // back.
                dstRed = destination[destinationOffset + (4 * count)];
                dstGreen = destination[destinationOffset + (4 * count) + 1];
                dstBlue = destination[destinationOffset + (4 * count) + 2];
                dstAlpha = destination[destinationOffset + (4 * count) + 3];
                dstPremRed = (byte) ((dstRed * dstAlpha + 0xff) >> 8);
                dstPremGreen = (byte) ((dstGreen * dstAlpha + 0xff) >> 8);
                dstPremBlue = (byte) ((dstBlue * dstAlpha + 0xff) >> 8);
                dstRed = (byte) (srcPremRed + dstPremRed - ((srcPremRed * dstPremRed + 0xff) >> 8));
                dstGreen = (byte) (srcPremGreen + dstPremGreen - ((srcPremGreen * dstPremGreen + 0xff) >> 8));
                dstBlue = (byte) (srcPremBlue + dstPremBlue - ((srcPremBlue * dstPremBlue + 0xff) >> 8));
                dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                dstRed = (byte)System.Math.Min(0xff, (dstRed * 0xff + dstAlpha / 2) / dstAlpha);
                dstGreen = (byte)System.Math.Min(0xff, (dstGreen * 0xff + dstAlpha / 2) / dstAlpha);
                dstBlue = (byte)System.Math.Min(0xff, (dstBlue * 0xff + dstAlpha / 2) / dstAlpha);
                // Written back straight in RGBA order, overwriting the four bytes just read.
                destination[destinationOffset + (4 * count)] = dstRed;
                destination[destinationOffset + (4 * count) + 1] = dstGreen;
                destination[destinationOffset + (4 * count) + 2] = dstBlue;
                destination[destinationOffset + (4 * count) + 3] = dstAlpha;
            }
        }

        /// <summary>
        /// Blends a packed ARGB color into an RGBA byte destination. The color keeps its int bit
        /// layout while the destination is addressed in bytes.
        /// </summary>
        internal override void ShowClient(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte dstPremRed, dstPremGreen, dstPremBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte srcPremRed, srcPremGreen, srcPremBlue;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                srcAlpha = (byte) ((color >> 24) & 0xff);
                srcRed = (byte) ((color >> 16) & 0xff);
                srcGreen = (byte) ((color >> 8) & 0xff);
                srcBlue = (byte) (color & 0xff);
                if (mask[maskOffset + count] < 255)
                {
                    srcRed = (byte) ((srcRed * mask[maskOffset + count] + 0xff) >> 8);
                    srcGreen = (byte) ((srcGreen * mask[maskOffset + count] + 0xff) >> 8);
                    srcBlue = (byte) ((srcBlue * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                if (srcAlpha == 0) continue;
                srcPremRed = (byte) ((srcRed * srcAlpha + 0xff) >> 8);
                srcPremGreen = (byte) ((srcGreen * srcAlpha + 0xff) >> 8);
                srcPremBlue = (byte) ((srcBlue * srcAlpha + 0xff) >> 8);
                dstRed = destination[destinationOffset + (4 * count)];
                dstGreen = destination[destinationOffset + (4 * count) + 1];
                dstBlue = destination[destinationOffset + (4 * count) + 2];
                dstAlpha = destination[destinationOffset + (4 * count) + 3];
                dstPremRed = (byte) ((dstRed * dstAlpha + 0xff) >> 8);
                dstPremGreen = (byte) ((dstGreen * dstAlpha + 0xff) >> 8);
                dstPremBlue = (byte) ((dstBlue * dstAlpha + 0xff) >> 8);
                dstRed = (byte) (srcPremRed + dstPremRed - ((srcPremRed * dstPremRed + 0xff) >> 8));
                dstGreen = (byte) (srcPremGreen + dstPremGreen - ((srcPremGreen * dstPremGreen + 0xff) >> 8));
                dstBlue = (byte) (srcPremBlue + dstPremBlue - ((srcPremBlue * dstPremBlue + 0xff) >> 8));
                dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                dstRed = (byte)System.Math.Min(0xff, (dstRed * 0xff + dstAlpha / 2) / dstAlpha);
                dstGreen = (byte)System.Math.Min(0xff, (dstGreen * 0xff + dstAlpha / 2) / dstAlpha);
                dstBlue = (byte)System.Math.Min(0xff, (dstBlue * 0xff + dstAlpha / 2) / dstAlpha);
                destination[destinationOffset + (4 * count)] = dstRed;
                destination[destinationOffset + (4 * count) + 1] = dstGreen;
                destination[destinationOffset + (4 * count) + 2] = dstBlue;
                destination[destinationOffset + (4 * count) + 3] = dstAlpha;
            }
        }

        /// <summary>
        /// Blends a per-pixel RGBA source into a three-byte RGB destination at offset + 3·i. The
        /// destination has no alpha byte, so it is treated as opaque and only the three color bytes
        /// are written.
        /// </summary>
        internal override void ReplaceAddin(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstRed, dstGreen, dstBlue;
            // Fixed at 255, which makes the destination premultiply an identity: (d·255 + 255) >>
            // 8 equals d for every byte d. For example, 100 gives (25500 + 255) >> 8 = 100.
            byte dstAlpha = 0xff;
            byte dstPremRed, dstPremGreen, dstPremBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte srcPremRed, srcPremGreen, srcPremBlue;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                srcRed = source[sourceOffset + (4 * count)];
                srcGreen = source[sourceOffset + (4 * count) + 1];
                srcBlue = source[sourceOffset + (4 * count) + 2];
                srcAlpha = source[sourceOffset + (4 * count) + 3];
                if (mask[maskOffset + count] < 255)
                {
                    srcRed = (byte) ((srcRed * mask[maskOffset + count] + 0xff) >> 8);
                    srcGreen = (byte) ((srcGreen * mask[maskOffset + count] + 0xff) >> 8);
                    srcBlue = (byte) ((srcBlue * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                // A fully transparent masked source leaves the three RGB bytes untouched.
                if (srcAlpha == 0) continue;
                srcPremRed = (byte) ((srcRed * srcAlpha + 0xff) >> 8);
                srcPremGreen = (byte) ((srcGreen * srcAlpha + 0xff) >> 8);
                srcPremBlue = (byte) ((srcBlue * srcAlpha + 0xff) >> 8);
                dstRed = destination[destinationOffset + (3 * count)];
                dstGreen = destination[destinationOffset + (3 * count) + 1];
                dstBlue = destination[destinationOffset + (3 * count) + 2];
                dstPremRed = (byte) ((dstRed * dstAlpha + 0xff) >> 8);
                dstPremGreen = (byte) ((dstGreen * dstAlpha + 0xff) >> 8);
                dstPremBlue = (byte) ((dstBlue * dstAlpha + 0xff) >> 8);
                // With an opaque destination, the screened values are already the final colors, so
                // no unpremultiply step follows and no alpha is stored. Screen never lowers a
                // destination byte here.
                dstRed = (byte) (srcPremRed + dstPremRed - ((srcPremRed * dstPremRed + 0xff) >> 8));
                dstGreen = (byte) (srcPremGreen + dstPremGreen - ((srcPremGreen * dstPremGreen + 0xff) >> 8));
                dstBlue = (byte) (srcPremBlue + dstPremBlue - ((srcPremBlue * dstPremBlue + 0xff) >> 8));
                // Only three bytes are written per pixel, keeping the three-byte stride intact.
                destination[destinationOffset + (3 * count)] = dstRed;
                destination[destinationOffset + (3 * count) + 1] = dstGreen;
                destination[destinationOffset + (3 * count) + 2] = dstBlue;
            }
        }

        /// <summary>
        /// Blends a packed ARGB color into a three-byte RGB destination, with the same
        /// opaque-destination handling as the per-pixel overload.
        /// </summary>
        internal override void ReplaceAddin(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte dstRed, dstGreen, dstBlue;
            byte dstAlpha = 0xff;
            byte dstPremRed, dstPremGreen, dstPremBlue;
            byte srcAlpha, srcRed, srcGreen, srcBlue;
            byte srcPremRed, srcPremGreen, srcPremBlue;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                // Unpacked at each pixel because the mask scaling below overwrites these locals.
                srcAlpha = (byte) ((color >> 24) & 0xff);
                srcRed = (byte) ((color >> 16) & 0xff);
                srcGreen = (byte) ((color >> 8) & 0xff);
                srcBlue = (byte) (color & 0xff);
                if (mask[maskOffset + count] < 255)
                {
                    srcRed = (byte) ((srcRed * mask[maskOffset + count] + 0xff) >> 8);
                    srcGreen = (byte) ((srcGreen * mask[maskOffset + count] + 0xff) >> 8);
                    srcBlue = (byte) ((srcBlue * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                if (srcAlpha == 0) continue;
                srcPremRed = (byte) ((srcRed * srcAlpha + 0xff) >> 8);
                srcPremGreen = (byte) ((srcGreen * srcAlpha + 0xff) >> 8);
                srcPremBlue = (byte) ((srcBlue * srcAlpha + 0xff) >> 8);
                dstRed = destination[destinationOffset + (3 * count)];
                dstGreen = destination[destinationOffset + (3 * count) + 1];
                dstBlue = destination[destinationOffset + (3 * count) + 2];
                dstPremRed = (byte) ((dstRed * dstAlpha + 0xff) >> 8);
                dstPremGreen = (byte) ((dstGreen * dstAlpha + 0xff) >> 8);
                dstPremBlue = (byte) ((dstBlue * dstAlpha + 0xff) >> 8);
                dstRed = (byte) (srcPremRed + dstPremRed - ((srcPremRed * dstPremRed + 0xff) >> 8));
                dstGreen = (byte) (srcPremGreen + dstPremGreen - ((srcPremGreen * dstPremGreen + 0xff) >> 8));
                dstBlue = (byte) (srcPremBlue + dstPremBlue - ((srcPremBlue * dstPremBlue + 0xff) >> 8));
                destination[destinationOffset + (3 * count)] = dstRed;
                destination[destinationOffset + (3 * count) + 1] = dstGreen;
                destination[destinationOffset + (3 * count) + 2] = dstBlue;
            }
        }

        /// <summary>
        /// Blends a per-pixel gray-and-alpha source, two bytes per pixel at offset + 2·i, into a
        /// one-byte gray destination at offset + i that is treated as opaque.
        /// </summary>
        internal override void QuoteComponent(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte dstAlpha = 0xff;
            byte dstPremGray, srcAlpha;
            byte srcGray, srcPremGray;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                srcGray = source[sourceOffset + (2 * count)];
                srcAlpha = source[sourceOffset + (2 * count) + 1];
                if (mask[maskOffset + count] < 255)
                {
                    srcGray = (byte) ((srcGray * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                if (srcAlpha == 0) continue;
                // Gray follows the same premultiply-then-screen path as the color channels, on one
                // channel. For example, gray 200 at alpha 255 premultiplies to 200, and over
                // destination 100 it gives 200 + 100 − 79 = 221.
                srcPremGray = (byte) ((srcGray * srcAlpha + 0xff) >> 8);
                dstGray = destination[destinationOffset + count];
                dstPremGray = (byte) ((dstGray * dstAlpha + 0xff) >> 8);
                dstGray = (byte) (srcPremGray + dstPremGray - ((srcPremGray * dstPremGray + 0xff) >> 8));
                // The gray byte is overwritten in place. A destination of 255 stays 255 for any
                // source.
                destination[destinationOffset + count] = dstGray;
            }
        }

        /// <summary>
        /// Blends a constant color into a one-byte gray destination. The color packs alpha in bits
        /// 8–15 and gray in bits 0–7, unlike the ARGB layout used by the other overloads.
        /// </summary>
        internal override void QuoteComponent(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte dstAlpha = 0xff;
            byte dstPremGray, srcAlpha;
            byte srcGray, srcPremGray;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                // Re-read at each pixel because the mask scaling overwrites both locals.
                srcAlpha = (byte) ((color >> 8) & 0xff);
                srcGray = (byte) (color & 0xff);
                if (mask[maskOffset + count] < 255)
                {
                    srcGray = (byte) ((srcGray * mask[maskOffset + count] + 0xff) >> 8);
                    srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                }
                // A color whose alpha byte is zero skips every pixel, so the call changes nothing.
                if (srcAlpha == 0) continue;
                srcPremGray = (byte) ((srcGray * srcAlpha + 0xff) >> 8);
                dstGray = destination[destinationOffset + count];
                dstPremGray = (byte) ((dstGray * dstAlpha + 0xff) >> 8);
                dstGray = (byte) (srcPremGray + dstPremGray - ((srcPremGray * dstPremGray + 0xff) >> 8));
                destination[destinationOffset + count] = dstGray;
            }
        }
    }
}
