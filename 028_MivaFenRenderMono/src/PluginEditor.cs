/*
 * Holds a mapping from input codes to output values in three parts: byte-length ranges that decide
 * how many bytes make one code, a list of entries that each cover a run of codes, and a shared
 * ushort table that some entries point into. A mapping is filled by LoadBookmark from a parsed
 * stream, or by DetachDirectory as an identity mapping. Both add entries through OrderActivity and
 * then call ExtractPath, which sorts the entries and folds neighbours together. IncreaseConnection
 * cuts the next code from a byte array. RebuildEmulator and CopyPartition binary-search the
 * entries for that code and fall back to the mapping in HideStream when no entry covers it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal partial class PluginEditor
    {

        /// <summary>
        /// Name string; DetachDirectory builds it by joining two decoded strings.
        /// </summary>
        private string idHeader;
        /// <summary>
        /// Fallback mapping that RebuildEmulator and CopyPartition ask when no entry here covers
        /// the code, so lookups can pass along a chain of mappings.
        /// </summary>
        private PluginEditor windowCount;
        /// <summary>
        /// Set from the caller's flag by DetachDirectory and to true by LoadBookmark.
        /// </summary>
        private bool sessionCache;

        /// <summary>
        /// Code-length ranges; IncreaseConnection accepts a code once one of these has a byte count
        /// equal to the bytes read so far and bounds that hold the code.
        /// </summary>
        private List<DiskInfo> rootGenerator;

        /// <summary>
        /// Code-run entries; ExtractPath leaves them sorted and compacted, which the binary
        /// searches depend on.
        /// </summary>
        private List<PageSet> valuesList;
        /// <summary>
        /// Shared value table. Table-kind entries read one value at their offset from the start
        /// code, and list-kind entries point at a count followed by that many values.
        /// </summary>
        private List<ushort> parentCancel;

        /// <summary>
        /// Starts with all three lists empty and no fallback mapping.
        /// </summary>
        internal PluginEditor()
        {
            rootGenerator = new List<DiskInfo>();
            valuesList = new List<PageSet>();
            parentCancel = new List<ushort>();
        }

        internal string ConnectConnection
        {
            get { return idHeader; }
            set { idHeader = value; }
        }

        internal PluginEditor HideStream
        {
            get { return windowCount; }
            set { windowCount = value; }
        }

        internal bool PublishOptions
        {
            get { return sessionCache; }
            set { sessionCache = value; }
        }

        /// <summary>
        /// Returns the live list, so LoadBookmark and DetachDirectory add ranges through it
        /// directly.
        /// </summary>
        internal List<DiskInfo> CopyClient
        {
            get { return rootGenerator; }
        }

        internal List<PageSet> ExtractAssembly
        {
            get { return valuesList; }
        }

        internal List<ushort> CloneVector
        {
            get { return parentCancel; }
        }

        /// <summary>
        /// Appends one value to the shared table and reports success. At 65536 values it refuses,
        /// so every table position still fits the ushort value field of an entry; callers then keep
        /// the entry unmerged instead.
        /// </summary>
        private bool DeployForm(ushort idHeader)
        {
            if (parentCancel.Count >= 65536)
            {
                return false;
            }

            this.parentCancel.Add(idHeader);

            return true;
        }

        /// <summary>
        /// Adds an entry covering codes idHeader through windowCount, with kind sessionCache and
        /// starting value rootGenerator. Reversed bounds add nothing.
        /// </summary>
        internal void OrderActivity(ushort idHeader, ushort windowCount, Solution sessionCache, ushort rootGenerator)
        {
            if (idHeader > windowCount)
            {
                return;
            }

            // Spans over 16383 are cut in two, and the second half's value is advanced by the same
            // 16383 so the mapping stays continuous. Example: (0, 40000, value 100) becomes (0,
            // 16383, 100) and (16383, 40000, 16483), and the second half splits again into (16383,
            // 32766, 16483) and (32766, 40000, 32866).
            if ((windowCount - idHeader) > 16383)
            {

                this.OrderActivity(idHeader, (ushort)(idHeader + 16383), sessionCache, rootGenerator);
                this.OrderActivity((ushort)(idHeader + 16383), windowCount, sessionCache, (ushort)(rootGenerator + 16383));
                return;
            }

            // The stored length is end minus start, so an entry for a single code has length 0.
            PageSet action = new PageSet();
            action.CopyQueue = idHeader;
            action.QuoteClient = (ushort)(windowCount - idHeader);
            action.HideStream = sessionCache;
            action.PublishOptions = rootGenerator;

            this.valuesList.Add(action);
        }

        /// <summary>
        /// Adds a run from idHeader to windowCount starting at value sessionCache. Equal bounds
        /// give a single-code entry and anything else a range entry. Example: (65, 90, 3) gives a
        /// range where RebuildEmulator maps 65 to 3 and 90 to 28.
        /// </summary>
        internal void SortPath(ushort idHeader, ushort windowCount, ushort sessionCache)
        {
            ushort rootGenerator = idHeader;

            ushort valuesList = windowCount;

            Solution parentCancel;
            if ((windowCount - idHeader) == 0)
            {
                parentCancel = Solution.idHeader;
            }
            else
            {
                parentCancel = Solution.windowCount;
            }

            OrderActivity(rootGenerator, valuesList, parentCancel, sessionCache);
        }

        /// <summary>
        /// Sorts with the PageSet.CopyClient comparer and then compacts in place. sessionCache
        /// indexes the last kept entry and rootGenerator walks the rest; each entry either folds
        /// into the kept one or is copied to the next free slot. Lists with fewer than two entries
        /// are left as they are.
        /// </summary>
        internal void ExtractPath()
        {
            if (this.valuesList.Count <= 1)
            {
                return;
            }

            this.valuesList.Sort(PageSet.CopyClient);

            int sessionCache = 0;

            int rootGenerator = 1;

            // This entry is read once from index 1 before the loop and is not reassigned inside
            // it.
            PageSet parentCancel = this.valuesList[rootGenerator];
            for (; rootGenerator < this.valuesList.Count; rootGenerator++)
            {

                // When that captured entry is of list kind, every entry is copied forward without
                // any merging.
                if (parentCancel.HideStream == Solution.rootGenerator)
                {
                    this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                    continue;
                }

                // Only code runs that touch the kept one (kept end + 1 equals next start) can
                // merge; a gap keeps the entry separate.
                if (this.valuesList[sessionCache].ConnectConnection + 1 == this.valuesList[rootGenerator].CopyQueue)
                {
                    // Tests whether the values continue. Example: a kept entry covering 10..12
                    // from value 100 gives 12 - 10 + 100 + 1 = 103, so a next entry starting at 13
                    // with value 103 passes.
                    if ((this.valuesList[sessionCache].ConnectConnection - this.valuesList[sessionCache].CopyQueue + this.valuesList[sessionCache].PublishOptions + 1) == this.valuesList[rootGenerator].PublishOptions)
                    {
                        // A single or range kept entry grows into a range up to the next entry's
                        // end, while the total span stays within 16383, the same cap OrderActivity
                        // uses. Example: {10 → 100} and {11 → 101} become a range starting at 10,
                        // length 1, value 100.
                        if ((this.valuesList[sessionCache].HideStream == Solution.idHeader || this.valuesList[sessionCache].HideStream == Solution.windowCount)
                             && (this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue <= 16383))
                        {

                            this.valuesList[sessionCache].HideStream = Solution.windowCount;
                            this.valuesList[sessionCache].QuoteClient = (ushort)(this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue);
                        }
                        else if (this.valuesList[sessionCache].HideStream == Solution.sessionCache && 
                                 this.valuesList[rootGenerator].HideStream == Solution.idHeader &&
                                 (this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue <= 16383))
                        {
                            // Appending the single entry's value to the table widens the
                            // table-kind entry by one code; if the table is full, the entry is
                            // kept on its own.
                            if (DeployForm(this.valuesList[rootGenerator].PublishOptions))
                            {
                                this.valuesList[sessionCache].QuoteClient = (ushort)(this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue);
                            }
                            else
                            {
                                this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                            }
                        }
                        else if (this.valuesList[sessionCache].HideStream == Solution.sessionCache && this.valuesList[rootGenerator].HideStream == Solution.windowCount)
                        {
                            // A table-kind kept entry does not absorb a following range.
                            this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                        }
                        else
                        {
                            this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                        }
                    }
                    else
                    {

                        // Values jump, and both entries are single codes, so the pair is turned
                        // into a table-kind entry over both codes.
                        if ((this.valuesList[sessionCache].HideStream == Solution.idHeader) && (this.valuesList[rootGenerator].HideStream == Solution.idHeader))
                        {
                            // Both table appends always run, because the plain & does not
                            // short-circuit.
                            if (DeployForm(this.valuesList[sessionCache].PublishOptions) & DeployForm(this.valuesList[rootGenerator].PublishOptions))
                            {
                                // Example: with an empty table, {5 → 40} and {6 → 90} append 40
                                // and 90, and the kept entry becomes table kind with start 5,
                                // length 1 and value 0. A lookup of 6 then reads table index 6 - 5
                                // + 0 = 1, giving 90.
                                this.valuesList[sessionCache].HideStream = Solution.sessionCache;
                                this.valuesList[sessionCache].QuoteClient = (ushort)(this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue);
                                // Points at the first of the two values just appended.
                                this.valuesList[sessionCache].PublishOptions = (ushort)(this.parentCancel.Count - 2);
                            }
                            else
                            {
                                this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                            }
                        }
                        else if (this.valuesList[sessionCache].HideStream == Solution.sessionCache && this.valuesList[rootGenerator].HideStream == Solution.idHeader
                               && (this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue <= 16383))
                        {
                            // A table-kind kept entry followed by a single code extends its table
                            // by one value when the span allows; a full table keeps the code
                            // separate.
                            if (DeployForm(this.valuesList[rootGenerator].PublishOptions))
                            {
                                this.valuesList[sessionCache].QuoteClient = (ushort)(this.valuesList[rootGenerator].ConnectConnection - this.valuesList[sessionCache].CopyQueue);
                            }
                            else
                            {
                                this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                            }
                        }
                        else
                        {
                            this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                        }
                    }
                }
                else
                {
                    this.valuesList[++sessionCache] = this.valuesList[rootGenerator];
                }
            }

            // Drops the slots left behind by merged entries, keeping only indexes 0 to
            // sessionCache.
            this.valuesList.RemoveRange(sessionCache + 1, this.valuesList.Count - sessionCache - 1);
        }

        /// <summary>
        /// Reads one code from idHeader at offset windowCount. It takes big-endian bytes one at a
        /// time, up to four, and after each byte checks the length ranges for that byte count.
        /// Returns the code and writes the byte count to sessionCache. Example: bytes 0x01 0x02
        /// with a two-byte range 0..0xFFFF give 258 and length 2. With no match, or an offset at or
        /// past the end, it returns 0 with length 1.
        /// </summary>
        internal int IncreaseConnection(byte[] idHeader, int windowCount, out int sessionCache)
        {
            int rootGenerator = 0;
            int valuesList;
            int parentCancel = Math.Min(idHeader.Length - windowCount, 4);
            for (valuesList = 0; valuesList < parentCancel; valuesList++)
            {
                rootGenerator = (rootGenerator << 8) | idHeader[valuesList + windowCount];
                int action = 0;
                while (action < this.rootGenerator.Count)
                {
                    if (this.rootGenerator[action].ListResource == valuesList + 1)
                    {
                        if (rootGenerator >= this.rootGenerator[action].CopyQueue)
                        {
                            if (rootGenerator <= this.rootGenerator[action].QuoteClient)
                            {
                                sessionCache = valuesList + 1;
                                return rootGenerator;
                            }
                        }
                    }
                    action++;
                }
            }
            sessionCache = 1;
            return 0;
        }

        /// <summary>
        /// Returns the single value for code idHeader, or -1. The binary search expects the entries
        /// sorted and non-overlapping, as ExtractPath leaves them.
        /// </summary>
        internal int RebuildEmulator(int idHeader)
        {
            int windowCount = 0;
            int sessionCache = this.valuesList.Count - 1;

            while (windowCount <= sessionCache)
            {
                int rootGenerator = (windowCount + sessionCache) >> 1;

                if (idHeader < this.valuesList[rootGenerator].CopyQueue)
                {
                    sessionCache = rootGenerator - 1;
                }
                else if (idHeader > this.valuesList[rootGenerator].ConnectConnection)
                {
                    windowCount = rootGenerator + 1;
                }
                else
                {
                    // Offset into the entry plus its value. Example: an entry starting at 0x20
                    // with value 1 maps 0x22 to 3. For table kind this is a table index, not the
                    // result.
                    int valuesList = idHeader - this.valuesList[rootGenerator].CopyQueue + this.valuesList[rootGenerator].PublishOptions;
                    if (this.valuesList[rootGenerator].HideStream == Solution.sessionCache)
                    {
                        // An index outside the table yields -1 rather than an exception.
                        if (valuesList < 0 || valuesList >= this.parentCancel.Count)
                        {
                            return -1;
                        }
                        return this.parentCancel[valuesList];
                    }
                    else if (this.valuesList[rootGenerator].HideStream == Solution.rootGenerator)
                    {
                        // A list-kind entry has several values, so no single value is returned;
                        // CopyPartition returns them.
                        return -1;
                    }

                    return valuesList;
                }
            }

            // Not covered here, so the fallback mapping answers, or -1 when there is none.
            if (this.windowCount != null)
            {
                return this.windowCount.RebuildEmulator(idHeader);
            }

            return -1;
        }

        /// <summary>
        /// Like RebuildEmulator, but writes the values into windowCount and returns how many it
        /// wrote, or 0 when the code is not covered or the data is out of bounds. Single results
        /// need at least one slot in the array.
        /// </summary>
        internal int CopyPartition(int idHeader, int[] windowCount)
        {
            int parentCancel, sessionCache;

            int rootGenerator = 0;
            int valuesList = this.valuesList.Count - 1;
            while (rootGenerator <= valuesList)
            {
                int action = (rootGenerator + valuesList) >> 1;

                if (idHeader < this.valuesList[action].CopyQueue)
                {
                    valuesList = action - 1;
                }
                else if (idHeader > this.valuesList[action].ConnectConnection)
                {
                    rootGenerator = action + 1;
                }
                else
                {
                    sessionCache = idHeader - this.valuesList[action].CopyQueue + this.valuesList[action].PublishOptions;
                    if (this.valuesList[action].HideStream == Solution.sessionCache)
                    {
                        if (sessionCache < 0 || sessionCache >= this.parentCancel.Count)
                        {
                            return 0;
                        }

                        windowCount[0] = this.parentCancel[sessionCache];
                        return 1;
                    }
                    else if (this.valuesList[action].HideStream == Solution.rootGenerator)
                    {

                        // The list sits at table[idx] as a count followed by that many values, and
                        // the code's offset inside the entry is not used. Example: a table holding
                        // 2, 7, 9 from idx writes 7 and 9 and returns 2.
                        int idx = this.valuesList[action].PublishOptions;
                        // Rejects an index past the table, a list that would run past its end, or
                        // one longer than the caller's array.
                        if (idx >= this.parentCancel.Count ||
                            idx + this.parentCancel[idx] >= this.parentCancel.Count ||
                            this.parentCancel[idx] > windowCount.Length)
                        {
                            return 0;
                        }
                        for (parentCancel = 0; parentCancel < this.parentCancel[idx]; parentCancel++)
                        {
                            windowCount[parentCancel] = this.parentCancel[idx + parentCancel + 1];
                        }

                        return this.parentCancel[idx];
                    }

                    // Range and single-code entries yield one computed value.
                    windowCount[0] = sessionCache;
                    return 1;
                }
            }

            if (this.windowCount != null)
            {
                return this.windowCount.CopyPartition(idHeader, windowCount);
            }

            return 0;
        }

        /// <summary>
        /// Builds an identity mapping: every code from 0 to 65535 maps to itself, with one length
        /// range built from windowCount, 0 and UInt16.MaxValue. idHeader picks the second half of
        /// the name and is also stored in PublishOptions. SortPath splits the full span into
        /// chunks, which ExtractPath then sorts and merges.
        /// </summary>
        internal static PluginEditor DetachDirectory(bool idHeader, int windowCount)
        {
            PluginEditor sessionCache = new PluginEditor();
            sessionCache.ConnectConnection = ServerInfo.FreeNetwork(43435) + (idHeader ? ServerInfo.FreeNetwork(29542) : ServerInfo.FreeNetwork(29584));
            sessionCache.PublishOptions = idHeader;
            sessionCache.CopyClient.Add(new DiskInfo((ushort)windowCount, 0, UInt16.MaxValue));
            sessionCache.SortPath(0, UInt16.MaxValue, 0);
            sessionCache.ExtractPath();
            return sessionCache;
        }

        /// <summary>
        /// Parses a decoded stream into a new mapping. Six marker tokens open and close three kinds
        /// of section. Tokens inside an open section are collected in pairs of slots and turned
        /// into length ranges, single-code entries or range entries.
        /// </summary>
        internal static PluginEditor LoadBookmark(PdfCosStream idHeader)
        {

            PluginEditor windowCount = new PluginEditor();

            windowCount.PublishOptions = true;

            // Holds the bytes of one token as returned by the reader.
            byte[] sessionCache = new byte[16384];
            bool rootGenerator = false;
            bool valuesList = false;
            bool parentCancel = false;
            PdfBlockStream action = idHeader.DecodedStream as PdfBlockStream;
            bool handleImage = false;

            int addChildren = 0;
            int displaySelectConnection = 0;
            // Each token fills two slots, its numeric value and then its byte length, so a group
            // of four or six slots describes one item.
            ushort[] allowUndo = new ushort[128];

            SelectionScope reader = new SelectionScope(action);

            // The loop ends when the reader returns a negative length or the valuesHeader token
            // type.
            BitmapEventArgs tokenType = BitmapEventArgs.valuesHeader;
            while (!handleImage)
            {
                addChildren = reader.ExtractAssembly(sessionCache, out tokenType);

                if (addChildren < 0 || tokenType == BitmapEventArgs.valuesHeader)
                {
                    handleImage = true;
                    break;
                }

                // Markers are matched against the trimmed UTF-8 text of the token.
                string token = Encoding.UTF8.GetString(sessionCache, 0, addChildren).Trim();
                // Opening a section resets the slot counter, so a partial group left from earlier
                // cannot shift the next item.
                if (token == ServerInfo.FreeNetwork(43454))
                {
                    parentCancel = true;
                    displaySelectConnection = 0;
                }
                else if (token == ServerInfo.FreeNetwork(43493))
                {
                    parentCancel = false;
                }
                else if (token == ServerInfo.FreeNetwork(43528))
                {
                    rootGenerator = true;
                    displaySelectConnection = 0;
                }
                else if (token == ServerInfo.FreeNetwork(43553))
                {
                    valuesList = true;
                    displaySelectConnection = 0;
                }
                else if (token == ServerInfo.FreeNetwork(43580))
                {
                    rootGenerator = false;
                }
                else if (token == ServerInfo.FreeNetwork(43601))
                {
                    valuesList = false;
                }
                else if (parentCancel)
                {
                    // Restarts the counter when fewer than two slots remain, so writes stay inside
                    // the 128 slots.
                    if (displaySelectConnection > allowUndo.Length - 2)
                    {
                        displaySelectConnection = 0;
                    }
                    // Tokens here are raw one- or two-byte codes. Example: tokens {0x00} and
                    // {0xFF} fill [0, 1, 255, 1] and add a range from (1, 0, 255).
                    allowUndo[displaySelectConnection++] = DisableBuilder(sessionCache, addChildren);
                    allowUndo[displaySelectConnection++] = (ushort)addChildren;
                    if (displaySelectConnection == 4)
                    {
                        windowCount.CopyClient.Add(new DiskInfo(allowUndo[1], allowUndo[0], allowUndo[2]));

                        displaySelectConnection = 0;
                    }
                }
                else if (rootGenerator || valuesList)
                {
                    // Same guard against running past the last two slots.
                    if (displaySelectConnection > allowUndo.Length - 2)
                    {
                        displaySelectConnection = 0;
                    }
                    // Tokens of type firstSyncObject are read as raw bytes; others are read as
                    // decimal digits.
                    if (tokenType == BitmapEventArgs.firstSyncObject)
                    {
                        allowUndo[displaySelectConnection++] = DisableBuilder(sessionCache, addChildren);
                    }
                    else
                    {
                        allowUndo[displaySelectConnection++] = (ushort)PublishBitmap(sessionCache, addChildren);
                    }
                    allowUndo[displaySelectConnection++] = (ushort)addChildren;
                    if (displaySelectConnection == 4)
                    {
                        if (rootGenerator)
                        {
                            // A single-code item is source then value. Example: {0x41} and "7"
                            // fill [65, 1, 7, 1], so 65 maps to 7.
                            windowCount.OrderActivity(allowUndo[0], allowUndo[0], Solution.idHeader, allowUndo[2]);

                            displaySelectConnection = 0;
                        }
                        else if (!valuesList)
                        {

                            displaySelectConnection = 0;
                        }
                    }
                    else if (displaySelectConnection == 6)
                    {
                        if (valuesList)
                        {
                            // A range item is low code, high code, then starting value. Example:
                            // {0x20}, {0x7E} and "1" fill [32, 1, 126, 1, 1, 1], so codes 32..126
                            // map from 1.
                            windowCount.OrderActivity(allowUndo[0], allowUndo[2], Solution.windowCount, allowUndo[4]);
                        }

                        displaySelectConnection = 0;
                    }
                }
            }

            // Sorts and merges before returning, because both lookups binary-search the entries.
            windowCount.ExtractPath();
            return windowCount;
        }

        /// <summary>
        /// Reads one whitespace-separated token from the stream into windowCount. Leading space,
        /// LF, CR and tab are skipped. It stops at the first whitespace after content, which is
        /// consumed, at end of stream, or when the buffer is full. Returns the token length, which
        /// is 0 if only whitespace or nothing was left.
        /// </summary>
        private static int InsertContext(System.IO.Stream idHeader, byte[] windowCount)
        {
            int sessionCache = 0;
            int rootGenerator = 0;
            bool valuesList = false;
            while (sessionCache < windowCount.Length)
            {
                rootGenerator = idHeader.ReadByte();
                if (rootGenerator == -1)
                {
                    break;
                }

                if (rootGenerator == 32 || rootGenerator == 10 || rootGenerator == 13 || rootGenerator == 9)
                {
                    if (!valuesList)
                    {
                        continue;
                    }

                    break;
                }

                windowCount[sessionCache++] = (byte)rootGenerator;
                valuesList = true;
            }

            return sessionCache;
        }

        /// <summary>
        /// Reads one or two bytes as a big-endian number, so {0x01, 0x02} gives 258; any other
        /// length gives 0.
        /// </summary>
        private static ushort DisableBuilder(byte[] idHeader, int windowCount)
        {
            ushort sessionCache = 0;

            if (windowCount == 1)
            {
                sessionCache = idHeader[0];
            }
            else if (windowCount == 2)
            {
                sessionCache = (ushort)(256 * (ushort)idHeader[0] + (ushort)idHeader[1]);
            }

            return sessionCache;
        }

        /// <summary>
        /// Reads ASCII decimal digits with the rightmost least significant. Example: "407" gives 7
        /// + 0 * 10 + 4 * 100 = 407.
        /// </summary>
        private static int PublishBitmap(byte[] idHeader, int windowCount)
        {
            int sessionCache = 0;
            int rootGenerator = 1;
            for (int valuesList = windowCount - 1; valuesList >= 0; valuesList--)
            {
                sessionCache = sessionCache + (idHeader[valuesList] - 48) * rootGenerator;
                rootGenerator *= 10;
            }
            return sessionCache;
        }

        /// <summary>
        /// Picks a static builder by name. It narrows by string length and then by one character
        /// before comparing the whole string with decoded constants; several names share a builder.
        /// A null or unmatched name throws NotSupportedException, with the name inside the message.
        /// </summary>
        internal static PluginEditor ChangeQueue(string idHeader)
        {
            PluginEditor windowCount = null;
            if (idHeader != null)
            {
                int sessionCache = idHeader.Length;
                switch (sessionCache)
                {
                    case 15:
                        // For 15-character names the fifth character chooses which constant to
                        // compare with.
                        switch (idHeader[4])
                        {
                            case 'C':
                                if (idHeader == ServerInfo.FreeNetwork(43624))
                                {
                                    windowCount = DisposePartition();
                                }
                                break;
                            case 'J':
                                if (idHeader == ServerInfo.FreeNetwork(43655))
                                {
                                    windowCount = OrderAction();
                                }
                                break;
                            case 'b':
                                if (idHeader == ServerInfo.FreeNetwork(40579))
                                {
                                    windowCount = GenerateOptions();
                                }
                                break;
                        }
                        break;
                    case 18:
                        // 18-character names are told apart by their eighth character.
                        switch (idHeader[7])
                        {
                            case 'J':
                                if (idHeader == ServerInfo.FreeNetwork(40610) ||
                                idHeader == ServerInfo.FreeNetwork(40647))
                                {
                                    windowCount = UncheckActivity();
                                }
                                break;
                            case 'K':
                                if (idHeader == ServerInfo.FreeNetwork(40684))
                                {
                                    windowCount = DisconnectMemory();
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (idHeader[4])
                        {
                            case 'm':
                                if (idHeader == ServerInfo.FreeNetwork(43786))
                                {
                                    windowCount = QuoteDockingPane();
                                }
                                break;
                            case 'p':
                                if (idHeader == ServerInfo.FreeNetwork(43761))
                                {
                                    windowCount = IncreaseServer();
                                }
                                break;
                            case 's':
                                if (idHeader == ServerInfo.FreeNetwork(43711) ||
                                idHeader == ServerInfo.FreeNetwork(43736))
                                {
                                    windowCount = SplitPartition();
                                }
                                break;
                            case 'v':
                                if (idHeader == ServerInfo.FreeNetwork(43686))
                                {
                                    windowCount = QuoteAspect();
                                }
                                break;
                        }
                        break;
                    case 13:
                        switch (idHeader[4])
                        {
                            case 'G':
                                if (idHeader == ServerInfo.FreeNetwork(43838))
                                {
                                    windowCount = DeployActivity();
                                }
                                if (idHeader == ServerInfo.FreeNetwork(43865))
                                {
                                    windowCount = CloseConnection();
                                }
                                break;
                            case 'K':
                                if (idHeader == ServerInfo.FreeNetwork(43892))
                                {
                                    windowCount = TestImage();
                                }
                                break;
                            case 's':
                                if (idHeader == ServerInfo.FreeNetwork(43811))
                                {
                                    windowCount = DisposeProject();
                                }
                                break;
                        }
                        break;
                    case 14:
                        switch (idHeader[4])
                        {
                            case 'C':
                                if (idHeader == ServerInfo.FreeNetwork(43919))
                                {
                                    windowCount = TogglePlugin();
                                }
                                break;
                            case 'G':
                                if (idHeader == ServerInfo.FreeNetwork(43948))
                                {
                                    windowCount = BatchBuildOutline();
                                }
                                break;
                            case 'J':
                                if (idHeader == ServerInfo.FreeNetwork(43977))
                                {
                                    windowCount = OrderAction();
                                }
                                if (idHeader == ServerInfo.FreeNetwork(44006))
                                {
                                    windowCount = DeployMethod();
                                }
                                break;
                            case 'K':
                                if (idHeader == ServerInfo.FreeNetwork(44035))
                                {
                                    windowCount = GenerateDirectory();
                                }
                                break;
                        }
                        break;
                    case 10:
                        switch (idHeader[1])
                        {
                            case 'E':
                                if (idHeader == ServerInfo.FreeNetwork(44064))
                                {
                                    windowCount = LoadConfig();
                                }
                                if (idHeader == ServerInfo.FreeNetwork(44085))
                                {
                                    windowCount = CloneMemory();
                                }
                                break;
                            case 'G':
                                if (idHeader == ServerInfo.FreeNetwork(40389))
                                {
                                    windowCount = DisposeStream();
                                }
                                break;
                            case 'K':
                                if (idHeader == ServerInfo.FreeNetwork(44106))
                                {
                                    windowCount = BuildAssembly();
                                }
                                break;
                        }
                        break;
                    case 8:
                        // Both 8-character names lead to the same SaveTemplate builder.
                        switch (idHeader[7])
                        {
                            case 'H':
                                if (idHeader == ServerInfo.FreeNetwork(44150))
                                {
                                    windowCount = SaveTemplate();
                                }
                                break;
                            case 'V':
                                if (idHeader == ServerInfo.FreeNetwork(44167))
                                {
                                    windowCount = SaveTemplate();
                                }
                                break;
                        }
                        break;
                    case 16:
                        if (idHeader == ServerInfo.FreeNetwork(40546))
                        {
                            windowCount = ClearServer();
                        }
                        break;
                    case 11:
                        if (idHeader == ServerInfo.FreeNetwork(44127))
                        {
                            windowCount = DisposeStream();
                        }
                        break;
                    case 17:
                        if (idHeader == ServerInfo.FreeNetwork(44184))
                        {
                            windowCount = ToggleWindow();
                        }
                        break;
                }
            }
            // Also reached for a null name, since then no case runs.
            if (windowCount == null)
            {
                throw new NotSupportedException(ServerInfo.FreeNetwork(44219) + idHeader + ServerInfo.FreeNetwork(44238));
            }

            return windowCount;
        }
    }
}
