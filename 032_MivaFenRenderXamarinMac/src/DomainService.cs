/*
 * Composites source pixels onto a destination buffer in place, scaling each source pixel's alpha
 * by a per-pixel coverage byte read from a separate mask array. Each method walks timerList
 * pixels, each from its own offset into the destination, the source and the mask, and leaves a
 * pixel untouched when its coverage or source alpha is zero. Where the destination stores alpha,
 * the new alpha is Da + Sa − Da·Sa and the colour weight is divided by it, so a transparent
 * destination takes the source colour exactly. Where it stores no alpha, the colour is a plain
 * linear mix. The overloads differ in pixel layout (packed int, or 4, 3, 2 or 1 bytes) and in
 * whether the source is an array or one packed colour.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Overrides all ten virtual overloads of TeltanexService (four TestDrive and two each of
    /// InsertForm, LoadTextFile and OpenXmlFile), so no base NotSupportedException body is reached
    /// through this type.
    /// </summary>
    internal class DomainService : TeltanexService
    {
        /// <summary>
        /// Holds no fields; every method reads and writes only the arrays it is given.
        /// </summary>
        public DomainService()
        {
        }

        /// <summary>
        /// Blends packed 32-bit pixels (alpha in bits 24–31, three 8-bit channels below it) from
        /// syncObjectCollection, starting at element variableCollection, onto dataAvailable,
        /// starting at element wrapperEnabled. queryID[firstReason + i] is the coverage for pixel
        /// i. Offsets count ints for the two pixel arrays and bytes for the mask.
        /// </summary>
        internal override unsafe void TestDrive(int[] dataAvailable, int wrapperEnabled, int timerList, int[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            // Pointer reads are not bounds-checked, so each array must hold its offset plus
            // timerList elements; a timerList of zero or less skips the loop and changes nothing.
            fixed (int* xMemberAccessors = dataAvailable) fixed (int* updateRule = syncObjectCollection) fixed (byte* systemBal = queryID)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, tempFormatter, valueOperator, exactValidation, readCategory;
                double resetToCore, undefinedWarning, customStore;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // Effective alpha is (srcAlpha · mask + 255) >> 8; e.g. alpha 128 and mask 255
                    // give (32640 + 255) >> 8 = 128. The & 0xFF strips the sign bits an arithmetic
                    // shift brings in for negative packed values.
                    tempFormatter = (byte)(((uint)(((*(updateRule + variableCollection + apiNode)) >> 24) & 0xFF) * *(systemBal + firstReason + apiNode) + 255) >> 8);
                    // Zero effective alpha leaves the destination pixel as it is.
                    if (tempFormatter != 0)
                    {
                        // The sum reaches 255 only when source alpha and mask are both 255, so the
                        // source pixel is copied whole, alpha included, with no floating-point
                        // work.
                        if (tempFormatter == 255)
                            *(xMemberAccessors + wrapperEnabled + apiNode) = *(updateRule + variableCollection + apiNode);
                        else
                        {
                            valueOperator = (byte)(((*(updateRule + variableCollection + apiNode)) >> 16) & 0xFF);
                            exactValidation = (byte)(((*(updateRule + variableCollection + apiNode)) >> 8) & 0xFF);
                            readCategory = (byte)(((*(updateRule + variableCollection + apiNode)) & 0xFF));
                            // The destination is unpacked the same way; its four bytes are updated
                            // below and repacked in the same bit positions.
                            fabricRequest = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 24) & 0xFF);
                            playIdentity = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 16) & 0xFF);
                            tempoLimit = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 8) & 0xFF);
                            preferredCollection = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) & 0xFF));
                            // resetToCore is the source weight in the range 0 to 1, and it is
                            // above zero here because zero was skipped.
                            resetToCore = tempFormatter / 255.0;
                            // A non-opaque destination takes alpha Da + w − Da·w, and w is divided
                            // by that result, so the colour reflects the source's share of the
                            // final alpha. Example: Da 0 gives a new alpha of w and a weight of 1,
                            // so the colour becomes exactly the source colour. customStore is at
                            // least w, so the division is never by zero. An opaque destination
                            // keeps 255 and the weight unchanged.
                            if (fabricRequest != 255)
                            {
                                customStore = fabricRequest / 255.0;
                                customStore = customStore + resetToCore - customStore * resetToCore;
                                // The byte cast truncates, e.g. 0.75 · 255 = 191.25 is stored as
                                // 191.
                                fabricRequest = (byte)(customStore * 255.0);

                                resetToCore /= customStore;
                            }
                            // Each channel becomes dst·(1 − w) + src·w, truncated; e.g. dst 100,
                            // src 200 and w 0.5 give 150.
                            undefinedWarning = 1.0 - resetToCore;
                            preferredCollection = (byte)((preferredCollection * undefinedWarning) + (readCategory * resetToCore));
                            tempoLimit = (byte)(((tempoLimit) * undefinedWarning) + ((exactValidation) * resetToCore));
                            playIdentity = (byte)(((playIdentity) * undefinedWarning) + ((valueOperator) * resetToCore));
                            *(xMemberAccessors + wrapperEnabled + apiNode) = (fabricRequest << 24) + (playIdentity << 16) + (tempoLimit << 8) + preferredCollection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but one packed colour syncObjectCollection is painted
        /// through the mask bytes variableCollection[queryID + i]. The colour is unpacked once
        /// before the loop because it does not change from pixel to pixel.
        /// </summary>
        internal override unsafe void TestDrive(int[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            byte fabricRequest, playIdentity, tempoLimit, preferredCollection;
            // The uint cast and & 0xFF together give the top byte as a value from 0 to 255 even
            // when the packed int is negative.
            byte autoMapper = (byte)(((uint)syncObjectCollection >> 24) & 0xFF);
            byte notifyHandling;
            byte taskGenerator = (byte)(((uint)syncObjectCollection >> 16) & 0xFF);
            byte specifiedPackage = (byte)(((uint)syncObjectCollection >> 8) & 0xFF);
            byte sqlList = (byte)(((uint)syncObjectCollection) & 0xFF);
            fixed (int* xMemberAccessors = dataAvailable)
            {
                double resetToCore, undefinedWarning, customStore;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // Precedence groups this as (alpha · mask + 255) >> 8, the same rounding as
                    // the array overload; it yields 255 only when both are 255.
                    notifyHandling = (byte)(autoMapper * (uint)variableCollection[queryID + apiNode] + 255 >> 8);
                    if (notifyHandling != 0)
                    {
                        // Reaching 255 means the colour's own alpha is 255, so writing the packed
                        // colour as is leaves an opaque pixel.
                        if (notifyHandling == 255)
                            xMemberAccessors[wrapperEnabled + apiNode] = syncObjectCollection;
                        else
                        {
                            // Shifting a signed int fills the top with sign bits; the & 0xFF keeps
                            // only the byte wanted.
                            fabricRequest = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 24) & 0xFF);
                            playIdentity = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 16) & 0xFF);
                            tempoLimit = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 8) & 0xFF);
                            preferredCollection = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) & 0xFF));
                            resetToCore = notifyHandling / 255.0;
                            // Same alpha union and weight renormalisation as in the array
                            // overload.
                            if (fabricRequest != 255)
                            {
                                customStore = fabricRequest / 255.0;
                                customStore = customStore + resetToCore - customStore * resetToCore;
                                fabricRequest = (byte)(customStore * 255.0);

                                resetToCore /= customStore;
                            }
                            // Channels mix linearly with the fixed colour channels taken from
                            // syncObjectCollection.
                            undefinedWarning = 1.0 - resetToCore;
                            preferredCollection = (byte)((preferredCollection * undefinedWarning) + (sqlList * resetToCore));
                            tempoLimit = (byte)(((tempoLimit) * undefinedWarning) + ((specifiedPackage) * resetToCore));
                            playIdentity = (byte)(((playIdentity) * undefinedWarning) + ((taskGenerator) * resetToCore));
                            xMemberAccessors[wrapperEnabled + apiNode] = (fabricRequest << 24) + (playIdentity << 16) + (tempoLimit << 8) + preferredCollection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte layout: each pixel is four bytes with alpha in byte 3, for both destination and
        /// source, and both offsets are byte offsets added before the 4·i stride. Source byte k
        /// blends into destination byte k, for k from 0 to 2.
        /// </summary>
        internal override unsafe void TestDrive(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            // Pointer access is unchecked, so the destination and source need their offset plus
            // 4·timerList bytes, and the mask needs firstReason plus timerList.
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, valueOperator, exactValidation, readCategory, autoMapper;
                double resetToCore, undefinedWarning, customStore;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // A zero mask byte skips the pixel before the source is read.
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        autoMapper = *(updateRule + variableCollection + 4 * apiNode + 3);
                        // A transparent source pixel also leaves the destination untouched.
                        if (autoMapper != 0)
                        {
                            valueOperator = *(updateRule + variableCollection + 4 * apiNode);
                            exactValidation = *(updateRule + variableCollection + 4 * apiNode + 1);
                            readCategory = *(updateRule + variableCollection + 4 * apiNode + 2);

                            playIdentity = *(xMemberAccessors + wrapperEnabled + 4 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 1);
                            preferredCollection = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 2);
                            fabricRequest = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 3);

                            // Unlike the packed-int overloads, the weight is mask·alpha/255² in
                            // floating point, with no rounding and no shortcut for full coverage.
                            // Mask 255 with alpha 255 gives exactly 1.0, and mask 128 with alpha
                            // 255 gives about 0.502.
                            resetToCore = *(systemBal + firstReason + apiNode) * autoMapper / 255.0 / 255.0;

                            // An opaque destination keeps alpha 255 and the raw weight; otherwise
                            // the same union and renormalisation as above apply.
                            if (fabricRequest != 255)
                            {
                                customStore = fabricRequest / 255.0;
                                customStore = customStore + resetToCore - customStore * resetToCore;
                                fabricRequest = (byte)(customStore * 255.0);

                                resetToCore /= customStore;
                            }

                            // All three channels use one weight; the alpha byte was settled above.
                            undefinedWarning = 1.0 - resetToCore;
                            preferredCollection = (byte)((preferredCollection * undefinedWarning) + (readCategory * resetToCore));
                            tempoLimit = (byte)(((tempoLimit) * undefinedWarning) + ((exactValidation) * resetToCore));
                            playIdentity = (byte)(((playIdentity) * undefinedWarning) + ((valueOperator) * resetToCore));

                            *(xMemberAccessors + wrapperEnabled + 4 * apiNode) = playIdentity;
                            *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 1) = tempoLimit;
                            *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 2) = preferredCollection;
                            *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 3) = fabricRequest;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Paints one packed colour into four-byte pixels through the mask. Bits 16–23 go to byte
        /// 0, bits 8–15 to byte 1, bits 0–7 to byte 2 and the alpha to byte 3.
        /// </summary>
        internal override unsafe void TestDrive(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            byte valueOperator, exactValidation, readCategory, autoMapper, notifyHandling;
            // Only the three channels are unpacked once; the alpha is read inside the loop because
            // autoMapper is reused there.
            byte taskGenerator = (byte)(((uint)syncObjectCollection >> 16) & 0xFF);
            byte specifiedPackage = (byte)(((uint)syncObjectCollection >> 8) & 0xFF);
            byte sqlList = (byte)(((uint)syncObjectCollection) & 0xFF);

            fixed (byte* xMemberAccessors = dataAvailable)
            {
                double resetToCore, undefinedWarning, customStore;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // A zero mask byte skips the pixel.
                    if (variableCollection[queryID + apiNode] != 0)
                    {
                        // Re-read for each pixel because the partial branch below overwrites
                        // autoMapper with the destination alpha; without this, later pixels would
                        // use the wrong alpha.
                        autoMapper = (byte)(((uint)syncObjectCollection >> 24) & 0xFF);
                        if (autoMapper != 0)
                        {
                            // Same (alpha · mask + 255) >> 8 rounding as the packed-int overload;
                            // 255 occurs only when both are 255, and then the colour and an alpha
                            // of 255 are written directly.
                            notifyHandling = (byte)(autoMapper * variableCollection[queryID + apiNode] + 255 >> 8);
                            if (notifyHandling == 255)
                            {
                                xMemberAccessors[wrapperEnabled + 4 * apiNode] = taskGenerator;
                                xMemberAccessors[wrapperEnabled + 4 * apiNode + 1] = specifiedPackage;
                                xMemberAccessors[wrapperEnabled + 4 * apiNode + 2] = sqlList;
                                xMemberAccessors[wrapperEnabled + 4 * apiNode + 3] = notifyHandling;
                            }
                            else
                            {
                                valueOperator = (byte)(xMemberAccessors[wrapperEnabled + 4 * apiNode]);
                                exactValidation = (byte)(xMemberAccessors[wrapperEnabled + 4 * apiNode + 1]);
                                readCategory = (byte)(xMemberAccessors[wrapperEnabled + 4 * apiNode + 2]);
                                // From here autoMapper holds the destination alpha, and then the
                                // combined alpha that is stored back to byte 3.
                                autoMapper = (byte)(xMemberAccessors[wrapperEnabled + 4 * apiNode + 3]);
                                resetToCore = notifyHandling / 255.0;
                                // Same alpha union and weight renormalisation as the other
                                // overloads.
                                if (autoMapper != 255)
                                {
                                    customStore = autoMapper / 255.0;
                                    customStore = customStore + resetToCore - customStore * resetToCore;
                                    autoMapper = (byte)(customStore * 255.0);

                                    resetToCore /= customStore;
                                }
                                undefinedWarning = 1.0 - resetToCore;
                                // Channels mix linearly toward the fixed colour channels.
                                readCategory = (byte)((readCategory * undefinedWarning) + (sqlList * resetToCore));
                                exactValidation = (byte)(((exactValidation) * undefinedWarning) + ((specifiedPackage) * resetToCore));
                                valueOperator = (byte)(((valueOperator) * undefinedWarning) + ((taskGenerator) * resetToCore));
                                xMemberAccessors[wrapperEnabled + 4 * apiNode] = valueOperator;
                                xMemberAccessors[wrapperEnabled + 4 * apiNode + 1] = exactValidation;
                                xMemberAccessors[wrapperEnabled + 4 * apiNode + 2] = readCategory;
                                xMemberAccessors[wrapperEnabled + 4 * apiNode + 3] = autoMapper;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single-channel destination (one byte per pixel, no alpha) from two-byte source
        /// pixels holding a value in byte 0 and an alpha in byte 1. The source offset is in bytes
        /// and is added before the 2·i stride.
        /// </summary>
        internal override unsafe void InsertForm(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte commandPreparation, exactValidation, localeContext;
                double resetToCore, undefinedWarning;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // Skip when the mask byte is zero; the source alpha is tested next.
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        exactValidation = *(updateRule + variableCollection + 2 * apiNode + 1);
                        if (exactValidation != 0)
                        {
                            commandPreparation = *(updateRule + variableCollection + 2 * apiNode);

                            localeContext = *(xMemberAccessors + wrapperEnabled + apiNode);

                            // The weight is mask·alpha/255², and with no destination alpha there
                            // is nothing to renormalise. Mask 255 with alpha 255 replaces the
                            // value, while mask 128 with alpha 255 gives w ≈ 0.502, so dst 0 and
                            // src 200 become 100.
                            resetToCore = *(systemBal + firstReason + apiNode) * exactValidation / 255.0 / 255.0;
                            
                            undefinedWarning = 1.0 - resetToCore;

                            localeContext = (byte)((localeContext * undefinedWarning) + (commandPreparation * resetToCore));
                            
                            *(xMemberAccessors + wrapperEnabled + apiNode) = localeContext;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same single-channel blend with one packed input: bits 8–15 serve as the alpha and bits
        /// 0–7 as the value, and the upper 16 bits are ignored.
        /// </summary>
        internal override unsafe void InsertForm(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            byte localeContext, exactValidation = (byte)(((uint)syncObjectCollection >> 8) & 0xFF);
            byte commandPreparation = (byte)(((uint)syncObjectCollection >> 0) & 0xFF);
            fixed (byte* xMemberAccessors = dataAvailable)
            {
                double resetToCore, undefinedWarning;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // The alpha is the same for every pixel, so a zero alpha makes each iteration
                    // skip and the buffer stays unchanged.
                    if ((variableCollection[queryID + apiNode] != 0) && (exactValidation != 0))
                    {
                        localeContext = *(xMemberAccessors + wrapperEnabled + apiNode);
                        // Same mask·alpha/255² weight as the array overload.
                        resetToCore = variableCollection[queryID + apiNode] * exactValidation / 255.0 / 255.0;
                        undefinedWarning = 1.0 - resetToCore;
                        localeContext = (byte)((localeContext * undefinedWarning) + (commandPreparation * resetToCore));
                        *(xMemberAccessors + wrapperEnabled + apiNode) = localeContext;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte pixels of value (byte 0) and alpha (byte 1) on both sides. Unlike InsertForm,
        /// the destination alpha is updated with the same union rule as the four-byte overloads,
        /// and the value weight is renormalised by it.
        /// </summary>
        internal override unsafe void LoadTextFile(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte playIdentity, tempoLimit, commandPreparation, exactValidation;
                double resetToCore, undefinedWarning, customStore;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        // The source alpha is byte 1 of each source pair; zero skips the pixel.
                        commandPreparation = *(updateRule + variableCollection + 2 * apiNode + 1);
                        if (commandPreparation != 0)
                        {
                            exactValidation = *(updateRule + variableCollection + 2 * apiNode);

                            playIdentity = *(xMemberAccessors + wrapperEnabled + 2 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 2 * apiNode + 1);
                            // The weight is mask·alpha/255², computed in floating point.
                            resetToCore = *(systemBal + firstReason + apiNode) * commandPreparation / 255.0 / 255.0;

                            // With destination alpha 0, the stored alpha becomes the weight times
                            // 255 (truncated) and the weight becomes 1, so the source value is
                            // copied.
                            if (tempoLimit != 255)
                            {
                                customStore = tempoLimit / 255.0;
                                customStore = customStore + resetToCore - customStore * resetToCore;
                                tempoLimit = (byte)(customStore * 255.0);

                                resetToCore /= customStore;
                            }

                            // Only the value byte is mixed; the alpha byte was set by the union
                            // above.
                            undefinedWarning = 1.0 - resetToCore;

                            playIdentity = (byte)((playIdentity * undefinedWarning) + (exactValidation * resetToCore));
    
                            *(xMemberAccessors + wrapperEnabled + 2 * apiNode) = playIdentity;
                            *(xMemberAccessors + wrapperEnabled + 2 * apiNode + 1) = tempoLimit;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Packed version: bits 8–15 are the alpha and bits 0–7 the value. A pixel is skipped when
        /// either the mask byte or that alpha is zero.
        /// </summary>
        internal override unsafe void LoadTextFile(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            byte playIdentity, tempoLimit, exactValidation = (byte)(((uint)syncObjectCollection >> 8) & 0xFF);
            byte commandPreparation = (byte)(((uint)syncObjectCollection) & 0xFF);
            fixed (byte* xMemberAccessors = dataAvailable)
            {
                double resetToCore, undefinedWarning, customStore;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if ((variableCollection[queryID + apiNode] != 0) && (exactValidation != 0))
                    {
                        playIdentity = (byte)(*(xMemberAccessors + wrapperEnabled + 2 * apiNode));
                        tempoLimit = (byte)(*(xMemberAccessors + wrapperEnabled + 2 * apiNode + 1));
                        // Same weight, union and renormalisation as the array overload.
                        resetToCore = variableCollection[queryID + apiNode] * exactValidation / 255.0 / 255.0;
                        if (tempoLimit != 255)
                        {
                            customStore = tempoLimit / 255.0;
                            customStore = customStore + resetToCore - customStore * resetToCore;
                            tempoLimit = (byte)(customStore * 255.0);

                            resetToCore /= customStore;
                        }
                        undefinedWarning = 1.0 - resetToCore;
                        playIdentity = (byte)((playIdentity * undefinedWarning) + (commandPreparation * resetToCore));
                        *(xMemberAccessors + wrapperEnabled + 2 * apiNode) = playIdentity;
                        *(xMemberAccessors + wrapperEnabled + 2 * apiNode + 1) = tempoLimit;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels (alpha in byte 3) into three-byte destination pixels that
        /// store no alpha. The strides are 3 and 4, so the two byte offsets advance at different
        /// rates, and source bytes 0–2 blend into destination bytes 0–2.
        /// </summary>
        internal override unsafe void OpenXmlFile(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte playIdentity, tempoLimit, preferredCollection, autoMapper, valueOperator, exactValidation, readCategory;
                double resetToCore, undefinedWarning;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        // A zero source alpha skips the pixel.
                        autoMapper = *(updateRule + variableCollection + 4 * apiNode + 3);
                        if (autoMapper != 0)
                        {
                            valueOperator = *(updateRule + variableCollection + 4 * apiNode);
                            exactValidation = *(updateRule + variableCollection + 4 * apiNode + 1);
                            readCategory = *(updateRule + variableCollection + 4 * apiNode + 2);

                            playIdentity = *(xMemberAccessors + wrapperEnabled + 3 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1);
                            preferredCollection = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2);

                            // The weight mask·alpha/255² mixes each channel linearly; there is no
                            // destination alpha to update or renormalise by.
                            resetToCore = *(systemBal + firstReason + apiNode) * autoMapper / 255.0 / 255.0;

                            undefinedWarning = 1.0 - resetToCore;
                            preferredCollection = (byte)((preferredCollection * undefinedWarning) + (readCategory * resetToCore));
                            tempoLimit = (byte)(((tempoLimit) * undefinedWarning) + ((exactValidation) * resetToCore));
                            playIdentity = (byte)(((playIdentity) * undefinedWarning) + ((valueOperator) * resetToCore));
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode) = playIdentity;
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1) = tempoLimit;
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2) = preferredCollection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour version: bits 16–23, 8–15 and 0–7 blend into bytes 0, 1 and 2, and bits
        /// 24–31 scale the mask.
        /// </summary>
        internal override unsafe void OpenXmlFile(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            byte playIdentity, tempoLimit, preferredCollection, valueOperator, exactValidation, readCategory, autoMapper;
            double resetToCore, undefinedWarning;
            // The colour is unpacked once before the loop because nothing in the loop changes it.
            autoMapper = (byte)(((uint)syncObjectCollection >> 24) & 0xFF);
            valueOperator = (byte)(((uint)syncObjectCollection >> 16) & 0xFF);
            exactValidation = (byte)(((uint)syncObjectCollection >> 8) & 0xFF);
            readCategory = (byte)(((uint)syncObjectCollection) & 0xFF);
            fixed (byte* xMemberAccessors = dataAvailable)
            {
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // autoMapper is fixed for the whole call, so a zero colour alpha leaves every
                    // pixel unchanged.
                    if ((variableCollection[queryID + apiNode] != 0) && (autoMapper != 0))
                    {
                        playIdentity = *(xMemberAccessors + wrapperEnabled + 3 * apiNode);
                        tempoLimit = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1);
                        preferredCollection = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2);
                        // e.g. mask 255 with alpha 255 gives weight 1.0, and each destination byte
                        // becomes the colour byte.
                        resetToCore = variableCollection[queryID + apiNode] * autoMapper / 255.0 / 255.0;
                        undefinedWarning = 1.0 - resetToCore;
                        preferredCollection = (byte)((preferredCollection * undefinedWarning) + (readCategory * resetToCore));
                        tempoLimit = (byte)(((tempoLimit) * undefinedWarning) + ((exactValidation) * resetToCore));
                        playIdentity = (byte)(((playIdentity) * undefinedWarning) + ((valueOperator) * resetToCore));
                        *(xMemberAccessors + wrapperEnabled + 3 * apiNode) = playIdentity;
                        *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1) = tempoLimit;
                        *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2) = preferredCollection;
                    }
                }
            }
        }
    }
}
