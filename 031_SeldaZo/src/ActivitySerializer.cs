/*
 * Builds and queries a character-code map. Code ranges are either parsed from a PDF stream's
 * tokens or generated for the full 16-bit space, and each is stored as a segment that maps a run
 * of codes to positions. Consolidate sorts the segments and merges neighbours, moving scattered
 * single-code positions into the shared m_Values list. DecodeValue splits one code of 1 to 4 bytes
 * off a byte array using Ranges. FindPosition and LookupTable resolve a code by binary search over
 * Segments and fall back along the Next chain. Because those searches compare against FindVector,
 * Consolidate must run after the last MergeRange and before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace SeldaZo
{
    internal partial class ActivitySerializer
    {
        /// <summary>
        /// All three lists are created here, so MergeRange, MergeValue and the Ranges.Add calls in
        /// the factories never meet a null list.
        /// </summary>
        internal ActivitySerializer()
        {
            m_Ranges = new List<PluginScope>();
            m_Segments = new List<ControlHelper>();
            m_Values = new List<ushort>();
        }

        internal string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// Next map in a chain; FindPosition and LookupTable pass a code on to it when no segment
        /// of this map covers the code.
        /// </summary>
        internal ActivitySerializer Next
        {
            get
            {
                return m_Next;
            }
            set
            {
                m_Next = value;
            }
        }

        /// <summary>
        /// Set to true by Analyze and to the big-endian flag by CreateIdentity.
        /// </summary>
        internal bool FirstByte
        {
            get
            {
                return m_FirstByte;
            }
            set
            {
                m_FirstByte = value;
            }
        }

        /// <summary>
        /// Code-space ranges that DecodeValue checks to decide how many bytes form one code.
        /// </summary>
        internal List<PluginScope> Ranges
        {
            get { return m_Ranges; }
        }

        /// <summary>
        /// Segments mapping runs of codes to positions; MergeRange appends to it and Consolidate
        /// compacts it.
        /// </summary>
        internal List<ControlHelper> Segments
        {
            get { return m_Segments; }
        }

        /// <summary>
        /// Indirect positions used by segments of type parentAddress or syncObjectLength, indexed
        /// from a segment's SearchGroup.
        /// </summary>
        internal List<ushort> Values
        {
            get { return m_Values; }
        }

        /// <summary>
        /// Cap on m_Values entries; once reached, MergeValue refuses and Consolidate keeps segments
        /// apart instead of merging them.
        /// </summary>
        private const int MAX_VALUES = 65536;
        /// <summary>
        /// Largest span (last code minus first) that one segment may hold; MergeRange splits longer
        /// ranges and Consolidate never merges past it.
        /// </summary>
        private const int MAX_DIFF_LENGTH = 16383;
        /// <summary>
        /// Longest code DecodeValue will read, in bytes.
        /// </summary>
        private const int MAX_BYTES = 4;
        /// <summary>
        /// Size of the token buffer in Analyze, so one token longer than this cannot be read whole.
        /// </summary>
        private const int BUFFER_LENGTH = 16384;

        private String m_Name;
        private ActivitySerializer m_Next;
        private bool m_FirstByte;

        private List<PluginScope> m_Ranges;
        private List<ControlHelper> m_Segments;
        private List<ushort> m_Values;

        /// <summary>
        /// Returns false without adding when the list is full, so callers fall back to keeping the
        /// segment separate.
        /// </summary>
        private bool MergeValue(ushort value)
        {
            if (m_Values.Count < MAX_VALUES)
            {
                m_Values.Add(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A reversed range (first &gt; second) is silently ignored. Over-long ranges are split
        /// recursively. For example, 0..20000 at position 100 becomes 0..16383 at 100 and
        /// 16383..20000 at 16483, so the shared code 16383 maps to 16483 in both halves.
        /// </summary>
        internal void MergeRange(ushort first, ushort second, AssemblyAttribute type, ushort position)
        {
            if (first > second)
            {
                return;
            }

            int count = second - first;
            if (count > MAX_DIFF_LENGTH)
            {
                MergeRange(first, (ushort)(first + MAX_DIFF_LENGTH), type, position);
                MergeRange((ushort)(first + MAX_DIFF_LENGTH), second, type, (ushort)(position + MAX_DIFF_LENGTH));
                return;
            }

            // OpenAssistant stores the span, not the count, so a single code has span 0.
            ControlHelper range = new ControlHelper();
            range.FindVector = first;
            range.OpenAssistant = (ushort)(second - first);
            range.RemoveStream = type;
            range.SearchGroup = position;
            m_Segments.Add(range);
        }

        /// <summary>
        /// Picks the type from the span: a single code gets generator and a longer range gets
        /// currentManager, which matters to Consolidate's merge rules.
        /// </summary>
        internal void MergeRange(ushort first, ushort second, ushort position)
        {
            ushort firstValue = first;
            ushort secondValue = second;
            AssemblyAttribute typeValue = (second - first != 0) ? AssemblyAttribute.currentManager : AssemblyAttribute.generator;

            MergeRange(firstValue, secondValue, typeValue, position);
        }

        /// <summary>
        /// Compacts Segments in place: previous indexes the last kept segment, and each later one
        /// is either folded into it or copied to the next slot. Values for one parentAddress
        /// segment are appended in code order while it stays at previous, so m_Values[SearchGroup +
        /// code - FindVector] finds them.
        /// </summary>
        internal void Consolidate()
        {
            if (m_Segments.Count <= 1)
            {
                return;
            }

            // Binary search in FindPosition and LookupTable needs this ordering.
            m_Segments.Sort(ControlHelper.HideCommand);

            int previous = 0;

            int next = 1;

            while (next < m_Segments.Count)
            {
                // syncObjectLength segments are never merged and are only moved forward.
                if (m_Segments[next].RemoveStream == AssemblyAttribute.syncObjectLength)
                {
                    m_Segments[++previous] = m_Segments[next];
                }
                else if (m_Segments[previous].RegisterSymbol + 1 == m_Segments[next].FindVector)
                {
                    // True when positions also continue without a gap. For example, code 10 at
                    // position 100 followed by code 11 at 101 gives 10 - 10 + 100 + 1 = 101.
                    if (m_Segments[previous].RegisterSymbol - m_Segments[previous].FindVector + m_Segments[previous].SearchGroup + 1 == m_Segments[next].SearchGroup)
                    {
                        if ((m_Segments[previous].RemoveStream == AssemblyAttribute.generator || m_Segments[previous].RemoveStream == AssemblyAttribute.currentManager) &&
                            m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector <= MAX_DIFF_LENGTH)
                        {
                            // Contiguous codes with contiguous positions become one plain range,
                            // so the first segment just grows its span.
                            m_Segments[previous].RemoveStream = AssemblyAttribute.currentManager;
                            m_Segments[previous].OpenAssistant = (ushort)(m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector);
                        }
                        else if (m_Segments[previous].RemoveStream == AssemblyAttribute.parentAddress && m_Segments[next].RemoveStream == AssemblyAttribute.generator &&
                            m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector <= MAX_DIFF_LENGTH)
                        {
                            // A gathered segment takes one more single code by appending that
                            // code's position to m_Values.
                            if (MergeValue(m_Segments[next].SearchGroup))
                            {
                                m_Segments[previous].OpenAssistant = (ushort)(m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector);
                            }
                            else
                            {
                                m_Segments[++previous] = m_Segments[next];
                            }
                        }
                        else
                        {
                            m_Segments[++previous] = m_Segments[next];
                        }
                    }
                    else if (m_Segments[previous].RemoveStream == AssemblyAttribute.generator && m_Segments[next].RemoveStream == AssemblyAttribute.generator)
                    {
                        // For code 10 at position 100 and code 11 at 500, m_Values gains 100 and
                        // 500. The first segment becomes parentAddress with span 1 and SearchGroup
                        // pointing at 100, so code 11 later reads m_Values[SearchGroup + 1], which
                        // is 500.
                        if (MergeValue(m_Segments[previous].SearchGroup) && MergeValue(m_Segments[next].SearchGroup))
                        {
                            m_Segments[previous].RemoveStream = AssemblyAttribute.parentAddress;
                            m_Segments[previous].OpenAssistant = (ushort)(m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector);
                            m_Segments[previous].SearchGroup = (ushort)(m_Values.Count - 2);
                        }
                        else
                        {
                            m_Segments[++previous] = m_Segments[next];
                        }
                    }
                    else if (m_Segments[previous].RemoveStream == AssemblyAttribute.parentAddress && m_Segments[next].RemoveStream == AssemblyAttribute.generator &&
                        m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector <= MAX_DIFF_LENGTH)
                    {
                        // Same append as the contiguous case, used when positions are not
                        // consecutive.
                        if (MergeValue(m_Segments[next].SearchGroup))
                        {
                            m_Segments[previous].OpenAssistant = (ushort)(m_Segments[next].RegisterSymbol - m_Segments[previous].FindVector);
                        }
                        else
                        {
                            m_Segments[++previous] = m_Segments[next];
                        }
                    }
                    else
                    {
                        m_Segments[++previous] = m_Segments[next];
                    }
                }
                else
                {
                    m_Segments[++previous] = m_Segments[next];
                }

                ++next;
            }
        }

        /// <summary>
        /// Reads up to MAX_BYTES bytes big-endian, one at a time, and after each byte checks Ranges
        /// whose SortImage equals the bytes read so far. The shortest match wins. For example,
        /// bytes 0x81 0x40 yield 0x8140 with type 2 only if no 1-byte range holds 0x81. With no
        /// match, or an offset at or past the end, it returns 0 with type 1.
        /// </summary>
        internal int DecodeValue(byte[] stream, int offset, out int type)
        {
            int value = 0;
            for (int index = 0, length = Math.Min(stream.Length - offset, MAX_BYTES); index < length; index++)
            {
                value = (value << 8) | stream[index + offset];
                for (int i = 0; i < m_Ranges.Count; ++i)
                {
                    if (m_Ranges[i].SortImage == (index + 1))
                    {
                        if (value >= m_Ranges[i].FindVector)
                        {
                            if (value <= m_Ranges[i].OpenAssistant)
                            {
                                type = index + 1;
                                return value;
                            }
                        }
                    }
                }
            }
            type = 1;
            return 0;
        }

        /// <summary>
        /// Binary search treats FindVector and RegisterSymbol as a segment's inclusive first and
        /// last codes. Inside a match the result is position = code - FindVector + SearchGroup,
        /// read through m_Values for parentAddress, or -1 for syncObjectLength.
        /// </summary>
        internal int FindPosition(int value)
        {
            int lower = 0;
            int upper = m_Segments.Count - 1;

            while (lower <= upper)
            {
                int index = ((lower + upper) >> 1);
                if (value < m_Segments[index].FindVector)
                {
                    upper = index - 1;
                }
                else if (value > m_Segments[index].RegisterSymbol)
                {
                    lower = index + 1;
                }
                else
                {
                    int rangePosition = value - m_Segments[index].FindVector + m_Segments[index].SearchGroup;

                    if (m_Segments[index].RemoveStream == AssemblyAttribute.parentAddress)
                    {
                        return m_Values[rangePosition];
                    }
                    else if (m_Segments[index].RemoveStream == AssemblyAttribute.syncObjectLength)
                    {
                        return -1;
                    }
                    else
                    {
                        return rangePosition;
                    }
                }
            }

            // Codes missing here are tried in the chained map, and -1 is returned when the chain
            // ends.
            if (m_Next != null)
            {
                return m_Next.FindPosition(value);
            }
            return -1;
        }

        /// <summary>
        /// Same search as FindPosition, but writes results into values and returns how many were
        /// written. For syncObjectLength, m_Values[SearchGroup] holds a count n followed by n
        /// entries, so values must have room for n. The result is 0 when no map in the chain covers
        /// the code.
        /// </summary>
        internal int LookupTable(int value, int[] values)
        {
            int lower = 0;
            int upper = m_Segments.Count - 1;

            while (lower <= upper)
            {
                int index = (lower + upper) >> 1;
                if (value < m_Segments[index].FindVector)
                {
                    upper = index - 1;
                }
                else if (value > m_Segments[index].RegisterSymbol)
                {
                    lower = index + 1;
                }
                else
                {
                    int result = value - m_Segments[index].FindVector + m_Segments[index].SearchGroup;
                    if (m_Segments[index].RemoveStream == AssemblyAttribute.parentAddress)
                    {
                        values[0] = m_Values[result];
                        return 1;
                    }
                    else if (m_Segments[index].RemoveStream == AssemblyAttribute.syncObjectLength)
                    {
                        int valueIndex = m_Segments[index].SearchGroup;

                        for (int i = 0; i < m_Values[valueIndex]; i++)
                        {
                            values[i] = m_Values[valueIndex + i + 1];
                        }

                        return m_Values[valueIndex];
                    }
                    else
                    {
                        values[0] = result;
                        return 1;
                    }
                }
            }

            if (m_Next != null)
            {
                return m_Next.LookupTable(value, values);
            }

            return 0;
        }

        /// <summary>
        /// One range over every 16-bit code, with the given region passed where Analyze passes a
        /// code's byte length. MergeRange splits 0..65535 into five segments (0, 16383, 32766,
        /// 49149 and 65532 onward), each starting at a position equal to its first code, so each
        /// code maps to itself.
        /// </summary>
        internal static ActivitySerializer CreateIdentity(bool symbol, int region)
        {
            ActivitySerializer reader = new ActivitySerializer();
            reader.Name = "UnicodeMap-UTF16" + ((symbol == true) ? "BE" : "LE");
            reader.FirstByte = symbol;

            reader.Ranges.Add(new PluginScope((ushort)region, 0, 65535));
            reader.MergeRange(0, 65535, 0);
            reader.Consolidate();

            return reader;
        }

        /// <summary>
        /// Walks the stream token by token, tracking which section is open through the three flags.
        /// In a begingcidrange section every two tokens form one range. In a bfchar section every
        /// two tokens form a single code, and in a bfrange section every three tokens form a code
        /// range. Each token fills a (value, length) pair in array, so index 4 means two tokens and
        /// index 6 means three.
        /// </summary>
        internal static ActivitySerializer Analyze(PdfCosStream stream)
        {

            ActivitySerializer reader = new ActivitySerializer();
            reader.FirstByte = true;

            byte[] buffer = new byte[BUFFER_LENGTH];

            bool beginRange = false;

            bool beginBfRange = false;

            bool processFF = false;

            PdfBlockStream pdfBlockStream = stream.DecodedStream as PdfBlockStream;

            bool done = false;
            int length = 0;
            int index = 0;

            ushort[] array = new ushort[128];

            PaneStream buffered = new PaneStream(pdfBlockStream);

            TreeNodeStack type;

            while (!done)
            {
                // SplitAddin fills buffer with the next token and reports its kind; a negative
                // length or a caption token ends parsing.
                length = buffered.SplitAddin(buffer, out type);
                if (length < 0 || type == TreeNodeStack.caption)
                {
                    done = true;
                    break;
                }

                string command = Encoding.UTF8.GetString(buffer, 0, length).Trim();

                if (command == "begingcidrange")
                {
                    beginRange = true;
                    index = 0;
                }
                else if (command == "endgcidrange")
                {
                    beginRange = false;
                }
                else if (command == "beginbfchar")
                {
                    beginBfRange = true;
                    index = 0;
                }
                else if (command == "beginbfrange")
                {
                    processFF = true;
                    index = 0;
                }
                else if (command == "endbfchar")
                {
                    beginBfRange = false;
                }
                else if (command == "endbfrange")
                {
                    processFF = false;
                }
                else
                {
                    if (beginRange)
                    {
                        // Stores the code and its byte length. At index 4, the first token's byte
                        // length, the low code and the high code form the range.
                        array[index++] = ReadCode(buffer, length);
                        array[index++] = (ushort)length;
                        if (index == 4)
                        {
                            reader.Ranges.Add(new PluginScope(array[1], array[0], array[2]));
                            index = 0;
                        }

                    }
                    else if (beginBfRange | processFF)
                    {
                        // firstLine tokens are taken as raw code bytes; any other token is read as
                        // a decimal number.
                        if (type == TreeNodeStack.firstLine)
                        {
                            array[index++] = ReadCode(buffer, length);
                        }
                        else
                        {
                            array[index++] = (ushort)GetValue(buffer, length);
                        }
                        array[index++] = (ushort)length;

                        if (index == 4)
                        {
                            if (beginBfRange)
                            {
                                // bfchar pair: maps one code to the decimal position from the
                                // second token.
                                reader.MergeRange(array[0], array[0], AssemblyAttribute.generator, array[2]);
                                index = 0;
                            }
                            else if (!processFF)
                            {
                                index = 0;
                            }
                        }

                        if (index == 6)
                        {
                            if (processFF)
                            {
                                // bfrange triple: maps low..high codes to consecutive positions
                                // starting at the third token's number.
                                reader.MergeRange(array[0], array[2], AssemblyAttribute.currentManager, array[4]);
                            }
                            index = 0;
                        }
                    }
                }
            }

            // Consolidate is needed before the reader is used for lookups.
            reader.Consolidate();
            return reader;
        }

        /// <summary>
        /// Skips leading spaces, line feeds, carriage returns and tabs, then copies bytes until the
        /// next such byte, end of stream or a full buffer. The ending whitespace is consumed, and 0
        /// means end of stream with no token.
        /// </summary>
        private static int ReadToken(System.IO.Stream stream, byte[] buffer)
        {
            int index = 0;
            bool found = false;

            int current = 0;
            while (index < buffer.Length)
            {
                current = stream.ReadByte();

                if (current == -1)
                {
                    break;
                }
                if (current == 32 || current == 10 || current == 13 || current == 9)
                {
                    if (found)
                    {
                        break;
                    }
                    continue;
                }

                buffer[index++] = (byte)current;
                found = true;
            }
            return index;
        }

        /// <summary>
        /// One byte gives its value and two bytes are read big-endian, so 0x12 0x34 gives 0x1234.
        /// Any other length gives 0.
        /// </summary>
        private static ushort ReadCode(byte[] stream, int length)
        {
            ushort result = 0;
            if (length == 1)
            {
                result = stream[0];
            }
            else if (length == 2)
            {
                result = (ushort)((stream[0] << 8) + stream[1]);
            }

            return result;
        }

        /// <summary>
        /// Each byte is taken as an ASCII digit from the right. For "123" the result is 3*1 + 2*10
        /// + 1*100 = 123.
        /// </summary>
        private static int GetValue(byte[] stream, int length)
        {
            int result = 0;

            int factor = 1;

            for (int i = length - 1; i >= 0; i--)
            {
                result += ((stream[i] - 48) * factor);
                factor *= 10;
            }

            return result;
        }

        /// <summary>
        /// Maps a CMap name to a prebuilt reader, and some names share one builder. Any name not
        /// listed throws NotSupportedException instead of returning null.
        /// </summary>
        internal static ActivitySerializer GetCMapReader(string name)
        {
            ActivitySerializer result = null;
            switch (name)
            {
                case "Adobe-GB1-UCS2-H":
                    result = SelectVector();
                    break;
                case "90ms-RKSJ-H":
                    result = ClearPane();
                    break;
                case "78-EUC-H":
                    result = DisableGroup();
                    break;
                case "RKSJ-H":
                    result = CloneXmlFile();
                    break;
                case "UniJIS-UTF16-H":
                case "UniJISPro-UTF16-H":
                    result = EditSolution();
                    break;
                case "UniKS-UTF16-H":
                    result = CleanPath();
                    break;
                case "HKscs-B5-H":
                    result = ListBitmap();
                    break;
                case "B5-H":
                case "ETen-B5-H":
                    result = UnregisterStore();
                    break;
                case "B5pc-H":
                    result = ViewBookmark();
                    break;
                case "Hang-Jamo-H":
                    result = CheckMenu();
                    break;
                case "90msp-RKSJ-H":
                    result = DetachDrive();
                    break;
                case "UniGB-UCS2-H":
                    result = SaveConfig();
                    break;
                case "UniGB-UTF16-H":
                    result = JoinDisk();
                    break;
                case "Ext-RKSJ-H":
                    result = RebuildForm();
                    break;
                case "CNS-EUC-H":
                    result = ReduceDirectory();
                    break;
                case "GBK-EUC-H":
                    result = SearchToolbox();
                    break;
                case "Add-RKSJ-H":
                    result = CloneXmlFile();
                    break;
                case "RKSJ-V":
                    result = ExitDevice();
                    break;
                case "KSC-EUC-H":
                    result = ShowForm();
                    break;
                case "UniJIS-UCS2-H":
                    result = ToggleAssistant();
                    break;
                case "GB-EUC-H":
                    result = SelectServer();
                    break;
                case "GBpc-EUC-H":
                    result = SaveBuilder();
                    break;
                case "Add-RKSJ-V":
                    result = FreeToolbox();
                    break;
                case "Adobe-GB1-UCS2-V":
                    result = ToggleAssistant();
                    break;
                case "UniCNS-UCS2-H":
                case "UniCNS-UCS2-V":
                    result = AttachBuilder();
                    break;
                case "Adobe-Identity-UCS2-U":
                    result = PublishDomain();
                    break;
                default:
                    throw new NotSupportedException("Unsupported CMap: " + name + ".");
            }
            return result;
        }
    }
}
