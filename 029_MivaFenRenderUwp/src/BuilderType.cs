/*
 * Holds a PDF CMap-style character encoding made of two parts. Code space ranges tell how many
 * bytes form one character code. A list of map entries turns codes into CIDs or Unicode values,
 * backed by a shared pool of ushort values for table and multi-value entries. Instances are filled
 * by Create from an embedded CMap stream, by CreateIdentity, or by Load for predefined names;
 * entries are added through AddRange or AddTwoBytesMap, and SplitTemplate must then run to sort
 * and compact them. Afterwards ReadSymbol cuts codes out of a byte string, and GetMapping and
 * ToUnicode binary-search the entries, falling back to Parent when a code has no entry.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    internal partial class BuilderType
    {
        private string _mName;
        /// <summary>
        /// Encoding consulted by GetMapping and ToUnicode when this one has no entry for a code;
        /// parents can chain several levels.
        /// </summary>
        private BuilderType _mParent;
        private bool _mHorizontal;
        /// <summary>
        /// Code space ranges consulted by ReadSymbol; each carries a byte count and inclusive low
        /// and high codes.
        /// </summary>
        private List<AssistantScope> _mRanges;
        /// <summary>
        /// Map entries; after SplitTemplate they are sorted, which the binary searches in
        /// GetMapping and ToUnicode depend on.
        /// </summary>
        private List<LineDictionary> _mMaps;
        /// <summary>
        /// Shared value pool: table entries index into it through ToggleControl, and multi-value
        /// entries store a count followed by that many values.
        /// </summary>
        private List<ushort> _mOneByteMappings;

        /// <summary>
        /// The lists start empty; Name and Parent stay null and Horizontal false until a caller
        /// sets them.
        /// </summary>
        internal BuilderType()
        {
            _mRanges = new List<AssistantScope>();
            _mMaps = new List<LineDictionary>();
            _mOneByteMappings = new List<ushort>();
        }

        internal string Name
        {
            get
            {
                return _mName;
            }
            set
            {
                _mName = value;
            }
        }

        internal BuilderType Parent
        {
            get
            {
                return _mParent;
            }
            set
            {
                _mParent = value;
            }
        }

        internal bool Horizontal
        {
            get
            {
                return _mHorizontal;
            }
            set
            {
                _mHorizontal = value;
            }
        }

        internal List<AssistantScope> Ranges
        {
            get
            {
                return _mRanges;
            }
        }

        internal List<LineDictionary> Maps
        {
            get
            {
                return _mMaps;
            }
        }

        internal List<ushort> OneByteMappings
        {
            get
            {
                return _mOneByteMappings;
            }
        }

        /// <summary>
        /// Appends one value to the pool, refusing once it holds 65536 values so every position
        /// still fits in a ushort ToggleControl; callers keep a separate entry when this returns
        /// false.
        /// </summary>
        private bool AddOnebyteMapping(ushort map)
        {
            if (_mOneByteMappings.Count >= 65536)
            {
                return false;
            }

            _mOneByteMappings.Add(map);
            return true;
        }

        /// <summary>
        /// Adds an entry mapping codes low..high to consecutive values starting at index; low &gt;
        /// high adds nothing. One entry spans at most 16384 codes (EditClient is high minus low, at
        /// most 16383). Larger ranges are split recursively, and the second half starts at low +
        /// 16383 with index advanced by the same amount, so the shared boundary code yields the
        /// same value from either piece. Example: 0..0xFFFF at index 0 becomes 0..16383 at 0, then
        /// 16383..0xFFFF at 16383, which splits again.
        /// </summary>
        internal void AddTwoBytesMap(ushort low, ushort high, PartitionDictionary code, ushort index)
        {
            if (low > high)
            {
                return;
            }

            if (high - low <= 16383)
            {
                LineDictionary map = new LineDictionary();
                map.SaveIcon = low;
                map.EditClient = (ushort) (high - low);
                map.AddEmulator = code;
                map.ToggleControl = index;
                _mMaps.Add(map);
            }
            else
            {
                AddTwoBytesMap(low, (ushort)(low + 16383), code, index);
                AddTwoBytesMap((ushort)(low + 16383), high, code, (ushort)(index + 16383));
            }
        }

        /// <summary>
        /// Picks the single-code kind (currentCaption) when low equals high and the range kind
        /// (filterCount) otherwise; in both, code c maps to index + (c - low).
        /// </summary>
        internal void AddRange(ushort low, ushort high, ushort index)
        {
            ushort l = low;
            ushort h = high;

            AddTwoBytesMap(l, h, high - low == 0 ? PartitionDictionary.currentCaption : PartitionDictionary.filterCount, index);
        }

        /// <summary>
        /// Sorts entries with LineDictionary.PrintProject and compacts them in place. previosIndex
        /// marks the last kept entry, and each following entry is either merged into it or copied
        /// to the next slot. The unused tail is removed at the end. This must run after all entries
        /// are added, since lookups rely on the sorted order.
        /// </summary>
        internal void SplitTemplate()
        {
            // Zero or one entry needs neither sorting nor merging.
            if (_mMaps.Count <= 1)
            {
                return;
            }

            _mMaps.Sort(LineDictionary.PrintProject);

            // adjust and compact mappings
            int previosIndex = 0;
            int currentIndex = 1;
            LineDictionary currentMap = _mMaps[currentIndex];

            for (; currentIndex < _mMaps.Count; currentIndex++)
            {
                // Multi-value entries (keywordsInstance) are never merged and are kept as they
                // are.
                if (_mMaps[currentIndex].AddEmulator == PartitionDictionary.keywordsInstance)
                {
                    _mMaps[++previosIndex] = _mMaps[currentIndex];
                    continue;
                }

                // check if hi maps are continues
                if (_mMaps[previosIndex].JoinIcon + 1 == _mMaps[currentIndex].SaveIcon)
                {
                    // check if low maps are continues
                    if (_mMaps[previosIndex].JoinIcon - _mMaps[previosIndex].SaveIcon + _mMaps[previosIndex].ToggleControl + 1 == _mMaps[currentIndex].ToggleControl)
                    {
                        // Reached when the current entry starts right after the kept one's
                        // JoinIcon and its values continue the kept one's values. Single and range
                        // entries then fuse into one range if the result spans at most 16384
                        // codes. Example: 0x20→5 followed by 0x21→6 passes 0 + 5 + 1 = 6 and
                        // becomes a range 0x20..0x21 starting at 5 with EditClient 1.
                        if (_mMaps[previosIndex].AddEmulator == PartitionDictionary.currentCaption || _mMaps[previosIndex].AddEmulator == PartitionDictionary.filterCount)
                        {
                            if (_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon <= 16383)
                            {
                                _mMaps[previosIndex].AddEmulator = PartitionDictionary.filterCount;
                                _mMaps[previosIndex].EditClient = (ushort)(_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon);
                                continue;
                            }
                        }

                        // A table entry absorbs a following single code by appending that code's
                        // value to the pool and lengthening its span.
                        if (_mMaps[previosIndex].AddEmulator == PartitionDictionary.filterInitialized)
                        {
                            if (_mMaps[currentIndex].AddEmulator == PartitionDictionary.currentCaption)
                            {
                                if (_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon <= 16383)
                                {
                                    // When the pool is full, the single-code entry is kept
                                    // separately instead.
                                    if (AddOnebyteMapping(_mMaps[currentIndex].ToggleControl))
                                    {
                                        _mMaps[previosIndex].EditClient = (ushort)(_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon);
                                        continue;
                                    }

                                    _mMaps[++previosIndex] = _mMaps[currentIndex];
                                    continue;
                                }
                            }
                        }

                        // A range that follows a table is kept as its own entry.
                        if (_mMaps[previosIndex].AddEmulator == PartitionDictionary.filterInitialized)
                        {
                            if (_mMaps[currentIndex].AddEmulator == PartitionDictionary.filterCount)
                            {
                                _mMaps[++previosIndex] = _mMaps[currentIndex];
                                continue;
                            }
                        }

                        // Any other pairing with continuous values stays separate.
                        _mMaps[++previosIndex] = _mMaps[currentIndex];
                        continue;
                    }

                    // check if both are single code mappings
                    if (_mMaps[previosIndex].AddEmulator == PartitionDictionary.currentCaption)
                    {
                        // Adjacent single codes whose values do not continue each other are turned
                        // into a table: both values go into the pool, and the kept entry becomes a
                        // table pointing at the first of them. Example: 0x20→5 and 0x21→9 put 5
                        // and 9 at pool positions n and n+1, and the entry covers 0x20..0x21 with
                        // ToggleControl n.
                        if (_mMaps[currentIndex].AddEmulator == PartitionDictionary.currentCaption)
                        {
                            // try to compact mappings
                            if (AddOnebyteMapping(_mMaps[previosIndex].ToggleControl) && AddOnebyteMapping(_mMaps[currentIndex].ToggleControl))
                            {
                                _mMaps[previosIndex].AddEmulator = PartitionDictionary.filterInitialized;
                                _mMaps[previosIndex].EditClient = (ushort)(_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon);
                                // The two values just appended sit at Count - 2 and Count - 1.
                                _mMaps[previosIndex].ToggleControl = (ushort)(_mOneByteMappings.Count - 2);
                                continue;
                            }

                            // When the pool cannot take both values, the current entry is kept
                            // separately.
                            _mMaps[++previosIndex] = _mMaps[currentIndex];
                            continue;
                        }
                    }

                    // A table also absorbs an adjacent single code whose value does not continue
                    // the sequence, as long as the span stays within 16384 codes.
                    if (_mMaps[previosIndex].AddEmulator == PartitionDictionary.filterInitialized)
                    {
                        if (_mMaps[currentIndex].AddEmulator == PartitionDictionary.currentCaption)
                        {
                            if (_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon <= 16383)
                            {
                                if (AddOnebyteMapping(_mMaps[currentIndex].ToggleControl))
                                {
                                    _mMaps[previosIndex].EditClient = (ushort)(_mMaps[currentIndex].JoinIcon - _mMaps[previosIndex].SaveIcon);
                                    continue;
                                }
                                else
                                {
                                    _mMaps[++previosIndex] = _mMaps[currentIndex];
                                    continue;
                                }
                            }
                        }
                    }

                    // Entries adjacent in code but of other kinds stay separate.
                    _mMaps[++previosIndex] = _mMaps[currentIndex];
                    continue;
                }

                // Entries with a gap between them are copied unchanged to the next kept slot.
                _mMaps[++previosIndex] = _mMaps[currentIndex];
            }

            // Drops everything after the last kept entry, so previosIndex + 1 becomes the new
            // count.
            _mMaps.RemoveRange(previosIndex + 1, _mMaps.Count - previosIndex - 1);
        }
        
        /// <summary>
        /// Reads one character code at bufOffset by taking up to four bytes big-endian. After each
        /// byte it tests every range whose SearchRegistry equals the number of bytes read so far
        /// and whose SaveIcon..EditClient contains the value; the first match wins, and
        /// symbolLength gets its byte count. Example: with a one-byte range 0x00..0x80 and a
        /// two-byte range 0x8140..0x9FFC, bytes 81 40 fail after one byte (0x81) and then match as
        /// 0x8140 with length 2.
        /// </summary>
        internal int ReadSymbol(byte[] buf, int bufOffset, out int symbolLength)
        {
            int n = 0;

            int nLengh = buf.Length - bufOffset;
            int l = nLengh > 4 ? 4 : nLengh;

            for (int i = 0; i < l; i++)
            {
                int c = buf[i + bufOffset];
                n = (n << 8) | c;

                for (int k = 0; k < _mRanges.Count; k++)
                {
                    if (_mRanges[k].SearchRegistry == i + 1)
                    {
                        if (n >= _mRanges[k].SaveIcon)
                        {
                            if (n <= _mRanges[k].EditClient)
                            {
                                symbolLength = i + 1;
                                return n;
                            }
                        }
                    }
                }
            }

            // No range matched within four bytes, or no bytes were left: code 0 with length 1, so
            // a caller stepping by symbolLength still moves forward one byte.
            symbolLength = 1;
            return 0;
        }


        /// <summary>
        /// Binary search over the sorted entries for the one whose SaveIcon..JoinIcon contains
        /// code; it relies on SplitTemplate having sorted them.
        /// </summary>
        internal int GetMapping(int code)
        {
            int i = 0;
            int high = _mMaps.Count - 1;

            while (i <= high)
            {
                int mid = (i + high) >> 1;
                LineDictionary entry = _mMaps[mid];

                if (code < entry.SaveIcon)
                {
                    high = mid - 1;
                } 
                else if (code > entry.JoinIcon)
                {
                    i = mid + 1;
                }
                else
                {
                    // The offset within the entry plus its base; for ranges and single codes this
                    // is the mapped value itself, and for tables it is a pool position.
                    int index = code - entry.SaveIcon + entry.ToggleControl;

                    if (entry.AddEmulator == PartitionDictionary.filterInitialized)
                    {
                        return _mOneByteMappings[index];
                    }

                    // Multi-value entries have no single value, so they report -1, just like an
                    // unmapped code.
                    if (entry.AddEmulator == PartitionDictionary.keywordsInstance)
                    {
                        return -1;
                    }

                    return index;
                }
            }

            // Not found here: the parent's answer is returned, or -1 at the top of the chain.
            if (_mParent != null)
            {
                return _mParent.GetMapping(code);
            }

            return -1;
        }

        /// <summary>
        /// Uses the same search as GetMapping, but writes the resulting values into chars and
        /// returns how many were written; 0 means the code is unmapped here and in every parent.
        /// </summary>
        internal int ToUnicode(int code, int[] chars)
        {
            int i = 0;
            int high = _mMaps.Count - 1;

            while (i <= high)
            {
                int mid = (i + high) >> 1;
                LineDictionary entry = _mMaps[mid];

                if (code < entry.SaveIcon)
                {
                    high = mid - 1;
                }
                else if (code > entry.JoinIcon)
                {
                    i = mid + 1;
                }
                else
                {
                    int index = code - entry.SaveIcon + entry.ToggleControl;

                    if (entry.AddEmulator == PartitionDictionary.filterInitialized)
                    {
                        chars[0] = _mOneByteMappings[index];
                        return 1;
                    }

                    if (entry.AddEmulator == PartitionDictionary.keywordsInstance)
                    {
                        // The pool layout for multi-value entries is the count at ToggleControl
                        // followed by the values. Example: pool values 2, 0x66, 0x69 at start give
                        // chars[0]=0x66 and chars[1]=0x69 and return 2. chars must be long enough
                        // for the longest such entry.
                        int start = entry.ToggleControl;

                        for (int k = 0; k < _mOneByteMappings[start]; k++)
                        {
                            chars[k] = _mOneByteMappings[start + k + 1];
                        }

                        return _mOneByteMappings[start];
                    }

                    // Range and single-code entries yield the computed value as one character.
                    chars[0] = index;
                    return 1;
                }
            }

            if (_mParent != null)
            {
                return _mParent.ToUnicode(code, chars);
            }

            return 0;
        }


        /// <summary>
        /// Builds an encoding that maps every code 0..0xFFFF to itself, with one code space range
        /// of rangeLength bytes over the full 16-bit span; Name ends in H or V after the direction.
        /// </summary>
        internal static BuilderType CreateIdentity(bool horizontalEncoder, int rangeLength)
        {
            BuilderType result = new BuilderType();

            result.Name = "Identity-" + (horizontalEncoder ? "H" : "V");
            result.Horizontal = horizontalEncoder;

            result.Ranges.Add(new AssistantScope((ushort)rangeLength, 0, 0xFFFF));
            // AddRange splits this range into pieces of at most 16384 codes before SplitTemplate
            // sorts them.
            result.AddRange(0, 0xFFFF, 0);
            result.SplitTemplate();

            return result;
        }

        // builds the encoding from an embedded CMap stream
        internal static BuilderType Create(PdfCosStream stream)
        {
            
            // Parses the decoded stream token by token. Flags track which CMap section is open,
            // and values collects each record's tokens until the record is complete. Encodings
            // read from streams are always horizontal, and SplitTemplate runs once the stream
            // ends.
            BuilderType eTestRecord = new BuilderType();
            eTestRecord.Horizontal = true;

            byte[] buffer = new byte[16384];
            bool lastOperation = false;
            bool bMappingRanges = false;
            bool bCodeSpaceRanges = false;
            PdfBlockStream decoded = stream.DecodedStream as PdfBlockStream;
            bool endLoop = false;
            int length = 0;
            int index = 0;
            // Holds one record: even slots receive token values and odd slots the token's length,
            // so a code space or cidchar record fills four slots and a cidrange record six.
            ushort[] values = new ushort[128];
            
            StreamOptions document = new StreamOptions(decoded);
            BuilderManager state = BuilderManager.containerEnabled;

            while (!endLoop)
            {
                length = document.SelectImage(buffer, out state);
                // Reading stops on a negative length or once SelectImage reports containerEnabled,
                // the same state used as the starting value.
                if ((length < 0) || (state == BuilderManager.containerEnabled))
                {
                    endLoop = true;
                    break;
                }

                // Section keywords are recognised by comparing the trimmed token text, and index
                // restarts at each section start.
                string temp = System.Text.Encoding.UTF8.GetString(buffer, 0, length).Trim();

                if (temp == "begincodespacerange")
                {
                    bCodeSpaceRanges = true;
                    index = 0;
                }
                else if (temp == "endcodespacerange")
                {
                    bCodeSpaceRanges = false;
                }
                else if (temp == "begincidchar")
                {
                    lastOperation = true;
                    index = 0;
                }
                else if (temp == "begincidrange")
                {
                    bMappingRanges = true;
                    index = 0;
                }
                else if (temp == "endcidchar")
                {
                    lastOperation = false;
                }
                else if (temp == "endcidrange")
                {
                    bMappingRanges = false;
                }
                else if (bCodeSpaceRanges)
                {

                    // A code space record is low, length, high, length; the range stores the low
                    // token's length with the low and high codes.
                    values[index++] = ReadBinaryCode(buffer, length);
                    values[index++] = (ushort) length;

                    if (index == 4)
                    {
                        eTestRecord.Ranges.Add(new AssistantScope(values[1], values[0], values[2]));
                        index = 0;
                    }
                }
                else if (lastOperation || bMappingRanges)
                {
                    // Tokens reported as generatorEnabled are read as one- or two-byte binary
                    // codes, and others as decimal text.
                    if (state == BuilderManager.generatorEnabled)
                    {
                        values[index++] = ReadBinaryCode(buffer, length);
                    }
                    else
                    {
                        values[index++] = (ushort) ParseDecimal(buffer, length);
                    }

                    values[index++] = (ushort) length;

                    if (index == 4)
                    {
                        // A cidchar record (code, CID) becomes a single-code entry mapping
                        // values[0] to values[2].
                        if (lastOperation)
                        {
                            eTestRecord.AddTwoBytesMap(values[0], values[0], PartitionDictionary.currentCaption, values[2]);
                            index = 0;
                        }
                        else if (!bMappingRanges)
                        {
                            index = 0;
                        }
                    }
                    // A cidrange record (low, high, CID) becomes a range entry mapping
                    // values[0]..values[2] from values[4]; index restarts after six slots in
                    // either section.
                    if (index == 6)
                    {
                        if (bMappingRanges)
                        {
                            eTestRecord.AddTwoBytesMap(values[0], values[2], PartitionDictionary.filterCount, values[4]);
                        }
                        index = 0;
                    }
                }
            }

            eTestRecord.SplitTemplate();
            return eTestRecord;
        }

        /// <summary>
        /// Reads the next whitespace-separated token from input. Leading space, LF, CR and tab
        /// bytes are skipped, then bytes are copied until whitespace, end of stream or a full
        /// buffer. Returns the byte count, which is 0 at end of stream; the whitespace byte that
        /// ends a token is consumed.
        /// </summary>
        private static int ReadNextTokenToBuffer(System.IO.Stream input, byte[] outBuffer)
        {
            int n = 0;
            int b = 0;
            bool bThereWasNonWhitespace = false;

            while (n < outBuffer.Length)
            {
                b = input.ReadByte();

                if (b == -1)
                {
                    break;
                }

                if (b == 32 || b == 10 || b == 13 || b == 9)
                {
                    if (!bThereWasNonWhitespace)
                    {
                        continue;
                    }

                    break;
                }
                
                outBuffer[n++] = (byte)b;
                bThereWasNonWhitespace = true;
            }

            return n;
        }

        /// <summary>
        /// Big-endian value of a one- or two-byte token, e.g. 0x81 0x40 gives 256*0x81 + 0x40 =
        /// 33088; any other length yields 0.
        /// </summary>
        private static ushort ReadBinaryCode(byte[] pBuffer, int nBufferLength)
        {
            ushort cid = 0;

            if (nBufferLength == 1)
            {
                cid = pBuffer[0];
            }
            else if (nBufferLength == 2)
            {
                cid = (ushort)(256 * pBuffer[0] + pBuffer[1]);
            }

            return cid;
        }

        /// <summary>
        /// Decimal value of ASCII digits, scanned from the last digit with a growing multiplier:
        /// "123" gives 3 + 20 + 100 = 123, and length 0 gives 0; characters are not checked.
        /// </summary>
        private static int ParseDecimal(byte[] pBuffer, int length)
        {
            int result = 0;
            int multiplier = 1;


            for (int i = length - 1; i >= 0; i--)
            {
                result += (pBuffer[i] - 48) * multiplier;
                multiplier *= 10;
            }

            return result;
        }

        /// <summary>
        /// Maps a predefined CMap name, written with its leading slash, to the helper that builds
        /// it; several names, such as H and V variants, share one helper. Any name not listed
        /// throws NotSupportedException.
        /// </summary>
        internal static BuilderType Load(string oNsStringName)
        {
            BuilderType encoding = null;

            switch (oNsStringName)
            {
                case "/Adobe-CNS1-UCS2":
                    encoding = DisposeCommand();
                    break;
                case "/Adobe-GB1-UCS2":
                    encoding = DetachTreeNode();
                    break;
                case "/Adobe-Japan1-UCS2":
                case "/Adobe-Japan2-UCS2":
                    encoding = DisconnectNetwork();
                    break;
                case "/Adobe-Korea1-UCS2":
                    encoding = DisableComponent();
                    break;
                case "/83pv-RKSJ-H":
                    encoding = SortContext();
                    break;
                case "/90ms-RKSJ-H":
                case "/90ms-RKSJ-V":
                    encoding = AllocatePath();
                    break;
                case "/90msp-RKSJ-H":
                    encoding = LoadForm();
                    break;
                case "/UniCNS-UCS2-H":
                    encoding = ExtractMenu();
                    break;
                case "/UniCNS-UTF16-H":
                    encoding = ExitSolution();
                    break;
                case "/UniGB-UCS2-H":
                    encoding = RebuildTemplate();
                    break;
                case "/UniGB-UCS2-V":
                    encoding = CloneDatabase();
                    break;
                case "/UniGB-UTF16-H":
                    encoding = CloseAspect();
                    break;
                case "/GBK-EUC-H":
                case "/GBKp-EUC-H":
                    encoding = UpdateVector();
                    break;
                case "/GBK2K-H":
                case "/GBK2K-V":
                    encoding = OpenView();
                    break;
                case "/ETen-B5-H":
                    encoding = ViewDirectory();
                    break;
                case "/ETen-B5-V":
                    encoding = AttachAction();
                    break;
                case "/UniJIS-UCS2-H":
                case "/UniJIS-UTF16-H":
                    encoding = PrintTextFile();
                    break;
                case "/UniJIS-UCS2-V":
                    encoding = SearchActivity();
                    break;
                case "/UniJIS-UCS2-HW-H":
                    encoding = ReducePartition();
                    break;
                case "/KSCpc-EUC-H":
                    encoding = IncreaseAssembly();
                    break;
                case "/KSC-EUC-H":
                    encoding = RebuildDomain();
                    break;
                case "/KSCms-UHC-H":
                    encoding = HideDomain();
                    break;
                case "/UniKS-UTF16-H":
                    encoding = NavigatePage();
                    break;
                case "/UniKS-UCS2-H":
                    encoding = ChangeToolbox();
                    break;
                default:
                    throw new System.NotSupportedException("Encoding " + oNsStringName + " is not supported");
            }

            return encoding;
        }
    }
}
