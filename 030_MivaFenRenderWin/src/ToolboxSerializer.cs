/*
 * Builds and queries a table that turns byte-encoded codes into integer values. Code-space ranges
 * in containerHeader tell ExtractConfig how many bytes the next code takes. Mapping nodes in
 * valuesSet each cover a span of codes and carry a kind and a base value, and NavigateMemory or
 * IncreaseControl use them to turn a code into a value. Maps are filled from a parsed stream by
 * ListFile, built as an identity map by OrderOptions, or picked by name in ResolveTeltanex; nodes
 * enter through ShowStore and must be sorted and merged by DisconnectClient before the
 * binary-search lookups run. Soft nodes keep per-code values in the shared dataPosition list, and
 * a lookup miss falls through to the chained map in wrapperSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
    internal partial class ToolboxSerializer
    {
        /// <summary>
        /// Creates the three lists empty, so the accessors and ShowStore never see null; the
        /// chained map stays null until it is set.
        /// </summary>
        internal ToolboxSerializer()
        {
            containerHeader = new List<XmlFileHelper>();
            valuesSet = new List<ResourceSettings>();
            dataPosition = new List<UInt16>();
        }

        internal string IncreaseStream
        {
            get { return reasonSet; }
            set { reasonSet = value; }
        }
        /// <summary>
        /// Chained map searched after a lookup miss in this one; it may be null.
        /// </summary>
        internal ToolboxSerializer ProcessResource
        {
            get { return wrapperSet; }
            set { wrapperSet = value; }
        }
        /// <summary>
        /// OrderOptions sets this from its flag, and ListFile always sets it to true.
        /// </summary>
        internal bool DetachPane
        {
            get { return queryID; }
            set { queryID = value; }
        }
        /// <summary>
        /// Returns the live list, so a caller's additions go straight into this map's code-space
        /// ranges.
        /// </summary>
        internal List<XmlFileHelper> ReplaceEmulator
        {
            get { return containerHeader; }
        }
        internal List<ResourceSettings> ReplaceMenuItem
        {
            get { return valuesSet; }
        }
        internal List<UInt16> PublishDatabase
        {
            get { return dataPosition; }
        }

        /// <summary>
        /// Appends a value to dataPosition and reports success. It refuses once the table holds
        /// 65536 entries, which keeps every index within the UInt16 range that DetachPane stores.
        /// The merge code extends a node only when this returns true.
        /// </summary>
        private bool SaveTreeNode(UInt16 reasonSet)
        {
            if (dataPosition.Count >= 65536)
                return false;

            dataPosition.Add(reasonSet);

            return true;
        }

        /// <summary>
        /// Adds a node for codes reasonSet..wrapperSet with kind queryID and base value
        /// containerHeader. A reversed span, where the start is greater than the end, is ignored.
        /// Spans wider than 0x3FFF are split recursively so that no stored InsertOutline exceeds
        /// 0x3FFF, the same limit DisconnectClient keeps when it merges.
        /// </summary>
        internal void ShowStore(UInt16 reasonSet, UInt16 wrapperSet, MemoryInfo queryID, UInt16 containerHeader)
        {
            if (reasonSet > wrapperSet)
                return;

            if (wrapperSet - reasonSet > 0b0011_1111_1111_1111)
            {
                ShowStore(reasonSet, (UInt16)(reasonSet + 0b0011_1111_1111_1111), queryID, containerHeader);
                ShowStore((UInt16)(reasonSet + 0b0011_1111_1111_1111), wrapperSet, queryID, (UInt16)(containerHeader + 0b0011_1111_1111_1111));
            }
            else
            {
                ResourceSettings rs = new ResourceSettings();

                rs.SearchQueue = reasonSet;
                rs.InsertOutline = (UInt16)(wrapperSet - reasonSet);
                rs.ProcessResource = queryID;
                rs.DetachPane = containerHeader;
                valuesSet.Add(rs);
            }
        }
        internal void DisconnectView(UInt16 reasonSet, UInt16 wrapperSet, UInt16 queryID)
        {
            UInt16
                start = reasonSet,
                len = wrapperSet;

            // When both arguments are equal the node gets kind 0, and any wider span gets
            // MemoryInfo.reasonSet. Only kind-0 nodes can later be pulled into a soft node by
            // DisconnectClient.
            ShowStore(start, len, wrapperSet - reasonSet != 0 ? MemoryInfo.reasonSet : 0, queryID);
        }
        /// <summary>
        /// Sorts the nodes, then compacts them in place. left marks the last kept node and right
        /// scans forward; each right node is either folded into left or copied to the slot after
        /// it. With fewer than two nodes there is nothing to do. Afterwards the list is in the
        /// order that the binary searches in NavigateMemory and IncreaseControl rely on.
        /// </summary>
        internal void DisconnectClient()
        {
            if (valuesSet.Count <= 1)
                return;

            valuesSet.Sort(ResourceSettings.ReplaceEmulator);

            int
                left = 0,
                right = 1;
            ResourceSettings
                wordRight;

            while (right < valuesSet.Count)
            {
                wordRight = valuesSet[right];
                if (wordRight.ProcessResource == MemoryInfo.containerHeader)     // special node wordRight
                {
                    // Nodes of this kind are never merged and are kept unchanged.
                    valuesSet[++left] = valuesSet[right];
                }
                else if (valuesSet[left].IncreaseStream + 1 == valuesSet[right].SearchQueue)       // adjacent node left and node right
                {
                    // Checks whether right's values continue left's. Example: left covers codes
                    // 10..12 with base 100, giving values 100..102, so 12 - 10 + 100 + 1 = 103
                    // must be right's base.
                    if (valuesSet[left].IncreaseStream - valuesSet[left].SearchQueue + valuesSet[left].DetachPane + 1 == valuesSet[right].DetachPane)      // perfect hard combination
                    {
                        // Left is plain (kind 0) or already a merged run, and the combined span
                        // fits in 0x3FFF. Left grows to cover right and becomes
                        // MemoryInfo.wrapperSet, so a lookup computes code - start + base across
                        // the whole run.
                        if ((valuesSet[left].ProcessResource == 0 || valuesSet[left].ProcessResource == MemoryInfo.wrapperSet) && valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue <= 0b0011_1111_1111_1111)
                        {
                            valuesSet[left].ProcessResource = MemoryInfo.wrapperSet;
                            valuesSet[left].InsertOutline = (UInt16)(valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue);
                        }
                        else if (valuesSet[left].ProcessResource == MemoryInfo.queryID && valuesSet[right].ProcessResource == 0 && valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue <= 0b0011_1111_1111_1111 && SaveTreeNode(valuesSet[right].DetachPane))
                        {
                            // Left is soft. Right's base is appended to dataPosition, which is
                            // checked last in the condition so nothing is appended unless the
                            // other tests pass, and left's span grows to cover right.
                            valuesSet[left].InsertOutline = (UInt16)(valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue);
                        }
                        else if (valuesSet[left].ProcessResource == MemoryInfo.queryID && valuesSet[right].ProcessResource == MemoryInfo.wrapperSet)
                        {
                            // A soft node followed by a merged hard run is not folded in; the run
                            // stays a separate node.
                            valuesSet[++left] = valuesSet[right];
                        }
                        else
                            valuesSet[++left] = valuesSet[right];
                    }
                    else                                                      // imperfect hard combination
                    {
                        // The values break between left and right, so one base cannot serve both.
                        // Two plain nodes are turned into a soft node whose values are read from
                        // dataPosition.
                        if (valuesSet[left].ProcessResource == 0 && valuesSet[right].ProcessResource == 0)
                        {
                            if (SaveTreeNode(valuesSet[left].DetachPane) && SaveTreeNode(valuesSet[right].DetachPane))
                            {
                                valuesSet[left].ProcessResource = MemoryInfo.queryID;
                                valuesSet[left].InsertOutline = (UInt16)(valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue);
                                // Count - 2 is the index of left's base, which was appended just
                                // before right's. Example: with 5 entries already in the table,
                                // left's base lands at 5, right's at 6, and DetachPane becomes 5.
                                valuesSet[left].DetachPane = (UInt16)(dataPosition.Count - 2);
                            }
                            else
                            {
                                // The table has no room, so right stays its own node.
                                valuesSet[++left] = valuesSet[right];
                            }
                        }
                        else if (valuesSet[left].ProcessResource == MemoryInfo.queryID && valuesSet[right].ProcessResource == 0 && valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue <= 0b0011_1111_1111_1111 &&
                            SaveTreeNode(valuesSet[right].DetachPane))
                        {
                            valuesSet[left].InsertOutline = (UInt16)(valuesSet[right].IncreaseStream - valuesSet[left].SearchQueue);
                        }
                        else
                        {
                            valuesSet[++left] = valuesSet[right];
                        }
                    }
                }
                else  // no adjacent node
                {
                    // A gap between left's end and right's start keeps right separate, and codes
                    // in the gap stay unmapped.
                    valuesSet[++left] = valuesSet[right];
                }
                right++;
            }
            // Drops the slots after left, whose nodes were either copied forward or folded in.
            valuesSet.RemoveRange(left + 1, valuesSet.Count - left - 1);
        }
        /// <summary>
        /// Reads one code from reasonSet starting at offset wrapperSet and returns it, with its
        /// byte count in queryID. Example: bytes 0x81 0x40 and a 2-byte range 0x8140..0x9FFC. After
        /// the first byte the code is 0x81 and no 1-byte range matches; after the second it is
        /// 0x8140, which matches, so the method returns 0x8140 with a length of 2.
        /// </summary>
        internal int ExtractConfig(byte[] reasonSet, int wrapperSet, out int queryID)
        {
            int
                result = 0,
                left,
                right;

            // At most four bytes are read, fewer near the end of the buffer; if wrapperSet is at
            // or past the end the loop never runs.
            right = Math.Min(reasonSet.Length - wrapperSet, 4);         // PDF format allow max char code hi 255, low 255        4 = 1 32-bit int       3 if used 24-bit codes
            for (left = 0; left < right; left++)
            {
                result = (result << 8) | reasonSet[left + wrapperSet];
                for (int i = 0; i < containerHeader.Count; i++)
                {
                    // A range counts only when its byte count equals the number of bytes read so
                    // far and the code lies within its bounds. The shortest length that matches
                    // wins.
                    if (containerHeader[i].CloneStore == left + 1 && result >= containerHeader[i].SearchQueue && result <= containerHeader[i].InsertOutline)
                    {
                        queryID = left + 1;
                        return result;
                    }
                }
            }

            queryID = 1;    // if char code are not found default to len = 1
            return 0;
        }
        /// <summary>
        /// Binary-searches the sorted nodes for the one whose span holds the code, and returns -1
        /// when neither this map nor any chained map has it. Example: a hard node covering
        /// 0x20..0x7E with base 1 maps 0x41 to 0x41 - 0x20 + 1 = 34.
        /// </summary>
        internal int NavigateMemory(int reasonSet)
        {
            int
                left = 0,
                right = valuesSet.Count - 1,
                middle,
                offset;

            while (left <= right)
            {
                middle = ((left + right) >> 1);

                if (reasonSet < valuesSet[middle].SearchQueue)
                {
                    right = middle - 1;
                    continue;
                }
                else if (reasonSet > valuesSet[middle].IncreaseStream)
                {
                    left = middle + 1;
                    continue;
                }
                else                                    // match
                {
                    // For soft nodes this offset is an index into dataPosition; for hard nodes it
                    // is the value itself.
                    offset = reasonSet - valuesSet[middle].SearchQueue + valuesSet[middle].DetachPane;
                    if (valuesSet[middle].ProcessResource == MemoryInfo.queryID)      // soft lookup combination
                        return offset < dataPosition.Count ? dataPosition[offset] : -1;
                    else if (valuesSet[middle].ProcessResource == MemoryInfo.containerHeader)  // no lookup
                        return -1;
                    else                                  // hard lookup combination
                        return offset;
                }
            }

            // The chained map is consulted only after a miss here, and its own chain is searched
            // in turn.
            if (wrapperSet != null)     // retry the search in the chained map
                return wrapperSet.NavigateMemory(reasonSet);
            else
                return -1;
        }
        /// <summary>
        /// Runs the same search as NavigateMemory, but writes the values into wrapperSet and
        /// returns how many it wrote, 0 when nothing maps. Callers must pass at least one slot; a
        /// multi-value node writes as many values as its stored count.
        /// </summary>
        internal int IncreaseControl(int reasonSet, int[] wrapperSet)
        {
            int
                i,
                left = 0,
                right = valuesSet.Count - 1,
                middle,
                offset,
                len;

            while (left <= right)
            {
                middle = ((left + right) >> 1);

                if (reasonSet < valuesSet[middle].SearchQueue)
                {
                    right = middle - 1;
                    continue;
                }
                else if (reasonSet > valuesSet[middle].IncreaseStream)
                {
                    left = middle + 1;
                    continue;
                }
                else                                    // match
                {
                    offset = reasonSet - valuesSet[middle].SearchQueue + valuesSet[middle].DetachPane;
                    if (valuesSet[middle].ProcessResource == MemoryInfo.queryID)      // soft lookup combination
                    {
                        // An offset beyond the table yields no values.
                        if (offset >= dataPosition.Count)
                            return 0;
                        wrapperSet[0] = dataPosition[offset];
                        return 1;
                    }
                    else if (valuesSet[middle].ProcessResource == MemoryInfo.containerHeader)  // multi-value lookup
                    {
                        // For this kind DetachPane points to a count in dataPosition, followed by
                        // that many values. Example: entries 2, 40, 41 at index 7 write 40 and 41
                        // and return 2.
                        len = valuesSet[middle].DetachPane;
                        // Returns nothing if the count's index is outside the table, if the run
                        // would pass the table's end, or if the output array is too short.
                        if (len >= dataPosition.Count || len + dataPosition[len] >= dataPosition.Count || dataPosition[len] > wrapperSet.Length)
                            return 0;
                        for (i = 0; i < dataPosition[len]; i++)
                        {
                            wrapperSet[i] = dataPosition[len + i + 1];
                        }
                        return dataPosition[len];
                    }
                    else                                  // hard lookup combination
                    {
                        wrapperSet[0] = offset;
                        return 1;
                    }
                }
            }

            // this.wrapperSet is the chained-map field; the parameter of the same name is the
            // output array.
            if (this.wrapperSet != null)     // retry the search in the chained map
                return this.wrapperSet.IncreaseControl(reasonSet, wrapperSet);
            else
                return 0;
        }

        /// <summary>
        /// Builds an identity map for codes 0..65535. One code-space range of wrapperSet bytes
        /// spans the full 16-bit range, DisconnectView adds base-0 hard chunks, and
        /// DisconnectClient merges them. reasonSet picks one of two name suffixes and sets
        /// DetachPane. Example: code 1000 falls in the first chunk, so its value is 1000 - 0 + 0 =
        /// 1000.
        /// </summary>
        internal static ToolboxSerializer OrderOptions(bool reasonSet, int wrapperSet)
        {
            ToolboxSerializer ci = new ToolboxSerializer();
            ci.IncreaseStream = ViewResolver.JoinLine(44724) + (reasonSet ? ViewResolver.JoinLine(30511) : ViewResolver.JoinLine(30553));
            ci.DetachPane = reasonSet;

            ci.ReplaceEmulator.Add(new XmlFileHelper((UInt16)wrapperSet, 0, 65535));
            ci.DisconnectView(0, 65535, 0);

            ci.DisconnectClient();
            return ci;
        }
        /// <summary>
        /// Parses the decoded stream token by token. Six keywords open and close three kinds of
        /// section: code-space ranges, single-code mappings and range mappings. Tokens inside a
        /// section are collected into outputs until a full entry is present, and that entry becomes
        /// a code-space range or a node.
        /// </summary>
        internal static ToolboxSerializer ListFile(PdfCosStream reasonSet)
        {
            ToolboxSerializer ci = new ToolboxSerializer();
            ci.DetachPane = true;

            byte[] input_buffer = new byte[0b0100_0000_0000_0000];   // longest in line should not exceed input_buffer length, also max char code hi 255, low 255

            bool isinDisconnectViewSet = false,
                 isinDisconnectClientSet = false,
                 isinViewResolverSet = false;

            PdfBlockStream
                stream = reasonSet.DecodedStream as PdfBlockStream;

            string line;
            bool isEOF = false;
            int len = 0, config = 0;
            // outputs holds each token as a pair of decoded value and byte length; config counts
            // the slots used, so 4 means two tokens and 6 means three.
            UInt16[] outputs = new UInt16[0b0000_0000_1000_0000];

            ServerScope
                buffer = new ServerScope(stream);
            ProcessResolver
                type = ProcessResolver.parentCaption;

            while (!isEOF)
            {
                // Reads the next token and reports its length and type; a negative length or the
                // parentCaption type ends parsing.
                len = buffer.ReplaceMenuItem(input_buffer, out type);

                if (len < 0 || type == ProcessResolver.parentCaption)
                {
                    isEOF = true;
                    break;
                }

                // Each opening keyword resets config, so a partial entry left from an earlier
                // section is dropped.
                line = Encoding.UTF8.GetString(input_buffer, 0, len).Trim();
                if (line == ViewResolver.JoinLine(44743))
                {
                    isinViewResolverSet = true;
                    config = 0;
                    continue;
                }
                else if (line == ViewResolver.JoinLine(44782))
                {
                    isinViewResolverSet = false;
                    continue;
                }
                else if (line == ViewResolver.JoinLine(44817))
                {
                    isinDisconnectViewSet = true;
                    config = 0;
                    continue;
                }
                else if (line == ViewResolver.JoinLine(44842))
                {
                    isinDisconnectClientSet = true;
                    config = 0;
                    continue;
                }
                else if (line == ViewResolver.JoinLine(44869))
                {
                    isinDisconnectViewSet = false;
                    continue;
                }
                else if (line == ViewResolver.JoinLine(44890))
                {
                    isinDisconnectClientSet = false;
                    continue;
                }

                if (isinViewResolverSet)
                {
                    // A token pair gives the low and high code, and the range's byte count comes
                    // from the low code's token length, outputs[1].
                    outputs[config++] = FormatDisk(input_buffer, len);
                    outputs[config++] = (UInt16)len;

                    if (config == 4)
                    {
                        ci.ReplaceEmulator.Add(new XmlFileHelper(outputs[1], outputs[0], outputs[2]));
                        config = 0;
                    }
                }
                else if (isinDisconnectViewSet || isinDisconnectClientSet)
                {
                    // Tokens of type managerSet are decoded as 1- or 2-byte codes, others as
                    // decimal numbers.
                    if (type == ProcessResolver.managerSet)
                        outputs[config++] = FormatDisk(input_buffer, len);
                    else
                        outputs[config++] = (UInt16)ListClient(input_buffer, len);

                    outputs[config++] = (UInt16)len;

                    if (config == 4)
                    {
                        if (isinDisconnectViewSet)
                        {
                            // Single-code entry: code outputs[0] maps to value outputs[2], stored
                            // as a one-code node of kind MemoryInfo.reasonSet.
                            ci.ShowStore(outputs[0], outputs[0], MemoryInfo.reasonSet, outputs[2]);
                            config = 0;
                        }
                        else if (!isinDisconnectClientSet)  // error missing cv to cid/gid end
                            config = 0;
                    }
                    // A range entry takes three tokens, low code, high code and first value; code
                    // c in low..high maps to first value + (c - low).
                    if (config == 6)  // cv data end
                    {
                        if (isinDisconnectClientSet)
                            ci.ShowStore(outputs[0], outputs[2], MemoryInfo.wrapperSet, outputs[4]);

                        config = 0;
                    }
                }
            }

            // The returned map is sorted and merged here, which the lookups need.
            ci.DisconnectClient();
            return ci;
        }

        // utility functions
        private static int ResolveConfig(Stream reasonSet, byte[] wrapperSet)
        {
            // ResolveConfig reads one token from reasonSet into wrapperSet. Leading space, LF, CR
            // and tab bytes are skipped, and the first such byte after content ends the token.
            // Reading also stops when the buffer is full or the stream ends. It returns the token
            // length, which is 0 if only whitespace or nothing remained.
            int
                chlen = 0,
                c = 0;

            bool handleView = false;

            while (chlen < wrapperSet.Length && (c = reasonSet.ReadByte()) != -1)
            {
                if (c == 0b10_0000 || c == 0b0_1010 || c == 0b0_1101 || c == 0b0_1001)
                {
                    if (handleView == true)
                        break;
                }
                else
                {
                    wrapperSet[chlen++] = (byte)c;
                    handleView = true;
                }
            }

            return chlen;
        }

        /// <summary>
        /// Reads a big-endian value from the first wrapperSet bytes, and any length other than 1 or
        /// 2 gives 0. Example: bytes 0x12 0x34 give 256 * 18 + 52 = 4660.
        /// </summary>
        private static UInt16 FormatDisk(byte[] reasonSet, int wrapperSet)          // code is 1 or 2 bytes
        {
            UInt16 result = 0;
            if (wrapperSet == 1)
                result = reasonSet[0];
            else if (wrapperSet == 2)
                result = (UInt16)((256 * reasonSet[0]) + reasonSet[1]);

            return result;
        }
        /// <summary>
        /// Walks from the last byte back to the first, subtracting 0x30 from each byte and
        /// weighting it by a growing power of ten. Example: "123" gives 3 + 20 + 100 = 123, and a
        /// length of 0 gives 0.
        /// </summary>
        private static int ListClient(byte[] reasonSet, int wrapperSet)              // cv is an integer expressed in decimal digits
        {
            int
                result = 0,
                power = 1;

            for (int i = wrapperSet - 1; i >= 0; i--)
            {
                result += (reasonSet[i] - 0x30) * power;
                power *= 10;
            }

            return result;
        }

        // predefined map by name
        internal static ToolboxSerializer ResolveTeltanex(string reasonSet)
        {
            // ResolveTeltanex returns a predefined map for a known name. It switches first on the
            // name's length and then on one character, so only a few full string comparisons are
            // made. Several names lead to the same builder, and the same builder can be reached
            // from different lengths.
            if (reasonSet != null)
                switch (reasonSet.Length)
                {
                    case 15:
                        switch (reasonSet[4])
                        {
                            case 'b':
                                if (reasonSet == ViewResolver.JoinLine(41542))
                                    return ProcessDockingPane();
                                break;
                            case 'C':
                                if (reasonSet == ViewResolver.JoinLine(44913))
                                    return PrintMenu();
                                break;
                            case 'J':
                                if (reasonSet == ViewResolver.JoinLine(44944))
                                    return ExtractOptions();
                                break;
                        }
                        break;
                    case 18:
                        switch (reasonSet[7])
                        {
                            case 'J':
                                if (reasonSet == ViewResolver.JoinLine(41573) || reasonSet == ViewResolver.JoinLine(41610))
                                    return DeleteMenu();
                                break;
                            case 'K':
                                if (reasonSet == ViewResolver.JoinLine(41647))
                                    return GeneratePackage();
                                break;
                        }
                        break;
                    case 12:
                        switch (reasonSet[4])
                        {
                            case 'v':
                                if (reasonSet == ViewResolver.JoinLine(44975))
                                    return AddVector();
                                break;
                            case 's':
                                if (reasonSet == ViewResolver.JoinLine(45000) || reasonSet == ViewResolver.JoinLine(45025))
                                    return FormatOutline();
                                break;
                            case 'p':
                                if (reasonSet == ViewResolver.JoinLine(45050))
                                    return DeployBuilder();
                                break;
                            case 'm':
                                if (reasonSet == ViewResolver.JoinLine(45075))
                                    return GenerateResource();
                                break;
                        }
                        break;
                    case 13:
                        switch (reasonSet[4])
                        {
                            case 's':
                                if (reasonSet == ViewResolver.JoinLine(45100))
                                    return RegisterMethod();
                                break;
                            case 'G':
                                if (reasonSet == ViewResolver.JoinLine(45127))
                                    return InsertBookmark();
                                else if (reasonSet == ViewResolver.JoinLine(45154))
                                    return ClearTemplate();
                                break;
                            case 'K':
                                if (reasonSet == ViewResolver.JoinLine(45181))
                                    return BatchBuildMemory();
                                break;
                        }
                        break;
                    case 14:
                        switch (reasonSet[4])
                        {
                            case 'C':
                                if (reasonSet == ViewResolver.JoinLine(45208))
                                    return NavigateView();
                                break;
                            case 'G':
                                if (reasonSet == ViewResolver.JoinLine(45237))
                                    return AttachPage();
                                break;
                            case 'J':
                                if (reasonSet == ViewResolver.JoinLine(45266))
                                    return ExtractOptions();
                                else if (reasonSet == ViewResolver.JoinLine(45295))
                                    return QuoteWindow();
                                break;
                            case 'K':
                                if (reasonSet == ViewResolver.JoinLine(45324))
                                    return InsertConnection();
                                break;
                        }
                        break;
                    case 10:
                        switch (reasonSet[1])
                        {
                            case 'G':
                                if (reasonSet == ViewResolver.JoinLine(41352))
                                    return CloneClient();
                                break;
                            case 'E':
                                if (reasonSet == ViewResolver.JoinLine(45353))
                                    return ShowDockingPane();
                                else if (reasonSet == ViewResolver.JoinLine(45374))
                                    return DisposeFile();
                                break;
                            case 'K':
                                if (reasonSet == ViewResolver.JoinLine(45395))
                                    return FindFunction();
                                break;
                        }
                        break;
                    case 8:
                        // For length 8 the probed character is the last one, index 7.
                        switch (reasonSet[7])
                        {
                            case 'H':
                                if (reasonSet == ViewResolver.JoinLine(45439))
                                    return LoadPartition();
                                break;
                            case 'V':
                                if (reasonSet == ViewResolver.JoinLine(45456))
                                    return LoadPartition();
                                break;
                        }
                        break;
                    case 16:
                        if (reasonSet == ViewResolver.JoinLine(41509))
                            return CleanDialog();
                        break;
                    case 11:
                        if (reasonSet == ViewResolver.JoinLine(45416))
                            return CloneClient();
                        break;
                    case 17:
                        if (reasonSet == ViewResolver.JoinLine(45473))
                            return FreeDatabase();
                        break;
                }

            // Reached for null, because the length switch is skipped, and for any name that
            // matched no case, including a known length whose probed character fits no branch.
            throw new NotSupportedException(ViewResolver.JoinLine(45508) + reasonSet + ViewResolver.JoinLine(45527));
        }

        // private for CMap constructor
        private string reasonSet;            // store .cmap file name
        /// <summary>
        /// NavigateMemory and IncreaseControl look here only after a miss; null ends the chain.
        /// </summary>
        private ToolboxSerializer wrapperSet = null;     // handle cmap above UInt16 max value
        private bool queryID = false;        // if store cids
        /// <summary>
        /// ExtractConfig searches these ranges in list order; they are never sorted or merged.
        /// </summary>
        private List<XmlFileHelper> containerHeader;   // store char code range
        /// <summary>
        /// Must be sorted and compacted by DisconnectClient before any lookup.
        /// </summary>
        private List<ResourceSettings> valuesSet;    // char code ranges nodes
        /// <summary>
        /// Shared by soft nodes, one value per entry, and by count-prefixed runs; SaveTreeNode caps
        /// it at 65536 entries.
        /// </summary>
        private List<UInt16> dataPosition;           // lookup values for soft combination nodes
    }
}
