/*
 * Maps multi-byte character codes to numeric values, either parsed from a PDF stream or built for
 * a fixed byte width. Code-space ranges decide how many input bytes form one code in
 * AllocateResource. Range mappings then turn that code into one or more values through
 * AllocateReference or EnableMemory, which binary-search the mappings and fall back to the parent
 * instance when nothing matches. Mappings are added with PrintActivity or TestStub and must pass
 * through ToggleForm, which sorts and merges them, before any lookup. Merged entries may keep
 * their values in the shared ushort table. NavigateConnection parses a stream into an instance,
 * BatchBuildTemplate builds one covering every 16-bit code, and ReduceMenu picks a predefined
 * instance by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal partial class MenuItemAttribute
    {
        private string name;
        /// <summary>
        /// Fallback instance that both lookups delegate to when no local mapping contains the code;
        /// the chain ends at null.
        /// </summary>
        private MenuItemAttribute parent;
        private bool flag;
        /// <summary>
        /// Each entry carries a byte count and an inclusive low/high key bound; AllocateResource
        /// scans them in list order and accepts the first that fits.
        /// </summary>
        private List<ConfigHelper> codeSpaceRanges;
        /// <summary>
        /// Range entries: low code, span (high minus low), kind and start value or table index.
        /// They must be sorted by ToggleForm before the binary searches run.
        /// </summary>
        private List<BitmapSettings> mappings;
        /// <summary>
        /// Shared table used by currentCategory entries (offset from ProcessLine) and by urlHandle
        /// entries (a count followed by that many values). ListDatabase caps it at 65536 items, so
        /// every index fits in the ushort ProcessLine.
        /// </summary>
        private List<ushort> values;

        internal MenuItemAttribute()
        {
            codeSpaceRanges = new List<ConfigHelper>();
            mappings = new List<BitmapSettings>();
            values = new List<ushort>();
        }

        internal string PrintServer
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

        internal MenuItemAttribute ConnectActivity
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

        internal bool ProcessLine
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy; both factory methods add code-space ranges to
        /// it directly.
        /// </summary>
        internal List<ConfigHelper> BuildActivity
        {
            get
            {
                return codeSpaceRanges;
            }
        }

        internal List<BitmapSettings> DisconnectCommand
        {
            get
            {
                return mappings;
            }
        }

        internal List<ushort> DisconnectPlugin
        {
            get
            {
                return values;
            }
        }

        /// <summary>
        /// Appends to the value table and reports false once 65536 entries exist, leaving the table
        /// unchanged; callers use false to keep an entry unmerged.
        /// </summary>
        private bool ListDatabase(ushort value)
        {
            if ((values.Count >= 65536))
            {
                return false;
            }

            values.Add(value);

            return true;
        }

        /// <summary>
        /// Stores the inclusive range low..high with a start value. Reversed bounds add nothing,
        /// and wide ranges are split recursively so that no stored span exceeds 16383.
        /// </summary>
        internal void PrintActivity(ushort low, ushort high, MethodHelper type, ushort startValue)
        {
            if ((low > high))
            {
                return;
            }

            // Example: low 0, high 20000, start 5 stores 0..16383 with start 5, then recurses on
            // 16383..20000 with start 16388. Additions are cast to ushort and wrap on overflow.
            if (((high - low) > 16383))
            {
                PrintActivity(low, (ushort)(low + 16383), type, startValue);
                PrintActivity((ushort)(low + 16383), high, type, (ushort)(startValue + 16383));

                return;
            }

            BitmapSettings item = new BitmapSettings();
            item.PrintDockingPane = low;
            // The span is stored rather than the end, so a single code has span 0.
            item.ChangeNode = (ushort)(high - low);
            item.ConnectActivity = type;
            item.ProcessLine = startValue;

            mappings.Add(item);
        }

        /// <summary>
        /// Chooses the kind from the width: queryHeader for a multi-code range, addressInstance
        /// when low equals high, then stores it through PrintActivity.
        /// </summary>
        internal void TestStub(ushort lowValue, ushort highValue, ushort startValue)
        {
            ushort low = lowValue;
            ushort high = highValue;
            MethodHelper methodHelper = ((highValue - lowValue) != 0) ? MethodHelper.queryHeader : MethodHelper.addressInstance;

            PrintActivity(low, high, methodHelper, startValue);
        }

        /// <summary>
        /// Sorts the mappings, then compacts them in place. destIndex marks the last kept entry and
        /// each later entry is either folded into it or copied to the next slot. Entries with
        /// nothing to merge are left as they are.
        /// </summary>
        internal void ToggleForm()
        {
            if ((mappings.Count <= 1))
            {
                return;
            }

            // The merge only compares neighbours and both lookups binary-search, so this ordering
            // is required first.
            mappings.Sort(BitmapSettings.BuildActivity);

            int destIndex = 0;
            int index = 1;
            BitmapSettings item = mappings[index];

            // An entry can only be folded into the previous kept one when it starts exactly one
            // code after that entry's end; otherwise it is kept separately.
            for (; index < mappings.Count; index++)
            {
                // urlHandle entries point at a count-prefixed block in the table and are never
                // merged.
                if ((mappings[index].ConnectActivity == MethodHelper.urlHandle))
                {
                    mappings[++destIndex] = mappings[index];
                }
                else if (((mappings[destIndex].PrintServer + 1) == mappings[index].PrintDockingPane))
                {
                    // Checks that values continue. Example: kept entry 10..12 with start 100 gives
                    // (12-10)+100+1 = 103, so an entry at 13 with start 103 continues it.
                    if ((((mappings[destIndex].PrintServer - mappings[destIndex].PrintDockingPane) + mappings[destIndex].ProcessLine + 1) == mappings[index].ProcessLine))
                    {
                        if (((mappings[destIndex].ConnectActivity == MethodHelper.addressInstance) || (mappings[destIndex].ConnectActivity == MethodHelper.queryHeader)))
                        {
                            // Folding direct-offset entries yields one queryHeader range, but only
                            // while the combined span stays within 16383.
                            if (((mappings[index].PrintServer - mappings[destIndex].PrintDockingPane) <= 16383))
                            {
                                mappings[destIndex].ConnectActivity = MethodHelper.queryHeader;
                                mappings[destIndex].ChangeNode = (ushort)(mappings[index].PrintServer - mappings[destIndex].PrintDockingPane);

                                continue;
                            }
                        }

                        if ((mappings[destIndex].ConnectActivity == MethodHelper.currentCategory))
                        {
                            if ((mappings[index].ConnectActivity == MethodHelper.addressInstance))
                            {
                                if (((mappings[index].PrintServer - mappings[destIndex].PrintDockingPane) <= 16383))
                                {
                                    // The continuing value is appended to the table so the
                                    // table-backed range grows by one code; a full table keeps the
                                    // entry separate instead.
                                    bool added = ListDatabase(mappings[index].ProcessLine);

                                    if (added)
                                    {
                                        mappings[destIndex].ChangeNode = (ushort)(mappings[index].PrintServer - mappings[destIndex].PrintDockingPane);
                                        continue;
                                    }
                                    else
                                    {
                                        mappings[++destIndex] = mappings[index];

                                        continue;
                                    }
                                }
                            }
                        }

                        if ((mappings[destIndex].ConnectActivity == MethodHelper.currentCategory))
                        {
                            if ((mappings[index].ConnectActivity == MethodHelper.queryHeader))
                            {
                                // A multi-code direct range after a table-backed entry is kept as
                                // its own entry.
                                mappings[++destIndex] = mappings[index];

                                continue;
                            }
                        }

                        mappings[++destIndex] = mappings[index];
                    }
                    else
                    {
                        if ((mappings[destIndex].ConnectActivity == MethodHelper.addressInstance))
                        {
                            if ((mappings[index].ConnectActivity == MethodHelper.addressInstance))
                            {
                                // Two adjacent single codes whose values do not continue become
                                // one table-backed entry, with both values appended to the table.
                                int added0 = ListDatabase(mappings[destIndex].ProcessLine) ? 1 : 0;
                                int added1 = ListDatabase(mappings[index].ProcessLine) ? 1 : 0;

                                if (((added0 & added1) != 0))
                                {
                                    mappings[destIndex].ConnectActivity = MethodHelper.currentCategory;
                                    mappings[destIndex].ChangeNode = (ushort)(mappings[index].PrintServer - mappings[destIndex].PrintDockingPane);
                                    // Points at the first of the two values just appended.
                                    // Example: table empty, values 70 and 90 appended, Count 2,
                                    // ProcessLine 0; the low code gives values[0]=70 and the next
                                    // code gives values[1]=90.
                                    mappings[destIndex].ProcessLine = (ushort)(values.Count - 2);

                                    continue;
                                }
                                else
                                {
                                    // If either append failed, the current entry is kept
                                    // separately.
                                    mappings[++destIndex] = mappings[index];

                                    continue;
                                }
                            }
                        }

                        if ((mappings[destIndex].ConnectActivity == MethodHelper.currentCategory))
                        {
                            if ((mappings[index].ConnectActivity == MethodHelper.addressInstance))
                            {
                                // A further single code extends an existing table-backed entry
                                // while the total span stays within 16383.
                                if (((mappings[index].PrintServer - mappings[destIndex].PrintDockingPane) <= 16383))
                                {
                                    if (ListDatabase(mappings[index].ProcessLine))
                                    {
                                        mappings[destIndex].ChangeNode = (ushort)(mappings[index].PrintServer - mappings[destIndex].PrintDockingPane);

                                        continue;
                                    }
                                    else
                                    {
                                        mappings[++destIndex] = mappings[index];

                                        continue;
                                    }
                                }
                            }
                        }

                        mappings[++destIndex] = mappings[index];
                    }
                }
                else
                {
                    mappings[++destIndex] = mappings[index];
                }
            }
        }

        /// <summary>
        /// Reads a code of up to four bytes big-endian from offset. After each byte it tests the
        /// code-space ranges whose byte count equals the bytes read so far, and returns the first
        /// key that falls inside one, with its byte count in length.
        /// </summary>
        internal int AllocateResource(byte[] data, int offset, out int length)
        {
            int key = 0;

            int count;
            // Fewer bytes are tried near the end of data; an offset at or past the end reads
            // nothing.
            int maxLength = Math.Min((data.Length - offset), 4);

            for (int index = 0; (index < maxLength); index++)
            {
                // Example: bytes 0x01 0x23 give key 1 after one byte; with only a two-byte range
                // covering 0..65535 the second byte gives 0x0123 = 291 and length 2.
                key = (key << 8 | data[(index + offset)]);

                for (count = 0; (count < codeSpaceRanges.Count); count++)
                {
                    if ((codeSpaceRanges[count].JoinPlugin == (index + 1)))
                    {
                        if ((key >= codeSpaceRanges[count].PrintDockingPane))
                        {
                            if ((key <= codeSpaceRanges[count].ChangeNode))
                            {
                                length = (index + 1);

                                return key;
                            }
                        }
                    }
                }
            }

            // No range matched: the caller advances by one byte and gets key 0.
            length = 1;

            return 0;
        }

        /// <summary>
        /// Returns the single value for a code by binary search over the sorted, non-overlapping
        /// mappings, where PrintServer is compared as each range's last code.
        /// </summary>
        internal int AllocateReference(int code)
        {
            int low = 0;

            int high = mappings.Count - 1;
            while ((low <= high))
            {
                int mid = ((low + high) >> 1);

                if ((code < mappings[mid].PrintDockingPane))
                {
                    high = (mid - 1);
                }
                else if ((code > mappings[mid].PrintServer))
                {
                    low = (mid + 1);
                }
                else
                {
                    // Offset within the range plus the start. Example: range 100..105 with start
                    // 50 maps code 103 to 53; for table-backed entries this sum is an index into
                    // values.
                    int value = ((code - mappings[mid].PrintDockingPane) + mappings[mid].ProcessLine);

                    if ((mappings[mid].ConnectActivity == MethodHelper.currentCategory))
                    {
                        return values[value];
                    }
                    else if ((mappings[mid].ConnectActivity == MethodHelper.urlHandle))
                    {
                        // urlHandle entries hold several values, which this single-value lookup
                        // cannot return.
                        return -1;
                    }
                    else
                    {
                        return value;
                    }
                }
            }

            // Not found locally: the parent decides, and with no parent the result is -1.
            if ((parent != null))
            {
                return parent.AllocateReference(code);
            }

            return -1;
        }

        /// <summary>
        /// Like AllocateReference, but writes the values into result and returns how many were
        /// written. It returns 0 when neither this instance nor any parent maps the code, and
        /// result must have room for the largest block.
        /// </summary>
        internal int EnableMemory(int code, int[] result)
        {
            int index;
            int value;
            var low = 0;

            var high = (mappings.Count - 1);

            while ((low <= high))
            {
                int mid = ((low + high) >> 1);

                if ((code < mappings[mid].PrintDockingPane))
                {
                    high = (mid - 1);
                }
                else if ((code > mappings[mid].PrintServer))
                {
                    low = (mid + 1);
                }
                else
                {
                    value = ((code - mappings[mid].PrintDockingPane) + mappings[mid].ProcessLine);

                    if ((mappings[mid].ConnectActivity == MethodHelper.currentCategory))
                    {
                        result[0] = values[value];
                        return 1;
                    }
                    else if ((mappings[mid].ConnectActivity == MethodHelper.urlHandle))
                    {
                        // values[count] holds the number of values, which follow it. Example: 2,
                        // 40, 41 at count fills result[0]=40 and result[1]=41 and returns 2.
                        int count = mappings[mid].ProcessLine;

                        for (index = 0; (index < values[count]); index++)
                        {
                            result[index] = values[((count + index) + 1)];
                        }

                        return values[count];
                    }
                    else
                    {
                        result[0] = value;

                        return 1;
                    }
                }
            }

            if ((parent != null))
            {
                return parent.EnableMemory(code, result);
            }

            return 0;
        }

        /// <summary>
        /// Builds an instance where every byteCount-wide code from 0 to 65535 maps to itself.
        /// </summary>
        internal static MenuItemAttribute BatchBuildTemplate(bool flag, int byteCount)
        {
            MenuItemAttribute writer = new MenuItemAttribute();

            // The name is joined from two looked-up strings, and the second part is chosen by
            // flag.
            writer.PrintServer = FileCollection.DetachQueue(618660) + (!flag ? FileCollection.DetachQueue(127597) : FileCollection.DetachQueue(80837));

            writer.ProcessLine = flag;

            // One code-space range of byteCount bytes over 0..65535, so AllocateResource always
            // consumes byteCount bytes when they are available.
            writer.BuildActivity.Add(new ConfigHelper((ushort)byteCount, 0, 65535));

            // Identity mapping: start 0, split into chunks by PrintActivity, then sorted and
            // compacted so the lookups can search it.
            writer.TestStub(0, 65535, 0);
            writer.ToggleForm();

            return writer;
        }

        /// <summary>
        /// Parses the decoded stream token by token. Marker lines switch between a code-space
        /// section and two mapping sections, and each completed group of tokens becomes a
        /// code-space range or a mapping. The result is sorted and merged before it is returned.
        /// </summary>
        internal static MenuItemAttribute NavigateConnection(PdfCosStream stream)
        {
            MenuItemAttribute writer = new MenuItemAttribute();
            writer.ProcessLine = true;

            // Each token is read into this buffer, so its length bounds a single token.
            byte[] buffer = new byte[16384];

            bool exclusive = false;
            bool inclusive = false;
            bool cmap = false;

            PdfBlockStream pdfBlockStream = stream.DecodedStream as PdfBlockStream;

            bool done = false;
            int length = 0;
            int token = 0;
            // Holds alternating entries for the tokens of the current group: the parsed value,
            // then the token's byte length. token counts the filled slots.
            ushort[] mode = new ushort[128];

            MemoryEditor reader = new MemoryEditor(pdfBlockStream);

            DirectorySite tokenType = DirectorySite.pathPosition;

            while ((done == false))
            {
                // A negative length or a pathPosition token type ends parsing.
                length = reader.DisconnectCommand(buffer, out tokenType);

                if ((length < 0))
                {
                    done = true;
                    break;
                }

                if ((tokenType == DirectorySite.pathPosition))
                {
                    done = true;
                    break;
                }

                // Tokens are compared as trimmed UTF-8 text against the section markers.
                string line = Encoding.UTF8.GetString(buffer, 0, length).Trim();

                if ((line == FileCollection.DetachQueue(618679)))
                {
                    cmap = true;
                    // Entering a section resets token so that a partial group from earlier is
                    // discarded.
                    token = 0;
                }
                else if ((line == FileCollection.DetachQueue(618718)))
                {
                    cmap = false;
                }
                else if ((line == FileCollection.DetachQueue(618753)))
                {
                    exclusive = true;
                    token = 0;
                }
                else if ((line == FileCollection.DetachQueue(618778)))
                {
                    inclusive = true;
                    token = 0;
                }
                else if ((line == FileCollection.DetachQueue(618805)))
                {
                    exclusive = false;
                }
                else if ((line == FileCollection.DetachQueue(618826)))
                {
                    inclusive = false;
                }
                else if (cmap == true)
                {
                    // Two tokens (four slots) make one code-space range: the first token's byte
                    // length becomes the byte count, and the two parsed values become low and
                    // high.
                    mode[token++] = ProcessMenu(buffer, length);
                    mode[token++] = (ushort)length;

                    if ((token == 4))
                    {
                        writer.BuildActivity.Add(new ConfigHelper(mode[1], mode[0], mode[2]));
                        token = 0;
                    }
                }
                else if (exclusive || inclusive)
                {
                    if ((tokenType == DirectorySite.currentPropStore))
                    {
                        // currentPropStore tokens are raw 1- or 2-byte codes; any other token is
                        // read as a decimal number.
                        mode[token++] = ProcessMenu(buffer, length);
                    }
                    else
                    {
                        mode[token++] = (ushort)BuildConnection(buffer, length);
                    }

                    mode[token++] = (ushort)length;

                    if ((token == 4))
                    {
                        if (exclusive)
                        {
                            // Two tokens make a single-code mapping: code mode[0] to start value
                            // mode[2].
                            writer.PrintActivity(mode[0], mode[0], MethodHelper.addressInstance, mode[2]);
                            token = 0;
                        }
                        else if ((inclusive == false))
                        {
                            token = 0;
                        }
                    }

                    if ((token == 6))
                    {
                        if ((inclusive == true))
                        {
                            // Three tokens make a range mapping mode[0]..mode[2] with start value
                            // mode[4].
                            writer.PrintActivity(mode[0], mode[2], MethodHelper.queryHeader, mode[4]);
                        }

                        token = 0;
                    }
                }
            }

            // Sorting and merging here lets the binary-search lookups work on the parsed result.
            writer.ToggleForm();

            return writer;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from the stream into buffer. Leading spaces, tabs
        /// and line breaks are skipped, and reading stops at the next such byte, at end of stream
        /// or when the buffer is full. Returns the token length, which is 0 at end of stream.
        /// </summary>
        private static int CloseResource(Stream stream, byte[] buffer)
        {
            int length = 0;

            int value = 0;

            bool ready = false;

            while ((length < buffer.Length))
            {
                value = stream.ReadByte();

                if ((value == -1))
                {
                    break;
                }

                if (((value == (int)' ') || (value == (int)'\n') || (value == (int)'\r') || (value == (int)'\t')))
                {
                    if (ready)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                buffer[length++] = (byte)value;
                ready = true;
            }

            return length;
        }

        /// <summary>
        /// Reads a raw code big-endian: one byte as is, two bytes as high*256+low (0x12 0x34 gives
        /// 4660). Any other length gives 0.
        /// </summary>
        private static ushort ProcessMenu(byte[] data, int length)
        {
            ushort value = 0;
            if ((length == 1))
            {
                value = data[0];
            }
            else if ((length == 2))
            {
                value = (ushort)(((int)data[0] << 8) + data[1]);
            }
            return value;
        }

        /// <summary>
        /// Reads ASCII decimal digits right to left, multiplying each byte's offset from '0' by its
        /// place value. Example: "123" gives 3*1 + 2*10 + 1*100 = 123.
        /// </summary>
        private static int BuildConnection(byte[] data, int length)
        {
            int value = 0;

            int digit = 1;

            for (int index = length - 1; index >= 0; index--)
            {
                value += (((data[index] - (int)'0')) * digit);
                digit *= 10;
            }

            return value;
        }

        /// <summary>
        /// Returns a predefined instance for a recognized name. Some names share one factory, and
        /// any other name throws NotSupportedException with the name embedded in the message.
        /// </summary>
        internal static MenuItemAttribute ReduceMenu(string name)
        {
            MenuItemAttribute value = null;

            if ((name == FileCollection.DetachQueue(618849)))
            {
                value = ReplaceMenuItem();
            }
            else if ((name == FileCollection.DetachQueue(618592)))
            {
                value = LoadImage();
            }
            else if ((name == FileCollection.DetachQueue(618623)) || (name == FileCollection.DetachQueue(618882)))
            {
                value = CheckDatabase();
            }
            else if ((name == FileCollection.DetachQueue(618919)))
            {
                value = OpenStream();
            }
            else if ((name == FileCollection.DetachQueue(618956)))
            {
                value = CheckAssistant();
            }
            else if ((name == FileCollection.DetachQueue(618981)) || (name == FileCollection.DetachQueue(619006)))
            {
                value = QuoteImage();
            }
            else if ((name == FileCollection.DetachQueue(619031)))
            {
                value = ListSelection();
            }
            else if ((name == FileCollection.DetachQueue(68181)))
            {
                value = ToggleXmlFile();
            }
            else if ((name == FileCollection.DetachQueue(619058)))
            {
                value = RegisterCondition();
            }
            else if ((name == FileCollection.DetachQueue(68210)))
            {
                value = CopyToolbar();
            }
            else if ((name == FileCollection.DetachQueue(619089)))
            {
                value = OpenView();
            }
            else if ((name == FileCollection.DetachQueue(619116)))
            {
                value = UnregisterXmlFile();
            }
            else if ((name == FileCollection.DetachQueue(619145)) || (name == FileCollection.DetachQueue(619166)))
            {
                value = RebuildIcon();
            }
            else if ((name == FileCollection.DetachQueue(619189)) || (name == FileCollection.DetachQueue(619206)))
            {
                value = EnablePartition();
            }
            else if ((name == FileCollection.DetachQueue(619223)))
            {
                value = QuoteNode();
            }
            else if ((name == FileCollection.DetachQueue(619244)))
            {
                value = ViewMemory();
            }
            else if ((name == FileCollection.DetachQueue(68094)) || (name == FileCollection.DetachQueue(68123)))
            {
                value = DisposeXmlFile();
            }
            else if ((name == FileCollection.DetachQueue(619265)))
            {
                value = UpdateDisk();
            }
            else if ((name == FileCollection.DetachQueue(619294)))
            {
                value = SortWindow();
            }
            else if ((name == FileCollection.DetachQueue(619329)))
            {
                value = DeleteXmlFile();
            }
            else if ((name == FileCollection.DetachQueue(619354)))
            {
                value = TestAssistant();
            }
            else if ((name == FileCollection.DetachQueue(619375)))
            {
                value = ResolveControl();
            }
            else if ((name == FileCollection.DetachQueue(619400)))
            {
                value = FormatConfig();
            }
            else if ((name == FileCollection.DetachQueue(68154)))
            {
                value = LoadToolbox();
            }
            else
            {
                throw (new NotSupportedException((FileCollection.DetachQueue(619429) + name) + FileCollection.DetachQueue(619448)));
            }

            return value;
        }
    }
}
