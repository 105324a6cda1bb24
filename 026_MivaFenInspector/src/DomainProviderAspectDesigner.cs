/*
 * Checks and prepares state shared across this partial class, then uses it to recompute per-cell
 * float values over a row-by-column grid and to size output buffers. ExitReference drives the main
 * sequence. It installs a fresh StubManagerAspectDesigner in kk and moves userDataID references
 * into it. It then runs a chain of steps, each of which can end the sequence early, builds kp
 * through userDataID, and finishes with handler. CopyAddin and DisablePane dereference kp, so kp
 * must already be set, as userDataID does. Problems are reported by calling currentNode on the
 * ProcessContextAspectDesigner argument with a BuildDomain message and an argument array; that
 * call's result is discarded and the method returns a HideSolution-derived flag.
 */
using System;

namespace MivaFen.Inspector
{
    internal partial class DomainProviderAspectDesigner : ComponentCollectionAspectDesigner, ActionLoaderAspectDesigner, PageInfoAspectDesigner
    {
        public bool JoinForm(uint firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            // The value is stored before any null check, so km.valuesPosition keeps it even on the
            // paths that leave without touching kk.
            this.km.valuesPosition.firstContainer = firstContainer;
            if (this.kk != null)
            {
                if ((this.kk.addressMap != null) && (this.ki.activeAddress != null) && (this.ki.activeAddress.pu != null))
                {
                    // The same index i reads kk.addressMap and ki.activeAddress.pu, but the bound
                    // comes from kk.ge alone. Both arrays therefore need at least kk.ge entries.
                    for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2707096); i < this.kk.ge; i += (uint)PaneScopeAspectDesigner.HideSolution(2707108))
                    {
                        uint numrev = this.ki.activeAddress.pu[i].activeAddress;

                        // This runs entry by entry. Entries before the first one whose
                        // activeAddress is at or below firstContainer have already received it in
                        // generatorCache, and those writes stay when the method returns here. For
                        // example, with limits 9, 7, 3 and firstContainer 5, entries 0 and 1 get 5
                        // and the method stops at entry 2.
                        if (firstContainer >= numrev)
                        {
                            bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(721412), new object[PaneScopeAspectDesigner.HideSolution(2707100)]);
                            return PaneScopeAspectDesigner.HideSolution(2707104) != 0;
                        }
                        else
                        {
                            this.kk.addressMap[i].generatorCache = firstContainer;
                        }
                    }

                    // This result is reached only after every entry up to kk.ge was assigned
                    // without hitting the limit.
                    return PaneScopeAspectDesigner.HideSolution(2707112) != 0;
                }

