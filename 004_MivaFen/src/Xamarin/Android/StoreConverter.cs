/*
 * Incrementally parses a chunked byte stream. FreeDialog builds a fresh TeltanexOptions state, and
 * each OrderMenuItem call appends incoming bytes to that state's buffer. It then drives a state
 * machine that consumes every complete unit available, returning 0 when it needs more input. The
 * states run from a 9- or 13-byte leading header, through records parsed by
 * ReferenceLayout.RebuildToolbar, to payloads handed to ReferenceLayout.AttachDatabase in the same
 * order as their records. OpenNode and NavigateMenuItem are the big-endian integer readers the
 * parser uses.
 */
namespace MivaFen.Xamarin.Android
{
    using System;

    internal class StoreConverter
    {
        public StoreConverter() { }

        internal static TeltanexOptions FreeDialog(
            ActionQueue versionCache,
            TeltanexOptions rootContainer
            )
        {
            TeltanexOptions context = new TeltanexOptions();

            context.versionCache = versionCache;
            context.rootContainer = rootContainer;
            // When this flag bit is set, parsing starts directly in the record state and skips the
            // leading-header state.
            context.optionsMap = (versionCache & ActionQueue.versionCache) == ActionQueue.versionCache ?
                AddinHelper.rootContainer :
                AddinHelper.versionCache;
            context.containerCache = null;
            context.nextOptions = 0;
            // lastName sets the initial capacity of the record list, and lastGenerator sets how
            // many ConfigSettings entries are created below.
            context.lastName = 16;
            context.parentValues = new System.Collections.Generic.List<ReferenceLayout>(context.lastName);
            context.nextManager = 0;
            context.messageCount = 0;
            context.lastGenerator = 4;
            context.address = new System.Collections.Generic.List<ConfigSettings>(context.lastGenerator);

            // Fills address with four entries, each with MenuTable.versionCache, 0 and null, so
            // later code can index 0–3 without adding entries.
            for (int i = 0; i < context.lastGenerator; i++)
            {
                context.address.Add(new ConfigSettings());
                context.address[i].versionCache = MenuTable.versionCache;
                context.address[i].rootContainer = 0U;
                context.address[i].parentValues = null;
            }
            return context;
        }

        internal static int OpenNode(
            byte[] versionCache
            )
        {
            return OpenNode(versionCache, 0);
        }

        internal static int OpenNode(
            byte[] versionCache,
            int rootContainer
            )
        {
            // Reading exactly the last four bytes also takes the partial path below, which yields
            // the same value. For example, with length 8 and offset 4, the loop shifts by 24, 16,
            // 8 and 0.
            if (rootContainer + 4 < versionCache.Length)
            {
                return versionCache[rootContainer] << 24 | versionCache[rootContainer + 1] << 16 | versionCache[rootContainer + 2] << 8 | versionCache[rootContainer + 3];
            }
            else
            {
                if (rootContainer >= versionCache.Length)
                {
                    return 0;
                }
                else
                {
                    // Missing trailing bytes count as zero, so the bytes 0x12, 0x34 at the end of
                    // the array read as 0x12340000.
                    int result = 0;
                    for (int i = 0; i < versionCache.Length - rootContainer; i++)
                    {
                        result |= versionCache[rootContainer + i] << (3 - i) * 8;
                    }

                    return result;
                }
            }
        }

        internal static int NavigateMenuItem(
            byte[] versionCache
            )
        {
            return NavigateMenuItem(versionCache, 0);
        }

        internal static int NavigateMenuItem(
            byte[] versionCache,
            int rootContainer
            )
        {
            // Nothing checks the bounds here, so the caller must ensure two bytes exist at the
            // offset.
            return (versionCache[rootContainer] << 8 | versionCache[rootContainer + 1]);
        }

