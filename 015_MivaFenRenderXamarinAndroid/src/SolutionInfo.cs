/*
 * Maps byte sequences of text to integer CIDs. Code-space ranges decide how many bytes form one
 * code, and a sorted list of segments maps each code in one of three ways: directly by offset,
 * through an index into a shared pool of values, or to a counted list of several values. Maps are
 * built from a parsed stream, from a fixed identity layout, or by name through a dispatcher. Every
 * builder adds segments with SortDevice or OpenContext and must then call SaveProject, which sorts
 * and merges them before any lookup. IncreaseGroup splits input into codes, then IncreaseConfig or
 * ClearPlugin binary-search the segments and fall back to a parent map when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    //http://en.wikipedia.org/wiki/PostScript_CMaps
    internal partial class SolutionInfo
    {
        /// <summary>
        /// Name of the map, set from table strings in CleanPackage and readable through the
        /// BuildDomain property.
        /// </summary>
        private string name;
        /// <summary>
        /// Map consulted by IncreaseConfig and ClearPlugin when no local segment covers a code;
        /// each step up the chain is one recursive call.
        /// </summary>
        private SolutionInfo parent;
        /// <summary>
        /// Flag exposed as BuildAspect; CleanPackage stores its flag argument here and
        /// RegisterResource always sets it to true.
        /// </summary>
        private bool option;
        /// <summary>
        /// Code-space ranges read by IncreaseGroup; each carries a byte count and a low and high
        /// bound, and a code is accepted only by a range whose byte count equals the number of
        /// bytes read so far.
        /// </summary>
        private List<VectorStream> codeSpaceRanges;
        /// <summary>
        /// Mapping segments; they must be sorted by start code before IncreaseConfig or ClearPlugin
        /// run, since both binary-search this list.
        /// </summary>
        private List<AssistantToken> segments;
        /// <summary>
        /// Shared pool of values addressed by table segments (one index per code) and by
        /// multi-value segments (a count followed by the values); SaveReference caps it at 65536
        /// entries, which keeps every index within ushort range.
        /// </summary>
        private List<ushort> cidValues;

        /// <summary>
        /// Starts with empty lists, so a map with no segments and no parent answers -1 or 0 to
        /// every lookup.
        /// </summary>
        internal SolutionInfo()
        {
            codeSpaceRanges = new List<VectorStream>();
            segments = new List<AssistantToken>();
            cidValues = new List<ushort>();
        }

        /// <summary>
        /// Exposes the map's name; it has nothing to do with the segment property of the same name
        /// that the lookups below use as an upper bound.
        /// </summary>
        internal string BuildDomain
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Exposes the fallback map; setting it to the map itself would make a failed lookup
        /// recurse without end.
        /// </summary>
        internal SolutionInfo ListMenuItem
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        internal bool BuildAspect
        {
            get
            {
                return option;
            }
            set
            {
                option = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so ranges that callers add (as
        /// RegisterResource does) take effect at once.
        /// </summary>
        internal List<VectorStream> EditPartition
        {
            get { return codeSpaceRanges; }
        }

        internal List<AssistantToken> SplitMenu
        {
            get { return segments; }
        }

        /// <summary>
        /// The live value pool; table and multi-value segments store indices into it, so removing
        /// or reordering entries would break their lookups.
        /// </summary>
        internal List<ushort> UnregisterMethod
        {
            get { return cidValues; }
        }

        /// <summary>
        /// Appends one value unless the pool already holds 65536, and returns false in that case so
        /// the merge steps in SaveProject fall back to keeping segments separate.
        /// </summary>
        private bool SaveReference(ushort value)
        {
            if (cidValues.Count >= 65536)
            {
                return false;
            }

            cidValues.Add(value);

            return true;
        }

        /// <summary>
        /// Adds a segment that maps codes firstCode through lastCode to consecutive values starting
        /// at firstCid, with the given kind. The segment stores the start code and the span
        /// (lastCode - firstCode) rather than the end code. A reversed range is ignored, and
        /// nothing is sorted or merged here, so SaveProject must run before lookups.
        /// </summary>
        internal void SortDevice(ushort firstCode, ushort lastCode, ActionType type, ushort firstCid)
        {
            if (firstCode > lastCode)
            {
                return;
            }

            // Spans are kept to at most 16383. A longer one goes to two recursive calls: the first
            // covers firstCode to firstCode + 16383, the second starts at firstCode + 16383 with
            // firstCid advanced by 16383. For 0 to 0xFFFF the second call recurses again, so the
            // work ends up in several segments.
            if (lastCode - firstCode > 16383)
            {
                SortDevice(firstCode, (ushort)(firstCode + 16383), type, firstCid);
                SortDevice((ushort)(firstCode + 16383), lastCode, type, (ushort)(firstCid + 16383));
                return;
            }

            AssistantToken segment = new AssistantToken();
            segment.UpdateDialog = firstCode;
            segment.IncreaseRegistry = (ushort)(lastCode - firstCode);
            segment.ListMenuItem = type;
            segment.BuildAspect = firstCid;

            segments.Add(segment);
        }

        internal void OpenContext(ushort firstCode, ushort lastCode, ushort firstCid)
        {
            // The kind follows from the span: a single code becomes reasonCount and anything wider
            // becomes nextNames, so SaveProject can later tell singles from ranges. For example,
            // 0x41..0x41 is a single and 0x20..0x7E is a range.
            SortDevice(firstCode, lastCode, lastCode - firstCode == 0 ? ActionType.reasonCount : ActionType.nextNames, firstCid);
        }

        /// <summary>
        /// Sorts segments with the AssistantToken.EditPartition comparison, then folds each segment
        /// into the previously kept one where their codes are adjacent, writing kept segments
        /// forward through dstSegmentIndex. Adjacency is checked only between neighbours, so the
        /// sort must come first; zero or one segment needs no work.
        /// </summary>
        internal void SaveProject()
        {
            if (segments.Count <= 1)
            {
                return;
            }

            segments.Sort(AssistantToken.EditPartition);

            // begin compress
            int dstSegmentIndex = 0;

            // Index 0 is the first kept segment, so comparison starts with the second one.
            int segmentIndex = 1;
            AssistantToken currentSegment = segments[segmentIndex];

            while (segmentIndex < segments.Count)
            {
                if (currentSegment.ListMenuItem == ActionType.windowEnabled)
                {
                    segments[++dstSegmentIndex] = segments[segmentIndex];
                }

                //if current segment follows dst one
                else if (segments[dstSegmentIndex].BuildDomain + 1 == segments[segmentIndex].UpdateDialog)
                {
                    //if current target ords diff == current src ords diff
                    if (segments[dstSegmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog + segments[dstSegmentIndex].BuildAspect + 1 == segments[segmentIndex].BuildAspect)
                    {
                        //add current segment to dst one
                        if ((segments[dstSegmentIndex].ListMenuItem == ActionType.reasonCount || segments[dstSegmentIndex].ListMenuItem == ActionType.nextNames) && segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog <= 16383)
                        {
                            // Both the codes and the values of the next segment continue this one,
                            // so a single or a range grows into one range. Example: codes 10..12
                            // mapped to 100..102, followed by code 13 mapped to 103, become one
                            // range 10..13 starting at 100 with span 3; the 16383 cap on the
                            // combined span matches SortDevice's limit.
                            segments[dstSegmentIndex].ListMenuItem = ActionType.nextNames;
                            segments[dstSegmentIndex].IncreaseRegistry = (ushort)(segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog);
                        }
                        else if (segments[dstSegmentIndex].ListMenuItem == ActionType.lastCaption && segments[segmentIndex].ListMenuItem == ActionType.reasonCount && segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog <= 16383 && SaveReference(segments[segmentIndex].BuildAspect))
                        {
                            // Extends a table segment by one code. The single's value is appended
                            // to the pool, at the place where the lookup index code - start +
                            // BuildAspect looks for the table's next entry.
                            segments[dstSegmentIndex].IncreaseRegistry = (ushort)(segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog);
                        }
                        else if (segments[dstSegmentIndex].ListMenuItem == ActionType.lastCaption && segments[segmentIndex].ListMenuItem == ActionType.nextNames)
                        {
                            // A range that follows a table is kept as its own segment.
                            segments[++dstSegmentIndex] = segments[segmentIndex];
                        }
                        //new segment
                        else
                        {
                            // Otherwise the segment stays separate and is moved forward to the
                            // next kept slot.
                            segments[++dstSegmentIndex] = segments[segmentIndex];
                        }
                    }
                    //add 'single' segment
                    else if (segments[dstSegmentIndex].ListMenuItem == ActionType.reasonCount && segments[segmentIndex].ListMenuItem == ActionType.reasonCount)
                    {
                        // Two adjacent singles whose values do not continue each other become one
                        // table, so both values are pooled. Because &= does not short-circuit, the
                        // second value is stored even when the first store failed.
                        bool saved = SaveReference(segments[dstSegmentIndex].BuildAspect);
                        saved &= SaveReference(segments[segmentIndex].BuildAspect);

                        if (saved)
                        {
                            // With both values stored, dst becomes a table over both codes and
                            // points at the first of the two pooled entries. Example: code 5 → 40
                            // and code 6 → 90 leave the pool ending in 40, 90; dst covers 5..6
                            // with BuildAspect = Count - 2, so code 6 reads index Count - 1, which
                            // is 90.
                            segments[dstSegmentIndex].ListMenuItem = ActionType.lastCaption;
                            segments[dstSegmentIndex].IncreaseRegistry = (ushort)(segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog);
                            segments[dstSegmentIndex].BuildAspect = (ushort)(cidValues.Count - 2);
                        }
                        else
                        {
                            // The pool is full, so the single stays separate.
                            segments[++dstSegmentIndex] = segments[segmentIndex];
                        }
                    }
                    //end add 'single' segment
                    //compress single --> random
                    else if ((segments[dstSegmentIndex].ListMenuItem == ActionType.lastCaption && segments[segmentIndex].ListMenuItem == ActionType.reasonCount) && segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog <= 16383 && SaveReference(segments[segmentIndex].BuildAspect))
                    {
                        // A further single after a table is appended to the pool and the table
                        // grows by one code, provided the span stays within 16383 and the pool has
                        // room. Example: table 5..6 followed by code 7 → 15 adds 15 to the pool
                        // and makes the span 2.
                        segments[dstSegmentIndex].IncreaseRegistry = (ushort)(segments[segmentIndex].BuildDomain - segments[dstSegmentIndex].UpdateDialog);
                    }
                    //end compress single --> random
                    else
                    {
                        segments[++dstSegmentIndex] = segments[segmentIndex];
                    }
                }
                else
                {
                    // The codes are not contiguous, so nothing can merge.
                    segments[++dstSegmentIndex] = segments[segmentIndex];
                }

                ++segmentIndex;
            }
        }

        /// <summary>
        /// Reads one character code from data at offset, big-endian, one byte at a time up to four
        /// bytes. It returns as soon as the bytes read so far fall inside a code-space range of
        /// exactly that many bytes, and length reports how many bytes were consumed.
        /// </summary>
        internal int IncreaseGroup(byte[] data, int offset, out int length)
        {
            int code = 0;

            // At most four bytes, fewer near the end of data; if offset is at or past the end, the
            // loop does not run.
            int maxLength = Math.Min(data.Length - offset, 4);

            for (int byteIndex = 0; byteIndex < maxLength; ++byteIndex)
            {
                code = (code << 8) | (data[byteIndex + offset]);

                for (int rangeIndex = 0; rangeIndex < codeSpaceRanges.Count; ++rangeIndex)
                {
                    // Example: with a one-byte range 0x00..0x80 and a two-byte range
                    // 0x8140..0xFEFE, the bytes 81 40 first fail as 0x81 against the one-byte
                    // range, then match as 0x8140 with length 2.
                    if (codeSpaceRanges[rangeIndex].SelectQueue == byteIndex + 1)
                    {
                        if (code >= codeSpaceRanges[rangeIndex].UpdateDialog && code <= codeSpaceRanges[rangeIndex].IncreaseRegistry)
                        {
                            length = byteIndex + 1;
                            return code;
                        }
                    }
                }
            }

            // No range matched, so the method reports code 0 with length 1 and the caller can
            // still advance by one byte.
            length = 1;
            return 0;
        }

        /// <summary>
        /// Looks up the single value for a code by binary search over the sorted segments, using
        /// UpdateDialog as the lower bound and BuildDomain as the upper. It returns -1 when neither
        /// this map nor any parent has the code, or when the code maps to several values.
        /// </summary>
        internal int IncreaseConfig(int code)
        {
            int low = 0;
            int high = segments.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) >> 1;

                if (code < segments[middle].UpdateDialog)
                {
                    high = middle - 1;
                    continue;
                }

                if (code > segments[middle].BuildDomain)
                {
                    low = middle + 1;
                    continue;
                }

                // The code's offset inside the segment plus BuildAspect: for a range this is the
                // value itself, for a table it is an index into the pool. Example: segment
                // 0x20..0x7E with BuildAspect 1 maps code 0x41 (65) to 65 - 32 + 1 = 34.
                int cid = code - segments[middle].UpdateDialog + segments[middle].BuildAspect;

                if (segments[middle].ListMenuItem == ActionType.lastCaption)
                {
                    return cidValues[cid];
                }
                else if (segments[middle].ListMenuItem == ActionType.windowEnabled)
                {
                    // A multi-value segment cannot be answered with one int; callers that need all
                    // the values use ClearPlugin.
                    return -1;
                }
                else
                {
                    return cid;
                }
            }

            // Only codes missing from every local segment reach the parent; a local multi-value
            // hit returns -1 without consulting it.
            if (parent != null)
            {
                return parent.IncreaseConfig(code);
            }

            return -1;
        }

        /// <summary>
        /// Uses the same search as IncreaseConfig, but writes the values into cids and returns how
        /// many were written, or 0 when neither this map nor any parent knows the code. cids must
        /// hold at least one element, and for multi-value segments at least as many as the stored
        /// count.
        /// </summary>
        internal int ClearPlugin(int code, int[] cids)
        {
            int low = 0;
            int high = segments.Count - 1;

            while (low <= high)
            {
                int middle = (low + high) >> 1;

                if (code < segments[middle].UpdateDialog)
                {
                    high = middle - 1;
                    continue;
                }

                if (code > segments[middle].BuildDomain)
                {
                    low = middle + 1;
                    continue;
                }

                int cid = code - segments[middle].UpdateDialog + segments[middle].BuildAspect;

                if (segments[middle].ListMenuItem == ActionType.lastCaption)
                {
                    cids[0] = cidValues[cid];
                    return 1;
                }
                else if (segments[middle].ListMenuItem == ActionType.windowEnabled)
                {
                    // For multi-value segments, BuildAspect indexes a count in the pool and the
                    // values follow it. Example: pool entries 3, 10, 11, 12 at that index yield
                    // cids 10, 11, 12 and a return of 3. The offset computed above plays no part
                    // here, so every code in such a segment gets the same list.
                    int valueIndex = segments[middle].BuildAspect;
                    for (int index = 0; index < cidValues[valueIndex]; ++index)
                    {
                        cids[index] = cidValues[valueIndex + index + 1];
                    }

                    return cidValues[valueIndex];
                }
                else
                {
                    cids[0] = cid;
                    return 1;
                }
            }

            if (parent != null)
            {
                return parent.ClearPlugin(code, cids);
            }

            return 0;
        }

        /// <summary>
        /// Builds a map with one code-space range of byteCount bytes over 0..0xFFFF and a mapping
        /// in which each code maps to itself. The name joins two table strings, with the second
        /// chosen by flag, and flag is also stored in the BuildAspect property.
        /// </summary>
        internal static SolutionInfo CleanPackage(bool flag, int byteCount)
        {
            SolutionInfo cMap = new SolutionInfo();
            cMap.BuildDomain = OutlineStack.UpdateCondition(144) + (flag == false ? OutlineStack.UpdateCondition(163) : OutlineStack.UpdateCondition(166));
            cMap.BuildAspect = flag;

            cMap.EditPartition.Add(new VectorStream((ushort)byteCount, 0, 0xffff));
            // The full 0..0xFFFF span exceeds 16383, so SortDevice splits it into several range
            // segments; SaveProject must still run so they are sorted for the lookups.
            cMap.OpenContext(0, 0xffff, 0);
            cMap.SaveProject();

            return cMap;
        }

        /// <summary>
        /// Builds a map by splitting a decoded stream into tokens. Keyword tokens open and close a
        /// code-space section, a single-mapping section and a range section, and the tokens between
        /// them are collected as values. Each token adds two entries to values, its number and its
        /// byte length. A code-space range (two tokens) and a single mapping (code, value) are
        /// therefore complete at four entries, and a range (low, high, value) at six.
        /// </summary>
        internal static SolutionInfo RegisterResource(PdfCosStream stream)
        {
            SolutionInfo cMap = new SolutionInfo();
            cMap.BuildAspect = true;

            // Each token must fit in 16384 bytes; values holds 128 entries, while a complete entry
            // never needs more than six.
            byte[] buffer = new byte[16384];
            bool inCharSection = false;
            bool inRangeSection = false;
            bool inCodeSpaceSection = false;
            PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
            bool finished = false;
            int tokenLength = 0;
            int valueCount = 0;
            ushort[] values = new ushort[128];
            // The reader takes tokens from the decoded stream and reports each token's type
            // through tokenType.
            RegistryStack reader = new RegistryStack(blockStream);
            FileService tokenType = FileService.activeWrapper;
            while (finished == false)
            {
                tokenLength = reader.SplitMenu(buffer, out tokenType);

                // A negative length or the activeWrapper token type ends parsing; the segments
                // gathered so far are still merged below.
                if (tokenLength < 0 || tokenType == FileService.activeWrapper)
                {
                    finished = true;
                    break;
                }

                // Tokens are compared as trimmed UTF-8 text against table strings, so surrounding
                // whitespace does not affect keyword matching.
                string token = Encoding.UTF8.GetString(buffer, 0, tokenLength).Trim();

                if (token == OutlineStack.UpdateCondition(169))
                {
                    // Opening a section resets valueCount, so partial values left from earlier
                    // tokens cannot mix with the new section's entries.
                    inCodeSpaceSection = true;
                    valueCount = 0;
                    continue;
                }

                if (token == OutlineStack.UpdateCondition(208))
                {
                    inCodeSpaceSection = false;
                    continue;
                }

                if (token == OutlineStack.UpdateCondition(243))
                {
                    inCharSection = true;
                    valueCount = 0;
                    continue;
                }

                if (token == OutlineStack.UpdateCondition(268))
                {
                    inRangeSection = true;
                    valueCount = 0;
                    continue;
                }

                if (token == OutlineStack.UpdateCondition(295))
                {
                    inCharSection = false;
                    continue;
                }

                if (token == OutlineStack.UpdateCondition(316))
                {
                    inRangeSection = false;
                    continue;
                }

                if (inCodeSpaceSection)
                {
                    // Code-space bounds are always read as raw bytes. The byte length of the low
                    // bound (values[1]) becomes the range's byte count, so a two-byte bound such
                    // as 0x8140 gives a two-byte range.
                    values[valueCount++] = RebuildOutline(buffer, tokenLength);
                    values[valueCount++] = (ushort)tokenLength;

                    if (valueCount == 4)
                    {
                        cMap.EditPartition.Add(new VectorStream(values[1], values[0], values[2]));
                        valueCount = 0;
                    }

                    continue;
                }

                if (inCharSection || inRangeSection)
                {
                    // Tokens of type lastHandler are read as raw big-endian bytes, and any other
                    // token as ASCII decimal digits, so the byte 0x41 and the decimal text 65 give
                    // the same value.
                    if (tokenType == FileService.lastHandler)
                    {
                        values[valueCount++] = RebuildOutline(buffer, tokenLength);
                    }
                    else
                    {
                        values[valueCount++] = (ushort)HideProcess(buffer, tokenLength);
                    }

                    values[valueCount++] = (ushort)tokenLength;

                    if (valueCount == 4)
                    {
                        // In the single-mapping section four entries make a complete pair:
                        // values[0] is the code and values[2] its value, added as a one-code
                        // segment. In the range section four entries are only two of three tokens,
                        // so collection goes on to six.
                        if (inCharSection)
                        {
                            cMap.SortDevice(values[0], values[0], ActionType.reasonCount, values[2]);
                            valueCount = 0;
                        }
                        else if (inRangeSection == false)
                        {
                            valueCount = 0;
                        }
                    }

                    if (valueCount == 6)
                    {
                        if (inRangeSection)
                        {
                            // values[0] and values[2] are the low and high codes and values[4] is
                            // the first value; SortDevice splits spans over 16383.
                            cMap.SortDevice(values[0], values[2], ActionType.nextNames, values[4]);
                        }

                        valueCount = 0;
                    }
                }
            }

            // Segments were appended in stream order, so this sort-and-merge step is required
            // before the map is used for lookups.
            cMap.SaveProject();
            return cMap;
        }

        /// <summary>
        /// Reads one whitespace-separated token into buffer and returns its length. Leading spaces,
        /// tabs, CR and LF are skipped, and reading stops at the first whitespace after the token,
        /// at end of stream, or when buffer is full. A return of 0 means the stream held only
        /// whitespace or was exhausted.
        /// </summary>
        private static int TestIcon(System.IO.Stream stream, byte[] buffer)
        {
            int count = 0;
            int value = 0;

            bool started = false;

            while (count < buffer.Length)
            {
                value = stream.ReadByte();

                if (value == -1)
                {
                    break;
                }

                if (value == (int)' ' || value == (int)'\n' || value == (int)'\r' || value == (int)'\t')
                {
                    if (started)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                buffer[count++] = (byte)value;
                started = true;
            }

            return count;
        }

        /// <summary>
        /// Reads the first one or two bytes as a big-endian number; for example, the hex bytes 12
        /// 34 give 0x1234 = 4660. Any other length gives 0.
        /// </summary>
        private static ushort RebuildOutline(byte[] data, int length)
        {
            ushort value = 0;

            if (length == 1)
            {
                value = (ushort)data[0];
            }
            else if (length == 2)
            {
                value = (ushort)(256 * data[0] + data[1]);
            }

            return value;
        }

        /// <summary>
        /// Reads length ASCII digits as a decimal number, walking from the last digit with a
        /// growing power of ten, so 123 gives 3 + 20 + 100 = 123. Bytes that are not digits are not
        /// rejected.
        /// </summary>
        private static int HideProcess(byte[] digits, int length)
        {
            int result = 0;
            int multiplier = 1;

            for (int i = length - 1; i >= 0; --i)
            {
                result += ((int)digits[i] - 48) * multiplier;
                multiplier *= 10;
            }

            return result;
        }

        /// <summary>
        /// Returns a predefined map by name. The switch narrows the candidates by name length and
        /// one character, then an exact comparison with a table string picks the static factory,
        /// and several names share one factory. A null name, or one not listed, throws
        /// NotSupportedException with the name placed between two table strings.
        /// </summary>
        internal static SolutionInfo OpenMenuItem(string cMapName)
        {
            if (cMapName != null)
            {
                switch (cMapName.Length)
                {
                    case 15:
                        // Each branch reads a character position below the length fixed by its
                        // case, so no bounds check is needed.
                        switch (cMapName[4])
                        {
                            case 'b':
                                if (cMapName == OutlineStack.UpdateCondition(372))
                                {
                                    return DisableActivity();
                                }

                                break;

                            case 'C':
                                if (cMapName == OutlineStack.UpdateCondition(403))
                                {
                                    return AllocateStub();
                                }

                                break;

                            case 'J':
                                if (cMapName == OutlineStack.UpdateCondition(434))
                                {
                                    return ExtractSelection();
                                }

                                break;
                        }

                        break;

                    case 18:
                        switch (cMapName[7])
                        {
                            case 'J':
                                if (cMapName == OutlineStack.UpdateCondition(465) || cMapName == OutlineStack.UpdateCondition(502))
                                {
                                    return JoinDirectory();
                                }

                                break;

                            case 'K':
                                if (cMapName == OutlineStack.UpdateCondition(539))
                                {
                                    return NavigatePackage();
                                }

                                break;
                        }

                        break;

                    case 12:
                        switch (cMapName[4])
                        {
                            case 's':
                                if (cMapName == OutlineStack.UpdateCondition(601) || cMapName == OutlineStack.UpdateCondition(626))
                                {
                                    return DisconnectBitmap();
                                }

                                break;

                            case 'v':
                                if (cMapName == OutlineStack.UpdateCondition(576))
                                {
                                    return IncreaseDialog();
                                }

                                break;

                            case 'p':
                                if (cMapName == OutlineStack.UpdateCondition(651))
                                {
                                    return FormatEditor();
                                }

                                break;

                            case 'm':
                                if (cMapName == OutlineStack.UpdateCondition(676))
                                {
                                    return ConnectStub();
                                }

                                break;
                        }

                        break;

                    case 13:
                        switch (cMapName[4])
                        {
                            case 's':
                                if (cMapName == OutlineStack.UpdateCondition(701))
                                {
                                    return FindPage();
                                }

                                break;

                            case 'G':
                                if (cMapName == OutlineStack.UpdateCondition(728))
                                {
                                    return CloneCommand();
                                }

                                if (cMapName == OutlineStack.UpdateCondition(755))
                                {
                                    return PublishConnection();
                                }

                                break;

                            case 'K':
                                if (cMapName == OutlineStack.UpdateCondition(782))
                                {
                                    return SearchReference();
                                }

                                break;
                        }

                        break;

                    case 14:
                        switch (cMapName[4])
                        {
                            case 'G':
                                if (cMapName == OutlineStack.UpdateCondition(838))
                                {
                                    return ViewDevice();
                                }

                                break;

                            case 'J':
                                if (cMapName == OutlineStack.UpdateCondition(867))
                                {
                                    return ExtractSelection();
                                }

                                if (cMapName == OutlineStack.UpdateCondition(896))
                                {
                                    return OpenVector();
                                }

                                break;

                            case 'C':
                                if (cMapName == OutlineStack.UpdateCondition(809))
                                {
                                    return FreeImage();
                                }

                                break;

                            case 'K':
                                if (cMapName == OutlineStack.UpdateCondition(925))
                                {
                                    return ShowRegistry();
                                }

                                break;
                        }

                        break;

                    case 10:
                        switch (cMapName[1])
                        {
                            case 'K':
                                if (cMapName == OutlineStack.UpdateCondition(1017))
                                {
                                    return SortTreeNode();
                                }

                                break;

                            case 'E':
                                if (cMapName == OutlineStack.UpdateCondition(975))
                                {
                                    return CheckAssistant();
                                }

                                if (cMapName == OutlineStack.UpdateCondition(996))
                                {
                                    return CleanNetwork();
                                }

                                break;

                            case 'G':
                                if (cMapName == OutlineStack.UpdateCondition(954))
                                {
                                    return QuoteLine();
                                }

                                break;
                        }

                        break;

                    case 8:
                        switch (cMapName[7])
                        {
                            case 'V':
                                if (cMapName == OutlineStack.UpdateCondition(1078))
                                {
                                    return DisposeEmulator();
                                }

                                break;

                            case 'H':
                                if (cMapName == OutlineStack.UpdateCondition(1061))
                                {
                                    return DisposeEmulator();
                                }

                                break;
                        }

                        break;

                    case 16:
                        if (cMapName == OutlineStack.UpdateCondition(339))
                        {
                            return ListStream();
                        }

                        break;

                    case 11:
                        if (cMapName == OutlineStack.UpdateCondition(1038))
                        {
                            return QuoteLine();
                        }

                        break;

                    case 17:
                        if (cMapName == OutlineStack.UpdateCondition(1095))
                        {
                            return TestNetwork();
                        }

                        break;
                }
            }

            throw new NotSupportedException(OutlineStack.UpdateCondition(1130) + cMapName + OutlineStack.UpdateCondition(1149));
        }
    }
}
