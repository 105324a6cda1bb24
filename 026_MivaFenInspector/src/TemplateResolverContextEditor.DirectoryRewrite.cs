/*
 * Walks a chain of directory blocks in the underlying stream. For each block it reads an entry
 * count and the entry records, builds a rewritten copy of each entry, writes the copy at a new
 * position taken from the cursor in sw, and links it into the chain. CloseSolution is the only
 * method here. It relies on other members of the class to position the stream (FormatEmulator,
 * ResolveDialog), to obtain values (ReplaceMenu, EditProcess, HidePath, RegisterMemory) and to
 * emit them (IncreaseWindow, FormatPartition, CheckLine, NavigateConfig). Bit tests on rw decide
 * which value conversions run, and any failed step reports through RebuildBookmark and returns at
 * once.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal partial class TemplateResolverContextEditor : IDisposable
    {
        /// <summary>
        /// Every exit returns a bool taken from a PaneManagerContextEditor.SaveLine lookup, and
        /// each failure path first passes a message from IconConverterContextEditor.NavigateXmlFile
        /// to RebuildBookmark. The method reads and changes the shared fields rw, sr, sw, sx and
        /// sy, and it compares against rx. The starting block position comes from
        /// sr.messageCollection, so sr must already hold it when this runs.
        /// </summary>
        private bool CloseSolution()
        {
            // These locals carry state from one pass of the block loop to the next. reserved10 is
            // the position of the block to read, and reserved9 is where the next link gets
            // written. pendingDispatchCount, lines, header and foot track a secondary run of
            // blocks. All of them start from table lookups except reserved10, which is seeded from
            // sr.messageCollection before sr is reset below.
            uint objLoadingCount = (uint)PaneManagerContextEditor.SaveLine(2735656);
            uint reserved10 = (uint)sr.messageCollection;
            ulong reserved9 = (ulong)PaneManagerContextEditor.SaveLine(2735660);
            int pendingDispatchCount = PaneManagerContextEditor.SaveLine(2735664);
            uint lines = (uint)PaneManagerContextEditor.SaveLine(2735668);
            uint header = (uint)PaneManagerContextEditor.SaveLine(2735672);
            long foot = PaneManagerContextEditor.SaveLine(2735676);
            // Set in each pass to the start of the newly placed block, and after the loop reused
            // for the value written as the chain terminator.
            ulong lastProp;

            // The OR only adds bits to rw, so flags that were already set survive. The four sr
            // fields are then reset to table values before the header is read.
            rw = (StreamSiteContextEditor)((int)rw | PaneManagerContextEditor.SaveLine(2735680));
            sr.childVariable = (short)PaneManagerContextEditor.SaveLine(2735684);
            sr.activeManager = (short)PaneManagerContextEditor.SaveLine(2735688);
            sr.addressAvailable = (short)PaneManagerContextEditor.SaveLine(2735692);
            sr.messageCollection = (ulong)PaneManagerContextEditor.SaveLine(2735696);

            // When this mask test on rw matches, the method stops before touching the stream.
            if (((int)rw & PaneManagerContextEditor.SaveLine(2735700)) == PaneManagerContextEditor.SaveLine(2735704))
            {
                RebuildBookmark(this, OrderDevice(), IconConverterContextEditor.NavigateXmlFile(746578), IconConverterContextEditor.NavigateXmlFile(746611), new object[PaneManagerContextEditor.SaveLine(2735708)]);
                return PaneManagerContextEditor.SaveLine(2735712) != 0;
            }

            // ReduceProcess converts both sr header fields by reference. It is guarded once before
            // BuildProcess and once after, each with its own mask, so the rw bits decide whether
            // conversion happens before or after the header is read.
            if (((int)rw & PaneManagerContextEditor.SaveLine(2735716)) == PaneManagerContextEditor.SaveLine(2735720))
            {
                ReduceProcess(ref sr.childVariable);
                ReduceProcess(ref sr.activeManager);
            }

            // FormatEmulator takes a stream position, and its result gates the call that follows.
            // Here BuildProcess receives sr at that position, and failure of either call ends the
            // method.
            if (!FormatEmulator(PaneManagerContextEditor.SaveLine(2735724)) || !BuildProcess(sr))
            {
                object device = OrderDevice();
                string message = IconConverterContextEditor.NavigateXmlFile(746684);
                object[] args = new object[PaneManagerContextEditor.SaveLine(2735728)];
                // Only the slot at the looked-up index is filled, with an empty string; any other
                // slots of the argument array stay null.
                args[PaneManagerContextEditor.SaveLine(2735732)] = "";
                RebuildBookmark(this, device, ru, message, args);
                return PaneManagerContextEditor.SaveLine(2735736) != 0;
            }

            if (((int)rw & PaneManagerContextEditor.SaveLine(2735740)) == PaneManagerContextEditor.SaveLine(2735744))
            {
                ReduceProcess(ref sr.childVariable);
                ReduceProcess(ref sr.activeManager);
            }

            // Each pass ends by loading the next block position into reserved10 through
            // RegisterMemory. The chain therefore ends when that position is zero or equals rx,
            // and if the first position already meets either condition, no block is processed.
            while (reserved10 != 0u && reserved10 != rx)
            {
                short numberOfPages;
                // Reads the block's entry count into the short numberOfPages. A negative count
                // would make the array allocations below throw OverflowException.
                if (!FormatEmulator(reserved10) || !ReplaceMenu(out numberOfPages))
                {
                    RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(746737), new object[PaneManagerContextEditor.SaveLine(2735748)]);
                    return PaneManagerContextEditor.SaveLine(2735752) != 0;
                }

                // The count is converted before it sizes the arrays and the byte totals below, so
                // all of them use the converted value.
                if (((int)rw & PaneManagerContextEditor.SaveLine(2735756)) == PaneManagerContextEditor.SaveLine(2735760)) ReduceProcess(ref numberOfPages);

                // A separate ulong copy of the count, because it may be converted by ViewTeltanex
                // before it is written, while numberOfPages keeps driving the entry loop.
                ulong numberOfEntries = (ulong)numberOfPages;
                // Both totals scale with the entry count, using the size that managerInitialized
                // returns for each flag value. For example, with 3 entries and a size of s,
                // queueStream is 3s. runtimeStateStream later steps past the old block, and
                // queueStream steps past the new one.
                long runtimeStateStream = numberOfPages * WindowQueueContextEditor.managerInitialized(PaneManagerContextEditor.SaveLine(2735764) != 0);
                long queueStream = numberOfPages * WindowQueueContextEditor.managerInitialized(PaneManagerContextEditor.SaveLine(2735768) != 0);
                // The two arrays have the same length: pageInfosOriginal receives the entries as
                // read, and pageInfosNew the rewritten copies.
                WindowQueueContextEditor[] pageInfosOriginal = new WindowQueueContextEditor[numberOfPages];
                WindowQueueContextEditor[] pageInfosNew = new WindowQueueContextEditor[numberOfEntries];

                // The entry records are read from a fixed offset past the block's position.
                // EditProcess is handed the array that the entry loop then reads from.
                if (!FormatEmulator(reserved10 + PaneManagerContextEditor.SaveLine(2735772)) || !EditProcess(pageInfosOriginal, (ulong)numberOfPages, PaneManagerContextEditor.SaveLine(2735776) != 0))
                {
                    RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(746737), new object[PaneManagerContextEditor.SaveLine(2735780)]);
                    return PaneManagerContextEditor.SaveLine(2735784) != 0;
                }

                // The new block is placed at the current cursor: lastProp keeps its start, and sw
                // moves past it so the next block lands after it.
                lastProp = sw;

                // Example: with 3 entries and a per-entry size of s, sw grows by the first table
                // value + 3s + the second table value.
                sw += (ulong)PaneManagerContextEditor.SaveLine(2735788) + (ulong)queueStream + (ulong)PaneManagerContextEditor.SaveLine(2735792);

                // The start index and the step both come from the table, and the loop runs while
                // the index is below the entry count.
                for (short i = (short)PaneManagerContextEditor.SaveLine(2735796); i < numberOfPages; i = (short)(i + PaneManagerContextEditor.SaveLine(2736344)))
                {
                    // The element is taken into a local, and the conversions below act on that
                    // local before its fields are read.
                    WindowQueueContextEditor page = pageInfosOriginal[i];
                    WindowQueueContextEditor pageInfoNew = new WindowQueueContextEditor();
                    pageInfosNew[i] = pageInfoNew;

                    // Under this mask, the entry's count (activeMessage) and its value
                    // (lastPropStore) are converted in place before being interpreted.
                    // ViewTeltanex also gets whether sr.childVariable equals a table value.
                    if (((int)rw & PaneManagerContextEditor.SaveLine(2735800)) == PaneManagerContextEditor.SaveLine(2735804))
                    {
                        FormatNetwork(ref page.activeMessage);
                        ViewTeltanex(ref page.lastPropStore, sr.childVariable == PaneManagerContextEditor.SaveLine(2735808), PaneManagerContextEditor.SaveLine(2735812) != 0);
                    }

                    // The new entry starts as a field-by-field copy. The switch below may replace
                    // only lastPropStore, and the check after it may replace yg.
                    pageInfoNew.yf = page.yf;
                    pageInfoNew.yg = page.yg;
                    pageInfoNew.activeMessage = page.activeMessage;
                    pageInfoNew.lastPropStore = page.lastPropStore;

                    // The selector is yg minus a table value. Each case group reads its inline
                    // data as a different element width: bytes directly, short elements through
                    // ReplaceStream, or int elements through RebuildMenuItem. Any selector that is
                    // not listed keeps the copied value.
                    switch ((short)page.yg - PaneManagerContextEditor.SaveLine(2735816))
                    {
                        case 0:
                        case 1:
                        case 5:
                        case 6:
                            // In this group, a count at or below the first threshold keeps the
                            // value as it is; only counts up to the second threshold are unpacked.
                            if (page.activeMessage <= PaneManagerContextEditor.SaveLine(2735820))
                            {
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            else if (page.activeMessage <= PaneManagerContextEditor.SaveLine(2735824))
                            {
                                // Seeks to the position held in the entry's value with
                                // ResolveDialog, then reads with HidePath into a buffer that has
                                // one byte per counted element.
                                byte[] fourBytes = new byte[page.activeMessage];
                                long positionToRestore = ResolveDialog((long)page.lastPropStore, (SeekOrigin)PaneManagerContextEditor.SaveLine(2735828));
                                int haveReadBytes = HidePath(fourBytes, PaneManagerContextEditor.SaveLine(2735832), page.activeMessage * PaneManagerContextEditor.SaveLine(2735836));
                                byte[] b = fourBytes;

                                // sr.lastPropStore picks the packing order, and the two branches
                                // use mirrored shifts. This branch shifts its first byte and ORs
                                // one byte in unshifted only when the count equals a table value.
                                // Each other byte is added only once activeMessage reaches its
                                // threshold, so a smaller count leaves those bit positions zero.
                                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2735840))
                                {
                                    pageInfoNew.lastPropStore = (ulong)b[PaneManagerContextEditor.SaveLine(2735844)] << PaneManagerContextEditor.SaveLine(2735848);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735852)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735856)] << PaneManagerContextEditor.SaveLine(2735860);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735864)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735868)] << PaneManagerContextEditor.SaveLine(2735872);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735876)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735880)] << PaneManagerContextEditor.SaveLine(2735884);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735888)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735892)] << PaneManagerContextEditor.SaveLine(2735896);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735900)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735904)] << PaneManagerContextEditor.SaveLine(2735908);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735912)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735916)] << PaneManagerContextEditor.SaveLine(2735920);
                                    if (pageInfoNew.activeMessage == PaneManagerContextEditor.SaveLine(2735924)) pageInfoNew.lastPropStore |= b[PaneManagerContextEditor.SaveLine(2735928)];
                                }
                                else
                                {
                                    // This order starts with a byte in the low bits and shifts
                                    // each further byte by its table amount, again gated by the
                                    // count.
                                    pageInfoNew.lastPropStore = b[PaneManagerContextEditor.SaveLine(2735932)];
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735936)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735940)] << PaneManagerContextEditor.SaveLine(2735944);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735948)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735952)] << PaneManagerContextEditor.SaveLine(2735956);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735960)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735964)] << PaneManagerContextEditor.SaveLine(2735968);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735972)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735976)] << PaneManagerContextEditor.SaveLine(2735980);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735984)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2735988)] << PaneManagerContextEditor.SaveLine(2735992);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2735996)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2736000)] << PaneManagerContextEditor.SaveLine(2736004);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2736008)) pageInfoNew.lastPropStore |= (ulong)b[PaneManagerContextEditor.SaveLine(2736012)] << PaneManagerContextEditor.SaveLine(2736016);
                                }
                            }
                            else
                            {
                                // A count past the upper threshold keeps the value unchanged.
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            break;

                        case 2:
                        case 7:
                            // Same three-way split as the byte group, with its own thresholds.
                            if (page.activeMessage <= PaneManagerContextEditor.SaveLine(2736020))
                            {
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            else if (page.activeMessage <= PaneManagerContextEditor.SaveLine(2736024))
                            {
                                // The buffer size is the count times a table factor. ReplaceStream
                                // turns the bytes read at the value's position into short
                                // elements.
                                byte[] twoBytes = new byte[page.activeMessage * PaneManagerContextEditor.SaveLine(2736028)];
                                long positionToRestore = ResolveDialog((long)page.lastPropStore, (SeekOrigin)PaneManagerContextEditor.SaveLine(2736032));
                                HidePath(twoBytes, PaneManagerContextEditor.SaveLine(2736036), page.activeMessage * PaneManagerContextEditor.SaveLine(2736040));
                                short[] s = ReplaceStream(twoBytes, PaneManagerContextEditor.SaveLine(2736044), page.activeMessage * PaneManagerContextEditor.SaveLine(2736048));
                                // Elements moved into shifted positions go through ushort first,
                                // so a negative short contributes only its own bits. The element
                                // placed unshifted is masked with a table value instead.
                                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2736052))
                                {
                                    pageInfoNew.lastPropStore = (ulong)s[PaneManagerContextEditor.SaveLine(2736056)] << PaneManagerContextEditor.SaveLine(2736060);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2736064)) pageInfoNew.lastPropStore |= (ulong)(ushort)s[PaneManagerContextEditor.SaveLine(2736068)] << PaneManagerContextEditor.SaveLine(2736072);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2736076)) pageInfoNew.lastPropStore |= (ulong)(ushort)s[PaneManagerContextEditor.SaveLine(2736080)] << PaneManagerContextEditor.SaveLine(2736084);
                                    if (pageInfoNew.activeMessage == PaneManagerContextEditor.SaveLine(2736088)) pageInfoNew.lastPropStore |= (ulong)s[PaneManagerContextEditor.SaveLine(2736092)] & (ulong)PaneManagerContextEditor.SaveLine(2736096);
                                }
                                else
                                {
                                    // The mirrored order: the first element is masked into the low
                                    // bits, and the rest are shifted in according to the count.
                                    pageInfoNew.lastPropStore = (ulong)s[PaneManagerContextEditor.SaveLine(2736100)] & (ulong)PaneManagerContextEditor.SaveLine(2736104);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2736108)) pageInfoNew.lastPropStore |= (ulong)(ushort)s[PaneManagerContextEditor.SaveLine(2736112)] << PaneManagerContextEditor.SaveLine(2736116);
                                    if (pageInfoNew.activeMessage >= PaneManagerContextEditor.SaveLine(2736120)) pageInfoNew.lastPropStore |= (ulong)(ushort)s[PaneManagerContextEditor.SaveLine(2736124)] << PaneManagerContextEditor.SaveLine(2736128);
                                    if (pageInfoNew.activeMessage == PaneManagerContextEditor.SaveLine(2736132)) pageInfoNew.lastPropStore |= (ulong)s[PaneManagerContextEditor.SaveLine(2736136)] << PaneManagerContextEditor.SaveLine(2736140);
                                }
                            }
                            else
                            {
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            break;

                        case 3:
                        case 10:
                        case 12:
                            // Int-sized group: at most two elements are combined, depending on the
                            // count.
                            if (page.activeMessage <= PaneManagerContextEditor.SaveLine(2736144))
                            {
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            else if (page.activeMessage <= PaneManagerContextEditor.SaveLine(2736148))
                            {
                                // RebuildMenuItem converts the bytes read at the value's position
                                // into int elements.
                                byte[] fourBytes = new byte[page.activeMessage * PaneManagerContextEditor.SaveLine(2736152)];
                                long positionToRestore = ResolveDialog((long)page.lastPropStore, (SeekOrigin)PaneManagerContextEditor.SaveLine(2736156));
                                int haveReadBytes = HidePath(fourBytes, PaneManagerContextEditor.SaveLine(2736160), page.activeMessage * PaneManagerContextEditor.SaveLine(2736164));
                                int[] values = RebuildMenuItem(fourBytes, PaneManagerContextEditor.SaveLine(2736168), page.activeMessage * PaneManagerContextEditor.SaveLine(2736172));
                                // One element is shifted, and the other is masked through uint so
                                // a negative int does not set bits above it. The second is ORed in
                                // only when activeMessage equals a table value.
                                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2736176))
                                {
                                    pageInfoNew.lastPropStore = (ulong)values[PaneManagerContextEditor.SaveLine(2736180)] << PaneManagerContextEditor.SaveLine(2736184);
                                    if (pageInfoNew.activeMessage == PaneManagerContextEditor.SaveLine(2736188)) pageInfoNew.lastPropStore |= (ulong)values[PaneManagerContextEditor.SaveLine(2736192)] & (uint)PaneManagerContextEditor.SaveLine(2736196);
                                }
                                else
                                {
                                    pageInfoNew.lastPropStore = (ulong)values[PaneManagerContextEditor.SaveLine(2736200)] & (uint)PaneManagerContextEditor.SaveLine(2736204);
                                    if (pageInfoNew.activeMessage == PaneManagerContextEditor.SaveLine(2736208)) pageInfoNew.lastPropStore |= (ulong)values[PaneManagerContextEditor.SaveLine(2736212)] << PaneManagerContextEditor.SaveLine(2736216);
                                }
                            }
                            else
                            {
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            break;

                        case 4:
                        case 9:
                            // This group has no lower threshold: the count times a table factor is
                            // compared with a single limit. When it passes, two int elements are
                            // always combined, without a separate count test.
                            if (page.activeMessage * PaneManagerContextEditor.SaveLine(2736220) <= PaneManagerContextEditor.SaveLine(2736224))
                            {
                                // The buffer size is the count times two table factors, and the
                                // same product is used as the read length and the conversion
                                // length.
                                byte[] eightBytes = new byte[page.activeMessage * PaneManagerContextEditor.SaveLine(2736228) * PaneManagerContextEditor.SaveLine(2736232)];
                                ResolveDialog((long)page.lastPropStore, (SeekOrigin)PaneManagerContextEditor.SaveLine(2736236));
                                int haveReadBytes = HidePath(eightBytes, PaneManagerContextEditor.SaveLine(2736240), page.activeMessage * PaneManagerContextEditor.SaveLine(2736244) * PaneManagerContextEditor.SaveLine(2736248));
                                int[] values = RebuildMenuItem(eightBytes, PaneManagerContextEditor.SaveLine(2736252), page.activeMessage * PaneManagerContextEditor.SaveLine(2736256) * PaneManagerContextEditor.SaveLine(2736260));

                                // Same ordering choice: either the first element is shifted and
                                // the second masked, or the reverse.
                                if (sr.lastPropStore == PaneManagerContextEditor.SaveLine(2736264))
                                {
                                    pageInfoNew.lastPropStore = (ulong)values[PaneManagerContextEditor.SaveLine(2736268)] << PaneManagerContextEditor.SaveLine(2736272);
                                    pageInfoNew.lastPropStore |= (ulong)values[PaneManagerContextEditor.SaveLine(2736276)] & (uint)PaneManagerContextEditor.SaveLine(2736280);
                                }
                                else
                                {
                                    pageInfoNew.lastPropStore = (ulong)values[PaneManagerContextEditor.SaveLine(2736284)] & (uint)PaneManagerContextEditor.SaveLine(2736288);
                                    pageInfoNew.lastPropStore |= (ulong)values[PaneManagerContextEditor.SaveLine(2736292)] << PaneManagerContextEditor.SaveLine(2736296);
                                }
                            }
                            else
                            {
                                pageInfoNew.lastPropStore = page.lastPropStore;
                            }
                            break;
                        // Unlisted selectors keep the value as copied.
                        default:
                            pageInfoNew.lastPropStore = page.lastPropStore;
                            break;
                    }

                    // When yf equals a table value, the new entry's yg is replaced. The entry's
                    // count and value then set up the secondary run: lines takes the count, header
                    // the position to read from, and foot the position for the rewritten data.
                    if ((int)pageInfoNew.yf == PaneManagerContextEditor.SaveLine(2736300))
                    {
                        pageInfoNew.yg = (ProjectTypeContextEditor)(short)PaneManagerContextEditor.SaveLine(2736304);
                        lines = (uint)page.activeMessage;

                        // Example: with reserved10 at 1000, a table offset c and a value of 8,
                        // header becomes 1008 + c. Above the threshold, the value itself is taken
                        // as the position.
                        if (lines <= (uint)PaneManagerContextEditor.SaveLine(2736308))
                            header = (uint)((long)(ulong)reserved10 + PaneManagerContextEditor.SaveLine(2736312) + (long)page.lastPropStore);
                        else
                            header = (uint)page.lastPropStore;

                        // Below the threshold, page.lastPropStore is first replaced by a table
                        // value, and foot is computed from lastProp in the same way. This changes
                        // only the local page, not pageInfoNew.
                        if (lines <= (uint)PaneManagerContextEditor.SaveLine(2736316))
                        {
                            page.lastPropStore = (ulong)PaneManagerContextEditor.SaveLine(2736320);
                            foot = (long)lastProp + PaneManagerContextEditor.SaveLine(2736324) + (long)page.lastPropStore;
                        }
                        else
                            foot = (long)pageInfoNew.lastPropStore;
                    }

                    // The rewritten entry is converted last, so all the arithmetic above uses
                    // unconverted values.
                    if (((int)rw & PaneManagerContextEditor.SaveLine(2736328)) == PaneManagerContextEditor.SaveLine(2736332))
                    {
                        FormatNetwork(ref pageInfoNew.activeMessage);
                        ViewTeltanex(ref pageInfoNew.lastPropStore, sr.childVariable == PaneManagerContextEditor.SaveLine(2736336), PaneManagerContextEditor.SaveLine(2736340) != 0);
                    }
                }

                // Only the copy of the count that is written is converted; numberOfPages still
                // serves as the entry count for FormatPartition.
                if (((int)rw & PaneManagerContextEditor.SaveLine(2736348)) == PaneManagerContextEditor.SaveLine(2736352)) ViewTeltanex(ref numberOfEntries, sr.childVariable == PaneManagerContextEditor.SaveLine(2736356), PaneManagerContextEditor.SaveLine(2736360) != 0);

                // Writes the new block at lastProp: the count first, then the entries at a fixed
                // offset past it. Any failure ends the method with an error report.
                if (!FormatEmulator((long)lastProp) || (!IncreaseWindow((long)numberOfEntries, PaneManagerContextEditor.SaveLine(2736364) != 0) || !FormatEmulator((long)lastProp + PaneManagerContextEditor.SaveLine(2736368)) || !FormatPartition(pageInfosNew, (long)numberOfPages, PaneManagerContextEditor.SaveLine(2736372) != 0)))
                {
                    RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(746794), new object[PaneManagerContextEditor.SaveLine(2736376)]);
                    return PaneManagerContextEditor.SaveLine(2736380) != 0;
                }

                // When sx is set and sy still equals header, sy is moved to foot so that it
                // follows the relocated data.
                if (sx != 0 && sy == header) sy = (ulong)foot;

                // Outside a secondary run, if the link position still holds its table default,
                // sr.messageCollection (the chain's start position read at entry) is pointed at
                // the new first block.
                if (pendingDispatchCount == 0 && (long)reserved9 == PaneManagerContextEditor.SaveLine(2736384))
                    sr.messageCollection = lastProp;

                // The unconverted start is kept here because lastProp may be converted before it
                // is written as a link.
                ulong tableStart = lastProp;
                if (((int)rw & PaneManagerContextEditor.SaveLine(2736388)) == PaneManagerContextEditor.SaveLine(2736392)) ViewTeltanex(ref lastProp, sr.childVariable == PaneManagerContextEditor.SaveLine(2736396), PaneManagerContextEditor.SaveLine(2736400) != 0);

                ulong footerPosition;
                // Outside a secondary run, the link goes at reserved9. Inside a run, it goes at
                // foot, which then steps forward by a table amount for the next entry.
                if (pendingDispatchCount == 0) footerPosition = reserved9;
                else
                {
                    footerPosition = (ulong)foot;
                    foot = (long)footerPosition + PaneManagerContextEditor.SaveLine(2736404);
                }

                // Writes lastProp as the link at footerPosition, so the previous block, or the
                // start slot, points at the new block.
                if (!FormatEmulator((long)footerPosition) || !CheckLine((long)lastProp, PaneManagerContextEditor.SaveLine(2736408) != 0))
                {
                    RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(746853), new object[PaneManagerContextEditor.SaveLine(2736412)]);
                    return PaneManagerContextEditor.SaveLine(2736416) != 0;
                }

                // In a run, lines counts down by a table step. Otherwise objLoadingCount moves
                // past the old block (reserved10 + offset + runtimeStateStream), and reserved9
                // moves to the link slot after the new block (tableStart + offset + queueStream).
                if (pendingDispatchCount != 0) lines -= (uint)PaneManagerContextEditor.SaveLine(2736420);
                else
                {
                    objLoadingCount = reserved10 + (uint)PaneManagerContextEditor.SaveLine(2736424) + (uint)runtimeStateStream;
                    reserved9 = tableStart + (ulong)PaneManagerContextEditor.SaveLine(2736428) + (ulong)queueStream;
                }

                // The run continues only while lines stays above the threshold; otherwise it ends.
                if (lines > (uint)PaneManagerContextEditor.SaveLine(2736432)) pendingDispatchCount = (int)lines;
                else pendingDispatchCount = 0;

                uint posRegistry;
                // The next block position is read from header during a run, with header stepping
                // forward, and otherwise from objLoadingCount, past the old block.
                if (pendingDispatchCount == 0) posRegistry = objLoadingCount;
                else
                {
                    posRegistry = header;
                    header = posRegistry + (uint)PaneManagerContextEditor.SaveLine(2736436);
                }

                // RegisterMemory loads the next block position into reserved10, which the loop
                // test checks.
                if (!FormatEmulator(posRegistry) || !RegisterMemory(out reserved10))
                {
                    RebuildBookmark(this, sk, ru, IconConverterContextEditor.NavigateXmlFile(746853), new object[PaneManagerContextEditor.SaveLine(2736440)]);
                    return PaneManagerContextEditor.SaveLine(2736444) != 0;
                }

                // The next position is converted under this mask before the loop test compares it
                // with zero and rx.
                if (((int)rw & PaneManagerContextEditor.SaveLine(2736448)) == PaneManagerContextEditor.SaveLine(2736452)) EditStream(ref reserved10);
            }

            // After the chain ends, lastProp takes a table value that is written as the final
            // link.
            lastProp = (ulong)PaneManagerContextEditor.SaveLine(2736456);

            // If no link position was ever set, sr.messageCollection receives this final value as
            // well.
            if ((long)reserved9 == PaneManagerContextEditor.SaveLine(2736460)) sr.messageCollection = lastProp;

            if (((int)rw & PaneManagerContextEditor.SaveLine(2736464)) == PaneManagerContextEditor.SaveLine(2736468)) ViewTeltanex(ref lastProp, sr.childVariable == PaneManagerContextEditor.SaveLine(2736472), PaneManagerContextEditor.SaveLine(2736476) != 0);
            // Writes the terminating value at the last link position reserved9; a failure reports
            // and returns.
            if (!FormatEmulator((long)reserved9) || !NavigateConfig((long)lastProp))
            {
                object device = OrderDevice();
                string message = IconConverterContextEditor.NavigateXmlFile(746521);
                object[] args = new object[PaneManagerContextEditor.SaveLine(2736480)];
                args[PaneManagerContextEditor.SaveLine(2736484)] = "";
                RebuildBookmark(this, device, ru, message, args);
                return PaneManagerContextEditor.SaveLine(2736488) != 0;
            }

            // Reached only after every block has been rewritten and the chain terminated.
            return PaneManagerContextEditor.SaveLine(2736492) != 0;
        }
    }
}
