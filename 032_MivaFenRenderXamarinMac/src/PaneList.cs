/*
 * Builds and queries a table that turns byte sequences from a font stream into numeric codes, and
 * those codes into decoded values. A table comes either from LoadToUnicodeCMap as one full-range
 * table, from LoadType1ToUnicodeCMap by tokenizing a font stream, or from the factory that
 * FromEncoding picks by name. Ranges are added with AddCIDRange, then Sort must run so the binary
 * searches in DecodeCode work and adjacent entries can be merged. ScanForEncoding reads the code's
 * byte length from the cidrange list. When no entry matches, DecodeCode defers to the table held
 * in Differences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class PaneList
    {
        /// <summary>
        /// Widest span, end minus start, that one mapping entry may hold. AddCIDRange splits wider
        /// ranges, and Sort refuses any merge that would go past it.
        /// </summary>
        private const int CHUNK_SIZE = 16383;

        string encoding;
        /// <summary>
        /// Fallback table. Both DecodeCode overloads call into it when no entry of their own
        /// matches, so tables can be chained.
        /// </summary>
        PaneList differences;
        bool vertVaries;
        /// <summary>
        /// Byte-length ranges that ScanForEncoding matches against. They say how many bytes make up
        /// one code.
        /// </summary>
        List<ActivityQueue> cidrange;
        /// <summary>
        /// Range entries that DecodeCode binary-searches by start code. They are valid for
        /// searching only after Sort.
        /// </summary>
        List<SolutionHelper> mapping;
        /// <summary>
        /// Shared value pool. Entries of kind containerCount index into it one value per code. For
        /// currentAddress entries it holds a count followed by that many values.
        /// </summary>
        List<ushort> mappings;

        internal PaneList()
        {
            this.cidrange = new List<ActivityQueue>();
            this.mapping = new List<SolutionHelper>();
            this.mappings = new List<ushort>();
        }

        internal string BaseEncoding
        {
            get
            {
                return this.encoding;
            }
            set
            {
                this.encoding = value;
            }
        }

        internal PaneList Differences
        {
            get
            {
                return this.differences;
            }
            set
            {
                this.differences = value;
            }
        }

        internal bool VertVarying
        {
            get
            {
                return this.vertVaries;
            }
            set
            {
                this.vertVaries = value;
            }
        }

        internal List<ActivityQueue> Cidrange
        {
            get
            {
                return this.cidrange;
            }
        }

        internal List<SolutionHelper> Mapping
        {
            get
            {
                return this.mapping;
            }
        }

        internal List<ushort> Mappings
        {
            get
            {
                return this.mappings;
            }
        }

        /// <summary>
        /// Caps the pool at 65536 values, so any index stored in an entry's ushort ToggleFile still
        /// fits. It returns false instead of adding once the cap is reached.
        /// </summary>
        private bool AddMapping(ushort mapping)
        {
            if (this.mappings.Count >= 65536)
            {
                return false;
            }
            this.mappings.Add(mapping);
            return true;
        }

        /// <summary>
        /// Adds one range entry whose width is end minus start, with cidOffset as the value of its
        /// first code. Reversed bounds are ignored.
        /// </summary>
        internal void AddCIDRange(ushort srcCode, ushort dstCode, PartitionResolver kind, ushort cidOffset)
        {
            if (srcCode > dstCode)
            {
                return;
            }
            // Too-wide ranges are cut into pieces. For example, 0..40000 becomes 0..16383 at
            // cidOffset, then 16383..40000 at cidOffset+16383, which is split again the same way.
            if (dstCode - srcCode > CHUNK_SIZE)
            {
                this.AddCIDRange(srcCode, (ushort)(srcCode + CHUNK_SIZE), kind, cidOffset);
                this.AddCIDRange((ushort)(srcCode + CHUNK_SIZE), dstCode, kind, (ushort)(cidOffset + CHUNK_SIZE));
                return;
            }
            SolutionHelper solutionHelper = new SolutionHelper();
            solutionHelper.ProcessSymbol = srcCode;
            solutionHelper.DisposeMenuItem = (ushort)(dstCode - srcCode);
            solutionHelper.EnablePage = kind;
            solutionHelper.ToggleFile = cidOffset;
            this.mapping.Add(solutionHelper);
        }

        internal void AddCIDRange(ushort srcCode, ushort dstCode, ushort cidOffset)
        {
            // A single-code range gets messageCache and a wider one gets fontList, matching the
            // kinds Sort knows how to merge.
            PartitionResolver kind = (dstCode - srcCode != 0 ? PartitionResolver.fontList : PartitionResolver.messageCache);
            this.AddCIDRange(srcCode, dstCode, kind, cidOffset);
        }

        /// <summary>
        /// Sorts the entries with SolutionHelper.AddDockingPane, then walks them once and folds
        /// each neighbour into the entry at write index num when they can be merged. Otherwise the
        /// neighbour is moved down to the next write slot.
        /// </summary>
        internal void Sort()
        {
            if (this.mapping.Count <= 1)
            {
                return;
            }
            this.mapping.Sort(new Comparison<SolutionHelper>(SolutionHelper.AddDockingPane));
            int num = 0;
            for (int i = 1; i < this.mapping.Count; i++)
            {
                SolutionHelper current = this.mapping[num];
                SolutionHelper next = this.mapping[i];
                // Width the merged entry would have, from current's start to next's end.
                int span = next.ConnectFunction - current.ProcessSymbol;
                // Entries of kind currentAddress point at a counted run in the pool, so they are
                // never folded into a neighbour.
                if (next.EnablePage == PartitionResolver.currentAddress)
                {
                    this.mapping[++num] = next;
                }
                else if (current.ConnectFunction + 1 != next.ProcessSymbol)
                {
                    this.mapping[++num] = next;
                }
                else if (current.ConnectFunction - current.ProcessSymbol + current.ToggleFile + 1 == next.ToggleFile)
                {
                    if ((current.EnablePage == PartitionResolver.messageCache || current.EnablePage == PartitionResolver.fontList) &&
                        span <= CHUNK_SIZE)
                    {
                        // Becomes one linear range. In the example above current turns into
                        // 10..13, so DecodeCode(13) returns 13-10+50 = 53.
                        current.EnablePage = PartitionResolver.fontList;
                        current.DisposeMenuItem = (ushort)span;
                    }
                    else if (current.EnablePage == PartitionResolver.containerCount &&
                        next.EnablePage == PartitionResolver.messageCache &&
                        span <= CHUNK_SIZE)
                    {
                        // A pooled entry grows by one code when next's value is appended to the
                        // pool right after its earlier values.
                        if (this.AddMapping(next.ToggleFile))
                        {
                            current.DisposeMenuItem = (ushort)span;
                        }
                        else
                        {
                            this.mapping[++num] = next;
                        }
                    }
                    else
                    {
                        this.mapping[++num] = next;
                    }
                }
                else if (current.EnablePage == PartitionResolver.messageCache &&
                    next.EnablePage == PartitionResolver.messageCache)
                {
                    // The non-short-circuit & makes both AddMapping calls run even when the first
                    // one fails.
                    if (this.AddMapping(current.ToggleFile) & this.AddMapping(next.ToggleFile))
                    {
                        // Two adjacent single codes with unrelated values become one pooled entry.
                        // For example, 0x41 with 100 and 0x42 with 7 append 100 and 7. ToggleFile
                        // then points at 100, so DecodeCode(0x42) reads the following slot and
                        // returns 7.
                        current.EnablePage = PartitionResolver.containerCount;
                        current.DisposeMenuItem = (ushort)span;
                        current.ToggleFile = (ushort)(this.mappings.Count - 2);
                    }
                    else
                    {
                        // If the pool is full, the two codes stay as separate entries.
                        this.mapping[++num] = next;
                    }
                }
                else if (current.EnablePage == PartitionResolver.containerCount &&
                    next.EnablePage == PartitionResolver.messageCache &&
                    span <= CHUNK_SIZE)
                {
                    if (this.AddMapping(next.ToggleFile))
                    {
                        current.DisposeMenuItem = (ushort)span;
                    }
                    else
                    {
                        this.mapping[++num] = next;
                    }
                }
                else
                {
                    this.mapping[++num] = next;
                }
            }
        }

        /// <summary>
        /// Reads up to four bytes from position i as one big-endian number, growing it one byte at
        /// a time. After each byte it checks whether a cidrange entry of that byte count contains
        /// the value. For example, bytes 0x01 0x23 are first tried as 0x01 against one-byte ranges,
        /// then as 0x0123 against two-byte ranges.
        /// </summary>
        internal int ScanForEncoding(byte[] s, int i, out int nbytes)
        {
            int num = 0;
            int count = System.Math.Min(s.Length - i, 4);
            for (int j = 0; j < count; j++)
            {
                num = num << 8 | s[j + i];
                for (int num1 = 0; num1 < this.cidrange.Count; num1++)
                {
                    if (this.cidrange[num1].InsertDialog == j + 1 &&
                        num >= this.cidrange[num1].ProcessSymbol &&
                        num <= this.cidrange[num1].DisposeMenuItem)
                    {
                        nbytes = j + 1;
                        return num;
                    }
                }
            }
            // With no match, it reports a one-byte step and code 0, so callers still move forward.
            nbytes = 1;
            return 0;
        }

        /// <summary>
        /// Binary search over the sorted entries. On a hit the code's position in the entry is
        /// added to ToggleFile, and the result depends on the kind. containerCount reads the pool
        /// at that index, currentAddress gives -1, and any other kind returns the sum itself. For
        /// example, start 0x20 with ToggleFile 1 maps 0x41 to 0x41-0x20+1 = 34.
        /// </summary>
        internal int DecodeCode(int srcCode)
        {
            int num = 0;
            int num1 = this.mapping.Count - 1;
            while (num <= num1)
            {
                int num2 = num + num1 >> 1;
                if (srcCode < this.mapping[num2].ProcessSymbol)
                {
                    num1 = num2 - 1;
                }
                else if (srcCode <= this.mapping[num2].ConnectFunction)
                {
                    int mapping = srcCode - this.mapping[num2].ProcessSymbol + this.mapping[num2].ToggleFile;
                    if (this.mapping[num2].EnablePage == PartitionResolver.containerCount)
                    {
                        if (mapping < 0 || mapping >= this.mappings.Count)
                        {
                            return -1;
                        }
                        return this.mappings[mapping];
                    }
                    if (this.mapping[num2].EnablePage == PartitionResolver.currentAddress)
                    {
                        return -1;
                    }
                    return mapping;
                }
                else
                {
                    num = num2 + 1;
                }
            }
            // Searched only after this table has no matching entry, so its own entries take
            // precedence.
            if (this.differences != null)
            {
                return this.differences.DecodeCode(srcCode);
            }
            return -1;
        }

        /// <summary>
        /// Same search as the single-value overload, but results go into decoded and the count
        /// written is returned, with 0 for a miss or no room. Only currentAddress entries can give
        /// more than one value.
        /// </summary>
        internal int DecodeCode(int srcCode, int[] decoded)
        {
            int num;
            int num1;
            int num2 = 0;
            int num3 = this.mapping.Count - 1;
            while (num2 <= num3)
            {
                int num4 = num2 + num3 >> 1;
                if (srcCode < this.mapping[num4].ProcessSymbol)
                {
                    num3 = num4 - 1;
                }
                else if (srcCode <= this.mapping[num4].ConnectFunction)
                {
                    num = srcCode - this.mapping[num4].ProcessSymbol + this.mapping[num4].ToggleFile;
                    if (this.mapping[num4].EnablePage == PartitionResolver.containerCount)
                    {
                        if (num < 0 || num >= this.mappings.Count || decoded.Length < 1)
                        {
                            return 0;
                        }
                        decoded[0] = this.mappings[num];
                        return 1;
                    }
                    if (this.mapping[num4].EnablePage != PartitionResolver.currentAddress)
                    {
                        if (decoded.Length < 1)
                        {
                            return 0;
                        }
                        decoded[0] = num;
                        return 1;
                    }
                    // For currentAddress, ToggleFile indexes a count in the pool. The values
                    // follow it.
                    num1 = this.mapping[num4].ToggleFile;
                    if (num1 >= this.mappings.Count)
                    {
                        return 0;
                    }
                    // Copies at most the stored count, the caller's array length and the values
                    // left in the pool. For example, the pool run 2, 40, 41 writes 40 and 41 and
                    // returns 2.
                    int count = System.Math.Min((int)this.mappings[num1], System.Math.Min(decoded.Length, this.mappings.Count - num1 - 1));
                    for (int i = 0; i < count; i++)
                    {
                        decoded[i] = this.mappings[num1 + i + 1];
                    }
                    return count;
                }
                else
                {
                    num2 = num4 + 1;
                }
            }
            if (this.differences != null)
            {
                return this.differences.DecodeCode(srcCode, decoded);
            }
            return 0;
        }

        /// <summary>
        /// Builds a table that passes codes through unchanged. One byte-length range of type bytes
        /// covers 0..65535, and one range maps 0..65535 onto itself from offset 0. AddCIDRange cuts
        /// that range into chunks before Sort runs.
        /// </summary>
        internal static PaneList LoadToUnicodeCMap(bool vertical, int type)
        {
            PaneList paneList = new PaneList();
            string str = TreeNodeProvider.ShowComponent(144);
            // Vertical selects a different second string for BaseEncoding. The flag is also stored
            // in VertVarying.
            string str1 = (!vertical ? TreeNodeProvider.ShowComponent(163) : TreeNodeProvider.ShowComponent(166));
            paneList.BaseEncoding = str + str1;
            paneList.VertVarying = vertical;
            paneList.Cidrange.Add(new ActivityQueue((ushort)type, 0, 65535));
            paneList.AddCIDRange(0, 65535, 0);
            paneList.Sort();
            return paneList;
        }

        /// <summary>
        /// Tokenizes the decoded font stream and uses marker tokens to switch between three kinds
        /// of block. Inside a block, each data token is stored in numArray1 as a pair: its value
        /// followed by its byte length. Blocks add byte-length ranges, single-code mappings or
        /// range mappings, and the table is sorted at the end.
        /// </summary>
        internal static PaneList LoadType1ToUnicodeCMap(PdfCosStream fontFile)
        {
            PaneList paneList = new PaneList();
            paneList.VertVarying = true;
            // Token buffer that DetachStub fills. Its returned length is what gets decoded and
            // converted below.
            byte[] numArray = new byte[16384];
            bool flag = false;
            bool flag1 = false;
            bool flag2 = false;
            PdfBlockStream blockStream = (object)fontFile.DecodedStream as PdfBlockStream;
            bool flag3 = false;
            int num = 0;
            int num1 = 0;
            ushort[] numArray1 = new ushort[128];
            EmulatorSite tokenizer = new EmulatorSite(blockStream);
            StoreTable tokenType = StoreTable.uriDisposed;
            while (!flag3)
            {
                // Reading stops on a negative length or on the uriDisposed token type.
                num = tokenizer.DetachStub(numArray, out tokenType);
                if (num < 0 || tokenType == StoreTable.uriDisposed)
                {
                    flag3 = true;
                    break;
                }
                string str = Encoding.UTF8.GetString(numArray, 0, num).Trim();
                // Each marker that opens a block sets its flag and clears numArray1. Closing
                // markers only clear the flag.
                if (str == TreeNodeProvider.ShowComponent(169))
                {
                    flag2 = true;
                    num1 = 0;
                }
                else if (str == TreeNodeProvider.ShowComponent(208))
                {
                    flag2 = false;
                }
                else if (str == TreeNodeProvider.ShowComponent(243))
                {
                    flag = true;
                    num1 = 0;
                }
                else if (str == TreeNodeProvider.ShowComponent(268))
                {
                    flag1 = true;
                    num1 = 0;
                }
                else if (str == TreeNodeProvider.ShowComponent(295))
                {
                    flag = false;
                }
                else if (str == TreeNodeProvider.ShowComponent(316))
                {
                    flag1 = false;
                }
                else if (flag2)
                {
                    // Every two tokens in this block add one byte-length range. The first token's
                    // byte length comes first, then the two token values.
                    numArray1[num1++] = PaneList.BytesToUShortHigh(numArray, num);
                    numArray1[num1++] = (ushort)num;
                    if (num1 == 4)
                    {
                        paneList.Cidrange.Add(new ActivityQueue(numArray1[1], numArray1[0], numArray1[2]));
                        num1 = 0;
                    }
                }
                else if (flag | flag1)
                {
                    // Tokens of type pathCache are read as one or two raw big-endian bytes. Other
                    // token types are read as decimal text.
                    if (tokenType == StoreTable.pathCache)
                    {
                        numArray1[num1++] = PaneList.BytesToUShortHigh(numArray, num);
                    }
                    else
                    {
                        numArray1[num1++] = (ushort)PaneList.BytesToUInt(numArray, num);
                    }
                    numArray1[num1++] = (ushort)num;
                    if (num1 == 4)
                    {
                        if (flag)
                        {
                            // A pair of tokens maps one source code to one value as a single-code
                            // entry.
                            paneList.AddCIDRange(numArray1[0], numArray1[0], PartitionResolver.messageCache, numArray1[2]);
                            num1 = 0;
                        }
                        else if (!flag1)
                        {
                            num1 = 0;
                        }
                    }
                    if (num1 == 6)
                    {
                        if (flag1)
                        {
                            // Three tokens give low code, high code and starting value for a
                            // linear range.
                            paneList.AddCIDRange(numArray1[0], numArray1[2], PartitionResolver.fontList, numArray1[4]);
                        }
                        num1 = 0;
                    }
                }
            }
            paneList.Sort();
            return paneList;
        }

        /// <summary>
        /// Returns the length of one token read from the stream into out_token. Leading space, tab,
        /// CR and LF bytes are skipped. Reading stops at the first such byte after the token, at
        /// end of stream or when the buffer is full.
        /// </summary>
        private static int Read(Stream stream, byte[] out_token)
        {
            int num = 0;
            int num1 = 0;
            bool flag = false;
            while (num < out_token.Length)
            {
                num1 = stream.ReadByte();
                if (num1 == -1)
                {
                    break;
                }
                if (num1 != 32 && num1 != 10 && num1 != 13 && num1 != 9)
                {
                    out_token[num++] = (byte)num1;
                    flag = true;
                }
                else if (flag)
                {
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Takes one or two bytes big-endian, so 0x12 0x34 gives 0x1234 = 4660. Any other length
        /// gives 0.
        /// </summary>
        private static ushort BytesToUShortHigh(byte[] s, int nbytes)
        {
            ushort num = 0;
            if (nbytes == 1)
            {
                num = s[0];
            }
            else if (nbytes == 2)
            {
                num = (ushort)((int)s[0] * 256 + (int)s[1]);
            }
            return num;
        }

        /// <summary>
        /// Reads each byte as an ASCII digit, from the last byte with a growing power of ten. For
        /// example, 3 0 5 gives 5 + 0*10 + 3*100 = 305.
        /// </summary>
        private static int BytesToUInt(byte[] s, int nbytes)
        {
            int num = 0;
            int num1 = 1;
            for (int i = nbytes - 1; i >= 0; i--)
            {
                num = num + ((int)s[i] - 48) * num1;
                num1 = num1 * 10;
            }
            return num;
        }

        /// <summary>
        /// Chooses a factory by comparing name with a fixed list of strings. Several names lead to
        /// the same factory, and a name with no match throws NotSupportedException with the name in
        /// the message.
        /// </summary>
        internal static PaneList FromEncoding(string name)
        {
            PaneList paneList = null;
            if (name == TreeNodeProvider.ShowComponent(339))
            {
                paneList = PaneList.PublishTreeNode();
            }
            else if (name == TreeNodeProvider.ShowComponent(372))
            {
                paneList = PaneList.CopyXmlFile();
            }
            else if (name == TreeNodeProvider.ShowComponent(403) ||
                name == TreeNodeProvider.ShowComponent(440))
            {
                paneList = PaneList.SortContext();
            }
            else if (name == TreeNodeProvider.ShowComponent(477))
            {
                paneList = PaneList.OpenBookmark();
            }
            else if (name == TreeNodeProvider.ShowComponent(514))
            {
                paneList = PaneList.ListPlugin();
            }
            else if (name == TreeNodeProvider.ShowComponent(539) ||
                name == TreeNodeProvider.ShowComponent(564))
            {
                paneList = PaneList.JoinAssembly();
            }
            else if (name == TreeNodeProvider.ShowComponent(589))
            {
                paneList = PaneList.UncheckBookmark();
            }
            else if (name == TreeNodeProvider.ShowComponent(616))
            {
                paneList = PaneList.ToggleTextFile();
            }
            else if (name == TreeNodeProvider.ShowComponent(645))
            {
                paneList = PaneList.FreeComponent();
            }
            else if (name == TreeNodeProvider.ShowComponent(676))
            {
                paneList = PaneList.SortDisk();
            }
            else if (name == TreeNodeProvider.ShowComponent(703))
            {
                paneList = PaneList.ClearView();
            }
            else if (name == TreeNodeProvider.ShowComponent(730))
            {
                paneList = PaneList.CheckIcon();
            }
            else if (name == TreeNodeProvider.ShowComponent(759) ||
                name == TreeNodeProvider.ShowComponent(780))
            {
                paneList = PaneList.AttachDialog();
            }
            else if (name == TreeNodeProvider.ShowComponent(803) ||
                name == TreeNodeProvider.ShowComponent(820))
            {
                paneList = PaneList.DisableResource();
            }
            else if (name == TreeNodeProvider.ShowComponent(837))
            {
                paneList = PaneList.ListConnection();
            }
            else if (name == TreeNodeProvider.ShowComponent(858))
            {
                paneList = PaneList.EnableFunction();
            }
            else if (name == TreeNodeProvider.ShowComponent(879))
            {
                paneList = PaneList.AllocateComponent();
            }
            else if (name == TreeNodeProvider.ShowComponent(908))
            {
                paneList = PaneList.ExitMenuItem();
            }
            else if (name == TreeNodeProvider.ShowComponent(937))
            {
                paneList = PaneList.EditTeltanex();
            }
            else if (name == TreeNodeProvider.ShowComponent(972))
            {
                paneList = PaneList.AllocateComponent();
            }
            else if (name == TreeNodeProvider.ShowComponent(1003))
            {
                paneList = PaneList.CloseGroup();
            }
            else if (name == TreeNodeProvider.ShowComponent(1028))
            {
                paneList = PaneList.RemoveEditor();
            }
            else if (name == TreeNodeProvider.ShowComponent(1049))
            {
                paneList = PaneList.ViewDockingPane();
            }
            else if (name == TreeNodeProvider.ShowComponent(1074))
            {
                paneList = PaneList.LoadTemplate();
            }
            else if (name == TreeNodeProvider.ShowComponent(1103))
            {
                paneList = PaneList.JoinBitmap();
            }
            else
            {
                throw new NotSupportedException(TreeNodeProvider.ShowComponent(1130) + name + TreeNodeProvider.ShowComponent(1149));
            }
            return paneList;
        }
    }
}
