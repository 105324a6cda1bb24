/*
 * Blends source pixels onto a destination buffer in place for several pixel layouts, overriding
 * the QueueQueue hooks. Each method walks urlID pixels and skips any whose coverage mask byte is
 * zero. It scales the source alpha by partial coverage, combines each colour channel with the
 * colour-burn formula in premultiplied-alpha form, and writes the result back. The overloads
 * differ only in layout: packed 32-bit ARGB ints, four-byte RGBA, three-byte opaque RGB, one-byte
 * opaque gray, and two-byte gray plus alpha. Each layout is fed either by a per-pixel source array
 * or by one constant colour, and no state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Has no fields, so any instance gives the same results; every override here replaces a base
    /// body that throws NotSupportedException, except the six-argument TestCommand, whose base body
    /// is empty.
    /// </summary>
    internal class TextFileStream : QueueQueue
    {
        public TextFileStream()
        {
        }

        /// <summary>
        /// Blends packed ARGB ints: destination pixels start at variableID[categoryHeader], source
        /// pixels at parentKeywords[activeUrl], and one mask byte per pixel at
        /// childColor[firstAddress], for urlID pixels. A count of zero or less writes nothing; each
        /// array must hold urlID entries past its offset, or the loop throws
        /// IndexOutOfRangeException partway through with earlier pixels already blended.
        /// </summary>
        internal override void UpdateView(int[] variableID, int categoryHeader, int urlID, int[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            byte variableXml, variableColor, parentSize, configJson;
            byte categoryCombo, urlCombo, childHeader, activeHeader;
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                // A zero mask byte means no coverage, so the destination pixel is left exactly as
                // it was.
                if (childColor[firstAddress + variableImplementation] != 0)
                {
                    // Alpha is the top byte; for alpha of 128 or more the int is negative and the
                    // shift sign-extends, so the 0xFF mask keeps just the eight alpha bits.
                    categoryCombo = (byte)((parentKeywords[activeUrl + variableImplementation] >> 24) & 0xFF);
                    urlCombo = (byte)((parentKeywords[activeUrl + variableImplementation] >> 16) & 0xFF);
                    childHeader = (byte)((parentKeywords[activeUrl + variableImplementation] >> 8) & 0xFF);
                    activeHeader = (byte)(parentKeywords[activeUrl + variableImplementation] & 0xFF);

                    // Partial coverage scales only the source alpha, with (a * m + 255) >> 8
                    // approximating a * m / 255; for alpha 200 and mask 128, 25600 + 255 = 25855,
                    // and 25855 >> 8 = 100. A full mask of 255 skips the multiply.
                    if (childColor[firstAddress + variableImplementation] < 255)
                    {
                        categoryCombo = (byte)((categoryCombo * childColor[firstAddress + variableImplementation] + 255) >> 8);
                    }


                    // Because of the +255 rounding, a nonzero alpha under nonzero coverage never
                    // scales to zero, so this test drops only source pixels that were fully
                    // transparent to begin with.
                    if (categoryCombo != 0)
                    {
                        // Destination channels are unpacked the same way; variableXml is the
                        // destination alpha and the other three are red, green and blue.
                        variableXml = (byte)((variableID[categoryHeader + variableImplementation] >> 24) & 0xFF);
                        variableColor = (byte)((variableID[categoryHeader + variableImplementation] >> 16) & 0xFF);
                        parentSize = (byte)((variableID[categoryHeader + variableImplementation] >> 8) & 0xFF);
                        configJson = (byte)(variableID[categoryHeader + variableImplementation] & 0xFF);
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - categoryCombo);
                        // Each *_dest product is a destination channel times source alpha and each
                        // *_src product a source channel times destination alpha, all on a
                        // 0..65025 scale; d = Sa * Da is the burn threshold their sum is compared
                        // against.
                        int r_dest = variableColor * categoryCombo, g_dest = parentSize * categoryCombo, b_dest = configJson * categoryCombo;
                        int r_src = urlCombo * variableXml, g_src = childHeader * variableXml, b_src = activeHeader * variableXml;
                        int d = categoryCombo * variableXml;
                        // If Sc * Da + Dc * Sa <= Sa * Da, the burn term is zero and only Sc * (1
                        // - Da) + Dc * (1 - Sa) remains; otherwise Sa * (sum - d) / Sc is added.
                        // The Sc == 0 test takes the first branch so the division is never by
                        // zero, and Math.Min caps the sum at 0xffff so the shift fits a byte.
                        // Example with both alphas 255, Sc 128 and Dc 200: the sum 83640 exceeds
                        // 65025, 255 * 18615 / 128 = 37084, adding 255 gives 37339, and >> 8 gives
                        // 145.
                        variableColor = (byte)((urlCombo == 0 || r_src + r_dest <= d ? (urlCombo * a_dest) + (variableColor * a_src) : System.Math.Min((categoryCombo * (r_src + r_dest - d) / urlCombo) + (urlCombo * a_dest) + (variableColor * a_src) + 255, 0xffff)) >> 8);
                        parentSize = (byte)((childHeader == 0 || g_src + g_dest <= d ? (childHeader * a_dest) + (parentSize * a_src) : System.Math.Min((categoryCombo * (g_src + g_dest - d) / childHeader) + (childHeader * a_dest) + (parentSize * a_src) + 255, 0xffff)) >> 8);
                        configJson = (byte)((activeHeader == 0 || b_src + b_dest <= d ? (activeHeader * a_dest) + (configJson * a_src) : System.Math.Min((categoryCombo * (b_src + b_dest - d) / activeHeader) + (activeHeader * a_dest) + (configJson * a_src) + 255, 0xffff)) >> 8);
                        // Result alpha is Sa + Da - Sa * Da / 255, the union of the two coverages;
                        // for 128 and 128, (16384 + 255) >> 8 = 64, giving 192.
                        variableXml = (byte)(categoryCombo + variableXml - ((categoryCombo * variableXml + 255) >> 8));
                        // The four fields do not overlap, so + acts as bitwise OR; an alpha of 128
                        // or more lands in the sign bit and yields a negative int with the
                        // intended bit pattern.
                        variableID[categoryHeader + variableImplementation] = ((variableXml << 24)) + ((variableColor << 16)) + ((parentSize << 8)) + configJson;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one constant packed ARGB colour as source and the mask at
        /// activeUrl[childColor], for urlID pixels; the colour channels are unpacked once before
        /// the loop because they never change.
        /// </summary>
        internal override void UpdateView(int[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte variableXml, variableColor, parentSize, configJson, nodeContent;
            byte urlCombo = (byte)((parentKeywords >> 16) & 0xFF);
            byte childHeader = (byte)((parentKeywords >> 8) & 0xFF);
            byte activeHeader = (byte)(parentKeywords & 0xFF);

            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (activeUrl[childColor + variableImplementation] != 0)
                {
                    // Alpha is reloaded from the constant on every pixel because the coverage
                    // scaling below overwrites nodeContent; without the reload, one
                    // partial-coverage pixel would shrink the alpha used for all later pixels.
                    nodeContent = (byte)((parentKeywords >> 24) & 0xFF);
                    if (activeUrl[childColor + variableImplementation] < 255)
                    {
                        nodeContent = (byte)((nodeContent * activeUrl[childColor + variableImplementation] + 255) >> 8);
                    }

                    // Skips the pixel when the constant alpha is zero, which after the rounded
                    // scaling is the only way nodeContent can be zero here.
                    if (nodeContent != 0)
                    {
                        variableXml = (byte)((variableID[categoryHeader + variableImplementation] >> 24) & 0xFF);
                        variableColor = (byte)((variableID[categoryHeader + variableImplementation] >> 16) & 0xFF);
                        parentSize = (byte)((variableID[categoryHeader + variableImplementation] >> 8) & 0xFF);
                        configJson = (byte)(variableID[categoryHeader + variableImplementation] & 0xFF);
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - nodeContent);
                        int r_dest = variableColor * nodeContent, g_dest = parentSize * nodeContent, b_dest = configJson * nodeContent;
                        int r_src = urlCombo * variableXml, g_src = childHeader * variableXml, b_src = activeHeader * variableXml;
                        int d = nodeContent * variableXml;
                        // Same colour-burn branches as the array overload, with the constant's
                        // channels as Sc and the per-pixel scaled alpha as Sa.
                        variableColor = (byte)((urlCombo == 0 || r_src + r_dest <= d ? (urlCombo * a_dest) + (variableColor * a_src) : System.Math.Min((nodeContent * (r_src + r_dest - d) / urlCombo) + (urlCombo * a_dest) + (variableColor * a_src) + 255, 0xffff)) >> 8);
                        parentSize = (byte)((childHeader == 0 || g_src + g_dest <= d ? (childHeader * a_dest) + (parentSize * a_src) : System.Math.Min((nodeContent * (g_src + g_dest - d) / childHeader) + (childHeader * a_dest) + (parentSize * a_src) + 255, 0xffff)) >> 8);
                        configJson = (byte)((activeHeader == 0 || b_src + b_dest <= d ? (activeHeader * a_dest) + (configJson * a_src) : System.Math.Min((nodeContent * (b_src + b_dest - d) / activeHeader) + (activeHeader * a_dest) + (configJson * a_src) + 255, 0xffff)) >> 8);
                        // Destination alpha grows toward 255 by the union rule, and the pixel is
                        // then repacked as ARGB.
                        variableXml = (byte)(nodeContent + variableXml - ((nodeContent * variableXml + 255) >> 8));
                        variableID[categoryHeader + variableImplementation] = ((variableXml << 24)) + ((variableColor << 16)) + ((parentSize << 8)) + configJson;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte pixels in R, G, B, A order for both arrays; categoryHeader and
        /// activeUrl are byte offsets while urlID and firstAddress count pixels, so pixel i sits at
        /// offset + 4 * i and its mask at childColor[firstAddress + i].
        /// </summary>
        internal override void UpdateView(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            byte variableXml, variableColor, parentSize, configJson;
            byte categoryCombo, urlCombo, childHeader, activeHeader;
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (childColor[firstAddress + variableImplementation] != 0)
                {
                    // Byte order puts alpha last, unlike the packed-int overloads, where alpha is
                    // the top byte.
                    urlCombo = parentKeywords[activeUrl + 4 * variableImplementation];
                    childHeader = parentKeywords[activeUrl + 4 * variableImplementation + 1];
                    activeHeader = parentKeywords[activeUrl + 4 * variableImplementation + 2];
                    categoryCombo = parentKeywords[activeUrl + 4 * variableImplementation + 3];

                    if (childColor[firstAddress + variableImplementation] < 255)
                    {
                        categoryCombo = (byte)((categoryCombo * childColor[firstAddress + variableImplementation] + 255) >> 8);
                    }
                    // After the rounded scaling, zero here means the source alpha byte itself was
                    // zero, so the pixel contributes nothing.
                    if (categoryCombo != 0)
                    {
                        variableColor = variableID[categoryHeader + 4 * variableImplementation];
                        parentSize = variableID[categoryHeader + 4 * variableImplementation + 1];
                        configJson = variableID[categoryHeader + 4 * variableImplementation + 2];
                        variableXml = variableID[categoryHeader + 4 * variableImplementation + 3];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - categoryCombo);
                        int r_dest = variableColor * categoryCombo, g_dest = parentSize * categoryCombo, b_dest = configJson * categoryCombo;
                        int r_src = urlCombo * variableXml, g_src = childHeader * variableXml, b_src = activeHeader * variableXml;
                        int d = categoryCombo * variableXml;
                        // The arithmetic is identical to the packed-int overload, including the
                        // zero-channel guard and the 0xffff cap, so both layouts give the same
                        // channel values for the same pixel.
                        variableColor = (byte)((urlCombo == 0 || r_src + r_dest <= d ? (urlCombo * a_dest) + (variableColor * a_src) : System.Math.Min((categoryCombo * (r_src + r_dest - d) / urlCombo) + (urlCombo * a_dest) + (variableColor * a_src) + 255, 0xffff)) >> 8);
                        parentSize = (byte)((childHeader == 0 || g_src + g_dest <= d ? (childHeader * a_dest) + (parentSize * a_src) : System.Math.Min((categoryCombo * (g_src + g_dest - d) / childHeader) + (childHeader * a_dest) + (parentSize * a_src) + 255, 0xffff)) >> 8);
                        configJson = (byte)((activeHeader == 0 || b_src + b_dest <= d ? (activeHeader * a_dest) + (configJson * a_src) : System.Math.Min((categoryCombo * (b_src + b_dest - d) / activeHeader) + (activeHeader * a_dest) + (configJson * a_src) + 255, 0xffff)) >> 8);
                        // Alpha is written back too, so later draws onto this buffer see the
                        // accumulated coverage.
                        variableXml = (byte)(categoryCombo + variableXml - ((categoryCombo * variableXml + 255) >> 8));
                        variableID[categoryHeader + 4 * variableImplementation] = variableColor;
                        variableID[categoryHeader + 4 * variableImplementation + 1] = parentSize;
                        variableID[categoryHeader + 4 * variableImplementation + 2] = configJson;
                        variableID[categoryHeader + 4 * variableImplementation + 3] = variableXml;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one constant colour given as a packed ARGB int onto four-byte RGBA destination
        /// pixels, unpacking red, green and blue once and reading alpha per pixel.
        /// </summary>
        internal override void UpdateView(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte variableXml, variableColor, parentSize, configJson, categoryCombo;
            byte urlCombo = (byte)((parentKeywords >> 16) & 0xFF);
            byte childHeader = (byte)((parentKeywords >> 8) & 0xFF);
            byte activeHeader = (byte)(parentKeywords & 0xFF);
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (activeUrl[childColor + variableImplementation] != 0)
                {
                    // Alpha restarts from the constant's top byte on each pixel so a previous
                    // pixel's partial-coverage scaling does not carry over.
                    categoryCombo = (byte)((parentKeywords >> 24) & 0xFF);
                    if (activeUrl[childColor + variableImplementation] < 255)
                    {
                        categoryCombo = (byte)((categoryCombo * activeUrl[childColor + variableImplementation] + 255) >> 8);
                    }

                    if (categoryCombo != 0)
                    {
                        variableColor = variableID[categoryHeader + 4 * variableImplementation];
                        parentSize = variableID[categoryHeader + 4 * variableImplementation + 1];
                        configJson = variableID[categoryHeader + 4 * variableImplementation + 2];
                        variableXml = variableID[categoryHeader + 4 * variableImplementation + 3];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - categoryCombo);
                        int r_dest = variableColor * categoryCombo, g_dest = parentSize * categoryCombo, b_dest = configJson * categoryCombo;
                        int r_src = urlCombo * variableXml, g_src = childHeader * variableXml, b_src = activeHeader * variableXml;
                        int d = categoryCombo * variableXml;
                        variableColor = (byte)((urlCombo == 0 || r_src + r_dest <= d ? (urlCombo * a_dest) + (variableColor * a_src) : System.Math.Min((categoryCombo * (r_src + r_dest - d) / urlCombo) + (urlCombo * a_dest) + (variableColor * a_src) + 255, 0xffff)) >> 8);
                        parentSize = (byte)((childHeader == 0 || g_src + g_dest <= d ? (childHeader * a_dest) + (parentSize * a_src) : System.Math.Min((categoryCombo * (g_src + g_dest - d) / childHeader) + (childHeader * a_dest) + (parentSize * a_src) + 255, 0xffff)) >> 8);
                        configJson = (byte)((activeHeader == 0 || b_src + b_dest <= d ? (activeHeader * a_dest) + (configJson * a_src) : System.Math.Min((categoryCombo * (b_src + b_dest - d) / activeHeader) + (activeHeader * a_dest) + (configJson * a_src) + 255, 0xffff)) >> 8);
                        variableXml = (byte)(categoryCombo + variableXml - ((categoryCombo * variableXml + 255) >> 8));
                        // The constant arrived as ARGB but is stored in the buffer's R, G, B, A
                        // order.
                        variableID[categoryHeader + 4 * variableImplementation] = variableColor;
                        variableID[categoryHeader + 4 * variableImplementation + 1] = parentSize;
                        variableID[categoryHeader + 4 * variableImplementation + 2] = configJson;
                        variableID[categoryHeader + 4 * variableImplementation + 3] = variableXml;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte RGBA source pixels onto three-byte RGB destination pixels that have no
        /// alpha channel; destination pixel i is at categoryHeader + 3 * i and source pixel i at
        /// activeUrl + 4 * i.
        /// </summary>
        internal override void TestCommand(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            // The destination is treated as opaque: with Da fixed at 255, a_dest is 0, so the Sc *
            // (1 - Da) term drops out and d becomes Sa * 255.
            byte variableXml = 255;
            byte variableColor, parentSize, configJson, categoryCombo, urlCombo, childHeader, activeHeader;
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (childColor[firstAddress + variableImplementation] != 0)
                {
                    urlCombo = parentKeywords[activeUrl + 4 * variableImplementation];
                    childHeader = parentKeywords[activeUrl + 4 * variableImplementation + 1];
                    activeHeader = parentKeywords[activeUrl + 4 * variableImplementation + 2];
                    categoryCombo = parentKeywords[activeUrl + 4 * variableImplementation + 3];

                    if (childColor[firstAddress + variableImplementation] < 255)
                    {
                        categoryCombo = (byte)((categoryCombo * childColor[firstAddress + variableImplementation] + 255) >> 8);
                    }

                    if (categoryCombo != 0)
                    {
                        variableColor = variableID[categoryHeader + 3 * variableImplementation];
                        parentSize = variableID[categoryHeader + 3 * variableImplementation + 1];
                        configJson = variableID[categoryHeader + 3 * variableImplementation + 2];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - categoryCombo);
                        int r_dest = variableColor * categoryCombo, g_dest = parentSize * categoryCombo, b_dest = configJson * categoryCombo;
                        int r_src = urlCombo * variableXml, g_src = childHeader * variableXml, b_src = activeHeader * variableXml;
                        int d = categoryCombo * variableXml;
                        // No Sc == 0 guard or 0xffff cap is needed because Da is 255. With Sc = 0
                        // the sum is Dc * Sa, which never exceeds Sa * 255 = d, so the division
                        // branch is never reached. The burn term is at most Sa * 255, which keeps
                        // the total at or below 65280, and that still shifts to 255 or less.
                        variableColor = (byte)((r_src + r_dest <= d ? (urlCombo * a_dest) + (variableColor * a_src) : (categoryCombo * (r_src + r_dest - d) / urlCombo) + (urlCombo * a_dest) + (variableColor * a_src) + 255) >> 8);
                        parentSize = (byte)((g_src + g_dest <= d ? (childHeader * a_dest) + (parentSize * a_src) : (categoryCombo * (g_src + g_dest - d) / childHeader) + (childHeader * a_dest) + (parentSize * a_src) + 255) >> 8);
                        configJson = (byte)((b_src + b_dest <= d ? (activeHeader * a_dest) + (configJson * a_src) : (categoryCombo * (b_src + b_dest - d) / activeHeader) + (activeHeader * a_dest) + (configJson * a_src) + 255) >> 8);
                        // Only the three colour bytes are stored; the destination alpha stays
                        // implicit at 255.
                        variableID[categoryHeader + 3 * variableImplementation] = variableColor;
                        variableID[categoryHeader + 3 * variableImplementation + 1] = parentSize;
                        variableID[categoryHeader + 3 * variableImplementation + 2] = configJson;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one constant packed ARGB colour onto three-byte opaque RGB destination pixels,
        /// with the mask at activeUrl[childColor + i].
        /// </summary>
        internal override void TestCommand(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte variableXml = 255, variableColor, parentSize, configJson, categoryCombo;
            byte urlCombo, childHeader, activeHeader;
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (activeUrl[childColor + variableImplementation] != 0)
                {
                    // All four components are reloaded each pixel because the partial-coverage
                    // branch below overwrites every one of them.
                    categoryCombo = (byte)((parentKeywords >> 24) & 0xFF);
                    urlCombo = (byte)((parentKeywords >> 16) & 0xFF);
                    childHeader = (byte)((parentKeywords >> 8) & 0xFF);
                    activeHeader = (byte)(parentKeywords & 0xFF);
                    // Here partial coverage scales the three colour channels as well as alpha,
                    // each by (c * m + 255) >> 8; with mask 128, a red of 200 becomes 100 before
                    // blending.
                    if (activeUrl[childColor + variableImplementation] < 255)
                    {
                        urlCombo = (byte)((urlCombo * activeUrl[childColor + variableImplementation] + 255) >> 8);
                        childHeader = (byte)((childHeader * activeUrl[childColor + variableImplementation] + 255) >> 8);
                        activeHeader = (byte)((activeHeader * activeUrl[childColor + variableImplementation] + 255) >> 8);
                        categoryCombo = (byte)((categoryCombo * activeUrl[childColor + variableImplementation] + 255) >> 8);
                    }

                    // Skips the pixel only when the constant alpha is zero.
                    if (categoryCombo != 0)
                    {
                        variableColor = variableID[categoryHeader + 3 * variableImplementation];
                        parentSize = variableID[categoryHeader + 3 * variableImplementation + 1];
                        configJson = variableID[categoryHeader + 3 * variableImplementation + 2];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - categoryCombo);
                        int r_dest = variableColor * categoryCombo, g_dest = parentSize * categoryCombo, b_dest = configJson * categoryCombo;
                        int r_src = urlCombo * variableXml, g_src = childHeader * variableXml, b_src = activeHeader * variableXml;
                        int d = categoryCombo * variableXml;
                        // Same opaque-destination arithmetic as the array overload, so neither a
                        // zero-channel guard nor a 0xffff cap is applied; the bound holds whatever
                        // the scaled channels are, since it rests only on Dc and Sa being at most
                        // 255.
                        variableColor = (byte)((r_src + r_dest <= d ? (urlCombo * a_dest) + (variableColor * a_src) : (categoryCombo * (r_src + r_dest - d) / urlCombo) + (urlCombo * a_dest) + (variableColor * a_src) + 255) >> 8);
                        parentSize = (byte)((g_src + g_dest <= d ? (childHeader * a_dest) + (parentSize * a_src) : (categoryCombo * (g_src + g_dest - d) / childHeader) + (childHeader * a_dest) + (parentSize * a_src) + 255) >> 8);
                        configJson = (byte)((b_src + b_dest <= d ? (activeHeader * a_dest) + (configJson * a_src) : (categoryCombo * (b_src + b_dest - d) / activeHeader) + (activeHeader * a_dest) + (configJson * a_src) + 255) >> 8);
                        variableID[categoryHeader + 3 * variableImplementation] = variableColor;
                        variableID[categoryHeader + 3 * variableImplementation + 1] = parentSize;
                        variableID[categoryHeader + 3 * variableImplementation + 2] = configJson;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte gray-plus-alpha source pixels onto one-byte opaque gray destination
        /// pixels: source pixel i is at activeUrl + 2 * i and destination pixel i at categoryHeader
        /// + i.
        /// </summary>
        internal override void ExtractTreeNode(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            // variableXml is the fixed destination alpha of 255, so the single channel follows the
            // same opaque arithmetic as the RGB overloads.
            byte variableXml = 255, variableColor, categoryCombo, parentSize;
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (childColor[firstAddress + variableImplementation] != 0)
                {
                    // The gray value comes first and the alpha second; variableColor is the alpha
                    // here, not a colour channel.
                    categoryCombo = parentKeywords[activeUrl + 2 * variableImplementation];
                    variableColor = parentKeywords[activeUrl + 2 * variableImplementation + 1];

                    if (childColor[firstAddress + variableImplementation] < 255)
                    {
                        variableColor = (byte)((variableColor * childColor[firstAddress + variableImplementation] + 255) >> 8);
                    }

                    // A zero scaled alpha means nothing to draw for this pixel.
                    if (variableColor != 0)
                    {
                        parentSize = variableID[categoryHeader + variableImplementation];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - variableColor);
                        int q_dest = parentSize * variableColor;
                        int q_src = categoryCombo * variableXml;
                        int d = variableColor * variableXml;
                        // One-channel colour burn with categoryCombo as Sc, variableColor as Sa
                        // and parentSize as Dc; the opaque destination again rules out division by
                        // zero and keeps the sum within 16 bits.
                        parentSize = (byte)((q_src + q_dest <= d ? (categoryCombo * a_dest) + (parentSize * a_src) : (variableColor * (q_src + q_dest - d) / categoryCombo) + (categoryCombo * a_dest) + (parentSize * a_src) + 255) >> 8);
                        variableID[categoryHeader + variableImplementation] = parentSize;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one constant gray colour onto one-byte opaque gray pixels; the int carries alpha
        /// in bits 8..15 and the gray value in bits 0..7, and higher bits are ignored.
        /// </summary>
        internal override void ExtractTreeNode(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte variableXml = 255, variableColor, categoryCombo;
            byte variableSetting = (byte)((parentKeywords >> 8) & 0xFF);
            byte accessRootNode = (byte)(parentKeywords & 0xFF);
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (activeUrl[childColor + variableImplementation] != 0)
                {
                    // Starts each pixel from the unscaled constant alpha so earlier partial
                    // coverage does not accumulate.
                    categoryCombo = variableSetting;
                    if (activeUrl[childColor + variableImplementation] < 255)
                    {
                        categoryCombo = (byte)((categoryCombo * activeUrl[childColor + variableImplementation] + 255) >> 8);
                    }

                    if (categoryCombo != 0)
                    {
                        variableColor = variableID[categoryHeader + variableImplementation];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - categoryCombo);
                        int q_dest = variableColor * categoryCombo;
                        int q_src = accessRootNode * variableXml;
                        int d = categoryCombo * variableXml;
                        // Same single-channel burn as the array overload, with accessRootNode as
                        // Sc.
                        variableColor = (byte)((q_src + q_dest <= d ? (accessRootNode * a_dest) + (variableColor * a_src) : (categoryCombo * (q_src + q_dest - d) / accessRootNode) + (accessRootNode * a_dest) + (variableColor * a_src) + 255) >> 8);
                        variableID[categoryHeader + variableImplementation] = variableColor;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte gray-plus-alpha source pixels onto two-byte gray-plus-alpha destination
        /// pixels, both laid out as value then alpha at offset + 2 * i.
        /// </summary>
        internal override void RemoveXmlFile(byte[] variableID, int categoryHeader, int urlID, byte[] parentKeywords, int activeUrl, byte[] childColor, int firstAddress)
        {
            byte variableXml, variableColor, categoryCombo, parentSize;
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (childColor[firstAddress + variableImplementation] != 0)
                {
                    categoryCombo = parentKeywords[activeUrl + 2 * variableImplementation];
                    variableColor = parentKeywords[activeUrl + 2 * variableImplementation + 1];

                    if (childColor[firstAddress + variableImplementation] < 255)
                    {
                        variableColor = (byte)((variableColor * childColor[firstAddress + variableImplementation] + 255) >> 8);
                    }

                    // variableColor is the scaled source alpha, so zero leaves the destination
                    // pair untouched.
                    if (variableColor != 0)
                    {
                        // Unlike the opaque gray overloads, the destination alpha is read from the
                        // buffer, so a_dest may be nonzero and the uncovered source term Sc * (1 -
                        // Da) contributes.
                        parentSize = variableID[categoryHeader + 2 * variableImplementation];
                        variableXml = variableID[categoryHeader + 2 * variableImplementation + 1];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableXml), a_src = (byte)(255 - variableColor);
                        int q_dest = parentSize * variableColor;
                        int q_src = categoryCombo * variableXml;
                        int d = variableColor * variableXml;
                        // Because Da varies, this path keeps the Sc == 0 guard against division by
                        // zero and the 0xffff cap used by the RGBA overloads.
                        parentSize = (byte)((categoryCombo == 0 || q_src + q_dest <= d ? (categoryCombo * a_dest) + (parentSize * a_src) : System.Math.Min((variableColor * (q_src + q_dest - d) / categoryCombo) + (categoryCombo * a_dest) + (parentSize * a_src) + 255, 0xffff)) >> 8);
                        // The new destination alpha is the union Sa + Da - Sa * Da / 255 and is
                        // stored after the gray value.
                        variableXml = (byte)((variableColor + variableXml) - ((variableColor * variableXml + 255) >> 8));
                        variableID[categoryHeader + 2 * variableImplementation] = parentSize;
                        variableID[categoryHeader + 2 * variableImplementation + 1] = variableXml;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one constant gray colour, with alpha in bits 8..15 and value in bits 0..7, onto
        /// two-byte value-then-alpha destination pixels.
        /// </summary>
        internal override void RemoveXmlFile(byte[] variableID, int categoryHeader, int urlID, int parentKeywords, byte[] activeUrl, int childColor)
        {
            byte variableXml, variableColor, categoryCombo;
            byte variableSetting = (byte)((parentKeywords >> 8) & 0xFF);
            byte accessRootNode = (byte)(parentKeywords & 0xFF);
            for (int variableImplementation = 0; variableImplementation < urlID; variableImplementation++)
            {
                if (activeUrl[childColor + variableImplementation] != 0)
                {
                    categoryCombo = variableSetting;
                    if (activeUrl[childColor + variableImplementation] < 255)
                    {
                        categoryCombo = (byte)((categoryCombo * activeUrl[childColor + variableImplementation] + 255) >> 8);
                    }

                    if (categoryCombo != 0)
                    {
                        // Here variableXml is the destination gray value and variableColor the
                        // destination alpha, so these names do not match their roles in the other
                        // gray overloads.
                        variableXml = variableID[categoryHeader + 2 * variableImplementation];
                        variableColor = variableID[categoryHeader + 2 * variableImplementation + 1];
                        //Combining destination and source colors
                        byte a_dest = (byte)(255 - variableColor), a_src = (byte)(255 - categoryCombo);
                        int q_dest = variableXml * categoryCombo;
                        int q_src = accessRootNode * variableColor;
                        int d = categoryCombo * variableColor;
                        // Guarded and capped like the array overload because the destination alpha
                        // is not fixed; accessRootNode is Sc and categoryCombo the scaled Sa.
                        variableXml = (byte)((accessRootNode == 0 || q_src + q_dest <= d ? (accessRootNode * a_dest) + (variableXml * a_src) : System.Math.Min((categoryCombo * (q_src + q_dest - d) / accessRootNode) + (accessRootNode * a_dest) + (variableXml * a_src) + 255, 0xffff)) >> 8);
                        // The union alpha is stored back beside the blended value.
                        variableColor = (byte)((categoryCombo + variableColor) - ((categoryCombo * variableColor + 255) >> 8));
                        variableID[categoryHeader + 2 * variableImplementation] = variableXml;
                        variableID[categoryHeader + 2 * variableImplementation + 1] = variableColor;
                    }
                }
            }
        }
    }
}
