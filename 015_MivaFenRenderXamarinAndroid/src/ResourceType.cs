/*
 * Blends source pixels into a destination buffer in place, one pixel per loop step, under a
 * per-pixel coverage mask of bytes, using a darken rule. Each color channel becomes the smaller of
 * Sc*Da and Dc*Sa, plus the parts of each side that the other's alpha leaves uncovered, and alpha
 * becomes roughly Sa + Da - Sa*Da/255. The overloads differ in layout: packed ints with alpha in
 * the top byte, four bytes with alpha last, three bytes whose destination counts as opaque
 * (OrderMenuItem), or one value byte per pixel (OpenNode). Each layout takes either a source array
 * or one color for every pixel. No state is kept between calls, and each call touches only the
 * ranges its offsets and count name.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Has no fields, so every result depends only on the arguments of the one call, and the
    /// overloads can be called in any order.
    /// </summary>
    internal class ResourceType : AspectQueue
    {
        public ResourceType()
        {
        }

        /// <summary>
        /// Walks containerCache pixels, reading source int cancelEnabled[outputList + i], mask byte
        /// activeCancel[optionsMap + i] and destination int versionCache[rootContainer + i]. All
        /// three offsets step by one per pixel, so each array must hold containerCache entries past
        /// its offset or indexing throws. Each int packs alpha in bits 24 to 31 with the three
        /// channels below it, and the result is packed back the same way. A count of zero or less
        /// leaves the destination untouched.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte topbarHide, bottombarHide, backgroundListBase, serializeThread, controlService, objectOptionEventThread, versionPermissions, versionNonviable;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                // A zero mask byte leaves the destination pixel as it was, without even reading
                // the source.
                if (activeCancel[optionsMap + propertyQuery] != 0)
                {
                    // Shift binds tighter than &, so this is (x >> 24) & 0xFF. The mask matters
                    // because >> on a negative int copies the sign bit: 0x80FF0000 >> 24 is -128,
                    // and masking gives 128.
                    objectOptionEventThread = unchecked((byte)(cancelEnabled[outputList + propertyQuery] >> 24 & 0xFF));
                    versionPermissions = unchecked((byte)(cancelEnabled[outputList + propertyQuery] >> 16 & 0xFF));
                    versionNonviable = unchecked((byte)(cancelEnabled[outputList + propertyQuery] >> 8 & 0xFF));
                    serializeThread = unchecked((byte)(cancelEnabled[outputList + propertyQuery] & 0xFF));
                    // A mask of 255 keeps the source bytes as read, while any lower value scales
                    // all four bytes, color and alpha alike.
                    if (activeCancel[optionsMap + propertyQuery] < 255)
                    {
                        // Shift binds looser than + and *, so this is (v*m + 255) >> 8, a division
                        // by 256 after adding 255. For example, v=200 and m=128 give (25600 + 255)
                        // >> 8 = 100. A zero byte stays zero, and with m at most 254 no result
                        // exceeds 254.
                        versionPermissions = unchecked((byte)(versionPermissions * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        versionNonviable = unchecked((byte)(versionNonviable * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        serializeThread = unchecked((byte)(serializeThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    // Skips the pixel without reading the destination. Because the masking step
                    // adds 255 before shifting, a nonzero alpha under a nonzero mask stays at
                    // least 1. So only a source alpha that was zero to begin with is skipped here.
                    if (objectOptionEventThread != 0)
                    {
                        // Destination bytes unpack in the same order as the source. topbarHide is
                        // Da, and bottombarHide, backgroundListBase and controlService pair with
                        // versionPermissions, versionNonviable and serializeThread.
                        topbarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 24 & 0xFF));
                        bottombarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 16 & 0xFF));
                        backgroundListBase = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 8 & 0xFF));
                        controlService = unchecked((byte)(versionCache[rootContainer + propertyQuery] & 0xFF));
                        // handleTable is 255 - Da and willPlain is 255 - Sa. They weight the share
                        // of the source the destination does not cover and the share of the
                        // destination the source does not cover.
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // Each channel is (min(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa) + 255) >>
                        // 8. With Sa=128, Sc=50, Da=255, Dc=200: min(12750, 25600) = 12750, plus 0
                        // and 200*127 = 25400, plus 255, gives 38405 >> 8 = 150. With both alphas
                        // at 255 the extra terms vanish and the result is exactly the smaller
                        // channel. The unchecked cast keeps only the low 8 bits.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * topbarHide, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        backgroundListBase = unchecked((byte)(System.Math.Min(versionNonviable * topbarHide, backgroundListBase * objectOptionEventThread) + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8));
                        controlService = unchecked((byte)(System.Math.Min(serializeThread * topbarHide, controlService * objectOptionEventThread) + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8));
                        // Must come after the three channel lines, which still read topbarHide as
                        // the old Da. The result is Sa + Da - ((Sa*Da + 255) >> 8): Sa=128 over
                        // Da=0 gives 128, and over Da=255 gives 383 - 128 = 255.
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        // Repacks in the order it was read. When alpha is 128 or more, the << 24
                        // term makes the int negative; only the bit pattern matters, and the
                        // masked reads recover it.
                        versionCache[rootContainer + propertyQuery] = (topbarHide << 24) + (bottombarHide << 16) + (backgroundListBase << 8) + controlService;
                    }
                }
            }
        }

        /// <summary>
        /// Same darken blend, with one packed color cancelEnabled used for every pixel, so only the
        /// destination index rootContainer + i and the mask index activeCancel + i advance. The
        /// color is unpacked again inside the loop because a partial mask overwrites the unpacked
        /// bytes, and the next pixel must start from the full color.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte topbarHide, bottombarHide, backgroundListBase, serializeThread, controlService, objectOptionEventThread, versionPermissions, versionNonviable;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (outputList[activeCancel + propertyQuery] != 0)
                {
                    objectOptionEventThread = unchecked((byte)(cancelEnabled >> 24 & 0xFF));
                    versionPermissions = unchecked((byte)(cancelEnabled >> 16 & 0xFF));
                    versionNonviable = unchecked((byte)(cancelEnabled >> 8 & 0xFF));
                    serializeThread = unchecked((byte)(cancelEnabled & 0xFF));
                    // For example, a color alpha of 255 under mask 64 becomes (16320 + 255) >> 8 =
                    // 64, and the channels shrink by the same factor.
                    if (outputList[activeCancel + propertyQuery] < 255)
                    {
                        versionPermissions = unchecked((byte)(versionPermissions * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        versionNonviable = unchecked((byte)(versionNonviable * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        serializeThread = unchecked((byte)(serializeThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                    }
                    // The whole pixel is skipped when the color's alpha byte is zero, whatever the
                    // mask says.
                    if (objectOptionEventThread != 0)
                    {
                        topbarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 24 & 0xFF));
                        bottombarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 16 & 0xFF));
                        backgroundListBase = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 8 & 0xFF));
                        controlService = unchecked((byte)(versionCache[rootContainer + propertyQuery] & 0xFF));
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // Same per-channel formula as the array form. An opaque color (Sa=255,
                        // Sc=90) over Da=255, Dc=140 under a full mask gives min(22950, 35700) =
                        // 22950, plus 255, so 23205 >> 8 = 90, the darker channel.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * topbarHide, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        backgroundListBase = unchecked((byte)(System.Math.Min(versionNonviable * topbarHide, backgroundListBase * objectOptionEventThread) + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8));
                        controlService = unchecked((byte)(System.Math.Min(serializeThread * topbarHide, controlService * objectOptionEventThread) + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8));
                        // Overwrites Da only after the channels have used it.
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        versionCache[rootContainer + propertyQuery] = (topbarHide << 24) + (bottombarHide << 16) + (backgroundListBase << 8) + controlService;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the array blend. Each pixel spans four bytes, with channels at
        /// offsets 0 to 2 and alpha at 3, so rootContainer and outputList are byte offsets and the
        /// pixel index steps by 4. The mask keeps one byte per pixel, pairing
        /// activeCancel[optionsMap + i] with bytes 4i to 4i+3. Source byte n is blended only with
        /// destination byte n, so both buffers must use the same channel order.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte topbarHide, bottombarHide, backgroundListBase, serializeThread, controlService, objectOptionEventThread, versionPermissions, versionNonviable;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (activeCancel[optionsMap + propertyQuery] != 0)
                {
                    // Here alpha is the fourth byte of the source pixel, not the top byte as in
                    // the packed int forms.
                    versionPermissions = cancelEnabled[outputList + 4 * propertyQuery];
                    versionNonviable = cancelEnabled[outputList + 4 * propertyQuery + 1];
                    serializeThread = cancelEnabled[outputList + 4 * propertyQuery + 2];
                    objectOptionEventThread = cancelEnabled[outputList + 4 * propertyQuery + 3];
                    if (activeCancel[optionsMap + propertyQuery] < 255)
                    {
                        versionPermissions = unchecked((byte)(versionPermissions * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        versionNonviable = unchecked((byte)(versionNonviable * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        serializeThread = unchecked((byte)(serializeThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        // topbarHide is read last, from offset 3, although every channel formula
                        // below needs it as Da.
                        bottombarHide = versionCache[rootContainer + 4 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 4 * propertyQuery + 1];
                        controlService = versionCache[rootContainer + 4 * propertyQuery + 2];
                        topbarHide = versionCache[rootContainer + 4 * propertyQuery + 3];
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // With Sa=255, Sc=100 over Da=128, Dc=60: min(12800, 15300) = 12800, plus
                        // 100*127 = 12700, plus 60*0, plus 255, gives 25755 >> 8 = 100.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * topbarHide, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        backgroundListBase = unchecked((byte)(System.Math.Min(versionNonviable * topbarHide, backgroundListBase * objectOptionEventThread) + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8));
                        controlService = unchecked((byte)(System.Math.Min(serializeThread * topbarHide, controlService * objectOptionEventThread) + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8));
                        // Written after the channels because they read the old Da from topbarHide;
                        // swapping the order would blend against the new alpha.
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        versionCache[rootContainer + 4 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 4 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 4 * propertyQuery + 2] = controlService;
                        versionCache[rootContainer + 4 * propertyQuery + 3] = topbarHide;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form on four-byte pixels. cancelEnabled holds alpha in its top byte, and
        /// the three bytes below it go to destination offsets 0, 1 and 2 in that order.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte topbarHide, bottombarHide, backgroundListBase, serializeThread, controlService, objectOptionEventThread, versionPermissions, versionNonviable;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (outputList[activeCancel + propertyQuery] != 0)
                {
                    objectOptionEventThread = unchecked((byte)(cancelEnabled >> 24 & 0xFF));
                    versionPermissions = unchecked((byte)(cancelEnabled >> 16 & 0xFF));
                    versionNonviable = unchecked((byte)(cancelEnabled >> 8 & 0xFF));
                    serializeThread = unchecked((byte)(cancelEnabled & 0xFF));
                    // Partial coverage scales the freshly unpacked color, so each pixel's scaling
                    // starts from the full color.
                    if (outputList[activeCancel + propertyQuery] < 255)
                    {
                        versionPermissions = unchecked((byte)(versionPermissions * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        versionNonviable = unchecked((byte)(versionNonviable * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        serializeThread = unchecked((byte)(serializeThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + 4 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 4 * propertyQuery + 1];
                        controlService = versionCache[rootContainer + 4 * propertyQuery + 2];
                        topbarHide = versionCache[rootContainer + 4 * propertyQuery + 3];
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // Example: mask 128 on an opaque color with Sc=200 gives Sa=128, Sc=100.
                        // Over Da=255, Dc=80: min(25500, 10240) = 10240, plus 80*127 = 10160, plus
                        // 255, gives 20655 >> 8 = 80.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * topbarHide, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        backgroundListBase = unchecked((byte)(System.Math.Min(versionNonviable * topbarHide, backgroundListBase * objectOptionEventThread) + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8));
                        controlService = unchecked((byte)(System.Math.Min(serializeThread * topbarHide, controlService * objectOptionEventThread) + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8));
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        versionCache[rootContainer + 4 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 4 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 4 * propertyQuery + 2] = controlService;
                        versionCache[rootContainer + 4 * propertyQuery + 3] = topbarHide;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels, alpha at offset 3, into a three-byte destination that
        /// has no alpha. The source index steps by 4 and the destination index by 3, while the mask
        /// keeps one byte per pixel. The destination counts as opaque: controlService1 is fixed at
        /// 255, so handleTable is 0, the Sc*(255-Da) term drops, and no alpha is written back.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte bottombarHide, backgroundListBase, serializeThread, objectOptionEventThread, versionPermissions, versionNonviable, maxResult;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (activeCancel[optionsMap + propertyQuery] != 0)
                {
                    versionPermissions = cancelEnabled[outputList + 4 * propertyQuery];
                    versionNonviable = cancelEnabled[outputList + 4 * propertyQuery + 1];
                    maxResult = cancelEnabled[outputList + 4 * propertyQuery + 2];
                    objectOptionEventThread = cancelEnabled[outputList + 4 * propertyQuery + 3];
                    if (activeCancel[optionsMap + propertyQuery] < 255)
                    {
                        versionPermissions = unchecked((byte)(versionPermissions * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        versionNonviable = unchecked((byte)(versionNonviable * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        maxResult = unchecked((byte)(maxResult * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        // The destination uses stride 3 while the source uses stride 4, so the two
                        // indices differ from the second pixel on.
                        bottombarHide = versionCache[rootContainer + 3 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 3 * propertyQuery + 1];
                        serializeThread = versionCache[rootContainer + 3 * propertyQuery + 2];
                        byte controlService1 = 0xFF;
                        byte handleTable = unchecked((byte)(255 - controlService1));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // With Da fixed at 255, this is (min(Sc*255, Dc*Sa) + Dc*(255-Sa) + 255)
                        // >> 8. With Sa=64, Sc=40, Dc=200: min(10200, 12800) = 10200, plus 200*191
                        // = 38200, plus 255, gives 48655 >> 8 = 190.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * controlService1, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        backgroundListBase = unchecked((byte)(System.Math.Min(versionNonviable * controlService1, backgroundListBase * objectOptionEventThread) + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8));
                        serializeThread = unchecked((byte)(System.Math.Min(maxResult * controlService1, serializeThread * objectOptionEventThread) + maxResult * handleTable + serializeThread * willPlain + 0xFF >> 8));
                        // Only the three channels are stored; a blended alpha is never computed.
                        versionCache[rootContainer + 3 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 3 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 3 * propertyQuery + 2] = serializeThread;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the three-byte blend. The top byte of cancelEnabled is alpha, the
        /// lower three bytes feed destination offsets 0, 1 and 2 in order, and the destination
        /// again counts as opaque.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte bottombarHide, backgroundListBase, serializeThread, objectOptionEventThread, versionPermissions, versionNonviable, maxResult;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (outputList[activeCancel + propertyQuery] != 0)
                {
                    objectOptionEventThread = unchecked((byte)(cancelEnabled >> 24 & 0xFF));
                    versionPermissions = unchecked((byte)(cancelEnabled >> 16 & 0xFF));
                    versionNonviable = unchecked((byte)(cancelEnabled >> 8 & 0xFF));
                    maxResult = unchecked((byte)(cancelEnabled & 0xFF));
                    if (outputList[activeCancel + propertyQuery] < 255)
                    {
                        versionPermissions = unchecked((byte)(versionPermissions * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        versionNonviable = unchecked((byte)(versionNonviable * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        maxResult = unchecked((byte)(maxResult * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + 3 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 3 * propertyQuery + 1];
                        serializeThread = versionCache[rootContainer + 3 * propertyQuery + 2];
                        byte controlService1 = 0xFF;
                        byte handleTable = unchecked((byte)(255 - controlService1));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * controlService1, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        backgroundListBase = unchecked((byte)(System.Math.Min(versionNonviable * controlService1, backgroundListBase * objectOptionEventThread) + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8));
                        serializeThread = unchecked((byte)(System.Math.Min(maxResult * controlService1, serializeThread * objectOptionEventThread) + maxResult * handleTable + serializeThread * willPlain + 0xFF >> 8));
                        versionCache[rootContainer + 3 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 3 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 3 * propertyQuery + 2] = serializeThread;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel blend: the destination holds one byte per pixel and the source two, a
        /// value at offset 2i and its alpha at 2i+1. The destination counts as opaque
        /// (controlService is 255), so the result is (min(Sv*255, Dv*Sa) + Dv*(255-Sa) + 255)
        /// &gt;&gt; 8, and no alpha is stored.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte controlService = 0xFF;
            byte bottombarHide, objectOptionEventThread, versionPermissions;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (activeCancel[optionsMap + propertyQuery] != 0)
                {
                    versionPermissions = cancelEnabled[outputList + 2 * propertyQuery];
                    objectOptionEventThread = cancelEnabled[outputList + 2 * propertyQuery + 1];
                    if (activeCancel[optionsMap + propertyQuery] < 255)
                    {
                        // Unlike the multi-channel overloads, a partial mask here scales only the
                        // alpha. versionPermissions keeps its read value and enters the min term
                        // at full strength.
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + propertyQuery];
                        byte handleTable = unchecked((byte)(255 - controlService));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // With Sa=255, Sv=30, Dv=90: min(7650, 22950) = 7650, plus 0 and 0, plus
                        // 255, gives 7905 >> 8 = 30.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * controlService, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        versionCache[rootContainer + propertyQuery] = bottombarHide;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the one-channel blend: bits 8 to 15 of cancelEnabled are alpha and
        /// bits 0 to 7 the value; higher bits are ignored.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte controlService = 0xFF;
            byte bottombarHide, objectOptionEventThread, versionPermissions;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (outputList[activeCancel + propertyQuery] != 0)
                {
                    objectOptionEventThread = unchecked((byte)(cancelEnabled >> 8 & 0xFF));
                    versionPermissions = unchecked((byte)(cancelEnabled & 0xFF));
                    if (outputList[activeCancel + propertyQuery] < 255)
                    {
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + propertyQuery];
                        byte handleTable = unchecked((byte)(255 - controlService));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // With color alpha 255 and value 30 under mask 128, Sa becomes 128 and Sv
                        // stays 30. Over Dv=90: min(7650, 11520) = 7650, plus 90*127 = 11430, plus
                        // 255, gives 19335 >> 8 = 75.
                        bottombarHide = unchecked((byte)(System.Math.Min(versionPermissions * controlService, bottombarHide * objectOptionEventThread) + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8));
                        versionCache[rootContainer + propertyQuery] = bottombarHide;
                    }
                }
            }
        }
    }
}
