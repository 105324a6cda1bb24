/*
 * Decodes a stream that arrives in chunks of any size. Bytes are appended to a growable buffer
 * held in a SolutionLoader, and a state machine kept in logToken parses a leading header, then
 * segment headers and segment data, as soon as enough bytes are present. PrintTeltanex builds the
 * initial state, AttachServer is called once per chunk, and SplitClient and UncheckTemplate read
 * big-endian integers. State survives between calls, so one loader must receive one stream's
 * chunks in order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class BitmapConverter
    {
        internal static SolutionLoader PrintTeltanex(GroupTable sessionCount, SolutionLoader activePath)
        {
            SolutionLoader loader = new SolutionLoader();
            loader.sessionCount = sessionCount;
            loader.activePath = activePath;
            // If the sessionCount flag is set in the argument, the loader starts in the activePath
            // state and parses segment headers directly; otherwise it first expects the leading
            // header.
            loader.logToken = ((sessionCount & GroupTable.sessionCount) == GroupTable.sessionCount)
                             ? MenuItemType.activePath
                             : MenuItemType.sessionCount;
            loader.filterInitialized = null;
            loader.colorToken = 0;

            // Initial capacities are room for 16 segment entries and exactly 4 WindowCollection
            // slots, each reset to TeltanexManager.sessionCount with no data.
            loader.wrapper = 16;
            loader.nextPropStore = new System.Collections.Generic.List<MemoryCollection>(loader.wrapper);

            loader.previousGenerator = 0;
            loader.propStoreHandle = 0;

            loader.childLine = 4;
            loader.managerList = new System.Collections.Generic.List<WindowCollection>(loader.childLine);
            for (int i = 0; i < loader.childLine; i++)
            {
                loader.managerList.Add(new WindowCollection());
                loader.managerList[i].sessionCount = TeltanexManager.sessionCount;
                loader.managerList[i].activePath = 0;
                loader.managerList[i].nextPropStore = null;
            }

            return loader;
        }

        internal static int SplitClient(byte[] sessionCount)
        {
            return SplitClient(sessionCount, 0);
        }

        internal static int SplitClient(byte[] sessionCount, int activePath)
        {
            // Four bytes are taken big-endian when more than four remain; for example, 0x12 0x34
            // 0x56 0x78 give 0x12345678.
            if (activePath + 4 < sessionCount.Length)
            {
                return (sessionCount[activePath] << 24) + (sessionCount[activePath + 1] << 16) +
                       (sessionCount[activePath + 2] << 8) + sessionCount[activePath + 3];
            }

            // An offset at or past the end yields 0 instead of throwing.
            if (activePath >= sessionCount.Length)
            {
                return 0;
            }

            {
                int result = 0;
                // With four or fewer bytes left, the available bytes fill the value from the top
                // and missing low bytes count as zero. Two bytes 0x12 0x34 give 0x12340000, and
                // exactly four bytes give the same result as the branch above.
                for (int i = 0; i < sessionCount.Length - activePath; i++)
                {
                    result |= sessionCount[activePath + i] << ((3 - i) << 3);
                }

                return result;
            }
        }

        internal static int UncheckTemplate(byte[] sessionCount)
        {
            return UncheckTemplate(sessionCount, 0);
        }

        /// <summary>
        /// Reads a big-endian 16-bit value with no bounds check; fewer than two bytes at the offset
        /// make the array access throw.
        /// </summary>
        internal static int UncheckTemplate(byte[] sessionCount, int activePath)
        {
            return (sessionCount[activePath] << 8) + sessionCount[activePath + 1];
        }

        /// <summary>
        /// Appends one chunk and runs the parser until it needs more data or stops.
        /// filterInitialized holds the bytes, parentQuery is its capacity, optionsCollection is the
        /// read offset and parentFilter is the write offset. Returns 0 while waiting or after
        /// finishing, and a negative value only when NavigateNode reports one.
        /// </summary>
        internal static int AttachServer(SolutionLoader sessionCount, byte[] activePath)
        {
            int length = activePath.Length;
            int minSize = 1024; // 2 ^ 10
            if (sessionCount.filterInitialized == null)
            {
                // The size doubles before the first test, so the first buffer is at least 2048
                // bytes and is the smallest such power of two not below the chunk length; a
                // 3000-byte chunk gets 4096.
                int size = minSize;
                do
                {
                    size <<= 1;
                } while (size < length);

                sessionCount.filterInitialized = new byte[size];
                sessionCount.parentQuery = size;
                sessionCount.optionsCollection = 0;
                sessionCount.parentFilter = 0;
            }
            else
            {
                if (sessionCount.parentFilter + length > sessionCount.parentQuery)
                {
                    // If no more than half the capacity has been consumed and the unread bytes
                    // plus the chunk fit, the unread bytes move to the front and the buffer is
                    // kept.
                    if (sessionCount.optionsCollection <= sessionCount.parentQuery >> 1 && 
                        sessionCount.parentFilter - sessionCount.optionsCollection + length <= sessionCount.parentQuery)
                    {
                        System.Buffer.BlockCopy(sessionCount.filterInitialized, (int) sessionCount.optionsCollection,
                                                sessionCount.filterInitialized, 0,
                                                (int) (sessionCount.parentFilter - sessionCount.optionsCollection));
                    }
                    else
                    {
                        byte[] newBuffer = null;
                        // Otherwise a new power-of-two buffer of at least 2048 bytes, large enough
                        // for the unread bytes plus the chunk, receives only the unread bytes.
                        int newSize = minSize;
                        do
                        {
                            newSize <<= 1;
                        } while (newSize < sessionCount.parentFilter - sessionCount.optionsCollection + length);

                        newBuffer = new byte[newSize];
                        System.Buffer.BlockCopy(sessionCount.filterInitialized, (int) sessionCount.optionsCollection, newBuffer,
                                                0,
                                                (int) (sessionCount.parentFilter - sessionCount.optionsCollection));
                        sessionCount.filterInitialized = newBuffer;
                        sessionCount.parentQuery = newSize;
                    }

                    // Both offsets are rebased so the read offset is 0, matching the front-aligned
                    // copy in either branch.
                    sessionCount.parentFilter -= sessionCount.optionsCollection;
                    sessionCount.optionsCollection = 0;
                }
            }

            System.Buffer.BlockCopy(activePath, 0, sessionCount.filterInitialized, (int) sessionCount.parentFilter, length);
            sessionCount.parentFilter += (uint) length;

            // A break only leaves the switch, so both break and continue rerun the loop; only a
            // return ends the call.
            while (true)
            {
                MemoryCollection segment;
                int consumed = 0;
                switch (sessionCount.logToken)
                {
                    case MenuItemType.sessionCount:
                        // Nothing is consumed until the whole leading header is buffered. That is
                        // 9 bytes, or 13 when the flag byte at offset 8 has bit 0x02 clear and a
                        // 4-byte value follows at offset 9.
                        if (sessionCount.parentFilter - sessionCount.optionsCollection < 9)
                        {
                            return 0;
                        }

                        sessionCount.urlSet = sessionCount.filterInitialized[(int) sessionCount.optionsCollection + 8];
                        if ((sessionCount.urlSet & 0x02) == 0)
                        {
                            if (sessionCount.parentFilter - sessionCount.optionsCollection < 13)
                            {
                                return 0;
                            }

                            sessionCount.lastNames = SplitClient(sessionCount.filterInitialized,
                                                                 (int) sessionCount.optionsCollection + 9);
                            sessionCount.optionsCollection += 13;
                        }
                        else
                        {
                            sessionCount.lastNames = 0;
                            sessionCount.optionsCollection += 9;
                        }

                        // Flag bit 0x01 selects alternating mode, with one segment header and then
                        // its data; without it, all segment headers come first and all data
                        // follows.
                        if ((sessionCount.urlSet & 0x01) != 0)
                        {
                            sessionCount.logToken = MenuItemType.activePath;
                        }
                        else
                        {
                            sessionCount.logToken = MenuItemType.parentQuery;
                            continue;
                        }

                        break;

                    case MenuItemType.activePath:
                    case MenuItemType.parentQuery:
                        segment = MemoryCollection.LoadDialog(sessionCount, sessionCount.filterInitialized,
                                                        (int) sessionCount.optionsCollection,
                                                        (int) (sessionCount.parentFilter -
                                                               sessionCount.optionsCollection), ref consumed);
                        // A null segment means its header is not complete yet; the read offset
                        // stays put, so the same bytes are parsed again with the next chunk.
                        if (segment == null)
                        {
                            return 0;
                        }

                        sessionCount.optionsCollection += (uint) consumed;
                        sessionCount.nextPropStore.Add(segment);
                        sessionCount.colorToken++;

                        if (sessionCount.logToken == MenuItemType.parentQuery)
                        {
                            // In headers-first mode, the header list ends at a segment whose
                            // activePath has 0x33 in its low six bits.
                            if ((segment.activePath & 0x3f) == 0x33)
                            {
                                sessionCount.logToken = MenuItemType.optionsCollection;
                            }
                        }
                        else
                        {
                            sessionCount.logToken = MenuItemType.filterInitialized;
                            continue;
                        }

                        break;

                    case MenuItemType.filterInitialized:
                    case MenuItemType.optionsCollection:
                        segment = sessionCount.nextPropStore[sessionCount.previousGenerator];
                        // The segment's whole data length, parentQuery, must be buffered before
                        // NavigateNode is called.
                        if (segment.parentQuery > sessionCount.parentFilter - sessionCount.optionsCollection)
                        {
                            return 0;
                        }

                        int result = MemoryCollection.NavigateNode(sessionCount, segment, sessionCount.filterInitialized,
                                                              (int) sessionCount.optionsCollection);
                        // The data is consumed and the next segment is selected even when
                        // NavigateNode fails.
                        sessionCount.optionsCollection += segment.parentQuery;
                        sessionCount.previousGenerator++;
                        if (sessionCount.logToken == MenuItemType.optionsCollection)
                        {
                            if (sessionCount.previousGenerator == sessionCount.colorToken)
                            {
                                sessionCount.logToken = MenuItemType.parentFilter;
                            }
                        }
                        else
                        {
                            sessionCount.logToken = MenuItemType.activePath;
                        }

                        // A negative result moves the loader to the final state, so later calls
                        // ignore their input.
                        if (result < 0)
                        {
                            sessionCount.logToken = MenuItemType.parentFilter;
                            return result;
                        }

                        break;

                    case MenuItemType.parentFilter:
                        // In the final state, leftover or newly appended bytes are discarded by
                        // setting the read offset to the write offset.
                        if (sessionCount.optionsCollection == sessionCount.parentFilter)
                        {
                            return 0;
                        }

                        sessionCount.optionsCollection = sessionCount.parentFilter;
                        return 0;
                }
            }
        }
    }
}
