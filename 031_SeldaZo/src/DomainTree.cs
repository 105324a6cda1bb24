/*
 * Composites a source colour onto a destination span pixel by pixel with the screen formula s + d
 * − s·d on alpha-premultiplied channels, weighted by a per-pixel coverage byte. Each override
 * walks fontInstance pixels and skips any pixel whose coverage is 0. Below 255 it scales the
 * source by coverage, then skips the pixel again if the scaled source alpha is 0, so skipped
 * destination entries keep their exact bytes. ReduceResource writes four-channel pixels, either
 * packed ARGB ints or R, G, B, A bytes; PublishStub writes three-byte RGB pixels treated as
 * opaque; DisconnectOutline writes one byte per pixel. Each layout has a form that reads a
 * per-pixel source array and a form that applies one packed int colour to the whole span, and
 * every result is written in place into the destination array.
 */
namespace SeldaZo
{
    /// <summary>
    /// Eight overrides of NetworkList's blend entry points that share one per-pixel pipeline
    /// (coverage gate, coverage scaling, alpha gate, premultiply, screen, write back) and differ
    /// only in pixel layout and in whether the source is an array or a single colour.
    /// </summary>
    internal class DomainTree : NetworkList
    {
        /// <summary>
        /// No setup is needed: the methods here read only their arguments and locals.
        /// </summary>
        public DomainTree()
        {
        }

        /// <summary>
        /// Blends packed ARGB source pixels childNode[rootFilter + i] onto packed ARGB destination
        /// pixels firstFont[categoryMap + i], weighting pixel i by activeFont[namesDisposed + i].
        /// All three arrays advance one element per pixel. The coverage array is read for every
        /// pixel, but source and destination only for covered ones; an index past the end of any of
        /// them throws IndexOutOfRangeException partway through, leaving earlier pixels already
        /// blended.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            // Backdrop variables start as the unpacked destination and are reused to hold the
            // blended result; Context variables hold the source.
            byte alphaBackdrop;
            byte redBackdrop;
            byte greenBackdrop;
            byte blueBackdrop;

            byte alphaContext;
            byte redContext;
            byte greenContext;
            byte blueContext;

            // The Multiply variables receive the source colour premultiplied by the
            // coverage-scaled source alpha.
            byte redMultiply;
            byte greenMultiply;
            byte blueMultiply;

            // The Screen variables receive the destination colour premultiplied by the destination
            // alpha.
            byte redScreen;
            byte greenScreen;
            byte blueScreen;

