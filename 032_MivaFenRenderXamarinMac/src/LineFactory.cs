/*
 * Applies a min-based blend: each destination channel ends as the smaller of Sc·Da and Dc·Sa, plus
 * each layer's colour weighted by the other's transparency. Where both layers are opaque, this
 * leaves the smaller, darker value. Alpha combines as Sa + Da − Sa·Da. First, the source channels
 * and alpha are all scaled by a per-pixel mask byte with (c·m + 255) >> 8. All of this is integer
 * arithmetic, with no division by the result alpha. Pixels with a zero mask byte or a zero scaled
 * alpha are left alone, and the three-byte and one-byte destinations are treated as opaque.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Overrides the four TestDrive overloads and both OpenXmlFile and InsertForm overloads.
    /// LoadTextFile is not overridden, so calling it on this type reaches the base body, which
    /// throws NotSupportedException.
    /// </summary>
    internal class LineFactory : TeltanexService
    {
        /// <summary>
        /// Holds no fields; every method works only on its arguments.
        /// </summary>
        public LineFactory()
        {
        }
        /// <summary>
        /// Blends packed 32-bit pixels (alpha in bits 24–31) from
        /// syncObjectCollection[variableCollection + i] onto dataAvailable[wrapperEnabled + i],
        /// using queryID[firstReason + i] as the mask. The pointer reads are unchecked, so each
        /// array must cover its offset plus timerList elements.
        /// </summary>
        internal override unsafe void TestDrive(int[] dataAvailable, int wrapperEnabled, int timerList, int[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            fixed (int* xMemberAccessors = dataAvailable) fixed (int* updateRule = syncObjectCollection) fixed (byte* systemBal = queryID)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, exactValidation, readCategory, autoMapper, directAdapter, templateService, bidirectionalSystem;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // A zero mask byte skips the pixel before the source is read.
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        // & 0xFF drops the sign bits that shifting a negative int brings in.
                        exactValidation = (byte)(((*(updateRule + variableCollection + apiNode)) >> 16) & 0xFF);
                        readCategory = (byte)(((*(updateRule + variableCollection + apiNode)) >> 8) & 0xFF);
                        directAdapter = (byte)(((*(updateRule + variableCollection + apiNode)) & 0xFF));
                        autoMapper = (byte)(((uint)((*(updateRule + variableCollection + apiNode)) >> 24) & 0xFF));

                        // (c·m + 255) >> 8 returns c unchanged when m is 255, for every byte c, so
                        // this branch only skips work that would change nothing. Example: c 200
                        // and m 128 give (25600 + 255) >> 8 = 100.
                        if (*(systemBal + firstReason + apiNode) < 255)
                        {
                            exactValidation = (byte)(((uint)(exactValidation * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            readCategory = (byte)(((uint)(readCategory * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            directAdapter = (byte)(((uint)(directAdapter * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            autoMapper = (byte)(((uint)(autoMapper * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                        }
                        // A zero scaled alpha leaves the destination pixel as it is.
                        if (autoMapper != 0)
                        {
                            fabricRequest = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 24) & 0xFF);
                            playIdentity = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 16) & 0xFF);
                            tempoLimit = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 8) & 0xFF);
                            preferredCollection = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) & 0xFF));
                            // The complements of the destination and source alpha weight each
                            // layer's own colour where the other layer is absent.
                            templateService = (byte)(255 - fabricRequest);
                            bidirectionalSystem = (byte)(255 - autoMapper);
                            // Channel = (min(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa) + 255) >>
                            // 8, with precedence putting the whole sum under the shift. With both
                            // alphas 255 only the min term remains, so Sc 80 and Dc 200 give
                            // (80·255 + 255) >> 8 = 80.
                            playIdentity = (byte)(Math.Min((exactValidation * fabricRequest), (playIdentity * autoMapper)) + (exactValidation * templateService) + (playIdentity * bidirectionalSystem) + 255 >> 8);
                            tempoLimit = (byte)(Math.Min((readCategory * fabricRequest), (tempoLimit * autoMapper)) + (readCategory * templateService) + (tempoLimit * bidirectionalSystem) + 255 >> 8);
                            preferredCollection = (byte)(Math.Min((directAdapter * fabricRequest), (preferredCollection * autoMapper)) + (directAdapter * templateService) + (preferredCollection * bidirectionalSystem) + 255 >> 8);
                            // Integer alpha union, Sa + Da − ((Sa·Da + 255) >> 8); e.g. 128 and
                            // 128 give 256 − 64 = 192. It is computed after the channels because
                            // their formulas need the original destination alpha.
                            fabricRequest = (byte)(autoMapper + fabricRequest - ((((autoMapper * fabricRequest) + 255) >> 8)));
                            *(xMemberAccessors + wrapperEnabled + apiNode) = (fabricRequest << 24) + (playIdentity << 16) + (tempoLimit << 8) + preferredCollection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour painted through the mask. The colour is unpacked again for each
        /// pixel because the mask scaling below overwrites those locals; unpacking it once would
        /// carry one pixel's scaling into the next.
        /// </summary>
        internal override unsafe void TestDrive(int[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            fixed (int* xMemberAccessors = dataAvailable)
            {
                {
                    byte fabricRequest, playIdentity, tempoLimit, preferredCollection, exactValidation, readCategory, autoMapper, directAdapter, templateService, bidirectionalSystem;
                    for (int apiNode = 0; apiNode < timerList; apiNode++)
                    {
                        if (variableCollection[queryID + apiNode] != 0)
                        {
                            // & 0xFF after the shift gives each byte as 0 to 255 whatever the sign
                            // of the int.
                            exactValidation = (byte)(((uint)(syncObjectCollection >> 16) & 0xFF));
                            readCategory = (byte)(((uint)(syncObjectCollection >> 8) & 0xFF));
                            directAdapter = (byte)(((uint)(syncObjectCollection) & 0xFF));
                            autoMapper = (byte)(((uint)(syncObjectCollection >> 24) & 0xFF));

                            // Same shortcut as the array overload: at mask 255 the scaling would
                            // leave every value unchanged.
                            if (variableCollection[queryID + apiNode] < 255)
                            {
                                exactValidation = (byte)(((uint)(exactValidation * variableCollection[queryID + apiNode]) + 255) >> 8);
                                readCategory = (byte)(((uint)(readCategory * variableCollection[queryID + apiNode]) + 255) >> 8);
                                directAdapter = (byte)(((uint)(directAdapter * variableCollection[queryID + apiNode]) + 255) >> 8);
                                autoMapper = (byte)(((uint)(autoMapper * variableCollection[queryID + apiNode]) + 255) >> 8);
                            }
                            // Skip when the scaled colour alpha is zero.
                            if (autoMapper != 0)
                            {
                                fabricRequest = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 24) & 0xFF);
                                playIdentity = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 16) & 0xFF);
                                tempoLimit = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) >> 8) & 0xFF);
                                preferredCollection = (byte)(((*(xMemberAccessors + wrapperEnabled + apiNode)) & 0xFF));
                                templateService = (byte)(255 - fabricRequest);
                                bidirectionalSystem = (byte)(255 - autoMapper);
                                // Same min-based channel formula as the array overload.
                                playIdentity = (byte)(Math.Min((exactValidation * fabricRequest), (playIdentity * autoMapper)) + (exactValidation * templateService) + (playIdentity * bidirectionalSystem) + 255 >> 8);
                                tempoLimit = (byte)(Math.Min((readCategory * fabricRequest), (tempoLimit * autoMapper)) + (readCategory * templateService) + (tempoLimit * bidirectionalSystem) + 255 >> 8);
                                preferredCollection = (byte)(Math.Min((directAdapter * fabricRequest), (preferredCollection * autoMapper)) + (directAdapter * templateService) + (preferredCollection * bidirectionalSystem) + 255 >> 8);
                                // Alpha is updated last, after the channels have used the original
                                // destination alpha.
                                fabricRequest = (byte)(autoMapper + fabricRequest - (((autoMapper * fabricRequest) + 255) >> 8));
                                *(xMemberAccessors + wrapperEnabled + apiNode) = (fabricRequest << 24) + (playIdentity << 16) + (tempoLimit << 8) + preferredCollection;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels with alpha in byte 3 on both sides; source byte k blends into
        /// destination byte k. Both offsets are byte offsets added before the 4·i stride.
        /// </summary>
        internal override unsafe void TestDrive(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, valueOperator, exactValidation, readCategory, autoMapper, templateService, bidirectionalSystem;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // A zero mask byte skips the pixel.
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        valueOperator = *(updateRule + variableCollection + 4 * apiNode);
                        exactValidation = *(updateRule + variableCollection + 4 * apiNode + 1);
                        readCategory = *(updateRule + variableCollection + 4 * apiNode + 2);
                        autoMapper = *(updateRule + variableCollection + 4 * apiNode + 3);

                        // All four source bytes, alpha included, are scaled by the mask before
                        // blending.
                        if (*(systemBal + firstReason + apiNode) < 255)
                        {
                            valueOperator = (byte)(((uint)(valueOperator * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            exactValidation = (byte)(((uint)(exactValidation * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            readCategory = (byte)(((uint)(readCategory * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            autoMapper = (byte)(((uint)(autoMapper * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                        }
                        // Skip when the scaled source alpha is zero.
                        if (autoMapper != 0)
                        {
                            playIdentity = *(xMemberAccessors + wrapperEnabled + 4 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 1);
                            preferredCollection = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 2);
                            fabricRequest = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 3);
                            // Each layer's colour is weighted by the other layer's transparency.
                            templateService = (byte)(255 - fabricRequest);
                            bidirectionalSystem = (byte)(255 - autoMapper);
                            // With destination alpha 0, the min term is 0 and the result is
                            // roughly the scaled source channel times Sa/255 plus the destination
                            // channel times (255 − Sa)/255.
                            playIdentity = (byte)(Math.Min((valueOperator * fabricRequest), (playIdentity * autoMapper)) + (valueOperator * templateService) + (playIdentity * bidirectionalSystem) + 255 >> 8);
                            tempoLimit = (byte)(Math.Min((exactValidation * fabricRequest), (tempoLimit * autoMapper)) + (exactValidation * templateService) + (tempoLimit * bidirectionalSystem) + 255 >> 8);
                            preferredCollection = (byte)(Math.Min((readCategory * fabricRequest), (preferredCollection * autoMapper)) + (readCategory * templateService) + (preferredCollection * bidirectionalSystem) + 255 >> 8);
                            // Alpha is written last; the three channel lines above still need the
                            // original destination alpha in fabricRequest.
                            fabricRequest = (byte)(autoMapper + fabricRequest - (((autoMapper * fabricRequest) + 255) >> 8));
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
        /// Packed colour onto four-byte pixels: bits 16–23, 8–15 and 0–7 go to bytes 0, 1 and 2,
        /// and bits 24–31 are the alpha in byte 3. The colour is unpacked inside the loop because
        /// the mask scaling overwrites it for each pixel.
        /// </summary>
        internal override unsafe void TestDrive(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            fixed (byte* xMemberAccessors = dataAvailable)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, valueOperator, exactValidation, readCategory, autoMapper, templateService, bidirectionalSystem;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if (variableCollection[queryID + apiNode] != 0)
                    {
                        // Without a uint cast, >> on a negative int is arithmetic, but & 0xFF
                        // still keeps only the wanted byte.
                        valueOperator = (byte)(((syncObjectCollection >> 16) & 0xFF));
                        exactValidation = (byte)(((syncObjectCollection >> 8) & 0xFF));
                        readCategory = (byte)(((syncObjectCollection) & 0xFF));
                        autoMapper = (byte)(((syncObjectCollection >> 24) & 0xFF));

                        // At mask 255 the scaling would return the same values, so it is skipped.
                        if (variableCollection[queryID + apiNode] < 255)
                        {
                            valueOperator = (byte)(((uint)(valueOperator * variableCollection[queryID + apiNode]) + 255) >> 8);
                            exactValidation = (byte)(((uint)(exactValidation * variableCollection[queryID + apiNode]) + 255) >> 8);
                            readCategory = (byte)(((uint)(readCategory * variableCollection[queryID + apiNode]) + 255) >> 8);
                            autoMapper = (byte)(((uint)(autoMapper * variableCollection[queryID + apiNode]) + 255) >> 8);
                        }
                        if (autoMapper != 0)
                        {
                            playIdentity = *(xMemberAccessors + wrapperEnabled + 4 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 1);
                            preferredCollection = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 2);
                            fabricRequest = *(xMemberAccessors + wrapperEnabled + 4 * apiNode + 3);
                            templateService = (byte)(255 - fabricRequest);
                            bidirectionalSystem = (byte)(255 - autoMapper);
                            playIdentity = (byte)(Math.Min((valueOperator * fabricRequest), (playIdentity * autoMapper)) + (valueOperator * templateService) + (playIdentity * bidirectionalSystem) + 255 >> 8);
                            tempoLimit = (byte)(Math.Min((exactValidation * fabricRequest), (tempoLimit * autoMapper)) + (exactValidation * templateService) + (tempoLimit * bidirectionalSystem) + 255 >> 8);
                            preferredCollection = (byte)(Math.Min((readCategory * fabricRequest), (preferredCollection * autoMapper)) + (readCategory * templateService) + (preferredCollection * bidirectionalSystem) + 255 >> 8);
                            // Alpha union computed last, after the channels have used the original
                            // destination alpha.
                            fabricRequest = (byte)(autoMapper + fabricRequest - (((autoMapper * fabricRequest) + 255) >> 8));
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
        /// Blends four-byte source pixels (alpha in byte 3) onto three-byte destination pixels that
        /// store no alpha; destination bytes 0–2 take source bytes 0–2.
        /// </summary>
        internal override unsafe void OpenXmlFile(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, valueOperator, exactValidation, readCategory, autoMapper, directAdapter, templateService;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        valueOperator = *(updateRule + variableCollection + 4 * apiNode);
                        exactValidation = *(updateRule + variableCollection + 4 * apiNode + 1);
                        readCategory = *(updateRule + variableCollection + 4 * apiNode + 2);
                        autoMapper = *(updateRule + variableCollection + 4 * apiNode + 3);
                        // All four source bytes are scaled by the mask, as in the four-byte
                        // overloads.
                        if (*(systemBal + firstReason + apiNode) < 255)
                        {
                            valueOperator = (byte)(((uint)(valueOperator * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            exactValidation = (byte)(((uint)(exactValidation * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            readCategory = (byte)(((uint)(readCategory * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            autoMapper = (byte)(((uint)(autoMapper * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                        }
                        if (autoMapper != 0)
                        {
                            playIdentity = *(xMemberAccessors + wrapperEnabled + 3 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1);
                            preferredCollection = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2);
                            // Fixing the destination alpha at 255 makes templateService 0, so each
                            // channel reduces to (min(Sc·255, Dc·Sa) + Dc·(255 − Sa) + 255) >> 8.
                            // When Sa is 255 this is the smaller of the two channels. No alpha is
                            // written because the layout has none.
                            fabricRequest = 255;
                            templateService = (byte)(255 - fabricRequest);
                            directAdapter = (byte)(255 - autoMapper);
                            playIdentity = (byte)(Math.Min((valueOperator * fabricRequest), (playIdentity * autoMapper)) + (valueOperator * templateService) + (playIdentity * directAdapter) + 255 >> 8);
                            tempoLimit = (byte)(Math.Min((exactValidation * fabricRequest), (tempoLimit * autoMapper)) + (exactValidation * templateService) + (tempoLimit * directAdapter) + 255 >> 8);
                            preferredCollection = (byte)(Math.Min((readCategory * fabricRequest), (preferredCollection * autoMapper)) + (readCategory * templateService) + (preferredCollection * directAdapter) + 255 >> 8);
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode) = playIdentity;
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1) = tempoLimit;
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2) = preferredCollection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour version for three-byte pixels: bits 16–23, 8–15 and 0–7 blend into bytes
        /// 0, 1 and 2, and bits 24–31 are the alpha.
        /// </summary>
        internal override unsafe void OpenXmlFile(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            fixed (byte* xMemberAccessors = dataAvailable)
            {
                byte fabricRequest, playIdentity, tempoLimit, preferredCollection, valueOperator, exactValidation, readCategory, autoMapper, templateService, bidirectionalSystem;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    // The colour is unpacked per pixel because the mask scaling overwrites these
                    // locals.
                    if (variableCollection[queryID + apiNode] != 0)
                    {
                        valueOperator = (byte)(((syncObjectCollection >> 16) & 0xFF));
                        exactValidation = (byte)(((syncObjectCollection >> 8) & 0xFF));
                        readCategory = (byte)(((syncObjectCollection) & 0xFF));
                        autoMapper = (byte)(((syncObjectCollection >> 24) & 0xFF));

                        if (variableCollection[queryID + apiNode] < 255)
                        {
                            valueOperator = (byte)(((uint)(valueOperator * variableCollection[queryID + apiNode]) + 255) >> 8);
                            exactValidation = (byte)(((uint)(exactValidation * variableCollection[queryID + apiNode]) + 255) >> 8);
                            readCategory = (byte)(((uint)(readCategory * variableCollection[queryID + apiNode]) + 255) >> 8);
                            autoMapper = (byte)(((uint)(autoMapper * variableCollection[queryID + apiNode]) + 255) >> 8);
                        }
                        if (autoMapper != 0)
                        {
                            playIdentity = *(xMemberAccessors + wrapperEnabled + 3 * apiNode);
                            tempoLimit = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1);
                            preferredCollection = *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2);
                            // The destination is treated as opaque, so the Sc·(255 − Da) term is
                            // always zero.
                            fabricRequest = 255;
                            templateService = (byte)(255 - fabricRequest);
                            bidirectionalSystem = (byte)(255 - autoMapper);
                            playIdentity = (byte)(Math.Min((valueOperator * fabricRequest), (playIdentity * autoMapper)) + (valueOperator * templateService) + (playIdentity * bidirectionalSystem) + 255 >> 8);
                            tempoLimit = (byte)(Math.Min((exactValidation * fabricRequest), (tempoLimit * autoMapper)) + (exactValidation * templateService) + (tempoLimit * bidirectionalSystem) + 255 >> 8);
                            preferredCollection = (byte)(Math.Min((readCategory * fabricRequest), (preferredCollection * autoMapper)) + (readCategory * templateService) + (preferredCollection * bidirectionalSystem) + 255 >> 8);
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode) = playIdentity;
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 1) = tempoLimit;
                            *(xMemberAccessors + wrapperEnabled + 3 * apiNode + 2) = preferredCollection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a one-byte destination from two-byte source pixels (value in byte 0, alpha in
        /// byte 1). The destination counts as opaque through the fixed autoMapper of 255.
        /// </summary>
        internal override unsafe void InsertForm(byte[] dataAvailable, int wrapperEnabled, int timerList, byte[] syncObjectCollection, int variableCollection, byte[] queryID, int firstReason)
        {
            // autoMapper fills the destination-alpha slot in the formula below, so playIdentity is
            // always 0 and the source value enters only through the min term.
            byte autoMapper = 255;
            fixed (byte* xMemberAccessors = dataAvailable, updateRule = syncObjectCollection, systemBal = queryID)
            {
                byte localeContext, exactValidation, domainComponent;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if (*(systemBal + firstReason + apiNode) != 0)
                    {
                        domainComponent = *(updateRule + variableCollection + 2 * apiNode);
                        exactValidation = *(updateRule + variableCollection + 2 * apiNode + 1);
                        // At mask 255 the scaling would leave both bytes unchanged, so it is
                        // skipped.
                        if (*(systemBal + firstReason + apiNode) < 255)
                        {
                            domainComponent = (byte)(((uint)(domainComponent * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                            exactValidation = (byte)(((uint)(exactValidation * *(systemBal + firstReason + apiNode)) + 255) >> 8);
                        }
                        if (exactValidation != 0)
                        {
                            localeContext = *(xMemberAccessors + wrapperEnabled + apiNode);
                            byte playIdentity = (byte)(255 - autoMapper);
                            byte tempoLimit = (byte)(255 - exactValidation);
                            // Result = (min(S·255, D·Sa) + D·(255 − Sa) + 255) >> 8; e.g. S 50, D
                            // 200 and Sa 255 give (50·255 + 255) >> 8 = 50. Sa 0 was already
                            // skipped above.
                            localeContext = (byte)(Math.Min((domainComponent * autoMapper), (localeContext * exactValidation)) + (domainComponent * playIdentity) + (localeContext * tempoLimit) + 255 >> 8);
                            *(xMemberAccessors + wrapperEnabled + apiNode) = localeContext;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed version: bits 8–15 are the alpha and bits 0–7 the value, and the higher bits are
        /// ignored.
        /// </summary>
        internal override unsafe void InsertForm(byte[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection, byte[] variableCollection, int queryID)
        {
            byte autoMapper = 255;
            fixed (byte* xMemberAccessors = dataAvailable)
            {
                byte localeContext, exactValidation, domainComponent;
                for (int apiNode = 0; apiNode < timerList; apiNode++)
                {
                    if (variableCollection[queryID + apiNode] != 0)
                    {
                        // Re-read for each pixel because the mask scaling below overwrites both
                        // locals.
                        exactValidation = (byte)((syncObjectCollection >> 8) & 0xFF);
                        domainComponent = (byte)((syncObjectCollection) & 0xFF);
                        if (variableCollection[queryID + apiNode] < 255)
                        {
                            domainComponent = (byte)(((uint)(domainComponent * variableCollection[queryID + apiNode]) + 255) >> 8);
                            exactValidation = (byte)(((uint)(exactValidation * variableCollection[queryID + apiNode]) + 255) >> 8);
                        }
                        if (exactValidation != 0)
                        {
                            localeContext = *(xMemberAccessors + wrapperEnabled + apiNode);
                            byte playIdentity = (byte)(255 - autoMapper);
                            byte tempoLimit = (byte)(255 - exactValidation);
                            // Same min-based formula as the array overload, with the destination
                            // taken as opaque.
                            localeContext = (byte)(Math.Min((domainComponent * autoMapper), (localeContext * exactValidation)) + (domainComponent * playIdentity) + (localeContext * tempoLimit) + 255 >> 8);
                            *(xMemberAccessors + wrapperEnabled + apiNode) = localeContext;
                        }
                    }
                }
            }
        }
    }
}
