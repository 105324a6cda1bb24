/*
 * Blends source pixels into a destination buffer in place under a per-pixel byte mask, using a
 * color-dodge rule per channel. When Sc*Da + Dc*Sa reaches Sa*Da, the channel saturates at Sa*Da
 * plus the uncovered parts of each side. Otherwise Dc*Sa is divided by 255 - Sc*256/Sa, which
 * raises the destination as the source nears its own alpha. The overloads use packed ints with
 * alpha on top, four bytes with alpha last, three bytes over an opaque destination, or one value
 * byte per pixel, each fed by a source array or one repeated color. A partial mask scales only the
 * source alpha, never the color bytes, and nothing is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// No fields, so each override depends only on its arguments.
    /// </summary>
    internal class ToolboxTree : AspectQueue
    {
        public ToolboxTree()
        {
        }

        /// <summary>
        /// Walks containerCache pixels, pairing source int cancelEnabled[outputList + i], mask byte
        /// activeCancel[optionsMap + i] and destination int versionCache[rootContainer + i]. Each
        /// array needs containerCache entries past its offset. Alpha sits in bits 24 to 31 of both
        /// packed ints with the channels below it, and the blended pixel is packed back the same
        /// way.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte topbarHide, bottombarHide, backgroundListBase, serializeThread, controlService, objectOptionEventThread, versionPermissions, versionNonviable;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (activeCancel[optionsMap + propertyQuery] != 0)
                {
                    // This is (x >> 24) & 0xFF; the mask strips the sign bits that >> copies in
                    // when the top bit is set.
                    objectOptionEventThread = unchecked((byte)(cancelEnabled[outputList + propertyQuery] >> 24 & 0xFF));
                    versionPermissions = unchecked((byte)(cancelEnabled[outputList + propertyQuery] >> 16 & 0xFF));
                    versionNonviable = unchecked((byte)(cancelEnabled[outputList + propertyQuery] >> 8 & 0xFF));
                    serializeThread = unchecked((byte)(cancelEnabled[outputList + propertyQuery] & 0xFF));
                    // Only alpha is masked; the three color bytes keep their read values. For
                    // example, source alpha 255 under mask 128 becomes (32640 + 255) >> 8 = 128,
                    // so the (Sc << 8) / Sa ratio below roughly doubles for the same color.
                    if (activeCancel[optionsMap + propertyQuery] < 255)
                    {
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    // Besides skipping pixels, this test keeps every division by
                    // objectOptionEventThread below from dividing by zero. A nonzero alpha under a
                    // nonzero mask never rounds to zero, since the + 255 before the shift keeps it
                    // at least 1.
                    if (objectOptionEventThread != 0)
                    {
                        topbarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 24 & 0xFF));
                        bottombarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 16 & 0xFF));
                        backgroundListBase = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 8 & 0xFF));
                        controlService = unchecked((byte)(versionCache[rootContainer + propertyQuery] & 0xFF));
                        // handleTable = 255 - Da and willPlain = 255 - Sa weight the uncovered
                        // share of each side.
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        // These cross products are shared by the branch test and the saturating
                        // result. handleFailure, databaseContainer and linkedSearch are Dc*Sa per
                        // channel; stringCount, dependNetwork and resultMarker are Sc*Da;
                        // mediaTypes is Sa*Da. None exceeds 255*255 = 65025.
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = backgroundListBase * objectOptionEventThread;
                        int linkedSearch = controlService * objectOptionEventThread;
                        int stringCount = versionPermissions * topbarHide;
                        int dependNetwork = versionNonviable * topbarHide;
                        int resultMarker = serializeThread * topbarHide;
                        int mediaTypes = objectOptionEventThread * topbarHide;
                        // If Sc*Da + Dc*Sa >= Sa*Da, the channel is (Sa*Da + Sc*(255-Da) +
                        // Dc*(255-Sa) + 255) >> 8; otherwise it is Dc*Sa / (255 - (Sc << 8) / Sa)
                        // plus (Sc*(255-Da) + Dc*(255-Sa) + 255) >> 8. The ternary binds loosest,
                        // so the shift covers the whole first branch but only the last sum of the
                        // second. With Sa=Da=255, Sc=64, Dc=100: 41820 < 65025, so 25500 / 191 =
                        // 133 with a tail of 0. Sc=200 instead gives (65025 + 255) >> 8 = 255.
                        bottombarHide = unchecked((byte)(stringCount + handleFailure >= mediaTypes ? mediaTypes + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        // The second branch is reached only when Da > 0 and Sc < Sa, because Da =
                        // 0 makes the right side of the test 0. That keeps (Sc << 8) / Sa at most
                        // 254 and the divisor at least 1.
                        backgroundListBase = unchecked((byte)(dependNetwork + databaseContainer >= mediaTypes ? mediaTypes + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8 : databaseContainer / (255 - (versionNonviable << 8) / objectOptionEventThread) + (versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8)));
                        controlService = unchecked((byte)(resultMarker + linkedSearch >= mediaTypes ? mediaTypes + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8 : linkedSearch / (255 - (serializeThread << 8) / objectOptionEventThread) + (serializeThread * handleTable + controlService * willPlain + 0xFF >> 8)));
                        // Alpha union Sa + Da - ((Sa*Da + 255) >> 8), placed after the channels
                        // because they read topbarHide as the old Da.
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        // Packed back in read order. An alpha of 128 or more turns the int
                        // negative, but the bit pattern is what the masked reads recover.
                        versionCache[rootContainer + propertyQuery] = (topbarHide << 24) + (bottombarHide << 16) + (backgroundListBase << 8) + controlService;
                    }
                }
            }
        }

        /// <summary>
        /// Same dodge blend with one packed color cancelEnabled for every pixel, so only the mask
        /// index activeCancel + i and the destination index rootContainer + i advance. The color is
        /// unpacked inside the loop because masking overwrites the alpha byte for each pixel.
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
                    // Only the color's alpha is masked, so the channels enter each pixel's blend
                    // at the color's own values.
                    if (outputList[activeCancel + propertyQuery] < 255)
                    {
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                    }
                    // Also guards the divisions below against a zero alpha.
                    if (objectOptionEventThread != 0)
                    {
                        topbarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 24 & 0xFF));
                        bottombarHide = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 16 & 0xFF));
                        backgroundListBase = unchecked((byte)(versionCache[rootContainer + propertyQuery] >> 8 & 0xFF));
                        controlService = unchecked((byte)(versionCache[rootContainer + propertyQuery] & 0xFF));
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = backgroundListBase * objectOptionEventThread;
                        int linkedSearch = controlService * objectOptionEventThread;
                        int stringCount = versionPermissions * topbarHide;
                        int dependNetwork = versionNonviable * topbarHide;
                        int resultMarker = serializeThread * topbarHide;
                        int mediaTypes = objectOptionEventThread * topbarHide;
                        // Example: color alpha 255 masked by 64 gives Sa=64, with color Sc=16 over
                        // Da=255, Dc=100. Then 4080 + 6400 = 10480 < 16320, so the second branch
                        // runs: (16 << 8) / 64 = 64, 6400 / 191 = 33, and the tail (100*191 + 255)
                        // >> 8 = 75, giving 108.
                        bottombarHide = unchecked((byte)(stringCount + handleFailure >= mediaTypes ? mediaTypes + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        backgroundListBase = unchecked((byte)(dependNetwork + databaseContainer >= mediaTypes ? mediaTypes + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8 : databaseContainer / (255 - (versionNonviable << 8) / objectOptionEventThread) + (versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8)));
                        controlService = unchecked((byte)(resultMarker + linkedSearch >= mediaTypes ? mediaTypes + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8 : linkedSearch / (255 - (serializeThread << 8) / objectOptionEventThread) + (serializeThread * handleTable + controlService * willPlain + 0xFF >> 8)));
                        // Computed only after the channel lines have used the old Da.
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        versionCache[rootContainer + propertyQuery] = (topbarHide << 24) + (bottombarHide << 16) + (backgroundListBase << 8) + controlService;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the array blend. Each pixel spans four bytes, with channels at
        /// offsets 0 to 2 and alpha at 3, so rootContainer and outputList count bytes and the pixel
        /// index steps by 4, while the mask keeps one byte per pixel. Source byte n blends only
        /// with destination byte n, so both buffers need the same channel order.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte topbarHide, bottombarHide, backgroundListBase, serializeThread, controlService, objectOptionEventThread, versionPermissions, versionNonviable;
            int propertyQuery;
            for (propertyQuery = 0; propertyQuery < containerCache; propertyQuery++)
            {
                if (activeCancel[optionsMap + propertyQuery] != 0)
                {
                    // Alpha is the fourth source byte here rather than the top byte of an int.
                    versionPermissions = cancelEnabled[outputList + 4 * propertyQuery];
                    versionNonviable = cancelEnabled[outputList + 4 * propertyQuery + 1];
                    serializeThread = cancelEnabled[outputList + 4 * propertyQuery + 2];
                    objectOptionEventThread = cancelEnabled[outputList + 4 * propertyQuery + 3];
                    if (activeCancel[optionsMap + propertyQuery] < 255)
                    {
                        // Color bytes stay as read; only alpha follows the mask.
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + 4 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 4 * propertyQuery + 1];
                        controlService = versionCache[rootContainer + 4 * propertyQuery + 2];
                        // Da comes from offset 3 and is needed by all three channel formulas and
                        // by the inverse weight just below.
                        topbarHide = versionCache[rootContainer + 4 * propertyQuery + 3];
                        byte handleTable = unchecked((byte)(255 - topbarHide));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = backgroundListBase * objectOptionEventThread;
                        int linkedSearch = controlService * objectOptionEventThread;
                        int stringCount = versionPermissions * topbarHide;
                        int dependNetwork = versionNonviable * topbarHide;
                        int resultMarker = serializeThread * topbarHide;
                        int mediaTypes = objectOptionEventThread * topbarHide;
                        // With Sa=200, Sc=50 over Da=255, Dc=80: 12750 + 16000 = 28750 < 51000, so
                        // the second branch runs. (50 << 8) / 200 = 64, 16000 / 191 = 83, and the
                        // tail (80*55 + 255) >> 8 = 18, giving 101.
                        bottombarHide = unchecked((byte)(stringCount + handleFailure >= mediaTypes ? mediaTypes + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        backgroundListBase = unchecked((byte)(dependNetwork + databaseContainer >= mediaTypes ? mediaTypes + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8 : databaseContainer / (255 - (versionNonviable << 8) / objectOptionEventThread) + (versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8)));
                        controlService = unchecked((byte)(resultMarker + linkedSearch >= mediaTypes ? mediaTypes + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8 : linkedSearch / (255 - (serializeThread << 8) / objectOptionEventThread) + (serializeThread * handleTable + controlService * willPlain + 0xFF >> 8)));
                        // Overwrites Da only after all three channels are done with it.
                        topbarHide = unchecked((byte)(objectOptionEventThread + topbarHide - (objectOptionEventThread * topbarHide + 0xFF >> 8)));
                        // Each byte returns to the offset it came from.
                        versionCache[rootContainer + 4 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 4 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 4 * propertyQuery + 2] = controlService;
                        versionCache[rootContainer + 4 * propertyQuery + 3] = topbarHide;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form on four-byte pixels. The top byte of cancelEnabled is alpha, and the
        /// three bytes below it pair with destination offsets 0, 1 and 2 in order.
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
                    if (outputList[activeCancel + propertyQuery] < 255)
                    {
                        // Only the alpha byte is scaled; the color's channels stay fixed across
                        // all pixels.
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
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = backgroundListBase * objectOptionEventThread;
                        int linkedSearch = controlService * objectOptionEventThread;
                        int stringCount = versionPermissions * topbarHide;
                        int dependNetwork = versionNonviable * topbarHide;
                        int resultMarker = serializeThread * topbarHide;
                        int mediaTypes = objectOptionEventThread * topbarHide;
                        // Saturating example: an opaque color with Sc=255 and Sa=255 over Da=255,
                        // Dc=10 gives 65025 + 2550 >= 65025, so (65025 + 255) >> 8 = 255. A full
                        // source channel always takes this branch when Sa is 255.
                        bottombarHide = unchecked((byte)(stringCount + handleFailure >= mediaTypes ? mediaTypes + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        backgroundListBase = unchecked((byte)(dependNetwork + databaseContainer >= mediaTypes ? mediaTypes + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8 : databaseContainer / (255 - (versionNonviable << 8) / objectOptionEventThread) + (versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8)));
                        controlService = unchecked((byte)(resultMarker + linkedSearch >= mediaTypes ? mediaTypes + serializeThread * handleTable + controlService * willPlain + 0xFF >> 8 : linkedSearch / (255 - (serializeThread << 8) / objectOptionEventThread) + (serializeThread * handleTable + controlService * willPlain + 0xFF >> 8)));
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
        /// Blends four-byte source pixels, alpha at offset 3, into a three-byte destination without
        /// alpha, so the source steps by 4 and the destination by 3 per pixel. The destination
        /// counts as opaque: controlService is 255, which makes handleTable 0 and mediaTypes
        /// Sa*255, and no alpha is written.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte controlService = 0xFF;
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
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        // The destination stride is 3, against the source's 4.
                        bottombarHide = versionCache[rootContainer + 3 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 3 * propertyQuery + 1];
                        serializeThread = versionCache[rootContainer + 3 * propertyQuery + 2];
                        byte handleTable = unchecked((byte)(255 - controlService));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = backgroundListBase * objectOptionEventThread;
                        int linkedSearch = serializeThread * objectOptionEventThread;
                        int stringCount = versionPermissions * controlService;
                        int dependNetwork = versionNonviable * controlService;
                        int resultMarker = maxResult * controlService;
                        int mediaTypes = objectOptionEventThread * controlService;
                        // With Da fixed at 255: if Sc*255 + Dc*Sa >= Sa*255, the channel is
                        // (Sa*255 + Dc*(255-Sa) + 255) >> 8; otherwise it is Dc*Sa / (255 - (Sc <<
                        // 8) / Sa) plus (Dc*(255-Sa) + 255) >> 8. With Sa=128, Sc=100, Dc=50:
                        // 25500 + 6400 = 31900 < 32640, so 6400 / (255 - 200) = 116 and the tail
                        // (6350 + 255) >> 8 = 25, giving 141.
                        bottombarHide = unchecked((byte)(stringCount + handleFailure >= mediaTypes ? mediaTypes + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        backgroundListBase = unchecked((byte)(dependNetwork + databaseContainer >= mediaTypes ? mediaTypes + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8 : databaseContainer / (255 - (versionNonviable << 8) / objectOptionEventThread) + (versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8)));
                        serializeThread = unchecked((byte)(resultMarker + linkedSearch >= mediaTypes ? mediaTypes + maxResult * handleTable + serializeThread * willPlain + 0xFF >> 8 : linkedSearch / (255 - (maxResult << 8) / objectOptionEventThread) + (maxResult * handleTable + serializeThread * willPlain + 0xFF >> 8)));
                        // Only the three channels are stored; no alpha is computed for an opaque
                        // destination.
                        versionCache[rootContainer + 3 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 3 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 3 * propertyQuery + 2] = serializeThread;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the three-byte blend: the top byte of cancelEnabled is alpha, and
        /// the lower three bytes feed destination offsets 0, 1 and 2.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte controlService = 0xFF;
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
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * outputList[activeCancel + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + 3 * propertyQuery];
                        backgroundListBase = versionCache[rootContainer + 3 * propertyQuery + 1];
                        serializeThread = versionCache[rootContainer + 3 * propertyQuery + 2];
                        byte handleTable = unchecked((byte)(255 - controlService));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = backgroundListBase * objectOptionEventThread;
                        int linkedSearch = serializeThread * objectOptionEventThread;
                        int stringCount = versionPermissions * controlService;
                        int dependNetwork = versionNonviable * controlService;
                        int resultMarker = maxResult * controlService;
                        int mediaTypes = objectOptionEventThread * controlService;
                        bottombarHide = unchecked((byte)(stringCount + handleFailure >= mediaTypes ? mediaTypes + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        backgroundListBase = unchecked((byte)(dependNetwork + databaseContainer >= mediaTypes ? mediaTypes + versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8 : databaseContainer / (255 - (versionNonviable << 8) / objectOptionEventThread) + (versionNonviable * handleTable + backgroundListBase * willPlain + 0xFF >> 8)));
                        // An opaque color with Sa=255, Sc=128 over Dc=128 gives 32640 + 32640 >=
                        // 65025, so the channel saturates at (65025 + 0 + 255) >> 8 = 255.
                        serializeThread = unchecked((byte)(resultMarker + linkedSearch >= mediaTypes ? mediaTypes + maxResult * handleTable + serializeThread * willPlain + 0xFF >> 8 : linkedSearch / (255 - (maxResult << 8) / objectOptionEventThread) + (maxResult * handleTable + serializeThread * willPlain + 0xFF >> 8)));
                        versionCache[rootContainer + 3 * propertyQuery] = bottombarHide;
                        versionCache[rootContainer + 3 * propertyQuery + 1] = backgroundListBase;
                        versionCache[rootContainer + 3 * propertyQuery + 2] = serializeThread;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel dodge: the destination holds one byte per pixel and the source two, the
        /// value at 2i and alpha at 2i+1. The destination counts as opaque (controlService 255).
        /// Here databaseContainer is Sv*255 and linkedSearch is Sa*255, so those names play
        /// different roles than in the multi-channel forms.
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
                        // Only alpha follows the mask; the value byte keeps its read value.
                        objectOptionEventThread = unchecked((byte)(objectOptionEventThread * activeCancel[optionsMap + propertyQuery] + 0xFF >> 8));
                    }
                    if (objectOptionEventThread != 0)
                    {
                        bottombarHide = versionCache[rootContainer + propertyQuery];
                        byte handleTable = unchecked((byte)(255 - controlService));
                        byte willPlain = unchecked((byte)(255 - objectOptionEventThread));
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = versionPermissions * controlService;
                        int linkedSearch = objectOptionEventThread * controlService;
                        // With Sa=255, Sv=180 over Dv=100: 45900 + 25500 >= 65025, so the result
                        // saturates at (65025 + 255) >> 8 = 255. With Sv=50 instead, 12750 + 25500
                        // < 65025, giving 25500 / (255 - 50) = 124.
                        bottombarHide = unchecked((byte)(databaseContainer + handleFailure >= linkedSearch ? linkedSearch + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        versionCache[rootContainer + propertyQuery] = bottombarHide;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the one-channel dodge: bits 8 to 15 of cancelEnabled are alpha and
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
                        int handleFailure = bottombarHide * objectOptionEventThread;
                        int databaseContainer = versionPermissions * controlService;
                        int linkedSearch = objectOptionEventThread * controlService;
                        // The second branch runs only when Sv*255 < Sa*255, that is when Sv < Sa.
                        // This keeps (Sv << 8) / Sa at most 254 and the divisor at least 1.
                        bottombarHide = unchecked((byte)(databaseContainer + handleFailure >= linkedSearch ? linkedSearch + versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8 : handleFailure / (255 - (versionPermissions << 8) / objectOptionEventThread) + (versionPermissions * handleTable + bottombarHide * willPlain + 0xFF >> 8)));
                        versionCache[rootContainer + propertyQuery] = bottombarHide;
                    }
                }
            }
        }
    }
}
