/*
 * Turns byte strings into character codes and then into output codes (CIDs). ReadCharCode splits
 * the bytes into codes using the codespace ranges. GetCid and GetCids then binary-search the
 * mapping entries and fall back to a chained table. Tables come from Parse, which reads a CMap
 * stream, from CreateIdentity, or from the built-in factories chosen by GetPredefined. Mappings
 * must be added and then CompactMappings run before any lookup, because the search depends on its
 * sort. The pool outputCodeList_ is shared between CompactMappings, which fills it while merging,
 * and the lookups, which read it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Render.Win
{
    internal partial class ViewConverter
    {
        private string name_;
        /// <summary>
        /// Fallback table consulted by GetCid and GetCids when no entry here covers a code; a chain
        /// may run several tables deep, with each call recursing into the next.
        /// </summary>
        private ViewConverter nextCmapSubtable_;
        private bool isHorizontal_;
        /// <summary>
        /// Codespace ranges that ReadCharCode tests after each byte to decide how many bytes form
        /// one code.
        /// </summary>
        private List<FunctionLayout> codespaceRangeList_;
        /// <summary>
        /// Mapping entries; lookups binary-search this list, so it must be ordered by start code,
        /// which CompactMappings does by sorting.
        /// </summary>
        private List<OutlineResolver> cidMappingList_;
        /// <summary>
        /// Shared pool of output codes: nameInstance entries keep in EnableEmulator the index where
        /// their per-code CIDs start, and lineHeader entries point at a count followed by that many
        /// codes.
        /// </summary>
        private List<ushort> outputCodeList_;

        /// <summary>
        /// All three lists start empty and are never replaced, so the getter-only properties below
        /// always hand out these same instances.
        /// </summary>
        internal ViewConverter()
        {
            codespaceRangeList_ = new List<FunctionLayout>();
            cidMappingList_ = new List<OutlineResolver>();
            outputCodeList_ = new List<ushort>();
        }

        internal string CMapName
        {
            get { return name_; }
            set { name_ = value; }
        }

        internal ViewConverter NextCMapSubtable
        {
            get { return nextCmapSubtable_; }
            set { nextCmapSubtable_ = value; }
        }

        internal bool IsHorizontal
        {
            get { return isHorizontal_; }
            set { isHorizontal_ = value; }
        }

        /// <summary>
        /// Getter only, yet callers still fill the list: the collection initializer in
        /// CreateIdentity calls Add on the instance returned here.
        /// </summary>
        internal List<FunctionLayout> CodespaceRangeList
        {
            get { return codespaceRangeList_; }
        }

        internal List<OutlineResolver> CIDMappingList
        {
            get { return cidMappingList_; }
        }

        internal List<ushort> OutputCodeList
        {
            get { return outputCodeList_; }
        }

        /// <summary>
        /// Caps the pool at 65536 entries, the number of indexes a ushort EnableEmulator can
        /// address; a false result makes CompactMappings keep entries apart instead of merging
        /// them.
        /// </summary>
        private bool TryAddOutputCode(ushort output)
        {
            if (outputCodeList_.Count >= 65536)
            {
                return false;
            }
            outputCodeList_.Add(output);
            return true;
        }

        /// <summary>
        /// Stores one entry. FormatGroup is the first code and ViewForm the span (end minus start,
        /// so a single code gives 0). Allocate is the kind, and EnableEmulator is the CID or pool
        /// index for the first code. A reversed range is dropped silently.
        /// </summary>
        internal void AddMapping(ushort start, ushort end, ClientHelper mappingType, ushort offset)
        {
            if (start > end)
            {
                return;
            }
            // Spans above 16383 are split recursively: the second call starts at start + 16383
            // with the offset advanced by the same amount, so its CIDs continue the first's. For
            // 0..40000 the pieces start at 0, 16383 and 32766.
            if (end - start > 16383)
            {
                AddMapping(start, (ushort)(start + 16383), mappingType, offset);
                AddMapping((ushort)(start + 16383), end, mappingType, (ushort)(offset + 16383));
                return;
            }
            OutlineResolver mapping = new OutlineResolver();
            mapping.FormatGroup = start;
            mapping.ViewForm = (ushort)(end - start);
            mapping.Allocate = mappingType;
            mapping.EnableEmulator = offset;
            cidMappingList_.Add(mapping);
        }

        /// <summary>
        /// Picks the kind from the span: a single code becomes namesList, and a wider range becomes
        /// nextUri, where the CID grows by one per code from output.
        /// </summary>
        internal void AddMapping(ushort start, ushort end, ushort output)
        {
            ClientHelper mappingType;
            if (end - start != 0)
            {
                mappingType = ClientHelper.nextUri;
            }
            else
            {
                mappingType = ClientHelper.namesList;
            }
            AddMapping(start, end, mappingType, output);
        }

        /// <summary>
        /// Sorts the entries and merges neighbours in place, so lookups see fewer, wider entries.
        /// rangeEndpointIndex is the slot of the entry being grown. Each candidate either folds
        /// into it (continue without writing) or is copied into the next slot and becomes the entry
        /// being grown.
        /// </summary>
        internal void CompactMappings()
        {
            // Zero or one entry needs neither sorting nor merging.
            if (cidMappingList_.Count <= 1)
            {
                return;
            }
            // Sorting comes first because GetCid and GetCids binary-search the list by code.
            cidMappingList_.Sort(new Comparison<OutlineResolver>(OutlineResolver.CloseTextFile));
            int rangeEndpointIndex = 0;
            int nextRangeEndpointIndex = 1;
            OutlineResolver nextRangeEndpoint = cidMappingList_[nextRangeEndpointIndex];
            for (; nextRangeEndpointIndex < cidMappingList_.Count; nextRangeEndpointIndex++)
            {
                OutlineResolver current = cidMappingList_[rangeEndpointIndex];
                OutlineResolver candidate = cidMappingList_[nextRangeEndpointIndex];
                // When the entry held in nextRangeEndpoint is of kind lineHeader, every candidate
                // is copied unchanged into the next slot, so no merging takes place.
                if (nextRangeEndpoint.Allocate == ClientHelper.lineHeader)
                {
                    cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                }
                else if (current.SearchContext + 1 == candidate.FormatGroup)
                {
                    // CIDs are contiguous when current's last CID plus one equals candidate's
                    // first. For current 10..12 at CID 100, the last CID is 12 - 10 + 100 = 102,
                    // so a candidate starting at CID 103 qualifies.
                    if (current.SearchContext - current.FormatGroup + current.EnableEmulator + 1 == candidate.EnableEmulator)
                    {
                        // A single code or linear range absorbs the candidate by becoming a linear
                        // range up to the candidate's last code, as long as the span stays within
                        // 16383; in the example above, candidate 13..15 turns current into 10..15
                        // mapping to 100..105.
                        if (current.Allocate == ClientHelper.namesList || current.Allocate == ClientHelper.nextUri)
                        {
                            if (candidate.SearchContext - current.FormatGroup <= 16383)
                            {
                                current.Allocate = ClientHelper.nextUri;
                                current.ViewForm = (ushort)(candidate.SearchContext - current.FormatGroup);
                                continue;
                            }
                        }
                        // A pool-backed entry absorbs a following single code by appending its CID
                        // to the end of the pool. Lookups read it at EnableEmulator plus the
                        // code's distance from the start, so the pool must have grown only for
                        // this entry since the entry was made.
                        if (current.Allocate == ClientHelper.nameInstance)
                        {
                            if (candidate.Allocate == ClientHelper.namesList)
                            {
                                if (candidate.SearchContext - current.FormatGroup <= 16383)
                                {
                                    if (TryAddOutputCode(candidate.EnableEmulator))
                                    {
                                        current.ViewForm = (ushort)(candidate.SearchContext - current.FormatGroup);
                                        continue;
                                    }
                                    // The pool is full, so the candidate stays a separate entry.
                                    cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                                    continue;
                                }
                            }
                        }
                        // A linear range never joins a pool-backed entry; it is kept as its own
                        // entry.
                        if (current.Allocate == ClientHelper.nameInstance)
                        {
                            if (candidate.Allocate == ClientHelper.nextUri)
                            {
                                cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                                continue;
                            }
                        }
                        // Any other combination of kinds is kept as a separate entry.
                        cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                    }
                    else
                    {
                        // CIDs are not contiguous, so two single codes become one pool-backed
                        // entry instead. Code 20 to CID 500 and code 21 to CID 7 push 500 and 7,
                        // and current becomes nameInstance over 20..21 with EnableEmulator at the
                        // index of 500. GetCid(21) then reads the next index and returns 7.
                        if (current.Allocate == ClientHelper.namesList)
                        {
                            if (candidate.Allocate == ClientHelper.namesList)
                            {
                                // Both pushes must succeed; && skips the second when the first
                                // fails, and either failure keeps the candidate separate.
                                if (TryAddOutputCode(current.EnableEmulator) && TryAddOutputCode(candidate.EnableEmulator))
                                {
                                    current.Allocate = ClientHelper.nameInstance;
                                    current.ViewForm = (ushort)(candidate.SearchContext - current.FormatGroup);
                                    // Count - 2 is the index of current's own CID, pushed just
                                    // before the candidate's.
                                    current.EnableEmulator = (ushort)(outputCodeList_.Count - 2);
                                    continue;
                                }
                                cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                                continue;
                            }
                        }
                        // An existing pool-backed entry takes a further single code by appending
                        // its CID, as in the contiguous case.
                        if (current.Allocate == ClientHelper.nameInstance)
                        {
                            if (candidate.Allocate == ClientHelper.namesList)
                            {
                                if (candidate.SearchContext - current.FormatGroup <= 16383)
                                {
                                    if (TryAddOutputCode(candidate.EnableEmulator))
                                    {
                                        current.ViewForm = (ushort)(candidate.SearchContext - current.FormatGroup);
                                        continue;
                                    }
                                    cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                                    continue;
                                }
                            }
                        }
                        cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                    }
                }
                else
                {
                    // A gap between codes always starts a new entry.
                    cidMappingList_[rangeEndpointIndex = rangeEndpointIndex + 1] = candidate;
                }
            }
        }

        /// <summary>
        /// Builds a code big-endian one byte at a time, up to four bytes or the end of data, and
        /// returns as soon as a codespace range declared for that many bytes contains it; consumed
        /// reports the byte count. With only a two-byte range 0x8140..0x9FFC, bytes 81 40 fail
        /// after one byte, then match as 0x8140 with consumed 2.
        /// </summary>
        internal int ReadCharCode(byte[] data, int offset, out int consumed)
        {
            int code = 0;
            {
                int rangeIndex, segmentIndex;
                // An offset at or past the end gives zero or less, so the loop is skipped and the
                // fallback below applies.
                int segmentLength = Math.Min(data.Length - offset, 4);
                for (segmentIndex = 0; segmentIndex < segmentLength; segmentIndex++)
                {
                    code = code << 8 | data[segmentIndex + offset];
                    for (rangeIndex = 0; rangeIndex < codespaceRangeList_.Count; rangeIndex++)
                    {
                        // JoinIcon is compared with the number of bytes read so far, so a range
                        // only matches codes of its own length.
                        if (codespaceRangeList_[rangeIndex].JoinIcon == segmentIndex + 1)
                        {
                            if (code >= codespaceRangeList_[rangeIndex].FormatGroup)
                            {
                                if (code <= codespaceRangeList_[rangeIndex].ViewForm)
                                {
                                    consumed = segmentIndex + 1;
                                    return code;
                                }
                            }
                        }
                    }
                }
            }
            // No match: one byte is reported as consumed, so a caller stepping by consumed still
            // moves forward; the code returned is 0.
            consumed = 1;
            return 0;
        }

        /// <summary>
        /// Binary search for an entry whose FormatGroup..SearchContext covers the code, then turns
        /// the code's distance from the start into a result: the offset is added for plain kinds,
        /// and the pool is read for nameInstance. Codes not found go to the next subtable, ending
        /// in -1.
        /// </summary>
        internal int GetCid(int code)
        {
            int rangeIndex = 0;
            int rangeMax = cidMappingList_.Count - 1;
            while (rangeIndex <= rangeMax)
            {
                // Shift binds looser than +, so this is (rangeIndex + rangeMax) / 2 for
                // non-negative sums.
                int mid = rangeIndex + rangeMax >> 1;
                if (code < cidMappingList_[mid].FormatGroup)
                {
                    rangeMax = mid - 1;
                }
                else if (code > cidMappingList_[mid].SearchContext)
                {
                    rangeIndex = mid + 1;
                }
                else
                {
                    // For nameInstance this value is a pool index rather than a CID.
                    int cid = code - cidMappingList_[mid].FormatGroup + cidMappingList_[mid].EnableEmulator;
                    if (cidMappingList_[mid].Allocate == ClientHelper.nameInstance)
                    {
                        return outputCodeList_[cid];
                    }
                    // A lineHeader entry maps one code to several outputs, which one int cannot
                    // carry; GetCids returns them instead.
                    if (cidMappingList_[mid].Allocate == ClientHelper.lineHeader)
                    {
                        return -1;
                    }
                    return cid;
                }
            }
            if (nextCmapSubtable_ != null)
            {
                return nextCmapSubtable_.GetCid(code);
            }
            return -1;
        }

        /// <summary>
        /// Same search as GetCid, but writes results into output and returns how many were written,
        /// 0 when neither this table nor the chain covers the code. output needs at least one slot,
        /// and for lineHeader entries as many as the stored count.
        /// </summary>
        internal int GetCids(int code, int[] output)
        {
            int outputIndex;
            int destinationIndex;
            int cid;
            int rangeIndex = 0;
            int rangeMax = cidMappingList_.Count - 1;
            while (rangeIndex <= rangeMax)
            {
                int mid = rangeIndex + rangeMax >> 1;
                if (code < cidMappingList_[mid].FormatGroup)
                {
                    rangeMax = mid - 1;
                }
                else if (code > cidMappingList_[mid].SearchContext)
                {
                    rangeIndex = mid + 1;
                }
                else
                {
                    cid = code - cidMappingList_[mid].FormatGroup + cidMappingList_[mid].EnableEmulator;
                    if (cidMappingList_[mid].Allocate == ClientHelper.nameInstance)
                    {
                        output[0] = outputCodeList_[cid];
                        return 1;
                    }
                    if (cidMappingList_[mid].Allocate == ClientHelper.lineHeader)
                    {
                        // EnableEmulator indexes a count in the pool followed by that many codes:
                        // with pool [.., 2, 70, 71] and the count at index i, output gets 70 and
                        // 71 and 2 is returned.
                        outputIndex = cidMappingList_[mid].EnableEmulator;
                        destinationIndex = 0;
                        while (destinationIndex < outputCodeList_[outputIndex])
                        {
                            output[destinationIndex] = outputCodeList_[outputIndex + destinationIndex + 1];
                            destinationIndex++;
                        }
                        return outputCodeList_[outputIndex];
                    }
                    output[0] = cid;
                    return 1;
                }
            }
            if (nextCmapSubtable_ != null)
            {
                return nextCmapSubtable_.GetCids(code, output);
            }
            return 0;
        }

        /// <summary>
        /// Builds a table that maps each code from 0 to 65535, read as codeLength bytes, to a CID
        /// equal to the code. The name joins a prefix string with one of two suffixes chosen by
        /// horizontal.
        /// </summary>
        internal static ViewConverter CreateIdentity(bool horizontal, int codeLength)
        {
            ViewConverter cmap = new ViewConverter()
            {
                CMapName = AssemblyResolver.DeleteControl(44724) + (horizontal ?
                    AssemblyResolver.DeleteControl(30511) :
                    AssemblyResolver.DeleteControl(30553)),
                IsHorizontal = horizontal,
                CodespaceRangeList = { new FunctionLayout((ushort)codeLength, 0, 65535) }
            };
            // Offset 0 makes each CID equal its code; AddMapping splits the range into pieces, and
            // CompactMappings sorts them so lookups can binary-search.
            cmap.AddMapping(0, 65535, 0);
            cmap.CompactMappings();
            return cmap;
        }

        /// <summary>
        /// Reads a CMap stream token by token into a new table. Section keywords, compared against
        /// DeleteControl strings, set or clear three flags. Inside a section each token is stored
        /// in mapings as a value followed by its byte length, and a full group becomes a codespace
        /// range or mapping. CompactMappings runs at the end, so the result is ready for lookups.
        /// </summary>
        internal static ViewConverter Parse(PdfCosStream cmap)
        {
            ViewConverter cmapTable = new ViewConverter();
            cmapTable.IsHorizontal = true;
            // Each token is read into this buffer, and length tells how many bytes it filled.
            byte[] buffer_ = new byte[16384];
            bool cidCharRange = false;
            bool mapRange = false;
            bool codespaceRange = false;
            PdfBlockStream decodedCMapStream = cmap.DecodedStream as PdfBlockStream;
            bool eof = false;
            int length = 0;
            int charsLoaded = 0;
            ushort[] mapings = new ushort[128];
            DialogTree cmapParser = new DialogTree(decodedCMapStream);
            ReferenceHelper token = ReferenceHelper.activeId;
            while (!eof)
            {
                length = cmapParser.UncheckConnection(buffer_, out token);
                // A negative length or a token of kind activeId ends parsing.
                if (length < 0 || token == ReferenceHelper.activeId)
                {
                    eof = true;
                    break;
                }
                // The token as trimmed UTF-8 text, used only to recognise section keywords.
                string line = System.Text.Encoding.UTF8.GetString(buffer_, 0, length).Trim();
                if (line == AssemblyResolver.DeleteControl(44743))
                {
                    codespaceRange = true;
                    // Entering a section drops any partial group left from before.
                    charsLoaded = 0;
                }
                else if (line == AssemblyResolver.DeleteControl(44782))
                {
                    codespaceRange = false;
                }
                else if (line == AssemblyResolver.DeleteControl(44817))
                {
                    cidCharRange = true;
                    charsLoaded = 0;
                }
                else if (line == AssemblyResolver.DeleteControl(44842))
                {
                    mapRange = true;
                    charsLoaded = 0;
                }
                else if (line == AssemblyResolver.DeleteControl(44869))
                {
                    cidCharRange = false;
                }
                else if (line == AssemblyResolver.DeleteControl(44890))
                {
                    mapRange = false;
                }
                else if (codespaceRange)
                {
                    // A codespace group is two tokens, low then high, each stored with its byte
                    // length; once 4 slots are filled the range is added using the low token's
                    // length. Tokens 00 and FF of one byte each give slots [0, 1, 255, 1] and a
                    // one-byte range 0..255.
                    mapings[charsLoaded++] = ReadHexCode(buffer_, length);
                    mapings[charsLoaded++] = (ushort)length;
                    if (charsLoaded == 4)
                    {
                        cmapTable.CodespaceRangeList.Add(new FunctionLayout(mapings[1], mapings[0], mapings[2]));
                        charsLoaded = 0;
                    }
                }
                else if (cidCharRange | mapRange)
                {
                    // urlCache tokens are read as one- or two-byte big-endian values, and other
                    // tokens as decimal digits.
                    if (token == ReferenceHelper.urlCache)
                    {
                        mapings[charsLoaded++] = ReadHexCode(buffer_, length);
                    }
                    else
                    {
                        mapings[charsLoaded++] = (ushort)ParseDecimal(buffer_, length);
                    }
                    mapings[charsLoaded++] = (ushort)length;
                    // A single-code mapping takes two tokens, code and CID, in slots 0 and 2; a
                    // range mapping keeps collecting until a third token arrives.
                    if (charsLoaded == 4)
                    {
                        if (cidCharRange)
                        {
                            cmapTable.AddMapping(mapings[0], mapings[0], ClientHelper.namesList, mapings[2]);
                            charsLoaded = 0;
                        }
                        else if (!mapRange)
                        {
                            charsLoaded = 0;
                        }
                    }
                    // Range mappings use three tokens: low code, high code and first CID in slots
                    // 0, 2 and 4. Low 10, high 20 and CID 100 map codes 10..20 to CIDs 100..110.
                    if (charsLoaded == 6)
                    {
                        if (mapRange)
                        {
                            cmapTable.AddMapping(mapings[0], mapings[2], ClientHelper.nextUri, mapings[4]);
                        }
                        charsLoaded = 0;
                    }
                }
            }
            cmapTable.CompactMappings();
            return cmapTable;
        }

        /// <summary>
        /// Copies the next whitespace-separated word from the stream into cidBytes and returns its
        /// length. Leading space, LF, CR and tab bytes are skipped. The word ends at the next such
        /// byte (which is consumed), at end of stream, or when cidBytes is full, and only
        /// whitespace or nothing gives 0.
        /// </summary>
        private static int ReadToken(System.IO.Stream buffer_, byte[] cidBytes)
        {
            int length = 0;
            int b = 0;
            bool dataLoaded = false;
            while (length < cidBytes.Length)
            {
                b = buffer_.ReadByte();
                if (b == -1)
                {
                    break;
                }
                if (b == 32 || b == 10 || b == 13 || b == 9)
                {
                    if (!dataLoaded)
                    {
                        continue;
                    }
                    break;
                }
                cidBytes[length++] = (byte)b;
                dataLoaded = true;
            }
            return length;
        }

        /// <summary>
        /// Big-endian value of one or two raw bytes, so bytes 0x12 0x34 give 4660; any other length
        /// yields 0.
        /// </summary>
        private static ushort ReadHexCode(byte[] buffer_, int length)
        {
            ushort cid = 0;
            if (length == 1)
            {
                cid = buffer_[0];
            }
            else if (length == 2)
            {
                cid = (ushort)(256 * buffer_[0] + buffer_[1]);
            }
            return cid;
        }

        /// <summary>
        /// Reads ASCII digits right to left, adding each digit times a growing power of ten, so
        /// "123" gives 3 + 20 + 100. Bytes are not checked to be digits, and the caller's cast to
        /// ushort wraps values above 65535.
        /// </summary>
        private static int ParseDecimal(byte[] buffer_, int length)
        {
            int cid = 0;
            int multiplier = 1;
            for (int digitIndex = length - 1; digitIndex >= 0; digitIndex--)
            {
                cid += (buffer_[digitIndex] - 48) * multiplier;
                multiplier *= 10;
            }
            return cid;
        }

        /// <summary>
        /// Returns a built-in table for a known name by comparing cmapName against DeleteControl
        /// strings in turn; several factories answer to two names. Any other name throws
        /// NotSupportedException, whose message wraps the given name.
        /// </summary>
        internal static ViewConverter GetPredefined(string cmapName)
        {
            ViewConverter cmapTable = null;
            if (cmapName == AssemblyResolver.DeleteControl(41509))
            {
                cmapTable = AttachEditor();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(41542))
            {
                cmapTable = JoinForm();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(41573) ||
                cmapName == AssemblyResolver.DeleteControl(41610))
            {
                cmapTable = UncheckResource();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(41647))
            {
                cmapTable = FindProcess();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(44975))
            {
                cmapTable = PublishVector();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45000) ||
                cmapName == AssemblyResolver.DeleteControl(45025))
            {
                cmapTable = ViewMemory();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45100))
            {
                cmapTable = FreePartition();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45208))
            {
                cmapTable = SaveEmulator();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(44913))
            {
                cmapTable = NavigateBuilder();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45127))
            {
                cmapTable = RemoveAssistant();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45154))
            {
                cmapTable = QuoteForm();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45237))
            {
                cmapTable = RegisterGroup();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45416) ||
                cmapName == AssemblyResolver.DeleteControl(41352))
            {
                cmapTable = ShowControl();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45439) ||
                cmapName == AssemblyResolver.DeleteControl(45456))
            {
                cmapTable = DisposeStore();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45353))
            {
                cmapTable = EnableOutline();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45374))
            {
                cmapTable = FreeContext();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45266) ||
                cmapName == AssemblyResolver.DeleteControl(44944))
            {
                cmapTable = BuildFunction();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45295))
            {
                cmapTable = BuildDialog();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45473))
            {
                cmapTable = HideRegistry();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45050))
            {
                cmapTable = IncreaseVector();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45395))
            {
                cmapTable = SaveConfig();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45075))
            {
                cmapTable = OpenBookmark();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45324))
            {
                cmapTable = DisableFile();
            }
            else if (cmapName == AssemblyResolver.DeleteControl(45181))
            {
                cmapTable = ExtractDialog();
            }
            else
            {
                throw new NotSupportedException(
                    AssemblyResolver.DeleteControl(45508) + cmapName + AssemblyResolver.DeleteControl(45527));
            }
            return cmapTable;
        }
    }
}
