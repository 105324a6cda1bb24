/*
 * Per-character record holding a code point, a position, a color, a 16-bit property word and
 * several small packed fields. EnableTemplate builds the property word from the code point. The
 * low 5 bits hold a PageTable.FindComponent value, bits 5 to 9 carry extra flags, and the upper
 * byte can hold a PageTable.OpenRegistry value. The accessors below read and rewrite those bit
 * ranges, with bits 8 and 9 read either as flags or as part of the upper-byte value depending on
 * the low 5 bits. Nested classes supply predicates over records and a comparer that orders them by
 * the upper-byte value.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class OutlineDesigner 
    {
        /// <summary>
        /// Bit 4 of frameInfo: TestEditor sets it, ShowActivity leaves it clear, and OpenStore
        /// tests it.
        /// </summary>
        internal const int lockEnabled = 1 << 4;

        private byte status;
        private int codePoint;
        private int offset;
        private int attributes;
        private int currentColor;
        private short propertyFlags;
        private short state;
        private byte frameInfo;
        private byte tag;
        private byte primaryValue;
        private byte secondaryValue;
        private int extraValue;

        internal OutlineDesigner()
        { }

        internal OutlineDesigner(OutlineDesigner opts)
        {
            ReplaceStream(opts);
        }

        internal byte DisconnectFile
        {
            get { return status; }
            set { status = value; }
        }

        internal int AllocatePartition
        {
            get { return codePoint; }
            set { codePoint = value; }
        }

        internal int OrderEditor
        {
            get { return offset; }
            set { offset = value; }
        }

        internal int IncreaseSelection
        {
            get { return attributes; }
            set { attributes = value; }
        }

        internal int ConnectMemory
        {
            get { return currentColor; }
            set { currentColor = value; }
        }

        internal short ChangePlugin
        {
            get { return state; }
            set { state = value; }
        }

        internal byte EditDatabase
        {
            get { return frameInfo; }
            set { frameInfo = value; }
        }

        internal byte DisposeSymbol
        {
            get { return tag; }
            set { tag = value; }
        }

        internal byte UpdateTemplate
        {
            get { return primaryValue; }
            set { primaryValue = value; }
        }

        internal byte FindSolution
        {
            get { return secondaryValue; }
            set { secondaryValue = value; }
        }

        /// <summary>
        /// RemoveAssistant, RegisterGroup, SortSolution and SortControl all share primaryValue with
        /// UpdateTemplate. PrintToolbar, AttachStream and ListComponent share secondaryValue with
        /// FindSolution. Setting any one of a group changes what the others return.
        /// </summary>
        internal byte RemoveAssistant
        {
            get { return primaryValue; }
            set { primaryValue = value; }
        }

        internal byte RegisterGroup
        {
            get { return primaryValue; }
            set { primaryValue = value; }
        }

        internal byte PrintToolbar
        {
            get { return secondaryValue; }
            set { secondaryValue = value; }
        }

        internal byte SortSolution
        {
            get { return primaryValue; }
            set { primaryValue = value; }
        }

        internal byte AttachStream
        {
            get { return secondaryValue; }
            set { secondaryValue = value; }
        }

        internal byte SortControl
        {
            get { return primaryValue; }
            set { primaryValue = value; }
        }

        internal byte ListComponent
        {
            get { return secondaryValue; }
            set { secondaryValue = value; }
        }

        internal int AttachSolution
        {
            get { return extraValue; }
            set { extraValue = value; }
        }

        public override string ToString()
        {
            return codePoint.ToString();
        }

        /// <summary>
        /// Copies every field, including propertyFlags and extraValue, which have no property of
        /// their own; opts must not be null.
        /// </summary>
        internal void ReplaceStream(OutlineDesigner opts)
        {
            codePoint = opts.codePoint;
            status = opts.DisconnectFile;
            offset = opts.OrderEditor;
            attributes = opts.IncreaseSelection;
            currentColor = opts.ConnectMemory;
            propertyFlags = opts.propertyFlags;
            state = opts.ChangePlugin;
            frameInfo = opts.EditDatabase;
            tag = opts.DisposeSymbol;
            primaryValue = opts.UpdateTemplate;
            secondaryValue = opts.FindSolution;
            extraValue = opts.extraValue;
        }

        /// <summary>
        /// Code points below 0x80 keep only the PageTable.FindComponent value and leave flatConfig
        /// untouched. Higher code points set bit 0 of flatConfig.sessionPosition.
        /// </summary>
        internal void EnableTemplate(ConfigCollection flatConfig)
        {
            int uc = PageTable.FindComponent(codePoint);
            int flags = uc;


            if (codePoint >= 0x80)
            {
                flatConfig.sessionPosition |= 1;

                // When PageTable.ReduceGroup holds, sessionPosition bit 1 and flags bit 5 are set.
                // At most one of the following cases then adds further bits.
                if (PageTable.ReduceGroup(codePoint))
                {
                    flatConfig.sessionPosition |= 1 << 1;
                    flags |= 1 << 5;

                    if (codePoint == 0x200C) // ZERO WIDTH NON-JOINER
                    {
                        // Bit 5 was already set above; bit 9 marks the non-joiner itself.
                        flags |= 1 << 9;
                    }
                    else if (codePoint == 0x200D) // ZERO WIDTH JOINER
                    {
                        flags |= 1 << 8;
                    }
                    else if (NodeContext.OrderDockingPane(codePoint, 0x180B, 0x180D, 0x180F, 0x180F))
                    {    // Mongolian
                        // Mongolian selectors and tag characters add only bit 6 and do not touch
                        // sessionPosition.
                        flags |= 1 << 6;
                    }
                    else if (NodeContext.OrderDockingPane(codePoint, 0xE0020, 0xE007F))
                    {   // tags
                        flags |= 1 << 6;
                    }
                    else if (codePoint == 0x34F) // COMBINING GRAPHEME JOINER
                    {
                        // Unlike the other bit-6 cases, U+034F also sets bit 4 of sessionPosition.
                        flatConfig.sessionPosition |= (1 << 4);
                        flags |= 1 << 6;
                    }
                }

                // This runs after the joiner checks, so for U+200D the OpenRegistry value shifted
                // into bits 8 and up is ORed together with the bit 8 set earlier.
                if (ConnectionOptions.ReplaceStream(uc))
                {
                    flags |= 1 << 7;
                    flags |= PageTable.OpenRegistry(codePoint) << 8;
                }
            }

            // The cast keeps the low 16 bits; a value that reaches bit 15 makes the short
            // negative.
            propertyFlags = ((short)flags);
        }

        internal int DisconnectPartition()
        {
            // Yields 0 to 31, the value EnableTemplate took from PageTable.FindComponent.
            return propertyFlags & 0x1F;
        }

        internal void LoadOptions(int uc)
        {
            // Replaces the low bits with uc, keeps bits 5 to 7 and clears the upper byte. For
            // example, 0x01A3 with uc 2 becomes 0x00A2; uc is not masked, so values above 31 spill
            // into higher bits.
            propertyFlags = ((short)(uc | (propertyFlags & 0xE0)));
        }

        /// <summary>
        /// The upper byte is read only when the low 5-bit value passes
        /// ConnectionOptions.ReplaceStream; otherwise the result is 0. For example, 0x0503 gives 5
        /// when it passes.
        /// </summary>
        internal int GenerateSelection()
        {
            if (!DeployEmulator())
            {
                return 0;
            }
            else
            {
                // Read the 16 bits as unsigned so a value that set bit 15 stays positive.
                return (propertyFlags & 0xFFFF) >> 8;
            }
        }

        internal void SearchMenu(int age)
        {
            if (!DeployEmulator())
            {
                return;
            }
            // Only the low 8 bits of age survive the short cast, so age 0x1FF stores 0xFF.
            propertyFlags = ((short)((age << 8) | (propertyFlags & 0xFF)));
        }

        internal bool DeployEmulator()
        {
            return ConnectionOptions.ReplaceStream(propertyFlags & 0x1F);
        }

        internal bool DeleteOptions()
        {
            return (state & 0x8) != 0;
        }

        internal bool CleanDialog()
        {
            // A low value of 29 makes InsertComponent and AllocateAssistant treat the upper byte
            // as a CommandResolver.
            return DisconnectPartition() == 29;
        }

        internal CommandResolver InsertComponent()
        {
            if (!CleanDialog())
            {
                // For any other low value, the default CommandResolver.lastFont is reported.
                return CommandResolver.lastFont;
            }
            else
            {
                return (CommandResolver)(propertyFlags >> 8);
            }
        }

        internal void AllocateAssistant(CommandResolver age)
        {
            if (!CleanDialog())
            {
                return;
            }
            // Writes the upper byte as SearchMenu does, but is gated on the value 29 rather than
            // on DeployEmulator.
            propertyFlags = ((short)(((int)age << 8) | (propertyFlags & 0xFF)));
        }

        internal void ToggleAssistant()
        {
            // Bit 7 is the flag EnableTemplate sets; OrderTemplate clears it with -129, which is
            // ~0x80, and FreeFile tests it.
            propertyFlags |= 0x80;
        }

        internal void OrderTemplate()
        {
            propertyFlags &= (-129);
        }

        internal bool FreeFile()
        {
            return (propertyFlags & 0x80) != 0;//1 << 7;
        }

        internal bool SelectToolbar()
        {
            return DisconnectPartition() == 1;
        }

        internal bool SortBookmark()
        {
            // Bits 8 and 9 act as joiner flags only when the low value is 1; for other values they
            // are part of the upper-byte value.
            return SelectToolbar() && (propertyFlags & 0x100) != 0;//1 << 8 
        }

        internal bool DeployLine()
        {
            return SelectToolbar() && (propertyFlags & 0x200) != 0;//1 << 9
        }

        internal bool DisableSelection()
        {
            return SelectToolbar() && (propertyFlags & (0x200 | 0x100)) != 0;// (1 << 9 | 1 << 8)           
        }

        internal bool PrintAddin()
        {
            return ((state & 0x4) != 0);//1 << 2
        }

        internal bool ChangeMenu()
        {
            return ((state & 0x20) != 0);//1 << 5
        }

        internal bool QuoteDeployment()
        {
            return ((state & 0x40) != 0);//1 << 6
        }

        internal void UnregisterProcess()
        {
            // -97 is ~0x60, so this clears state bits 5 and 6, which ChangeMenu and
            // QuoteDeployment read.
            state &= (-97);
        }

        internal bool PrintDialog()
        {
            return ChangeMenu() && !QuoteDeployment();
        }

        internal bool AddReference()
        {
            // Bit 5 of propertyFlags comes from EnableTemplate's ReduceGroup case; state bit 4
            // overrides it.
            return (propertyFlags & 0x20) != 0 && !SelectProcess();//1 << 5          
        }

        internal bool SelectProcess()
        {
            return (state & 0x10) != 0;//1 << 4
        }

        internal void FormatCondition()
        {
            // -17 clears state bit 4, so it no longer blocks AddReference or UnregisterDomain.
            state &= (-17);
        }

        internal bool ExtractCommand()
        {
            return ((state & 0x2) != 0);//1 << 1
        }

        internal bool UnregisterDomain()
        {
            // Needs bit 5 set and bit 6 clear: 0x20 passes and 0x60 fails.
            return (propertyFlags & (0x40 | 0x20)) == 0x20 && !SelectProcess();//1 << 6 | 1 << 5, 1 << 5
        }

        internal void AllocateEmulator(int color)
        {
            AllocateEmulator(color, 0);
        }

        internal void AllocateEmulator(int color, int alpha)
        {
            // The low 3 bits of attributes take alpha only when the color changes. For example,
            // 0x0D with a new color and alpha 2 becomes 0x0A; repeating the same color keeps the
            // old bits.
            if (currentColor != color)
            {
                attributes = ((attributes & (~7)) | (alpha & 7));
            }
            currentColor = color;
        }

        internal void GenerateDialog()
        {
            // -65 is ~0x40, clearing bit 6 of propertyFlags.
            propertyFlags &= (-65);
        }

        internal int RemoveNetwork()
        {
            // The type sits in the top 3 bits of frameInfo, so the result is 0 to 7.
            return frameInfo >> 5;
        }

        internal int EnableDevice()
        {
            // Returns 1 when state is zero or the lock bit is clear, and the low 4 bits otherwise.
            // ExtractBookmark inverts this, returning 0 when the lock bit is set.
            if (state == 0)
            {
                return 1;
            }
            if (OpenStore())
            {
                return frameInfo & 0xF;
            }
            return 1;
        }

        internal int ExtractBookmark()
        {
            if (OpenStore())
            {
                return 0;
            }
            return frameInfo & 0xF;
        }

        internal void TestEditor(int type, int frame)
        {
            // Packs type into bits 5 to 7, the lock into bit 4 and frame into bits 0 to 3. For
            // example, type 2 and frame 5 give 0x55; a type above 7 is cut off by the byte cast.
            frameInfo = ((byte)((type << 5) | lockEnabled | (frame & 0xF)));
        }

        internal void PrintOptions(int idx)
        {
            ShowActivity(0, idx);
        }

        internal void ShowActivity(int type, int frame)
        {
            // Same packing with the lock bit left clear; PrintOptions uses type 0.
            frameInfo = ((byte)((type << 5) | (frame & 0xF)));
        }

        private bool OpenStore()
        {
            return (frameInfo & lockEnabled) != 0;
        }

        internal class DirectorySite
        {
            /// <summary>
            /// The base pair predicate returns false. StreamOptions tests bit 7 of the second
            /// record, and PathCollection compares the two records' colors.
            /// </summary>
            internal virtual bool InsertMethod(OutlineDesigner curr, OutlineDesigner percept)
            {
                return false;
            }
        }

        internal class StreamOptions : DirectorySite
        {
            internal override bool InsertMethod(OutlineDesigner curr, OutlineDesigner percept)
            {
                return percept.FreeFile();
            }
        }

        internal class PathCollection : DirectorySite
        {
            internal override bool InsertMethod(OutlineDesigner curr, OutlineDesigner percept)
            {
                return curr.ConnectMemory == percept.ConnectMemory;
            }
        }

        internal class FileToken : IComparer<OutlineDesigner>
        {
            public int Compare(OutlineDesigner x, OutlineDesigner y)
            {
                // Records whose low value fails ConnectionOptions.ReplaceStream get 0 from
                // GenerateSelection and sort together at the front.
                int order1 = x.GenerateSelection();
                int order2 = y.GenerateSelection();

                if (order1 < order2)
                    return -1;

                if (order1 > order2)
                    return 1;

                return 0;
            }
        }

        internal class NetworkTable
        {
            /// <summary>
            /// The base single-record predicate returns false; EditorSerializer overrides it with
            /// AddReference.
            /// </summary>
            internal virtual bool InsertMethod(OutlineDesigner curr)
            {
                return false;
            }
        }

        internal class EditorSerializer : NetworkTable
        {
            internal override bool InsertMethod(OutlineDesigner curr)
            {
                return curr.AddReference();
            }
        }
    }
}
