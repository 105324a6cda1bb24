/*
 * Maps byte-encoded character codes to numeric values in the manner of a PDF CMap. Code-space
 * ranges read multi-byte codes from input, and sorted mapping entries turn a code into one or more
 * values. Tables come from a fixed identity layout, from parsing begincodespacerange and
 * cidchar/cidrange sections of a stream, or from a predefined name. Entries are added through
 * DisposeTextFile or ShowDeployment, then InsertDialog must run once to sort and merge them before
 * AddTeltanex or ShowDrive perform binary searches. Merged entries can point into the shared
 * quoteStream array, and codes missing here fall through to the connectEditor layout.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MivaFen.Render.Uwp
{
    internal partial class DomainLayout
    {
        /// <summary>
        /// Name of the layout, such as "Identity-H" for the identity table.
        /// </summary>
        private String toggleControl;
        /// <summary>
        /// Fallback layout searched by AddTeltanex and ShowDrive when no entry here covers the
        /// code.
        /// </summary>
        private DomainLayout connectEditor;
        /// <summary>
        /// Flag set to true for horizontal identity layouts and for every layout parsed from a
        /// stream.
        /// </summary>
        private bool publishFunction;
        /// <summary>
        /// Code-space ranges that SelectCommand uses to decide how many bytes form one code.
        /// </summary>
        private List<DomainConverter> processXmlFile;
        /// <summary>
        /// Mapping entries, kept sorted and merged by InsertDialog so the lookups can binary-search
        /// them.
        /// </summary>
        private List<FormTable> cleanStub;
        /// <summary>
        /// Shared pool of target values. Array-type entries index into it, and multi-value entries
        /// store a count followed by that many values.
        /// </summary>
        private List<ushort> quoteStream;

        internal DomainLayout()
        {
            processXmlFile = new List<DomainConverter>();
            cleanStub = new List<FormTable>();
            quoteStream = new List<ushort>();
        }

        internal String ToggleControl
        {
            get { return toggleControl; }
            set { toggleControl = value; }
        }

        internal DomainLayout ConnectEditor
        {
            get { return connectEditor; }
            set { connectEditor = value; }
        }

        internal bool PublishFunction
        {
            get { return publishFunction; }
            set { publishFunction = value; }
        }

        internal List<DomainConverter> ProcessXmlFile
        {
            get { return processXmlFile; }
        }

        internal List<FormTable> CleanStub
        {
            get { return cleanStub; }
        }

        internal List<ushort> QuoteStream
        {
            get { return quoteStream; }
        }

        /// <summary>
        /// Appends a value to the pool, refusing once it holds 0x10000 items so every index still
        /// fits the ushort PublishFunction field. On false, InsertDialog leaves the entries
        /// unmerged.
        /// </summary>
        private bool ResolvePage(ushort toggleControl)
        {
            if (quoteStream.Count >= 0x10000)
                return false;
            quoteStream.Add(toggleControl);
            return true;
        }

        /// <summary>
        /// Adds a mapping from the code span toggleControl..connectEditor to targets starting at
        /// processXmlFile, with publishFunction as the entry type; a reversed span is ignored.
        /// </summary>
        internal void DisposeTextFile(ushort toggleControl, ushort connectEditor, OutlineInfo publishFunction, ushort processXmlFile)
        {
            if (toggleControl > connectEditor)
                return;
            // Spans wider than 0x3FFF are split recursively, with the second part's start and
            // target both shifted by 0x3FFF. For example, 0..0xFFFF first yields the piece
            // 0..0x3FFF and then recurses from 0x3FFF with target +0x3FFF.
            if (connectEditor - toggleControl > 0x3FFF)
            {
                DisposeTextFile(toggleControl, (ushort)(toggleControl + 0x3FFF), publishFunction, processXmlFile);
                DisposeTextFile((ushort)(toggleControl + 0x3FFF), connectEditor, publishFunction, (ushort)(processXmlFile + 0x3FFF));
            }
            else
            {
                FormTable tag = new FormTable();
                tag.ChangeConfig = toggleControl;
                // ListAspect holds the span width, so it is 0 for a single code.
                tag.ListAspect = (ushort)(connectEditor - toggleControl);
                tag.ConnectEditor = publishFunction;
                tag.PublishFunction = processXmlFile;
                cleanStub.Add(tag);
            }
        }

        /// <summary>
        /// Adds a span whose type is chosen from its width: a zero-width span becomes the
        /// single-code type captionPosition, anything wider the range type syncObject.
        /// </summary>
        internal void ShowDeployment(ushort captionPosition, ushort syncObject, ushort nextTimer)
        {
            ushort x_low = captionPosition;
            ushort x_hi = syncObject;
            DisposeTextFile(x_low, x_hi, (syncObject - captionPosition == 0) ? OutlineInfo.captionPosition : OutlineInfo.syncObject, nextTimer);
        }

        /// <summary>
        /// Sorts the entries with the FormTable.ProcessXmlFile comparison, then compacts them in
        /// place. dest is the last kept entry and next scans forward, so each next entry is either
        /// folded into dest or copied to ++dest. Merging requires that next's first code directly
        /// follow dest's last code.
        /// </summary>
        internal void InsertDialog()
        {
            if (cleanStub.Count <= 1)
                return;
            cleanStub.Sort(FormTable.ProcessXmlFile);
            int dest = 0;
            int next = 1;
            FormTable nextRange = cleanStub[next];
            for (; next < cleanStub.Count; ++next)
            {
                // wrapperCache entries carry a length-prefixed run in the pool and are never
                // merged.
                if (cleanStub[next].ConnectEditor == OutlineInfo.wrapperCache)
                {
                    cleanStub[++dest] = cleanStub[next];
                    continue;
                }
                if (cleanStub[dest].ToggleControl + 1 != cleanStub[next].ChangeConfig) // do not merge interval with disjoint code space
                {
                    cleanStub[++dest] = cleanStub[next];
                    continue;
                }
                // Continuous means next's target equals dest's last target plus one, so a single
                // range can describe both entries.
                if (cleanStub[dest].ToggleControl - cleanStub[dest].ChangeConfig + cleanStub[dest].PublishFunction + 1 == cleanStub[next].PublishFunction) // mapping is continuous too
                {
                    // A single or range dest absorbs next as a range if the merged width stays
                    // within 0x3FFF. For example, 0x20→5 followed by 0x21→6 becomes one range
                    // 0x20..0x21 starting at 5.
                    if ((cleanStub[dest].ConnectEditor == OutlineInfo.captionPosition || cleanStub[dest].ConnectEditor == OutlineInfo.syncObject) && (cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig <= 0x3FFF)) // equal mapping
                    {
                        cleanStub[dest].ConnectEditor = OutlineInfo.syncObject;
                        cleanStub[dest].ListAspect = (ushort)(cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig);
                    }
                    else if ((cleanStub[dest].ConnectEditor == OutlineInfo.nextTimer) && (cleanStub[next].ConnectEditor == OutlineInfo.captionPosition) && (cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig <= 0x3FFF) &&
                       ResolvePage(cleanStub[next].PublishFunction))
                    {
                        // An array-type dest grows by one code after next's target has been
                        // appended to the pool, which works because pool values for one entry are
                        // contiguous.
                        cleanStub[dest].ListAspect = (ushort)(cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig);
                    }
                    else if ((cleanStub[dest].ConnectEditor == OutlineInfo.nextTimer) && (cleanStub[next].ConnectEditor == OutlineInfo.syncObject))
                        cleanStub[++dest] = cleanStub[next];
                    else
                        cleanStub[++dest] = cleanStub[next];
                }
                else // mapping is not continuous
                {
                    // Two adjacent single codes with unrelated targets turn into an array entry.
                    // For example, 0x20→5 and 0x21→9 push 5 and 9 onto the pool, and dest becomes
                    // width 1 with PublishFunction set to the index of 5.
                    if (cleanStub[dest].ConnectEditor == OutlineInfo.captionPosition && cleanStub[next].ConnectEditor == OutlineInfo.captionPosition)
                    {
                        // If the first push succeeds and the second fails, the pool keeps an
                        // orphan value and the entries stay separate.
                        if (ResolvePage(cleanStub[dest].PublishFunction) && ResolvePage(cleanStub[next].PublishFunction))
                        {
                            cleanStub[dest].ConnectEditor = OutlineInfo.nextTimer;
                            cleanStub[dest].ListAspect = (ushort)(cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig);
                            // Count-2 points at the first of the two values just appended.
                            cleanStub[dest].PublishFunction = (ushort)(quoteStream.Count - 2);
                        }
                        else
                            cleanStub[++dest] = cleanStub[next];
                    }
                    else if ((cleanStub[dest].ConnectEditor == OutlineInfo.nextTimer) && (cleanStub[next].ConnectEditor == OutlineInfo.captionPosition) && (cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig <= 0x3FFF) &&
                        ResolvePage(cleanStub[next].PublishFunction))
                    {
                        // Same extension of an array entry as in the continuous case: only a
                        // single-code next is appended, and the width cap of 0x3FFF still applies.
                        cleanStub[dest].ListAspect = (ushort)(cleanStub[next].ToggleControl - cleanStub[dest].ChangeConfig);
                    }
                    else
                        cleanStub[++dest] = cleanStub[next];
                }
            }
            // Drops the leftover slots behind the compacted entries.
            cleanStub.RemoveRange(dest + 1, cleanStub.Count - dest - 1);
        }

        /// <summary>
        /// Reads one code from captionPosition starting at offset syncObject, adding one byte at a
        /// time up to four bytes in big-endian order. After each byte it checks the code-space
        /// ranges that expect that many bytes. For example, bytes 0x81 0x40 give c = 0x81 and then
        /// 0x8140. It returns the code and sets nextTimer to the number of bytes consumed.
        /// </summary>
        internal int SelectCommand(byte[] captionPosition, int syncObject, out int nextTimer)
        {
            int c, i;
            // Never reads beyond the end of the array, so fewer than four bytes may be examined
            // near the end.
            int next_size = Math.Min(captionPosition.Length - syncObject, 4);
            c = 0;
            for (i = 0; i < next_size; ++i)
            {
                c = (c << 8) | (int)captionPosition[i + syncObject];
                for (int j = 0; j < processXmlFile.Count; j++)
                {
                    if (processXmlFile[j].CleanActivator == i + 1)
                    {
                        if (c >= processXmlFile[j].ChangeConfig && c <= processXmlFile[j].ListAspect)
                        {
                            nextTimer = i + 1;
                            return c;
                        }
                    }
                }
            }
            // When no code-space range matches, it returns 0 and reports one byte consumed, so
            // callers still move forward.
            nextTimer = 1;
            return 0;
        }

        /// <summary>
        /// Binary-searches the sorted entries for the entry whose inclusive range
        /// ChangeConfig..ToggleControl holds the code, then returns one mapped value. It returns -1
        /// for multi-value entries, and -1 when neither this layout nor the fallback chain covers
        /// the code.
        /// </summary>
        internal int AddTeltanex(int captionPosition)
        {
            int first = 0;
            int last = cleanStub.Count - 1;
            while (first <= last)
            {
                int pos = (first + last) >> 1;
                if (captionPosition < cleanStub[pos].ChangeConfig)
                {
                    last = pos - 1;
                    continue;
                }
                if (captionPosition > cleanStub[pos].ToggleControl)
                {
                    first = pos + 1;
                    continue;
                }
                // r is the offset into the entry plus its start target. For range entries r is the
                // result itself, and for array entries it is an index into the pool.
                int r = captionPosition - cleanStub[pos].ChangeConfig + cleanStub[pos].PublishFunction;
                if (cleanStub[pos].ConnectEditor == OutlineInfo.nextTimer)
                    return quoteStream[r];
                if (cleanStub[pos].ConnectEditor == OutlineInfo.wrapperCache)
                    return -1;
                return r;
            }
            // Uncovered codes are resolved recursively through the connectEditor chain.
            return connectEditor == null ? -1 : connectEditor.AddTeltanex(captionPosition);
        }

        /// <summary>
        /// Like AddTeltanex, but writes every mapped value into syncObject and returns how many
        /// were written; it returns 0 if nothing covers the code. The caller must size syncObject
        /// for the longest multi-value run.
        /// </summary>
        internal int ShowDrive(int captionPosition, int[] syncObject)
        {
            int first = 0;
            int last = cleanStub.Count - 1;
            while (first <= last)
            {
                int pos = (first + last) >> 1;
                if (captionPosition < cleanStub[pos].ChangeConfig)
                {
                    last = pos - 1;
                    continue;
                }
                if (captionPosition > cleanStub[pos].ToggleControl)
                {
                    first = pos + 1;
                    continue;
                }
                int r = captionPosition - cleanStub[pos].ChangeConfig + cleanStub[pos].PublishFunction;
                if (cleanStub[pos].ConnectEditor == OutlineInfo.nextTimer)
                {
                    syncObject[0] = quoteStream[r];
                    return 1;
                }
                if (cleanStub[pos].ConnectEditor == OutlineInfo.wrapperCache)
                {
                    // For multi-value entries PublishFunction points at a count in the pool, and
                    // the values follow it.
                    int save = cleanStub[pos].PublishFunction;
                    for (int j = 0; j < quoteStream[save]; ++j)
                        syncObject[j] = quoteStream[save + j + 1];
                    return quoteStream[save];
                }
                syncObject[0] = r;
                return 1;
            }
            return connectEditor == null ? 0 : connectEditor.ShowDrive(captionPosition, syncObject);
        }

        /// <summary>
        /// Builds an identity layout named "Identity-H" or "Identity-V", with one code space of
        /// syncObject bytes over 0..0xFFFF and every code mapped to itself.
        /// </summary>
        internal static DomainLayout OpenDockingPane(bool captionPosition, int syncObject)
        {
            DomainLayout result = new DomainLayout() { ToggleControl = "Identity-" + (captionPosition ? "H" : "V"), PublishFunction = captionPosition };
            result.ProcessXmlFile.Add(new DomainConverter((ushort)syncObject, 0, 0xFFFF));
            // The full-width span is split by DisposeTextFile into pieces of at most 0x3FFF before
            // InsertDialog sorts them.
            result.ShowDeployment(0, 0xFFFF, 0);
            result.InsertDialog();
            return result;
        }

        /// <summary>
        /// Parses a CMap-style stream token by token. Each begin/end operator toggles a section
        /// flag and resets the operand stack. Operands are stored as pairs of value and byte
        /// length, and a code-space range or mapping is emitted once enough pairs have collected.
        /// </summary>
        internal static DomainLayout ResolveNetwork(PdfCosStream captionPosition)
        {
            DomainLayout result = new DomainLayout();
            result.PublishFunction = true;
            // Token buffer; tokens longer than 0x4000 bytes cannot be held.
            byte[] buffer = new byte[0x4000];

            bool encodingRanges = false;
            bool recodingRanges = false;
            bool singleRanges = false;
            var decodedStream = captionPosition.DecodedStream as PdfBlockStream;

            int size;
            int position = 0;
            ushort[] stack = new ushort[128];
            // GroupSet splits the decoded stream into tokens, reporting each token's length and
            // its ReferenceProvider group.
            var blockStream = new GroupSet(decodedStream);
            ReferenceProvider group = ReferenceProvider.generatorInstance;
            while (true)
            {
                size = blockStream.CleanStub(buffer, out group);
                // Parsing stops on a negative size or when the group comes back as
                // generatorInstance.
                if (size < 0 || group == ReferenceProvider.generatorInstance)
                    break;
                // The token text is compared with operator names, while operands are still read
                // from the raw bytes in buffer.
                string op = Encoding.UTF8.GetString(buffer, 0, size).Trim();
                switch (op)
                {
                    case "begincodespacerange":
                        singleRanges = true;
                        position = 0;
                        break;
                    case "endcodespacerange":
                        singleRanges = false;
                        break;
                    case "begincidchar":
                        encodingRanges = true;
                        position = 0;
                        break;
                    case "begincidrange":
                        recodingRanges = true;
                        position = 0;
                        break;
                    case "endcidchar":
                        encodingRanges = false;
                        break;
                    case "endcidrange":
                        recodingRanges = false;
                        break;
                    default:
                        if (singleRanges)
                        {
                            // Code-space bounds are taken as raw bytes. After two tokens (position
                            // 4) the range is added with the low token's byte count, its value and
                            // the high value.
                            stack[position++] = ChangeContext(buffer, size);
                            stack[position++] = (ushort)size;
                            if (position == 4)
                            {
                                result.ProcessXmlFile.Add(new DomainConverter(stack[1], stack[0], stack[2]));
                                position = 0;
                            }
                        }
                        else if (encodingRanges || recodingRanges)
                        {
                            // handlerLength tokens are read as raw big-endian bytes, and all other
                            // tokens as decimal digits.
                            if (@group == ReferenceProvider.handlerLength)
                                stack[position++] = ChangeContext(buffer, size);
                            else
                                stack[position++] = (ushort)SaveTextFile(buffer, size);
                            // Only slots 0, 2 and 4 (the values) are used for mappings; the stored
                            // lengths are ignored.
                            stack[position++] = (ushort)size;
                            if (position == 4)
                            {
                                if (encodingRanges)
                                {
                                    // A cidchar pair maps the single code stack[0] to stack[2].
                                    result.DisposeTextFile(stack[0], stack[0], OutlineInfo.captionPosition, stack[2]);
                                    position = 0;
                                }
                                else if (!recodingRanges)
                                    position = 0;
                            }
                            // A cidrange triple maps stack[0]..stack[2] starting at stack[4].
                            if (position == 6)
                            {
                                if (recodingRanges)
                                    result.DisposeTextFile(stack[0], stack[2], OutlineInfo.syncObject, stack[4]);
                                position = 0;
                            }
                        }
                        break;
                }
            }
            // Sorting and merging must run here, or the binary searches would fail on the unsorted
            // entries.
            result.InsertDialog();
            return result;
        }

        /// <summary>
        /// Reads one token from the stream into syncObject, skipping leading spaces, LF, CR and
        /// tabs, and stopping at the next delimiter, at end of stream or when the buffer is full.
        /// It returns the token length, which is 0 if only delimiters remained.
        /// </summary>
        private static int DisconnectFunction(Stream captionPosition, byte[] syncObject)
        {
            int size = 0;
            int value = 0;
            bool hasValueInCurrentPosition = false;
            while (size < syncObject.Length)
            {
                value = captionPosition.ReadByte();
                if (value == -1)
                    break;
                if (value == (int)(' ') || value == (int)('\n') ||
                    value == (int)('\r') || value == (int)(9))
                {
                    // delimiter
                    // end of token
                    if (!hasValueInCurrentPosition)
                        continue;
                    break;
                }
                syncObject[size++] = (byte)value;
                hasValueInCurrentPosition = true;
            }
            return size;
        }

        /// <summary>
        /// Reads a 1- or 2-byte token as a big-endian number, for example 0x81 0x40 → 0x8140; any
        /// other length gives 0.
        /// </summary>
        private static ushort ChangeContext(byte[] captionPosition, int syncObject)
        {
            ushort result = (ushort)0;
            if (syncObject == 1)
                result = (ushort)captionPosition[0];
            else if (syncObject == 2)
                result = (ushort)((256 * captionPosition[0]) + captionPosition[1]);
            return result;
        }

        /// <summary>
        /// Reads ASCII decimal digits from right to left. For example, "123" gives 3·1 + 2·10 +
        /// 1·100 = 123; each byte has '0' subtracted without any further check.
        /// </summary>
        private static int SaveTextFile(byte[] captionPosition, int syncObject)
        {
            int result = 0;
            int base10 = 1;
            for (int i = syncObject - 1; i >= 0; --i)
            {
                result += ((int)captionPosition[i] - 0x30) * base10;
                base10 *= 10;
            }
            return result;
        }

        /// <summary>
        /// Returns the built-in layout for a predefined encoding name given with its leading slash.
        /// Several names share one builder, such as both 90ms-RKSJ variants and both UniJIS
        /// UCS2-H/UTF16-H.
        /// </summary>
        internal static DomainLayout SelectAssistant(string captionPosition)
        {
            DomainLayout result = null;
            switch (captionPosition)
            {
                case "/Adobe-CNS1-UCS2":
                    result = SelectVector();
                    break;
                case "/Adobe-GB1-UCS2":
                    result = DisconnectAspect();
                    break;
                case "/Adobe-Japan1-UCS2":
                case "/Adobe-Japan2-UCS2":
                    result = FreeProcess();
                    break;
                case "/Adobe-Korea1-UCS2":
                    result = DeployEditor();
                    break;
                case "/83pv-RKSJ-H":
                    result = LoadCommand();
                    break;
                case "/90ms-RKSJ-H":
                case "/90ms-RKSJ-V":
                    result = TogglePlugin();
                    break;
                case "/90msp-RKSJ-H":
                    result = Attach();
                    break;
                case "/UniCNS-UCS2-H":
                    result = ToggleTemplate();
                    break;
                case "/UniCNS-UTF16-H":
                    result = ReduceDrive();
                    break;
                case "/UniGB-UCS2-H":
                    result = BatchBuildForm();
                    break;
                case "/UniGB-UCS2-V":
                    result = ToggleGroup();
                    break;
                case "/UniGB-UTF16-H":
                    result = PrintMemory();
                    break;
                case "/GBK-EUC-H":
                case "/GBKp-EUC-H":
                    result = RegisterWindow();
                    break;
                case "/GBK2K-H":
                case "/GBK2K-V":
                    result = ResolveGroup();
                    break;
                case "/ETen-B5-H":
                    result = ProcessStream();
                    break;
                case "/ETen-B5-V":
                    result = DisableProject();
                    break;
                case "/UniJIS-UCS2-H":
                    result = ListMenuItem();
                    break;
                case "/UniJIS-UCS2-V":
                    result = ChangeMenuItem();
                    break;
                case "/UniJIS-UCS2-HW-H":
                    result = FindAddin();
                    break;
                case "/UniJIS-UTF16-H":
                    result = ListMenuItem();
                    break;
                case "/KSC-EUC-H":
                    result = HideRegistry();
                    break;
                case "/KSCms-UHC-H":
                    result = DetachPlugin();
                    break;
                case "/KSCpc-EUC-H":
                    result = FormatBuilder();
                    break;
                case "/UniKS-UTF16-H":
                    result = PublishRegistry();
                    break;
                case "/UniKS-UCS2-H":
                    result = AttachDockingPane();
                    break;
                default:
                    // Any name not listed is rejected instead of falling back to a default layout.
                    throw new NotSupportedException("Encoding " + captionPosition + " is not supported");
            }
            return result;
        }
    }
}
