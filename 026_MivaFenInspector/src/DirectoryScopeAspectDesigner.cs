/*
 * Applies integer lifting passes to int arrays in place. Each pass lowers one group of positions
 * by a right-shifted sum of two samples from the other group, then raises that other group from
 * the values just changed, so the second step depends on the first. One group sits at plain
 * positions (index times a factor) and the other at offset positions (an added offset plus index
 * times a factor). The static methods cover whole arrays, index ranges and multi-column rows,
 * reading samples through helpers that substitute edge slots for out-of-range indices. The
 * instance methods split a length into jd and jc and pick a branch from je and that length. They
 * hand rows or strided columns to private kernels that rebuild the sequence in jb and write it
 * back.
 */
using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds the scratch array and the length split used by the instance passes; the static passes
    /// read none of these fields.
    /// </summary>
    internal class DirectoryScopeAspectDesigner
    {
        /// <summary>
        /// Scratch buffer that the row and column kernels fill before writing back. It must hold jd
        /// + jc entries, because the kernels write positions up to that count.
        /// </summary>
        public int[] jb;
        /// <summary>
        /// Added to jd to give the total length that selects a branch in userDataDisposed and
        /// currentNode.
        /// </summary>
        public int jc;
        /// <summary>
        /// Distance from a row or column start to its second group of samples: the kernels read the
        /// first group at the start and the second group jd samples further on.
        /// </summary>
        public int jd;
        /// <summary>
        /// Zero sends lengths above the threshold to GenerateForm or EnablePage; any other value
        /// selects the small-length cases or QuoteReference and PrintNetwork.
        /// </summary>
        public int je;

        /// <summary>
        /// Leaves jb null and the counts zero; jb has to be assigned before any instance pass
        /// reaches a branch that reads or writes it.
        /// </summary>
        public DirectoryScopeAspectDesigner()
        {
        }

        /// <summary>
        /// jb is an array, so the copy shares the same scratch buffer rather than owning one, and
        /// passes on the original and the copy must not run at the same time.
        /// </summary>
        public DirectoryScopeAspectDesigner(DirectoryScopeAspectDesigner firstContainer)
        {
            this.jb = firstContainer.jb;
            this.jc = firstContainer.jc;
            this.jd = firstContainer.jd;
            this.je = firstContainer.je;
        }

        /// <summary>
        /// Runs one two-step pass over a whole array, with activeAddress and userDataDisposed
        /// bounding the two loops and currentNode choosing the step order. Sample reads go through
        /// the edge-substituting helpers, so indices at either end never run off the groups.
        /// </summary>
        public static void firstContainer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            // Zero first lowers the offset positions from plain-position samples, then raises the
            // plain positions from the offset samples just lowered.
            if (currentNode == 0)
            {
                // With both counts at or below their thresholds there is nothing to lift, and the
                // array is returned unchanged.
                if (activeAddress <= PaneScopeAspectDesigner.HideSolution(2703240) && userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2703244))
                {
                    return;
                }
                // Each offset entry loses the shifted sum of plain samples at its own index and at
                // a shifted index; ToggleResource substitutes an edge slot once an index reaches
                // userDataDisposed. This loop must finish before the next, which reads what it
                // writes.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703248); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703268))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703252) * adamant + PaneScopeAspectDesigner.HideSolution(2703256)] -= (ToggleResource(firstContainer, userDataDisposed, adamant) + ToggleResource(firstContainer, userDataDisposed, adamant + PaneScopeAspectDesigner.HideSolution(2703260))) >> PaneScopeAspectDesigner.HideSolution(2703264);
                // Plain entries gain the shifted sum of the updated offset samples at a shifted
                // index and at their own, plus an added HideSolution term; ReplaceConnection
                // covers indices below its threshold.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703272); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703292))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703276) * adamant] += (ReplaceConnection(firstContainer, activeAddress, adamant - PaneScopeAspectDesigner.HideSolution(2703280)) + ReplaceConnection(firstContainer, activeAddress, adamant) + PaneScopeAspectDesigner.HideSolution(2703284)) >> PaneScopeAspectDesigner.HideSolution(2703288);
                return;
            }
            // The other order starts here. When userDataDisposed is zero and activeAddress matches
            // the HideSolution value, one slot is multiplied, and neither neighbour loop runs.
            if (userDataDisposed == 0 && activeAddress == PaneScopeAspectDesigner.HideSolution(2703296))
            {
                firstContainer[PaneScopeAspectDesigner.HideSolution(2703300)] *= PaneScopeAspectDesigner.HideSolution(2703304);
                return;
            }
            // Plain entries are lowered first, from offset samples read through FormatPackage so
            // that the shifted index is replaced by an edge slot when out of range.
            for (int adamant = PaneScopeAspectDesigner.HideSolution(2703308); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703324))
                firstContainer[PaneScopeAspectDesigner.HideSolution(2703312) * adamant] -= (FormatPackage(firstContainer, userDataDisposed, adamant) + FormatPackage(firstContainer, userDataDisposed, adamant - PaneScopeAspectDesigner.HideSolution(2703316))) >> PaneScopeAspectDesigner.HideSolution(2703320);
            // Offset entries are then raised from the plain samples just lowered, read through
            // DetachControl, with an added term before the shift.
            for (int adamant = PaneScopeAspectDesigner.HideSolution(2703328); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703352))
                firstContainer[PaneScopeAspectDesigner.HideSolution(2703332) * adamant + PaneScopeAspectDesigner.HideSolution(2703336)] += (DetachControl(firstContainer, activeAddress, adamant) + DetachControl(firstContainer, activeAddress, adamant + PaneScopeAspectDesigner.HideSolution(2703340)) + PaneScopeAspectDesigner.HideSolution(2703344)) >> PaneScopeAspectDesigner.HideSolution(2703348);
        }

        /// <summary>
        /// Same arguments and step order as the static firstContainer method, but every sample sum
        /// is passed through SymbolDesignerAspectDesigner.BuildFile with a HideSolution argument
        /// instead of being shifted. Each branch runs four neighbour loops, then two loops that
        /// pass every entry of each group through BuildFile on its own. Each loop reads values the
        /// previous one wrote, so the six loops must keep their order.
        /// </summary>
        public static void activeAddress(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            // Zero runs the loops that begin on the offset positions; any other value runs the
            // guarded block further down.
            if (currentNode == 0)
            {
                if (activeAddress <= PaneScopeAspectDesigner.HideSolution(2703356) && userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2703360))
                {
                    return;
                }
                // First subtractive step: offset entries lose BuildFile of the summed plain
                // samples at their index and at a shifted index, with edge substitution.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703364); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703384))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703368) * adamant + PaneScopeAspectDesigner.HideSolution(2703372)] -= SymbolDesignerAspectDesigner.BuildFile(ToggleResource(firstContainer, userDataDisposed, adamant) + ToggleResource(firstContainer, userDataDisposed, adamant + PaneScopeAspectDesigner.HideSolution(2703376)), PaneScopeAspectDesigner.HideSolution(2703380));
                // Plain entries then lose BuildFile of the summed offset samples, reading the
                // values the previous loop changed.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703388); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703404))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703392) * adamant] -= SymbolDesignerAspectDesigner.BuildFile(ReplaceConnection(firstContainer, activeAddress, adamant - PaneScopeAspectDesigner.HideSolution(2703396)) + ReplaceConnection(firstContainer, activeAddress, adamant), PaneScopeAspectDesigner.HideSolution(2703400));
                // The additive steps reuse the same sample pattern, so they see the results of
                // both subtractive loops rather than the original input.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703408); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703428))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703412) * adamant + PaneScopeAspectDesigner.HideSolution(2703416)] += SymbolDesignerAspectDesigner.BuildFile(ToggleResource(firstContainer, userDataDisposed, adamant) + ToggleResource(firstContainer, userDataDisposed, adamant + PaneScopeAspectDesigner.HideSolution(2703420)), PaneScopeAspectDesigner.HideSolution(2703424));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703432); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703448))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703436) * adamant] += SymbolDesignerAspectDesigner.BuildFile(ReplaceConnection(firstContainer, activeAddress, adamant - PaneScopeAspectDesigner.HideSolution(2703440)) + ReplaceConnection(firstContainer, activeAddress, adamant), PaneScopeAspectDesigner.HideSolution(2703444));
                // Final rescale: each offset entry is replaced by BuildFile of its own value, and
                // the next loop does the same for the plain entries.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703452); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703476))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703456) * adamant + PaneScopeAspectDesigner.HideSolution(2703460)] = SymbolDesignerAspectDesigner.BuildFile(firstContainer[PaneScopeAspectDesigner.HideSolution(2703464) * adamant + PaneScopeAspectDesigner.HideSolution(2703468)], PaneScopeAspectDesigner.HideSolution(2703472));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703480); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703496))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703484) * adamant] = SymbolDesignerAspectDesigner.BuildFile(firstContainer[PaneScopeAspectDesigner.HideSolution(2703488) * adamant], PaneScopeAspectDesigner.HideSolution(2703492));
                return;
            }
            // Unlike the zero branch, this one has no single-slot case: if neither count exceeds
            // its threshold, the array is left unchanged.
            if (userDataDisposed > PaneScopeAspectDesigner.HideSolution(2703500) || activeAddress > PaneScopeAspectDesigner.HideSolution(2703504))
            {
                // Mirrors the zero branch with the groups swapped: plain entries are lowered first
                // and offset entries second, then come the two additive loops and the rescale.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703508); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703524))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703512) * adamant] -= SymbolDesignerAspectDesigner.BuildFile(FormatPackage(firstContainer, userDataDisposed, adamant) + FormatPackage(firstContainer, userDataDisposed, adamant - PaneScopeAspectDesigner.HideSolution(2703516)), PaneScopeAspectDesigner.HideSolution(2703520));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703528); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703548))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703532) * adamant + PaneScopeAspectDesigner.HideSolution(2703536)] -= SymbolDesignerAspectDesigner.BuildFile(DetachControl(firstContainer, activeAddress, adamant) + DetachControl(firstContainer, activeAddress, adamant + PaneScopeAspectDesigner.HideSolution(2703540)), PaneScopeAspectDesigner.HideSolution(2703544));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703552); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703568))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703556) * adamant] += SymbolDesignerAspectDesigner.BuildFile(FormatPackage(firstContainer, userDataDisposed, adamant) + FormatPackage(firstContainer, userDataDisposed, adamant - PaneScopeAspectDesigner.HideSolution(2703560)), PaneScopeAspectDesigner.HideSolution(2703564));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703572); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703592))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703576) * adamant + PaneScopeAspectDesigner.HideSolution(2703580)] += SymbolDesignerAspectDesigner.BuildFile(DetachControl(firstContainer, activeAddress, adamant) + DetachControl(firstContainer, activeAddress, adamant + PaneScopeAspectDesigner.HideSolution(2703584)), PaneScopeAspectDesigner.HideSolution(2703588));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703596); adamant < activeAddress; adamant += PaneScopeAspectDesigner.HideSolution(2703612))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703600) * adamant] = SymbolDesignerAspectDesigner.BuildFile(firstContainer[PaneScopeAspectDesigner.HideSolution(2703604) * adamant], PaneScopeAspectDesigner.HideSolution(2703608));
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703616); adamant < userDataDisposed; adamant += PaneScopeAspectDesigner.HideSolution(2703640))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703620) * adamant + PaneScopeAspectDesigner.HideSolution(2703624)] = SymbolDesignerAspectDesigner.BuildFile(firstContainer[PaneScopeAspectDesigner.HideSolution(2703628) * adamant + PaneScopeAspectDesigner.HideSolution(2703632)], PaneScopeAspectDesigner.HideSolution(2703636));
            }
        }

        /// <summary>
        /// Lifts one contiguous row of jd + jc samples starting at activeAddress in firstContainer,
        /// taking the first jd samples as one group and the rest as the other. The general paths
        /// rebuild the row in jb and copy it back over the same span.
        /// </summary>
        public void userDataDisposed(int[] firstContainer, int activeAddress)
        {
            // Total row length; for example, jd 4 and jc 3 give 7.
            int sub = this.jd + this.jc;
            if (this.je == 0)
            {
                // Rows no longer than the threshold are left as they are.
                if (sub <= PaneScopeAspectDesigner.HideSolution(2703644))
                {
                    return;
                }
                // GenerateForm gets jb as scratch and jd as the second group's offset, and copies
                // the rebuilt row back to activeAddress itself.
                GenerateForm(this.jb, this.jd, sub, firstContainer, activeAddress);
            }
            else if (sub == PaneScopeAspectDesigner.HideSolution(2703648))
            {
                // For this length no neighbour step runs: only the sample at the row start is
                // divided by the HideSolution value.
                firstContainer[activeAddress] /= PaneScopeAspectDesigner.HideSolution(2703652);
            }
            else if (sub == PaneScopeAspectDesigner.HideSolution(2703656))
            {
                // For this length the work is done inline: s0 is the row start and k is the sample
                // jd positions later.
                int k = activeAddress + this.jd;
                int s0 = activeAddress;
                // The first scratch value is the row-start sample minus the shifted second sample
                // plus an added term; the next line adds the second sample to a scratch entry, so
                // it has to run after this write.
                this.jb[PaneScopeAspectDesigner.HideSolution(2703660)] = firstContainer[s0] - ((firstContainer[k] + PaneScopeAspectDesigner.HideSolution(2703664)) >> PaneScopeAspectDesigner.HideSolution(2703668));
                this.jb[PaneScopeAspectDesigner.HideSolution(2703672)] = firstContainer[k] + this.jb[PaneScopeAspectDesigner.HideSolution(2703676)];
                // Buffer.BlockCopy counts offsets and lengths in bytes, so the element position
                // and the length sub are scaled by HideSolution factors before the scratch values
                // replace the row.
                Buffer.BlockCopy(this.jb, PaneScopeAspectDesigner.HideSolution(2703680), firstContainer, activeAddress * PaneScopeAspectDesigner.HideSolution(2703684), sub * PaneScopeAspectDesigner.HideSolution(2703688));
            }
            else if (sub > PaneScopeAspectDesigner.HideSolution(2703692))
            {
                // Longer rows go to QuoteReference, which rebuilds the row in jb and copies it
                // back.
                QuoteReference(this.jb, this.jd, sub, firstContainer, activeAddress);
            }
        }

        /// <summary>
        /// Column counterpart of userDataDisposed. It lifts currentNode adjacent columns of jd + jc
        /// samples each, with samples userDataDisposed entries apart, starting at activeAddress.
        /// activeAddress moves on after each column, so every iteration handles the next one.
        /// </summary>
        public void currentNode(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            int sub = this.jd + this.jc;
            if (this.je == 0)
            {
                if (sub <= PaneScopeAspectDesigner.HideSolution(2703696))
                {
                    return;
                }
                // EnablePage receives the stride so that it can read the column and write the
                // rebuilt values back to the same strided positions.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703700); adamant < currentNode; adamant += PaneScopeAspectDesigner.HideSolution(2703704), activeAddress += PaneScopeAspectDesigner.HideSolution(2703708))
                    EnablePage(this.jb, this.jd, sub, firstContainer, activeAddress, userDataDisposed);
            }
            else if (sub == PaneScopeAspectDesigner.HideSolution(2703712))
            {
                // For this length, each column's first sample is divided, and nothing else
                // changes.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703716); adamant < currentNode; adamant += PaneScopeAspectDesigner.HideSolution(2703724), activeAddress += PaneScopeAspectDesigner.HideSolution(2703728))
                    firstContainer[activeAddress] /= PaneScopeAspectDesigner.HideSolution(2703720);
            }
            else if (sub == PaneScopeAspectDesigner.HideSolution(2703732))
            {
                int adamant = PaneScopeAspectDesigner.HideSolution(2703736);
                while (adamant < currentNode)
                {
                    // The second sample lies jd strides down the column: with jd 1 and stride 8, a
                    // column starting at 3 reads entries 3 and 11.
                    int k = activeAddress + this.jd * userDataDisposed;
                    int s0 = activeAddress;
                    // Same formulas as the inline row case, computed into jb first so that both
                    // reads are done before the column is overwritten.
                    this.jb[PaneScopeAspectDesigner.HideSolution(2703740)] = firstContainer[s0] - ((firstContainer[k] + PaneScopeAspectDesigner.HideSolution(2703744)) >> PaneScopeAspectDesigner.HideSolution(2703748));
                    this.jb[PaneScopeAspectDesigner.HideSolution(2703752)] = firstContainer[k] + this.jb[PaneScopeAspectDesigner.HideSolution(2703756)];
                    // The column is not contiguous, so the scratch values are scattered back one
                    // stride apart instead of being block-copied.
                    for (int index = PaneScopeAspectDesigner.HideSolution(2703760); index < sub; index += PaneScopeAspectDesigner.HideSolution(2703764))
                        firstContainer[activeAddress + index * userDataDisposed] = this.jb[index];
                    adamant += PaneScopeAspectDesigner.HideSolution(2703768);
                    activeAddress += PaneScopeAspectDesigner.HideSolution(2703772);
                }
            }
            else if (sub > PaneScopeAspectDesigner.HideSolution(2703776))
            {
                // PrintNetwork handles longer columns the way QuoteReference handles rows, with
                // userDataDisposed as the stride.
                for (int adamant = PaneScopeAspectDesigner.HideSolution(2703780); adamant < currentNode; adamant += PaneScopeAspectDesigner.HideSolution(2703784), activeAddress += PaneScopeAspectDesigner.HideSolution(2703788))
                    PrintNetwork(this.jb, this.jd, sub, firstContainer, activeAddress, userDataDisposed);
            }
        }

        /// <summary>
        /// Lifts part of an array. Plain indices run from addressSet up to queryHeader and offset
        /// indices from addressMap up to timer, while activeAddress and userDataDisposed are the
        /// group counts used for edge substitution. currentNode picks the step order. Where both
        /// samples are known to be in range, the loops read through Join and SplitBookmark, which
        /// do no checks, and only the edge indices go through the substituting helpers.
        /// </summary>
        public static void Publish(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, int timer)
        {
            // Zero lowers plain positions in the first range, then raises offset positions in the
            // second range.
            if (currentNode == 0)
            {
                // Nothing is lifted when both counts are at or below the thresholds, even if the
                // ranges are non-empty.
                if (activeAddress <= PaneScopeAspectDesigner.HideSolution(2703792) && userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2703796))
                {
                    return;
                }
                // An empty first range skips straight to the second.
                int adamant = addressSet;
                if (adamant < queryHeader)
                {
                    // The range's first index always uses the checked reader, since its shifted
                    // index may fall below the offset group.
                    firstContainer[adamant * PaneScopeAspectDesigner.HideSolution(2703800)] -= (ReplaceConnection(firstContainer, activeAddress, adamant - PaneScopeAspectDesigner.HideSolution(2703804)) + ReplaceConnection(firstContainer, activeAddress, adamant) + PaneScopeAspectDesigner.HideSolution(2703808)) >> PaneScopeAspectDesigner.HideSolution(2703812);
                    adamant += PaneScopeAspectDesigner.HideSolution(2703816);

                    // limit is the smaller of queryHeader and activeAddress: queryHeader 10 with
                    // activeAddress 7 gives 7, so indices 7 to 9 fall through to the checked loop
                    // below.
                    int limit = (queryHeader <= activeAddress) ? queryHeader : activeAddress;
                    // Interior indices read both samples with Join, which has no range check; the
                    // limit keeps these indices below activeAddress.
                    for (; adamant < limit; adamant += PaneScopeAspectDesigner.HideSolution(2703836))
                        firstContainer[adamant * PaneScopeAspectDesigner.HideSolution(2703820)] -= (Join(firstContainer, adamant - PaneScopeAspectDesigner.HideSolution(2703824)) + Join(firstContainer, adamant) + PaneScopeAspectDesigner.HideSolution(2703828)) >> PaneScopeAspectDesigner.HideSolution(2703832);

                    // What remains of the range, at or past activeAddress, goes back to
                    // ReplaceConnection so that out-of-range reads are substituted.
                    for (; adamant < queryHeader; adamant += PaneScopeAspectDesigner.HideSolution(2703856))
                        firstContainer[adamant * PaneScopeAspectDesigner.HideSolution(2703840)] -= (ReplaceConnection(firstContainer, activeAddress, adamant - PaneScopeAspectDesigner.HideSolution(2703844)) + ReplaceConnection(firstContainer, activeAddress, adamant) + PaneScopeAspectDesigner.HideSolution(2703848)) >> PaneScopeAspectDesigner.HideSolution(2703852);
                }

                // The second range starts at addressMap and ends the call at once when it is
                // empty.
                adamant = addressMap;
                if (adamant >= timer)
                {
                    return;
                }
                // end bounds the unchecked loop. timer 4 with userDataDisposed 6 gives end 4, so
                // the whole range is unchecked; timer 9 with the same count gives userDataDisposed
                // minus the HideSolution value.
                int end = (timer < userDataDisposed) ? timer : (userDataDisposed - PaneScopeAspectDesigner.HideSolution(2703860));
                // SplitBookmark reads the index and a shifted index without a check, and no added
                // term precedes the shift here.
                for (; adamant < end; adamant += PaneScopeAspectDesigner.HideSolution(2703880))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703864) + adamant * PaneScopeAspectDesigner.HideSolution(2703868)] += (SplitBookmark(firstContainer, adamant) + SplitBookmark(firstContainer, adamant + PaneScopeAspectDesigner.HideSolution(2703872))) >> PaneScopeAspectDesigner.HideSolution(2703876);

                // Remaining indices use ToggleResource, which substitutes an edge slot once an
                // index reaches userDataDisposed.
                for (; adamant < timer; adamant += PaneScopeAspectDesigner.HideSolution(2703900))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703884) + adamant * PaneScopeAspectDesigner.HideSolution(2703888)] += (ToggleResource(firstContainer, userDataDisposed, adamant) + ToggleResource(firstContainer, userDataDisposed, adamant + PaneScopeAspectDesigner.HideSolution(2703892))) >> PaneScopeAspectDesigner.HideSolution(2703896);
            }
            else
            {
                // In the other order, the single-slot case divides where the static firstContainer
                // method multiplies. After it, each range is a single loop with checked readers
                // throughout.
                if (userDataDisposed == 0 && activeAddress == PaneScopeAspectDesigner.HideSolution(2703904))
                {
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703908)] /= PaneScopeAspectDesigner.HideSolution(2703912);
                    return;
                }
                // Offset positions in the first range are lowered, with an added term, from
                // DetachControl reads of plain samples.
                for (int adamant = addressSet; adamant < queryHeader; adamant += PaneScopeAspectDesigner.HideSolution(2703936))
                    firstContainer[PaneScopeAspectDesigner.HideSolution(2703916) + adamant * PaneScopeAspectDesigner.HideSolution(2703920)] -= (DetachControl(firstContainer, activeAddress, adamant) + DetachControl(firstContainer, activeAddress, adamant + PaneScopeAspectDesigner.HideSolution(2703924)) + PaneScopeAspectDesigner.HideSolution(2703928)) >> PaneScopeAspectDesigner.HideSolution(2703932);
                // Plain positions in the second range are then raised from FormatPackage reads,
                // which include the offset values just changed.
                for (int adamant = addressMap; adamant < timer; adamant += PaneScopeAspectDesigner.HideSolution(2703952))
                    firstContainer[adamant * PaneScopeAspectDesigner.HideSolution(2703940)] += (FormatPackage(firstContainer, userDataDisposed, adamant) + FormatPackage(firstContainer, userDataDisposed, adamant - PaneScopeAspectDesigner.HideSolution(2703944))) >> PaneScopeAspectDesigner.HideSolution(2703948);
            }
        }

        /// <summary>
        /// Multi-column form of Publish: each index names a row of values walked by
        /// localResourceId, and DeliverMenu and DetectContainer turn row and column into flat long
        /// positions for the two groups. userDataDisposed and currentNode are the counts used for
        /// edge substitution. queryHeader to addressMap and timer to managerInstance are the row
        /// ranges, and addressSet picks the order. Each step covers every column of a row before
        /// moving on to the next row.
        /// </summary>
        public static void ReduceAspect(int[] firstContainer, uint activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, int timer, int managerInstance)
        {
            if (addressSet == 0)
            {
                // As in Publish, counts at or below both thresholds leave the array unchanged.
                if (userDataDisposed <= PaneScopeAspectDesigner.HideSolution(2703956) && currentNode <= PaneScopeAspectDesigner.HideSolution(2703960))
                {
                    return;
                }
                int adamant = queryHeader;
                if (adamant < addressMap)
                {
                    // The range's first row is handled for every column with DeployProject, which
                    // substitutes an edge row for the shifted row when out of range.
                    for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2703964); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2703984); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2703980))
                        firstContainer[DeliverMenu(adamant, localResourceId)] -= (DeployProject(firstContainer, userDataDisposed, adamant - PaneScopeAspectDesigner.HideSolution(2703968), localResourceId) + DeployProject(firstContainer, userDataDisposed, adamant, localResourceId) + PaneScopeAspectDesigner.HideSolution(2703972)) >> PaneScopeAspectDesigner.HideSolution(2703976);
                    adamant += PaneScopeAspectDesigner.HideSolution(2703988);

                    // The smaller of addressMap and userDataDisposed: addressMap 12 with
                    // userDataDisposed 9 gives 9, so rows 9 to 11 use the checked loop further
                    // down.
                    int limit = (addressMap <= userDataDisposed) ? addressMap : userDataDisposed;
                    // Interior rows index DetectContainer directly, without substitution, relying
                    // on the limit above.
                    for (; adamant < limit; adamant += PaneScopeAspectDesigner.HideSolution(2704016))
                        for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2703992); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704012); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704008))
                            firstContainer[DeliverMenu(adamant, localResourceId)] -= (firstContainer[DetectContainer(adamant - PaneScopeAspectDesigner.HideSolution(2703996), localResourceId)] + firstContainer[DetectContainer(adamant, localResourceId)] + PaneScopeAspectDesigner.HideSolution(2704000)) >> PaneScopeAspectDesigner.HideSolution(2704004);

                    // Rows from the limit up to addressMap go back to the checked reader.
                    for (; adamant < addressMap; adamant += PaneScopeAspectDesigner.HideSolution(2704044))
                        for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2704020); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704040); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704036))
                            firstContainer[DeliverMenu(adamant, localResourceId)] -= (DeployProject(firstContainer, userDataDisposed, adamant - PaneScopeAspectDesigner.HideSolution(2704024), localResourceId) + DeployProject(firstContainer, userDataDisposed, adamant, localResourceId) + PaneScopeAspectDesigner.HideSolution(2704028)) >> PaneScopeAspectDesigner.HideSolution(2704032);
                }

                // Second range; an empty one ends the call.
                adamant = timer;
                if (adamant >= managerInstance)
                {
                    return;
                }
                // Same rule as end in Publish, with currentNode as the count: a managerInstance
                // below currentNode is used as is; otherwise the bound is currentNode minus the
                // HideSolution value.
                int end = (managerInstance < currentNode) ? managerInstance : (currentNode - PaneScopeAspectDesigner.HideSolution(2704048));
                // Unchecked reads of the row and a shifted row in the DeliverMenu group, for every
                // column.
                for (; adamant < end; adamant += PaneScopeAspectDesigner.HideSolution(2704072))
                    for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2704052); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704068); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704064))
                        firstContainer[DetectContainer(adamant, localResourceId)] += (firstContainer[DeliverMenu(adamant, localResourceId)] + firstContainer[DeliverMenu(adamant + PaneScopeAspectDesigner.HideSolution(2704056), localResourceId)]) >> PaneScopeAspectDesigner.HideSolution(2704060);

                // The remaining rows use IncreaseDatabase, which substitutes a row derived from
                // currentNode at or past that count.
                for (; adamant < managerInstance; adamant += PaneScopeAspectDesigner.HideSolution(2704096))
                    for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2704076); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704092); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704088))
                        firstContainer[DetectContainer(adamant, localResourceId)] += (IncreaseDatabase(firstContainer, currentNode, adamant, localResourceId) + IncreaseDatabase(firstContainer, currentNode, adamant + PaneScopeAspectDesigner.HideSolution(2704080), localResourceId)) >> PaneScopeAspectDesigner.HideSolution(2704084);
            }
            else
            {
                // The other order; its single-slot case divides every column of one fixed row.
                if (currentNode == 0 && userDataDisposed == PaneScopeAspectDesigner.HideSolution(2704100))
                {
                    for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2704104); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704120); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704116))
                        firstContainer[DeliverMenu(PaneScopeAspectDesigner.HideSolution(2704108), localResourceId)] /= PaneScopeAspectDesigner.HideSolution(2704112);
                    return;
                }
                // DetectContainer rows in the first range are lowered, with an added term, from
                // checked DeliverMenu reads at the row and a shifted row.
                for (int adamant = queryHeader; adamant < addressMap; adamant += PaneScopeAspectDesigner.HideSolution(2704148))
                    for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2704124); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704144); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704140))
                        firstContainer[DetectContainer(adamant, localResourceId)] -= (InsertBookmark(firstContainer, userDataDisposed, adamant, localResourceId) + InsertBookmark(firstContainer, userDataDisposed, adamant + PaneScopeAspectDesigner.HideSolution(2704128), localResourceId) + PaneScopeAspectDesigner.HideSolution(2704132)) >> PaneScopeAspectDesigner.HideSolution(2704136);

                // DeliverMenu rows in the second range are then raised from checked
                // DetectContainer reads. This call is the private four-argument BuildFile, not
                // SymbolDesignerAspectDesigner.BuildFile.
                for (int adamant = timer; adamant < managerInstance; adamant += PaneScopeAspectDesigner.HideSolution(2704172))
                    for (uint localResourceId = (uint)PaneScopeAspectDesigner.HideSolution(2704152); localResourceId < (uint)PaneScopeAspectDesigner.HideSolution(2704168); localResourceId += (uint)PaneScopeAspectDesigner.HideSolution(2704164))
                        firstContainer[DeliverMenu(adamant, localResourceId)] += (BuildFile(firstContainer, currentNode, adamant, localResourceId) + BuildFile(firstContainer, currentNode, adamant - PaneScopeAspectDesigner.HideSolution(2704156), localResourceId)) >> PaneScopeAspectDesigner.HideSolution(2704160);
            }
        }

        /// <summary>
        /// Unchecked read of a plain position; callers keep the index in range themselves.
        /// </summary>
        private static int SplitBookmark(int[] firstContainer, int activeAddress) => firstContainer[activeAddress * PaneScopeAspectDesigner.HideSolution(2704176)];
        /// <summary>
        /// Unchecked read of an offset position, used for interior indices in Publish.
        /// </summary>
        private static int Join(int[] firstContainer, int activeAddress) => firstContainer[PaneScopeAspectDesigner.HideSolution(2704180) + activeAddress * PaneScopeAspectDesigner.HideSolution(2704184)];
        /// <summary>
        /// Checked read of a plain position. An index below the threshold reads a fixed slot, an
        /// index at or past the count activeAddress reads a slot computed from that count, and any
        /// index between reads its own position. So with a count of 5, index 5 never reads position
        /// 5 times the factor.
        /// </summary>
        private static int ToggleResource(int[] firstContainer, int activeAddress, int userDataDisposed) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704188) ? userDataDisposed < activeAddress ? firstContainer[userDataDisposed * PaneScopeAspectDesigner.HideSolution(2704192)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704196) * activeAddress - PaneScopeAspectDesigner.HideSolution(2704200)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704204)];
        /// <summary>
        /// Checked read of an offset position, with the same three cases as ToggleResource.
        /// </summary>
        private static int ReplaceConnection(int[] firstContainer, int activeAddress, int userDataDisposed) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704208) ? userDataDisposed < activeAddress ? firstContainer[PaneScopeAspectDesigner.HideSolution(2704212) + userDataDisposed * PaneScopeAspectDesigner.HideSolution(2704216)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704220) * activeAddress - PaneScopeAspectDesigner.HideSolution(2704224)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704228)];
        /// <summary>
        /// Same three-case substitution over plain positions as ToggleResource, with its own
        /// HideSolution values.
        /// </summary>
        private static int DetachControl(int[] firstContainer, int activeAddress, int userDataDisposed) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704232) ? userDataDisposed < activeAddress ? firstContainer[userDataDisposed * PaneScopeAspectDesigner.HideSolution(2704236)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704240) * activeAddress - PaneScopeAspectDesigner.HideSolution(2704244)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704248)];
        /// <summary>
        /// Same three-case substitution over offset positions as ReplaceConnection, with its own
        /// HideSolution values.
        /// </summary>
        private static int FormatPackage(int[] firstContainer, int activeAddress, int userDataDisposed) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704252) ? userDataDisposed < activeAddress ? firstContainer[PaneScopeAspectDesigner.HideSolution(2704256) + userDataDisposed * PaneScopeAspectDesigner.HideSolution(2704260)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704264) * activeAddress - PaneScopeAspectDesigner.HideSolution(2704268)] : firstContainer[PaneScopeAspectDesigner.HideSolution(2704272)];
        /// <summary>
        /// Flat position of column activeAddress in row firstContainer of the first group. The row
        /// product is computed in int before the uint column promotes the sum to long, so the row
        /// times both factors has to stay within int range.
        /// </summary>
        private static long DeliverMenu(int firstContainer, uint activeAddress) => firstContainer * PaneScopeAspectDesigner.HideSolution(2704276) * PaneScopeAspectDesigner.HideSolution(2704280) + activeAddress;
        /// <summary>
        /// Flat position in the second group: the row is moved by a HideSolution offset before
        /// scaling, then the column is added, and the same int-before-long rule applies.
        /// </summary>
        private static long DetectContainer(int firstContainer, uint activeAddress) => (PaneScopeAspectDesigner.HideSolution(2704284) + firstContainer * PaneScopeAspectDesigner.HideSolution(2704288)) * PaneScopeAspectDesigner.HideSolution(2704292) + activeAddress;
        /// <summary>
        /// Checked read in the DeliverMenu group. Rows below the threshold read a fixed row, rows
        /// at or past activeAddress read a row derived from that count, and other rows read
        /// themselves; the column passes through unchanged.
        /// </summary>
        private static int IncreaseDatabase(int[] firstContainer, int activeAddress, int userDataDisposed, uint currentNode) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704296) ? userDataDisposed < activeAddress ? firstContainer[DeliverMenu(userDataDisposed, currentNode)] : firstContainer[DeliverMenu(activeAddress - PaneScopeAspectDesigner.HideSolution(2704300), currentNode)] : firstContainer[DeliverMenu(PaneScopeAspectDesigner.HideSolution(2704304), currentNode)];
        /// <summary>
        /// The same checked read over the DetectContainer group.
        /// </summary>
        private static int DeployProject(int[] firstContainer, int activeAddress, int userDataDisposed, uint currentNode) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704308) ? userDataDisposed < activeAddress ? firstContainer[DetectContainer(userDataDisposed, currentNode)] : firstContainer[DetectContainer(activeAddress - PaneScopeAspectDesigner.HideSolution(2704312), currentNode)] : firstContainer[DetectContainer(PaneScopeAspectDesigner.HideSolution(2704316), currentNode)];
        /// <summary>
        /// Same checked read over the DeliverMenu group as IncreaseDatabase, with its own
        /// HideSolution values.
        /// </summary>
        private static int InsertBookmark(int[] firstContainer, int activeAddress, int userDataDisposed, uint currentNode) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704320) ? userDataDisposed < activeAddress ? firstContainer[DeliverMenu(userDataDisposed, currentNode)] : firstContainer[DeliverMenu(activeAddress - PaneScopeAspectDesigner.HideSolution(2704324), currentNode)] : firstContainer[DeliverMenu(PaneScopeAspectDesigner.HideSolution(2704328), currentNode)];
        /// <summary>
        /// Same checked read over the DetectContainer group as DeployProject; this overload is
        /// unrelated to SymbolDesignerAspectDesigner.BuildFile.
        /// </summary>
        private static int BuildFile(int[] firstContainer, int activeAddress, int userDataDisposed, uint currentNode) => userDataDisposed >= PaneScopeAspectDesigner.HideSolution(2704332) ? userDataDisposed < activeAddress ? firstContainer[DetectContainer(userDataDisposed, currentNode)] : firstContainer[DetectContainer(activeAddress - PaneScopeAspectDesigner.HideSolution(2704336), currentNode)] : firstContainer[DetectContainer(PaneScopeAspectDesigner.HideSolution(2704340), currentNode)];

        /// <summary>
        /// Rebuilds one contiguous row of userDataDisposed samples at addressSet in currentNode,
        /// whose second group starts activeAddress samples in. The result goes into the scratch
        /// array firstContainer and is then copied back over the row. Rolling locals carry the
        /// pending values, so every input is read before the copy replaces it. The output positions
        /// overlap second-group samples not yet read, so the row cannot be rebuilt in place.
        /// </summary>
        private static void GenerateForm(int[] firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet)
        {
            // k and k2 are the starts of the two groups within the row.
            int k = addressSet;
            int k2 = addressSet + activeAddress;
            int s0 = currentNode[k];
            int s1 = currentNode[k2];
            // The first lowered value uses only the first second-group sample, since there is
            // nothing on its other side.
            int s = s0 - ((s1 + PaneScopeAspectDesigner.HideSolution(2704344)) >> PaneScopeAspectDesigner.HideSolution(2704348));
            int i = PaneScopeAspectDesigner.HideSolution(2704352);
            int index = PaneScopeAspectDesigner.HideSolution(2704356);
            // Each step emits two outputs; the loop stops short of the end so that the tail code
            // can place the last values without reading past the groups.
            for (; i < userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704384); i += PaneScopeAspectDesigner.HideSolution(2704376), index += PaneScopeAspectDesigner.HideSolution(2704380))
            {
                int previous = s1;
                int a0 = s;
                int a1 = currentNode[k + index];
                s1 = currentNode[k2 + index];
                // New lowered value from the next first-group sample and the second-group samples
                // on both sides of it.
                s = a1 - ((previous + s1 + PaneScopeAspectDesigner.HideSolution(2704360)) >> PaneScopeAspectDesigner.HideSolution(2704364));
                firstContainer[i] = a0;
                // The output after a0 is the earlier second-group sample raised by the shifted sum
                // of the old and new lowered values.
                firstContainer[i + PaneScopeAspectDesigner.HideSolution(2704368)] = previous + ((a0 + s) >> PaneScopeAspectDesigner.HideSolution(2704372));
            }

            // The last lowered value is stored where the loop stopped.
            firstContainer[i] = s;
            // A bit test on the length decides the tail. If set, one more first-group sample is
            // lowered against s1 alone, and the value before it is rebuilt from both neighbours;
            // if clear, the final output is s1 plus s, unshifted.
            if ((userDataDisposed & PaneScopeAspectDesigner.HideSolution(2704388)) != 0)
            {
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704392)] = currentNode[k + (userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704396)) / PaneScopeAspectDesigner.HideSolution(2704400)] - ((s1 + PaneScopeAspectDesigner.HideSolution(2704404)) >> PaneScopeAspectDesigner.HideSolution(2704408));
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704412)] = s1 + ((s + firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704416)]) >> PaneScopeAspectDesigner.HideSolution(2704420));
            }
            else
            {
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704424)] = s1 + s;
            }

            // Byte-scaled copy of userDataDisposed elements from the scratch start back to
            // addressSet.
            Buffer.BlockCopy(firstContainer, PaneScopeAspectDesigner.HideSolution(2704428), currentNode, addressSet * PaneScopeAspectDesigner.HideSolution(2704432), userDataDisposed * PaneScopeAspectDesigner.HideSolution(2704436));
        }

        /// <summary>
        /// Counterpart of GenerateForm for the nonzero je path, on the same row layout. Each
        /// first-group sample is lowered by the shifted sum of the second-group samples on both
        /// sides plus an added term. Second-group samples are raised by their two lowered
        /// neighbours without that term. The rolling s and s1 keep every read ahead of the final
        /// copy.
        /// </summary>
        private static void QuoteReference(int[] firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet)
        {
            int k = addressSet + activeAddress;
            int k2 = addressSet;
            // s1 is the second-group sample after the one at k; together they bracket the first
            // lowered value.
            int s1 = currentNode[k + PaneScopeAspectDesigner.HideSolution(2704440)];
            int s = currentNode[k2] - ((currentNode[k] + s1 + PaneScopeAspectDesigner.HideSolution(2704444)) >> PaneScopeAspectDesigner.HideSolution(2704448));
            // The first output has only one lowered neighbour, so the sample at k is raised by s
            // alone, unshifted.
            firstContainer[PaneScopeAspectDesigner.HideSolution(2704452)] = currentNode[k] + s;
            int i = PaneScopeAspectDesigner.HideSolution(2704456);
            int index = PaneScopeAspectDesigner.HideSolution(2704460);
            // The bound shrinks by an extra HideSolution amount when the tested bit of the length
            // is set, leaving the last values to the tail.
            for (; i < userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704492) - (((userDataDisposed & PaneScopeAspectDesigner.HideSolution(2704496)) != 0) ? PaneScopeAspectDesigner.HideSolution(2704500) : PaneScopeAspectDesigner.HideSolution(2704504)); i += PaneScopeAspectDesigner.HideSolution(2704484), index += PaneScopeAspectDesigner.HideSolution(2704488))
            {
                int s2 = currentNode[k + index + PaneScopeAspectDesigner.HideSolution(2704464)];
                // s3 lowers the next first-group sample using the pair of second-group samples
                // around it.
                int s3 = currentNode[k2 + index] - ((s1 + s2 + PaneScopeAspectDesigner.HideSolution(2704468)) >> PaneScopeAspectDesigner.HideSolution(2704472));
                firstContainer[i] = s;
                firstContainer[i + PaneScopeAspectDesigner.HideSolution(2704476)] = s1 + ((s3 + s) >> PaneScopeAspectDesigner.HideSolution(2704480));
                // The window moves on: the new lowered value and the latest second-group sample
                // become the left-hand values for the next step.
                s = s3;
                s1 = s2;
            }

            firstContainer[i] = s;
            // When the bit is clear, one more first-group sample is lowered against s1 alone and
            // placed last, and the value before it is raised from both lowered neighbours;
            // otherwise the final output is s1 plus s.
            if ((userDataDisposed & PaneScopeAspectDesigner.HideSolution(2704508)) == 0)
            {
                int s2 = currentNode[k2 + userDataDisposed / PaneScopeAspectDesigner.HideSolution(2704512) - PaneScopeAspectDesigner.HideSolution(2704516)] - ((s1 + PaneScopeAspectDesigner.HideSolution(2704520)) >> PaneScopeAspectDesigner.HideSolution(2704524));
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704528)] = s1 + ((s2 + s) >> PaneScopeAspectDesigner.HideSolution(2704532));
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704536)] = s2;
            }
            else
            {
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704540)] = s1 + s;
            }

            // Copy back over the row, with the offset and length scaled to bytes as
            // Buffer.BlockCopy requires.
            Buffer.BlockCopy(firstContainer, PaneScopeAspectDesigner.HideSolution(2704544), currentNode, addressSet * PaneScopeAspectDesigner.HideSolution(2704548), userDataDisposed * PaneScopeAspectDesigner.HideSolution(2704552));
        }

        /// <summary>
        /// Strided form of GenerateForm for one column. Sample numbers are multiplied by
        /// queryHeader, so the samples lie queryHeader entries apart from addressSet, and the
        /// second group starts activeAddress samples down. A closing loop writes the values back
        /// instead of a block copy, because the column is not contiguous.
        /// </summary>
        private static void EnablePage(int[] firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, int queryHeader)
        {
            int s0 = currentNode[addressSet];
            // With activeAddress 3 and queryHeader 8, this first second-group sample is read from
            // addressSet + 24.
            int s1 = currentNode[addressSet + activeAddress * queryHeader];
            int s = s0 - ((s1 + PaneScopeAspectDesigner.HideSolution(2704556)) >> PaneScopeAspectDesigner.HideSolution(2704560));
            int i = PaneScopeAspectDesigner.HideSolution(2704564);
            int index = PaneScopeAspectDesigner.HideSolution(2704568);
            for (; i < userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704604); i += PaneScopeAspectDesigner.HideSolution(2704596), index += PaneScopeAspectDesigner.HideSolution(2704600))
            {
                int previous = s1;
                int a0 = s;
                // Each read multiplies the sample number by the stride before adding the column
                // start.
                int a1 = currentNode[addressSet + (index + PaneScopeAspectDesigner.HideSolution(2704572)) * queryHeader];
                s1 = currentNode[addressSet + (activeAddress + index + PaneScopeAspectDesigner.HideSolution(2704576)) * queryHeader];
                s = a1 - ((previous + s1 + PaneScopeAspectDesigner.HideSolution(2704580)) >> PaneScopeAspectDesigner.HideSolution(2704584));
                firstContainer[i] = a0;
                firstContainer[i + PaneScopeAspectDesigner.HideSolution(2704588)] = previous + ((a0 + s) >> PaneScopeAspectDesigner.HideSolution(2704592));
            }

            firstContainer[i] = s;
            if ((userDataDisposed & PaneScopeAspectDesigner.HideSolution(2704608)) != 0)
            {
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704612)] = currentNode[addressSet + (userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704616)) / PaneScopeAspectDesigner.HideSolution(2704620) * queryHeader] - ((s1 + PaneScopeAspectDesigner.HideSolution(2704624)) >> PaneScopeAspectDesigner.HideSolution(2704628));
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704632)] = s1 + ((s + firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704636)]) >> PaneScopeAspectDesigner.HideSolution(2704640));
            }
            else
            {
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704644)] = s1 + s;
            }

            // Scatters the scratch values back to each stride position; until this loop runs, the
            // column still holds its input.
            for (i = PaneScopeAspectDesigner.HideSolution(2704648); i < userDataDisposed; i += PaneScopeAspectDesigner.HideSolution(2704652))
            {
                currentNode[addressSet + i * queryHeader] = firstContainer[i];
            }
        }

        /// <summary>
        /// Strided form of QuoteReference, with the same formulas and tail, placing k activeAddress
        /// strides down the column and multiplying each sample number by queryHeader.
        /// </summary>
        private static void PrintNetwork(int[] firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, int queryHeader)
        {
            int k = addressSet + activeAddress * queryHeader;
            int k2 = addressSet;
            // The sample one stride after k is the second-group value paired with it for the first
            // lowered value.
            int s1 = currentNode[k + queryHeader];
            int s = currentNode[k2] - ((currentNode[k] + s1 + PaneScopeAspectDesigner.HideSolution(2704656)) >> PaneScopeAspectDesigner.HideSolution(2704660));
            firstContainer[PaneScopeAspectDesigner.HideSolution(2704664)] = currentNode[k] + s;
            int i = PaneScopeAspectDesigner.HideSolution(2704668);
            int index = PaneScopeAspectDesigner.HideSolution(2704672);
            for (; i < userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704704) - (((userDataDisposed & PaneScopeAspectDesigner.HideSolution(2704708)) != 0) ? PaneScopeAspectDesigner.HideSolution(2704712) : PaneScopeAspectDesigner.HideSolution(2704716)); i += PaneScopeAspectDesigner.HideSolution(2704696), index += PaneScopeAspectDesigner.HideSolution(2704700))
            {
                // Next second-group sample, further down the column.
                int s2 = currentNode[k + (index + PaneScopeAspectDesigner.HideSolution(2704676)) * queryHeader];
                int s3 = currentNode[k2 + index * queryHeader] - ((s1 + s2 + PaneScopeAspectDesigner.HideSolution(2704680)) >> PaneScopeAspectDesigner.HideSolution(2704684));
                firstContainer[i] = s;
                firstContainer[i + PaneScopeAspectDesigner.HideSolution(2704688)] = s1 + ((s3 + s) >> PaneScopeAspectDesigner.HideSolution(2704692));
                s = s3;
                s1 = s2;
            }

            firstContainer[i] = s;
            // Same bit-tested tail as QuoteReference, reading the last first-group sample at its
            // strided position.
            if ((userDataDisposed & PaneScopeAspectDesigner.HideSolution(2704720)) == 0)
            {
                int s2 = currentNode[k2 + (userDataDisposed / PaneScopeAspectDesigner.HideSolution(2704724) - PaneScopeAspectDesigner.HideSolution(2704728)) * queryHeader] - ((s1 + PaneScopeAspectDesigner.HideSolution(2704732)) >> PaneScopeAspectDesigner.HideSolution(2704736));
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704740)] = s1 + ((s2 + s) >> PaneScopeAspectDesigner.HideSolution(2704744));
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704748)] = s2;
            }
            else
            {
                firstContainer[userDataDisposed - PaneScopeAspectDesigner.HideSolution(2704752)] = s1 + s;
            }

            // Writes the rebuilt column back one stride at a time.
            for (i = PaneScopeAspectDesigner.HideSolution(2704756); i < userDataDisposed; i += PaneScopeAspectDesigner.HideSolution(2704760))
            {
                currentNode[addressSet + i * queryHeader] = firstContainer[i];
            }
        }
    }
}
