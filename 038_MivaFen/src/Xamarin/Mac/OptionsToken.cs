/*
 * Maps byte-encoded character codes to values. Codespace ranges say how many bytes make up a code,
 * and sorted mapping entries turn a code into a value, either as an offset from a start index or
 * through a shared ushort value table. Tokens are built by ShowReference (one identity run), by
 * SortActivator (parsed from a PDF stream) or by GenerateTeltanex (chosen by name). Builders add
 * entries through RebuildDatabase or CloneRegistry and then call ExtractAssistant, which sorts and
 * merges them, because CleanFile and RebuildIcon binary-search that sorted list. RebuildTreeNode
 * splits raw bytes into codes using the codespace ranges, and lookups that miss fall back to the
 * IncreasePartition token.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System;

namespace MivaFen.Xamarin.Mac
{
    internal partial class OptionsToken
    {
        /// <summary>
        /// Name text assigned by ShowReference; this class only stores and returns it.
        /// </summary>
        private string activeContainer;
        /// <summary>
        /// Fallback token: CleanFile and RebuildIcon pass a code to it when no local entry covers
        /// the code, and null ends the chain.
        /// </summary>
        private OptionsToken versionToken;
        /// <summary>
        /// Flag exposed as UnregisterOptions; SortActivator sets it true, ShowReference sets it to
        /// isAlternate, and nothing else in this class reads it.
        /// </summary>
        private bool activeWrapper;

        /// <summary>
        /// Codespace ranges read by RebuildTreeNode; each gives a byte count in ProcessTeltanex and
        /// bounds in RemoveLine and UnregisterLine.
        /// </summary>
        private List<WindowSet> keywordsLength;
        /// <summary>
        /// Mapping entries; the lookups binary-search this list, so ExtractAssistant has to sort it
        /// after entries are added.
        /// </summary>
        private List<ActionResolver> colorHandle;
        /// <summary>
        /// Shared value table used by SolutionLoader.activeWrapper entries (one value per code) and
        /// SolutionLoader.keywordsLength entries (a count followed by that many values); TestLine
        /// caps it at 65536 entries.
        /// </summary>
        private List<ushort> currentContainer;

        /// <summary>
        /// All three lists are created here, so the list properties never return null; the name and
        /// the fallback token start as null.
        /// </summary>
        internal OptionsToken()
        {
            keywordsLength = new List<WindowSet>();
            colorHandle = new List<ActionResolver>();
            currentContainer = new List<ushort>();
        }

        internal string BatchBuildOutline
        {
            get
            {
                return activeContainer;
            }
            set
            {
                activeContainer = value;
            }
        }

        /// <summary>
        /// Setting this chains another token whose mappings answer codes that this one does not
        /// cover.
        /// </summary>
        internal OptionsToken IncreasePartition
        {
            get
            {
                return versionToken;
            }
            set
            {
                versionToken = value;
            }
        }

        internal bool UnregisterOptions
        {
            get
            {
                return activeWrapper;
            }
            set
            {
                activeWrapper = value;
            }
        }

        /// <summary>
        /// Returns the live list, so a caller that adds to it changes this token directly, as
        /// ShowReference does.
        /// </summary>
        internal List<WindowSet> RemoveActivity
        {
            get
            {
                return keywordsLength;
            }
        }

        /// <summary>
        /// Live list of mapping entries; it is only ordered after ExtractAssistant has run.
        /// </summary>
        internal List<ActionResolver> CloseDockingPane
        {
            get
            {
                return colorHandle;
            }
        }

        /// <summary>
        /// Live value table; entry start indexes point into it, so removing items would shift what
        /// those entries read.
        /// </summary>
        internal List<ushort> AddForm
        {
            get
            {
                return currentContainer;
            }
        }

        /// <summary>
        /// Appends a value to the value table and reports success; once the table holds 65536
        /// entries (ushort.MaxValue + 1), it adds nothing and returns false.
        /// </summary>
        private bool TestLine(ushort value)
        {
            if (currentContainer.Count >= ushort.MaxValue + 1)
            {
                return false;
            }

            currentContainer.Add(value);

            return true;
        }

        /// <summary>
        /// Adds one entry covering firstCode..lastCode, where the first code maps to startIndex; an
        /// inverted range adds nothing. Spans wider than 0x3fff are split recursively, which keeps
        /// each entry's length within the same 0x3fff limit that ExtractAssistant uses when
        /// merging.
        /// </summary>
        internal void RebuildDatabase(ushort firstCode, ushort lastCode, SolutionLoader mappingType, ushort startIndex)
        {
            if (firstCode > lastCode)
            {
                return;
            }

            if (lastCode - firstCode > 0x3fff) // 16383
            {
                // For firstCode 0 and lastCode 0xffff, this half is 0..0x3fff at startIndex. The
                // next call continues from 0x3fff with startIndex moved by the same 0x3fff, and it
                // splits again until each piece fits.
                this.RebuildDatabase(firstCode, (ushort)(firstCode + 0x3fff), mappingType, startIndex);
                // The ushort casts wrap modulo 65536 if a sum passes 0xffff.
                this.RebuildDatabase((ushort)(firstCode + 0x3fff), lastCode, mappingType, (ushort)(startIndex + 0x3fff));

                return;
            }

            ActionResolver mapInfo = new ActionResolver();
            mapInfo.RemoveLine = firstCode;
            // The length is stored as last minus first, so a single code has length 0; the lookups
            // compare codes against BatchBuildOutline as the upper bound.
            mapInfo.UnregisterLine = (ushort)(lastCode - firstCode);
            mapInfo.IncreasePartition = mappingType;
            mapInfo.UnregisterOptions = startIndex;

            this.colorHandle.Add(mapInfo);
        }

        internal void CloneRegistry(ushort firstCode, ushort lastCode, ushort startIndex)
        {
            // Chooses SolutionLoader.activeContainer for a single code and
            // SolutionLoader.versionToken for a longer run; with either type, CleanFile returns
            // the code minus the first code plus startIndex.
            this.RebuildDatabase(firstCode, lastCode, (lastCode - firstCode == 0) ? SolutionLoader.activeContainer : SolutionLoader.versionToken, startIndex);
        }

        /// <summary>
        /// Sorts the entries with ActionResolver.RemoveActivity, then compacts them in place. Here
        /// i is the last kept entry and j walks the rest, so each entry is either merged into i or
        /// copied to the slot after i. With zero or one entry there is nothing to do.
        /// </summary>
        internal void ExtractAssistant()
        {
            if (colorHandle.Count <= 1)
            {
                return;
            }

            colorHandle.Sort(ActionResolver.RemoveActivity);

            int i = 0, j;
            // jMI is read once here, so the type check at the start of every pass tests this
            // second sorted entry each time.
            ActionResolver jMI = this.colorHandle[1]; // second info

            for (j = 1; j < this.colorHandle.Count; ++j)
            {
                // When that entry is a keywordsLength-type entry, the current entry is copied
                // forward without any merge attempt.
                if (jMI.IncreasePartition == SolutionLoader.keywordsLength)
                {
                    this.colorHandle[++i] = this.colorHandle[j];
                    continue;
                }

                // A merge is only tried when entry j starts right after entry i ends, such as i
                // ending at 0x41 and j starting at 0x42.
                if (this.colorHandle[i].BatchBuildOutline + 1 == this.colorHandle[j].RemoveLine) // continious
                {
                    // mapping's order and Unicode units order are matching

                    if (this.colorHandle[i].BatchBuildOutline - this.colorHandle[i].RemoveLine + this.colorHandle[i].UnregisterOptions + 1 == this.colorHandle[j].UnregisterOptions)
                    {
                        // Example: i covers 0x20..0x20 at start 1 and j covers 0x21..0x25 at start
                        // 2. Since 0 + 1 + 1 = 2 the indexes continue, and the joined span of 5 is
                        // within 0x3fff, so i becomes a run of length 5 and j is dropped.
                        if (this.colorHandle[i].IncreasePartition == SolutionLoader.activeContainer || this.colorHandle[i].IncreasePartition == SolutionLoader.versionToken)
                        {
                            // combine

                            if (this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine <= 0x3fff)
                            {
                                this.colorHandle[i].IncreasePartition = SolutionLoader.versionToken;
                                this.colorHandle[i].UnregisterLine = (ushort)(this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine);

                                continue;
                            }
                        }

                        // A table entry absorbs a following single code by appending that code's
                        // start index to the value table and stretching i's length; when TestLine
                        // reports the table full, j is kept as its own entry.
                        if (this.colorHandle[i].IncreasePartition == SolutionLoader.activeWrapper && this.colorHandle[j].IncreasePartition == SolutionLoader.activeContainer && this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine <= 0x3fff)
                        {
                            if (!this.TestLine(this.colorHandle[j].UnregisterOptions))
                            {
                                this.colorHandle[++i] = this.colorHandle[j];

                                continue;
                            }

                            this.colorHandle[i].UnregisterLine = (ushort)(this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine);

                            continue;
                        }

                        // A table entry followed by a run is kept apart from it.
                        if (this.colorHandle[i].IncreasePartition == SolutionLoader.activeWrapper && this.colorHandle[j].IncreasePartition == SolutionLoader.versionToken)
                        {
                            this.colorHandle[++i] = this.colorHandle[j];
                            continue;
                        }

                        this.colorHandle[++i] = this.colorHandle[j];

                        continue;
                    }

                    // mapping's order and Unicode units order are not matching

                    if (this.colorHandle[i].IncreasePartition == SolutionLoader.activeContainer && this.colorHandle[j].IncreasePartition == SolutionLoader.activeContainer)
                    {
                        // The non-short-circuit | makes both TestLine calls run whatever the first
                        // one returns.
                        if (!(this.TestLine(this.colorHandle[i].UnregisterOptions) | this.TestLine(this.colorHandle[j].UnregisterOptions)))
                        {
                            // Entry i becomes a table entry spanning both codes, and its start is
                            // set to two positions before the end of the value table.
                            this.colorHandle[i].IncreasePartition = SolutionLoader.activeWrapper;
                            this.colorHandle[i].UnregisterLine = (ushort)(this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine);
                            this.colorHandle[i].UnregisterOptions = (ushort)(this.currentContainer.Count - 2);

                            continue;
                        }

                        this.colorHandle[++i] = this.colorHandle[j];

                        continue;
                    }

                    // Same span limit as before: j must end within 0x3fff of i's first code before
                    // i may absorb it.
                    if (this.colorHandle[i].IncreasePartition == SolutionLoader.activeWrapper && this.colorHandle[j].IncreasePartition == SolutionLoader.activeContainer && this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine <= 0x3fff)
                    {
                        // In this branch, i's length is stretched when TestLine returns false, and
                        // j stays separate when the append succeeds.
                        if (!this.TestLine(this.colorHandle[j].UnregisterOptions))
                        {
                            this.colorHandle[i].UnregisterLine = (ushort)(this.colorHandle[j].BatchBuildOutline - this.colorHandle[i].RemoveLine);

                            continue;
                        }

                        this.colorHandle[++i] = this.colorHandle[j];

                        continue;
                    }

                    // Any other pair of touching entries whose indexes do not continue stays
                    // separate.
                    this.colorHandle[++i] = this.colorHandle[j];

                    continue;
                }

                // non continious

                this.colorHandle[++i] = this.colorHandle[j];
            }
        }

        /// <summary>
        /// Reads one code at offset by taking up to four bytes big-endian. After each byte it looks
        /// for a codespace range of that many bytes that contains the value so far, and the first
        /// match sets length and returns the code. With no match, length is 1 and the result is 0,
        /// so a caller can step past one byte. Example: bytes 0x01 0x41 under a two-byte range
        /// 0x0000..0xffff give 0x0141 with length 2.
        /// </summary>
        internal int RebuildTreeNode(byte[] data, int offset, out int length)
        {
            int result = 0;

            int k, c;
            // Fewer than four bytes remain near the end of data; when offset is at or past the
            // end, n is not positive and the loop is skipped.
            int n = Math.Min(data.Length - offset, 4);

            for (c = 0; c < n; ++c)
            {
                result <<= 8;
                result |= data[c + offset];

                for (k = 0; k < keywordsLength.Count; ++k)
                {
                    if (this.keywordsLength[k].ProcessTeltanex == (c + 1))
                    {
                        if (result >= this.keywordsLength[k].RemoveLine)
                        {
                            if (result <= this.keywordsLength[k].UnregisterLine)
                            {
                                length = c + 1;

                                return result;
                            }
                        }
                    }
                }
            }

            length = 1;

            return 0;
        }

        /// <summary>
        /// Binary-searches the sorted entries for one whose RemoveLine..BatchBuildOutline holds
        /// code and computes offset = code - RemoveLine + UnregisterOptions; an entry starting at
        /// 0x20 with start 1 gives 4 for code 0x23. Table entries return the value at that offset,
        /// sequence entries return -1, and all others return the offset itself. A miss goes to the
        /// fallback token, or returns -1 when there is none.
        /// </summary>
        internal int CleanFile(int code)
        {
            int left = 0;
            int right = this.colorHandle.Count - 1;

            int m;
            ActionResolver mapInfo;
            int offset;

            while (left <= right)
            {
                m = (left + right) >> 1;
                mapInfo = this.colorHandle[m];

                if (code < mapInfo.RemoveLine)
                {
                    right = m - 1;

                    continue;
                }

                if (code > mapInfo.BatchBuildOutline)
                {
                    left = m + 1;

                    continue;
                }

                // code lies within the mapping range

                offset = code - mapInfo.RemoveLine + mapInfo.UnregisterOptions;

                if (mapInfo.IncreasePartition == SolutionLoader.activeWrapper)
                {
                    return this.currentContainer[offset];
                }

                if (mapInfo.IncreasePartition == SolutionLoader.keywordsLength)
                {
                    return -1;
                }

                return offset;
            }

            if (this.versionToken != null)
            {
                return this.versionToken.CleanFile(code);
            }

            return -1;
        }

        /// <summary>
        /// Uses the same search as CleanFile, but writes result values into glyphs and returns how
        /// many it wrote. That is one for table and offset entries and the stored count for
        /// sequence entries; the result is 0 when neither this token nor its fallback chain covers
        /// code. glyphs must hold the longest sequence.
        /// </summary>
        internal int RebuildIcon(int code, int[] glyphs)
        {
            int left = 0;
            int right = this.colorHandle.Count - 1;

            int m;
            ActionResolver mapInfo;

            int i, offset, loc;

            while (left <= right)
            {
                m = (left + right) >> 1;
                mapInfo = this.colorHandle[m];

                if (code < mapInfo.RemoveLine)
                {
                    right = m - 1;

                    continue;
                }

                if (code > mapInfo.BatchBuildOutline)
                {
                    left = m + 1;

                    continue;
                }

                // code lies within the mapping range

                offset = code - mapInfo.RemoveLine + mapInfo.UnregisterOptions;

                if (mapInfo.IncreasePartition == SolutionLoader.activeWrapper)
                {
                    glyphs[0] = this.currentContainer[offset];

                    return 1;
                }

                if (mapInfo.IncreasePartition == SolutionLoader.keywordsLength)
                {
                    // For sequence entries UnregisterOptions points at a count in the value table
                    // with the values right after it, so a count of 2 at position 10 copies
                    // positions 11 and 12.
                    loc = mapInfo.UnregisterOptions;

                    for (i = 0; i < this.currentContainer[loc]; ++i)
                    {
                        glyphs[i] = this.currentContainer[loc + i + 1];
                    }

                    return this.currentContainer[loc];
                }

                glyphs[0] = offset;

                return 1;
            }

            if (this.versionToken != null)
            {
                return this.versionToken.RebuildIcon(code, glyphs);
            }

            return 0;
        }

        /// <summary>
        /// Builds a token with one codespace range of byteCount bytes over 0x0000..0xffff and one
        /// run mapping every code to itself, since start index 0 equals the first code. isAlternate
        /// chooses which HideMenu string is appended to the name and is also stored as the flag.
        /// </summary>
        internal static OptionsToken ShowReference(bool isAlternate, int byteCount)
        {
            OptionsToken result = new OptionsToken();

            result.BatchBuildOutline = ProcessTable.HideMenu(618036) + ((!isAlternate) ? ProcessTable.HideMenu(127281) : ProcessTable.HideMenu(80521));
            result.UnregisterOptions = isAlternate;

            result.RemoveActivity.Add(new WindowSet((ushort)byteCount, 0x0000, 0xffff));

            // RebuildDatabase splits this 65536-code run into pieces no longer than 0x3fff, and
            // ExtractAssistant then sorts them.
            result.CloneRegistry(0x0000, 0xffff, 0x0000);

            result.ExtractAssistant();

            return result;
        }

        /// <summary>
        /// Parses a token from a PDF stream. SymbolLoader tokenizes the decoded stream, and marker
        /// words switch between modes that collect codespace ranges, single-code mappings and run
        /// mappings. Each value token fills two slots in values, its number and its byte count, so
        /// vindex grows by two per token.
        /// </summary>
        internal static OptionsToken SortActivator(PdfCosStream stream)
        {
            OptionsToken result = new OptionsToken();

            result.UnregisterOptions = true;

            // Each token is read into this 16384-byte buffer, and count gives the number of bytes
            // filled.
            byte[] buffer = new byte[16384];
            bool isRange = false;
            bool isBfrange = false;
            bool isCidrange = false;

            // The as-cast gives null when DecodedStream is not a PdfBlockStream.
            PdfBlockStream s = stream.DecodedStream as PdfBlockStream;
            bool end = false;

            int count = 0;
            ushort[] values = new ushort[128];
            int vindex = 0;

            SymbolLoader cMapScanner = new SymbolLoader(s);
            VectorInfo token;

            while (end == false)
            {
                count = cMapScanner.CloseDockingPane(buffer, out token);

                // A negative count or the timerInstance token ends parsing; the entries gathered
                // so far are still merged below.
                if (count < 0 || token == VectorInfo.timerInstance)
                {
                    end = true;
                    break;
                }

                // Tokens are compared as trimmed UTF-8 text against marker strings from
                // ProcessTable.HideMenu. Start markers also reset vindex, so a partial group left
                // over from earlier is dropped.
                string word = System.Text.Encoding.UTF8.GetString(buffer, 0, count).Trim();

                if (word == ProcessTable.HideMenu(618055))
                {
                    isCidrange = true;
                    vindex = 0;
                }
                else if (word == ProcessTable.HideMenu(618094))
                {
                    isCidrange = false;
                }
                else if (word == ProcessTable.HideMenu(618129))
                {
                    isRange = true;
                    vindex = 0;
                }
                else if (word == ProcessTable.HideMenu(618154))
                {
                    isBfrange = true;
                    vindex = 0;
                }
                else if (word == ProcessTable.HideMenu(618181))
                {
                    isRange = false;
                }
                else if (word == ProcessTable.HideMenu(618202))
                {
                    isBfrange = false;
                }
                // --------------------------------------- cidrange values
                else if (isCidrange)
                {
                    // char code
                    values[vindex++] = UncheckControl(buffer, count);
                    // code length
                    values[vindex++] = (ushort)count;

                    // Two tokens complete a codespace range: values[0] is the low code, values[1]
                    // is the low token's byte count and values[2] is the high code.
                    if (vindex == 4)
                    {
                        result.RemoveActivity.Add(new WindowSet(values[1], values[0], values[2]));

                        vindex = 0;
                    }
                }
                // --------------------------------------- bfrange or range values
                else if (isRange || isBfrange)
                {
                    // char code
                    if (token == VectorInfo.wrapperHandle)
                    {
                        // wrapperHandle tokens are read as raw big-endian bytes; any other token
                        // is read as decimal digits by IncreaseBitmap, and the cast then cuts the
                        // result to ushort.
                        values[vindex++] = UncheckControl(buffer, count);
                    }
                    else
                    {
                        values[vindex++] = (ushort)IncreaseBitmap(buffer, count);
                    }

                    // code length
                    values[vindex++] = (ushort)count;

                    if (vindex == 4)
                    {
                        if (isRange)
                        {
                            // In single mode, two tokens make one mapping: code values[0] maps to
                            // index values[2].
                            result.RebuildDatabase(values[0], values[0], SolutionLoader.activeContainer, values[2]);

                            vindex = 0;
                        }
                        else if (!isBfrange)
                        {
                            vindex = 0;
                        }
                    }

                    if (vindex == 6)
                    {
                        if (isBfrange)
                        {
                            // In run mode, three tokens make a run: codes values[0]..values[2] map
                            // upward from index values[4], split by RebuildDatabase if wider than
                            // 0x3fff.
                            result.RebuildDatabase(values[0], values[2], SolutionLoader.versionToken, values[4]);
                        }

                        vindex = 0;
                    }
                }
            }

            // Sorting and merging must happen before CleanFile or RebuildIcon can binary-search
            // the result.
            result.ExtractAssistant();

            return result;
        }

        /// <summary>
        /// Reads one whitespace-separated word from stream into buffer and returns its length.
        /// Leading space, LF, CR and tab bytes are skipped, and reading stops at the first
        /// whitespace after the word, at end of stream or when the buffer is full. The stopping
        /// whitespace byte is consumed, and an empty or all-whitespace stream gives 0.
        /// </summary>
        private static int UpdateStore(System.IO.Stream stream, byte[] buffer)
        {
            int i = 0;
            int b = 0;
            bool token = false;

            while (i < buffer.Length)
            {
                b = stream.ReadByte();

                if (b == -1) // end of stream
                {
                    break;
                }

                if (b == 0x20 || b == 0x0a || b == 0x0d || b == 0x09) // whitespace
                {
                    if (token)
                    {
                        break;
                    }

                    continue;
                }

                buffer[i++] = (byte)b;
                token = true;
            }

            return i;
        }

        /// <summary>
        /// Reads one or two bytes as a big-endian number, so 0x12 0x34 gives 0x1234; any other
        /// count gives 0.
        /// </summary>
        private static ushort UncheckControl(byte[] buffer, int count)
        {
            ushort result = 0;

            if (count == 1)
            {
                result = (ushort)(buffer[0]);
            }
            else if (count == 2)
            {
                result = (ushort)((256 * buffer[0]) + (buffer[1]));
            }

            return result;
        }

        /// <summary>
        /// Parses ASCII decimal digits from the last byte backward, multiplying the place value by
        /// ten each step: "305" gives 5 + 0*10 + 3*100 = 305. Bytes are not checked to be digits,
        /// and a count of 0 gives 0.
        /// </summary>
        private static int IncreaseBitmap(byte[] buffer, int count)
        {
            int result = 0;
            int multiplier = 1;

            for (int i = count - 1; i >= 0; --i)
            {
                result += (int)((int)(buffer[i] - 0x30) * multiplier);
                multiplier = System.Convert.ToInt32(multiplier * 0xa);
            }

            return result;
        }

        /// <summary>
        /// Returns a built-in token for a name by comparing it with strings from
        /// ProcessTable.HideMenu, and several builders answer to two names. A name that matches
        /// nothing throws NotSupportedException.
        /// </summary>
        internal static OptionsToken GenerateTeltanex(string name)
        {
            OptionsToken result = null;

            if (name == ProcessTable.HideMenu(618225))
            {
                result = RebuildActivity();
            }
            else if (name == ProcessTable.HideMenu(617968))
            {
                result = SaveActivator();
            }
            else if (name == ProcessTable.HideMenu(617999) || name == ProcessTable.HideMenu(618258))
            {
                result = ProcessControl();
            }
            else if (name == ProcessTable.HideMenu(618295))
            {
                result = RemoveCondition();
            }
            else if (name == ProcessTable.HideMenu(618332))
            {
                result = FreeGroup();
            }
            else if (name == ProcessTable.HideMenu(618357) || name == ProcessTable.HideMenu(618382))
            {
                result = FindComponent();
            }
            else if (name == ProcessTable.HideMenu(618407))
            {
                result = ViewDeployment();
            }
            else if (name == ProcessTable.HideMenu(67865))
            {
                result = AddDisk();
            }
            else if (name == ProcessTable.HideMenu(618434))
            {
                result = IncreaseNetwork();
            }
            else if (name == ProcessTable.HideMenu(67894))
            {
                result = ToggleNetwork();
            }
            else if (name == ProcessTable.HideMenu(618465))
            {
                result = ShowControl();
            }
            else if (name == ProcessTable.HideMenu(618492))
            {
                result = ConnectDevice();
            }
            else if (name == ProcessTable.HideMenu(618521) || name == ProcessTable.HideMenu(618542))
            {
                result = AllocateSelection();
            }
            else if (name == ProcessTable.HideMenu(618565) || name == ProcessTable.HideMenu(618582))
            {
                result = AttachPlugin();
            }
            else if (name == ProcessTable.HideMenu(618599))
            {
                result = CopySelection();
            }
            else if (name == ProcessTable.HideMenu(618620))
            {
                result = JoinAssembly();
            }
            else if (name == ProcessTable.HideMenu(67778) || name == ProcessTable.HideMenu(67807))
            {
                result = ProcessSymbol();
            }
            else if (name == ProcessTable.HideMenu(618641))
            {
                result = DisposeClient();
            }
            else if (name == ProcessTable.HideMenu(618670))
            {
                result = FreeSelection();
            }
            else if (name == ProcessTable.HideMenu(618705))
            {
                result = DeployProject();
            }
            else if (name == ProcessTable.HideMenu(618730))
            {
                result = UpdateAssembly();
            }
            else if (name == ProcessTable.HideMenu(618751))
            {
                result = ChangeActivity();
            }
            else if (name == ProcessTable.HideMenu(618776))
            {
                result = RegisterConfig();
            }
            else if (name == ProcessTable.HideMenu(67838))
            {
                result = UnregisterSelection();
            }
            else
            {
                // The exception message is the given name placed between two HideMenu strings.
                throw new NotSupportedException(ProcessTable.HideMenu(618805) + name + ProcessTable.HideMenu(618824));
            }

            return result;
        }
    }
}
