/*
 * Composites a source colour onto a destination span pixel by pixel with an overlay formula on
 * alpha-premultiplied channels, weighted by a per-pixel coverage byte. Every override loops over
 * fontInstance pixels, skips pixels whose coverage is 0, reduces the source by coverage when
 * coverage is below 255, and leaves the destination alone when the resulting source alpha is 0.
 * For each colour channel the destination picks the branch: when twice its premultiplied value is
 * below its alpha, the product branch 2·s·d applies, otherwise the inverted branch. The method set
 * and pixel layouts match the screen blender in this document, and all results are written in
 * place into the destination array.
 */
namespace SeldaZo
{
    /// <summary>
    /// Eight overrides of NetworkList's blend entry points that keep the screen blender's coverage
    /// and alpha gating but combine each channel with overlay; they differ among themselves in
    /// where coverage is applied.
    /// </summary>
    internal class NetworkEventArgs : NetworkList
    {
        public NetworkEventArgs()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB form: blends childNode[rootFilter + i] onto firstFont[categoryMap
        /// + i] with coverage activeFont[namesDisposed + i]. Here coverage scales only the source
        /// alpha, and the colour is reduced only through the premultiply by that scaled alpha, so
        /// coverage counts once in the colour.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alphaBackdrop;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            byte redMultiply;
            byte greenMultiply;
            byte blueMultiply;

            byte redScreen;
            byte greenScreen;
            byte blueScreen;

            for (int index = 0; index < fontInstance; index++)
            {
                if (activeFont[namesDisposed + index] != 0)
                {
                    // The uint mask makes this a long operation, so a negative packed int still
                    // gives its top byte as 0..255.
                    alphaContext = (byte)((childNode[rootFilter + index] & 0xFF000000) >> 24);
                    redContext = (byte)((childNode[rootFilter + index] & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode[rootFilter + index] & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode[rootFilter + index] & 0x000000FF);

                    // Only alpha is scaled: colour 255, alpha 255, coverage 128 gives alpha (32640
                    // + 255) >> 8 = 128, and the colour then premultiplies to 128.
                    if (activeFont[namesDisposed + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        alphaBackdrop = (byte)((firstFont[categoryMap + index] & 0xFF000000) >> 24);
                        redBackdrop = (byte)((firstFont[categoryMap + index] & 0x00FF0000) >> 16);
                        greenBackdrop = (byte)((firstFont[categoryMap + index] & 0x0000FF00) >> 8);
                        blueBackdrop = (byte)(firstFont[categoryMap + index] & 0x000000FF);

                        // The destination colour premultiplied by its own alpha is the value
                        // tested against the destination alpha in the branches below.
                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        // Complements of the two alphas on the 0..255 scale; only the product
                        // branch uses them, while the inverted branch uses 255 + alpha instead.
                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - alphaContext);

                        // Overlay per channel on premultiplied values, computed on a 255·255 scale
                        // and brought back with >> 8. With both alphas 255: s 200 and d 100
                        // satisfy 2 * 100 < 255, so the product branch gives 40000 >> 8 = 156; s
                        // 100 and d 200 take the inverted branch, 51000 + 102000 − 40000 − 65025 +
                        // 255 = 48230 >> 8 = 188. Only the inverted branch adds the +255 bias.
                        redBackdrop = (byte)((2 * redScreen < alphaBackdrop
                            ? 2 * redMultiply * redScreen + redMultiply * inverseAlphaBackdrop + redScreen * inverseAlphaContext
                            : redMultiply * (0x000000FF + alphaBackdrop) + redScreen * (0x000000FF + alphaContext) -
                              2 * redScreen * redMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        greenBackdrop = (byte)((2 * greenScreen < alphaBackdrop
                            ? 2 * greenMultiply * greenScreen + greenMultiply * inverseAlphaBackdrop + greenScreen * inverseAlphaContext
                            : greenMultiply * (0x000000FF + alphaBackdrop) + greenScreen * (0x000000FF + alphaContext) -
                              2 * greenScreen * greenMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        blueBackdrop = (byte)((2 * blueScreen < alphaBackdrop
                            ? 2 * blueMultiply * blueScreen + blueMultiply * inverseAlphaBackdrop + blueScreen * inverseAlphaContext
                            : blueMultiply * (0x000000FF + alphaBackdrop) + blueScreen * (0x000000FF + alphaContext) -
                              2 * blueScreen * blueMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        // Overwrites the destination alpha with the union sa + da − sa·da; this
                        // must stay after the three colour lines, which still read the original
                        // destination alpha in both their test and their terms.
                        alphaBackdrop = (byte)(alphaContext + alphaBackdrop - (alphaContext * alphaBackdrop + 0x000000FF >> 8));

                        // Repacked in ARGB order into the slot it was read from; an alpha of 128
                        // or more makes the int negative.
                        firstFont[categoryMap + index] =
                            ((int)alphaBackdrop << 24) |
                            ((int)redBackdrop << 16) |
                            ((int)greenBackdrop << 8) |
                            ((int)blueBackdrop);
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: the packed ARGB childNode is applied to every pixel of firstFont
        /// from categoryMap, with coverage rootFilter[activeFont + i]; as in the array form,
        /// coverage scales only the alpha.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alphaBackdrop;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            byte redMultiply;
            byte greenMultiply;
            byte blueMultiply;

            byte redScreen;
            byte greenScreen;
            byte blueScreen;

            for (int index = 0; index < fontInstance; index++)
            {
                if (rootFilter[activeFont + index] != 0)
                {
                    // Unpacked anew for each covered pixel because the coverage scaling below
                    // overwrites the alpha; reusing it would compound one pixel's coverage into
                    // the next.
                    alphaContext = (byte)((childNode & 0xFF000000) >> 24);
                    redContext = (byte)((childNode & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode & 0x000000FF);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    // A colour whose alpha byte is 0 fails this test on every pixel, so such a
                    // call leaves firstFont unchanged.
                    if (alphaContext != 0)
                    {
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        alphaBackdrop = (byte)((firstFont[categoryMap + index] & 0xFF000000) >> 24);
                        redBackdrop = (byte)((firstFont[categoryMap + index] & 0x00FF0000) >> 16);
                        greenBackdrop = (byte)((firstFont[categoryMap + index] & 0x0000FF00) >> 8);
                        blueBackdrop = (byte)(firstFont[categoryMap + index] & 0x000000FF);

                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        // Over a fully transparent destination, da and d are 0, so 2 * d < da is
                        // false and the inverted branch reduces to (s * 255 + 255) >> 8 = s: the
                        // result is the premultiplied source, with alpha sa.
                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - alphaContext);

                        // With an opaque destination the branch switches between d 127 (2 * 127 =
                        // 254 < 255, product branch) and d 128 (256, inverted branch).
                        redBackdrop = (byte)((2 * redScreen < alphaBackdrop
                            ? 2 * redMultiply * redScreen + redMultiply * inverseAlphaBackdrop + redScreen * inverseAlphaContext
                            : redMultiply * (0x000000FF + alphaBackdrop) + redScreen * (0x000000FF + alphaContext) -
                              2 * redScreen * redMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        greenBackdrop = (byte)((2 * greenScreen < alphaBackdrop
                            ? 2 * greenMultiply * greenScreen + greenMultiply * inverseAlphaBackdrop + greenScreen * inverseAlphaContext
                            : greenMultiply * (0x000000FF + alphaBackdrop) + greenScreen * (0x000000FF + alphaContext) -
                              2 * greenScreen * greenMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        blueBackdrop = (byte)((2 * blueScreen < alphaBackdrop
                            ? 2 * blueMultiply * blueScreen + blueMultiply * inverseAlphaBackdrop + blueScreen * inverseAlphaContext
                            : blueMultiply * (0x000000FF + alphaBackdrop) + blueScreen * (0x000000FF + alphaContext) -
                              2 * blueScreen * blueMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        alphaBackdrop = (byte)(alphaContext + alphaBackdrop - (alphaContext * alphaBackdrop + 0x000000FF >> 8));

                        firstFont[categoryMap + index] =
                            ((int)alphaBackdrop << 24) |
                            ((int)redBackdrop << 16) |
                            ((int)greenBackdrop << 8) |
                            ((int)blueBackdrop);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer per-pixel form: source and destination pixels are four bytes in R, G, B, A
        /// order at offset + 4 * i, and coverage is one byte per pixel at namesDisposed + i;
        /// coverage again scales only the source alpha.
        /// </summary>
        internal override void ReduceResource(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alphaBackdrop;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            byte redMultiply;
            byte greenMultiply;
            byte blueMultiply;

            byte redScreen;
            byte greenScreen;
            byte blueScreen;

            for (int index = 0; index < fontInstance; index++)
            {
                if (activeFont[namesDisposed + index] != 0)
                {
                    // Alpha is the fourth byte of each group here, not the high byte as in the int
                    // overloads.
                    redContext = childNode[rootFilter + 4 * index];                    
                    greenContext = childNode[rootFilter + 4 * index + 1];
                    blueContext = childNode[rootFilter + 4 * index + 2];
                    alphaContext = childNode[rootFilter + 4 * index + 3];

                    if (activeFont[namesDisposed + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        // The destination is read from the same byte positions it is written back
                        // to, so pixels that fail either gate keep all four bytes.
                        redBackdrop = firstFont[categoryMap + 4 * index];
                        greenBackdrop = firstFont[categoryMap + 4 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 4 * index + 2];
                        alphaBackdrop = firstFont[categoryMap + 4 * index + 3];

                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        // These complements fit a byte because both alphas are 0..255.
                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - alphaContext);

                        redBackdrop = (byte)((2 * redScreen < alphaBackdrop
                            ? 2 * redMultiply * redScreen + redMultiply * inverseAlphaBackdrop + redScreen * inverseAlphaContext
                            : redMultiply * (0x000000FF + alphaBackdrop) + redScreen * (0x000000FF + alphaContext) -
                              2 * redScreen * redMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        greenBackdrop = (byte)((2 * greenScreen < alphaBackdrop
                            ? 2 * greenMultiply * greenScreen + greenMultiply * inverseAlphaBackdrop + greenScreen * inverseAlphaContext
                            : greenMultiply * (0x000000FF + alphaBackdrop) + greenScreen * (0x000000FF + alphaContext) -
                              2 * greenScreen * greenMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        blueBackdrop = (byte)((2 * blueScreen < alphaBackdrop
                            ? 2 * blueMultiply * blueScreen + blueMultiply * inverseAlphaBackdrop + blueScreen * inverseAlphaContext
                            : blueMultiply * (0x000000FF + alphaBackdrop) + blueScreen * (0x000000FF + alphaContext) -
                              2 * blueScreen * blueMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        alphaBackdrop = (byte)(alphaContext + alphaBackdrop - (alphaContext * alphaBackdrop + 0x000000FF >> 8));

                        firstFont[categoryMap + 4 * index] = redBackdrop;
                        firstFont[categoryMap + 4 * index + 1] = greenBackdrop;
                        firstFont[categoryMap + 4 * index + 2] = blueBackdrop;
                        firstFont[categoryMap + 4 * index + 3] = alphaBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to a run of R, G, B, A byte pixels, with coverage
        /// rootFilter[activeFont + i]; the int's channels are unpacked and stored in the buffer's
        /// byte order.
        /// </summary>
        internal override void ReduceResource(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alphaBackdrop;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            byte redMultiply;
            byte greenMultiply;
            byte blueMultiply;

            byte redScreen;
            byte greenScreen;
            byte blueScreen;

            for (int index = 0; index < fontInstance; index++)
            {
                if (rootFilter[activeFont + index] != 0)
                {
                    // The top byte is taken through a long-typed mask, so colours with alpha 128
                    // or more, which are negative ints, still unpack to 0..255.
                    alphaContext = (byte)((childNode & 0xFF000000) >> 24);
                    redContext = (byte)((childNode & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode & 0x000000FF);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        // Trace of colour 0xFF808080 at full coverage over opaque bytes 200, 200,
                        // 200, 255: s 128 and d 200 take the inverted branch, 65280 + 102000 −
                        // 51200 − 65025 + 255 = 51310 >> 8 = 200, and alpha stays 255.
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        redBackdrop = firstFont[categoryMap + 4 * index];
                        greenBackdrop = firstFont[categoryMap + 4 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 4 * index + 2];
                        alphaBackdrop = firstFont[categoryMap + 4 * index + 3];

                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - alphaContext);

                        redBackdrop = (byte)((2 * redScreen < alphaBackdrop
                            ? 2 * redMultiply * redScreen + redMultiply * inverseAlphaBackdrop + redScreen * inverseAlphaContext
                            : redMultiply * (0x000000FF + alphaBackdrop) + redScreen * (0x000000FF + alphaContext) -
                              2 * redScreen * redMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        greenBackdrop = (byte)((2 * greenScreen < alphaBackdrop
                            ? 2 * greenMultiply * greenScreen + greenMultiply * inverseAlphaBackdrop + greenScreen * inverseAlphaContext
                            : greenMultiply * (0x000000FF + alphaBackdrop) + greenScreen * (0x000000FF + alphaContext) -
                              2 * greenScreen * greenMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        blueBackdrop = (byte)((2 * blueScreen < alphaBackdrop
                            ? 2 * blueMultiply * blueScreen + blueMultiply * inverseAlphaBackdrop + blueScreen * inverseAlphaContext
                            : blueMultiply * (0x000000FF + alphaBackdrop) + blueScreen * (0x000000FF + alphaContext) -
                              2 * blueScreen * blueMultiply - alphaBackdrop * alphaContext + 0x000000FF) >> 8);

                        alphaBackdrop = (byte)(alphaContext + alphaBackdrop - (alphaContext * alphaBackdrop + 0x000000FF >> 8));

                        firstFont[categoryMap + 4 * index] = redBackdrop;
                        firstFont[categoryMap + 4 * index + 1] = greenBackdrop;
                        firstFont[categoryMap + 4 * index + 2] = blueBackdrop;
                        firstFont[categoryMap + 4 * index + 3] = alphaBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto three-byte RGB destination pixels whose
        /// alpha is fixed at 255. Unlike ReduceResource here, the source colour is premultiplied by
        /// its own alpha first, and coverage then scales colour and alpha together, so coverage
        /// enters the colour once.
        /// </summary>
        internal override void PublishStub(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alphaBackdrop = 255;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            for (int index = 0; index < fontInstance; index++)
            {
                if (activeFont[namesDisposed + index] != 0)
                {
                    redContext = childNode[rootFilter + 4 * index];
                    greenContext = childNode[rootFilter + 4 * index + 1];
                    blueContext = childNode[rootFilter + 4 * index + 2];
                    alphaContext = childNode[rootFilter + 4 * index + 3];
                    // Premultiplying by the unscaled alpha and then scaling by coverage gives, up
                    // to rounding, the colour times alpha times coverage.
                    redContext = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                    greenContext = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                    blueContext = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                    if (activeFont[namesDisposed + index] < 255)
                    {
                        redContext = (byte)(redContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    // As in the other overloads, only a zero source alpha fails this, because
                    // coverage is non-zero here; the three destination bytes are then left as they
                    // were.
                    if (alphaContext != 0)
                    {
                        redBackdrop = firstFont[categoryMap + 3 * index];
                        greenBackdrop = firstFont[categoryMap + 3 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 3 * index + 2];

                        // With the destination opaque, inverseAlphaBackdrop is 0, so every term
                        // multiplied by it drops out, and the reflection term is just the source
                        // alpha times 255.
                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - alphaContext);
                        int alphaContextReflection = alphaContext * alphaBackdrop;

                        // The same overlay as the ReduceResource overloads in rearranged form,
                        // with the destination byte serving as its own premultiplied value because
                        // da is 255: an opaque source s 200 over d 100 takes the product branch
                        // and gives 40000 >> 8 = 156.
                        redBackdrop = (byte)((2 * redBackdrop < alphaBackdrop
                                           ? 2 * redContext * redBackdrop + redContext * inverseAlphaBackdrop + redBackdrop * inverseAlphaContext
                                           : alphaContextReflection - 2 * (alphaBackdrop - redBackdrop) * (alphaContext - redContext) + redContext * inverseAlphaBackdrop + redBackdrop * inverseAlphaContext + 0x000000FF) >> 8);

                        greenBackdrop = (byte)((2 * greenBackdrop < alphaBackdrop
                                            ? 2 * greenContext * greenBackdrop + greenContext * inverseAlphaBackdrop + greenBackdrop * inverseAlphaContext
                                            : alphaContextReflection - 2 * (alphaBackdrop - greenBackdrop) * (alphaContext - greenContext) + greenContext * inverseAlphaBackdrop + greenBackdrop * inverseAlphaContext + 0x000000FF) >> 8);

                        blueBackdrop = (byte)((2 * blueBackdrop < alphaBackdrop
                                           ? 2 * blueContext * blueBackdrop + blueContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext
                                           : alphaContextReflection - 2 * (alphaBackdrop - blueBackdrop) * (alphaContext - blueContext) + blueContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext + 0x000000FF) >> 8);
                       

                        // Only three bytes are written; there is no destination alpha to update.
                        firstFont[categoryMap + 3 * index] = redBackdrop;
                        firstFont[categoryMap + 3 * index + 1] = greenBackdrop;
                        firstFont[categoryMap + 3 * index + 2] = blueBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the three-byte overlay: the packed ARGB childNode is premultiplied
        /// on every covered pixel, then scaled by coverage rootFilter[activeFont + i].
        /// </summary>
        internal override void PublishStub(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alphaBackdrop = 255;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            for (int index = 0; index < fontInstance; index++)
            {
                if (rootFilter[activeFont + index] != 0)
                {
                    alphaContext = (byte)((childNode & 0xFF000000) >> 24);
                    redContext = (byte)((childNode & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode & 0x000000FF);
                    // Done inside the loop on freshly unpacked values, because the coverage step
                    // below overwrites them on every pixel.
                    redContext = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                    greenContext = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                    blueContext = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        redContext = (byte)(redContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        redBackdrop = firstFont[categoryMap + 3 * index];
                        greenBackdrop = firstFont[categoryMap + 3 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 3 * index + 2];

                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - alphaContext);
                        int alphaContextReflection = alphaContext * alphaBackdrop;

                        // Trace of opaque black 0xFF000000: over d 100 the product branch gives 0,
                        // while over d 200 the inverted branch gives 65025 − 2 * 55 * 255 + 255 =
                        // 37230 >> 8 = 145.
                        redBackdrop = (byte)((2 * redBackdrop < alphaBackdrop
                                           ? 2 * redContext * redBackdrop + redContext * inverseAlphaBackdrop + redBackdrop * inverseAlphaContext
                                           : alphaContextReflection - 2 * (alphaBackdrop - redBackdrop) * (alphaContext - redContext) + redContext * inverseAlphaBackdrop + redBackdrop * inverseAlphaContext + 0x000000FF) >> 8);

                        greenBackdrop = (byte)((2 * greenBackdrop < alphaBackdrop
                                            ? 2 * greenContext * greenBackdrop + greenContext * inverseAlphaBackdrop + greenBackdrop * inverseAlphaContext
                                            : alphaContextReflection - 2 * (alphaBackdrop - greenBackdrop) * (alphaContext - greenContext) + greenContext * inverseAlphaBackdrop + greenBackdrop * inverseAlphaContext + 0x000000FF) >> 8);

                        blueBackdrop = (byte)((2 * blueBackdrop < alphaBackdrop
                                           ? 2 * blueContext * blueBackdrop + blueContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext
                                           : alphaContextReflection - 2 * (alphaBackdrop - blueBackdrop) * (alphaContext - blueContext) + blueContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext + 0x000000FF) >> 8);


                        firstFont[categoryMap + 3 * index] = redBackdrop;
                        firstFont[categoryMap + 3 * index + 1] = greenBackdrop;
                        firstFont[categoryMap + 3 * index + 2] = blueBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// One-channel overlay: two-byte source pairs at rootFilter + 2 * i, with the first byte as
        /// the value and the second as its weight, onto single destination bytes at categoryMap +
        /// i, whose alpha is fixed at 255. The value is premultiplied by its weight before coverage
        /// scales both.
        /// </summary>
        internal override void DisconnectOutline(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alphaBackdrop = 255;
            byte blueBackdrop;

            byte alphaContext;
            byte blueContext;

            for (int index = 0; index < fontInstance; index++)
            {
                if (activeFont[namesDisposed + index] != 0)
                {
                    alphaContext = childNode[rootFilter + 2 * index];
                    blueContext = childNode[rootFilter + 2 * index + 1];
                    // alphaContext now holds the premultiplied value, while blueContext keeps the
                    // raw weight until coverage scales it.
                    alphaContext = (byte)(alphaContext * blueContext + 0x000000FF >> 8);

                    if (activeFont[namesDisposed + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    if (blueContext != 0)
                    {
                        blueBackdrop = firstFont[categoryMap + index];

                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        // The complement and the reflection both use blueContext, the weight, as
                        // the source alpha; the destination alpha is the fixed 255.
                        byte inverseAlphaContext = (byte)(0x000000FF - blueContext);
                        int alphaContextReflection = blueContext * alphaBackdrop;

                        // The same overlay as PublishStub with alphaContext as s and blueContext
                        // as sa: value 200 at weight 255 over d 100 takes the product branch, 2 *
                        // 200 * 100 = 40000 >> 8 = 156.
                        blueBackdrop = (byte)((2 * blueBackdrop < alphaBackdrop
                                           ? 2 * alphaContext * blueBackdrop + alphaContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext
                                           : alphaContextReflection - 2 * (alphaBackdrop - blueBackdrop) * (blueContext - alphaContext) + alphaContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext + 0x000000FF) >> 8);

                        firstFont[categoryMap + index] = blueBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour one-channel form: childNode bits 0 to 7 are the value and bits 8 to 15 its
        /// weight, applied to every destination byte from categoryMap with coverage
        /// rootFilter[activeFont + i].
        /// </summary>
        internal override void DisconnectOutline(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alphaBackdrop = 255;
            byte blueBackdrop;

            byte alphaContext;
            byte blueContext;

            for (int index = 0; index < fontInstance; index++)
            {
                if (rootFilter[activeFont + index] != 0)
                {
                    blueContext = (byte)((childNode & 0x0000FF00) >> 8);
                    alphaContext = (byte)(childNode & 0x000000FF);
                    // Premultiplied again for each pixel, because the coverage step below
                    // overwrites both values.
                    alphaContext = (byte)(alphaContext * blueContext + 0x000000FF >> 8);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (blueContext != 0)
                    {
                        blueBackdrop = firstFont[categoryMap + index];

                        byte inverseAlphaBackdrop = (byte)(0x000000FF - alphaBackdrop);
                        byte inverseAlphaContext = (byte)(0x000000FF - blueContext);
                        int alphaContextReflection = blueContext * alphaBackdrop;

                        // Trace of value 0 at weight 255 over d 200: 65025 − 2 * 55 * 255 + 255 =
                        // 37230 >> 8 = 145, the same result as the three-byte overlay with opaque
                        // black.
                        blueBackdrop = (byte)((2 * blueBackdrop < alphaBackdrop
                            ? 2 * alphaContext * blueBackdrop + alphaContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext
                            : alphaContextReflection - 2 * (alphaBackdrop - blueBackdrop) * (blueContext - alphaContext) + alphaContext * inverseAlphaBackdrop + blueBackdrop * inverseAlphaContext + 0x000000FF) >> 8);
                        
                        firstFont[categoryMap + index] = blueBackdrop;
                    }
                }
            }
        }
    }
}
