/*
 * Provides a second set of the same EditorDesigner blend overrides, over the same pixel layouts
 * and with the same per-pixel steps (skip zero coverage, scale alpha by coverage, skip zero alpha,
 * blend, write back), but with a different piecewise formula that divides by the source channel.
 * The overloads that read a real destination alpha guard against a zero source channel and clamp
 * the sum to 0xffff. The opaque-destination overloads (3-byte RGB and 1-byte gray) fix destination
 * alpha at 0xFF and use neither. NavigateActivity also blends a 2-byte gray-plus-alpha source into
 * a 2-byte gray-plus-alpha destination.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// In every override messageAvailable at fontAvailable is the destination changed in place and
    /// rootPath is the pixel count. Array overloads take source, source offset, coverage array and
    /// coverage offset; solid overloads take a packed color, coverage array and coverage offset.
    /// </summary>
    internal class AssistantList : EditorDesigner
    {
        public AssistantList()
        { 
        }
        
        /// <summary>
        /// Packed ARGB ints on both sides, with one source int, one destination int and one
        /// coverage byte per pixel.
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

            for (currentIndex = 0; currentIndex < rootPath; currentIndex++)
            {
                // Zero coverage skips the pixel without reading the destination.
                if (variableCount[previousKeywords + currentIndex] == 0)
                {
                    continue;
                }

                // there is no source alpha multiplication because it was alpha multiplied when read from bitmap

                srcInt = (uint)(nameSet[handlerPosition + currentIndex]);

                sa = (byte)((srcInt >> 24) & 0xFF);
                sr = (byte)((srcInt >> 16) & 0xFF);
                sg = (byte)((srcInt >> 08) & 0xFF);
                sb = (byte)((srcInt >> 00) & 0xFF);

                // Scaling uses (sa*coverage + 255) >> 8, e.g. sa 200 at coverage 64 gives (12800 +
                // 255) >> 8 = 50. A nonzero sa and coverage never round down to zero.
                if (variableCount[previousKeywords + currentIndex] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + currentIndex]) + 0xFF) >> 8);
                }

                // So only a source alpha that was zero before scaling is skipped here.
                if (sa == 0)
                {
                    continue;
                }

                int dstInt = messageAvailable[fontAvailable + currentIndex];

                ca = (byte)((dstInt >> 24) & 0xFF);
                cr = (byte)((dstInt >> 16) & 0xFF);
                cg = (byte)((dstInt >> 08) & 0xFF);
                cb = (byte)((dstInt >> 00) & 0xFF);

                // cpa is 1-Da and spa is 1-Sa, each on the 0..255 scale.
                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                // Example for red with sa = ca = 255, sr = 100, cr = 200: 25500 + 51000 = 76500
                // exceeds 65025, so the sum is 255*11475/100 + 0 + 0 + 255 = 29261 + 255 = 29516,
                // and 29516 >> 8 gives 115.
                int srda = sa * ca;

                // If Sc*Da + Dc*Sa <= Sa*Da, only Sc*(1-Da) + Dc*(1-Sa) remains. Otherwise the
                // burn term Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc is added, clamped to 0xffff. A zero
                // sr takes the first branch, so the division is not reached.
                cr = (byte)(sr == 0 || ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : System.Math.Min(sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF), 0xffff) >> 8);
                // With partial destination alpha the burn term can far exceed 0xffff: sa = 255, ca
                // = 128, sr = 1, cr = 255 gives 255*32513/1 = 8290815. Min cuts that to 0xffff, so
                // the shifted result is 255; without it the byte cast would keep only the low bits
                // of 32385.
                cg = (byte)(sg == 0 || ssg + csg <= srda ? (sg * cpa + cg * spa) >> 8 : System.Math.Min(sa * (ssg + csg - srda) / sg + (sg * cpa + cg * spa + 0xFF), 0xffff) >> 8);
                cb = (byte)(sb == 0 || ssb + csb <= srda ? (sb * cpa + cb * spa) >> 8 : System.Math.Min(sa * (ssb + csb - srda) / sb + (sb * cpa + cb * spa + 0xFF), 0xffff) >> 8);
                // Result alpha is Sa + Da - Sa*Da, at most 510 - 255 = 255.
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                messageAvailable[fontAvailable + currentIndex] = ((ca << 24) + (cr << 16) + (cg << 8) + cb);
            }
        }

        /// <summary>
        /// Solid packed ARGB color over a packed ARGB destination. Red, green and blue are unpacked
        /// once before the loop because nothing changes them, while sa is unpacked on every pixel
        /// because the coverage scaling overwrites it.
        /// </summary>
        internal override void ExitOptions(int[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount) 
        {
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr = (byte)((nameSet >> 16) & 0xFF);
            byte sg = (byte)((nameSet >> 08) & 0xFF);
            byte sb = (byte)((nameSet >> 00) & 0xFF);
            byte sa;

            for (int i = 0; i < rootPath; i++)
            {
                if (handlerPosition[variableCount + i] == 0)
                {
                    continue;
                }

                // there is no source alpha multiplication because it was alpha multiplied when read from bitmap

                sa = (byte)((nameSet >> 24) & 0xFF);
     
                if (handlerPosition[variableCount + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // The destination is read only for pixels that pass both skips.
                int dstInt = messageAvailable[fontAvailable + i];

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

                cr = (byte)(sr == 0 || ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : System.Math.Min(sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF), 0xffff) >> 8);
                cg = (byte)(sg == 0 || ssg + csg <= srda ? (sg * cpa + cg * spa) >> 8 : System.Math.Min(sa * (ssg + csg - srda) / sg + (sg * cpa + cg * spa + 0xFF), 0xffff) >> 8);
                cb = (byte)(sb == 0 || ssb + csb <= srda ? (sb * cpa + cb * spa) >> 8 : System.Math.Min(sa * (ssb + csb - srda) / sb + (sb * cpa + cb * spa + 0xFF), 0xffff) >> 8);
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                messageAvailable[fontAvailable + i] = ((ca << 24) + (cr << 16) + (cg << 8) + cb);
            }
        }

        /// <summary>
        /// Byte-array RGBA on both sides: each pixel is R, G, B, A at offsets 0 to 3, so both
        /// indices step by 4 while coverage steps by 1.
        /// </summary>
        internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        { 
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            for (int i = 0; i < rootPath; i++)
            {
                if (variableCount[previousKeywords + i] == 0)
                {
                    continue;
                }

                sr = nameSet[handlerPosition + (4 * i) + 0];
                sg = nameSet[handlerPosition + (4 * i) + 1];
                sb = nameSet[handlerPosition + (4 * i) + 2];
                sa = nameSet[handlerPosition + (4 * i) + 3];

                if (variableCount[previousKeywords + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + (4 * i) + 0];
                cg = messageAvailable[fontAvailable + (4 * i) + 1];
                cb = messageAvailable[fontAvailable + (4 * i) + 2];
                ca = messageAvailable[fontAvailable + (4 * i) + 3];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                // Same guarded and clamped form as the packed overloads, since the destination
                // alpha here can be anything from 0 to 255.
                cr = (byte)(sr == 0 || ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : System.Math.Min(sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF), 0xffff) >> 8);
                cg = (byte)(sg == 0 || ssg + csg <= srda ? (sg * cpa + cg * spa) >> 8 : System.Math.Min(sa * (ssg + csg - srda) / sg + (sg * cpa + cg * spa + 0xFF), 0xffff) >> 8);
                cb = (byte)(sb == 0 || ssb + csb <= srda ? (sb * cpa + cb * spa) >> 8 : System.Math.Min(sa * (ssb + csb - srda) / sb + (sb * cpa + cb * spa + 0xFF), 0xffff) >> 8);
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
                            
                messageAvailable[fontAvailable + (4 * i) + 0] = cr;
                messageAvailable[fontAvailable + (4 * i) + 1] = cg;
                messageAvailable[fontAvailable + (4 * i) + 2] = cb;
                messageAvailable[fontAvailable + (4 * i) + 3] = ca;
            }
        }

        /// <summary>
        /// RGBA destination under one packed ARGB color: the color keeps alpha in its top byte,
        /// while the destination keeps it in the fourth byte of each pixel.
        /// </summary>
        internal override void ExitOptions(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
        { 
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            byte sr = (byte)((nameSet >> 16) & 0xFF);
            byte sg = (byte)((nameSet >> 08) & 0xFF);
            byte sb = (byte)((nameSet >> 00) & 0xFF);
            byte sa;

            for (int i = 0; i < rootPath; i++)
            {
                if (handlerPosition[variableCount + i] == 0)
                {
                    continue;
                }

                // Reread per pixel because the coverage step below overwrites sa.
                sa = (byte)((nameSet >> 24) & 0xFF);

                if (handlerPosition[variableCount + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + (4 * i) + 0];
                cg = messageAvailable[fontAvailable + (4 * i) + 1];
                cb = messageAvailable[fontAvailable + (4 * i) + 2];
                ca = messageAvailable[fontAvailable + (4 * i) + 3];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                cr = (byte)(sr == 0 || ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : System.Math.Min(sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF), 0xffff) >> 8);
                cg = (byte)(sg == 0 || ssg + csg <= srda ? (sg * cpa + cg * spa) >> 8 : System.Math.Min(sa * (ssg + csg - srda) / sg + (sg * cpa + cg * spa + 0xFF), 0xffff) >> 8);
                cb = (byte)(sb == 0 || ssb + csb <= srda ? (sb * cpa + cb * spa) >> 8 : System.Math.Min(sa * (ssb + csb - srda) / sb + (sb * cpa + cb * spa + 0xFF), 0xffff) >> 8);
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));
           
                messageAvailable[fontAvailable + (4 * i) + 0] = cr;
                messageAvailable[fontAvailable + (4 * i) + 1] = cg;
                messageAvailable[fontAvailable + (4 * i) + 2] = cb;
                messageAvailable[fontAvailable + (4 * i) + 3] = ca;
            }
        }

        /// <summary>
        /// 3-byte RGB destination treated as opaque: ca stays 0xFF, so cpa is zero and no
        /// destination alpha is read or written. The source is 4-byte RGBA.
        /// </summary>
        internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        { 
            byte cr;
            byte cg;
            byte cb;
            byte ca = 0xFF;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            for (int i = 0; i < rootPath; i++)
            {
                if (variableCount[previousKeywords + i] == 0)
                {
                    continue;
                }

                sr = nameSet[handlerPosition + (4 * i) + 0];
                sg = nameSet[handlerPosition + (4 * i) + 1];
                sb = nameSet[handlerPosition + (4 * i) + 2];
                sa = nameSet[handlerPosition + (4 * i) + 3];

                if (variableCount[previousKeywords + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // Destination steps 3 bytes per pixel while the source steps 4.
                cr = messageAvailable[fontAvailable + (3 * i) + 0];
                cg = messageAvailable[fontAvailable + (3 * i) + 1];
                cb = messageAvailable[fontAvailable + (3 * i) + 2];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * ca;
                int ssg = sg * ca;
                int ssb = sb * ca;

                int srda = sa * ca;

                // With ca at 0xFF, ssr + csr - srda = 255*sr + cr*sa - 255*sa is at most 255*sr.
                // So the burn term is at most 255*sa and the sum at most 255*sa + 255*(255-sa) +
                // 255 = 65280, which shifts to no more than 255. A zero sr gives ssr + csr =
                // cr*sa, which is at most srda, so the division is not reached.
                cr = (byte)(ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : (sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF)) >> 8);
                cg = (byte)(ssg + csg <= srda ? (sg * cpa + cg * spa) >> 8 : (sa * (ssg + csg - srda) / sg + (sg * cpa + cg * spa + 0xFF)) >> 8);
                cb = (byte)(ssb + csb <= srda ? (sb * cpa + cb * spa) >> 8 : (sa * (ssb + csb - srda) / sb + (sb * cpa + cb * spa + 0xFF)) >> 8);
                            
                messageAvailable[fontAvailable + (3 * i) + 0] = cr;
                messageAvailable[fontAvailable + (3 * i) + 1] = cg;
                messageAvailable[fontAvailable + (3 * i) + 2] = cb;
            }
        }

        /// <summary>
        /// Solid-color form of the 3-byte blend. Here partial coverage scales sr, sg and sb as well
        /// as sa; because cpa is zero, those channels only enter through ssr..ssb and the
        /// divisions.
        /// </summary>
        internal override void AllocateTextFile(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount) 
        { 
            byte cr;
            byte cg;
            byte cb;

            byte sr;
            byte sg;
            byte sb;
            byte sa;

            byte sa0xFF = 0xFF;

            for (int i = 0; i < rootPath; i++)
            {
                if (handlerPosition[variableCount + i] == 0)
                {
                    continue;
                }

                // All four channels are unpacked again on every pixel, because the coverage step
                // below overwrites them.
                sr = (byte)((nameSet >> 16) & 0xFF);
                sg = (byte)((nameSet >> 08) & 0xFF);
                sb = (byte)((nameSet >> 00) & 0xFF);
                sa = (byte)((nameSet >> 24) & 0xFF);

                if (handlerPosition[variableCount + i] < 255)
                {
                    sr = (byte)(((sr * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                    sg = (byte)(((sg * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                    sb = (byte)(((sb * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + (3 * i) + 0];
                cg = messageAvailable[fontAvailable + (3 * i) + 1];
                cb = messageAvailable[fontAvailable + (3 * i) + 2];

                // sa0xFF stands in for the missing destination alpha, so this is always zero.
                byte cpa = (byte)(0xFF - sa0xFF);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;
                int csg = cg * sa;
                int csb = cb * sa;

                int ssr = sr * sa0xFF;
                int ssg = sg * sa0xFF;
                int ssb = sb * sa0xFF;

                int srda = sa * sa0xFF;

                // The bound worked out for the array overload holds here too, because destination
                // alpha is again fixed at 0xFF.
                cr = (byte)(ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : (sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF)) >> 8);
                cg = (byte)(ssg + csg <= srda ? (sg * cpa + cg * spa) >> 8 : (sa * (ssg + csg - srda) / sg + (sg * cpa + cg * spa + 0xFF)) >> 8);
                cb = (byte)(ssb + csb <= srda ? (sb * cpa + cb * spa) >> 8 : (sa * (ssb + csb - srda) / sb + (sb * cpa + cb * spa + 0xFF)) >> 8);
                            
                messageAvailable[fontAvailable + (3 * i) + 0] = cr;
                messageAvailable[fontAvailable + (3 * i) + 1] = cg;
                messageAvailable[fontAvailable + (3 * i) + 2] = cb;
            }
        }

        /// <summary>
        /// 1-byte gray destination treated as opaque, with a 2-byte gray-then-alpha source; only
        /// the gray byte is written.
        /// </summary>
        internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        {
            byte cr;
            byte ca = 0xFF;

            byte sr;
            byte sa;

            for (int i = 0; i < rootPath; i++)
            {
                if (variableCount[previousKeywords + i] == 0)
                {
                    continue;
                }

                // Source steps 2 bytes per pixel, destination 1.
                sr = nameSet[handlerPosition + (2 * i) + 0];

                // alpha is new source alpha
                sa = nameSet[handlerPosition + (2 * i) + 1];

                if (variableCount[previousKeywords + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + i];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;

                int ssr = sr * ca;

                int srda = sa * ca;

                // With ca fixed at 0xFF, a zero sr falls into the first branch and the sum stays
                // within 65280, so neither a guard nor a clamp comes into play.
                cr = (byte)(ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : (sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF)) >> 8);
                            
                messageAvailable[fontAvailable + i] = cr;
            }
        }

        /// <summary>
        /// Solid gray: gray is bits 0-7 of nameSet and is read once before the loop; alpha is bits
        /// 8-15.
        /// </summary>
        internal override void ClearClient(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
        {
            byte cr;
            byte ca = 0xFF;

            byte sr;
            byte sa;
        
            sr = (byte)((nameSet >> 00) & 0xFF);

            for (int i = 0; i < rootPath; i++)
            {
                if (handlerPosition[variableCount + i] == 0)
                {
                    continue;
                }

                // alpha is new source alpha
                sa = (byte)((nameSet >> 08) & 0xFF);

                if (handlerPosition[variableCount + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + i];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;

                int ssr = sr * ca;

                int srda = sa * ca;

                cr = (byte)(ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : (sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF)) >> 8);
                            
                messageAvailable[fontAvailable + i] = cr;
            }
        }

        /// <summary>
        /// 2-byte gray-plus-alpha source blended into a 2-byte gray-plus-alpha destination, with
        /// both indices stepping 2 bytes per pixel. The destination alpha varies, so the zero-gray
        /// guard and 0xffff clamp are used, and the result alpha is stored in the second byte.
        /// </summary>
        internal override void NavigateActivity(byte[] messageAvailable, int fontAvailable, int rootPath, byte[] nameSet, int handlerPosition, byte[] variableCount, int previousKeywords)
        {
            byte cr;
            byte ca;

            byte sr;
            byte sa;
                        
            for (int i = 0; i < rootPath; i++)
            {
                if (variableCount[previousKeywords + i] == 0)
                {
                    continue;
                }

                sr = nameSet[handlerPosition + (2 * i) + 0];

                // alpha is new source alpha
                sa = nameSet[handlerPosition + (2 * i) + 1];

                if (variableCount[previousKeywords + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * variableCount[previousKeywords + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // Destination gray is at offset 0 and its alpha at offset 1 of each pixel.
                cr = messageAvailable[fontAvailable + (2 * i) + 0];
                ca = messageAvailable[fontAvailable + (2 * i) + 1];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;

                int ssr = sr * ca;

                int srda = sa * ca;

                // Same guarded and clamped burn form as the packed ARGB overloads, applied to gray
                // alone.
                cr = (byte)(sr == 0 || ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : System.Math.Min(sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF), 0xffff) >> 8);
                // Result alpha Sa + Da - Sa*Da; e.g. 128 over 64 gives 192 - ((8192 + 255) >> 8) =
                // 192 - 32 = 160.
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));

                messageAvailable[fontAvailable + (2 * i) + 0] = cr;
                messageAvailable[fontAvailable + (2 * i) + 1] = ca;
            }
        }

        /// <summary>
        /// Solid gray-plus-alpha color: gray is bits 0-7 of nameSet, read once before the loop, and
        /// alpha is bits 8-15. The starting 0xFF in ca is replaced by the destination alpha on
        /// every blended pixel.
        /// </summary>
        internal override void NavigateActivity(byte[] messageAvailable, int fontAvailable, int rootPath, int nameSet, byte[] handlerPosition, int variableCount)
        {
            byte cr;
            byte ca = 0xFF;

            byte sr;
            byte sa;

            sr = (byte)((nameSet >> 00) & 0xFF);

            for (int i = 0; i < rootPath; i++)
            {
                if (handlerPosition[variableCount + i] == 0)
                {
                    continue;
                }

                // alpha is new source alpha
                sa = (byte)((nameSet >> 08) & 0xFF);

                if (handlerPosition[variableCount + i] < 255)
                {
                    // apply shape transparency
                    sa = (byte)(((sa * handlerPosition[variableCount + i]) + 0xFF) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                cr = messageAvailable[fontAvailable + (2 * i) + 0];
                ca = messageAvailable[fontAvailable + (2 * i) + 1];

                byte cpa = (byte)(0xFF - ca);
                byte spa = (byte)(0xFF - sa);

                int csr = cr * sa;

                int ssr = sr * ca;

                int srda = sa * ca;

                cr = (byte)(sr == 0 || ssr + csr <= srda ? (sr * cpa + cr * spa) >> 8 : System.Math.Min(sa * (ssr + csr - srda) / sr + (sr * cpa + cr * spa + 0xFF), 0xffff) >> 8);
                ca = (byte)(sa + ca - ((sa * ca + 0xFF) >> 8));

                messageAvailable[fontAvailable + (2 * i) + 0] = cr;
                messageAvailable[fontAvailable + (2 * i) + 1] = ca;
            }
        }
    }
}
