/*
 * Blends a source into a destination with a three-case soft-light curve and writes the result back
 * into the destination array in place. Each of the five overrides walks a run of pixels from given
 * start offsets. It skips a pixel whose mask byte is zero or whose masked source alpha comes to
 * zero, turns channels into fractions of one, and picks one of three curves per colour channel
 * from the source and destination values. Stored colour values are used directly as
 * colour-times-alpha terms, with no division by alpha first. The overrides differ in layout:
 * packed 32-bit ARGB ints, four-byte pixels with alpha last, one packed colour for every pixel, or
 * three-byte destinations that carry no alpha and count as fully opaque.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Keeps no fields, so each call works only on the arrays and offsets passed to it and calls on
    /// separate buffers share no state.
    /// </summary>
    internal class LineStream: StoreTable
    {
        public LineStream()
            : base()
        {

        }

        /// <summary>
        /// Blends packed ARGB source ints into packed ARGB destination ints over totalRequested
        /// pixels. The destination run starts at indicesSegment, the source run at idGraphics and
        /// the mask run at representationBitmaps, and all three advance by one element per pixel.
        /// </summary>
        internal override void ConnectPlugin(int[] sessionBrush, int indicesSegment, int totalRequested, int[] presetsShaders, int idGraphics, byte[] uniquePaths, int representationBitmaps)
        {
            byte currentAccess, operateMs, induceDuplicates, deltaTotals, poolTaskState, mapUpdate, cleanupMemo, roseHover, incomingUid;
            // These doubles hold channel values as fractions from 0 to 1; the names are reused for
            // source and destination terms.
            double firstAggregate, unifiedMerged, opinionBurst, rootTransform, fieldsSustained, statelessExchange, peerIdle, inlineFound;
            for (int yeast = 0; yeast < totalRequested; yeast++)
            {
                // A zero mask byte leaves the destination pixel untouched, with no unpacking,
                // curve work or repacking for it.
                if (uniquePaths[representationBitmaps + yeast] == 0)
                {
                    continue;
                }

                // Source ARGB layout: alpha sits in bits 24–31, followed by the three colour bytes
                // down to bits 0–7.
                currentAccess = (byte)((presetsShaders[idGraphics + yeast] >> 24) & 0xff);
                operateMs = (byte)((presetsShaders[idGraphics + yeast] >> 16) & 0xff);
                induceDuplicates = (byte)((presetsShaders[idGraphics + yeast] >> 8) & 0xff);
                deltaTotals = (byte)(presetsShaders[idGraphics + yeast] & 0xff);
                // Each source byte is multiplied by the mask and divided by 65025 (255 × 255), so
                // the fraction already carries the mask. For example, colour 255 under mask 128
                // gives 255·128/65025 ≈ 0.502.
                peerIdle = (double)operateMs * uniquePaths[representationBitmaps + yeast] / 65025;
                inlineFound = (double)induceDuplicates * uniquePaths[representationBitmaps + yeast] / 65025;
                statelessExchange = (double)deltaTotals * uniquePaths[representationBitmaps + yeast] / 65025;
                fieldsSustained = (double)currentAccess * uniquePaths[representationBitmaps + yeast] / 65025;

                // Pixels whose masked source alpha is zero are left as they are. The curves below
                // compare each source channel against this alpha.
                if (fieldsSustained <= 0)
                {
                    continue;
                }

                // The destination is unpacked the same way, and its colour fractions are taken as
                // they stand as the colour terms Dc of the curves.
                poolTaskState = (byte)((sessionBrush[indicesSegment + yeast] >> 24) & 0xff);
                mapUpdate = (byte)((sessionBrush[indicesSegment + yeast] >> 16) & 0xff);
                cleanupMemo = (byte)((sessionBrush[indicesSegment + yeast] >> 8) & 0xff);
                roseHover = (byte)(sessionBrush[indicesSegment + yeast] & 0xff);
                firstAggregate = (double)mapUpdate / 255;
                unifiedMerged = (double)cleanupMemo / 255;
                opinionBurst = (double)roseHover / 255;
                // A destination alpha of zero is raised to 1 before dividing by 255. Da then
                // becomes 1/255 ≈ 0.0039 rather than 0, so the ratios Dc/Da below never divide by
                // zero.
                incomingUid = (byte)(poolTaskState == 0 ? 1 : poolTaskState);
                rootTransform = incomingUid / 255d;

                // The source alpha byte is scaled by the mask with (a·m + 255) >> 8, an integer
                // approximation of a·m/255. For a = 255 and m = 128 this gives 32895 >> 8 = 128.
                // At a full mask of 255 the formula would return a unchanged, so the step is
                // skipped.
                if (uniquePaths[representationBitmaps + yeast] < 255)
                {
                    currentAccess = (byte)((currentAccess * uniquePaths[representationBitmaps + yeast] + 255) >> 8);
                }

                // This first case is chosen when twice the source channel is below the source
                // alpha, which makes 2Sc − Sa negative. The destination channel is scaled by Sa
                // plus (1 − Dc/Da)·(2Sc − Sa), a reduction. Then the source part outside the
                // destination, Sc·(1 − Da), and the destination part outside the source, Dc·(1 −
                // Sa), are added.
                if (2 * peerIdle < fieldsSustained)
                {
                    firstAggregate = firstAggregate * (fieldsSustained + ((1 - firstAggregate / rootTransform) * (2 * peerIdle - fieldsSustained))) + peerIdle * (1 - rootTransform) + firstAggregate * (1 - fieldsSustained);
                }
                else if (8 * firstAggregate <= rootTransform)
                {
                    firstAggregate = firstAggregate * (fieldsSustained + ((1 - firstAggregate / rootTransform) * (2 * peerIdle - fieldsSustained) * (3 - (8 * firstAggregate / rootTransform)))) + peerIdle * (1 - rootTransform) + firstAggregate * (1 - fieldsSustained);
                }
                else
                {
                    firstAggregate = firstAggregate * fieldsSustained + ((Math.Sqrt(firstAggregate / rootTransform) * rootTransform - firstAggregate) * (2 * peerIdle - fieldsSustained)) + peerIdle * (1 - rootTransform) + firstAggregate * (1 - fieldsSustained);
                }

                // The second colour channel repeats the same three-way choice with its own source
                // and destination values. The alpha terms Sa and Da are shared by all three
                // channels.
                if (2 * inlineFound < fieldsSustained)
                {
                    unifiedMerged = unifiedMerged * (fieldsSustained + ((1 - unifiedMerged / rootTransform) * (2 * inlineFound - fieldsSustained))) + inlineFound * (1 - rootTransform) + unifiedMerged * (1 - fieldsSustained);
                }
                else if (8 * unifiedMerged <= rootTransform)
                {
                    unifiedMerged = unifiedMerged * (fieldsSustained + ((1 - unifiedMerged / rootTransform) * (2 * inlineFound - fieldsSustained) * (3 - (8 * unifiedMerged / rootTransform)))) + inlineFound * (1 - rootTransform) + unifiedMerged * (1 - fieldsSustained);
                }
                else
                {
                    unifiedMerged = unifiedMerged * fieldsSustained + ((Math.Sqrt(unifiedMerged / rootTransform) * rootTransform - unifiedMerged) * (2 * inlineFound - fieldsSustained)) + inlineFound * (1 - rootTransform) + unifiedMerged * (1 - fieldsSustained);
                }

                // The third colour channel follows the same rule again. Each channel picks its
                // case on its own, so one pixel can mix cases.
                if (2 * statelessExchange < fieldsSustained)
                {
                    opinionBurst = opinionBurst * (fieldsSustained + ((1 - opinionBurst / rootTransform) * (2 * statelessExchange - fieldsSustained))) + statelessExchange * (1 - rootTransform) + opinionBurst * (1 - fieldsSustained);
                }
                else if (8 * opinionBurst <= rootTransform)
                {
                    opinionBurst = opinionBurst * (fieldsSustained + ((1 - opinionBurst / rootTransform) * (2 * statelessExchange - fieldsSustained) * (3 - (8 * opinionBurst / rootTransform)))) + statelessExchange * (1 - rootTransform) + opinionBurst * (1 - fieldsSustained);
                }
                else
                {
                    opinionBurst = opinionBurst * fieldsSustained + ((Math.Sqrt(opinionBurst / rootTransform) * rootTransform - opinionBurst) * (2 * statelessExchange - fieldsSustained)) + statelessExchange * (1 - rootTransform) + opinionBurst * (1 - fieldsSustained);
                }

                // Fractions return to bytes by scaling by 255 and adding 0.5 before the truncating
                // cast, which rounds to nearest. For example, 0.502 becomes 128.
                mapUpdate = (byte)(firstAggregate * 255 + 0.5);
                cleanupMemo = (byte)(unifiedMerged * 255 + 0.5);
                roseHover = (byte)(opinionBurst * 255 + 0.5);
                // The result alpha is the union a + b − ((a·b + 255) >> 8) of the masked source
                // alpha and the destination alpha. Two alphas of 128 give 256 − 64 = 192, and a
                // destination alpha of 0 leaves exactly the source alpha.
                poolTaskState = (byte)((currentAccess + poolTaskState) - ((currentAccess * poolTaskState + 0xff) >> 8));
                
                // The result is repacked in the same ARGB bit layout. An alpha of 128 or more sets
                // the sign bit of the int, which the & 0xff after each shift strips again on the
                // next read.
                sessionBrush[indicesSegment + yeast] = (poolTaskState << 24) + (mapUpdate << 16) + (cleanupMemo << 8) + roseHover;
            }
        }

        /// <summary>
        /// Applies the same blend, with one packed ARGB colour, sessionBrush, standing in for the
        /// whole source run. The destination ints start at humanTrackers and the mask bytes at
        /// macrosManipulator, for mongodbSigned pixels.
        /// </summary>
        internal override void ConnectPlugin(int[] presetsShaders, int humanTrackers, int mongodbSigned, int sessionBrush, byte[] automaticQueues, int macrosManipulator)
        {
            byte firstAdd, detailsReplaced, operateMs, rootTransform, induceDuplicates, incomingUid, deltaTotals, poolTaskState, scaledAlpha;
            double handleLink, nestablePath, fieldsSustained, statelessExchange, versionGinger, peerIdle, inlineFound, currentAccess, collectionCall;

            // The colour is unpacked once, outside the loop, because only the mask changes from
            // pixel to pixel.
            detailsReplaced = (byte)((sessionBrush >> 24) & 0xff);
            operateMs = (byte)((sessionBrush >> 16) & 0xff);
            incomingUid = (byte)((sessionBrush >> 8) & 0xff);
            rootTransform = (byte)(sessionBrush & 0xff);

            for (int yeast = 0; yeast < mongodbSigned; yeast++)
            {
                if (automaticQueues[macrosManipulator + yeast] == 0)
                {
                    continue;
                }

                // The source fractions are rebuilt for each pixel from the fixed colour bytes and
                // that pixel's mask, so they never build on the previous pixel's values.
                statelessExchange = (double)operateMs * automaticQueues[macrosManipulator + yeast] / 65025;
                versionGinger = (double)incomingUid * automaticQueues[macrosManipulator + yeast] / 65025;
                peerIdle = (double)rootTransform * automaticQueues[macrosManipulator + yeast] / 65025;
                inlineFound = (double)detailsReplaced * automaticQueues[macrosManipulator + yeast] / 65025;

                // If the fixed colour has alpha 0, this check skips every pixel.
                if (inlineFound <= 0)
                {
                    continue;
                }

                // The destination comes from presetsShaders with the ARGB layout of the first
                // overload. Its alpha byte is raised to at least 1 before the division, as there.
                firstAdd = (byte)((presetsShaders[humanTrackers + yeast] >> 24) & 0xff);
                induceDuplicates = (byte)((presetsShaders[humanTrackers + yeast] >> 16) & 0xff);
                deltaTotals = (byte)((presetsShaders[humanTrackers + yeast] >> 8) & 0xff);
                poolTaskState = (byte)(presetsShaders[humanTrackers + yeast] & 0xff);
                handleLink = (double)induceDuplicates / 255;
                nestablePath = (double)deltaTotals / 255;
                fieldsSustained = (double)poolTaskState / 255;
                currentAccess = (byte)(firstAdd == 0 ? 1 : firstAdd);
                collectionCall = currentAccess / 255d;

                // scaledAlpha starts from the unscaled colour alpha and is reduced only under a
                // partial mask. This keeps detailsReplaced unchanged for the pixels that follow.
                scaledAlpha = detailsReplaced;
                if (automaticQueues[macrosManipulator + yeast] < 255)
                {
                    scaledAlpha = (byte)((detailsReplaced * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                }

                // The three channel curves match those of the ARGB overload, with the fixed
                // colour's masked fractions as the source terms.
                if (2 * statelessExchange < inlineFound)
                {
                    handleLink = handleLink * (inlineFound + ((1 - handleLink / collectionCall) * (2 * statelessExchange - inlineFound))) + statelessExchange * (1 - collectionCall) + handleLink * (1 - inlineFound);
                }
                else if (8 * handleLink <= collectionCall)
                {
                    handleLink = handleLink * (inlineFound + ((1 - handleLink / collectionCall) * (2 * statelessExchange - inlineFound) * (3 - (8 * handleLink / collectionCall)))) + statelessExchange * (1 - collectionCall) + handleLink * (1 - inlineFound);
                }
                else
                {
                    handleLink = handleLink * inlineFound + ((Math.Sqrt(handleLink / collectionCall) * collectionCall - handleLink) * (2 * statelessExchange - inlineFound)) + statelessExchange * (1 - collectionCall) + handleLink * (1 - inlineFound);
                }

                if (2 * versionGinger < inlineFound)
                {
                    nestablePath = nestablePath * (inlineFound + ((1 - nestablePath / collectionCall) * (2 * versionGinger - inlineFound))) + versionGinger * (1 - collectionCall) + nestablePath * (1 - inlineFound);
                }
                else if (8 * nestablePath <= collectionCall)
                {
                    nestablePath = nestablePath * (inlineFound + ((1 - nestablePath / collectionCall) * (2 * versionGinger - inlineFound) * (3 - (8 * nestablePath / collectionCall)))) + versionGinger * (1 - collectionCall) + nestablePath * (1 - inlineFound);
                }
                else
                {
                    nestablePath = nestablePath * inlineFound + ((Math.Sqrt(nestablePath / collectionCall) * collectionCall - nestablePath) * (2 * versionGinger - inlineFound)) + versionGinger * (1 - collectionCall) + nestablePath * (1 - inlineFound);
                }

                if (2 * peerIdle < inlineFound)
                {
                    fieldsSustained = fieldsSustained * (inlineFound + ((1 - fieldsSustained / collectionCall) * (2 * peerIdle - inlineFound))) + peerIdle * (1 - collectionCall) + fieldsSustained * (1 - inlineFound);
                }
                else if (8 * fieldsSustained <= collectionCall)
                {
                    fieldsSustained = fieldsSustained * (inlineFound + ((1 - fieldsSustained / collectionCall) * (2 * peerIdle - inlineFound) * (3 - (8 * fieldsSustained / collectionCall)))) + peerIdle * (1 - collectionCall) + fieldsSustained * (1 - inlineFound);
                }
                else
                {
                    fieldsSustained = fieldsSustained * inlineFound + ((Math.Sqrt(fieldsSustained / collectionCall) * collectionCall - fieldsSustained) * (2 * peerIdle - inlineFound)) + peerIdle * (1 - collectionCall) + fieldsSustained * (1 - inlineFound);
                }

                // Rounds to nearest, as in the first overload.
                induceDuplicates = (byte)(handleLink * 255 + 0.5);
                deltaTotals = (byte)(nestablePath * 255 + 0.5);
                poolTaskState = (byte)(fieldsSustained * 255 + 0.5);
                // The alpha union uses the destination alpha as read, not the value raised to 1
                // for the division.
                firstAdd = (byte)((scaledAlpha + firstAdd) - ((scaledAlpha * firstAdd + 0xff) >> 8));

                // Writes the pixel back in place in the ARGB layout it was read from.
                presetsShaders[humanTrackers + yeast] = (firstAdd << 24) + (induceDuplicates << 16) + (deltaTotals << 8) + poolTaskState;
            }
        }

        /// <summary>
        /// Works on four-byte pixels in byte arrays: the destination starts at signageContent, the
        /// source at describeInspect and the mask at tokenUpdate. Pixel i sits at offset + 4i
        /// (yeast &lt;&lt; 2), with three colour bytes at +0, +1 and +2 and alpha at +3.
        /// </summary>
        internal override void ConnectPlugin(byte[] fatigueHash, int signageContent, int truenessObserve, byte[] inlineExpanded, int describeInspect, byte[] asyncGranted, int tokenUpdate)
        {
            byte cleanupMemo, maximumMixin, indexMoved, mapUpdate, inputState, poolTaskState, startHashed, roseHover;
            double handleLink, firstAdd, nestablePath, fieldsSustained, statelessExchange, versionGinger, peerIdle, inlineFound, backdropAlpha;
            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (asyncGranted[tokenUpdate + yeast] == 0)
                {
                    continue;
                }

                // Source alpha is read from +3. Colour bytes +0, +1 and +2 pair with destination
                // bytes at the same positions, so only the channel order of the two buffers has to
                // agree.
                poolTaskState = inlineExpanded[describeInspect + (yeast << 2) + 3];
                inputState = inlineExpanded[describeInspect + (yeast << 2)];
                mapUpdate = inlineExpanded[describeInspect + (yeast << 2) + 1];
                roseHover = inlineExpanded[describeInspect + (yeast << 2) + 2];
                // As in the int overloads, each source byte times the mask over 65025 gives a
                // fraction that already carries the mask.
                statelessExchange = (double)inputState * asyncGranted[tokenUpdate + yeast] / 65025;
                versionGinger = (double)mapUpdate * asyncGranted[tokenUpdate + yeast] / 65025;
                peerIdle = (double)roseHover * asyncGranted[tokenUpdate + yeast] / 65025;
                inlineFound = (double)poolTaskState * asyncGranted[tokenUpdate + yeast] / 65025;

                if (inlineFound <= 0)
                {
                    continue;
                }

                // Destination bytes are read with the same layout as the source, alpha at +3.
                cleanupMemo = fatigueHash[signageContent + (yeast << 2) + 3];
                maximumMixin = fatigueHash[signageContent + (yeast << 2)];
                indexMoved = fatigueHash[signageContent + (yeast << 2) + 1];
                startHashed = fatigueHash[signageContent + (yeast << 2) + 2];
                handleLink = (double)maximumMixin / 255;
                nestablePath = (double)indexMoved / 255;
                fieldsSustained = (double)startHashed / 255;
                // A destination alpha of 0 is raised to 1 before the division, so backdropAlpha is
                // at least 1/255.
                firstAdd = (byte)(cleanupMemo == 0 ? 1 : cleanupMemo);
                backdropAlpha = firstAdd / 255d;

                // The source alpha byte is reduced by the mask after its fraction was taken. The
                // fraction and the byte then each carry the mask exactly once.
                if (asyncGranted[tokenUpdate + yeast] < 255)
                {
                    poolTaskState = (byte)((poolTaskState * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                }

                // Each channel chooses among the same three curves as the int overloads, with
                // backdropAlpha as Da and inlineFound as Sa.
                if (2 * statelessExchange < inlineFound)
                {
                    handleLink = handleLink * (inlineFound + ((1 - handleLink / backdropAlpha) * (2 * statelessExchange - inlineFound))) + statelessExchange * (1 - backdropAlpha) + handleLink * (1 - inlineFound);
                }
                else if (8 * handleLink <= backdropAlpha)
                {
                    handleLink = handleLink * (inlineFound + ((1 - handleLink / backdropAlpha) * (2 * statelessExchange - inlineFound) * (3 - (8 * handleLink / backdropAlpha)))) + statelessExchange * (1 - backdropAlpha) + handleLink * (1 - inlineFound);
                }
                else
                {
                    handleLink = handleLink * inlineFound + ((Math.Sqrt(handleLink / backdropAlpha) * backdropAlpha - handleLink) * (2 * statelessExchange - inlineFound)) + statelessExchange * (1 - backdropAlpha) + handleLink * (1 - inlineFound);
                }

                if (2 * versionGinger < inlineFound)
                {
                    nestablePath = nestablePath * (inlineFound + ((1 - nestablePath / backdropAlpha) * (2 * versionGinger - inlineFound))) + versionGinger * (1 - backdropAlpha) + nestablePath * (1 - inlineFound);
                }
                else if (8 * nestablePath <= backdropAlpha)
                {
                    nestablePath = nestablePath * (inlineFound + ((1 - nestablePath / backdropAlpha) * (2 * versionGinger - inlineFound) * (3 - (8 * nestablePath / backdropAlpha)))) + versionGinger * (1 - backdropAlpha) + nestablePath * (1 - inlineFound);
                }
                else
                {
                    nestablePath = nestablePath * inlineFound + ((Math.Sqrt(nestablePath / backdropAlpha) * backdropAlpha - nestablePath) * (2 * versionGinger - inlineFound)) + versionGinger * (1 - backdropAlpha) + nestablePath * (1 - inlineFound);
                }

                if (2 * peerIdle < inlineFound)
                {
                    fieldsSustained = fieldsSustained * (inlineFound + ((1 - fieldsSustained / backdropAlpha) * (2 * peerIdle - inlineFound))) + peerIdle * (1 - backdropAlpha) + fieldsSustained * (1 - inlineFound);
                }
                else if (8 * fieldsSustained <= backdropAlpha)
                {
                    fieldsSustained = fieldsSustained * (inlineFound + ((1 - fieldsSustained / backdropAlpha) * (2 * peerIdle - inlineFound) * (3 - (8 * fieldsSustained / backdropAlpha)))) + peerIdle * (1 - backdropAlpha) + fieldsSustained * (1 - inlineFound);
                }
                else
                {
                    fieldsSustained = fieldsSustained * inlineFound + ((Math.Sqrt(fieldsSustained / backdropAlpha) * backdropAlpha - fieldsSustained) * (2 * peerIdle - inlineFound)) + peerIdle * (1 - backdropAlpha) + fieldsSustained * (1 - inlineFound);
                }

                // Rounds to nearest before the bytes are stored.
                maximumMixin = (byte)(handleLink * 255 + 0.5);
                indexMoved = (byte)(nestablePath * 255 + 0.5);
                startHashed = (byte)(fieldsSustained * 255 + 0.5);
                // The union uses the destination alpha as read, so a fully transparent destination
                // ends up with exactly the masked source alpha.
                cleanupMemo = (byte)((poolTaskState + cleanupMemo) - ((poolTaskState * cleanupMemo + 0xff) >> 8));

                // All four bytes of the pixel are written back in place.
                fatigueHash[signageContent + (yeast << 2)] = maximumMixin;
                fatigueHash[signageContent + (yeast << 2) + 1] = indexMoved;
                fatigueHash[signageContent + (yeast << 2) + 2] = startHashed;
                fatigueHash[signageContent + (yeast << 2) + 3] = cleanupMemo;
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into four-byte destination pixels. Bits 16–23 of the
        /// colour pair with byte +0 of each pixel, bits 8–15 with +1, bits 0–7 with +2, and bits
        /// 24–31 with the alpha byte +3.
        /// </summary>
        internal override void ConnectPlugin(byte[] fatigueHash, int signageContent, int truenessObserve, int sessionBrush, byte[] automaticQueues, int macrosManipulator)
        {
            byte cleanupMemo, indexMoved, actionableScores, deltaTotals, startHashed, firstAggregate, roseHover, rootTransform, scaledAlpha;
            double handleLink, firstAdd, nestablePath, fieldsSustained, statelessExchange, versionGinger, peerIdle, inlineFound, backdropAlpha;

            // The colour bytes are unpacked once, since only the mask varies across the run.
            cleanupMemo = (byte)((sessionBrush >> 24) & 0xff);
            indexMoved = (byte)((sessionBrush >> 16) & 0xff);
            roseHover = (byte)((sessionBrush >> 8) & 0xff);
            deltaTotals = (byte)(sessionBrush & 0xff);

            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (automaticQueues[macrosManipulator + yeast] == 0)
                {
                    continue;
                }

                nestablePath = (double)indexMoved * automaticQueues[macrosManipulator + yeast] / 65025;
                fieldsSustained = (double)roseHover * automaticQueues[macrosManipulator + yeast] / 65025;
                statelessExchange = (double)deltaTotals * automaticQueues[macrosManipulator + yeast] / 65025;
                versionGinger = (double)cleanupMemo * automaticQueues[macrosManipulator + yeast] / 65025;

                // Skips every pixel when the colour's alpha is zero, and otherwise pixels whose
                // mask is too small to leave a positive alpha term.
                if (versionGinger <= 0)
                {
                    continue;
                }

                rootTransform = fatigueHash[signageContent + (yeast << 2) + 3];
                startHashed = fatigueHash[signageContent + (yeast << 2)];
                actionableScores = fatigueHash[signageContent + (yeast << 2) + 1];
                firstAggregate = fatigueHash[signageContent + (yeast << 2) + 2];
                handleLink = (double)startHashed / 255;
                firstAdd = (double)actionableScores / 255;
                peerIdle = (double)firstAggregate / 255;
                // The destination alpha is raised to at least 1 before dividing by 255, so the
                // Dc/Da ratios stay finite.
                inlineFound = (byte)(rootTransform == 0 ? 1 : rootTransform);
                backdropAlpha = inlineFound / 255d;

                // scaledAlpha keeps the constant colour alpha untouched across iterations and
                // carries the mask only for this pixel.
                scaledAlpha = cleanupMemo;
                if (automaticQueues[macrosManipulator + yeast] < 255)
                {
                    scaledAlpha = (byte)((cleanupMemo * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                }

                // These are the same three curves per channel, with versionGinger as Sa and
                // backdropAlpha as Da.
                if (2 * nestablePath < versionGinger)
                {
                    handleLink = handleLink * (versionGinger + ((1 - handleLink / backdropAlpha) * (2 * nestablePath - versionGinger))) + nestablePath * (1 - backdropAlpha) + handleLink * (1 - versionGinger);
                }
                else if (8 * handleLink <= backdropAlpha)
                {
                    handleLink = handleLink * (versionGinger + ((1 - handleLink / backdropAlpha) * (2 * nestablePath - versionGinger) * (3 - (8 * handleLink / backdropAlpha)))) + nestablePath * (1 - backdropAlpha) + handleLink * (1 - versionGinger);
                }
                else
                {
                    handleLink = handleLink * versionGinger + ((Math.Sqrt(handleLink / backdropAlpha) * backdropAlpha - handleLink) * (2 * nestablePath - versionGinger)) + nestablePath * (1 - backdropAlpha) + handleLink * (1 - versionGinger);
                }

                if (2 * fieldsSustained < versionGinger)
                {
                    firstAdd = firstAdd * (versionGinger + ((1 - firstAdd / backdropAlpha) * (2 * fieldsSustained - versionGinger))) + fieldsSustained * (1 - backdropAlpha) + firstAdd * (1 - versionGinger);
                }
                else if (8 * firstAdd <= backdropAlpha)
                {
                    firstAdd = firstAdd * (versionGinger + ((1 - firstAdd / backdropAlpha) * (2 * fieldsSustained - versionGinger) * (3 - (8 * firstAdd / backdropAlpha)))) + fieldsSustained * (1 - backdropAlpha) + firstAdd * (1 - versionGinger);
                }
                else
                {
                    firstAdd = firstAdd * versionGinger + ((Math.Sqrt(firstAdd / backdropAlpha) * backdropAlpha - firstAdd) * (2 * fieldsSustained - versionGinger)) + fieldsSustained * (1 - backdropAlpha) + firstAdd * (1 - versionGinger);
                }

                if (2 * statelessExchange < versionGinger)
                {
                    peerIdle = peerIdle * (versionGinger + ((1 - peerIdle / backdropAlpha) * (2 * statelessExchange - versionGinger))) + statelessExchange * (1 - backdropAlpha) + peerIdle * (1 - versionGinger);
                }
                else if (8 * peerIdle <= backdropAlpha)
                {
                    peerIdle = peerIdle * (versionGinger + ((1 - peerIdle / backdropAlpha) * (2 * statelessExchange - versionGinger) * (3 - (8 * peerIdle / backdropAlpha)))) + statelessExchange * (1 - backdropAlpha) + peerIdle * (1 - versionGinger);
                }
                else
                {
                    peerIdle = peerIdle * versionGinger + ((Math.Sqrt(peerIdle / backdropAlpha) * backdropAlpha - peerIdle) * (2 * statelessExchange - versionGinger)) + statelessExchange * (1 - backdropAlpha) + peerIdle * (1 - versionGinger);
                }

                startHashed = (byte)(handleLink * 255 + 0.5);
                actionableScores = (byte)(firstAdd * 255 + 0.5);
                firstAggregate = (byte)(peerIdle * 255 + 0.5);
                // The union uses the unraised destination alpha, matching the other four-byte
                // overload.
                rootTransform = (byte)((scaledAlpha + rootTransform) - ((scaledAlpha * rootTransform + 0xff) >> 8));

                fatigueHash[signageContent + (yeast << 2)] = startHashed;
                fatigueHash[signageContent + (yeast << 2) + 1] = actionableScores;
                fatigueHash[signageContent + (yeast << 2) + 2] = firstAggregate;
                fatigueHash[signageContent + (yeast << 2) + 3] = rootTransform;
            }
        }

        /// <summary>
        /// Handles destinations of three bytes per pixel (offset + 3i) that carry no alpha. Da is
        /// fixed at 1 through opaque = 255, so the Sc·(1 − Da) terms vanish and Dc/Da is just Dc.
        /// Source pixels are still four bytes with alpha at +3, and no alpha is written back.
        /// </summary>
        internal override void CheckLine(byte[] fatigueHash, int signageContent, int truenessObserve, byte[] inlineExpanded, int describeInspect, byte[] asyncGranted, int tokenUpdate)
        {
            byte cleanupMemo, maximumMixin, indexMoved, mapUpdate, inputState, poolTaskState, roseHover;
            double handleLink, firstAdd, nestablePath, fieldsSustained, statelessExchange, versionGinger, peerIdle, inlineFound, backdropAlpha;
            byte opaque = 255;
            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (asyncGranted[tokenUpdate + yeast] == 0)
                {
                    continue;
                }

                // The source layout matches the four-byte overload: colour at +0, +1 and +2 and
                // alpha at +3.
                poolTaskState = inlineExpanded[describeInspect + (yeast << 2) + 3];
                inputState = inlineExpanded[describeInspect + (yeast << 2)];
                mapUpdate = inlineExpanded[describeInspect + (yeast << 2) + 1];
                roseHover = inlineExpanded[describeInspect + (yeast << 2) + 2];
                statelessExchange = (double)inputState * asyncGranted[tokenUpdate + yeast] / 65025;
                versionGinger = (double)mapUpdate * asyncGranted[tokenUpdate + yeast] / 65025;
                peerIdle = (double)roseHover * asyncGranted[tokenUpdate + yeast] / 65025;
                inlineFound = (double)poolTaskState * asyncGranted[tokenUpdate + yeast] / 65025;

                if (inlineFound <= 0)
                {
                    continue;
                }

                // The destination byte at position 3i + k pairs with source byte 4i + k for k from
                // 0 to 2.
                cleanupMemo = fatigueHash[signageContent + (yeast * 3)];
                maximumMixin = fatigueHash[signageContent + (yeast * 3) + 1];
                indexMoved = fatigueHash[signageContent + (yeast * 3) + 2];
                handleLink = (double)cleanupMemo / 255;
                nestablePath = (double)maximumMixin / 255;
                fieldsSustained = (double)indexMoved / 255;
                // opaque is 255, so backdropAlpha comes out as 255/255 = 1.
                firstAdd = (byte)(opaque == 0 ? 1 : opaque);
                backdropAlpha = firstAdd / 255d;

                // With Da = 1, the first case reduces to Dc·(Sa + (1 − Dc)·(2Sc − Sa)) + Dc·(1 −
                // Sa).
                if (2 * statelessExchange < inlineFound)
                {
                    handleLink = handleLink * (inlineFound + ((1 - handleLink / backdropAlpha) * (2 * statelessExchange - inlineFound))) + statelessExchange * (1 - backdropAlpha) + handleLink * (1 - inlineFound);
                }
                else if (8 * handleLink <= backdropAlpha)
                {
                    handleLink = handleLink * (inlineFound + ((1 - handleLink / backdropAlpha) * (2 * statelessExchange - inlineFound) * (3 - (8 * handleLink / backdropAlpha)))) + statelessExchange * (1 - backdropAlpha) + handleLink * (1 - inlineFound);
                }
                else
                {
                    handleLink = handleLink * inlineFound + ((Math.Sqrt(handleLink / backdropAlpha) * backdropAlpha - handleLink) * (2 * statelessExchange - inlineFound)) + statelessExchange * (1 - backdropAlpha) + handleLink * (1 - inlineFound);
                }

                if (2 * versionGinger < inlineFound)
                {
                    nestablePath = nestablePath * (inlineFound + ((1 - nestablePath / backdropAlpha) * (2 * versionGinger - inlineFound))) + versionGinger * (1 - backdropAlpha) + nestablePath * (1 - inlineFound);
                }
                else if (8 * nestablePath <= backdropAlpha)
                {
                    nestablePath = nestablePath * (inlineFound + ((1 - nestablePath / backdropAlpha) * (2 * versionGinger - inlineFound) * (3 - (8 * nestablePath / backdropAlpha)))) + versionGinger * (1 - backdropAlpha) + nestablePath * (1 - inlineFound);
                }
                else
                {
                    nestablePath = nestablePath * inlineFound + ((Math.Sqrt(nestablePath / backdropAlpha) * backdropAlpha - nestablePath) * (2 * versionGinger - inlineFound)) + versionGinger * (1 - backdropAlpha) + nestablePath * (1 - inlineFound);
                }

                if (2 * peerIdle < inlineFound)
                {
                    fieldsSustained = fieldsSustained * (inlineFound + ((1 - fieldsSustained / backdropAlpha) * (2 * peerIdle - inlineFound))) + peerIdle * (1 - backdropAlpha) + fieldsSustained * (1 - inlineFound);
                }
                else if (8 * fieldsSustained <= backdropAlpha)
                {
                    fieldsSustained = fieldsSustained * (inlineFound + ((1 - fieldsSustained / backdropAlpha) * (2 * peerIdle - inlineFound) * (3 - (8 * fieldsSustained / backdropAlpha)))) + peerIdle * (1 - backdropAlpha) + fieldsSustained * (1 - inlineFound);
                }
                else
                {
                    fieldsSustained = fieldsSustained * inlineFound + ((Math.Sqrt(fieldsSustained / backdropAlpha) * backdropAlpha - fieldsSustained) * (2 * peerIdle - inlineFound)) + peerIdle * (1 - backdropAlpha) + fieldsSustained * (1 - inlineFound);
                }

                // Only the three colour bytes are rounded and stored; the masked source alpha is
                // never turned back into a byte here.
                cleanupMemo = (byte)(handleLink * 255 + 0.5);
                maximumMixin = (byte)(nestablePath * 255 + 0.5);
                indexMoved = (byte)(fieldsSustained * 255 + 0.5);

                fatigueHash[signageContent + (yeast * 3)] = cleanupMemo;
                fatigueHash[signageContent + (yeast * 3) + 1] = maximumMixin;
                fatigueHash[signageContent + (yeast * 3) + 2] = indexMoved;
            }
        }
    }
}
