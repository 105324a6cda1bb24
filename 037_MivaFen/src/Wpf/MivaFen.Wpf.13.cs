/*
 * Holds font-shaping helpers that work over glyph buffers and OpenType data. ContextSite is a
 * growable bit string written and read most significant bit first. AddinLoader registers a fixed
 * list of feature entries in stages, refuses or special-cases some code points when splitting and
 * joining characters, and stores two per-glyph property bytes that its static tests and
 * PartitionConverter read later. Drive searches backward from the current glyph for a base glyph,
 * keeping its last result in the ActivatorStack between calls, then GenerateActivator writes the
 * anchor offset. The remaining classes read records from a Stream or only hold state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
    /// <summary>
    /// A bit string backed by a byte array that doubles in size as needed. Only the first bitCount
    /// bits are meaningful, and bytes past them stay zero until written.
    /// </summary>
    internal sealed class ContextSite
    {
        /// <summary>
        /// Number of valid bits. The current byte is bitCount &gt;&gt; 3 and the next bit's
        /// position in it is bitCount &amp; 7.
        /// </summary>
        private int bitCount;
        private byte[] buffer;
        /// <summary>
        /// Starting byte size of the buffer. ChangeVector also uses it as the largest bit count it
        /// accepts, which matches the width of an int.
        /// </summary>
        private const int DefaultCapacity = 32;
        internal ContextSite()
        {
            this.bitCount = 0;
            this.buffer = new byte[ContextSite.DefaultCapacity];
        }
        /// <summary>
        /// Returns bit index as 0 or 1. For example, index 10 reads byte 1 and shifts it right by 7
        /// - 2 = 5.
        /// </summary>
        internal int CloseIcon(int index)
        {
            if (index < 0 || index >= this.bitCount)
            {
                throw new IndexOutOfRangeException(GroupAttribute.OrderProcess(29714));
            }
            // Bits are read most significant first within each byte, the same order
            // GenerateTeltanex writes them.
            return ((this.buffer[index >> 3] & 0xFF) >> 7 - (index & 7) & 1);
        }
        internal int JoinMemory()
        {
            return this.bitCount;
        }
        /// <summary>
        /// Number of bytes the valid bits occupy, rounded up. For example, 9 bits give (9 + 7)
        /// &gt;&gt; 3 = 2.
        /// </summary>
        internal int CopyAssistant()
        {
            return this.bitCount + 7 >> 3;
        }
        /// <summary>
        /// Appends one bit, which must be 0 or 1.
        /// </summary>
        internal void GenerateTeltanex(int bit)
        {
            if (bit != 0)
            {
                if (bit != 1)
                {
                    throw new ArgumentOutOfRangeException(GroupAttribute.OrderProcess(29725));
                }
            }
            // At a byte boundary, AppendByte first makes sure a zeroed byte exists, growing the
            // array if needed. Subtracting 8 afterwards undoes its advance, so only one bit is
            // counted. The OR below depends on that byte being zero.
            int offset = this.bitCount & 7;
            if (offset == 0)
            {
                this.AppendByte(0);
                this.bitCount -= 8;
            }
            this.buffer[this.bitCount >> 3] |= (byte)(bit << 7 - offset);
            this.bitCount++;
        }
        /// <summary>
        /// Appends the low count bits of value, most significant first. When the write position is
        /// byte-aligned and at least 8 bits remain, a whole byte is copied at once. Example: value
        /// 0x1A5 with count 9 on an empty buffer writes byte 0xD2, then bit 1, giving 110100101.
        /// </summary>
        internal void ChangeVector(int value, int count)
        {
            if (count < 0 || count > ContextSite.DefaultCapacity)
            {
                throw new ArgumentOutOfRangeException(GroupAttribute.OrderProcess(29732));
            }
            int remaining = count;
            while (remaining > 0)
            {
                if ((this.bitCount & 7) == 0 && remaining >= 8)
                {
                    int nextByte = value >> remaining - 8 & 0xFF;
                    this.AppendByte(nextByte);
                    remaining -= 8;
                }
                else
                {
                    int nextBit = value >> remaining - 1 & 1;
                    this.GenerateTeltanex(nextBit);
                    remaining--;
                }
            }
        }
        /// <summary>
        /// Appends every valid bit of other after this buffer's bits, one bit at a time.
        /// </summary>
        internal void ReduceBuilder(ContextSite other)
        {
            for (int count = other.JoinMemory(), i = 0; i < count; i++)
            {
                this.GenerateTeltanex(other.CloseIcon(i));
            }
        }
        /// <summary>
        /// XORs other's bytes into this buffer in place, over this buffer's own byte length.
        /// Other's array must be at least that long, or the index goes out of range. The bit count
        /// does not change.
        /// </summary>
        internal void InsertXmlFile(ContextSite other)
        {
            for (int length = this.bitCount + 7 >> 3, i = 0; i < length; i++)
            {
                this.buffer[i] ^= other.buffer[i];
            }
        }
        /// <summary>
        /// Renders the valid bits as a string of '0' and '1' characters in stored order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder(this.bitCount);
            for (int i = 0; i < this.bitCount; i++)
            {
                if (this.CloseIcon(i) == 0)
                {
                    text.Append('0');
                }
                else
                {
                    if (this.CloseIcon(i) == 1)
                    {
                        text.Append('1');
                    }
                }
            }
            return text.ToString();
        }
        /// <summary>
        /// Returns the backing array itself, not a copy. Its length can exceed CopyAssistant, and
        /// the extra bytes are padding.
        /// </summary>
        internal byte[] ResolveClient()
        {
            return this.buffer;
        }
        /// <summary>
        /// Writes a whole byte at the current byte index. Callers call this only when bitCount is a
        /// multiple of 8. When the array is full it is doubled, so 32 bytes become 64.
        /// </summary>
        private void AppendByte(int value)
        {
            if (this.bitCount >> 3 == this.buffer.Length)
            {
                byte[] larger = new byte[this.buffer.Length << 1];
                Array.Copy(this.buffer, 0, larger, 0, this.buffer.Length);
                this.buffer = larger;
            }
            this.buffer[this.bitCount >> 3] = (byte)value;
            this.bitCount += 8;
        }
    }
    internal class StoreLoader
    {
        internal ResourceScope addressDisposed;
        internal AssistantSite parentSession;
        public StoreLoader()
        {
        }
    }
    internal class AddinLoader : DomainList
    {
        /// <summary>
        /// Seventeen feature entries, each built from four character codes plus a mask of
        /// AssistantSite flags. ListToolbar registers the first 11 in one stage and the other 6 in
        /// a later stage.
        /// </summary>
        internal static SelectionHelper[] childWrapper = new SelectionHelper[]{new SelectionHelper(PaneContext.CopyAssistant(110, 117, 107, 116), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(97, 107, 104, 110), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(114, 112, 104, 102), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(114, 107, 114, 102), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(112, 114, 101, 102), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(98, 108, 119, 102), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(97, 98, 118, 102), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(104, 97, 108, 102), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(112, 115, 116, 102), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(118, 97, 116, 117), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(99, 106, 99, 116), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(105, 110, 105, 116), AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(112, 114, 101, 115), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(97, 98, 118, 115), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(98, 108, 119, 115), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(112, 115, 116, 115), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog), new SelectionHelper(PaneContext.CopyAssistant(104, 97, 108, 110), AssistantSite.parentSession | AssistantSite.categoryPosition | AssistantSite.addressLength | AssistantSite.parentLog)};
        /// <summary>
        /// Consecutive category numbers 0 to 17. Some are passed to SolutionConverter.CopyAssistant
        /// below to build category masks.
        /// </summary>
        internal const int firstTimer = 0;
        internal const int outputList = 1;
        internal const int syncObjectCache = 2;
        internal const int messageSet = 3;
        internal const int rootOutput = 4;
        internal const int nodeCount = 5;
        internal const int nameInstance = 6;
        internal const int generatorToken = 7;
        internal const int childFilter = 8;
        internal const int uriSet = 9;
        internal const int filterInstance = 10;
        internal const int previousKeywords = 11;
        internal const int nodeList = 12;
        internal const int namesCount = 13;
        internal const int nameMap = 14;
        internal const int fontCollection = 15;
        internal const int idCount = 16;
        internal const int wrapperHeader = 17;
        /// <summary>
        /// Equals the split point of 11 that ListToolbar uses between its two stages.
        /// </summary>
        internal const int reasonSet = 11;
        internal AddinLoader()
        {
            this.versionDisposed = true;
            this.queryCount = true;
            this.windowAvailable = true;
            this.wrapperCollection = true;
            this.dataInstance = false;
            this.parentLog = true;
            this.managerHeader = true;
            this.previousManager = false;
            this.nextPropStore = true;
            this.categoryPosition = OptionsEventArgs.categoryPosition;
            this.parentSession = PartitionScope.addressDisposed;
        }
        /// <summary>
        /// Registers features in stages, and the order of these calls sets stage order. Two entries
        /// come first, each with only the parentLog flag. After AssistantProvider, each of the
        /// first 11 childWrapper entries gets its own stage, closed by SelectConnection(null). The
        /// loop counter i carries over into the second loop, so the entries from index 11 on all go
        /// after EditorCollection.
        /// </summary>
        internal override void ListToolbar(ComponentOptions plan)
        {
            plan.ResolveClient.SelectConnection(new BookmarkList());
            plan.ResolveClient.CloseActivity(PaneContext.CopyAssistant(108, 111, 99, 108), AssistantSite.parentLog, 1);
            plan.ResolveClient.CloseActivity(PaneContext.CopyAssistant(99, 99, 109, 112), AssistantSite.parentLog, 1);
            int i = 0;
            plan.ResolveClient.SelectConnection(new AssistantProvider());
            for (; i < 11; i++)
            {
                plan.ResolveClient.LoadXmlFile(childWrapper[i].SaveStub, childWrapper[i].CloseIcon, 1);
                plan.ResolveClient.SelectConnection(null);
            }
            plan.ResolveClient.SelectConnection(new EditorCollection());
            for (; i < childWrapper.Length; i++)
            {
                plan.ResolveClient.LoadXmlFile(childWrapper[i].SaveStub, childWrapper[i].CloseIcon, 1);
            }
        }
        /// <summary>
        /// Adds one more feature by tag, then a final ServerContext stage.
        /// </summary>
        internal override void ClosePane(ComponentOptions plan)
        {
            plan.ResolveClient.IncreaseProcess(PaneContext.CopyAssistant(108, 105, 103, 97));
            plan.ResolveClient.SelectConnection(new DomainList.ServerContext());
        }
        /// <summary>
        /// Creates a separate EditorEventArgs for each context passed in.
        /// </summary>
        internal override object JoinIcon(ContextInvoker context)
        {
            return new EditorEventArgs(context);
        }
        internal override void TestEditor(ContextInvoker context, ToolboxSet buffer, OtfFont font)
        {
            object data = context.TogglePartition;
            this.FreeServer(context, buffer, font);
        }
        /// <summary>
        /// Splits codePoint into first and second. Both are zeroed first, so they are defined even
        /// when this returns false. Code points 2353, 2524, 2525 and 2964 are always refused.
        /// Anything else is left to DatabaseInvoker.IncreaseProcess.
        /// </summary>
        internal override bool HideForm(IconProvider font, int codePoint, out int first, out int second)
        {
            first = second = 0;
            if (codePoint <= 2524)
            {
                switch (codePoint)
                {
                    case 2353:
                        {
                            return false;
                        }
                    case 2524:
                        {
                            return false;
                        }
                }
            }
            else
            {
                switch (codePoint)
                {
                    case 2525:
                        {
                            return false;
                        }
                    case 2964:
                        {
                            return false;
                        }
                }
            }
            return DatabaseInvoker.IncreaseProcess(font, codePoint, out first, out second);
        }
        /// <summary>
        /// Joins first and second into composed. It returns false when SymbolSite.DeleteToolbar
        /// accepts first's DatabaseInvoker value. The pair 2479 plus 2492 always gives 2527,
        /// without asking the font. Any other pair goes to DatabaseInvoker.SelectConnection.
        /// </summary>
        internal override bool RebuildVector(IconProvider font, int first, int second, out int composed)
        {
            composed = 0;
            if (SymbolSite.DeleteToolbar(DatabaseInvoker.InsertXmlFile(first)))
            {
                return false;
            }
            if (first == 2479 && second == 2492)
            {
                composed = 2527;
                return true;
            }
            return DatabaseInvoker.SelectConnection(font, first, second, out composed);
        }
        /// <summary>
        /// Classifies only the first ToggleAction glyphs. The EnableMenuItem array can be longer
        /// than the count in use.
        /// </summary>
        internal override void ViewOutline(ContextInvoker context, ToolboxSet buffer, OtfFont font)
        {
            int count = buffer.ToggleAction;
            DirectoryAttribute[] glyphs = buffer.EnableMenuItem;
            for (int i = 0; i < count; i++)
            {
                this.ClassifyGlyph(glyphs[i]);
            }
        }
        /// <summary>
        /// Splits a packed property value from OptionsInvoker.PublishMenu. The low 8 bits go to
        /// ListPane and the next 8 to BatchBuildStore. For example, 0x0305 gives ListPane 5 and
        /// BatchBuildStore 3.
        /// </summary>
        private void ClassifyGlyph(DirectoryAttribute glyph)
        {
            int properties = OptionsInvoker.PublishMenu(glyph.LoadXmlFile);
            glyph.ListPane = (byte)(properties & 255);
            glyph.BatchBuildStore = (byte)(properties >> 8);
        }
        /// <summary>
        /// Any glyph for which CleanPlugin is true fails this test. Otherwise the glyph's ListPane
        /// category is turned into a bit mask, which passes if it shares any bit with categoryMask.
        /// </summary>
        internal static bool InsertDockingPane(DirectoryAttribute glyph, int categoryMask)
        {
            if (glyph.CleanPlugin())
            {
                return false;
            }
            return (SolutionConverter.JoinMemory(glyph.ListPane) & categoryMask) != 0;
        }
        /// <summary>
        /// The mask combines categories 6 and 5.
        /// </summary>
        internal static bool EditBuilder(DirectoryAttribute glyph)
        {
            return AddinLoader.InsertDockingPane(glyph, SolutionConverter.CopyAssistant(6) | SolutionConverter.CopyAssistant(5));
        }
        /// <summary>
        /// The mask combines categories 1, 2, 10, 11, 15, 16 and 18. Three of these are named
        /// through the constants above.
        /// </summary>
        internal static bool IncreaseIcon(DirectoryAttribute glyph)
        {
            return AddinLoader.InsertDockingPane(glyph, SolutionConverter.CopyAssistant(1) | SolutionConverter.CopyAssistant(18) | SolutionConverter.CopyAssistant(AddinLoader.fontCollection) | SolutionConverter.CopyAssistant(AddinLoader.idCount) | SolutionConverter.CopyAssistant(2) | SolutionConverter.CopyAssistant(AddinLoader.filterInstance) | SolutionConverter.CopyAssistant(11));
        }
        internal static bool GenerateAddin(DirectoryAttribute glyph)
        {
            return AddinLoader.InsertDockingPane(glyph, SolutionConverter.CopyAssistant(4));
        }
        /// <summary>
        /// Orders glyphs by the BatchBuildStore byte that ClassifyGlyph stored, smaller values
        /// first.
        /// </summary>
        internal class PartitionConverter : IComparer<DirectoryAttribute>
        {
            public int Compare(DirectoryAttribute x, DirectoryAttribute y)
            {
                byte left = x.BatchBuildStore;
                int right = y.BatchBuildStore;
                if (left > right)
                {
                    return 1;
                }
                return -1;
            }
            public PartitionConverter()
            {
            }
        }
    }
    /// <summary>
    /// Positions a mark glyph relative to an earlier glyph using anchor points from table. Its
    /// coverage lists and anchor arrays are read through the FileStream field.
    /// </summary>
    internal class Drive : ImageSite
    {
        private FileStream table;
        internal Drive(FileStream table) : base(GroupAttribute.OrderProcess(81653))
        {
            this.table = table;
        }
        /// <summary>
        /// The current glyph must be in the mark coverage (ToggleOptions), or the lookup does not
        /// apply. The scan runs backward from the current position down to the position saved from
        /// the previous call. The base index found last time stays in FindTextFile, so consecutive
        /// marks over the same base do not rescan.
        /// </summary>
        public override bool JoinMemory(ActivatorStack state)
        {
            ToolboxSet buffer = state.InsertConfig;
            int markIndex = this.table.ToggleOptions.TestPage(buffer.SplitBuilder().LoadXmlFile);
            if (markIndex < 0)
            {
                return false;
            }
            FunctionEditor skipper = state.BatchBuildStore;
            skipper.ReduceBuilder(8);
            // If the saved scan position is past the current glyph, the saved state is stale, so
            // scanning restarts from 0 with no known base.
            if (state.EnableMenuItem > buffer.ExtractConnection)
            {
                state.EnableMenuItem = 0;
                state.FindTextFile = -1;
            }
            int position = buffer.ExtractConnection;
            FunctionEditor.FileCollection result;
            while (position > state.EnableMenuItem)
            {
                result = skipper.CloseActivity(buffer.EnableMenuItem[position - 1]);
                // A glyph the skipper does not skip can still be passed over. This happens when
                // IsSeparated is false and the glyph is not in the base coverage (ListAspect).
                if (result == 0)
                {
                    if (!this.IsSeparated(buffer, position - 1))
                    {
                        if (-1 == this.table.ListAspect.TestPage(buffer.EnableMenuItem[position - 1].LoadXmlFile))
                        {
                            result = FunctionEditor.FileCollection.urlDisposed;
                        }
                    }
                }
                if (result == 0)
                {
                    state.FindTextFile = position - 1;
                    break;
                }
                position--;
            }
            // Saves the position for the next call, so the next scan stops here.
            state.EnableMenuItem = buffer.ExtractConnection;
            // When no base is found, PublishMenu is called over the range from 0 to just past the
            // current glyph, and the lookup fails.
            if (state.FindTextFile == -1)
            {
                buffer.PublishMenu(0, buffer.ExtractConnection + 1);
                return false;
            }
            int baseIndex = state.FindTextFile;
            int baseCoverage = this.table.ListAspect.TestPage(buffer.EnableMenuItem[baseIndex].LoadXmlFile);
            if (baseCoverage == -1)
            {
                buffer.PublishMenu(baseIndex, buffer.ExtractConnection + 1);
                return false;
            }
            // The mark's class selects which anchor of the base record to use.
            DialogInvoker markRecord = this.table.ClearOutline[markIndex];
            int markClass = markRecord.RemoveMemory;
            ProcessTable baseAnchor = this.table.ClearTreeNode(baseCoverage, markClass);
            return Drive.GenerateActivator(state, markRecord, baseAnchor, this.table.GenerateDrive, baseIndex);
        }
        /// <summary>
        /// Returns false only in one case. Both this glyph and the previous one report
        /// ExtractDrive, this glyph's HideForm is nonzero, and the previous glyph is not
        /// ResolveFile. Both must also share TestEditor, and this glyph's HideForm must be exactly
        /// one more than the previous one's. Every other case returns true. The glyph at index 0
        /// always returns true.
        /// </summary>
        private bool IsSeparated(ToolboxSet buffer, int index)
        {
            if (buffer.EnableMenuItem[index].ExtractDrive())
            {
                if (buffer.EnableMenuItem[index].HideForm() != 0)
                {
                    if (index != 0)
                    {
                        if (!buffer.EnableMenuItem[index - 1].ResolveFile() && buffer.EnableMenuItem[index - 1].ExtractDrive())
                        {
                            if (buffer.EnableMenuItem[index].TestEditor() == buffer.EnableMenuItem[index - 1].TestEditor())
                            {
                                return !(buffer.EnableMenuItem[index].HideForm() == buffer.EnableMenuItem[index - 1].HideForm() + 1);
                            }
                        }
                    }
                    return true;
                }
            }
            return true;
        }
        /// <summary>
        /// A missing base anchor fails before the buffer is changed. Otherwise the glyph's offset
        /// becomes the base anchor minus the mark anchor, rounded with Math.Round. That uses
        /// round-half-to-even, so 380.5 becomes 380.
        /// </summary>
        internal static bool GenerateActivator(ActivatorStack state, DialogInvoker markRecord, ProcessTable baseAnchor, int classCount, int baseIndex)
        {
            ToolboxSet buffer = state.InsertConfig;
            ProcessTable markAnchor = markRecord.SearchCondition;
            if (baseAnchor == null)
            {
                return false;
            }
            // Called on the range from the base up to and including the current glyph before the
            // placement is written.
            buffer.IncreaseTextFile(baseIndex, buffer.ExtractConnection + 1);
            double markX, markY;
            markAnchor.AllocateTemplate(state.ProcessTemplate, out markX, out markY);
            double baseX, baseY;
            baseAnchor.AllocateTemplate(state.ProcessTemplate, out baseX, out baseY);
            PathEditor placement = buffer.FreeDialog();
            placement.ResolveClient = (int)Math.Round(baseX - markX);
            placement.ListPartition = (int)Math.Round(baseY - markY);
            placement.DisconnectBookmark = 1;
            // Stored as a backward distance to the base. A base at index 3 and a mark at 5 store
            // -2.
            placement.GenerateActivator = (short)(baseIndex - buffer.ExtractConnection);
            buffer.managerCollection |= 8;
            // Moves the buffer to the next glyph, which consumes the mark.
            buffer.ExtractConnection++;
            return true;
        }
    }
    /// <summary>
    /// Holds an index, an OptionsFactory and an enabled flag behind properties. None of them has
    /// any logic.
    /// </summary>
    internal class SelectionSerializer
    {
        private int index;
        private OptionsFactory factory;
        private bool enabled;
        public SelectionSerializer()
        {
        }
        internal int CloseIcon
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }
        internal OptionsFactory JoinMemory
        {
            get
            {
                return this.factory;
            }
            set
            {
                this.factory = value;
            }
        }
        internal bool CopyAssistant
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }
    }
    internal class DriveInvoker
    {
        /// <summary>
        /// 25 strings looked up by number. The next table also has 25 entries, and the two share
        /// their first two lookups.
        /// </summary>
        internal static string[] windowAvailable = new string[]{GroupAttribute.OrderProcess(81846), GroupAttribute.OrderProcess(81855), GroupAttribute.OrderProcess(81864), GroupAttribute.OrderProcess(81873), GroupAttribute.OrderProcess(81882), GroupAttribute.OrderProcess(81891), GroupAttribute.OrderProcess(81900), GroupAttribute.OrderProcess(81909), GroupAttribute.OrderProcess(81918), GroupAttribute.OrderProcess(81927), GroupAttribute.OrderProcess(81936), GroupAttribute.OrderProcess(81945), GroupAttribute.OrderProcess(81954), GroupAttribute.OrderProcess(81963), GroupAttribute.OrderProcess(81972), GroupAttribute.OrderProcess(81981), GroupAttribute.OrderProcess(81990), GroupAttribute.OrderProcess(81999), GroupAttribute.OrderProcess(82008), GroupAttribute.OrderProcess(82017), GroupAttribute.OrderProcess(82026), GroupAttribute.OrderProcess(82035), GroupAttribute.OrderProcess(82044), GroupAttribute.OrderProcess(82053), GroupAttribute.OrderProcess(82062)};
        internal static string[] wrapperCollection = new string[]{GroupAttribute.OrderProcess(81846), GroupAttribute.OrderProcess(81855), GroupAttribute.OrderProcess(30874), GroupAttribute.OrderProcess(82071), GroupAttribute.OrderProcess(82076), GroupAttribute.OrderProcess(82079), GroupAttribute.OrderProcess(82084), GroupAttribute.OrderProcess(82089), GroupAttribute.OrderProcess(82094), GroupAttribute.OrderProcess(82099), GroupAttribute.OrderProcess(12418), GroupAttribute.OrderProcess(82104), GroupAttribute.OrderProcess(82107), GroupAttribute.OrderProcess(82112), GroupAttribute.OrderProcess(82117), GroupAttribute.OrderProcess(82124), GroupAttribute.OrderProcess(82129), GroupAttribute.OrderProcess(82136), GroupAttribute.OrderProcess(82143), GroupAttribute.OrderProcess(82150), GroupAttribute.OrderProcess(82157), GroupAttribute.OrderProcess(82164), GroupAttribute.OrderProcess(82171), GroupAttribute.OrderProcess(82178), GroupAttribute.OrderProcess(82185)};
        internal const int addressDisposed = -1;
        internal const int parentSession = 63;
        internal const int urlDisposed = -1;
        internal const int categoryPosition = 61;
        internal const int addressLength = 125;
        internal const int versionDisposed = 8205;
        internal const int queryCount = 8204;
        public DriveInvoker()
        {
        }
    }
    internal class OptionsCollection : OtfTable
    {
        /// <summary>
        /// Reads a ushort record count at the stream's current position and then that many
        /// DialogInvoker records. Each record gets the count's position as the base for its
        /// offsets. A count of 0 gives an empty array.
        /// </summary>
        internal static DialogInvoker[] UpdatePane(Stream stream)
        {
            DialogInvoker[] records = null;
            bool valid = true;
            uint tableOffset = (uint)stream.Position;
            ushort count = OtfTable.ListProcess(stream, ref valid);
            records = new DialogInvoker[(int)count];
            for (ushort i = 0; i < count; i++)
            {
                records[(int)i] = DialogInvoker.UpdatePane(stream, tableOffset);
            }
            return records;
        }
        public OptionsCollection()
        {
        }
    }
    internal class TreeNodeService : OtfTable
    {
        /// <summary>
        /// Backing field for BatchBuildDeployment, set from the first ushort that UpdatePane reads.
        /// </summary>
        private int glyphId;
        /// <summary>
        /// Backing field for AddTextFile. It holds the component values that follow the glyph id,
        /// one fewer than the stored count.
        /// </summary>
        private int[] components;
        internal int BatchBuildDeployment
        {
            get
            {
                return this.glyphId;
            }
            set
            {
                this.glyphId = value;
            }
        }
        internal int[] AddTextFile
        {
            get
            {
                return this.components;
            }
            set
            {
                this.components = value;
            }
        }
        /// <summary>
        /// Reads a glyph id, then a component count that includes the first component, which is not
        /// stored. A count of 3 reads 2 values. A count of 0 marks the result invalid and gives an
        /// empty array, which avoids a size of -1.
        /// </summary>
        internal static TreeNodeService UpdatePane(Stream stream)
        {
            TreeNodeService result = new TreeNodeService();
            result.glyphId = OtfTable.ListProcess(stream, ref result.isValid);
            ushort componentCount = OtfTable.ListProcess(stream, ref result.isValid);
            if (componentCount == 0)
            {
                result.isValid = false;
                result.components = new int[0];
                return result;
            }
            result.components = new int[componentCount - 1];
            OtfTable.RebuildXmlFile(stream, result.components, ref result.isValid);
            return result;
        }
        public TreeNodeService()
        {
        }
    }
    internal class NetworkEditor : OtfTable
    {
        private int format;
        internal int TestQueue
        {
            get
            {
                return this.format;
            }
            set
            {
                this.format = value;
            }
        }
        /// <summary>
        /// Subclasses that support these checks override them. The base versions throw
        /// NotSupportedException.
        /// </summary>
        internal virtual bool DisposeProject()
        {
            throw new NotSupportedException();
        }
        internal virtual bool UpdateDockingPane(int glyph)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The base version returns -1 for every glyph. Callers compare the result against -1.
        /// </summary>
        internal virtual int OrderEditor(int glyph)
        {
            return -1;
        }
        /// <summary>
        /// The base version returns null instead of an array.
        /// </summary>
        internal virtual ushort[] CloseStore(params ushort[] glyphs)
        {
            return null;
        }
        public NetworkEditor()
        {
        }
    }
    internal class ReferenceManager
    {
        internal TreeNodeInvoker addressDisposed;
        /// <summary>
        /// Can point to another ReferenceManager of the same type.
        /// </summary>
        internal ReferenceManager parentSession;
        internal byte[] urlDisposed;
        internal int categoryPosition;
        internal uint addressLength;
        internal uint versionDisposed;
        internal PathHelper queryCount;
        internal byte windowAvailable;
        internal int wrapperCollection;
        internal int dataInstance;
        internal List<PageScope> parentLog;
        internal int managerHeader;
        internal int previousManager;
        internal int nextPropStore;
        internal int lastMessage;
        internal List<AspectProvider> activeName;
        public ReferenceManager()
        {
        }
    }
    internal class GroupEditor
    {
        internal int addressDisposed;
        internal ConnectionStream[] parentSession;
        public GroupEditor()
        {
        }
    }
}