                // Both remaining exits, for missing arrays and for a null kk, return the same
                // expression, so callers cannot tell them apart by the result.
                return PaneScopeAspectDesigner.HideSolution(2707116) != 0;
            }

            return PaneScopeAspectDesigner.HideSolution(2707116) != 0;
        }

        public bool SortConfig(uint firstContainer)
        {
            // Nothing is changed unless DeploymentSite.activeAddress() holds and kp has not been
            // built yet. Both refusals share the same return expression.
            if (DeploymentSite.activeAddress())
            {
                if (this.kp == null)
                {
                    // Any existing kq gets its activeAddress() call before the reference is
                    // dropped, so the old instance is handled before a new one is requested.
                    if (this.kq != null) this.kq.activeAddress();
                    this.kq = null;
                    // firstContainer is passed to the factory only when it is at or below the
                    // threshold. Above it, kq stays null and the fallback branch below runs.
                    if (firstContainer <= (uint)PaneScopeAspectDesigner.HideSolution(2707120)) this.kq = AssistantServiceAspectDesigner.firstContainer((int)firstContainer);
                    // A null kq, whether from skipping the factory or from the factory returning
                    // null, leads to a second request with a fixed argument. That path returns a
                    // different result from the direct success path, so callers can tell whether
                    // the fallback was used.
                    if (this.kq == null)
                    {
                        this.kq = AssistantServiceAspectDesigner.firstContainer(PaneScopeAspectDesigner.HideSolution(2707124));
                        return PaneScopeAspectDesigner.HideSolution(2707128) != 0;
                    }
                    else
                    {
                        return PaneScopeAspectDesigner.HideSolution(2707132) != 0;
                    }
                }
                else
                {
                    return PaneScopeAspectDesigner.HideSolution(2707136) != 0;
                }
            }
            else
            {
                return PaneScopeAspectDesigner.HideSolution(2707136) != 0;
            }
        }

        public bool CopyAddin(uint firstContainer, byte[] activeAddress, uint userDataDisposed, ResourceEditorAspectDesigner currentNode, ProcessContextAspectDesigner addressSet)
        {
            // reasonHeader gates the work. When it refuses, the report carries firstContainer as
            // its argument.
            if (!reasonHeader(firstContainer, currentNode, addressSet))
            {
                object[] args = new object[PaneScopeAspectDesigner.HideSolution(2707140)];
                args[PaneScopeAspectDesigner.HideSolution(2707144)] = firstContainer;
                bool reported = addressSet.currentNode(ImageOptionsAspectDesigner.BuildDomain(721564), args);
                return PaneScopeAspectDesigner.HideSolution(2707148) != 0;
            }

            // Before the byte data is handed to kp, firstContainer() is called on each queryHeader
            // entry up to kp.ol.ge. This uses this.kp, which must be set, as userDataID does in
            // ExitReference.
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2707152); i < this.kp.ol.ge; i += (uint)PaneScopeAspectDesigner.HideSolution(2707156)) this.kp.ok.firstContainer.queryHeader[i].firstContainer();
            // The caller's array and its stated length userDataDisposed go straight to
            // kp.managerLength. childId runs only after that call succeeds, and it has its own
            // report message.
            if (!this.kp.managerLength(activeAddress, userDataDisposed))
            {
                bool reported = addressSet.currentNode(ImageOptionsAspectDesigner.BuildDomain(721679), new object[PaneScopeAspectDesigner.HideSolution(2707160)]);
                return PaneScopeAspectDesigner.HideSolution(2707164) != 0;
            }
            else
            {
                if (!childId(currentNode, addressSet))
                {
                    object[] args = new object[PaneScopeAspectDesigner.HideSolution(2707168)];
                    args[PaneScopeAspectDesigner.HideSolution(2707172)] = firstContainer;
                    bool reported = addressSet.currentNode(ImageOptionsAspectDesigner.BuildDomain(721772), args);
                    return PaneScopeAspectDesigner.HideSolution(2707176) != 0;
                }
                return PaneScopeAspectDesigner.HideSolution(2707180) != 0;
            }
        }

        public bool DisablePane(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            // The helper is captured once, while the inner loop bound and the later buffer calls
            // read this.kp again. Both refer to the same object unless kp is replaced during the
            // loop.
            SymbolHelperAspectDesigner helper = this.kp;
            bool flag = PaneScopeAspectDesigner.HideSolution(2707184) != 0;
            uint columns = this.km.timer;
            uint rows = this.km.addressMap;
            // The cell count is the same timer × addressMap product used by managerInstance and
            // handler. For example, 3 by 4 gives 12 outer iterations. When the product equals the
            // HideSolution(2707188) value, flag takes its other value for the whole method.
            uint cnt = columns * rows;
            if ((int)cnt == PaneScopeAspectDesigner.HideSolution(2707188)) flag = PaneScopeAspectDesigner.HideSolution(2707192) != 0;
            uint max_len = (uint)PaneScopeAspectDesigner.HideSolution(2707196);
            // The working buffer is allocated once at the starting size and reused across cells.
            // It only grows.
            byte[] wrk_buf = new byte[max_len];
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2707200); i < cnt; i += (uint)PaneScopeAspectDesigner.HideSolution(2707244))
            {
                // reasonHeader is checked per cell with the cell index. The first refusal ends the
                // method, and cells already processed keep their changes.
                if (!reasonHeader(i, firstContainer, activeAddress)) return PaneScopeAspectDesigner.HideSolution(2707204) != 0;
                for (uint j = (uint)PaneScopeAspectDesigner.HideSolution(2707208); j < this.kp.ol.ge; j += (uint)PaneScopeAspectDesigner.HideSolution(2707216))
                {
                    DeploymentTypeAspectDesigner entry = helper.ok.firstContainer.queryHeader[j];
                    // In one mode each entry's previousContainer takes the userDataID of the
                    // ol.addressMap entry at the same index and generatorCache is set. In the
                    // other mode only firstContainer() is called on the entry.
                    if (flag)
                    {
                        ReferenceResolverAspectDesigner source = helper.ol.addressMap[j];
                        entry.previousContainer = source.userDataID;
                        entry.generatorCache = PaneScopeAspectDesigner.HideSolution(2707212) != 0;
                    }
                    else
                    {
                        entry.firstContainer();
                    }
                }

                // The needed length is read from kp on every cell, even in the flag mode where the
                // buffer is not used.
                uint buflen = this.kp.lockAvailable();
                if (!flag)
                {
                    // Growth keeps the old contents. For example, with max_len 64 and buflen 100,
                    // a 100-byte array is allocated, the first 64 bytes are copied in, and max_len
                    // becomes 100. A smaller buflen on a later cell reuses the larger array.
                    if (buflen > max_len)
                    {
                        byte[] new_wrk_buf = new byte[buflen];
                        if (wrk_buf != null) Buffer.BlockCopy(wrk_buf, PaneScopeAspectDesigner.HideSolution(2707220), new_wrk_buf, PaneScopeAspectDesigner.HideSolution(2707224), (int)max_len);
                        wrk_buf = new_wrk_buf;
                        max_len = buflen;
                    }

                    // The buffer starts at the initial max_len size, so it is always present here.
                    if (wrk_buf == null) return PaneScopeAspectDesigner.HideSolution(2707228) != 0;
                    // The same buffer is passed first to kp.activeAddress and then, with buflen,
                    // to kp.managerLength. The order matters because managerLength sees whatever
                    // the first call left in the array.
                    this.kp.activeAddress(wrk_buf);
                    if (!this.kp.managerLength(wrk_buf, buflen))
                    {
                        bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(721679), new object[PaneScopeAspectDesigner.HideSolution(2707232)]);
                        return PaneScopeAspectDesigner.HideSolution(2707236) != 0;
                    }
                }

                // childId runs for every cell in both modes, after the buffer step. A refusal
                // stops the loop at that cell.
                if (!childId(firstContainer, activeAddress)) return PaneScopeAspectDesigner.HideSolution(2707240) != 0;
            }
            return PaneScopeAspectDesigner.HideSolution(2707248) != 0;
        }

        public bool ExitReference(ResourceEditorAspectDesigner firstContainer, StubManagerAspectDesigner activeAddress, ProcessContextAspectDesigner userDataDisposed)
        {
            // Replacing kk first means every later step in this sequence, including userDataID and
            // handler, works on this new instance rather than any earlier one.
            this.kk = new StubManagerAspectDesigner();
            activeAddress.activeAddress(this.kk);
            if (activeAddress.addressMap != null)
            {
                // Each non-null userDataID is moved, not copied: it is placed in this.kk at the
                // same index and cleared in the caller's entry, so after the loop only this.kk
                // holds it. this.kk.addressMap must have at least activeAddress.ge entries after
                // the activeAddress call above.
                for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2707252); i < activeAddress.ge; i += (uint)PaneScopeAspectDesigner.HideSolution(2707256)) if (activeAddress.addressMap[i].userDataID != null)
                    {
                        this.kk.addressMap[i].userDataID = activeAddress.addressMap[i].userDataID;
                        activeAddress.addressMap[i].userDataID = null;
                    }
            }

            // Steps run in a fixed order. The first one whose check fails returns at once and
            // skips all later steps. Calls with no checked result, such as generatorCache and
            // JoinRegistry, cannot stop the sequence.
            this.generatorCache(firstContainer, userDataDisposed);
            if (!this.addressMap(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707260) != 0;
            if (!this.managerInstance(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707264) != 0;
            this.JoinRegistry(firstContainer, userDataDisposed);
            if (!this.lockDisposed(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707268) != 0;
            if (!this.containerHandle(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707272) != 0;
            if (!this.nextData(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707276) != 0;
            if (!this.DisableAspect(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707280) != 0;
            if (!this.OrderCondition(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707284) != 0;
            if (!this.RebuildNetwork(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707288) != 0;
            // DetachDisk uses the same DeploymentSite.currentNode(km.iv) gate as OpenDeployment's
            // GenerateImage and handler's extra allocation. ReplaceActivity also needs km.iv to
            // equal one exact value.
            if (DeploymentSite.currentNode(this.km.iv))
            {
                if (!this.DetachDisk(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707292) != 0;
                if (this.km.iv == PaneScopeAspectDesigner.HideSolution(2707296)) if (!this.ReplaceActivity(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707300) != 0;
            }

            if (!this.TestQueue(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707304) != 0;
            // cancelCache runs only when km.queryHeader is set, and FormatMenu only when a bit of
            // km.iv selected by the mask is set. When skipped, either step counts as passed.
            if (this.km.queryHeader != null) if (!this.cancelCache(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707308) != 0;
            if ((this.km.iv & PaneScopeAspectDesigner.HideSolution(2707312)) != 0) if (!this.FormatMenu(firstContainer, userDataDisposed)) return PaneScopeAspectDesigner.HideSolution(2707316) != 0;
            // rootUserData depends on kn being present, and its result is not checked.
            if (this.kn != null) this.rootUserData(firstContainer, userDataDisposed);
            // kp is built only here, after all checks pass, so an early return above leaves kp
            // unchanged. handler comes last because it reads kk and km as the earlier steps left
            // them.
            this.userDataID(firstContainer, userDataDisposed);
            this.handler(firstContainer, userDataDisposed);
            return PaneScopeAspectDesigner.HideSolution(2707320) != 0;
        }

        public bool OpenDeployment(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            // Only QuoteLine and the gated GenerateImage can stop this sequence. The three calls
            // after them run unconditionally, and nothing checks their outcome.
            if (!QuoteLine(firstContainer, activeAddress)) return PaneScopeAspectDesigner.HideSolution(2707324) != 0;
            if (DeploymentSite.currentNode(this.km.iv)) if (!GenerateImage(firstContainer, activeAddress)) return PaneScopeAspectDesigner.HideSolution(2707328) != 0;
            SplitTeltanex(firstContainer, activeAddress);
            EnableDisk(firstContainer, activeAddress);
            lastColor(firstContainer, activeAddress);
            return PaneScopeAspectDesigner.HideSolution(2707332) != 0;
        }

        private MemoryDictionaryAspectDesigner addressSet(uint firstContainer)
        {
            MemoryDictionaryAspectDesigner[] entries = this.kg;
            // This is a linear search of kg by key. With duplicate keys the first match wins, and
            // an empty kg goes straight to the fallback.
            for (int i = PaneScopeAspectDesigner.HideSolution(2707336); i < entries.Length; i += PaneScopeAspectDesigner.HideSolution(2707340))
            {
                MemoryDictionaryAspectDesigner entry = entries[i];
                if (entry.firstContainer == firstContainer) return entry;
            }

            // No match yields a new entry instead of null. queryHeader treats an entry whose
            // firstContainer is 0 as not found.
            return new MemoryDictionaryAspectDesigner((uint)PaneScopeAspectDesigner.HideSolution(2707344), (MethodFactoryAspectDesigner)PaneScopeAspectDesigner.HideSolution(2707348), null);
        }

        private bool queryHeader(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            // ki.firstContainer is set at the start and reset at the end. Its bits are tested
            // against each entry's activeAddress mask inside the loop below.
            this.ki.firstContainer = (uint)PaneScopeAspectDesigner.HideSolution(2707352);
            if (!this.generatorCollection(firstContainer, activeAddress))
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(721889), new object[PaneScopeAspectDesigner.HideSolution(2707356)]);
                return PaneScopeAspectDesigner.HideSolution(2707360) != 0;
            }

            // Each firstContainer.previousContainer call must return exactly the expected value.
            // Every mismatch in this method reports the same 717132 message.
            if ((int)firstContainer.previousContainer(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707364), (uint)PaneScopeAspectDesigner.HideSolution(2707368), activeAddress) != PaneScopeAspectDesigner.HideSolution(2707372))
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(717132), new object[PaneScopeAspectDesigner.HideSolution(2707376)]);
                return PaneScopeAspectDesigner.HideSolution(2707380) != 0;
            }

            // The loop runs until the value read equals the HideSolution(2707552) value. Any other
            // value below the minimum is reported with that value as the argument.
            uint avail = ResourceEditorAspectDesigner.addressSet(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707384));
            // These flags record whether entries with three specific keys were seen. They are
            // checked only after the loop, each with its own message.
            bool fd1 = PaneScopeAspectDesigner.HideSolution(2707388) != 0;
            bool fd2 = PaneScopeAspectDesigner.HideSolution(2707392) != 0;
            bool fd3 = PaneScopeAspectDesigner.HideSolution(2707396) != 0;
            while ((int)avail != PaneScopeAspectDesigner.HideSolution(2707552))
            {
                if (avail < (uint)PaneScopeAspectDesigner.HideSolution(2707400))
                {
                    object[] args = new object[PaneScopeAspectDesigner.HideSolution(2707404)];
                    args[PaneScopeAspectDesigner.HideSolution(2707408)] = avail;
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(721936), args);
                    return PaneScopeAspectDesigner.HideSolution(2707412) != 0;
                }

                MemoryDictionaryAspectDesigner addr_size = addressSet((uint)avail);
                // For an unknown key, ReduceDockingPane supplies a replacement value through
                // avail. If that value equals the HideSolution(2707424) value, the loop ends
                // without processing an entry. Otherwise the lookup is repeated with the new
                // value.
                if (addr_size.firstContainer == 0)
                {
                    if (!ReduceDockingPane(firstContainer, out avail, activeAddress))
                    {
                        bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722043), new object[PaneScopeAspectDesigner.HideSolution(2707416)]);
                        return PaneScopeAspectDesigner.HideSolution(2707420) != 0;
                    }

                    if ((int)avail == PaneScopeAspectDesigner.HideSolution(2707424))
                    {
                        break;
                    }
                    else
                    {
                        addr_size = addressSet((uint)avail);
                    }
                }

                if ((int)addr_size.firstContainer == PaneScopeAspectDesigner.HideSolution(2707428)) fd1 = PaneScopeAspectDesigner.HideSolution(2707432) != 0;
                if ((int)addr_size.firstContainer == PaneScopeAspectDesigner.HideSolution(2707436)) fd2 = PaneScopeAspectDesigner.HideSolution(2707440) != 0;
                if ((int)addr_size.firstContainer == PaneScopeAspectDesigner.HideSolution(2707444)) fd3 = PaneScopeAspectDesigner.HideSolution(2707448) != 0;
                // The entry's activeAddress mask must share at least one bit with
                // ki.firstContainer, or the method stops with a report.
                if ((this.ki.firstContainer & addr_size.activeAddress) == 0)
                {
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(717340), new object[PaneScopeAspectDesigner.HideSolution(2707452)]);
                    return PaneScopeAspectDesigner.HideSolution(2707456) != 0;
                }

                if ((int)firstContainer.previousContainer(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707460), (uint)PaneScopeAspectDesigner.HideSolution(2707464), activeAddress) != PaneScopeAspectDesigner.HideSolution(2707468))
                {
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(717132), new object[PaneScopeAspectDesigner.HideSolution(2707472)]);
                    return PaneScopeAspectDesigner.HideSolution(2707476) != 0;
                }

                uint cur_pos = ResourceEditorAspectDesigner.addressSet(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707480));
                // cur_pos must be at least the minimum before the constant is subtracted on the
                // next line. That keeps the uint subtraction from wrapping, provided the two
                // constants allow it.
                if ((cur_pos < (uint)PaneScopeAspectDesigner.HideSolution(2707484)))
                {
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722152), new object[PaneScopeAspectDesigner.HideSolution(2707488)]);
                    return PaneScopeAspectDesigner.HideSolution(2707492) != 0;
                }

                cur_pos -= (uint)PaneScopeAspectDesigner.HideSolution(2707496);
                // If cur_pos is larger than ki.currentNode, UpdateControl is called with it before
                // previousContainer is asked to handle cur_pos. The result of that call must equal
                // cur_pos.
                if (cur_pos > this.ki.currentNode) UpdateControl(cur_pos);
                if (firstContainer.previousContainer(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707500), cur_pos, activeAddress) != cur_pos)
                {
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(717132), new object[PaneScopeAspectDesigner.HideSolution(2707504)]);
                    return PaneScopeAspectDesigner.HideSolution(2707508) != 0;
                }

                if (!addr_size.userDataDisposed(this.ki.userDataDisposed, (uint)cur_pos, activeAddress))
                {
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722193), new object[PaneScopeAspectDesigner.HideSolution(2707512)]);
                    return PaneScopeAspectDesigner.HideSolution(2707516) != 0;
                }

                // kn receives the entry key, the span from cur_pos to lockAvailable() less a
                // constant, and cur_pos plus a constant. For example, lockAvailable 1000 and
                // cur_pos 200 give 800 minus that constant for the span.
                this.kn.userDataDisposed(addr_size.firstContainer, (uint)((int)((uint)firstContainer.lockAvailable() - cur_pos) - PaneScopeAspectDesigner.HideSolution(2707520)), cur_pos + (uint)PaneScopeAspectDesigner.HideSolution(2707524));
                if ((int)firstContainer.previousContainer(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707528), (uint)PaneScopeAspectDesigner.HideSolution(2707532), activeAddress) != PaneScopeAspectDesigner.HideSolution(2707536))
                {
                    bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(717132), new object[PaneScopeAspectDesigner.HideSolution(2707540)]);
                    return PaneScopeAspectDesigner.HideSolution(2707544) != 0;
                }

                avail = ResourceEditorAspectDesigner.addressSet(this.ki.userDataDisposed, PaneScopeAspectDesigner.HideSolution(2707548));
            }

            // The key flags are checked in a fixed order, so only the first missing key is
            // reported.
            if (!fd1)
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722310), new object[PaneScopeAspectDesigner.HideSolution(2707556)]);
                return PaneScopeAspectDesigner.HideSolution(2707560) != 0;
            }

            if (!fd2)
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722401), new object[PaneScopeAspectDesigner.HideSolution(2707564)]);
                return PaneScopeAspectDesigner.HideSolution(2707568) != 0;
            }

            if (!fd3)
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722492), new object[PaneScopeAspectDesigner.HideSolution(2707572)]);
                return PaneScopeAspectDesigner.HideSolution(2707576) != 0;
            }

            if (!this.km.firstContainer(activeAddress))
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722583), new object[PaneScopeAspectDesigner.HideSolution(2707580)]);
                return PaneScopeAspectDesigner.HideSolution(2707584) != 0;
            }

            // The result of this call is stored but not used, so it cannot change the outcome.
            bool fd = activeAddress.activeAddress(ImageOptionsAspectDesigner.BuildDomain(722634), new object[PaneScopeAspectDesigner.HideSolution(2707588)]);

            // kn.fp is derived from lockAvailable() less a constant, and ki.firstContainer is
            // reset before the final return.
            this.kn.fp = (uint)((int)(uint)firstContainer.lockAvailable() - PaneScopeAspectDesigner.HideSolution(2707592));
            this.ki.firstContainer = (uint)PaneScopeAspectDesigner.HideSolution(2707596);
            return PaneScopeAspectDesigner.HideSolution(2707600) != 0;
        }

        private bool addressMap(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            // The eventual result is taken from ki.firstContainer before the range checks. The
            // checks below can only replace it with the failure return.
            bool res = ((int)this.ki.firstContainer == PaneScopeAspectDesigner.HideSolution(2707604));
            // The value read from the first grid entry's first pu field must lie above the lower
            // constant and not above the upper one. All three failures here share the 722715
            // message.
            if ((this.km.managerLength[PaneScopeAspectDesigner.HideSolution(2707608)].pu[PaneScopeAspectDesigner.HideSolution(2707612)].activeAddress <= (uint)PaneScopeAspectDesigner.HideSolution(2707616)) || (this.km.managerLength[PaneScopeAspectDesigner.HideSolution(2707620)].pu[PaneScopeAspectDesigner.HideSolution(2707624)].activeAddress > (uint)PaneScopeAspectDesigner.HideSolution(2707628)))
            {
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722715), new object[PaneScopeAspectDesigner.HideSolution(2707632)]);
                return PaneScopeAspectDesigner.HideSolution(2707636) != 0;
            }
            else if (this.km.currentNode < (uint)(PaneScopeAspectDesigner.HideSolution(2707640) << ((int)this.km.managerLength[PaneScopeAspectDesigner.HideSolution(2707644)].pu[PaneScopeAspectDesigner.HideSolution(2707648)].activeAddress - PaneScopeAspectDesigner.HideSolution(2707652) & PaneScopeAspectDesigner.HideSolution(2707656))))
            {
                // km.currentNode must reach the constant shifted left by (value − constant), with
                // the shift count masked. Raising the value by one doubles the required minimum
                // unless the masked count wraps.
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722715), new object[PaneScopeAspectDesigner.HideSolution(2707660)]);
                return PaneScopeAspectDesigner.HideSolution(2707664) != 0;
            }
            else if (this.km.addressSet < (uint)(PaneScopeAspectDesigner.HideSolution(2707668) << ((int)this.km.managerLength[PaneScopeAspectDesigner.HideSolution(2707672)].pu[PaneScopeAspectDesigner.HideSolution(2707676)].activeAddress - PaneScopeAspectDesigner.HideSolution(2707680) & PaneScopeAspectDesigner.HideSolution(2707684))))
            {
                // km.addressSet faces the same power-of-two minimum as km.currentNode, derived
                // from the same grid field.
                bool reported = activeAddress.currentNode(ImageOptionsAspectDesigner.BuildDomain(722715), new object[PaneScopeAspectDesigner.HideSolution(2707688)]);
                return PaneScopeAspectDesigner.HideSolution(2707692) != 0;
            }
            else
            {
                return res;
            }
        }

        /// <summary>
        /// This uses the same test of ki.firstContainer as addressMap's result, against its own
        /// constant. Both parameters are ignored.
        /// </summary>
        private bool timer(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress) => ((int)this.ki.firstContainer == PaneScopeAspectDesigner.HideSolution(2707696));

        private bool managerInstance(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            bool res = PaneScopeAspectDesigner.HideSolution(2707700) != 0;
            // The per-cell checks run only when the masked bits of km.iv equal the given value.
            // Otherwise the initial res is returned unchanged.
            if ((km.iv & PaneScopeAspectDesigner.HideSolution(2707704)) == PaneScopeAspectDesigner.HideSolution(2707708))
            {
                uint cnt = this.km.timer * this.km.addressMap;
                for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2707712); i < cnt; i += (uint)PaneScopeAspectDesigner.HideSolution(2707736))
                {
                    ImageEventArgsAspectDesigner evargs = this.km.managerLength[i];
                    // Only cells whose pi equals the given value are checked. Each such cell needs
                    // a non-null reasonHeader, and each of its first kk.ge pu entries must have
                    // the masked queryHeader bits equal to the constant.
                    if ((int)evargs.pi == PaneScopeAspectDesigner.HideSolution(2707716))
                    {
                        // Because of the &&, once res turns false it stays false, yet the loops
                        // still visit every remaining cell.
                        res = res && (evargs.reasonHeader != null);
                        for (uint j = (uint)PaneScopeAspectDesigner.HideSolution(2707720); j < this.kk.ge; j += (uint)PaneScopeAspectDesigner.HideSolution(2707732))
                        {
                            FormTableAspectDesigner fieldval = evargs.pu[j];
                            res = res && (((int)fieldval.queryHeader & PaneScopeAspectDesigner.HideSolution(2707724)) == PaneScopeAspectDesigner.HideSolution(2707728));
                        }
                    }
                }
            }

            return res;
        }

        private void previousContainer(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
        }

        private void generatorCache(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
        }

        private void userDataID(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            // Each call builds a new kp that replaces any earlier one. It is then linked to the
            // current kk, km and kq, so those must already hold their final values for this run.
            this.kp = SymbolHelperAspectDesigner.userDataDisposed(PaneScopeAspectDesigner.HideSolution(2707740) != 0);
            this.kp.currentNode(this.kk, this.km, this.kq);
        }

        private void handler(ResourceEditorAspectDesigner firstContainer, ProcessContextAspectDesigner activeAddress)
        {
            StubManagerAspectDesigner stub = this.kk;
            // divisor and factor come from the first stub entry's fields plus the entry count ge.
            // They scale every per-cell value computed in the first pass.
            uint divisor = (uint)PaneScopeAspectDesigner.HideSolution(2707744) * stub.addressMap[PaneScopeAspectDesigner.HideSolution(2707748)].fz * stub.addressMap[PaneScopeAspectDesigner.HideSolution(2707752)].activeAddress;
            uint factor = stub.ge * stub.addressMap[PaneScopeAspectDesigner.HideSolution(2707756)].addressMap;
            ToolboxTypeAspectDesigner toolbox = this.km;
            // step spreads lockAvailable() evenly over the grid. For example, 1200 over 3 × 4
            // cells gives 100 per cell. A zero-sized grid gives an infinite or NaN step rather
            // than an exception.
            float step = firstContainer.lockAvailable() / (float)(toolbox.timer * toolbox.addressMap);
            DiskServiceAspectDesigner measure = null;
            // measure is chosen once by whether toolbox.nameSet.timer is nonzero, and its value
            // per item is divided by item.pg to get that item's offset.
            if (toolbox.nameSet.timer != 0) measure = ImageEventArgsAspectDesigner.addressMap; else measure = ImageEventArgsAspectDesigner.timer;
            int index = PaneScopeAspectDesigner.HideSolution(2707760);
            // index walks managerLength row by row and column by column within a row, so cells
            // must be stored in that row-major order.
            for (uint row = (uint)PaneScopeAspectDesigner.HideSolution(2707764); row < toolbox.timer; row += (uint)PaneScopeAspectDesigner.HideSolution(2707816))
            {
                for (uint column = (uint)PaneScopeAspectDesigner.HideSolution(2707768); column < toolbox.addressMap; column += (uint)PaneScopeAspectDesigner.HideSolution(2707812))
                {
                    ImageEventArgsAspectDesigner item = toolbox.managerLength[index];
                    float offset = (float)measure(item) / (float)item.pg;
                    // The cell rectangle spans currentNode in width and addressSet in height from
                    // origin (iw, userDataDisposed). Its edges are combined with stub.ga to
                    // stub.gd by the SymbolDesignerAspectDesigner helpers.
                    int left = SymbolDesignerAspectDesigner.HideSolution((int)(toolbox.iw + column * toolbox.currentNode), (int)stub.ga);
                    int top = SymbolDesignerAspectDesigner.HideSolution((int)(toolbox.userDataDisposed + row * toolbox.addressSet), (int)stub.gb);
                    int right = SymbolDesignerAspectDesigner.AddProcess((int)toolbox.iw + ((int)column + PaneScopeAspectDesigner.HideSolution(2707772)) * (int)toolbox.currentNode, (int)stub.gc);
                    int bottom = SymbolDesignerAspectDesigner.AddProcess((int)toolbox.userDataDisposed + ((int)row + PaneScopeAspectDesigner.HideSolution(2707776)) * (int)toolbox.addressSet, (int)stub.gd);
                    // Each pj value above the threshold is replaced by factor × area ÷ (pj ×
                    // divisor) − offset. For example, factor 6, area 100, pj 3 and divisor 2 give
                    // 600 ÷ 6 = 100 before the offset is taken off. Values at or below the
                    // threshold are left alone.
                    if (item.pj[PaneScopeAspectDesigner.HideSolution(2707780)] > PaneScopeAspectDesigner.Publish(2707784)) item.pj[PaneScopeAspectDesigner.HideSolution(2707788)] = (float)(uint)((int)factor * (right - left) * (bottom - top)) / (item.pj[PaneScopeAspectDesigner.HideSolution(2707792)] * (float)divisor) - offset;
                    for (uint k = (uint)PaneScopeAspectDesigner.HideSolution(2707796); k < item.pg; k += (uint)PaneScopeAspectDesigner.HideSolution(2707804)) if (item.pj[k] > PaneScopeAspectDesigner.Publish(2707800)) item.pj[k] = (float)(uint)((int)factor * (right - left) * (bottom - top)) / (item.pj[k] * (float)divisor) - offset;
                    index += PaneScopeAspectDesigner.HideSolution(2707808);
                }
            }

            index = PaneScopeAspectDesigner.HideSolution(2707820);
            for (uint row = (uint)PaneScopeAspectDesigner.HideSolution(2707824); row < toolbox.timer; row += (uint)PaneScopeAspectDesigner.HideSolution(2707920))
            {
                for (uint column = (uint)PaneScopeAspectDesigner.HideSolution(2707828); column < toolbox.addressMap; column += (uint)PaneScopeAspectDesigner.HideSolution(2707916))
                {
                    ImageEventArgsAspectDesigner item = toolbox.managerLength[index];
                    int pos = PaneScopeAspectDesigner.HideSolution(2707832);
                    if (item.pj[pos] > PaneScopeAspectDesigner.Publish(2707836))
                    {
                        item.pj[pos] -= step;
                        // The first value drops by step but is kept from falling below a floor
                        // constant.
                        if (item.pj[pos] < PaneScopeAspectDesigner.Publish(2707840)) item.pj[pos] = PaneScopeAspectDesigner.Publish(2707844);
                    }

                    pos += PaneScopeAspectDesigner.HideSolution(2707848);
                    // middle leaves out the first and last values, which have their own rules. The
                    // values in between drop by step but stay at least a fixed gap above the
                    // previous value.
                    uint middle = item.pg - (uint)PaneScopeAspectDesigner.HideSolution(2707852);
                    for (uint k = (uint)PaneScopeAspectDesigner.HideSolution(2707856); k < middle; k += (uint)PaneScopeAspectDesigner.HideSolution(2707884))
                    {
                        if (item.pj[pos] > PaneScopeAspectDesigner.Publish(2707860))
                        {
                            item.pj[pos] -= step;
                            // For example, with step 100, a value of 250 falls to 150. If the
                            // previous value is 180, it is raised to 180 plus the gap.
                            if (item.pj[pos] < item.pj[pos - PaneScopeAspectDesigner.HideSolution(2707864)] + PaneScopeAspectDesigner.Publish(2707868)) item.pj[pos] = item.pj[pos - PaneScopeAspectDesigner.HideSolution(2707872)] + PaneScopeAspectDesigner.Publish(2707876);
                        }

                        pos += PaneScopeAspectDesigner.HideSolution(2707880);
                    }

                    if (item.pj[pos] > PaneScopeAspectDesigner.Publish(2707888))
                    {
                        // The last value drops by step plus an extra constant, and then the same
                        // gap rule against its predecessor applies.
                        item.pj[pos] -= step + PaneScopeAspectDesigner.Publish(2707892);
                        if (item.pj[pos] < item.pj[pos - PaneScopeAspectDesigner.HideSolution(2707896)] + PaneScopeAspectDesigner.Publish(2707900)) item.pj[pos] = item.pj[pos - PaneScopeAspectDesigner.HideSolution(2707904)] + PaneScopeAspectDesigner.Publish(2707908);
                    }

                    index += PaneScopeAspectDesigner.HideSolution(2707912);
                }
            }

            uint total = (uint)PaneScopeAspectDesigner.HideSolution(2707924);
            for (uint i = (uint)PaneScopeAspectDesigner.HideSolution(2707928); i < stub.ge; i += (uint)PaneScopeAspectDesigner.HideSolution(2707932))
            {
                ReferenceResolverAspectDesigner entry = stub.addressMap[i];
                // Each stub entry adds the product of the two DetachControl results and its
                // addressMap count to the buffer size.
                total += SymbolDesignerAspectDesigner.DetachControl(toolbox.currentNode, entry.fz) * SymbolDesignerAspectDesigner.DetachControl(toolbox.addressSet, entry.activeAddress) * entry.addressMap;
            }

            // The sum is scaled by the ratio of two ReduceAspect values, then raised by a constant
            // and by SelectProcess().
            total = (uint)(total * PaneScopeAspectDesigner.ReduceAspect(2707936) / PaneScopeAspectDesigner.ReduceAspect(2707944));
            total += (uint)PaneScopeAspectDesigner.HideSolution(2707952);
            total += SelectProcess();
            kj.timer = total;
            // kj.addressMap is reallocated to exactly kj.timer bytes on every call, so its earlier
            // contents are not kept.
            kj.addressMap = new byte[(int)kj.timer];
            // The extra kj.currentNode buffer, sized as a multiple of kj.queryHeader, is allocated
            // only under the same DeploymentSite.currentNode(iv) gate that ExitReference uses for
            // DetachDisk.
            if (DeploymentSite.currentNode(toolbox.iv))
            {
                kj.currentNode = new byte[PaneScopeAspectDesigner.HideSolution(2707956) * (int)kj.queryHeader];
                kj.addressSet = PaneScopeAspectDesigner.HideSolution(2707960);
            }
        }
    }
}
