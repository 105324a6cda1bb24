/*
 * Composites a run of source pixels onto a run of destination pixels in place, one pixel per loop
 * pass, with a per-pixel coverage byte that scales the source alpha. The overloads differ in
 * destination layout: packed int ARGB, four bytes R,G,B,A, three bytes R,G,B with destination
 * alpha fixed at 255, one gray byte, and gray plus alpha. Each layout has one overload that reads
 * per-pixel source colors from an array and one that applies a single packed color to every pixel.
 * Channels are combined with a product term src*dst plus the parts each side shows through the
 * other, and no state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Has no fields and an empty constructor, so results depend only on the arguments of each
    /// call.
    /// </summary>
    internal class TeltanexSite : NetworkLayout
    {
        public TeltanexSite()
        {
        }

        /// <summary>
        /// Per-pixel packed-int overload. The arguments are, in order, the destination array and
        /// start index, the pixel count, the source array and start index, and the coverage array
        /// and start index. Each array must hold its start index plus the count, or indexing throws
        /// IndexOutOfRangeException, and a count of zero or less changes nothing.
        /// </summary>
        internal override void SaveCommand(int[] timerList, int reasonLength, int categoryAvailable, int[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
        {
            byte sA, sR, sG, sB;
            byte dA, dR, dG, dB;
            byte srcR, srcG, srcB;
            byte dstR, dstG, dstB;
            for (int i = 0; i < categoryAvailable; i++)
            {
                // Zero coverage leaves the destination pixel exactly as it was.
                if (messageCollection[categoryCount + i] == 0)
                    continue;

                // Load source color
                sA = (byte)((nameSet[previousUri + i] >> 24) & 0xFF);
                sR = (byte)((nameSet[previousUri + i] >> 16) & 0xFF);
                sG = (byte)((nameSet[previousUri + i] >> 8) & 0xFF);
                sB = (byte)(nameSet[previousUri + i] & 0xFF);

                // Coverage below 255 scales source alpha with rounding: alpha 200 at coverage 128
                // gives (200*128+255)>>8 = 100. At coverage 255 the alpha is kept as is.
                if (messageCollection[categoryCount + i] < 255)
                    sA = (byte)((sA * messageCollection[categoryCount + i] + 0xFF) >> 8);

                // A source that ends up fully transparent adds nothing, so the pixel is skipped
                // before any destination read.
                if (sA == 0)
                    continue;

                // Prepare color premultiplication
                srcR = (byte)((sR * (sA) + 0xFF) >> 8);
                srcG = (byte)((sG * (sA) + 0xFF) >> 8);
                srcB = (byte)((sB * (sA) + 0xFF) >> 8);

                // Load destination color
                dA = (byte)((timerList[reasonLength + i] >> 24) & 0xFF);
                dR = (byte)((timerList[reasonLength + i] >> 16) & 0xFF);
                dG = (byte)((timerList[reasonLength + i] >> 8) & 0xFF);
                dB = (byte)(timerList[reasonLength + i] & 0xFF);


                // A fully transparent destination has nothing to combine with, so the straight
                // source color and alpha are copied. This also keeps the later division by alpha
                // out of this case.
                if (dA == 0)
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }
                else
                {
                    // Destination channels are premultiplied the same way as the source, so both
                    // operands of the formula below are in the same form.
                    dstR = (byte)((dR * (dA) + 0xFF) >> 8);
                    dstG = (byte)((dG * (dA) + 0xFF) >> 8);
                    dstB = (byte)((dB * (dA) + 0xFF) >> 8);
                    byte srcAa = (byte)(0xFF - sA);
                    byte dstAa = (byte)(0xFF - dA);

                    // Each channel is src*dst + src*(1−dA) + dst*(1−sA) on premultiplied values
                    // scaled to 0..255. With both alphas at 255 the last two terms vanish and only
                    // the product is left: white 255 over gray 128 gives (255*128+255)>>8 = 128.
                    dR = (byte)((srcR * dstR + srcR * dstAa + dstR * srcAa + 0xFF) >> 8);
                    dG = (byte)((srcG * dstG + srcG * dstAa + dstG * srcAa + 0xFF) >> 8);
                    dB = (byte)((srcB * dstB + srcB * dstAa + dstB * srcAa + 0xFF) >> 8);

                    // The combined alpha is sA + dA − sA*dA/256, rounded up, so 128 over 128 gives
                    // 256 − 64 = 192. The subtracted term never exceeds sA, so the result is at
                    // least dA and never zero in this branch.
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));
                    // Divides the premultiplied result by the new alpha, rounding by adding dA/2
                    // and clamping at 255. For the white-over-gray example, (128*255+127)/255 =
                    // 128, so the gray stays 128.
                    dR = (byte)System.Math.Min(0xFF, (dR * 0xFF + dA / 2) / dA);
                    dG = (byte)System.Math.Min(0xFF, (dG * 0xFF + dA / 2) / dA);
                    dB = (byte)System.Math.Min(0xFF, (dB * 0xFF + dA / 2) / dA);
                }

                // The four bytes occupy separate bit ranges, so adding them works like OR-ing
                // them. An alpha above 127 sets the sign bit and makes the stored int negative.
                timerList[reasonLength + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
            }

        }

        /// <summary>
        /// Solid-color overload: the packed ARGB int is applied to every pixel. The byte array
        /// after it is the coverage mask, and its start index comes last.
        /// </summary>
        internal override void SaveCommand(int[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
        {
            byte sA, sR, sG, sB;
            byte dA, dR, dG, dB;
            byte srcR, srcG, srcB;
            byte dstR, dstG, dstB;
            // The color channels are unpacked once before the loop because they are the same for
            // every pixel.
            sR = (byte)((nameSet >> 16) & 0xFF);
            sG = (byte)((nameSet >> 8) & 0xFF);
            sB = (byte)(nameSet & 0xFF);
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (previousUri[messageCollection + i] == 0)
                    continue;

                // Alpha is read again from the packed color on every pass, because the coverage
                // scaling below overwrites sA for the current pixel only.
                sA = (byte)((nameSet >> 24) & 0xFF);
                if (previousUri[messageCollection + i] < 255)
                    sA = (byte)((sA * previousUri[messageCollection + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                // Prepare color premultiplication
                srcR = (byte)((sR * (sA) + 0xFF) >> 8);
                srcG = (byte)((sG * (sA) + 0xFF) >> 8);
                srcB = (byte)((sB * (sA) + 0xFF) >> 8);

                // Load destination color
                dA = (byte)((timerList[reasonLength + i] >> 24) & 0xFF);
                dR = (byte)((timerList[reasonLength + i] >> 16) & 0xFF);
                dG = (byte)((timerList[reasonLength + i] >> 8) & 0xFF);
                dB = (byte)(timerList[reasonLength + i] & 0xFF);
                // From here to the store, the steps match the per-pixel packed overload: straight
                // copy onto transparent pixels, otherwise premultiply, combine and divide back.
                if (dA == 0)
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }
                else
                {
                    dstR = (byte)((dR * (dA) + 0xFF) >> 8);
                    dstG = (byte)((dG * (dA) + 0xFF) >> 8);
                    dstB = (byte)((dB * (dA) + 0xFF) >> 8);
                    byte srcAa = (byte)(0xFF - sA);
                    byte dstAa = (byte)(0xFF - dA);
                    dR = (byte)((srcR * dstR + srcR * dstAa + dstR * srcAa + 0xFF) >> 8);
                    dG = (byte)((srcG * dstG + srcG * dstAa + dstG * srcAa + 0xFF) >> 8);
                    dB = (byte)((srcB * dstB + srcB * dstAa + dstB * srcAa + 0xFF) >> 8);
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));
                    dR = (byte)System.Math.Min(0xFF, (dR * 0xFF + dA / 2) / dA);
                    dG = (byte)System.Math.Min(0xFF, (dG * 0xFF + dA / 2) / dA);
                    dB = (byte)System.Math.Min(0xFF, (dB * 0xFF + dA / 2) / dA);
                }

                timerList[reasonLength + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
            }
        }

        /// <summary>
        /// Byte-array overload: each pixel takes four bytes in R, G, B, A order in both source and
        /// destination, so pixel i starts at its start index + 4*i. Both arrays must hold their
        /// start index + 4*count bytes, while the coverage mask holds one byte per pixel.
        /// </summary>
        internal override void SaveCommand(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
        {
            byte sA, sR, sG, sB;
            byte dA, dR, dG, dB;
            byte srcR, srcG, srcB;
            byte dstR, dstG, dstB;
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (messageCollection[categoryCount + i] == 0)
                    continue;

                sR = nameSet[previousUri + 4 * i];
                sG = nameSet[previousUri + 4 * i + 1];
                sB = nameSet[previousUri + 4 * i + 2];
                sA = nameSet[previousUri + 4 * i + 3];

                if (messageCollection[categoryCount + i] < 255)
                    sA = (byte)((sA * messageCollection[categoryCount + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                // The source is premultiplied by its alpha after coverage scaling, so partial
                // coverage also dims the color terms.
                srcR = (byte)((sR * (sA) + 0xFF) >> 8);
                srcG = (byte)((sG * (sA) + 0xFF) >> 8);
                srcB = (byte)((sB * (sA) + 0xFF) >> 8);

                dR = timerList[reasonLength + 4 * i];
                dG = timerList[reasonLength + 4 * i + 1];
                dB = timerList[reasonLength + 4 * i + 2];
                dA = timerList[reasonLength + 4 * i + 3];
                if (dA == 0)
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }
                else
                {
                    dstR = (byte)((dR * (dA) + 0xFF) >> 8);
                    dstG = (byte)((dG * (dA) + 0xFF) >> 8);
                    dstB = (byte)((dB * (dA) + 0xFF) >> 8);
                    byte srcAa = (byte)(0xFF - sA);
                    byte dstAa = (byte)(0xFF - dA);
                    dR = (byte)((srcR * dstR + srcR * dstAa + dstR * srcAa + 0xFF) >> 8);
                    dG = (byte)((srcG * dstG + srcG * dstAa + dstG * srcAa + 0xFF) >> 8);
                    dB = (byte)((srcB * dstB + srcB * dstAa + dstB * srcAa + 0xFF) >> 8);
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));
                    dR = (byte)System.Math.Min(0xFF, (dR * 0xFF + dA / 2) / dA);
                    dG = (byte)System.Math.Min(0xFF, (dG * 0xFF + dA / 2) / dA);
                    dB = (byte)System.Math.Min(0xFF, (dB * 0xFF + dA / 2) / dA);
                }

                // The result is written back in the same R, G, B, A order it was read.
                timerList[reasonLength + 4 * i] = dR;
                timerList[reasonLength + 4 * i + 1] = dG;
                timerList[reasonLength + 4 * i + 2] = dB;
                timerList[reasonLength + 4 * i + 3] = dA;
            }
        }

        /// <summary>
        /// Solid color onto a four-byte R, G, B, A destination. The color is still a packed ARGB
        /// int, so its alpha comes from bits 24-31 and not from a fourth byte.
        /// </summary>
        internal override void SaveCommand(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
        {
            byte sA, sR, sG, sB;
            byte dA, dR, dG, dB;
            byte srcR, srcG, srcB;
            byte dstR, dstG, dstB;
            sR = (byte)((nameSet >> 16) & 0xFF);
            sG = (byte)((nameSet >> 8) & 0xFF);
            sB = (byte)(nameSet & 0xFF);
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (previousUri[messageCollection + i] == 0)
                    continue;

                sA = (byte)((nameSet >> 24) & 0xFF);

                if (previousUri[messageCollection + i] < 255)
                    sA = (byte)((sA * previousUri[messageCollection + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcR = (byte)((sR * (sA) + 0xFF) >> 8);
                srcG = (byte)((sG * (sA) + 0xFF) >> 8);
                srcB = (byte)((sB * (sA) + 0xFF) >> 8);

                dR = timerList[reasonLength + 4 * i];
                dG = timerList[reasonLength + 4 * i + 1];
                dB = timerList[reasonLength + 4 * i + 2];
                dA = timerList[reasonLength + 4 * i + 3];
                if (dA == 0)
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }
                else
                {
                    dstR = (byte)((dR * (dA) + 0xFF) >> 8);
                    dstG = (byte)((dG * (dA) + 0xFF) >> 8);
                    dstB = (byte)((dB * (dA) + 0xFF) >> 8);
                    byte srcAa = (byte)(0xFF - sA);
                    byte dstAa = (byte)(0xFF - dA);
                    dR = (byte)((srcR * dstR + srcR * dstAa + dstR * srcAa + 0xFF) >> 8);
                    dG = (byte)((srcG * dstG + srcG * dstAa + dstG * srcAa + 0xFF) >> 8);
                    dB = (byte)((srcB * dstB + srcB * dstAa + dstB * srcAa + 0xFF) >> 8);
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));
                    dR = (byte)System.Math.Min(0xFF, (dR * 0xFF + dA / 2) / dA);
                    dG = (byte)System.Math.Min(0xFF, (dG * 0xFF + dA / 2) / dA);
                    dB = (byte)System.Math.Min(0xFF, (dB * 0xFF + dA / 2) / dA);
                }

                timerList[reasonLength + 4 * i] = dR;
                timerList[reasonLength + 4 * i + 1] = dG;
                timerList[reasonLength + 4 * i + 2] = dB;
                timerList[reasonLength + 4 * i + 3] = dA;
            }
        }

        /// <summary>
        /// Three-byte R, G, B destination with no alpha, read at its start index + 3*i, while the
        /// source keeps four bytes per pixel. The destination is treated as opaque through the
        /// fixed da of 255.
        /// </summary>
        internal override void EditAction(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
        {
            byte sA, sR, sG, sB;
            byte dR, dG, dB;
            byte srcR, srcG, srcB;

            byte da = 255;
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (messageCollection[categoryCount + i] == 0)
                    continue;

                sR = nameSet[previousUri + 4 * i];
                sG = nameSet[previousUri + 4 * i + 1];
                sB = nameSet[previousUri + 4 * i + 2];
                sA = nameSet[previousUri + 4 * i + 3];

                if (messageCollection[categoryCount + i] < 255)
                    sA = (byte)((sA * messageCollection[categoryCount + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcR = (byte)((sR * (sA) + 0xFF) >> 8);
                srcG = (byte)((sG * (sA) + 0xFF) >> 8);
                srcB = (byte)((sB * (sA) + 0xFF) >> 8);

                dR = timerList[reasonLength + 3 * i];
                dG = timerList[reasonLength + 3 * i + 1];
                dB = timerList[reasonLength + 3 * i + 2];

                // Premultiplying by alpha 255 with this rounding gives back the same byte for
                // every value (for 128, (128*255+255)>>8 = 128), so the raw destination bytes go
                // into the formula directly.
                int dr = (byte)(timerList[reasonLength + 3 * i]);
                int dg = (byte)(timerList[reasonLength + 3 * i + 1]);
                int db = (byte)(timerList[reasonLength + 3 * i + 2]);

                byte srcAa = (byte)(0xFF - sA);
                // With da fixed at 255 this term is zero, so the src*(1−dA) part drops out and
                // only src*dst + dst*(1−sA) remains. No destination alpha is computed or stored.
                byte dstAa = (byte)(0xFF - da);
                dR = (byte)((srcR * dr + srcR * dstAa + dr * srcAa + 0xFF) >> 8);
                dG = (byte)((srcG * dg + srcG * dstAa + dg * srcAa + 0xFF) >> 8);
                dB = (byte)((srcB * db + srcB * dstAa + db * srcAa + 0xFF) >> 8);

                timerList[reasonLength + 3 * i] = dR;
                timerList[reasonLength + 3 * i + 1] = dG;
                timerList[reasonLength + 3 * i + 2] = dB;
            }
        }

        /// <summary>
        /// Solid-color form of the three-byte overload: the color is unpacked from the ARGB int
        /// once, and its alpha is reread and scaled by coverage on every pass.
        /// </summary>
        internal override void EditAction(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
        {
            byte sA, sR, sG, sB;
            byte dR, dG, dB;
            byte srcR, srcG, srcB;
            byte da = 255;
            sR = (byte)((nameSet >> 16) & 0xFF);
            sG = (byte)((nameSet >> 8) & 0xFF);
            sB = (byte)(nameSet & 0xFF);
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (previousUri[messageCollection + i] == 0)
                    continue;

                sA = (byte)((nameSet >> 24) & 0xFF);

                if (previousUri[messageCollection + i] < 255)
                    sA = (byte)((sA * previousUri[messageCollection + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcR = (byte)((sR * (sA) + 0xFF) >> 8);
                srcG = (byte)((sG * (sA) + 0xFF) >> 8);
                srcB = (byte)((sB * (sA) + 0xFF) >> 8);

                dR = timerList[reasonLength + 3 * i];
                dG = timerList[reasonLength + 3 * i + 1];
                dB = timerList[reasonLength + 3 * i + 2];

                int dr = (byte)(timerList[reasonLength + 3 * i]);
                int dg = (byte)(timerList[reasonLength + 3 * i + 1]);
                int db = (byte)(timerList[reasonLength + 3 * i + 2]);

                byte srcAa = (byte)(0xFF - sA);
                byte dstAa = (byte)(0xFF - da);
                dR = (byte)((srcR * dr + srcR * dstAa + dr * srcAa + 0xFF) >> 8);
                dG = (byte)((srcG * dg + srcG * dstAa + dg * srcAa + 0xFF) >> 8);
                dB = (byte)((srcB * db + srcB * dstAa + db * srcAa + 0xFF) >> 8);

                timerList[reasonLength + 3 * i] = dR;
                timerList[reasonLength + 3 * i + 1] = dG;
                timerList[reasonLength + 3 * i + 2] = dB;
            }
        }

        /// <summary>
        /// One-byte gray destination with a source of two bytes per pixel, value then alpha, read
        /// at its start index + 2*i. As in the three-byte case the destination counts as opaque, so
        /// only the value byte changes.
        /// </summary>
        internal override void AttachNetwork(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
        {
            byte sA, sV;
            byte dV;
            byte srcV;

            byte da = 255;
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (messageCollection[categoryCount + i] == 0)
                    continue;
                sV = nameSet[previousUri + 2 * i];
                sA = nameSet[previousUri + 2 * i + 1];

                if (messageCollection[categoryCount + i] < 255)
                    sA = (byte)((sA * messageCollection[categoryCount + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcV = (byte)((sV * (sA) + 0xFF) >> 8);

                dV = timerList[reasonLength + i];

                int dv = (byte)(timerList[reasonLength + i]);

                byte srcAa = (byte)(0xFF - sA);
                byte dstAa = (byte)(0xFF - da);
                // The same formula with a single channel: opaque source value 200 gives srcV =
                // (200*255+255)>>8 = 200, and over gray 100 it stores (200*100+255)>>8 = 79.
                dV = (byte)((srcV * dv + srcV * dstAa + dv * srcAa + 0xFF) >> 8);

                timerList[reasonLength + i] = dV;
            }
        }

        /// <summary>
        /// Solid gray overload: the int carries the value in its low byte and the alpha in bits
        /// 8-15, unlike the ARGB packing of the color overloads.
        /// </summary>
        internal override void AttachNetwork(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
        {
            byte sA, sV;
            byte dV;
            byte srcV;

            byte da = 255;
            sV = (byte)(nameSet & 0xFF);
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (previousUri[messageCollection + i] == 0)
                    continue;

                // Alpha is reread on every pass, since coverage scaling changes it for the current
                // pixel only.
                sA = (byte)((nameSet >> 8) & 0xFF);

                if (previousUri[messageCollection + i] < 255)
                    sA = (byte)((sA * previousUri[messageCollection + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcV = (byte)((sV * (sA) + 0xFF) >> 8);

                dV = timerList[reasonLength + i];

                int dv = (byte)(timerList[reasonLength + i]);

                byte srcAa = (byte)(0xFF - sA);
                byte dstAa = (byte)(0xFF - da);
                dV = (byte)((srcV * dv + srcV * dstAa + dv * srcAa + 0xFF) >> 8);

                timerList[reasonLength + i] = dV;
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination with two bytes per pixel, value then alpha, in both source
        /// and destination. It follows the same steps as the four-byte color overload with a single
        /// channel.
        /// </summary>
        internal override void ExtractPlugin(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
        {
            byte sA, sV;
            byte dA, dV;
            byte srcV;

            for (int i = 0; i < categoryAvailable; i++)
            {
                if (messageCollection[categoryCount + i] == 0)
                    continue;

                sV = nameSet[previousUri + 2 * i];
                sA = nameSet[previousUri + 2 * i + 1];

                if (messageCollection[categoryCount + i] < 255)
                    sA = (byte)((sA * messageCollection[categoryCount + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcV = (byte)((sV * (sA) + 0xFF) >> 8);

                dV = timerList[reasonLength + 2 * i];
                dA = timerList[reasonLength + 2 * i + 1];

                int dv = (byte)(timerList[reasonLength + 2 * i]);
                int da = (byte)(timerList[reasonLength + 2 * i + 1]);
                // A transparent destination takes the straight source value and alpha, so nothing
                // is divided by a zero alpha.
                if (dA == 0)
                {
                    dV = sV;
                    dA = sA;
                }
                else
                {
                    // Target value is multiplied by its own alpha, as in the colour overloads.
                    dv = (byte)((dv * (da) + 0xFF) >> 8);
                    byte srcAa = (byte)(0xFF - sA);
                    byte dstAa = (byte)(0xFF - da);
                    dV = (byte)((srcV * dv + srcV * dstAa + dv * srcAa + 0xFF) >> 8);
                    // Combined alpha and the rounded division work as in the color overloads. The
                    // new alpha is at least the old nonzero dA, so the divisor here is never zero.
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));
                    dV = (byte)System.Math.Min(0xFF, (dV * 0xFF + dA / 2) / dA);
                }

                // Value and alpha go back into the pixel's two-byte slot in the order they were
                // read.
                timerList[reasonLength + 2 * i] = dV;
                timerList[reasonLength + 2 * i + 1] = dA;

            }

        }

        /// <summary>
        /// Solid gray-plus-alpha overload: the value comes from the int's low byte and the alpha
        /// from bits 8-15, and only the alpha is rescaled by coverage on each pass.
        /// </summary>
        internal override void ExtractPlugin(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
        {
            byte sA, sV;
            byte dA, dV;
            byte srcV;

            sV = (byte)(nameSet & 0xFF);
            for (int i = 0; i < categoryAvailable; i++)
            {
                if (previousUri[messageCollection + i] == 0)
                    continue;

                sA = (byte)((nameSet >> 8) & 0xFF);

                if (previousUri[messageCollection + i] < 255)
                    sA = (byte)((sA * previousUri[messageCollection + i] + 0xFF) >> 8);

                if (sA == 0)
                    continue;

                srcV = (byte)((sV * (sA) + 0xFF) >> 8);

                dV = timerList[reasonLength + 2 * i];
                dA = timerList[reasonLength + 2 * i + 1];

                int dv = (byte)(timerList[reasonLength + 2 * i]);
                int da = (byte)(timerList[reasonLength + 2 * i + 1]);
                if (dA == 0)
                {
                    dV = sV;
                    dA = sA;
                }
                else
                {
                    // The destination value is premultiplied by its own alpha before blending, so
                    // it matches the premultiplied srcV.
                    dv = (byte)((dv * (da) + 0xFF) >> 8);
                    byte srcAa = (byte)(0xFF - sA);
                    byte dstAa = (byte)(0xFF - da);
                    dV = (byte)((srcV * dv + srcV * dstAa + dv * srcAa + 0xFF) >> 8);
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));
                    dV = (byte)System.Math.Min(0xFF, (dV * 0xFF + dA / 2) / dA);
                }

                timerList[reasonLength + 2 * i] = dV;
                timerList[reasonLength + 2 * i + 1] = dA;
            }

        }

    }
}
