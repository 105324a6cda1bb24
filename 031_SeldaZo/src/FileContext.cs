/*
 * Maps input bytes to codes, and codes to values, for a set of predefined or stream-built
 * contexts. OpenOutline matches 1 to 4 input bytes against byte-length ranges in timerCount.
 * UnregisterIcon and DisableVector binary-search the sorted range entries in wrapperInstance for a
 * code. They get values either by offset arithmetic or from the shared ushort table windowHeader,
 * and they pass the code on to the fallback context when no local entry covers it. ConnectContext
 * (from a tokenized stream) and RegisterPlugin (one range covering 0..65535) add entries through
 * ListTeltanex, which splits wide ranges. Both finish with InsertServer, whose sort the binary
 * searches depend on. BuildGroup picks a predefined context by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace SeldaZo
{
	internal partial class FileContext
	{
        /// <summary>
        /// Name exposed through DetachVector. RegisterPlugin builds it by concatenating two
        /// strings.
        /// </summary>
        private string activeColor;
        /// <summary>
        /// Fallback context exposed as CloneCondition. UnregisterIcon and DisableVector hand a code
        /// to it when no local entry covers the code, so a chain of contexts is searched in order.
        /// </summary>
        private FileContext firstCancel;
        /// <summary>
        /// Flag exposed as RemoveVector. RegisterPlugin sets it from its argument, ConnectContext
        /// always sets it to true, and nothing in this class reads it.
        /// </summary>
        private bool logLength;
        /// <summary>
        /// Byte-length ranges that OpenOutline checks input against. Each range is matched only
        /// when the number of bytes read so far equals its FreeBuilder count.
        /// </summary>
        private List<MenuTree> timerCount;
        /// <summary>
        /// Range entries. They must be sorted by InsertServer after the last addition, because
        /// UnregisterIcon and DisableVector binary-search them.
        /// </summary>
        private List<ProcessService> wrapperInstance;
        /// <summary>
        /// Shared value table. A logLength-kind entry reads its values here from index RemoveVector
        /// onward. A timerCount-kind entry points at a count that is followed by that many values.
        /// </summary>
        private List<ushort> windowHeader;

        /// <summary>
        /// Represents the FileContext class constructor.
        /// </summary>
        internal FileContext()
        {
            // The three lists start empty. The name and the fallback context stay null until they
            // are set.
            this.timerCount = new List<MenuTree>();
            this.wrapperInstance = new List<ProcessService>();
            this.windowHeader = new List<ushort>();
        }

        /// <summary>
        /// Gets or sets the DetachVector property.
        /// </summary>
        internal string DetachVector
        {
            get
            {
                return this.activeColor;
            }

            set
            {
                this.activeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the CloneCondition property.
        /// </summary>
        internal FileContext CloneCondition
        {
            get
            {
                return this.firstCancel;
            }

            set
            {
                this.firstCancel = value;
            }
        }

        /// <summary>
        /// Gets or sets the RemoveVector property.
        /// </summary>
        internal bool RemoveVector
        {
            get
            {
                return this.logLength;
            }

            set
            {
                this.logLength = value;
            }
        }

        /// <summary>
        /// Gets the ClearLine property.
        /// </summary>
        internal List<MenuTree> ClearLine
        {
            get
            {
                return this.timerCount;
            }
        }

        /// <summary>
        /// Gets the OrderOutline property.
        /// </summary>
        internal List<ProcessService> OrderOutline
        {
            get
            {
                return this.wrapperInstance;
            }
        }

        /// <summary>
        /// Gets the AllocateAssistant property.
        /// </summary>
        internal List<ushort> AllocateAssistant
        {
            get
            {
                return this.windowHeader;
            }
        }

        /// <summary>
        /// Appends one value to the shared table and reports whether it was added. It refuses once
        /// the table holds 65536 values, so every index into the table fits a ushort, including the
        /// RemoveVector that InsertServer derives from the table's Count.
        /// </summary>
        private bool FreeQueue(ushort activeColor)
        {
            if (this.windowHeader.Count >= 65536)
            {
                return false;
            }
            else
            {
                this.windowHeader.Add(activeColor);
                return true;
            }
        }

        /// <summary>
        /// Adds an entry for codes activeColor through firstCancel, of kind logLength, whose first
        /// code gets value timerCount. Ranges wider than 16383 codes are split recursively into
        /// pieces.
        /// </summary>
        internal void ListTeltanex(ushort activeColor, ushort firstCancel, XmlFileResolver logLength, ushort timerCount)
        {
            // An inverted range (start above end) adds nothing.
            if (activeColor > firstCancel)
            {
                return;
            }

            // Worked split: 0..40000 with value v gives [0..16383] v, then [16383..32766] v+16383,
            // then [32766..40000] v+32766. Each piece's value rises by exactly as much as its
            // start, so every code keeps the same value it would get in one wide entry.
            if (firstCancel - activeColor > 16383)
            {
                this.ListTeltanex(activeColor, (ushort)(activeColor + 16383), logLength, timerCount);
                this.ListTeltanex((ushort)(activeColor + 16383), firstCancel, logLength, (ushort)(timerCount + 16383));
                return;
            }

            // The entry stores its start and its width (end minus start), not its end. For
            // example, 0x20..0x7E is stored as start 0x20 and width 0x5E.
            ProcessService span = new ProcessService();
            span.LoadDisk = activeColor;
            span.CleanDevice = (ushort)(firstCancel - activeColor);
            span.CloneCondition = logLength;
            span.RemoveVector = timerCount;
            this.wrapperInstance.Add(span);
        }

        /// <summary>
        /// Adds one mapping whose values begin at logLength. When the start is above the end, the
        /// difference is negative and so not zero, the ranged kind is picked, and ListTeltanex then
        /// adds nothing.
        /// </summary>
        internal void DisableStore(ushort activeColor, ushort firstCancel, ushort logLength)
        {
            ushort action;
            ushort stream;
            XmlFileResolver sessions;
            bool gray;

            action = activeColor;
            stream = firstCancel;

            // A nonzero span becomes a ranged entry, and a start equal to end becomes a single
            // entry. Either way the entry passes through ListTeltanex and its splitting.
            if (firstCancel - activeColor != 0)
            {
                gray = true;
            }
            else
            {
                gray = false;
            }

            sessions = gray ? XmlFileResolver.firstCancel : XmlFileResolver.activeColor;
            this.ListTeltanex(action, stream, sessions, logLength);
        }

        /// <summary>
        /// Sorts the entries and folds neighbours together in place. msgIdx marks the last kept
        /// entry and newData is the entry being read, so kept entries are written back over the
        /// front of the same list. Entries past msgIdx are removed after the loop.
        /// </summary>
        internal void InsertServer()
        {
            // With zero or one entry there is nothing to sort or merge.
            if (this.wrapperInstance.Count <= 1)
            {
                return;
            }

            // Sorts with the ProcessService.ClearLine comparer. The merge below only compares each
            // entry with the last kept one, so it can only join neighbours that the sort has
            // placed next to each other.
            this.wrapperInstance.Sort(ProcessService.ClearLine);
            var msgIdx = 0;
            var newData = 1;
            var snapshot = this.wrapperInstance[newData];

            for (; newData < this.wrapperInstance.Count; ++newData)
            {
                if (snapshot.CloneCondition == XmlFileResolver.timerCount)
                {
                    this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                }
                else if (this.wrapperInstance[msgIdx].DetachVector + 1 == this.wrapperInstance[newData].LoadDisk)
                {
                    // Reached only when the read entry starts right after the last kept entry
                    // ends, that is, when the kept entry's DetachVector + 1 equals the read
                    // entry's LoadDisk.
                    var sameMapping = this.wrapperInstance[msgIdx];
                    var newMapping = this.wrapperInstance[newData];
                    // Tests whether the values run on. The value the kept entry would give the
                    // code after its end must equal the read entry's first value. Example: kept
                    // [10..12] with value 100 gives 100, 101, 102, so a read entry starting at 13
                    // with value 103 passes.
                    if (sameMapping.DetachVector - sameMapping.LoadDisk + sameMapping.RemoveVector + 1 == newMapping.RemoveVector)
                    {
                        // A single or ranged kept entry absorbs the read entry and becomes one
                        // ranged entry. If the merged width would exceed 16383, the check fails
                        // and control falls through to the copy after this chain.
                        if (sameMapping.CloneCondition == XmlFileResolver.firstCancel || sameMapping.CloneCondition == XmlFileResolver.activeColor)
                        {
                            // A merged run must stay within 16383 codes of its start, matching the
                            // splitting rule in ListTeltanex.
                            if (newMapping.DetachVector - sameMapping.LoadDisk <= 16383)
                            {
                                sameMapping.CloneCondition = XmlFileResolver.firstCancel;
                                sameMapping.CleanDevice = (ushort)(newMapping.DetachVector - sameMapping.LoadDisk);
                                continue;
                            }
                        }
                        else if (sameMapping.CloneCondition == XmlFileResolver.logLength && newMapping.CloneCondition == XmlFileResolver.activeColor)
                        {
                            // A list-kind kept entry can take a single read entry by appending its
                            // value to the shared table. This works only while the merged width
                            // stays within 16383.
                            if (newMapping.DetachVector - sameMapping.LoadDisk <= 16383)
                            {
                                // When the table is full, the append fails and the read entry is
                                // kept on its own instead.
                                if (this.FreeQueue(newMapping.RemoveVector))
                                {
                                    sameMapping.CleanDevice = (ushort)(newMapping.DetachVector - sameMapping.LoadDisk);
                                    continue;
                                }
                                else
                                {
                                    this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                                    continue;
                                }
                            }
                        }
                        else if (sameMapping.CloneCondition == XmlFileResolver.logLength && newMapping.CloneCondition == XmlFileResolver.firstCancel)
                        {
                            // A ranged read entry is never folded into a list-kind kept entry.
                            this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                            continue;
                        }
                        // Every other kind pairing, and every failed width check above, keeps the
                        // read entry separately.
                        this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                    }
                    else
                    {
                        // Two adjacent single entries whose values do not run on become one
                        // list-kind entry covering two codes, with both values stored in the
                        // table.
                        if (sameMapping.CloneCondition == XmlFileResolver.activeColor && newMapping.CloneCondition == XmlFileResolver.activeColor)
                        {
                            // The non-short-circuit & makes both appends run. The list form is
                            // chosen only when both appends succeed. If either one fails, the
                            // entry is kept on its own, and any value that was appended stays in
                            // the table.
                            if (this.FreeQueue(sameMapping.RemoveVector) & this.FreeQueue(newMapping.RemoveVector))
                            {
                                sameMapping.CloneCondition = XmlFileResolver.logLength;
                                sameMapping.CleanDevice = (ushort)(newMapping.DetachVector - sameMapping.LoadDisk);
                                // Count - 2 is the index of the first of the two values just
                                // appended. Example: the table held 5 values, now holds 7, so
                                // RemoveVector becomes 5.
                                sameMapping.RemoveVector = (ushort)(this.windowHeader.Count - 2);
                                continue;
                            }
                            else
                            {
                                this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                                continue;
                            }
                        }

                        // A list-kind kept entry stores its values explicitly, so it can take a
                        // single read entry even when the values do not run on.
                        if (sameMapping.CloneCondition == XmlFileResolver.logLength && newMapping.CloneCondition == XmlFileResolver.activeColor)
                        {
                            if (newMapping.DetachVector - sameMapping.LoadDisk <= 16383)
                            {
                                // Here the run grows only when the append succeeds. When the append
                                // fails, the entry is kept separately.
                                if (this.FreeQueue(newMapping.RemoveVector))
                                {
                                    sameMapping.CleanDevice = (ushort)(newMapping.DetachVector - sameMapping.LoadDisk);
                                    continue;
                                }
                                else
                                {
                                    this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                                    continue;
                                }
                            }
                        }
                        // Any other pairing of non-consecutive values is kept separately.
                        this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                    }
                }
                else
                {
                    // The codes are not adjacent, so the read entry is kept as its own entry.
                    this.wrapperInstance[++msgIdx] = this.wrapperInstance[newData];
                }
            }
            // Removes the stale tail left behind by writing kept entries over the front of the
            // list. Exactly msgIdx + 1 entries remain.
            this.wrapperInstance.RemoveRange(msgIdx + 1, this.wrapperInstance.Count - msgIdx - 1);
        }

        /// <summary>
        /// Reads a big-endian code of 1 to 4 bytes from activeColor starting at firstCancel. It
        /// returns the code of the first matching byte-length range and puts the number of bytes
        /// used in logLength.
        /// </summary>
        internal int OpenOutline(byte[] activeColor, int firstCancel, out int logLength)
        {
            Int32 span = 0;
            int step;
            // Math.Min caps the read at 4 bytes and at the bytes remaining. If firstCancel is at
            // or past the end, the loop does not run.
            for (step = 0; step < Math.Min(activeColor.Length - firstCancel, 4); step++)
            {
                // Each byte shifts the code left by 8. Example: bytes 0x81 0x40 give 0x81 after
                // the first step and 0x8140 after the second.
                span = (span << 8) | activeColor[step + firstCancel];
                for (int frameIdx = 0; frameIdx < this.timerCount.Count; frameIdx++)
                {
                    // Only ranges whose byte count equals the bytes read so far are tested.
                    // Shorter lengths are therefore tried first, and within a length the first
                    // range in list order wins.
                    if (this.timerCount[frameIdx].FreeBuilder == step + 1)
                    {
                        if (span >= this.timerCount[frameIdx].LoadDisk)
                        {
                            if (span <= this.timerCount[frameIdx].CleanDevice)
                            {
                                logLength = step + 1;
                                return span;
                            }
                        }
                    }
                }
            }
            // When no range matches within four bytes, or there are no bytes to read, the result
            // is code 0 with a length of 1.
            logLength = 1;
            return 0;
        }

        /// <summary>
        /// Returns the value for a code. Single and ranged entries give an offset-based value,
        /// list-kind entries read the shared table, timerCount-kind entries give -1, and -1 is also
        /// returned when no context in the fallback chain covers the code.
        /// </summary>
        internal int UnregisterIcon(int activeColor)
        {
            int left = 0;
            int right = this.wrapperInstance.Count - 1;
            while (left <= right)
            {
                // + binds tighter than >>, so mid is (left + right) / 2.
                int mid = left + right >> 1;
                if (activeColor < this.wrapperInstance[mid].LoadDisk)
                {
                    right = mid - 1;
                }
                else if (activeColor > this.wrapperInstance[mid].DetachVector)
                {
                    left = mid + 1;
                }
                else
                {
                    // The code's offset within the entry plus the entry's RemoveVector. Example:
                    // entry [0x20..0x7E] with value 1 and code 0x41 give 0x41 - 0x20 + 1 = 34.
                    int index = activeColor - this.wrapperInstance[mid].LoadDisk + this.wrapperInstance[mid].RemoveVector;
                    if (this.wrapperInstance[mid].CloneCondition == XmlFileResolver.logLength)
                    {
                        // For a list-kind entry, the same sum is used as an index into the shared
                        // table.
                        return this.windowHeader[index];
                    }
                    else if (this.wrapperInstance[mid].CloneCondition == XmlFileResolver.timerCount)
                    {
                        // A timerCount-kind entry can hold several values, so it has no single
                        // answer here. DisableVector returns those values.
                        return -1;
                    }
                    return index;
                }
            }

            // When no local entry covers the code, the fallback context is searched. Without one,
            // the result is -1.
            if (this.firstCancel != null)
            {
                return this.firstCancel.UnregisterIcon(activeColor);
            }
            return -1;
        }

        /// <summary>
        /// Searches like UnregisterIcon, but writes the values into firstCancel and returns how
        /// many it wrote, or 0 when no context in the chain covers the code. The array must be long
        /// enough for a timerCount-kind entry's whole count.
        /// </summary>
        internal int DisableVector(int activeColor, int[] firstCancel)
        {
            int left = 0;
            int right = this.wrapperInstance.Count - 1;
            while (left <= right)
            {
                int mid = left + right >> 1;
                if (activeColor < this.wrapperInstance[mid].LoadDisk)
                {
                    right = mid - 1;
                }
                else if (activeColor > this.wrapperInstance[mid].DetachVector)
                {
                    left = mid + 1;
                }
                else
                {
                    int index = activeColor - this.wrapperInstance[mid].LoadDisk + this.wrapperInstance[mid].RemoveVector;
                    int j;
                    int num;
                    if (this.wrapperInstance[mid].CloneCondition == XmlFileResolver.logLength)
                    {
                        firstCancel[0] = this.windowHeader[index];
                        return 1;
                    }
                    else if (this.wrapperInstance[mid].CloneCondition == XmlFileResolver.timerCount)
                    {
                        // For a timerCount-kind entry, RemoveVector points at a count followed by
                        // the values. Example: the table holds 2, 0x41, 0x42 from num onward, so
                        // 0x41 and 0x42 are written and 2 is returned.
                        num = this.wrapperInstance[mid].RemoveVector;
                        for (j = 0; j < this.windowHeader[num]; j++)
                        {
                            firstCancel[j] = this.windowHeader[num + j + 1];
                        }
                        return this.windowHeader[num];
                    }
                    firstCancel[0] = index;
                    return 1;
                }
            }

            // Passes the search to the fallback context. Without one, nothing is written and 0 is
            // returned.
            if (this.firstCancel != null)
            {
                return this.firstCancel.DisableVector(activeColor, firstCancel);
            }

            return 0;
        }

        /// <summary>
        /// Builds a context that reads codes of firstCancel bytes and maps every code from 0 to
        /// 65535 to itself. The flag chooses the second part of the name and is stored in
        /// RemoveVector.
        /// </summary>
        internal static FileContext RegisterPlugin(bool activeColor, int firstCancel)
        {
            FileContext context = new FileContext();
            // The name is one fixed string followed by one of two strings, chosen by the flag.
            context.DetachVector = Network.RemoveMethod(144) + (activeColor ? Network.RemoveMethod(166) : Network.RemoveMethod(163));
            context.RemoveVector = activeColor;
            // One byte-length range: the first argument is the byte count, and the range covers
            // codes 0 to 65535.
            context.ClearLine.Add(new MenuTree((ushort)firstCancel, 0, 65535));
            // ListTeltanex splits this range into five entries starting at 0, 16383, 32766, 49149
            // and 65532. Each piece's value equals its start, so code minus start plus value is
            // always the code itself.
            context.DisableStore(0, 65535, 0);
            // Sorts the entries so that the binary searches can be used on this context.
            context.InsertServer();
            return context;
        }

        /// <summary>
        /// Fills a context from a stream's decoded content. Tokens from
        /// VectorEventArgs.OrderOutline are compared with six keyword strings: three of them turn
        /// on a mode and reset the slot count, and three turn a mode off. Tokens read while a mode
        /// is on become byte-length ranges, single entries or ranged entries.
        /// </summary>
        internal static FileContext ConnectContext(PdfCosStream activeColor)
        {
            FileContext span = new FileContext();
            span.RemoveVector = true;
            // Each token must fit in this 16384-byte buffer.
            byte[] cookieHandle = new byte[16384];
            bool helperFlag = false;
            bool textFlag = false;
            bool blobFlag = false;
            PdfBlockStream streamObj = activeColor.DecodedStream as PdfBlockStream;

            bool pathComplete = false;
            int routeIndex = 0;
            int indexBatch = 0;
            // Each token fills two slots, its value and then its byte length. At most six slots
            // are used before the count is reset.
            ushort[] tokenSegments = new ushort[128];
            VectorEventArgs loader = new VectorEventArgs(streamObj);
            FileTable state = FileTable.firstId;

            while (!pathComplete)
            {
                // routeIndex is the token's byte length, and state is the kind the reader reports
                // for it.
                routeIndex = loader.OrderOutline(cookieHandle, out state);
                // Parsing stops on a negative length or when the reader reports FileTable.firstId.
                if (routeIndex < 0 || state == FileTable.firstId)
                {
                    pathComplete = true;
                    break;
                }

                // The trimmed UTF-8 text is used only for the keyword comparisons. Values below
                // are decoded from the raw bytes.
                string selectedRoute = Encoding.UTF8.GetString(cookieHandle, 0, routeIndex).Trim();
                // Keywords are tested before the modes, so a keyword token is never stored as a
                // value.
                if (selectedRoute == Network.RemoveMethod(169))
                {
                    blobFlag = true;
                    indexBatch = 0;
                }
                else if (selectedRoute == Network.RemoveMethod(208))
                {
                    blobFlag = false;
                }
                else if (selectedRoute == Network.RemoveMethod(243))
                {
                    helperFlag = true;
                    indexBatch = 0;
                }
                else if (selectedRoute == Network.RemoveMethod(268))
                {
                    textFlag = true;
                    indexBatch = 0;
                }
                else if (selectedRoute == Network.RemoveMethod(295))
                {
                    helperFlag = false;
                }
                else if (selectedRoute == Network.RemoveMethod(316))
                {
                    textFlag = false;
                }
                else if (blobFlag)
                {
                    // In this mode, two tokens form a byte-length range.
                    tokenSegments[indexBatch++] = PublishFunction(cookieHandle, routeIndex);
                    tokenSegments[indexBatch++] = (ushort)routeIndex;
                    if (indexBatch == 4)
                    {
                        // The arguments are the first token's byte length, the low value and the
                        // high value. Example: tokens 0x81 0x40 and 0x9F 0xFC give MenuTree(2,
                        // 0x8140, 0x9FFC).
                        span.ClearLine.Add(new MenuTree(tokenSegments[1], tokenSegments[0], tokenSegments[2]));
                        indexBatch = 0;
                    }
                }
                else if (helperFlag || textFlag)
                {
                    // Tokens of kind queryList are decoded as raw big-endian bytes, and other
                    // tokens as decimal digits.
                    if (state == FileTable.queryList)
                    {
                        tokenSegments[indexBatch++] = PublishFunction(cookieHandle, routeIndex);
                    }
                    else
                    {
                        // The ushort cast keeps only the low 16 bits of a decimal value above
                        // 65535.
                        tokenSegments[indexBatch++] = (ushort)BatchBuildFunction(cookieHandle, routeIndex);
                    }

                    tokenSegments[indexBatch++] = (ushort)routeIndex;

                    if (indexBatch == 4)
                    {
                        if (helperFlag)
                        {
                            // A pair of tokens maps the one code in slot 0 to the value in slot 2.
                            // If both modes are on, this mode takes the pair at four slots, so the
                            // six-slot form is not reached.
                            span.ListTeltanex(tokenSegments[0], tokenSegments[0], XmlFileResolver.activeColor, tokenSegments[2]);
                            indexBatch = 0;
                        }
                        else if (!textFlag)
                        {
                            indexBatch = 0;
                        }
                    }
                    // Three tokens (low code, high code, first value) form a ranged entry.
                    // ListTeltanex splits the range when it is wider than 16383 codes.
                    if (indexBatch == 6)
                    {
                        if (textFlag)
                        {
                            span.ListTeltanex(tokenSegments[0], tokenSegments[2], XmlFileResolver.firstCancel, tokenSegments[4]);
                        }
                        indexBatch = 0;
                    }
                }
            }
            // Sorts and merges once, after all tokens are read.
            span.InsertServer();
            return span;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from the stream into firstCancel and returns its
        /// length. Leading spaces, line feeds, carriage returns and tabs are skipped.
        /// </summary>
        private static int ToggleDrive(Stream activeColor, byte[] firstCancel)
        {
            int byteCount = 0, index = 0;
            bool hasChars = false;

            while (byteCount < firstCancel.Length)
            {
                index = activeColor.ReadByte();

                if (index == -1)
                {
                    break;
                }

                // Ignore white-space
                if (index == 32 || index == 10 || index == 13 || index == 9)
                {
                    // The whitespace byte that ends a token has already been read from the stream,
                    // so it is consumed.
                    if (hasChars)
                    {
                        break;
                    }
                    continue;
                }

                // Reading also stops when the buffer is full, and it returns 0 if the stream holds
                // only whitespace.
                firstCancel[byteCount++] = (byte)index;
                hasChars = true;
            }

            return byteCount;
        }

        /// <summary>
        /// Decodes a 1- or 2-byte token as a big-endian value. Any other length gives 0. Example:
        /// 0x12 0x34 gives 0x1234, which is 4660.
        /// </summary>
        private static ushort PublishFunction(byte[] activeColor, int firstCancel)
        {
            ushort index = 0;
            if (firstCancel == 1)
            {
                index = (ushort)activeColor[0];
            }
            else if (firstCancel == 2)
            {
                index = (ushort)((256 * activeColor[0]) + activeColor[1]);
            }

            return index;
        }

        /// <summary>
        /// Decodes the first firstCancel bytes as a decimal number, working from the last byte with
        /// place values 1, 10, 100 and so on.
        /// </summary>
        private static int BatchBuildFunction(byte[] activeColor, int firstCancel)
        {
            int span = 0;
            int step = 1;

            for (int cursor = firstCancel - 1; cursor >= 0; cursor--)
            {
                // Example: "407" gives 7*1 + 0*10 + 4*100 = 407. The bytes are not checked to be
                // digits, so each byte simply adds (byte - 48) times its place value.
                span = span + ((activeColor[cursor] - 48) * step);
                step = step * 10;
            }

            return span;
        }

        /// <summary>
        /// Returns a predefined context chosen by name. The name's length, and for most lengths one
        /// character position, narrow the candidates, but an exact string comparison still decides.
        /// Some names share a factory, and a null or unmatched name throws.
        /// </summary>
        internal static FileContext BuildGroup(String activeColor)
        {
            if (activeColor != null)
            {
                // Each character position tested below lies inside every name of that length. For
                // example, 15-character names are split by their fifth character.
                switch (activeColor.Length)
                {
                    case 15:
                        switch (activeColor[4])
                        {
                            case 'C':
                                if (activeColor == Network.RemoveMethod(403))
                                {
                                    return SaveTreeNode();
                                }
                                break;
                            case 'J':
                                if (activeColor == Network.RemoveMethod(434))
                                {
                                    return PublishToolbar();
                                }
                                break;
                            case 'b':
                                if (activeColor == Network.RemoveMethod(372))
                                {
                                    return ClearIcon();
                                }
                                break;
                        }
                        break;
                    case 18:
                        switch (activeColor[7])
                        {
                            case 'J':
                                if (activeColor == Network.RemoveMethod(465))
                                {
                                    return ClearPath();
                                }
                                else if (activeColor == Network.RemoveMethod(502))
                                {
                                    return ClearPath();
                                }
                                break;
                            case 'K':
                                if (activeColor == Network.RemoveMethod(539))
                                {
                                    return QuoteVector();
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (activeColor[4])
                        {
                            case 'm':
                                if (activeColor == Network.RemoveMethod(676))
                                {
                                    return DetachProcess();
                                }
                                break;
                            case 'p':
                                if (activeColor == Network.RemoveMethod(651))
                                {
                                    return DisconnectProject();
                                }
                                break;
                            case 's':
                                if (activeColor == Network.RemoveMethod(601))
                                {
                                    return ExtractToolbar();
                                }
                                else if (activeColor == Network.RemoveMethod(626))
                                {
                                    return ExtractToolbar();
                                }
                                break;
                            case 'v':
                                if (activeColor == Network.RemoveMethod(576))
                                {
                                    return DeployDirectory();
                                }
                                break;
                        }
                        break;
                    case 13:
                        switch (activeColor[4])
                        {
                            case 'G':
                                if (activeColor == Network.RemoveMethod(728))
                                {
                                    return SearchIcon();
                                }
                                else if (activeColor == Network.RemoveMethod(755))
                                {
                                    return IncreaseTemplate();
                                }
                                break;
                            case 'K':
                                if (activeColor == Network.RemoveMethod(782))
                                {
                                    return DetachTreeNode();
                                }
                                break;
                            case 's':
                                if (activeColor == Network.RemoveMethod(701))
                                {
                                    return EnableComponent();
                                }
                                break;
                        }
                        break;
                    case 14:
                        switch (activeColor[4])
                        {
                            case 'C':
                                if (activeColor == Network.RemoveMethod(809))
                                {
                                    return CloseEditor();
                                }
                                break;
                            case 'G':
                                if (activeColor == Network.RemoveMethod(838))
                                {
                                    return ViewTemplate();
                                }
                                break;
                            case 'J':
                                if (activeColor == Network.RemoveMethod(867))
                                {
                                    return PublishToolbar();
                                }
                                else if (activeColor == Network.RemoveMethod(896))
                                {
                                    return ReduceCondition();
                                }
                                break;
                            case 'K':
                                if (activeColor == Network.RemoveMethod(925))
                                {
                                    return Attach();
                                }
                                break;
                        }
                        break;
                    case 10:
                        switch (activeColor[1])
                        {
                            case 'E':
                                if (activeColor == Network.RemoveMethod(975))
                                {
                                    return CleanProcess();
                                }
                                else if (activeColor == Network.RemoveMethod(996))
                                {
                                    return IncreaseToolbox();
                                }
                                break;
                            case 'G':
                                if (activeColor == Network.RemoveMethod(954))
                                {
                                    return SelectComponent();
                                }
                                break;
                            case 'K':
                                if (activeColor == Network.RemoveMethod(1017))
                                {
                                    return CheckDevice();
                                }
                                break;
                        }
                        break;
                    case 8:
                        switch (activeColor[7])
                        {
                            case 'H':
                                if (activeColor == Network.RemoveMethod(1061))
                                {
                                    return ChangeBookmark();
                                }
                                break;
                            case 'V':
                                if (activeColor == Network.RemoveMethod(1078))
                                {
                                    return ChangeBookmark();
                                }
                                break;
                        }
                        break;
                    case 16:
                        // Lengths 16, 11 and 17 each have a single candidate, so the name is
                        // compared directly.
                        if (activeColor == Network.RemoveMethod(339))
                        {
                            return ClearPane();
                        }
                        break;
                    case 11:
                        if (activeColor == Network.RemoveMethod(1038))
                        {
                            return SelectComponent();
                        }
                        break;
                    case 17:
                        if (activeColor == Network.RemoveMethod(1095))
                        {
                            return TestCommand();
                        }
                        break;
                }
            }

            // A null name also ends up here. String concatenation treats the null as empty in the
            // message.
            throw new NotSupportedException(Network.RemoveMethod(1130) + activeColor + Network.RemoveMethod(1149));
        }
    }
}
