/*
 * Blends spans of pixels into a destination buffer, using one covers byte per pixel and alpha
 * blending in non-premultiplied colour. Each method group handles one destination layout.
 * OpenTeltanex covers four-channel pixels packed in ints or stored as bytes, ViewQueue one-byte
 * gray with no alpha, DeleteSelection two-byte gray plus alpha, and SaveBuilder three-byte RGB
 * with no alpha. Each layout has one overload that reads per-pixel source data and one that takes
 * a single packed colour. Pixels whose cover or source alpha is 0 are left untouched; the rest are
 * mixed per channel in double precision and truncated back to bytes.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields, so one instance can blend into any number of buffers in turn.
    /// </summary>
    internal class DialogInvoker : ComponentHelper
    {
        public DialogInvoker()
        {
        }

        /// <summary>
        /// Blends count packed ARGB source pixels into packed ARGB destination pixels, with alpha
        /// in bits 24-31, then red, green and blue. Pixel i uses source[sourceOffset + i],
        /// destination[destinationOffset + i] and covers[coverOffset + i].
        /// </summary>
        internal override void OpenTeltanex(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            double sourceWeight, destinationWeight, combinedAlpha;

            for (int index = 0; index < count; index++)
            {
                // A cover of 0 leaves the pixel as it was, before the source is even read.
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                int sourcePixel = source[sourceOffset + index];

                // Alpha is the top byte; the mask drops the sign bits that the shift carries in
                // for negative ints.
                sourceAlpha = (byte)(sourcePixel >> 24 & byte.MaxValue);

                if (sourceAlpha == 0)
                {
                    continue;
                }

                // Scales alpha by cover with +255 so the result is at least 1 whenever both inputs
                // are: a=1, cover=1 gives 256 >> 8 = 1. It reaches 255 only when both are 255
                // (65025 + 255 = 65280, >> 8 = 255). a=128 with cover 255 gives 32895 >> 8 = 128.
                sourceAlpha = (byte)(sourceAlpha * covers[coverOffset + index] + 255 >> 8);

                // Fully opaque: the source pixel replaces the destination unchanged, which also
                // keeps its alpha of 255.
                if (sourceAlpha == 255)
                {
                    destination[destinationOffset + index] = sourcePixel;

                    continue;
                }

                sourceRed = (byte)(sourcePixel >> 16 & byte.MaxValue);
                sourceGreen = (byte)(sourcePixel >> 8 & byte.MaxValue);
                sourceBlue = (byte)(sourcePixel & byte.MaxValue);

                int destinationPixel = destination[destinationOffset + index];

                destinationAlpha = (byte)(destinationPixel >> 24 & byte.MaxValue);
                destinationRed = (byte)(destinationPixel >> 16 & byte.MaxValue);
                destinationGreen = (byte)(destinationPixel >> 8 & byte.MaxValue);
                destinationBlue = (byte)(destinationPixel & byte.MaxValue);

                sourceWeight = sourceAlpha / 255.0;

                // For a partly transparent destination, the result alpha is da + sa - da*sa. The
                // source weight is divided by it, so each colour counts by its share of the
                // result's opacity. Example: da = 0.5 and sa = 0.5 give alpha 0.75 with weights
                // 2/3 source and 1/3 destination. The scaled alpha is at least 1, so the divisor
                // is never 0. An opaque destination keeps alpha 255 and uses the plain weights.
                if (destinationAlpha != byte.MaxValue)
                {
                    combinedAlpha = destinationAlpha / 255.0;

                    combinedAlpha = combinedAlpha + sourceWeight - combinedAlpha * sourceWeight;
                    // The cast truncates: 0.75 * 255 = 191.25 is stored as 191.
                    destinationAlpha = (byte)(combinedAlpha * 255.0);

                    sourceWeight /= combinedAlpha;
                }

                destinationWeight = 1.0 - sourceWeight;

                // The weights sum to 1, so channels stay within 0-255. Destination 100 and source
                // 200 at source weight 0.2 give about 120, with any fraction dropped.
                destinationBlue = (byte)(destinationBlue * destinationWeight + sourceBlue * sourceWeight);
                destinationGreen = (byte)(destinationGreen * destinationWeight + sourceGreen * sourceWeight);
                destinationRed = (byte)(destinationRed * destinationWeight + sourceRed * sourceWeight);

                // Repacks the channels; an alpha of 128 or more lands in bit 31 and makes the int
                // negative, with the same 32 bits.
                destination[destinationOffset + index] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour for every pixel. Its colour channels are unpacked
        /// once, and a fully opaque result stores color itself.
        /// </summary>
        internal override void OpenTeltanex(int[] destination, int destinationOffset, int count, int color, byte[] covers, int coverOffset)
        {
            byte destinationAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlpha;

            byte sourceRed = (byte)(color >> 16 & byte.MaxValue);
            byte sourceGreen = (byte)(color >> 8 & byte.MaxValue);
            byte sourceBlue = (byte)(color & byte.MaxValue);

            double sourceWeight, destinationWeight, combinedAlpha;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)(color >> 24 & byte.MaxValue);

                if (sourceAlpha == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)(sourceAlpha * covers[coverOffset + index] + 255 >> 8);

                if (sourceAlpha == 255)
                {
                    destination[destinationOffset + index] = color;

                    continue;
                }

                int destinationPixel = destination[destinationOffset + index];

                destinationAlpha = (byte)(destinationPixel >> 24 & byte.MaxValue);
                destinationRed = (byte)(destinationPixel >> 16 & byte.MaxValue);
                destinationGreen = (byte)(destinationPixel >> 8 & byte.MaxValue);
                destinationBlue = (byte)(destinationPixel & byte.MaxValue);

                sourceWeight = sourceAlpha / 255.0;

                if (destinationAlpha != byte.MaxValue)
                {
                    combinedAlpha = destinationAlpha / 255.0;

                    combinedAlpha = combinedAlpha + sourceWeight - combinedAlpha * sourceWeight;
                    destinationAlpha = (byte)(combinedAlpha * 255.0);

                    sourceWeight /= combinedAlpha;
                }

                destinationWeight = 1.0 - sourceWeight;

                destinationBlue = (byte)(destinationBlue * destinationWeight + sourceBlue * sourceWeight);
                destinationGreen = (byte)(destinationGreen * destinationWeight + sourceGreen * sourceWeight);
                destinationRed = (byte)(destinationRed * destinationWeight + sourceRed * sourceWeight);

                destination[destinationOffset + index] = (destinationAlpha << 24) + (destinationRed << 16) + (destinationGreen << 8) + destinationBlue;
            }
        }

        /// <summary>
        /// Byte-array version with four bytes per pixel in red, green, blue, alpha order. Unlike
        /// the int versions, there is no opaque shortcut; every covered pixel with non-zero alpha
        /// goes through the blend.
        /// </summary>
        internal override void OpenTeltanex(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            byte destinationAlpha, destinationRed, destinationGreen, destinationBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            double sourceWeight, destinationWeight, combinedAlpha;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                // Pixel i starts at offset + 4*i in both buffers, while covers stay one byte per
                // pixel.
                int sourcePosition = sourceOffset + 4 * index;
                int destinationPosition = destinationOffset + 4 * index;

                sourceAlpha = source[sourcePosition + 3];

                if (sourceAlpha == 0)
                {
                    continue;
                }

                sourceRed = source[sourcePosition];
                sourceGreen = source[sourcePosition + 1];
                sourceBlue = source[sourcePosition + 2];

                destinationRed = destination[destinationPosition];
                destinationGreen = destination[destinationPosition + 1];
                destinationBlue = destination[destinationPosition + 2];
                destinationAlpha = destination[destinationPosition + 3];

                // The integer product is taken first: cover 255 with alpha 128 gives 32640 /
                // 65025, about 0.502. Cover and alpha both 255 give weight 1, so the source colour
                // wins outright.
                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;

                if (destinationAlpha != byte.MaxValue)
                {
                    combinedAlpha = destinationAlpha / 255.0;

                    combinedAlpha = combinedAlpha + sourceWeight - combinedAlpha * sourceWeight;
                    destinationAlpha = (byte)(combinedAlpha * 255.0);

                    sourceWeight /= combinedAlpha;
                }

                destinationWeight = 1.0 - sourceWeight;

                destinationBlue = (byte)(destinationBlue * destinationWeight + sourceBlue * sourceWeight);
                destinationGreen = (byte)(destinationGreen * destinationWeight + sourceGreen * sourceWeight);
                destinationRed = (byte)(destinationRed * destinationWeight + sourceRed * sourceWeight);

                destination[destinationPosition] = destinationRed;
                destination[destinationPosition + 1] = destinationGreen;
                destination[destinationPosition + 2] = destinationBlue;
                destination[destinationPosition + 3] = destinationAlpha;
            }
        }

        /// <summary>
        /// One packed ARGB colour written into the four-byte red, green, blue, alpha layout.
        /// </summary>
        internal override void OpenTeltanex(byte[] destination, int destinationOffset, int count, int color, byte[] covers, int coverOffset)
        {
            byte destinationAlpha, destinationRed, destinationGreen, destinationBlue, sourceAlpha;

            byte sourceRed = (byte)(color >> 16 & byte.MaxValue);
            byte sourceGreen = (byte)(color >> 8 & byte.MaxValue);
            byte sourceBlue = (byte)(color & byte.MaxValue);

            double sourceWeight, destinationWeight, combinedAlpha;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                sourceAlpha = (byte)(color >> 24 & byte.MaxValue);

                if (sourceAlpha == 0)
                {
                    continue;
                }

                int destinationPosition = destinationOffset + 4 * index;

                // Same +255 scaling as the int versions, so the shortcut below applies only when
                // the colour's alpha and the cover are both 255.
                sourceAlpha = (byte)(sourceAlpha * covers[coverOffset + index] + 255 >> 8);

                if (sourceAlpha == 255)
                {
                    destination[destinationPosition] = sourceRed;
                    destination[destinationPosition + 1] = sourceGreen;
                    destination[destinationPosition + 2] = sourceBlue;
                    // sourceAlpha is 255 on this branch, so the pixel is stored fully opaque
                    // without the destination being read.
                    destination[destinationPosition + 3] = sourceAlpha;

                    continue;
                }

                destinationRed = destination[destinationPosition];
                destinationGreen = destination[destinationPosition + 1];
                destinationBlue = destination[destinationPosition + 2];
                destinationAlpha = destination[destinationPosition + 3];

                sourceWeight = sourceAlpha / 255.0;

                if (destinationAlpha != byte.MaxValue)
                {
                    combinedAlpha = destinationAlpha / 255.0;

                    combinedAlpha = combinedAlpha + sourceWeight - combinedAlpha * sourceWeight;
                    destinationAlpha = (byte)(combinedAlpha * 255.0);

                    sourceWeight /= combinedAlpha;
                }

                destinationWeight = 1.0 - sourceWeight;

                destinationBlue = (byte)(destinationBlue * destinationWeight + sourceBlue * sourceWeight);
                destinationGreen = (byte)(destinationGreen * destinationWeight + sourceGreen * sourceWeight);
                destinationRed = (byte)(destinationRed * destinationWeight + sourceRed * sourceWeight);

                destination[destinationPosition] = destinationRed;
                destination[destinationPosition + 1] = destinationGreen;
                destination[destinationPosition + 2] = destinationBlue;
                destination[destinationPosition + 3] = destinationAlpha;
            }
        }

        /// <summary>
        /// Gray destination of one byte per pixel with no alpha, from a source of two bytes per
        /// pixel: gray at 2*i, alpha at 2*i + 1. The result is a plain mix at weight
        /// cover*alpha/65025. Cover and alpha both 255 copy the source gray; cover 128 with alpha
        /// 255 weights it about 0.502.
        /// </summary>
        internal override void ViewQueue(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            byte destinationGray, sourceAlpha, sourceGray;
            double sourceWeight, destinationWeight;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                sourceAlpha = source[sourceOffset + 2 * index + 1];

                if (sourceAlpha == 0)
                {
                    continue;
                }

                sourceGray = source[sourceOffset + 2 * index];
                destinationGray = destination[destinationOffset + index];

                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;
                destinationWeight = 1.0 - sourceWeight;

                destinationGray = (byte)(destinationGray * destinationWeight + sourceGray * sourceWeight);

                destination[destinationOffset + index] = destinationGray;
            }
        }

        /// <summary>
        /// Single-colour form: the low byte of color is the gray value and the next byte its alpha;
        /// higher bits are ignored.
        /// </summary>
        internal override void ViewQueue(byte[] destination, int destinationOffset, int count, int color, byte[] covers, int coverOffset)
        {
            byte destinationGray;
            byte sourceAlpha = (byte)(color >> 8 & byte.MaxValue);
            byte sourceGray = (byte)(color & byte.MaxValue);

            double sourceWeight, destinationWeight;

            for (int index = 0; index < count; index++)
            {
                // A colour alpha of 0 skips every pixel, leaving the span unchanged.
                if (covers[coverOffset + index] == 0 || sourceAlpha == 0)
                {
                    continue;
                }

                destinationGray = destination[destinationOffset + index];

                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;
                destinationWeight = 1.0 - sourceWeight;

                destinationGray = (byte)(destinationGray * destinationWeight + sourceGray * sourceWeight);

                destination[destinationOffset + index] = destinationGray;
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination of two bytes per pixel, blended from a two-byte source with
        /// the same alpha merge as the four-channel methods.
        /// </summary>
        internal override void DeleteSelection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            byte destinationAlpha, destinationGray, sourceAlpha, sourceGray;
            double sourceWeight, destinationWeight, combinedAlpha;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                sourceAlpha = source[sourceOffset + 2 * index + 1];

                if (sourceAlpha == 0)
                {
                    continue;
                }

                // Pixel i is two bytes at offset + 2*i in both buffers: gray first, alpha second.
                int destinationPosition = destinationOffset + 2 * index;

                sourceGray = source[sourceOffset + 2 * index];
                destinationGray = destination[destinationPosition];
                destinationAlpha = destination[destinationPosition + 1];

                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;

                // With destination alpha 0, the combined alpha equals the source weight, and the
                // division turns that weight into 1. So a transparent pixel takes the source gray
                // whole, with roughly the source's effective alpha.
                if (destinationAlpha != byte.MaxValue)
                {
                    combinedAlpha = destinationAlpha / 255.0;

                    combinedAlpha = combinedAlpha + sourceWeight - combinedAlpha * sourceWeight;
                    destinationAlpha = (byte)(combinedAlpha * 255.0);

                    sourceWeight /= combinedAlpha;
                }

                destinationWeight = 1.0 - sourceWeight;

                destinationGray = (byte)(destinationGray * destinationWeight + sourceGray * sourceWeight);

                destination[destinationPosition] = destinationGray;
                destination[destinationPosition + 1] = destinationAlpha;
            }
        }

        /// <summary>
        /// The same blend from one colour packed as in ViewQueue: gray in the low byte, alpha in
        /// the next.
        /// </summary>
        internal override void DeleteSelection(byte[] destination, int destinationOffset, int count, int color, byte[] covers, int coverOffset)
        {
            byte destinationAlpha, destinationGray;
            byte sourceAlpha = (byte)(color >> 8 & byte.MaxValue);
            byte sourceGray = (byte)(color & byte.MaxValue);

            double sourceWeight, destinationWeight, combinedAlpha;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0 || sourceAlpha == 0)
                {
                    continue;
                }

                int destinationPosition = destinationOffset + 2 * index;

                destinationGray = destination[destinationPosition];
                destinationAlpha = destination[destinationPosition + 1];

                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;

                if (destinationAlpha != byte.MaxValue)
                {
                    combinedAlpha = destinationAlpha / 255.0;

                    combinedAlpha = combinedAlpha + sourceWeight - combinedAlpha * sourceWeight;
                    destinationAlpha = (byte)(combinedAlpha * 255.0);

                    sourceWeight /= combinedAlpha;
                }

                destinationWeight = 1.0 - sourceWeight;

                destinationGray = (byte)(destinationGray * destinationWeight + sourceGray * sourceWeight);

                destination[destinationPosition] = destinationGray;
                destination[destinationPosition + 1] = destinationAlpha;
            }
        }

        /// <summary>
        /// RGB destination of three bytes per pixel at 3*i with no alpha, from a four-byte RGBA
        /// source at 4*i. No destination alpha is read or written, so the result is a plain mix at
        /// weight cover*alpha/65025.
        /// </summary>
        internal override void SaveBuilder(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            byte destinationRed, destinationGreen, destinationBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            double sourceWeight, destinationWeight;

            for (int index = 0; index < count; index++)
            {
                if (covers[coverOffset + index] == 0)
                {
                    continue;
                }

                int sourcePosition = sourceOffset + 4 * index;

                sourceAlpha = source[sourcePosition + 3];

                if (sourceAlpha == 0)
                {
                    continue;
                }

                int destinationPosition = destinationOffset + 3 * index;

                sourceRed = source[sourcePosition];
                sourceGreen = source[sourcePosition + 1];
                sourceBlue = source[sourcePosition + 2];

                destinationRed = destination[destinationPosition];
                destinationGreen = destination[destinationPosition + 1];
                destinationBlue = destination[destinationPosition + 2];

                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;
                destinationWeight = 1.0 - sourceWeight;

                destinationBlue = (byte)(destinationBlue * destinationWeight + sourceBlue * sourceWeight);
                destinationGreen = (byte)(destinationGreen * destinationWeight + sourceGreen * sourceWeight);
                destinationRed = (byte)(destinationRed * destinationWeight + sourceRed * sourceWeight);

                destination[destinationPosition] = destinationRed;
                destination[destinationPosition + 1] = destinationGreen;
                destination[destinationPosition + 2] = destinationBlue;
            }
        }

        /// <summary>
        /// One packed ARGB colour blended into the three-byte RGB layout the same way. The colour's
        /// channels are unpacked once, before the loop.
        /// </summary>
        internal override void SaveBuilder(byte[] destination, int destinationOffset, int count, int color, byte[] covers, int coverOffset)
        {
            byte destinationRed, destinationGreen, destinationBlue;

            byte sourceAlpha = (byte)(color >> 24 & byte.MaxValue);
            byte sourceRed = (byte)(color >> 16 & byte.MaxValue);
            byte sourceGreen = (byte)(color >> 8 & byte.MaxValue);
            byte sourceBlue = (byte)(color & byte.MaxValue);

            double sourceWeight, destinationWeight;

            for (int index = 0; index < count; index++)
            {
                // A colour alpha of 0 leaves the whole span as it was.
                if (covers[coverOffset + index] == 0 || sourceAlpha == 0)
                {
                    continue;
                }

                int destinationPosition = destinationOffset + 3 * index;

                destinationRed = destination[destinationPosition];
                destinationGreen = destination[destinationPosition + 1];
                destinationBlue = destination[destinationPosition + 2];

                sourceWeight = covers[coverOffset + index] * sourceAlpha / 255.0 / 255.0;
                destinationWeight = 1.0 - sourceWeight;

                destinationBlue = (byte)(destinationBlue * destinationWeight + sourceBlue * sourceWeight);
                destinationGreen = (byte)(destinationGreen * destinationWeight + sourceGreen * sourceWeight);
                destinationRed = (byte)(destinationRed * destinationWeight + sourceRed * sourceWeight);

                destination[destinationPosition] = destinationRed;
                destination[destinationPosition + 1] = destinationGreen;
                destination[destinationPosition + 2] = destinationBlue;
            }
        }
    }
}
