/*
 * Blends source pixels into a destination buffer in place, with a per-pixel coverage mask. It uses
 * a screen combination on alpha-premultiplied values: each channel becomes s + d - s * d / 255 and
 * alpha becomes sa + a - sa * a / 255. AttachEditor overloads handle packed ARGB int buffers and
 * 4-byte RGBA byte buffers, with either per-pixel source pixels or one packed color. CloneStore
 * targets 3-byte RGB destinations with alpha fixed at 255, and JoinLine targets one byte per
 * pixel. Each method scales the source by coverage, skips pixels left with zero source alpha, and
 * premultiplies source and destination before combining.
 */
namespace MivaFen.Render.Win
{
    internal class ImageManager : ViewCollection
    {
        /// <summary>
        /// Blends int ARGB source pixels at containerHeader[valuesSet + i] into int ARGB
        /// destination pixels at reasonSet[wrapperSet + i], for queryID pixels. The coverage for
        /// pixel i is dataPosition[messageMap + i].
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            byte spr, spg, spb;
            byte dpr, dpg, dpb;
            for (int i = 0; i < queryID; ++i)
            {
                // Zero coverage leaves the destination pixel unchanged.
                if (dataPosition[messageMap + i] == 0) continue;
                sa = (byte)((containerHeader[valuesSet + i] >> 24) & 0xff);
                sr = (byte)((containerHeader[valuesSet + i] >> 16) & 0xff);
                sg = (byte)((containerHeader[valuesSet + i] >> 8) & 0xff);
                sb = (byte)((containerHeader[valuesSet + i]) & 0xff);
                // Coverage below 255 scales all four source channels with (x * m + 255) >> 8,
                // which approximates x * m / 255. For example, sr = 200 and m = 64 give 13055 >> 8
                // = 50. At m = 255 the formula returns each value unchanged, so the step is
                // skipped.
                if (dataPosition[messageMap + i] < 255)
                {
                    sr = (byte)((sr * dataPosition[messageMap + i] + 255) >> 8);
                    sg = (byte)((sg * dataPosition[messageMap + i] + 255) >> 8);
                    sb = (byte)((sb * dataPosition[messageMap + i] + 255) >> 8);
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                // Because of the + 255 rounding, coverage scaling alone cannot turn a non-zero
                // alpha into zero. This skip only fires for pixels whose source alpha was already
                // zero.
                if (sa == 0) continue;
                // This premultiplies source color by the coverage-scaled alpha; sr = 200 and sa =
                // 128 give 25855 >> 8 = 100. Color is thus scaled by coverage both directly and
                // through sa.
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                a = (byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                r = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                g = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                b = (byte)(reasonSet[wrapperSet + i] & 0xff);
                // The destination color is premultiplied by its own alpha the same way, so a fully
                // transparent destination contributes (r * 0 + 255) >> 8 = 0 to each channel.
                dpr = (byte)((r * a + 255) >> 8);
                dpg = (byte)((g * a + 255) >> 8);
                dpb = (byte)((b * a + 255) >> 8);
                // This is the screen step. For example, spr = 100 and dpr = 100 give 200 - (10255
                // >> 8) = 200 - 40 = 160. Because the subtracted term never exceeds the smaller
                // input, the result is never below the larger input.
                r = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                g = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                b = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                // Alpha uses the same union formula as the color channels. For example, sa = 255
                // with any a gives 255.
                a = (byte)(sa + a - ((sa * a + 255) >> 8));
                reasonSet[wrapperSet + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// This takes one solid packed ARGB color with per-pixel coverage from valuesSet starting
        /// at dataPosition.
        /// </summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            byte spr, spg, spb;
            byte dpr, dpg, dpb;

            for (int i = 0; i < queryID; ++i)
            {
                if (valuesSet[dataPosition + i] == 0) continue;
                // The color is unpacked again inside the loop, so the in-place coverage scaling
                // below starts fresh for each pixel.
                sa = (byte)((containerHeader >> 24) & 0xff);
                sr = (byte)((containerHeader >> 16) & 0xff);
                sg = (byte)((containerHeader >> 8) & 0xff);
                sb = (byte)((containerHeader) & 0xff);
                if (valuesSet[dataPosition + i] < 255)
                {
                    sr = (byte)((sr * valuesSet[dataPosition + i] + 255) >> 8);
                    sg = (byte)((sg * valuesSet[dataPosition + i] + 255) >> 8);
                    sb = (byte)((sb * valuesSet[dataPosition + i] + 255) >> 8);
                    sa = (byte)((sa * valuesSet[dataPosition + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                a = (byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                r = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                g = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                b = (byte)(reasonSet[wrapperSet + i] & 0xff);
                dpr = (byte)((r * a + 255) >> 8);
                dpg = (byte)((g * a + 255) >> 8);
                dpb = (byte)((b * a + 255) >> 8);
                r = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                g = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                b = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                a = (byte)(sa + a - ((sa * a + 255) >> 8));
                reasonSet[wrapperSet + i] = (a << 24) + (r << 16) + (g << 8) + b;
            }
        }

        /// <summary>
        /// In this byte variant, source and destination hold 4 bytes per pixel in R, G, B, A order
        /// at offset + 4 * i, and the mask holds one byte per pixel.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            byte spr, spg, spb;
            byte dpr, dpg, dpb;
            for (int i = 0; i < queryID; ++i)
            {
                if (dataPosition[messageMap + i] == 0) continue;
                sr = containerHeader[valuesSet + 4 * i];
                sg = containerHeader[valuesSet + 4 * i + 1];
                sb = containerHeader[valuesSet + 4 * i + 2];
                sa = containerHeader[valuesSet + 4 * i + 3];
                if (dataPosition[messageMap + i] < 255)
                {
                    sr = (byte)((sr * dataPosition[messageMap + i] + 255) >> 8);
                    sg = (byte)((sg * dataPosition[messageMap + i] + 255) >> 8);
                    sb = (byte)((sb * dataPosition[messageMap + i] + 255) >> 8);
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                r = reasonSet[wrapperSet + 4 * i];
                g = reasonSet[wrapperSet + 4 * i + 1];
                b = reasonSet[wrapperSet + 4 * i + 2];
                a = reasonSet[wrapperSet + 4 * i + 3];
                dpr = (byte)((r * a + 255) >> 8);
                dpg = (byte)((g * a + 255) >> 8);
                dpb = (byte)((b * a + 255) >> 8);
                r = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                g = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                b = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                a = (byte)(sa + a - ((sa * a + 255) >> 8));
                // Results go back in the same byte order they were read from.
                reasonSet[wrapperSet + 4 * i] = r;
                reasonSet[wrapperSet + 4 * i + 1] = g;
                reasonSet[wrapperSet + 4 * i + 2] = b;
                reasonSet[wrapperSet + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// This blends one solid color, packed as an int with alpha in the top byte, into a 4-byte
        /// R, G, B, A destination.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte a, r, g, b;
            byte sa, sr, sg, sb;
            byte spr, spg, spb;
            byte dpr, dpg, dpb;
            for (int i = 0; i < queryID; ++i)
            {
                if (valuesSet[dataPosition + i] == 0) continue;
                // The color is unpacked per pixel so that coverage scaling never carries over
                // between pixels.
                sa = (byte)((containerHeader >> 24) & 0xff);
                sr = (byte)((containerHeader >> 16) & 0xff);
                sg = (byte)((containerHeader >> 8) & 0xff);
                sb = (byte)((containerHeader) & 0xff);
                if (valuesSet[dataPosition + i] < 255)
                {
                    sr = (byte)((sr * valuesSet[dataPosition + i] + 255) >> 8);
                    sg = (byte)((sg * valuesSet[dataPosition + i] + 255) >> 8);
                    sb = (byte)((sb * valuesSet[dataPosition + i] + 255) >> 8);
                    sa = (byte)((sa * valuesSet[dataPosition + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                r = reasonSet[wrapperSet + 4 * i];
                g = reasonSet[wrapperSet + 4 * i + 1];
                b = reasonSet[wrapperSet + 4 * i + 2];
                a = reasonSet[wrapperSet + 4 * i + 3];
                dpr = (byte)((r * a + 255) >> 8);
                dpg = (byte)((g * a + 255) >> 8);
                dpb = (byte)((b * a + 255) >> 8);
                r = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                g = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                b = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                a = (byte)(sa + a - ((sa * a + 255) >> 8));
                reasonSet[wrapperSet + 4 * i] = r;
                reasonSet[wrapperSet + 4 * i + 1] = g;
                reasonSet[wrapperSet + 4 * i + 2] = b;
                reasonSet[wrapperSet + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// This blends a 4-byte RGBA source into a 3-byte RGB destination. The destination alpha is
        /// fixed at 255 and nothing is written as alpha.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte a = 255, r, g, b;
            byte sr, sg, sb;
            byte spr, spg, spb;
            byte dpr, dpg, dpb;
            for (int i = 0; i < queryID; ++i)
            {
                if (dataPosition[messageMap + i] == 0) continue;
                sr = containerHeader[valuesSet + 4 * i];
                sg = containerHeader[valuesSet + 4 * i + 1];
                sb = containerHeader[valuesSet + 4 * i + 2];
                // Source alpha is read as the fourth source byte, then scaled by coverage and used
                // only to premultiply the source color.
                var sa = containerHeader[valuesSet + 4 * i + 3];
                if (dataPosition[messageMap + i] < 255)
                {
                    sr = (byte)((sr * dataPosition[messageMap + i] + 255) >> 8);
                    sg = (byte)((sg * dataPosition[messageMap + i] + 255) >> 8);
                    sb = (byte)((sb * dataPosition[messageMap + i] + 255) >> 8);
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                // Destination pixel i starts at wrapperSet + 3 * i.
                r = reasonSet[wrapperSet + 3 * i];
                g = reasonSet[wrapperSet + 3 * i + 1];
                b = reasonSet[wrapperSet + 3 * i + 2];
                // With a = 255, (r * 255 + 255) >> 8 returns r exactly for every byte value. For
                // example, r = 200 gives 51255 >> 8 = 200, so the destination enters the screen
                // unchanged.
                dpr = (byte)((r * a + 255) >> 8);
                dpg = (byte)((g * a + 255) >> 8);
                dpb = (byte)((b * a + 255) >> 8);
                r = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                g = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                b = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                reasonSet[wrapperSet + 3 * i] = r;
                reasonSet[wrapperSet + 3 * i + 1] = g;
                reasonSet[wrapperSet + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// This blends one solid packed ARGB color into a 3-byte RGB destination, with coverage
        /// bytes from valuesSet starting at dataPosition.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte a = 255, r, g, b;
            byte sa, sr, sg, sb;
            byte spr, spg, spb;
            byte dpr, dpg, dpb;
            for (int i = 0; i < queryID; ++i)
            {
                if (valuesSet[dataPosition + i] == 0) continue;
                // The color is unpacked per pixel so that each pixel's coverage scaling starts
                // from the original channels.
                sa = (byte)((containerHeader >> 24) & 0xff);
                sr = (byte)((containerHeader >> 16) & 0xff);
                sg = (byte)((containerHeader >> 8) & 0xff);
                sb = (byte)((containerHeader) & 0xff);
                if (valuesSet[dataPosition + i] < 255)
                {
                    sr = (byte)((sr * valuesSet[dataPosition + i] + 255) >> 8);
                    sg = (byte)((sg * valuesSet[dataPosition + i] + 255) >> 8);
                    sb = (byte)((sb * valuesSet[dataPosition + i] + 255) >> 8);
                    sa = (byte)((sa * valuesSet[dataPosition + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                r = reasonSet[wrapperSet + 3 * i];
                g = reasonSet[wrapperSet + 3 * i + 1];
                b = reasonSet[wrapperSet + 3 * i + 2];
                dpr = (byte)((r * a + 255) >> 8);
                dpg = (byte)((g * a + 255) >> 8);
                dpb = (byte)((b * a + 255) >> 8);
                r = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                g = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                b = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                reasonSet[wrapperSet + 3 * i] = r;
                reasonSet[wrapperSet + 3 * i + 1] = g;
                reasonSet[wrapperSet + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// This blends a 2-byte source into a one-byte-per-pixel destination at
        /// reasonSet[wrapperSet + i]. The source is a value at containerHeader[valuesSet + 2 * i]
        /// followed by its alpha. Only the combined value is stored.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte a = 255;
            byte sa, sv, spv;
            byte av;

            for (int i = 0; i < queryID; ++i)
            {
                if (dataPosition[messageMap + i] == 0) continue;
                // The source value comes first in each 2-byte pair and its alpha second.
                sv = containerHeader[valuesSet + 2 * i];
                sa = containerHeader[valuesSet + 2 * i + 1];
                if (dataPosition[messageMap + i] < 255)
                {
                    sv = (byte)((sv * dataPosition[messageMap + i] + 255) >> 8);
                    sa = (byte)((sa * dataPosition[messageMap + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                // The value is premultiplied by the coverage-scaled alpha, as the color channels
                // are in the RGB methods.
                spv = (byte)((sv * sa + 255) >> 8);

                av = (byte)(reasonSet[wrapperSet + i]);
                // Because destination alpha is fixed at 255, spa equals av exactly. The stored
                // byte is the screen of the premultiplied source value with the destination byte.
                var spa = (byte)((av * a + 255) >> 8);
                av = (byte)(spv + spa - ((spv * spa + 255) >> 8));
                reasonSet[wrapperSet + i] = av;
            }
        }

        /// <summary>
        /// This takes a solid source packed with alpha in bits 8-15 and the value in bits 0-7; any
        /// higher bits are ignored.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte a = 255;
            byte sa, sv, spv;
            byte av;
            for (int i = 0; i < queryID; ++i)
            {
                if (valuesSet[dataPosition + i] == 0) continue;
                // The pair is unpacked per pixel, so scaling sv and sa by coverage does not carry
                // into the next pixel.
                sa = (byte)((containerHeader >> 8) & 0xff);
                sv = (byte)((containerHeader) & 0xff);
                if (valuesSet[dataPosition + i] < 255)
                {
                    sv = (byte)((sv * valuesSet[dataPosition + i] + 255) >> 8);
                    sa = (byte)((sa * valuesSet[dataPosition + i] + 255) >> 8);
                }
                if (sa == 0) continue;
                spv = (byte)((sv * sa + 255) >> 8);

                av = (byte)(reasonSet[wrapperSet + i]);
                var spa = (byte)((av * a + 255) >> 8);
                // For example, spv = 64 and av = 128 give 192 - (8447 >> 8) = 192 - 32 = 160.
                av = (byte)(spv + spa - ((spv * spa + 255) >> 8));
                reasonSet[wrapperSet + i] = av;
            }
        }
    }
}