        internal static int OrderMenuItem(
            TeltanexOptions versionCache,
            byte[] rootContainer
            )
        {
            int inLength = rootContainer.Length;

            int defaultStreamSize = 1024;

            if (versionCache.containerCache == null)
            {
                // The do-while doubles before comparing, so the smallest buffer is 2048 bytes. An
                // input of 3000 bytes grows the size from 2048 to 4096.
                int needSize = defaultStreamSize;
                do
                {
                    needSize <<= 1;
                } while (needSize < inLength);

                versionCache.containerCache = new byte[needSize];
                // cancelEnabled holds the capacity, outputList the read offset and activeCancel
                // the write end. The unread bytes are those from outputList up to activeCancel.
                versionCache.cancelEnabled = needSize;
                versionCache.outputList = 0U;
                versionCache.activeCancel = 0U;
            }
            else if (versionCache.activeCancel + inLength > versionCache.cancelEnabled)
            {
                // Unread bytes are shifted to the front when the read offset is in the first half
                // and the data still fits. For example, with capacity 2048, read offset 600, end
                // 2000 and 300 new bytes, 600 <= 1024 and 1400 + 300 <= 2048, so the buffer is
                // compacted rather than reallocated.
                if (versionCache.outputList <= (versionCache.cancelEnabled >> 1) &&
                    (versionCache.activeCancel - versionCache.outputList) + inLength <= versionCache.cancelEnabled)
                {
                    Buffer.BlockCopy(versionCache.containerCache, (int)versionCache.outputList, versionCache.containerCache, 0, (int)(versionCache.activeCancel - versionCache.outputList));
                }
                else
                {
                    byte[] tmp = null;

                    int needSize = defaultStreamSize;
                    do
                    {
                        needSize <<= 1;
                    } while (needSize < (versionCache.activeCancel - versionCache.outputList) + inLength);

                    tmp = new byte[needSize];
                    Buffer.BlockCopy(versionCache.containerCache, (int)versionCache.outputList, tmp, 0, (int)(versionCache.activeCancel - versionCache.outputList));
                    versionCache.containerCache = tmp;
                    versionCache.cancelEnabled = needSize;
                }

                // Both branches move the unread bytes to offset 0, so both offsets are rebased by
                // the old read position.
                versionCache.activeCancel -= versionCache.outputList;
                versionCache.outputList = 0U;
            }

            Buffer.BlockCopy(rootContainer, 0, versionCache.containerCache, (int)versionCache.activeCancel, inLength);

            versionCache.activeCancel += (uint)inLength;

            // The loop exits only by returning: when a state needs more bytes, when it reaches the
            // final state, or on a negative result from AttachDatabase.
            while (true)
            {
                ReferenceLayout header;
                int resultLength = 0;

                switch (versionCache.optionsMap)
                {
                    case AddinHelper.versionCache:
                        {
                            // The leading header needs at least 9 bytes, and its flag byte is at
                            // offset 8.
                            if (versionCache.activeCancel - versionCache.outputList < 9)
                            {
                                return 0;
                            }

                            versionCache.reasonHeader = versionCache.containerCache[versionCache.outputList + 8];

                            // When flag bit 1 is clear, four more bytes follow and are read as
                            // pathEnabled, giving a 13-byte header. When it is set, pathEnabled is
                            // 0 and the header is 9 bytes.
                            if ((versionCache.reasonHeader & 0x2) == 0)
                            {
                                if (versionCache.activeCancel - versionCache.outputList < 13)
                                {
                                    return 0;
                                }

                                versionCache.pathEnabled = OpenNode(versionCache.containerCache, (int)versionCache.outputList + 9);

                                versionCache.outputList += 13;
                            }
                            else
                            {
                                versionCache.pathEnabled = 0;
                                versionCache.outputList += 9;
                            }

                            // Flag bit 0 selects interleaved mode, where each record is
                            // immediately followed by its payload. Otherwise all records come
                            // first (cancelEnabled) and then all payloads (outputList).
                            if ((versionCache.reasonHeader & 0x1) != 0)
                            {
                                versionCache.optionsMap = AddinHelper.rootContainer;
                            }
                            else
                            {
                                versionCache.optionsMap = AddinHelper.cancelEnabled;
                                continue;
                            }
                        }

                        break;
                    case AddinHelper.rootContainer:
                    case AddinHelper.cancelEnabled:
                        // A null return means the record is not yet fully buffered. In that case
                        // nothing is consumed and the state is kept for the next call.
                        header = ReferenceLayout.RebuildToolbar(versionCache, versionCache.containerCache, (int)versionCache.outputList, (int)(versionCache.activeCancel - versionCache.outputList), ref resultLength);
                        if (header == null)
                        {
                            return 0;
                        }

                        versionCache.outputList += (uint)resultLength;
                        versionCache.parentValues.Add(header);
                        versionCache.nextOptions++;

                        // In all-records-first mode, a record whose rootContainer has low six bits
                        // equal to 0x33 ends the record list and switches to payload reading.
                        if (versionCache.optionsMap == AddinHelper.cancelEnabled)
                        {
                            if ((header.rootContainer & 0x3f) == 0x33)
                            {
                                versionCache.optionsMap = AddinHelper.outputList;
                            }
                        }
                        else
                        {
                            versionCache.optionsMap = AddinHelper.containerCache;
                            continue;
                        }
                        break;
                    case AddinHelper.containerCache:
                    case AddinHelper.outputList:
                        // nextManager points at the oldest record whose payload has not yet been
                        // read, so payloads are matched to records in arrival order.
                        header = versionCache.parentValues[versionCache.nextManager];

                        // header.cancelEnabled is the payload size, and the state waits until the
                        // whole payload is buffered.
                        if (header.cancelEnabled > versionCache.activeCancel - versionCache.outputList)
                        {
                            return 0;
                        }

                        int errorNumber = ReferenceLayout.AttachDatabase(versionCache, header, versionCache.containerCache, (int)versionCache.outputList);
                        // The read offset and nextManager advance before the error check, so a
                        // failing payload is still consumed.
                        versionCache.outputList += header.cancelEnabled;
                        versionCache.nextManager++;

                        if (versionCache.optionsMap == AddinHelper.outputList)
                        {
                            // Once every buffered record has its payload, parsing moves to the
                            // final state.
                            if (versionCache.nextManager == versionCache.nextOptions)
                            {
                                versionCache.optionsMap = AddinHelper.activeCancel;
                            }
                        }
                        else
                        {
                            versionCache.optionsMap = AddinHelper.rootContainer;
                        }

                        // After a negative result, the state stays final, so later calls only
                        // discard input and return 0.
                        if (errorNumber < 0)
                        {
                            versionCache.optionsMap = AddinHelper.activeCancel;
                            return errorNumber;
                        }
                        break;
                    case AddinHelper.activeCancel:
                        // In the final state, any further bytes are discarded by moving the read
                        // offset to the end, and the return value is 0 either way.
                        if (versionCache.outputList == versionCache.activeCancel)
                        {
                            return 0;
                        }

                        versionCache.outputList = versionCache.activeCancel;
                        return 0;
                }
            }
        }
    }
}