            // A fontInstance of zero or less runs no iterations and leaves firstFont untouched.
            for (int index = 0; index < fontInstance; index++)
            {
                // Coverage 0 leaves the pixel alone without even unpacking the source.
                if (activeFont[namesDisposed + index] != 0)
                {
                    // 0xFF000000 is a uint literal, so this AND is carried out in long; a packed
                    // value whose top bit is set (a negative int) still yields its alpha as
                    // 0..255, e.g. -1 gives 255.
                    alphaContext = (byte)((childNode[rootFilter + index] & 0xFF000000) >> 24);
                    redContext = (byte)((childNode[rootFilter + index] & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode[rootFilter + index] & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode[rootFilter + index] & 0x000000FF);

                    // Coverage is a byte, so 255 is full coverage and skips scaling; any lower
                    // value scales all four channels, alpha included.
                    if (activeFont[namesDisposed + index] < 255)
                    {
                        // Shift binds looser than + and *, so this is (c * k + 255) >> 8: 255 *
                        // 255 + 255 = 65280 >> 8 = 255 and 0 * k + 255 >> 8 = 0, so full and empty
                        // stay exact, while 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                        redContext = (byte)(redContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        // Each channel is scaled from its own unscaled value, so the order of
                        // these four lines does not matter.
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    // Because (a * k + 255) >> 8 is 0 only when a * k is 0, and coverage is
                    // non-zero here, this skips exactly the source pixels whose own alpha is 0;
                    // the destination is then neither read nor written.
                    if (alphaContext != 0)
                    {
                        // Coverage already scaled both colour and alpha, so it enters the
                        // premultiplied colour twice: colour 255, alpha 255, coverage 128 becomes
                        // 128 and 128, then (128 * 128 + 255) >> 8 = 64.
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        // Destination uses the same ARGB bit layout as the source, alpha in the
                        // high byte and blue in the low byte.
                        alphaBackdrop = (byte)((firstFont[categoryMap + index] & 0xFF000000) >> 24);
                        redBackdrop = (byte)((firstFont[categoryMap + index] & 0x00FF0000) >> 16);
                        greenBackdrop = (byte)((firstFont[categoryMap + index] & 0x0000FF00) >> 8);
                        blueBackdrop = (byte)(firstFont[categoryMap + index] & 0x000000FF);

                        // A fully transparent destination premultiplies to 0 here, so the screen
                        // below then returns the premultiplied source unchanged.
                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        // Screen on premultiplied values: 128 with 128 gives 128 + 128 − ((16384 +
                        // 255) >> 8) = 256 − 64 = 192; 255 on either side gives 255, and for any
                        // byte inputs the result stays within 0..255, so the byte cast never
                        // wraps.
                        redBackdrop = (byte)(redMultiply + redScreen - (redMultiply * redScreen + 0x000000FF >> 8));
                        greenBackdrop = (byte)(greenMultiply + greenScreen - (greenMultiply * greenScreen + 0x000000FF >> 8));
                        blueBackdrop = (byte)(blueMultiply + blueScreen - (blueMultiply * blueScreen + 0x000000FF >> 8));

                        // Alpha union sa + da − sa·da, never below either input alpha: 128 over
                        // 128 gives 192, and any alpha combined with 255 gives 255.
                        alphaBackdrop = (byte)(alphaContext + alphaBackdrop - (alphaContext * alphaBackdrop + 0x000000FF >> 8));

                        // Repacks into the slot it was read from in the same ARGB order; an alpha
                        // of 128 or more makes the stored int negative, which the unpacking masks
                        // above handle.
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
        /// Same screen blend, but the single packed ARGB colour childNode is applied to every
        /// pixel, with rootFilter[activeFont + i] as the per-pixel coverage; firstFont is still one
        /// int per pixel from categoryMap.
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
                // Only the coverage byte is read before this test, so a span whose coverage is all
                // zero never touches firstFont.
                if (rootFilter[activeFont + index] != 0)
                {
                    // The colour is unpacked again for every covered pixel because the coverage
                    // scaling below overwrites the Context variables; unpacking once before the
                    // loop would carry one pixel's scaled values into the next.
                    alphaContext = (byte)((childNode & 0xFF000000) >> 24);
                    redContext = (byte)((childNode & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode & 0x000000FF);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        // With coverage 128 the colour 0xFF804020 becomes alpha (255 * 128 + 255)
                        // >> 8 = 128 and R, G, B 64, 32, 16.
                        redContext = (byte)(redContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        // Continuing that example, 64, 32, 16 at alpha 128 premultiply to 32, 16,
                        // 8; at full coverage a multiply by 255 leaves a byte unchanged, since (c
                        // * 255 + 255) >> 8 equals c for every c in 0..255.
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        alphaBackdrop = (byte)((firstFont[categoryMap + index] & 0xFF000000) >> 24);
                        redBackdrop = (byte)((firstFont[categoryMap + index] & 0x00FF0000) >> 16);
                        greenBackdrop = (byte)((firstFont[categoryMap + index] & 0x0000FF00) >> 8);
                        blueBackdrop = (byte)(firstFont[categoryMap + index] & 0x000000FF);

                        // Over opaque black the premultiplied destination is 0, so the example
                        // ends as 0xFF201008: colours 32, 16, 8 and alpha 128 + 255 − 128 = 255.
                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        redBackdrop = (byte)(redMultiply + redScreen - (redMultiply * redScreen + 0x000000FF >> 8));
                        greenBackdrop = (byte)(greenMultiply + greenScreen - (greenMultiply * greenScreen + 0x000000FF >> 8));
                        blueBackdrop = (byte)(blueMultiply + blueScreen - (blueMultiply * blueScreen + 0x000000FF >> 8));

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
        /// Byte-buffer form of the per-pixel blend: source and destination pixels are four bytes in
        /// R, G, B, A order, so pixel i starts at offset + 4 * i, while coverage stays one byte per
        /// pixel at namesDisposed + i. Both pixel buffers therefore need offset + 4 * fontInstance
        /// bytes.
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
                        redContext = (byte)(redContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        // The destination is read from the same four byte positions it is written
                        // back to below, so skipped pixels keep all four bytes.
                        redBackdrop = firstFont[categoryMap + 4 * index];
                        greenBackdrop = firstFont[categoryMap + 4 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 4 * index + 2];
                        alphaBackdrop = firstFont[categoryMap + 4 * index + 3];

                        // Each destination colour byte is premultiplied by the alpha byte of its
                        // own pixel.
                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        redBackdrop = (byte)(redMultiply + redScreen - (redMultiply * redScreen + 0x000000FF >> 8));
                        greenBackdrop = (byte)(greenMultiply + greenScreen - (greenMultiply * greenScreen + 0x000000FF >> 8));
                        blueBackdrop = (byte)(blueMultiply + blueScreen - (blueMultiply * blueScreen + 0x000000FF >> 8));

                        // The union alpha goes back into byte 3, so a later blend onto this buffer
                        // starts from the accumulated alpha.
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
        /// Applies one packed ARGB colour childNode to a run of R, G, B, A byte pixels in
        /// firstFont, with coverage rootFilter[activeFont + i]; the colour is unpacked from its int
        /// layout and each result is stored in the buffer's byte order.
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

            // index counts pixels, not bytes: the destination moves four bytes per step and the
            // coverage one.
            for (int index = 0; index < fontInstance; index++)
            {
                if (rootFilter[activeFont + index] != 0)
                {
                    // Unpacked from ARGB bit positions; these values end up in byte slots 0 to 3
                    // as R, G, B, A.
                    alphaContext = (byte)((childNode & 0xFF000000) >> 24);
                    redContext = (byte)((childNode & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode & 0x000000FF);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        redContext = (byte)(redContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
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

                        redBackdrop = (byte)(redMultiply + redScreen - (redMultiply * redScreen + 0x000000FF >> 8));
                        greenBackdrop = (byte)(greenMultiply + greenScreen - (greenMultiply * greenScreen + 0x000000FF >> 8));
                        blueBackdrop = (byte)(blueMultiply + blueScreen - (blueMultiply * blueScreen + 0x000000FF >> 8));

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
        /// Blends four-byte R, G, B, A source pixels at rootFilter + 4 * i onto three-byte R, G, B
        /// destination pixels at categoryMap + 3 * i that have no alpha byte. Because the strides
        /// differ, firstFont needs categoryMap + 3 * fontInstance bytes and childNode rootFilter +
        /// 4 * fontInstance.
        /// </summary>
        internal override void PublishStub(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            // The destination has no alpha byte, so its alpha is fixed at 255 for every pixel.
            byte alphaBackdrop = 255;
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
                    // The source alpha in byte 3 only weights the source colour; no alpha is
                    // produced for the destination.
                    redContext = childNode[rootFilter + 4 * index];
                    greenContext = childNode[rootFilter + 4 * index + 1];
                    blueContext = childNode[rootFilter + 4 * index + 2];
                    alphaContext = childNode[rootFilter + 4 * index + 3];

                    if (activeFont[namesDisposed + index] < 255)
                    {
                        redContext = (byte)(redContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        // Reads only the three colour bytes of pixel i; the byte after them
                        // belongs to the next pixel.
                        redBackdrop = firstFont[categoryMap + 3 * index];
                        greenBackdrop = firstFont[categoryMap + 3 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 3 * index + 2];

                        // Multiplying by the fixed 255 returns each destination byte unchanged ((d
                        // * 255 + 255) >> 8 = d, e.g. 100 gives 25755 >> 8 = 100), so the screen
                        // below works on the raw destination colour.
                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        redBackdrop = (byte)(redMultiply + redScreen - (redMultiply * redScreen + 0x000000FF >> 8));
                        greenBackdrop = (byte)(greenMultiply + greenScreen - (greenMultiply * greenScreen + 0x000000FF >> 8));
                        blueBackdrop = (byte)(blueMultiply + blueScreen - (blueMultiply * blueScreen + 0x000000FF >> 8));

                        // Only the three colour bytes are written; the alpha union is not computed
                        // because there is nowhere to store it.
                        firstFont[categoryMap + 3 * index] = redBackdrop;
                        firstFont[categoryMap + 3 * index + 1] = greenBackdrop;
                        firstFont[categoryMap + 3 * index + 2] = blueBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the three-byte blend: the packed ARGB colour childNode is applied
        /// to every RGB pixel of firstFont, with coverage rootFilter[activeFont + i].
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
                    // Re-unpacked per covered pixel because the coverage scaling below overwrites
                    // these values.
                    alphaContext = (byte)((childNode & 0xFF000000) >> 24);
                    redContext = (byte)((childNode & 0x00FF0000) >> 16);
                    greenContext = (byte)((childNode & 0x0000FF00) >> 8);
                    blueContext = (byte)(childNode & 0x000000FF);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        redContext = (byte)(redContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        greenContext = (byte)(greenContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (alphaContext != 0)
                    {
                        // The source alpha still weights the colour even though the destination is
                        // opaque: red 255 at alpha 128 contributes (255 * 128 + 255) >> 8 = 128.
                        redMultiply = (byte)(redContext * alphaContext + 0x000000FF >> 8);
                        greenMultiply = (byte)(greenContext * alphaContext + 0x000000FF >> 8);
                        blueMultiply = (byte)(blueContext * alphaContext + 0x000000FF >> 8);

                        // The destination RGB bytes sit at categoryMap + 3 * index; no fourth byte
                        // is read or written.
                        redBackdrop = firstFont[categoryMap + 3 * index];
                        greenBackdrop = firstFont[categoryMap + 3 * index + 1];
                        blueBackdrop = firstFont[categoryMap + 3 * index + 2];

                        redScreen = (byte)(redBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        greenScreen = (byte)(greenBackdrop * alphaBackdrop + 0x000000FF >> 8);
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        redBackdrop = (byte)(redMultiply + redScreen - (redMultiply * redScreen + 0x000000FF >> 8));
                        greenBackdrop = (byte)(greenMultiply + greenScreen - (greenMultiply * greenScreen + 0x000000FF >> 8));
                        blueBackdrop = (byte)(blueMultiply + blueScreen - (blueMultiply * blueScreen + 0x000000FF >> 8));

                        firstFont[categoryMap + 3 * index] = redBackdrop;
                        firstFont[categoryMap + 3 * index + 1] = greenBackdrop;
                        firstFont[categoryMap + 3 * index + 2] = blueBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// One-channel screen: the source holds two bytes per pixel at rootFilter + 2 * i and the
        /// destination one byte per pixel at categoryMap + i, with the destination alpha fixed at
        /// 255. The first source byte of each pair is read into alphaContext and used as the value,
        /// and the second is read into blueContext and used as its alpha.
        /// </summary>
        internal override void DisconnectOutline(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte alphaBackdrop = 255;
            byte blueBackdrop;
            byte blueScreen;

            byte alphaContext;
            byte blueContext;

            byte alphaSet;

            for (int index = 0; index < fontInstance; index++)
            {
                if (activeFont[namesDisposed + index] != 0)
                {
                    // blueContext drives the zero test and the premultiply below, so the second
                    // byte of the pair acts as the weight.
                    alphaContext = childNode[rootFilter + 2 * index];
                    blueContext = childNode[rootFilter + 2 * index + 1];

                    if (activeFont[namesDisposed + index] < 255)
                    {
                        // Both bytes of the pair are scaled by coverage before the value is
                        // weighted, so coverage enters the premultiplied value twice, as in the
                        // four-channel overloads.
                        alphaContext = (byte)(alphaContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * activeFont[namesDisposed + index] + 0x000000FF >> 8);
                    }

                    // A weight of 0 after scaling leaves the destination byte unchanged; with
                    // non-zero coverage this happens only when the second source byte is 0.
                    if (blueContext != 0)
                    {
                        // Premultiplied source value, e.g. value 200 with weight 128 gives (25600
                        // + 255) >> 8 = 100.
                        alphaSet = (byte)(alphaContext * blueContext + 0x000000FF >> 8);

                        blueBackdrop = firstFont[categoryMap + index];
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        // Screen on one channel: destination 100 with premultiplied source 100
                        // gives 100 + 100 − ((10000 + 255) >> 8) = 200 − 40 = 160.
                        blueBackdrop = (byte)(alphaSet + blueScreen - (alphaSet * blueScreen + 0x000000FF >> 8));

                        firstFont[categoryMap + index] = blueBackdrop;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour one-channel form: childNode packs the weight in bits 8 to 15 and the value
        /// in bits 0 to 7, and that pair is applied to every destination byte, with coverage
        /// rootFilter[activeFont + i]; the higher bits of childNode are not read.
        /// </summary>
        internal override void DisconnectOutline(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte alphaBackdrop = 255;
            byte blueBackdrop;
            byte blueScreen;

            byte alphaContext;
            byte blueContext;

            byte alphaSet;

            for (int index = 0; index < fontInstance; index++)
            {
                if (rootFilter[activeFont + index] != 0)
                {
                    // This packing differs from the four-channel int overloads, where bits 8 to 15
                    // hold green.
                    blueContext = (byte)((childNode & 0x0000FF00) >> 8);
                    alphaContext = (byte)(childNode & 0x000000FF);

                    if (rootFilter[activeFont + index] < 255)
                    {
                        alphaContext = (byte)(alphaContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                        blueContext = (byte)(blueContext * rootFilter[activeFont + index] + 0x000000FF >> 8);
                    }

                    if (blueContext != 0)
                    {
                        alphaSet = (byte)(alphaContext * blueContext + 0x000000FF >> 8);

                        blueBackdrop = firstFont[categoryMap + index];
                        blueScreen = (byte)(blueBackdrop * alphaBackdrop + 0x000000FF >> 8);

                        // Trace for childNode 0xFF80 at full coverage over byte 0: weight 255,
                        // value 128, premultiplied 128, result 128 + 0 − 0 = 128.
                        blueBackdrop = (byte)(alphaSet + blueScreen - (alphaSet * blueScreen + 0x000000FF >> 8));

                        firstFont[categoryMap + index] = blueBackdrop;
                    }
                }
            }
        }
    }
}
