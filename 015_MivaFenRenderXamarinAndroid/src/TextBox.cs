/*
 * Composites source pixels onto a destination run in place with the soft-light blend formula,
 * computed per channel in double precision. Each method walks lastCaption pixels and skips those
 * with a coverage byte of 0. It turns source colour and alpha into fractions scaled by coverage,
 * and skips pixels whose scaled source alpha is 0. Each colour channel takes one of three
 * formulas, chosen by comparing the source channel with half the source alpha and the destination
 * channel with an eighth of the destination alpha; where the destination has alpha, it is combined
 * separately in integer arithmetic as Sa + Da − Sa·Da/255. The EnableMenu overloads handle packed
 * ARGB ints and 4-byte R, G, B, A buffers, each with a per-pixel source or one packed colour, and
 * SelectQueue handles a 3-byte destination treated as opaque.
 */
using System;


namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides the same blend entry points as the screen-blend class, using the soft-light
    /// formula instead; it holds no fields.
    /// </summary>
    internal class TextFileResolver : DockingPaneOptions
    {
        public TextFileResolver()
        {
        }

        #region 2D Mask Functions

        /// <summary>
        /// Blends lastCaption packed ARGB pixels from windowEnabled at lineHeader + i into
        /// reasonCount at nextNames + i, weighted by the coverage byte at
        /// generatorPosition[parentVariable + i].
        /// </summary>
        internal override void EnableMenu(int[] reasonCount, int nextNames, int lastCaption,
                                   int[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
        {
            byte Da, Dr, Dg, Db, Sa, Sr, Sg, Sb;

            for (int i = 0; i < lastCaption; i++)
            {
                if (generatorPosition[parentVariable + i] != 0)
                {
                    // Alpha sits in bits 24–31, then red, green and blue; & 0xFF strips the sign
                    // bits that the shift copies in when the int is negative.
                    Sa = (byte)((windowEnabled[lineHeader + i] >> 24) & 0xFF);
                    Sr = (byte)((windowEnabled[lineHeader + i] >> 16) & 0xFF);
                    Sg = (byte)((windowEnabled[lineHeader + i] >> 8) & 0xFF);
                    Sb = (byte)(windowEnabled[lineHeader + i] & 0xFF);

                    // Source terms become fractions of 1 with coverage folded in, th = S·m / 255².
                    // For example, Sr = 255 gives 1.0 at m = 255 and about 0.502 at m = 128.
                    // Colour is not multiplied by alpha; th4 carries the alpha separately.
                    double th1 = Sr * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th2 = Sg * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th3 = Sb * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th4 = Sa * generatorPosition[parentVariable + i] / (255.0 * 255.0);

                    // Because m is already non-zero, th4 is positive exactly when Sa is, so a
                    // transparent source leaves the destination pixel as it was.
                    if (th4 > 0)
                    {
                        Da = (byte)((reasonCount[nextNames + i] >> 24) & 0xFF);
                        Dr = (byte)((reasonCount[nextNames + i] >> 16) & 0xFF);
                        Dg = (byte)((reasonCount[nextNames + i] >> 8) & 0xFF);
                        Db = (byte)(reasonCount[nextNames + i] & 0xFF);

                        // Destination channels as straight fractions of 1, the form the three
                        // formulas below read.
                        double sr = Dr / 255.0;
                        double sg = Dg / 255.0;
                        double sb = Db / 255.0;
                        // The 1/255 substitute is used only in the divisions; Da itself stays 0
                        // for the alpha update, where nA + 0 − ((0 + 255) >> 8) gives nA.
                        double dA = (Da == 0 ? 1 : Da) / 255.0;        // avoid divide by 0

                        // nA is the coverage-scaled alpha in byte form for the integer alpha
                        // update; the + 0xFF rounds it up, whereas th4 is exact, so the two can
                        // differ slightly.
                        byte nA = Sa;

                        if (generatorPosition[parentVariable + i] < 0xFF)
                        {
                            nA = (byte)((Sa * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        }

                        // blend source (th1, th2, th3, th4) into dest (sr, sg, sb, dA)
                        if (2 * th1 < th4)
                        {
                            // Taken when the source channel is below half the source alpha, and
                            // darkens: black th1 = 0 with th4 = 1 over sr = 0.5, dA = 1 gives
                            // 0.5·(1 − 0.5) = 0.25, stored as 64.
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else if (8 * sr <= dA)
                        {
                            // Source at least half its alpha over a dark destination, 8·sr ≤ dA:
                            // the lift is scaled by (3 − 8·sr/dA), which falls from 3 at sr = 0 to
                            // 2 at sr = dA/8.
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4) * (3.0 - 8 * sr / dA)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else
                        {
                            // Square-root branch for brighter destinations. A neutral source th1 =
                            // 0.5, th4 = 1 leaves sr as it was, while white th1 = 1 over sr = 0.5,
                            // dA = 1 gives 0.5 + (0.7071 − 0.5) = 0.7071, stored as 180.
                            sr = sr * th4 + (Math.Sqrt(sr / dA) * dA - sr) * (2 * th1 - th4) + th1 * (1 - dA) + sr * (1 - th4);
                        }

                        // Green and blue repeat the same three-way choice on their own values, so
                        // the channels of one pixel may take different branches.
                        if (2 * th2 < th4)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else if (8 * sg <= dA)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4) * (3.0 - 8 * sg / dA)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else
                        {
                            sg = sg * th4 + (Math.Sqrt(sg / dA) * dA - sg) * (2 * th2 - th4) + th2 * (1 - dA) + sg * (1 - th4);
                        }

                        if (2 * th3 < th4)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else if (8 * sb <= dA)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4) * (3.0 - 8 * sb / dA)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else
                        {
                            sb = sb * th4 + (Math.Sqrt(sb / dA) * dA - sb) * (2 * th3 - th4) + th3 * (1 - dA) + sb * (1 - th4);
                        }

                        // Rounds to the nearest byte by adding 0.5 before the cast truncates, e.g.
                        // 0.25·255 + 0.5 = 64.25 gives 64.
                        Dr = (byte)(sr * 255.0 + 0.5);
                        Dg = (byte)(sg * 255.0 + 0.5);
                        Db = (byte)(sb * 255.0 + 0.5);
                        // Alpha uses the integer union with nA rather than th4, e.g. nA = 128 over
                        // Da = 128 gives 256 − ((16384 + 255) >> 8) = 192.
                        Da = (byte)(nA + Da - ((nA * Da + 0xFF) >> 8));

                        // Repacks alpha into the top byte followed by red, green and blue, the
                        // same layout the read above expects.
                        reasonCount[nextNames + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour for every pixel: windowEnabled is the colour, lineHeader the
        /// coverage array and generatorPosition its offset, with the packed destination in
        /// reasonCount from nextNames.
        /// </summary>
        internal override void EnableMenu(int[] reasonCount, int nextNames, int lastCaption,
                                   int windowEnabled, byte[] lineHeader, int generatorPosition)
        {
            byte Da, Dr, Dg, Db;
            // Unpacked once before the loop because this method never overwrites these bytes;
            // coverage only enters the double th values and nA.
            byte Sa = (byte)((windowEnabled >> 24) & 0xFF);
            byte Sr = (byte)((windowEnabled >> 16) & 0xFF);
            byte Sg = (byte)((windowEnabled >> 8) & 0xFF);
            byte Sb = (byte)(windowEnabled & 0xFF);

            for (int i = 0; i < lastCaption; i++)
            {
                if (lineHeader[generatorPosition + i] != 0)
                {
                    // The divisor 255.0 * 255 is the same 65025 as in the array variant; its
                    // double operand keeps the division in floating point.
                    double th1 = Sr * lineHeader[generatorPosition + i] / (255.0 * 255);
                    double th2 = Sg * lineHeader[generatorPosition + i] / (255.0 * 255);
                    double th3 = Sb * lineHeader[generatorPosition + i] / (255.0 * 255);
                    double th4 = Sa * lineHeader[generatorPosition + i] / (255.0 * 255);

                    if (th4 > 0)
                    {
                        Da = (byte)((reasonCount[nextNames + i] >> 24) & 0xFF);
                        Dr = (byte)((reasonCount[nextNames + i] >> 16) & 0xFF);
                        Dg = (byte)((reasonCount[nextNames + i] >> 8) & 0xFF);
                        Db = (byte)(reasonCount[nextNames + i] & 0xFF);

                        double sr = Dr / 255.0;
                        double sg = Dg / 255.0;
                        double sb = Db / 255.0;
                        double dA = (Da == 0 ? 1 : Da) / 255.0;

                        byte nA = Sa;

                        if (lineHeader[generatorPosition + i] < 0xFF)
                        {
                            nA = (byte)((Sa * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        }

                        // blend source (th1, th2, th3, th4) into dest (sr, sg, sb, dA)
                        if (2 * th1 < th4)
                        {
                            // Example with a half-transparent destination: th1 = 0.2, th4 = 1, sr
                            // = 0.25, dA = 0.5 gives 0.25·(1 + 0.5·(−0.6)) + 0.2·0.5 = 0.175 + 0.1
                            // = 0.275, stored as 70.
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else if (8 * sr <= dA)
                        {
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4) * (3.0 - 8 * sr / dA)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else
                        {
                            sr = sr * th4 + (Math.Sqrt(sr / dA) * dA - sr) * (2 * th1 - th4) + th1 * (1 - dA) + sr * (1 - th4);
                        }

                        if (2 * th2 < th4)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else if (8 * sg <= dA)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4) * (3.0 - 8 * sg / dA)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else
                        {
                            sg = sg * th4 + (Math.Sqrt(sg / dA) * dA - sg) * (2 * th2 - th4) + th2 * (1 - dA) + sg * (1 - th4);
                        }

                        if (2 * th3 < th4)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else if (8 * sb <= dA)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4) * (3.0 - 8 * sb / dA)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else
                        {
                            sb = sb * th4 + (Math.Sqrt(sb / dA) * dA - sb) * (2 * th3 - th4) + th3 * (1 - dA) + sb * (1 - th4);
                        }

                        Dr = (byte)(sr * 255.0 + 0.5);
                        Dg = (byte)(sg * 255.0 + 0.5);
                        Db = (byte)(sb * 255.0 + 0.5);
                        // Partial coverage lowers nA before the union, e.g. Sa = 255 at coverage
                        // 128 gives nA = 128.
                        Da = (byte)(nA + Da - ((nA * Da + 0xFF) >> 8));

                        reasonCount[nextNames + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination hold 4 bytes per pixel in R, G, B, A order, so pixel i starts at
        /// offset + 4·i in both, while coverage is one byte per pixel at parentVariable + i.
        /// </summary>
        internal override void EnableMenu(byte[] reasonCount, int nextNames, int lastCaption,
                                   byte[] windowEnabled, int lineHeader, byte[] generatorPosition,
                                    int parentVariable)
        {
            byte Da, Dr, Dg, Db, Sa, Sr, Sg, Sb;

            for (int i = 0; i < lastCaption; i++)
            {
                // A coverage of 0 skips the pixel without reading either buffer.
                if (generatorPosition[parentVariable + i] != 0)
                {
                    Sr = windowEnabled[lineHeader + 4 * i];
                    Sg = windowEnabled[lineHeader + 4 * i + 1];
                    Sb = windowEnabled[lineHeader + 4 * i + 2];
                    Sa = windowEnabled[lineHeader + 4 * i + 3];

                    double th1 = Sr * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th2 = Sg * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th3 = Sb * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th4 = Sa * generatorPosition[parentVariable + i] / (255.0 * 255.0);

                    if (th4 > 0)
                    {
                        // Alpha is the fourth byte here rather than the top bits of a packed int.
                        Dr = reasonCount[nextNames + 4 * i];
                        Dg = reasonCount[nextNames + 4 * i + 1];
                        Db = reasonCount[nextNames + 4 * i + 2];
                        Da = reasonCount[nextNames + 4 * i + 3];

                        double sr = Dr / 255.0;
                        double sg = Dg / 255.0;
                        double sb = Db / 255.0;
                        double dA = (Da == 0 ? 1 : Da) / 255.0;        // avoid divide by 0

                        byte nA = Sa;

                        if (generatorPosition[parentVariable + i] < 0xFF)
                        {
                            nA = (byte)((Sa * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        }

                        // blend source (th1, th2, th3, th4) into dest (sr, sg, sb, dA)
                        if (2 * th1 < th4)
                        {
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else if (8 * sr <= dA)
                        {
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4) * (3.0 - 8 * sr / dA)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else
                        {
                            sr = sr * th4 + (Math.Sqrt(sr / dA) * dA - sr) * (2 * th1 - th4) + th1 * (1 - dA) + sr * (1 - th4);
                        }

                        if (2 * th2 < th4)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else if (8 * sg <= dA)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4) * (3.0 - 8 * sg / dA)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else
                        {
                            sg = sg * th4 + (Math.Sqrt(sg / dA) * dA - sg) * (2 * th2 - th4) + th2 * (1 - dA) + sg * (1 - th4);
                        }

                        if (2 * th3 < th4)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else if (8 * sb <= dA)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4) * (3.0 - 8 * sb / dA)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else
                        {
                            sb = sb * th4 + (Math.Sqrt(sb / dA) * dA - sb) * (2 * th3 - th4) + th3 * (1 - dA) + sb * (1 - th4);
                        }

                        Dr = (byte)(sr * 255.0 + 0.5);
                        Dg = (byte)(sg * 255.0 + 0.5);
                        Db = (byte)(sb * 255.0 + 0.5);
                        Da = (byte)(nA + Da - ((nA * Da + 0xFF) >> 8));

                        // Writes the blended colour and alpha back in the same R, G, B, A order.
                        reasonCount[nextNames + 4 * i] = Dr;
                        reasonCount[nextNames + 4 * i + 1] = Dg;
                        reasonCount[nextNames + 4 * i + 2] = Db;
                        reasonCount[nextNames + 4 * i + 3] = Da;
                    }
                }
            }
        }

        /// <summary>
        /// Packed ARGB colour into a 4-byte R, G, B, A buffer; the colour's bits 16–23, 8–15, 0–7
        /// and 24–31 pair with bytes 0, 1, 2 and 3 of each pixel.
        /// </summary>
        internal override void EnableMenu(byte[] reasonCount, int nextNames, int lastCaption,
                                   int windowEnabled, byte[] lineHeader, int generatorPosition)
        {
            byte Da, Dr, Dg, Db;
            byte Sa = (byte)((windowEnabled >> 24) & 0xFF);
            byte Sr = (byte)((windowEnabled >> 16) & 0xFF);
            byte Sg = (byte)((windowEnabled >> 8) & 0xFF);
            byte Sb = (byte)(windowEnabled & 0xFF);

            for (int i = 0; i < lastCaption; i++)
            {
                if (lineHeader[generatorPosition + i] != 0)
                {
                    // Colour and alpha carry the same coverage factor, so the first branch test
                    // 2·th1 < th4 amounts to 2·Sr < Sa; coverage scales the terms but does not
                    // decide that test.
                    double th1 = Sr * lineHeader[generatorPosition + i] / (255.0 * 255.0);
                    double th2 = Sg * lineHeader[generatorPosition + i] / (255.0 * 255.0);
                    double th3 = Sb * lineHeader[generatorPosition + i] / (255.0 * 255.0);
                    double th4 = Sa * lineHeader[generatorPosition + i] / (255.0 * 255.0);

                    if (th4 > 0)
                    {
                        Dr = reasonCount[nextNames + 4 * i];
                        Dg = reasonCount[nextNames + 4 * i + 1];
                        Db = reasonCount[nextNames + 4 * i + 2];
                        Da = reasonCount[nextNames + 4 * i + 3];

                        double sr = Dr / 255.0;
                        double sg = Dg / 255.0;
                        double sb = Db / 255.0;
                        double dA = (Da == 0 ? 1 : Da) / 255.0;        // avoid divide by 0

                        byte nA = Sa;

                        if (lineHeader[generatorPosition + i] < 0xFF)
                        {
                            nA = (byte)((Sa * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        }

                        // blend source (th1, th2, th3, th4) into dest (sr, sg, sb, dA)
                        if (2 * th1 < th4)

                        {
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else if (8 * sr <= dA)
                        {
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4) * (3.0 - 8 * sr / dA)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else
                        {
                            sr = sr * th4 + (Math.Sqrt(sr / dA) * dA - sr) * (2 * th1 - th4) + th1 * (1 - dA) + sr * (1 - th4);
                        }

                        if (2 * th2 < th4)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else if (8 * sg <= dA)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4) * (3.0 - 8 * sg / dA)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else
                        {
                            sg = sg * th4 + (Math.Sqrt(sg / dA) * dA - sg) * (2 * th2 - th4) + th2 * (1 - dA) + sg * (1 - th4);
                        }

                        if (2 * th3 < th4)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else if (8 * sb <= dA)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4) * (3.0 - 8 * sb / dA)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else
                        {
                            sb = sb * th4 + (Math.Sqrt(sb / dA) * dA - sb) * (2 * th3 - th4) + th3 * (1 - dA) + sb * (1 - th4);
                        }

                        Dr = (byte)(sr * 255.0 + 0.5);
                        Dg = (byte)(sg * 255.0 + 0.5);
                        Db = (byte)(sb * 255.0 + 0.5);
                        // Da keeps its original byte here even when it was 0; only dA was
                        // substituted.
                        Da = (byte)(nA + Da - ((nA * Da + 0xFF) >> 8));

                        reasonCount[nextNames + 4 * i] = Dr;
                        reasonCount[nextNames + 4 * i + 1] = Dg;
                        reasonCount[nextNames + 4 * i + 2] = Db;
                        reasonCount[nextNames + 4 * i + 3] = Da;
                    }
                }
            }
        }

        // uses no memory
        internal override void SelectQueue(byte[] reasonCount, int nextNames, int lastCaption,
                         byte[] windowEnabled, int lineHeader, byte[] generatorPosition,
                        int parentVariable)
        {
            // Blends a 4-byte R, G, B, A source from lineHeader + 4·i into a 3-byte R, G, B
            // destination at nextNames + 3·i; destination alpha is neither read nor written.
            byte Dr, Dg, Db, Sa, Sr, Sg, Sb;

            for (int i = 0; i < lastCaption; i++)
            {
                if (generatorPosition[parentVariable + i] != 0)
                {
                    Sr = windowEnabled[lineHeader + 4 * i];
                    Sg = windowEnabled[lineHeader + 4 * i + 1];
                    Sb = windowEnabled[lineHeader + 4 * i + 2];
                    Sa = windowEnabled[lineHeader + 4 * i + 3];

                    double th1 = Sr * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th2 = Sg * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th3 = Sb * generatorPosition[parentVariable + i] / (255.0 * 255.0);
                    double th4 = Sa * generatorPosition[parentVariable + i] / (255.0 * 255.0);

                    if (th4 > 0)
                    {
                        Dr = reasonCount[nextNames + 3 * i];
                        Dg = reasonCount[nextNames + 3 * i + 1];
                        Db = reasonCount[nextNames + 3 * i + 2];

                        double sr = Dr / 255.0;
                        double sg = Dg / 255.0;
                        double sb = Db / 255.0;
                        // With dA = 1, every th·(1 − dA) term drops out and sr/dA equals sr, so
                        // each formula reduces to its opaque-destination form.
                        double dA = 0xFF / 255.0;   // 3 component target

                        // blend source (th1, th2, th3, th4) into dest (sr, sg, sb, dA)
                        if (2 * th1 < th4)
                        {
                            // Below full coverage th4 < 1, so the sr·(1 − th4) term keeps part of
                            // the original channel, e.g. half of it at th4 = 0.5.
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else if (8 * sr <= dA)
                        {
                            sr = sr * (th4 + (1 - sr / dA) * (2 * th1 - th4) * (3.0 - 8 * sr / dA)) + th1 * (1 - dA) + sr * (1 - th4);
                        }
                        else
                        {
                            sr = sr * th4 + (Math.Sqrt(sr / dA) * dA - sr) * (2 * th1 - th4) + th1 * (1 - dA) + sr * (1 - th4);
                        }

                        if (2 * th2 < th4)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else if (8 * sg <= dA)
                        {
                            sg = sg * (th4 + (1 - sg / dA) * (2 * th2 - th4) * (3.0 - 8 * sg / dA)) + th2 * (1 - dA) + sg * (1 - th4);
                        }
                        else
                        {
                            sg = sg * th4 + (Math.Sqrt(sg / dA) * dA - sg) * (2 * th2 - th4) + th2 * (1 - dA) + sg * (1 - th4);
                        }

                        if (2 * th3 < th4)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else if (8 * sb <= dA)
                        {
                            sb = sb * (th4 + (1 - sb / dA) * (2 * th3 - th4) * (3.0 - 8 * sb / dA)) + th3 * (1 - dA) + sb * (1 - th4);
                        }
                        else
                        {
                            sb = sb * th4 + (Math.Sqrt(sb / dA) * dA - sb) * (2 * th3 - th4) + th3 * (1 - dA) + sb * (1 - th4);
                        }

                        // Only colour is stored; the 3-byte destination has no alpha to update.
                        Dr = (byte)(sr * 255.0 + 0.5);
                        Dg = (byte)(sg * 255.0 + 0.5);
                        Db = (byte)(sb * 255.0 + 0.5);

                        reasonCount[nextNames + 3 * i] = Dr;
                        reasonCount[nextNames + 3 * i + 1] = Dg;
                        reasonCount[nextNames + 3 * i + 2] = Db;
                    }
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Callback signature taking a stream named as a form XObject, a rendering graphics state and a
    /// flag marking a Type 3 glyph; it returns nothing.
    /// </summary>
    internal delegate void ConditionHelper(Pdf.Core.Cos.PdfCosStream formXObject, Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);
}
