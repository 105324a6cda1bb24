/*
 * Blends a run of source pixels into a destination buffer in place, one coverage byte per pixel,
 * for several pixel layouts: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB with an opaque
 * destination, and 1-byte gray fed by a 2-byte gray-plus-alpha source. Each layout has two
 * overloads, one reading a source color per pixel from an array and one using a single packed
 * color for the whole run. Every method runs the same steps: skip zero coverage, scale source
 * alpha by coverage, skip zero alpha, combine premultiplied channels with one piecewise formula,
 * then write back. Dividing by 255 is approximated by adding 0xFF and shifting right by 8.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// EditorDesigner overrides with one piecewise blend per channel: where Sc*Da + Dc*Sa reaches
    /// Sa*Da the channel becomes Sa*Da + Sc*(1-Da) + Dc*(1-Sa), otherwise Dc*Sa/(1 - Sc/Sa) +
    /// Sc*(1-Da) + Dc*(1-Sa). In every override messageAvailable at fontAvailable is the
    /// destination written in place and rootPath is the pixel count.
    /// </summary>
    internal class AspectSet : EditorDesigner
    {
        public AspectSet()
        { 
        }

        /// <summary>
        /// Packed ARGB on both sides: source ints come from nameSet at handlerPosition and coverage
        /// bytes from variableCount at previousKeywords, and all three indices advance by one
        /// element per pixel.
        /// </summary>
        internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        {
            int currentIndex;
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            uint srcInt;

            // One pixel per iteration; a rootPath of zero or less leaves the destination
            // unchanged.
            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                // Zero coverage leaves this destination pixel untouched.
                if (variableCount[previousKeywords + currentIndex] == 0)
                {
                    continue;
                }

                // there is no source alpha multiplication because it was alpha multiplied when read from bitmap

                srcInt = (uint)(nameSet[handlerPosition + currentIndex]);

                // Alpha sits in bits 24-31, then red, green and blue in the lower bytes.
                sa = (byte)((srcInt >> 24) & 0xFF);
                sr = (byte)((srcInt >> 16) & 0xFF);
                sg = (byte)((srcInt >> 08) & 0xFF);
                sb = (byte)((srcInt >> 00) & 0xFF);

                // Full coverage is 255 and needs no scaling. Lower coverage gives sa =
                // (sa*coverage + 255) >> 8, e.g. sa 255 at coverage 128 gives (32640 + 255) >> 8 =
                // 128. Any nonzero sa with nonzero coverage yields at least 1.
                if (variableCount[previousKeywords + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + currentIndex]) + 0xFF) >> 8);
                }

                // Because of that rounding, only a source alpha that was already zero lands here;
                // skipping it also keeps sa out of the division below.
                if (sa == 0)
                {
                    continue;
                }

                // The destination is read only after both skips, so skipped pixels are never
                // loaded or rewritten.
                int dstInt = messageAvailable[fontAvailable + currentIndex];

                ca = (byte)((dstInt >> 24) & 0xFF);
                cr = (byte)((dstInt >> 16) & 0xFF);
                cg = (byte)((dstInt >> 08) & 0xFF);
                cb = (byte)((dstInt >> 00) & 0xFF);

                // cpa and spa are 1-Da and 1-Sa on the 0..255 scale.
                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                // csr..csb hold Dc*Sa, ssr..ssb hold Sc*Da and srda holds Sa*Da, all on the
                // 0..65025 scale, so the branch test compares them exactly before any shift.
                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                // Example with sa = ca = 255, sr = 100, cr = 200: 25500 + 51000 = 76500 is at
                // least 65025, so red becomes (65025 + 0 + 0 + 255) >> 8 = 255. The second branch
                // runs only when sr*ca + cr*sa < sa*ca, which needs ca > 0 and sr < sa; then (sr
                // << 8)/sa is at most 254 and the divisor at least 1.
                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                cg = (byte)(ssg + csg >= srda ? (((srda + sg * cpa + cg * spa) + 0xFF) >> 8) : (csg / (0xFF - ((sg << 8) / sa)) + (((sg * cpa + cg * spa) + 0xFF) >> 8)));
                cb = (byte)(ssb + csb >= srda ? (((srda + sb * cpa + cb * spa) + 0xFF) >> 8) : (csb / (0xFF - ((sb << 8) / sa)) + (((sb * cpa + cb * spa) + 0xFF) >> 8)));
                // Result alpha is Sa + Da - Sa*Da: 128 and 128 give 256 - 64 = 192, and 255 and
                // 255 give 510 - 255 = 255, so it fits a byte.
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                // Repacks in the same ARGB order used when reading.
                messageAvailable[fontAvailable + currentIndex] = ((ca << 24) + (cr << 16) + (cg << 8) + cb);
            }
        }

        /// <summary>
        /// Same packed ARGB blend, but every pixel uses the one packed color nameSet, with coverage
        /// taken from handlerPosition at offset variableCount. The color is split again on each
        /// pixel because the coverage step overwrites sa.
        /// </summary>
        internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount) 
        {
            int currentIndex;
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            // Only the coverage and destination indices advance; the source color is the same for
            // every pixel.
            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (handlerPosition[variableCount + currentIndex] == 0)
                {
                    continue;
                }

                // there is no source alpha multiplication because it was alpha multiplied when read from bitmap

                sa = (byte)((nameSet >> 24) & 0xFF);
                sr = (byte)((nameSet >> 16) & 0xFF);
                sg = (byte)((nameSet >> 08) & 0xFF);
                sb = (byte)((nameSet >> 00) & 0xFF);

                if (handlerPosition[variableCount + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                int dstInt = messageAvailable[fontAvailable + currentIndex];

                ca = (byte)((dstInt >> 24) & 0xFF);
                cr = (byte)((dstInt >> 16) & 0xFF);
                cg = (byte)((dstInt >> 08) & 0xFF);
                cb = (byte)((dstInt >> 00) & 0xFF);

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                cg = (byte)(ssg + csg >= srda ? (((srda + sg * cpa + cg * spa) + 0xFF) >> 8) : (csg / (0xFF - ((sg << 8) / sa)) + (((sg * cpa + cg * spa) + 0xFF) >> 8)));
                cb = (byte)(ssb + csb >= srda ? (((srda + sb * cpa + cb * spa) + 0xFF) >> 8) : (csb / (0xFF - ((sb << 8) / sa)) + (((sb * cpa + cb * spa) + 0xFF) >> 8)));
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                messageAvailable[fontAvailable + currentIndex] = ((ca << 24) + (cr << 16) + (cg << 8) + cb);
            }
        }

        /// <summary>
        /// Byte-array RGBA on both sides: red, green, blue and alpha sit at offsets 0 to 3 of each
        /// pixel, so source and destination indices step by 4 while coverage steps by 1.
        /// </summary>
        internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        { 
            int currentIndex;
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (variableCount[previousKeywords + currentIndex] == 0)
                {
                    continue;
                }

                // Channel order here is R, G, B, A, unlike the packed ints where alpha comes
                // first.
                sr = nameSet[handlerPosition + (4 * currentIndex) + 0];
                sg = nameSet[handlerPosition + (4 * currentIndex) + 1];
                sb = nameSet[handlerPosition + (4 * currentIndex) + 2];
                sa = nameSet[handlerPosition + (4 * currentIndex) + 3];

                if (variableCount[previousKeywords + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // Destination channels are read in the same order the writes at the end store
                // them.
                cr = messageAvailable[fontAvailable + (4 * currentIndex) + 0];
                cg = messageAvailable[fontAvailable + (4 * currentIndex) + 1];
                cb = messageAvailable[fontAvailable + (4 * currentIndex) + 2];
                ca = messageAvailable[fontAvailable + (4 * currentIndex) + 3];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                cg = (byte)(ssg + csg >= srda ? (((srda + sg * cpa + cg * spa) + 0xFF) >> 8) : (csg / (0xFF - ((sg << 8) / sa)) + (((sg * cpa + cg * spa) + 0xFF) >> 8)));
                cb = (byte)(ssb + csb >= srda ? (((srda + sb * cpa + cb * spa) + 0xFF) >> 8) : (csb / (0xFF - ((sb << 8) / sa)) + (((sb * cpa + cb * spa) + 0xFF) >> 8)));
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                messageAvailable[fontAvailable + (4 * currentIndex) + 0] = cr;
                messageAvailable[fontAvailable + (4 * currentIndex) + 1] = cg;
                messageAvailable[fontAvailable + (4 * currentIndex) + 2] = cb;
                messageAvailable[fontAvailable + (4 * currentIndex) + 3] = ca;
            }
        }

        /// <summary>
        /// 4-byte RGBA destination under one packed ARGB color: the color's alpha is its top byte,
        /// while the destination's alpha is the fourth byte of each pixel.
        /// </summary>
        internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
        {
            int currentIndex;
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (handlerPosition[variableCount + currentIndex] == 0)
                {
                    continue;
                }

                // Unpacked on every pixel because the coverage scaling below overwrites sa.
                sa = (byte)((nameSet >> 24) & 0xFF);
                sr = (byte)((nameSet >> 16) & 0xFF);
                sg = (byte)((nameSet >> 08) & 0xFF);
                sb = (byte)((nameSet >> 00) & 0xFF);

                if (handlerPosition[variableCount + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // Destination steps 4 bytes per pixel; coverage steps 1.
                cr = messageAvailable[fontAvailable + (4 * currentIndex) + 0];
                cg = messageAvailable[fontAvailable + (4 * currentIndex) + 1];
                cb = messageAvailable[fontAvailable + (4 * currentIndex) + 2];
                ca = messageAvailable[fontAvailable + (4 * currentIndex) + 3];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                cg = (byte)(ssg + csg >= srda ? (((srda + sg * cpa + cg * spa) + 0xFF) >> 8) : (csg / (0xFF - ((sg << 8) / sa)) + (((sg * cpa + cg * spa) + 0xFF) >> 8)));
                cb = (byte)(ssb + csb >= srda ? (((srda + sb * cpa + cb * spa) + 0xFF) >> 8) : (csb / (0xFF - ((sb << 8) / sa)) + (((sb * cpa + cb * spa) + 0xFF) >> 8)));
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                messageAvailable[fontAvailable + (4 * currentIndex) + 0] = cr;
                messageAvailable[fontAvailable + (4 * currentIndex) + 1] = cg;
                messageAvailable[fontAvailable + (4 * currentIndex) + 2] = cb;
                messageAvailable[fontAvailable + (4 * currentIndex) + 3] = ca;
            }
        }

        /// <summary>
        /// 3-byte RGB destination with no alpha channel: ca stays 0xFF, so the destination counts
        /// as opaque, cpa is zero and the Sc*(1-Da) term drops out. The source is still 4-byte RGBA
        /// and no alpha is written back.
        /// </summary>
        internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        { 
            int currentIndex;
            byte cr;
            byte cg;
            byte cb;
            byte ca = 0xFF;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (variableCount[previousKeywords + currentIndex] == 0)
                {
                    continue;
                }

                // Source index steps by 4 per pixel, destination by 3 below.
                sr = nameSet[handlerPosition + (4 * currentIndex) + 0];
                sg = nameSet[handlerPosition + (4 * currentIndex) + 1];
                sb = nameSet[handlerPosition + (4 * currentIndex) + 2];
                sa = nameSet[handlerPosition + (4 * currentIndex) + 3];

                if (variableCount[previousKeywords + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // Only three bytes per destination pixel, so nothing holds destination alpha.
                cr = messageAvailable[fontAvailable + (3 * currentIndex) + 0];
                cg = messageAvailable[fontAvailable + (3 * currentIndex) + 1];
                cb = messageAvailable[fontAvailable + (3 * currentIndex) + 2];

                // With ca fixed at 0xFF this is always zero, and srda reduces to sa*255.
                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                cg = (byte)(ssg + csg >= srda ? (((srda + sg * cpa + cg * spa) + 0xFF) >> 8) : (csg / (0xFF - ((sg << 8) / sa)) + (((sg * cpa + cg * spa) + 0xFF) >> 8)));
                cb = (byte)(ssb + csb >= srda ? (((srda + sb * cpa + cb * spa) + 0xFF) >> 8) : (csb / (0xFF - ((sb << 8) / sa)) + (((sb * cpa + cb * spa) + 0xFF) >> 8)));
                            
                messageAvailable[fontAvailable + (3 * currentIndex) + 0] = cr;
                messageAvailable[fontAvailable + (3 * currentIndex) + 1] = cg;
                messageAvailable[fontAvailable + (3 * currentIndex) + 2] = cb;
            }
        }

        /// <summary>
        /// Solid-color form of the 3-byte blend; sa0xFF stands in for the destination alpha and
        /// stays 0xFF for the whole run.
        /// </summary>
        internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount) 
        { 
            int currentIndex;
            byte cr;
            byte cg;
            byte cb;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            byte sa0xFF = 0xFF;

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (handlerPosition[variableCount + currentIndex] == 0)
                {
                    continue;
                }

                // The packed color is split on every pixel, as sa is overwritten by coverage
                // scaling.
                sa = (byte)((nameSet >> 24) & 0xFF);
                sr = (byte)((nameSet >> 16) & 0xFF);
                sg = (byte)((nameSet >> 08) & 0xFF);
                sb = (byte)((nameSet >> 00) & 0xFF);

                if (handlerPosition[variableCount + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // Destination steps 3 bytes per pixel.
                cr = messageAvailable[fontAvailable + (3 * currentIndex) + 0];
                cg = messageAvailable[fontAvailable + (3 * currentIndex) + 1];
                cb = messageAvailable[fontAvailable + (3 * currentIndex) + 2];

                byte cpa = (byte)(0xFF - sa0xFF);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * sa0xFF;
                int ssg = sg * sa0xFF;
                int ssb = sb * sa0xFF;

                int srda = sa * sa0xFF;

                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                cg = (byte)(ssg + csg >= srda ? (((srda + sg * cpa + cg * spa) + 0xFF) >> 8) : (csg / (0xFF - ((sg << 8) / sa)) + (((sg * cpa + cg * spa) + 0xFF) >> 8)));
                cb = (byte)(ssb + csb >= srda ? (((srda + sb * cpa + cb * spa) + 0xFF) >> 8) : (csb / (0xFF - ((sb << 8) / sa)) + (((sb * cpa + cb * spa) + 0xFF) >> 8)));
                            
                messageAvailable[fontAvailable + (3 * currentIndex) + 0] = cr;
                messageAvailable[fontAvailable + (3 * currentIndex) + 1] = cg;
                messageAvailable[fontAvailable + (3 * currentIndex) + 2] = cb;
            }
        }

        /// <summary>
        /// Gray variant: the destination is one byte per pixel and treated as opaque (ca = 0xFF),
        /// while the source is two bytes per pixel, gray then alpha. Only the gray channel is
        /// blended and nothing else is stored.
        /// </summary>
        internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        {
            int currentIndex;
            byte cr;
            byte ca = 0xFF;

            byte sr;
            byte sa;

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (variableCount[previousKeywords + currentIndex] == 0)
                {
                    continue;
                }

                // Source steps 2 bytes per pixel, destination 1.
                sr = nameSet[handlerPosition + (2 * currentIndex) + 0];

                // alpha is new source alpha
                sa = nameSet[handlerPosition + (2 * currentIndex) + 1];

                if (variableCount[previousKeywords + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + currentIndex];

                // ca never changes here, so cpa is zero and srda equals sa*255.
                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;

                int ssr = sr * ca;

                int srda = sa * ca;

                // The same piecewise formula as the color overloads, applied to the single gray
                // channel.
                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                            
                messageAvailable[fontAvailable + currentIndex] = cr;
            }
        }

        /// <summary>
        /// Solid gray: nameSet holds gray in bits 0-7 and alpha in bits 8-15, not the ARGB layout
        /// the color overloads use.
        /// </summary>
        internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
        {
            int currentIndex;
            byte cr;
            byte ca = 0xFF;

            byte sr;
            byte sa;

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                if (handlerPosition[variableCount + currentIndex] == 0)
                {
                    continue;
                }

                // Only the low two bytes of nameSet are used; the upper sixteen bits are ignored.
                sr = (byte)((nameSet >> 00) & 0xFF);

                // alpha is new source alpha
                sa = (byte)((nameSet >> 08) & 0xFF);

                if (handlerPosition[variableCount + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + currentIndex]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // One destination byte per pixel, indexed directly by the pixel index.
                cr = messageAvailable[fontAvailable + currentIndex];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;

                int ssr = sr * ca;

                int srda = sa * ca;

                cr = (byte)(ssr + csr >= srda ? (((srda + sr * cpa + cr * spa) + 0xFF) >> 8) : (csr / (0xFF - ((sr << 8) / sa)) + (((sr * cpa + cr * spa) + 0xFF) >> 8)));
                            
                messageAvailable[fontAvailable + currentIndex] = cr;
            }
        }
    }
}
