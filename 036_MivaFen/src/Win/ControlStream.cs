/*
 * Builds and queries a mapping from input codes to values. It keeps three pieces of state:
 * byte-width ranges for cutting codes out of a byte buffer, FileSet ranges that each map a run of
 * codes to consecutive values, and a shared ushort table used by table-backed and multi-value
 * ranges. The identity builder and the stream parser both add ranges through ProcessTeltanex and
 * finish with PrintOutline, which sorts and compacts the ranges. DisableEditor reads the next code
 * from bytes using the byte-width ranges. PrintToolbar or DisposeAddin then binary-search the
 * FileSet ranges for that code, falling back to the ControlStream held in ExtractOutline when no
 * local range covers it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Win
{
    internal partial class ControlStream
    {
        /// <summary>
        /// Name of the map; ResolveSelection stores "Identity-H" or "Identity-V" here.
        /// </summary>
        string activeMessage;

        /// <summary>
        /// Fallback map: PrintToolbar and DisposeAddin recurse into it when no local range covers a
        /// code, so a chain of maps is searched in order.
        /// </summary>
        ControlStream nextReason;

#pragma warning disable 0649
        /// <summary>
        /// Exposed as ConnectToolbox; ResolveSelection sets it from its argument and DisconnectIcon
        /// always sets it to true.
        /// </summary>
        bool activeLock;
#pragma warning restore 0649

        /// <summary>
        /// Byte-width ranges read by DisableEditor; each entry pairs a byte count (CheckPath) with
        /// inclusive bounds GeneratePane..RemoveFunction.
        /// </summary>
        List<OutlineSite> caption;

        /// <summary>
        /// Code ranges. GeneratePane is the first code, RemoveFunction the span (last minus first),
        /// FindFunction is compared as the last code, ConnectToolbox is the value or table index of
        /// the first code, and ExtractOutline is the kind of mapping.
        /// </summary>
        List<FileSet> colorAvailable;

        /// <summary>
        /// Shared value table: table-kind ranges index it by offset, and MenuManager.caption ranges
        /// point at a count followed by that many values.
        /// </summary>
        List<ushort> @lock;


        internal ControlStream()
        {
            caption = new List<OutlineSite>();
            colorAvailable = new List<FileSet>();
            @lock = new List<ushort>();
        }

        internal string FindFunction
        {
            get { return activeMessage; }
            set { activeMessage = value; }
        }
        internal ControlStream ExtractOutline
        {
            get { return nextReason; }
            set { nextReason = value; }
        }
        internal bool ConnectToolbox
        {
            get { return activeLock; }
            set { activeLock = value; }
        }
        internal List<OutlineSite> DisconnectControl
        {
            get { return caption; }
        }
        internal List<FileSet> TestProcess
        {
            get { return colorAvailable; }
        }
        internal List<ushort> ExitStub
        {
            get { return @lock; }
        }

        /// <summary>
        /// Appends one value to the shared table and reports success. The cap of 0x10000 entries
        /// keeps every index representable as a ushort, which is the type ConnectToolbox stores.
        /// </summary>
        bool ViewFunction(ushort activeMessage)
        {
            if (@lock.Count >= 0x10000)
                return false;

            @lock.Add(activeMessage);

            return true;
        }

        /// <summary>
        /// Adds a range from first to last code inclusive, with the given kind and starting value;
        /// it does nothing when first &gt; last. The ushort casts below cannot wrap, because a span
        /// above 0x3fff means first+0x3fff is below last.
        /// </summary>
        internal void ProcessTeltanex(ushort activeMessage, ushort nextReason, MenuManager activeLock, ushort caption)
        {
            if (activeMessage > nextReason)
                return;

            if ((nextReason - activeMessage) > 0x3fff)
            {
                // The second half starts at first+0x3fff with its value advanced by the same
                // amount, so code minus value stays constant. For 0..0xFFFF this yields 0..0x3FFF,
                // 0x3FFF..0x7FFE, 0x7FFE..0xBFFD, 0xBFFD..0xFFFC and 0xFFFC..0xFFFF, each starting
                // at a value equal to its first code.
                ProcessTeltanex(activeMessage, (ushort)(activeMessage + 0x3fff), activeLock, caption);
                ProcessTeltanex((ushort)(activeMessage + 0x3fff), nextReason, activeLock, (ushort)(caption + 0x3fff));
                return;
            }

            FileSet a = new FileSet();
            a.GeneratePane = activeMessage;
            a.RemoveFunction = (ushort)(nextReason - activeMessage);
            a.ExtractOutline = activeLock;
            a.ConnectToolbox = caption;
            colorAvailable.Add(a);
        }
        internal void UpdateBitmap(ushort activeMessage, ushort nextReason, ushort activeLock)
        {
            // A single code (first == last) gets kind MenuManager.activeMessage; anything wider
            // gets MenuManager.nextReason.
            ProcessTeltanex(activeMessage, nextReason, ((nextReason - activeMessage) == 0) ? MenuManager.activeMessage : MenuManager.nextReason, activeLock);
        }

        /// <summary>
        /// Compacts the sorted ranges in place: a is the index of the last kept entry and i scans
        /// forward. Each entry is either copied to ++a or folded into entry a. Lists of zero or one
        /// entry return unchanged.
        /// </summary>
        internal void PrintOutline()
        {
            if (colorAvailable.Count <= 1)
                return;

            // The merge steps below and the binary searches in PrintToolbar and DisposeAddin
            // assume this sort leaves the entries in ascending code order.
            colorAvailable.Sort(FileSet.DisconnectControl);

            int a = 0;
            FileSet c = colorAvailable[a];

            int i = 1;
            FileSet b = colorAvailable[i];

            for (; i < colorAvailable.Count; ++i)
            {
                if (b.ExtractOutline == MenuManager.caption)
                {
                    colorAvailable[++a] = colorAvailable[i];
                    continue;
                }

                // Only ranges whose codes touch (previous last code + 1 == next first code) can be
                // merged; if there is a gap, the entry is kept separate.
                if (colorAvailable[a].FindFunction + 1 != colorAvailable[i].GeneratePane)
                {
                    colorAvailable[++a] = colorAvailable[i];
                    continue;
                }

                // Checks whether the values also continue: previous start value + its span + 1
                // must equal the next start value. Example: 0x20..0x22 starting at value 5,
                // followed by 0x23 with value 8 (5+2+1), fits one range 0x20..0x23 starting at 5.
                if ((colorAvailable[a].FindFunction - colorAvailable[a].GeneratePane + colorAvailable[a].ConnectToolbox + 1) == colorAvailable[i].ConnectToolbox)
                {
                    if ((colorAvailable[a].ExtractOutline == MenuManager.activeMessage) || (colorAvailable[a].ExtractOutline == MenuManager.nextReason))
                    {
                        // Merged ranges must stay within the 0x3fff span that ProcessTeltanex
                        // enforces, so length still fits the split rule.
                        if ((colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane) <= 0x3fff)
                        {
                            // The previous entry becomes a span kind covering both ranges; its
                            // first code and start value are unchanged.
                            colorAvailable[a].ExtractOutline = MenuManager.nextReason;
                            colorAvailable[a].RemoveFunction = (ushort)(colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane);
                            continue;
                        }
                    }

                    // A table-backed entry can absorb a following single code. It appends that
                    // code's value to the shared table and widens its span, unless the table is
                    // full.
                    if (colorAvailable[a].ExtractOutline == MenuManager.activeLock)
                    {
                        if (colorAvailable[i].ExtractOutline == MenuManager.activeMessage)
                        {
                            if ((colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane) <= 0x3fff)
                            {
                                if (!ViewFunction(colorAvailable[i].ConnectToolbox))
                                {
                                    colorAvailable[++a] = colorAvailable[i];
                                    continue;
                                }
                                else
                                {
                                    colorAvailable[a].RemoveFunction = (ushort)(colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane);
                                    continue;
                                }
                            }
                        }
                    }

                    // Both branches keep the entry as its own range; a table-backed entry is not
                    // merged with a following span.
                    if ((colorAvailable[a].ExtractOutline == MenuManager.activeLock) && (colorAvailable[i].ExtractOutline == MenuManager.nextReason))
                    {
                        colorAvailable[++a] = colorAvailable[i];
                        continue;
                    }
                    colorAvailable[++a] = colorAvailable[i];
                    continue;
                }

                // Adjacent single codes whose values do not continue. Both values are pushed to
                // the shared table; the non-short-circuit | runs both ViewFunction calls even when
                // the first returns false.
                if ((colorAvailable[a].ExtractOutline == MenuManager.activeMessage) && (colorAvailable[i].ExtractOutline == MenuManager.activeMessage))
                {
                    int count = @lock.Count;

                    bool addedEntries = ViewFunction(colorAvailable[a].ConnectToolbox) | ViewFunction(colorAvailable[i].ConnectToolbox);

                    if (addedEntries)
                    {
                        colorAvailable[++a] = colorAvailable[i];
                        continue;
                    }
                    else
                    {
                        colorAvailable[a].ExtractOutline = MenuManager.activeLock;
                        colorAvailable[a].RemoveFunction = (ushort)(colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane);
                        // The index is set two entries back from the current end of the shared
                        // table.
                        colorAvailable[a].ConnectToolbox = (ushort)(@lock.Count - 2);
                    }
                    continue;
                }

                // Adjacent codes with non-continuing values, where the previous entry is
                // table-backed and the next is a single code.
                if (colorAvailable[a].ExtractOutline == MenuManager.activeLock)
                {
                    if (colorAvailable[i].ExtractOutline == MenuManager.activeMessage)
                    {
                        if ((colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane) <= 0x3fff)
                        {
                            if (ViewFunction(colorAvailable[i].ConnectToolbox))
                            {
                                colorAvailable[++a] = colorAvailable[i];
                                continue;
                            }
                            else
                            {
                                colorAvailable[a].RemoveFunction = (ushort)(colorAvailable[i].FindFunction - colorAvailable[a].GeneratePane);
                                continue;
                            }
                        }
                    }
                }

                // Default: the entry is kept as its own range.
                colorAvailable[++a] = colorAvailable[i];
            }
        }

        /// <summary>
        /// Builds a big-endian value one byte at a time from offset nextReason, up to 4 bytes.
        /// After each byte it checks the entries whose byte count equals the bytes read so far.
        /// Example: bytes 0x81 0x40 with a 2-byte range 0x8140..0x9FFC give no 1-byte match for
        /// 0x81, then match 0x8140, returning it with length 2.
        /// </summary>
        internal int DisableEditor(byte[] activeMessage, int nextReason, out int activeLock)
        {
            int value = 0;

            int maxByte = Math.Min(activeMessage.Length - nextReason, 4);

            for (int length = 0; length < maxByte; ++length)
            {
                value = (value << 8) | activeMessage[length + nextReason];

                for (int index = 0; index < caption.Count; ++index)
                {
                    if (caption[index].CheckPath == (length + 1))
                    {
                        if (value >= caption[index].GeneratePane)
                        {
                            if (value <= caption[index].RemoveFunction)
                            {
                                activeLock = length + 1;

                                return value;
                            }
                        }
                    }
                }
            }

            // No match, or no bytes left at the offset: the length reported is 1 and the value 0.
            activeLock = 1;

            return 0;
        }

        /// <summary>
        /// Binary search for the range containing the code. Offset k = code - first code + start
        /// value; for a range 0x20..0x7E starting at 1, code 0x41 gives 0x41-0x20+1 = 34.
        /// Table-backed ranges return the table entry at k, MenuManager.caption ranges return -1,
        /// and others return k.
        /// </summary>
        internal int PrintToolbar(int activeMessage)
        {
            int i = 0;
            int j = colorAvailable.Count - 1;

            while (i <= j)
            {
                int m = (i + j) >> 1;

                if (activeMessage < colorAvailable[m].GeneratePane)
                {
                    j = m - 1;
                    continue;
                }

                if (activeMessage > colorAvailable[m].FindFunction)
                {
                    i = m + 1;
                    continue;
                }

                int k = activeMessage - colorAvailable[m].GeneratePane + colorAvailable[m].ConnectToolbox;

                if (colorAvailable[m].ExtractOutline == MenuManager.activeLock)
                    return @lock[k];

                if (colorAvailable[m].ExtractOutline == MenuManager.caption)
                    return -1;

                return k;
            }

            // Not covered here: defers to the chained map, or returns -1 at the end of the chain.
            if (nextReason != null)
                return nextReason.PrintToolbar(activeMessage);

            return -1;
        }

        /// <summary>
        /// Same search as PrintToolbar, but writes the results into nextReason and returns how many
        /// were written. The result is 0 when no map in the chain covers the code. The caller's
        /// array must hold as many entries as the longest value list.
        /// </summary>
        internal int DisposeAddin(int activeMessage, int[] nextReason)
        {
            int i = 0;
            int j = colorAvailable.Count - 1;

            while (i <= j)
            {
                int m = (i + j) >> 1;

                if (activeMessage < colorAvailable[m].GeneratePane)
                {
                    j = m - 1;
                    continue;
                }

                if (activeMessage > colorAvailable[m].FindFunction)
                {
                    i = m + 1;
                    continue;
                }

                int k = activeMessage - colorAvailable[m].GeneratePane + colorAvailable[m].ConnectToolbox;

                if (colorAvailable[m].ExtractOutline == MenuManager.activeLock)
                {
                    nextReason[0] = @lock[k];
                    return (1);
                }

                if (colorAvailable[m].ExtractOutline == MenuManager.caption)
                {
                    // ConnectToolbox holds the table index of a count, followed by that many
                    // values. Example: table entries 2, 40, 41 at r fill nextReason with 40 and 41
                    // and return 2.
                    int r = colorAvailable[m].ConnectToolbox;
                    int q = 0;
                    while (q < @lock[r])
                    {
                        nextReason[q] = @lock[r + q + 1];
                        ++q;
                    }
                    return (@lock[r]);
                }

                nextReason[0] = k;

                return (1);
            }

            if (this.nextReason != null)
                return this.nextReason.DisposeAddin(activeMessage, nextReason);

            return 0;
        }

        /// <summary>
        /// Identity map: one byte-width range of nextReason bytes covering 0..0xFFFF, with every
        /// code mapped to itself.
        /// </summary>
        internal static ControlStream ResolveSelection(bool activeMessage, int nextReason)
        {
            ControlStream a = new ControlStream();

            a.FindFunction = ("Identity" + ((activeMessage == true) ? "-V" : "-H"));

            a.ConnectToolbox = activeMessage;

            // Added with the byte count from nextReason and the bounds 0 and ushort.MaxValue.
            a.DisconnectControl.Add(new OutlineSite((ushort)nextReason, 0, ushort.MaxValue));

            // 0..0xFFFF is split by ProcessTeltanex into 0x3fff-wide pieces, which PrintOutline
            // then merges back where it can.
            a.UpdateBitmap(0, ushort.MaxValue, 0);

            a.PrintOutline();

            return a;
        }

        /// <summary>
        /// Parses the decoded stream token by token. Each begin/end marker toggles a flag and
        /// resets startColumn. Inside a block, tokens are collected into d as value/length pairs
        /// (values at even indices, byte lengths at odd ones) until there are enough for one entry.
        /// </summary>
        internal static ControlStream DisconnectIcon(PdfCosStream activeMessage)
        {
            ControlStream a = new ControlStream();

            a.ConnectToolbox = true;

            // Token buffer; f.TestProcess writes one token into it and returns its length.
            byte[] b = new byte[0x4000];

            bool isInCIDRange = false;
            bool isInCIDNotdefRange = false;
            bool isInCodeSpaceRange = false;
            PdfBlockStream pdfStream = activeMessage.DecodedStream as PdfBlockStream;
            bool streamEnd = false;

            int stringLength = 0;
            int startColumn = 0;
            ushort[] d = new ushort[128];

            ConfigTable f = new ConfigTable(pdfStream);
            AssemblyEditor tokenType = AssemblyEditor.pathMap;

            while (!streamEnd)
            {
                stringLength = f.TestProcess(b, out tokenType);

                // A negative length or a token of type AssemblyEditor.pathMap ends parsing.
                if ((stringLength < 0) || (tokenType == AssemblyEditor.pathMap))
                {
                    streamEnd = true;
                    break;
                }

                string c = Encoding.UTF8.GetString(b, 0, stringLength).Trim();

                if (c == "begincidrange")
                {
                    isInCIDRange = true;
                    startColumn = 0;
                    continue;
                }

                if (c == "endcidrange")
                {
                    isInCIDRange = false;
                    continue;
                }

                if (c == "begincidchar")
                {
                    isInCodeSpaceRange = true;
                    startColumn = 0;
                    continue;
                }

                if (c == "begincodespacerange")
                {
                    isInCIDNotdefRange = true;
                    startColumn = 0;
                    continue;
                }

                if (c == "endcidchar")
                {
                    isInCodeSpaceRange = false;
                    continue;
                }

                if (c == "endcodespacerange")
                {
                    isInCIDNotdefRange = false;
                    continue;
                }

                if (isInCIDRange)
                {
                    // Inside begincidrange, tokens are decoded with AttachForm. Every two tokens
                    // add an OutlineSite built from the first token's byte length and the two
                    // values.
                    d[startColumn++] = AttachForm(b, stringLength);

                    d[startColumn++] = (ushort)stringLength;

                    if (startColumn == 4)
                    {
                        a.DisconnectControl.Add(new OutlineSite(d[1], d[0], d[2]));
                        startColumn = 0;
                    }

                    continue;
                }

                if (isInCodeSpaceRange || isInCIDNotdefRange)
                {
                    // Tokens of type AssemblyEditor.previousColor are decoded as raw bytes; any
                    // other token is decoded as a decimal number.
                    d[startColumn++] = ((tokenType == AssemblyEditor.previousColor) ? AttachForm(b, stringLength) : (ushort)SaveSolution(b, stringLength));
                    d[startColumn++] = (ushort)stringLength;

                    if (startColumn == 4)
                    {
                        // Inside begincidchar, two tokens (code, then value) become a single-code
                        // mapping.
                        if (isInCodeSpaceRange)
                        {
                            a.ProcessTeltanex(d[0], d[0], MenuManager.activeMessage, d[2]);
                            startColumn = 0;
                        }
                        else if (!isInCIDNotdefRange)
                        {
                            startColumn = 0;
                        }
                    }

                    // Inside begincodespacerange, three tokens (first code, last code, start
                    // value) become a span, which ProcessTeltanex splits if it is wider than
                    // 0x3fff.
                    if (startColumn == 6)
                    {
                        if (isInCIDNotdefRange)
                        {
                            a.ProcessTeltanex(d[0], d[2], MenuManager.nextReason, d[4]);
                        }

                        startColumn = 0;
                        continue;
                    }
                }
                continue;
            }

            // Sorts and compacts before any lookup, since the searches need ordered ranges.
            a.PrintOutline();

            return a;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from the stream into the buffer. Leading space, CR,
        /// LF and tab bytes are skipped. The first such byte after the token ends it, as does end
        /// of stream or a full buffer. Returns the bytes stored, which is 0 if the stream ends
        /// first.
        /// </summary>
        private static int ListMethod(Stream activeMessage, byte[] nextReason)
        {
            int i = 0;
            int j = 0;
            bool k = false;

            while (i < nextReason.Length)
            {
                j = activeMessage.ReadByte();

                if (j == -1)
                    break;

                if ((j == 32) || (j == 0xd) || (j == 0xa) || (j == 0x9))
                {
                    if (k)
                        break;
                    else
                        continue;
                }

                nextReason[i++] = (byte)j;
                k = true;
            }

            return i;
        }

        /// <summary>
        /// Reads a 1- or 2-byte token as big-endian, so bytes 0x01 0x20 give 0x0120; any other
        /// length gives 0.
        /// </summary>
        private static ushort AttachForm(byte[] activeMessage, int nextReason)
        {
            ushort a = 0;
            if (nextReason == 1)
                a = activeMessage[0];
            else if (nextReason == 2)
                a = (ushort)((256) * activeMessage[0] + activeMessage[1]);
            return a;
        }

        /// <summary>
        /// Parses ASCII decimal digits from the last byte backwards: "307" gives 7*1 + 0*10 + 3*100
        /// = 307. The ushort cast at the call site truncates results above 65535.
        /// </summary>
        private static int SaveSolution(byte[] activeMessage, int nextReason)
        {
            int a = 0;
            int b = 1;

            for (int i = nextReason - 1; i >= 0; --i)
            {
                a += ((activeMessage[i] - '0') * b);
                b *= 10;
            }
            return a;
        }

        /// <summary>
        /// Returns a predefined map by comparing the name with strings from
        /// ImageEditor.HideConnection. Some names share one builder, and any other name throws
        /// NotSupportedException containing the name.
        /// </summary>
        internal static ControlStream InsertTemplate(string activeMessage)
        {
            ControlStream a = null;

            if (activeMessage == ImageEditor.HideConnection(541887))
                a = AttachSolution();
            else if (activeMessage == ImageEditor.HideConnection(541630))
                a = OrderConnection();
            else if (activeMessage == ImageEditor.HideConnection(541661) || activeMessage == ImageEditor.HideConnection(541951))
                a = ChangeAddin();
            else if (activeMessage == ImageEditor.HideConnection(541988))
                a = BatchBuildAction();
            else if (activeMessage == ImageEditor.HideConnection(542025))
                a = DeleteDeployment();
            else if (activeMessage == ImageEditor.HideConnection(542050) || activeMessage == ImageEditor.HideConnection(542075))
                a = LoadImage();
            else if (activeMessage == ImageEditor.HideConnection(542150))
                a = OpenPackage();
            else if (activeMessage == ImageEditor.HideConnection(71245))
                a = IncreaseReference();
            else if (activeMessage == ImageEditor.HideConnection(541920))
                a = UpdateAddin();
            else if (activeMessage == ImageEditor.HideConnection(71274))
                a = QuoteAssembly();
            else if (activeMessage == ImageEditor.HideConnection(542177))
                a = ReplaceServer();
            else if (activeMessage == ImageEditor.HideConnection(542204))
                a = ListActivity();
            else if (activeMessage == ImageEditor.HideConnection(542375) || activeMessage == ImageEditor.HideConnection(542291))
                a = PublishMenu();
            else if (activeMessage == ImageEditor.HideConnection(542398) || activeMessage == ImageEditor.HideConnection(542415))
                a = AllocateResource();
            else if (activeMessage == ImageEditor.HideConnection(542312))
                a = ChangeToolbox();
            else if (activeMessage == ImageEditor.HideConnection(542333))
                a = CloneDeployment();
            else if (activeMessage == ImageEditor.HideConnection(71158) || activeMessage == ImageEditor.HideConnection(71187))
                a = SaveXmlFile();
            else if (activeMessage == ImageEditor.HideConnection(542233))
                a = EnableMenu();
            else if (activeMessage == ImageEditor.HideConnection(542432))
                a = ReplaceResource();
            else if (activeMessage == ImageEditor.HideConnection(542100))
                a = SearchBuilder();
            else if (activeMessage == ImageEditor.HideConnection(542354))
                a = SearchRegistry();
            else if (activeMessage == ImageEditor.HideConnection(542125))
                a = UnregisterGroup();
            else if (activeMessage == ImageEditor.HideConnection(542262))
                a = DeleteTemplate();
            else if (activeMessage == ImageEditor.HideConnection(71218))
                a = UpdateProject();
            else
                throw new NotSupportedException("CMap Operator" + activeMessage + "is not supported.");

            return a;
        }
    };
};
