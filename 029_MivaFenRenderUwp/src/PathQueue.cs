/*
 * Composites a source onto a destination in 8-bit integer arithmetic. Both sides are premultiplied
 * by their alpha, and each channel pair is combined with the screen formula a + b − ab/255. Where
 * the destination keeps an alpha, the colour is then divided back by the new alpha. Every loop
 * skips a pixel whose mask byte is zero, scales the source by a partial mask, and skips again when
 * the masked source alpha byte is zero. ConnectPlugin writes ARGB ints or four-byte pixels, from a
 * source array or one packed colour; CheckLine writes opaque three-byte pixels; Disable writes one
 * byte per pixel.
 */
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields, so each override works only on the arrays and offsets it receives and
    /// writes its result in place.
    /// </summary>
    internal class PathQueue: StoreTable
    {
        public PathQueue()
            : base()
        {
            
        }

        /// <summary>
        /// ARGB ints in both buffers: the destination run starts at indicesSegment, the source at
        /// idGraphics and the mask at representationBitmaps, for totalRequested pixels.
        /// </summary>
        internal override void ConnectPlugin(int[] sessionBrush, int indicesSegment, int totalRequested, int[] presetsShaders, int idGraphics, byte[] uniquePaths, int representationBitmaps)
        {
            byte cleanupMemo, maximumMixin, indexMoved, mapUpdate, actionableScores, inputState, deltaTotals, poolTaskState, startHashed, unifiedMerged, firstAggregate, roseHover;
            for (int yeast = 0; yeast < totalRequested; yeast++)
            {
                if (uniquePaths[representationBitmaps + yeast] == 0)
                {
                    continue;
                }

                startHashed = (byte)((presetsShaders[idGraphics + yeast] >> 24) & 0xff);
                indexMoved = (byte)((presetsShaders[idGraphics + yeast] >> 16) & 0xff);
                maximumMixin = (byte)((presetsShaders[idGraphics + yeast] >> 8) & 0xff);
                cleanupMemo = (byte)(presetsShaders[idGraphics + yeast] & 0xff);

                // A partial mask scales all four source bytes, alpha included, with (x·m + 255) >>
                // 8, an integer approximation of x·m/255. For example, 200 under mask 128 gives
                // (25600 + 255) >> 8 = 100.
                if (uniquePaths[representationBitmaps + yeast] < 255)
                {
                    indexMoved = (byte)((indexMoved * uniquePaths[representationBitmaps + yeast] + 255) >> 8);
                    maximumMixin = (byte)((maximumMixin * uniquePaths[representationBitmaps + yeast] + 255) >> 8);
                    cleanupMemo = (byte)((cleanupMemo * uniquePaths[representationBitmaps + yeast] + 255) >> 8);
                    startHashed = (byte)((startHashed * uniquePaths[representationBitmaps + yeast] + 255) >> 8);
                }

                // Skipping a zero alpha here also keeps the division below from meeting a blended
                // alpha of zero when the destination is transparent as well.
                if (startHashed == 0)
                {
                    continue;
                }

                // Source colour is premultiplied by its masked alpha with the same rounding
                // formula.
                unifiedMerged = (byte)((indexMoved * startHashed + 255) >> 8);
                actionableScores = (byte)((maximumMixin * startHashed + 255) >> 8);
                inputState = (byte)((cleanupMemo * startHashed + 255) >> 8);
                firstAggregate = (byte)((sessionBrush[indicesSegment + yeast] >> 24) & 0xff);
                deltaTotals = (byte)((sessionBrush[indicesSegment + yeast] >> 16) & 0xff);
                poolTaskState = (byte)((sessionBrush[indicesSegment + yeast] >> 8) & 0xff);
                roseHover = (byte)(sessionBrush[indicesSegment + yeast] & 0xff);

                // Destination colour is premultiplied by its own alpha.
                maximumMixin = (byte)((deltaTotals * firstAggregate + 255) >> 8);
                mapUpdate = (byte)((poolTaskState * firstAggregate + 255) >> 8);
                cleanupMemo = (byte)((roseHover * firstAggregate + 255) >> 8);

                // Each premultiplied colour pair, and the two alphas, are joined with a + b −
                // ((a·b + 255) >> 8). A source colour of 255 at alpha 128 premultiplies to 128.
                // Screened with black, it stays 128, and the alphas 128 and 128 give 256 − 64 =
                // 192.
                deltaTotals = (byte)(unifiedMerged + maximumMixin - ((unifiedMerged * maximumMixin + 255) >> 8));
                poolTaskState = (byte)(actionableScores + mapUpdate - ((actionableScores * mapUpdate + 255) >> 8));
                roseHover = (byte)(inputState + cleanupMemo - ((inputState * cleanupMemo + 255) >> 8));
                // The new alpha is never below the masked source alpha, which is nonzero here, so
                // the divisions below never divide by zero.
                firstAggregate = (byte)(startHashed + firstAggregate - ((startHashed * firstAggregate + 255) >> 8));
                // Colour returns to non-premultiplied form as c·255 / alpha, capped at 255.
                // Continuing the example, 128·255 / 192 = 170, so the pixel becomes colour 170 at
                // alpha 192.
                deltaTotals = (byte)System.Math.Min(255, deltaTotals * 255 / firstAggregate);
                poolTaskState = (byte)System.Math.Min(255, poolTaskState * 255 / firstAggregate);
                roseHover = (byte)System.Math.Min(255, roseHover * 255 / firstAggregate);

                // Repacked as ARGB; the & 0xff on the next read strips the sign extension an alpha
                // of 128 or more causes.
                sessionBrush[indicesSegment + yeast] = (firstAggregate << 24) + (deltaTotals << 16) + (poolTaskState << 8) + roseHover;
            }
        }

        /// <summary>
        /// Applies the same steps with one packed ARGB colour as the source for every pixel; the
        /// destination ints start at humanTrackers and the mask at macrosManipulator.
        /// </summary>
        internal override void ConnectPlugin(int[] presetsShaders, int humanTrackers, int mongodbSigned, int sessionBrush, byte[] automaticQueues, int macrosManipulator)
        {
            byte cleanupMemo, maximumMixin, indexMoved, mapUpdate, actionableScores, inputState, deltaTotals, poolTaskState, startHashed, unifiedMerged, firstAggregate, roseHover;
            for (int yeast = 0; yeast < mongodbSigned; yeast++)
            {
                if (automaticQueues[macrosManipulator + yeast] == 0)
                {
                    continue;
                }

                // The colour is unpacked again for each pixel because the mask scaling below
                // overwrites these locals.
                startHashed = (byte)((sessionBrush >> 24) & 0xff);
                indexMoved = (byte)((sessionBrush >> 16) & 0xff);
                maximumMixin = (byte)((sessionBrush >> 8) & 0xff);
                cleanupMemo = (byte)(sessionBrush & 0xff);

                if (automaticQueues[macrosManipulator + yeast] < 255)
                {
                    indexMoved = (byte)((indexMoved * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    maximumMixin = (byte)((maximumMixin * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    cleanupMemo = (byte)((cleanupMemo * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    startHashed = (byte)((startHashed * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                }

                if (startHashed == 0)
                {
                    continue;
                }

                unifiedMerged = (byte)((indexMoved * startHashed + 255) >> 8);
                actionableScores = (byte)((maximumMixin * startHashed + 255) >> 8);
                inputState = (byte)((cleanupMemo * startHashed + 255) >> 8);
                // The destination pixel is premultiplied, screened and divided back exactly as in
                // the array overload.
                firstAggregate = (byte)((presetsShaders[humanTrackers + yeast] >> 24) & 0xff);
                deltaTotals = (byte)((presetsShaders[humanTrackers + yeast] >> 16) & 0xff);
                poolTaskState = (byte)((presetsShaders[humanTrackers + yeast] >> 8) & 0xff);
                roseHover = (byte)(presetsShaders[humanTrackers + yeast] & 0xff);

                maximumMixin = (byte)((deltaTotals * firstAggregate + 255) >> 8);
                mapUpdate = (byte)((poolTaskState * firstAggregate + 255) >> 8);
                cleanupMemo = (byte)((roseHover * firstAggregate + 255) >> 8);

                deltaTotals = (byte)(unifiedMerged + maximumMixin - ((unifiedMerged * maximumMixin + 255) >> 8));
                poolTaskState = (byte)(actionableScores + mapUpdate - ((actionableScores * mapUpdate + 255) >> 8));
                roseHover = (byte)(inputState + cleanupMemo - ((inputState * cleanupMemo + 255) >> 8));
                firstAggregate = (byte)(startHashed + firstAggregate - ((startHashed * firstAggregate + 255) >> 8));
                // The blended alpha is at least the masked colour alpha, so it is nonzero here.
                deltaTotals = (byte)System.Math.Min(255, deltaTotals * 255 / firstAggregate);
                poolTaskState = (byte)System.Math.Min(255, poolTaskState * 255 / firstAggregate);
                roseHover = (byte)System.Math.Min(255, roseHover * 255 / firstAggregate);

                presetsShaders[humanTrackers + yeast] = (firstAggregate << 24) + (deltaTotals << 16) + (poolTaskState << 8) + roseHover;
            }
        }

        /// <summary>
        /// Four-byte pixels in both byte arrays, each at offset + 4i, with colour at +0, +1 and +2
        /// and alpha at +3. The source starts at describeInspect and the mask at tokenUpdate.
        /// </summary>
        internal override void ConnectPlugin(byte[] fatigueHash, int signageContent, int truenessObserve, byte[] inlineExpanded, int describeInspect, byte[] asyncGranted, int tokenUpdate)
        {
            byte cleanupMemo, maximumMixin, indexMoved, mapUpdate, actionableScores, inputState, deltaTotals, poolTaskState, startHashed, unifiedMerged, firstAggregate, roseHover;
            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (asyncGranted[tokenUpdate + yeast] == 0)
                {
                    continue;
                }

                // Source bytes combine with destination bytes at the same positions, so the two
                // buffers only need the same channel order.
                unifiedMerged = inlineExpanded[describeInspect + (yeast << 2)];
                indexMoved = inlineExpanded[describeInspect + (yeast << 2) + 1];
                maximumMixin = inlineExpanded[describeInspect + (yeast << 2) + 2];
                startHashed = inlineExpanded[describeInspect + (yeast << 2) + 3];

                // A partial mask scales colour and alpha alike before premultiplying.
                if (asyncGranted[tokenUpdate + yeast] < 255)
                {
                    unifiedMerged = (byte)((unifiedMerged * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                    indexMoved = (byte)((indexMoved * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                    maximumMixin = (byte)((maximumMixin * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                    startHashed = (byte)((startHashed * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                }

                if (startHashed == 0)
                {
                    continue;
                }

                actionableScores = (byte)((unifiedMerged * startHashed + 255) >> 8);
                inputState = (byte)((indexMoved * startHashed + 255) >> 8);
                poolTaskState = (byte)((maximumMixin * startHashed + 255) >> 8);
                // The destination alpha is read from +3 and premultiplies its three colour bytes
                // below.
                cleanupMemo = fatigueHash[signageContent + (yeast << 2)];
                deltaTotals = fatigueHash[signageContent + (yeast << 2) + 1];
                roseHover = fatigueHash[signageContent + (yeast << 2) + 2];
                firstAggregate = fatigueHash[signageContent + (yeast << 2) + 3];

                mapUpdate = (byte)((cleanupMemo * firstAggregate + 255) >> 8);
                maximumMixin = (byte)((deltaTotals * firstAggregate + 255) >> 8);
                unifiedMerged = (byte)((roseHover * firstAggregate + 255) >> 8);

                cleanupMemo = (byte)(actionableScores + mapUpdate - ((actionableScores * mapUpdate + 255) >> 8));
                deltaTotals = (byte)(inputState + maximumMixin - ((inputState * maximumMixin + 255) >> 8));
                roseHover = (byte)(poolTaskState + unifiedMerged - ((poolTaskState * unifiedMerged + 255) >> 8));
                // The union of the two alphas is never below the masked source alpha.
                firstAggregate = (byte)(startHashed + firstAggregate - ((startHashed * firstAggregate + 255) >> 8));
                // This divides by the new alpha to store non-premultiplied colour, capped at 255.
                cleanupMemo = (byte)System.Math.Min(255, cleanupMemo * 255 / firstAggregate);
                deltaTotals = (byte)System.Math.Min(255, deltaTotals * 255 / firstAggregate);
                roseHover = (byte)System.Math.Min(255, roseHover * 255 / firstAggregate);

                // All four bytes of the pixel are written back in place.
                fatigueHash[signageContent + (yeast << 2)] = cleanupMemo;
                fatigueHash[signageContent + (yeast << 2) + 1] = deltaTotals;
                fatigueHash[signageContent + (yeast << 2) + 2] = roseHover;
                fatigueHash[signageContent + (yeast << 2) + 3] = firstAggregate;
            }
        }

        /// <summary>
        /// Writes one packed ARGB colour into four-byte destination pixels. Bits 16–23 pair with
        /// byte +0, bits 8–15 with +1, bits 0–7 with +2 and bits 24–31 with the alpha byte +3.
        /// </summary>
        internal override void ConnectPlugin(byte[] fatigueHash, int signageContent, int truenessObserve, int sessionBrush, byte[] automaticQueues, int macrosManipulator)
        {
            byte cleanupMemo, maximumMixin, indexMoved, mapUpdate, actionableScores, inputState, deltaTotals, poolTaskState, startHashed, unifiedMerged, firstAggregate, roseHover;
            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (automaticQueues[macrosManipulator + yeast] == 0)
                {
                    continue;
                }

                // The colour is unpacked anew for each pixel because the mask scaling overwrites
                // these locals.
                startHashed = (byte)((sessionBrush >> 24) & 0xff);
                indexMoved = (byte)((sessionBrush >> 16) & 0xff);
                maximumMixin = (byte)((sessionBrush >> 8) & 0xff);
                cleanupMemo = (byte)(sessionBrush & 0xff);

                if (automaticQueues[macrosManipulator + yeast] < 255)
                {
                    indexMoved = (byte)((indexMoved * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    maximumMixin = (byte)((maximumMixin * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    cleanupMemo = (byte)((cleanupMemo * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    startHashed = (byte)((startHashed * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                }

                if (startHashed == 0)
                {
                    continue;
                }

                unifiedMerged = (byte)((indexMoved * startHashed + 255) >> 8);
                actionableScores = (byte)((maximumMixin * startHashed + 255) >> 8);
                inputState = (byte)((cleanupMemo * startHashed + 255) >> 8);
                // The destination alpha at +3 premultiplies the destination colour bytes.
                firstAggregate = fatigueHash[signageContent + (yeast << 2) + 3];
                deltaTotals = fatigueHash[signageContent + (yeast << 2)];
                poolTaskState = fatigueHash[signageContent + (yeast << 2) + 1];
                roseHover = fatigueHash[signageContent + (yeast << 2) + 2];

                maximumMixin = (byte)((deltaTotals * firstAggregate + 255) >> 8);
                mapUpdate = (byte)((poolTaskState * firstAggregate + 255) >> 8);
                cleanupMemo = (byte)((roseHover * firstAggregate + 255) >> 8);

                deltaTotals = (byte)(unifiedMerged + maximumMixin - ((unifiedMerged * maximumMixin + 255) >> 8));
                poolTaskState = (byte)(actionableScores + mapUpdate - ((actionableScores * mapUpdate + 255) >> 8));
                roseHover = (byte)(inputState + cleanupMemo - ((inputState * cleanupMemo + 255) >> 8));
                // As in the other overloads, the blended alpha is at least the masked source
                // alpha, so the divisions below see no zero.
                firstAggregate = (byte)(startHashed + firstAggregate - ((startHashed * firstAggregate + 255) >> 8));
                deltaTotals = (byte)System.Math.Min(255, deltaTotals * 255 / firstAggregate);
                poolTaskState = (byte)System.Math.Min(255, poolTaskState * 255 / firstAggregate);
                roseHover = (byte)System.Math.Min(255, roseHover * 255 / firstAggregate);

                fatigueHash[signageContent + (yeast << 2)] = deltaTotals;
                fatigueHash[signageContent + (yeast << 2) + 1] = poolTaskState;
                fatigueHash[signageContent + (yeast << 2) + 2] = roseHover;
                fatigueHash[signageContent + (yeast << 2) + 3] = firstAggregate; 
            }
        }

        /// <summary>
        /// Handles three-byte destination pixels (offset + 3i) with no alpha of their own, screened
        /// with four-byte source pixels whose alpha sits at +3. No alpha is stored, and the colour
        /// is not divided back.
        /// </summary>
        internal override void CheckLine(byte[] fatigueHash, int signageContent, int truenessObserve, byte[] inlineExpanded, int describeInspect, byte[] asyncGranted, int tokenUpdate)
        {
            byte opaque = 255;

            byte unifiedMerged, indexMoved, maximumMixin, startHashed, actionableScores, inputState, deltaTotals, firstAggregate, roseHover;
            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (asyncGranted[tokenUpdate + yeast] == 0)
                {
                    continue;
                }

                unifiedMerged = inlineExpanded[describeInspect + (yeast << 2)];
                indexMoved = inlineExpanded[describeInspect + (yeast << 2) + 1];
                maximumMixin = inlineExpanded[describeInspect + (yeast << 2) + 2];
                startHashed = inlineExpanded[describeInspect + (yeast << 2) + 3];

                // A partial mask scales all four source bytes before the alpha check.
                if (asyncGranted[tokenUpdate + yeast] < 255)
                {
                    unifiedMerged = (byte)((unifiedMerged * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                    indexMoved = (byte)((indexMoved * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                    maximumMixin = (byte)((maximumMixin * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                    startHashed = (byte)((startHashed * asyncGranted[tokenUpdate + yeast] + 255) >> 8);
                }

                if (startHashed == 0)
                {
                    continue;
                }

                // The source colour is premultiplied by its masked alpha.
                actionableScores = (byte)((unifiedMerged * startHashed + 255) >> 8);
                inputState = (byte)((indexMoved * startHashed + 255) >> 8);
                deltaTotals = (byte)((maximumMixin * startHashed + 255) >> 8);
                unifiedMerged = fatigueHash[signageContent + (yeast * 3)];
                indexMoved = fatigueHash[signageContent + (yeast * 3) + 1];
                maximumMixin = fatigueHash[signageContent + (yeast * 3) + 2];

                // Premultiplying by opaque = 255 returns each byte unchanged, since (x·255 + 255)
                // >> 8 equals x for every x from 0 to 255. For example, 128 gives 32895 >> 8 =
                // 128.
                startHashed = (byte)((unifiedMerged * opaque + 255) >> 8);
                firstAggregate = (byte)((indexMoved * opaque + 255) >> 8);
                roseHover = (byte)((maximumMixin * opaque + 255) >> 8);

                // The screened premultiplied values are stored directly, because no alpha is
                // written and no division follows.
                unifiedMerged = (byte)(actionableScores + startHashed - ((actionableScores * startHashed + 255) >> 8));
                indexMoved = (byte)(inputState + firstAggregate - ((inputState * firstAggregate + 255) >> 8));
                maximumMixin = (byte)(deltaTotals + roseHover - ((deltaTotals * roseHover + 255) >> 8));

                fatigueHash[signageContent + (yeast * 3)] = unifiedMerged;
                fatigueHash[signageContent + (yeast * 3) + 1] = indexMoved;
                fatigueHash[signageContent + (yeast * 3) + 2] = maximumMixin;
            }
        }

        /// <summary>
        /// Screens one packed ARGB colour into three-byte destination pixels. Bits 16–23 pair with
        /// byte 3i, bits 8–15 with 3i + 1 and bits 0–7 with 3i + 2, and bits 24–31 give the alpha.
        /// </summary>
        internal override void CheckLine(byte[] fatigueHash, int signageContent, int truenessObserve, int sessionBrush, byte[] automaticQueues, int macrosManipulator)
        {
            byte opaque = 255;

            byte unifiedMerged, indexMoved, maximumMixin, startHashed, actionableScores, inputState, deltaTotals, firstAggregate, roseHover;
            for (int yeast = 0; yeast < truenessObserve; yeast++)
            {
                if (automaticQueues[macrosManipulator + yeast] == 0)
                {
                    continue;
                }

                // The colour is unpacked for each pixel since the mask scaling overwrites these
                // locals.
                startHashed = (byte)((sessionBrush >> 24) & 0xff);
                indexMoved = (byte)((sessionBrush >> 16) & 0xff);
                maximumMixin = (byte)((sessionBrush >> 8) & 0xff);
                unifiedMerged = (byte)(sessionBrush & 0xff);

                if (automaticQueues[macrosManipulator + yeast] < 255)
                {
                    indexMoved = (byte)((indexMoved * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    maximumMixin = (byte)((maximumMixin * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    unifiedMerged = (byte)((unifiedMerged * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    startHashed = (byte)((startHashed * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                }

                if (startHashed == 0)
                {
                    continue;
                }

                actionableScores = (byte)((indexMoved * startHashed + 255) >> 8);
                inputState = (byte)((maximumMixin * startHashed + 255) >> 8);
                deltaTotals = (byte)((unifiedMerged * startHashed + 255) >> 8);
                indexMoved = fatigueHash[signageContent + (yeast * 3)];
                maximumMixin = fatigueHash[signageContent + (yeast * 3) + 1];
                unifiedMerged = fatigueHash[signageContent + (yeast * 3) + 2];

                // As in the other CheckLine overload, multiplying by opaque leaves the destination
                // bytes as they are.
                startHashed = (byte)((indexMoved * opaque + 255) >> 8);
                firstAggregate = (byte)((maximumMixin * opaque + 255) >> 8);
                roseHover = (byte)((unifiedMerged * opaque + 255) >> 8);

                // The screen result is written back without any division, so the destination keeps
                // no alpha.
                indexMoved = (byte)(actionableScores + startHashed - ((actionableScores * startHashed + 255) >> 8));
                maximumMixin = (byte)(inputState + firstAggregate - ((inputState * firstAggregate + 255) >> 8));
                unifiedMerged = (byte)(deltaTotals + roseHover - ((deltaTotals * roseHover + 255) >> 8));

                fatigueHash[signageContent + (yeast * 3)] = indexMoved;
                fatigueHash[signageContent + (yeast * 3) + 1] = maximumMixin;
                fatigueHash[signageContent + (yeast * 3) + 2] = unifiedMerged;
            }
        }

        /// <summary>
        /// Writes one byte per pixel from stateOriginal. The source has two bytes per pixel at
        /// initializeObservation + 2i: byte 0 is a value and byte 1 its alpha, and both are scaled
        /// by the mask at resolvedGraphics.
        /// </summary>
        internal override void Disable(byte[] ambientTracker, int stateOriginal, int messageSerialized, byte[] requestedMapped, int initializeObservation, byte[] deselectPersistent, int resolvedGraphics)
        {
            byte opaque = 255;

            byte startHashed, unifiedMerged, indexMoved, actionableScores, inputState;
            for (int yeast = 0; yeast < messageSerialized; yeast++)
            {
                if (deselectPersistent[resolvedGraphics + yeast] == 0)
                {
                    continue;
                }

                actionableScores = requestedMapped[initializeObservation + 2 * yeast];
                indexMoved = requestedMapped[initializeObservation + 2 * yeast + 1];

                // Under a partial mask, both source bytes are reduced with (x·m + 255) >> 8.
                if (deselectPersistent[resolvedGraphics + yeast] < 255)
                {
                    actionableScores = (byte)((actionableScores * deselectPersistent[resolvedGraphics + yeast] + 255) >> 8);
                    indexMoved = (byte)((indexMoved * deselectPersistent[resolvedGraphics + yeast] + 255) >> 8);
                }

                // After masking, the alpha byte decides whether anything is drawn for the pixel.
                if (indexMoved == 0)
                {
                    continue;
                }

                // The source value is premultiplied by its alpha. For example, value 255 at alpha
                // 128 gives 128.
                inputState = (byte)((actionableScores * indexMoved + 255) >> 8);
                startHashed = ambientTracker[stateOriginal + yeast];

                // Multiplying by opaque = 255 returns the destination byte unchanged.
                unifiedMerged = (byte)((startHashed * opaque + 255) >> 8);

                // The screen union means a destination of 128 combined with 128 gives 256 − 64 =
                // 192.
                startHashed = (byte)(inputState + unifiedMerged - ((inputState * unifiedMerged + 255) >> 8));

                ambientTracker[stateOriginal + yeast] = startHashed;
            }
        }

        /// <summary>
        /// Applies the same single-byte screen with one packed value for every pixel. Only the low
        /// 16 bits are read: bits 8–15 act as the alpha checked for zero, and bits 0–7 as the
        /// value.
        /// </summary>
        internal override void Disable(byte[] ambientTracker, int stateOriginal, int messageSerialized, int sessionBrush, byte[] automaticQueues, int macrosManipulator)
        {
            byte opaque = 255;

            byte startHashed, unifiedMerged, indexMoved, actionableScores, inputState;
            for (int yeast = 0; yeast < messageSerialized; yeast++)
            {
                if (automaticQueues[macrosManipulator + yeast] == 0)
                {
                    continue;
                }

                // Both bytes are unpacked for each pixel because the mask scaling below overwrites
                // them.
                actionableScores = (byte)((sessionBrush >> 8) & 0xff);
                indexMoved = (byte)(sessionBrush & 0xff);

                if (automaticQueues[macrosManipulator + yeast] < 255)
                {
                    indexMoved = (byte)((indexMoved * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                    actionableScores = (byte)((actionableScores * automaticQueues[macrosManipulator + yeast] + 255) >> 8);
                }

                if (actionableScores == 0)
                {
                    continue;
                }

                // The value is premultiplied by the masked alpha, then screened into the
                // destination byte as in the array overload.
                inputState = (byte)((indexMoved * actionableScores + 255) >> 8);
                startHashed = ambientTracker[stateOriginal + yeast];

                unifiedMerged = (byte)((startHashed * opaque + 255) >> 8);

                startHashed = (byte)(inputState + unifiedMerged - ((inputState * unifiedMerged + 255) >> 8));

                ambientTracker[stateOriginal + yeast] = startHashed;
            }
        }
    }
}
