/*
 * Holds one entry's packed attributes in plain fields, and most of those fields are exposed
 * through pass-through properties. The short streamOptions has no property. InsertProject derives
 * it from hostDataBlock, and methods then read or rewrite its low two bits (a kind code), a
 * payload shifted up by 2 or 3, and flags at bits 10 to 15. sizeConfig carries flags at bits 8 to
 * 12, and timeInfo splits into two nibbles with bit 3 as a marker. Nested predicate and comparer
 * classes let callers filter or order entries by these decoded values.
 */
namespace MivaFen.Inspector
{
    internal class BitmapInfo
    {
        private byte blockData;
        private int hostDataBlock;
        private int readInfo;
        private int connectionQueue;
        private int pageBuilder;
        /// <summary>
        /// No property returns this word. InsertProject builds it, and the methods below read and
        /// rewrite it.
        /// </summary>
        private short streamOptions;
        /// <summary>
        /// A flag word read at bits 8 to 12 by the predicates below, and exposed by QuoteReference.
        /// </summary>
        private short sizeConfig;
        /// <summary>
        /// Two nibbles. BatchBuildDeployment reads the high nibble and DeployPartition the low one;
        /// bit 3 doubles as the marker that ReplaceTemplate sets.
        /// </summary>
        private byte timeInfo;
        private byte blockID;
        private byte printEmulator;
        private byte generatorCache;
        private int eventArgs;

        internal const int HeaderSize = 16;

        internal BitmapInfo()
        {
        }

        /// <summary>
        /// Copy constructor that delegates to DisconnectXmlFile, so a null argument throws
        /// NullReferenceException there.
        /// </summary>
        internal BitmapInfo(BitmapInfo value)
        {
            this.DisconnectXmlFile(value);
        }

        internal byte IncreaseDatabase
        {
           
            get
            {
                return blockData;
            }

            set
            {
                blockData = value;
            }
        }

        internal int DeployProject
        {
            get
            {
                return hostDataBlock;
            }

            set
            {
                hostDataBlock = value;
            }
        }

        internal int InsertBookmark
        {
            get
            {
                return readInfo;
            }

            set
            {
                readInfo = value;
            }
        }

        internal int BuildFile
        {
            get
            {
                return connectionQueue;
            }

            set
            {
                connectionQueue = value;
            }
        }

        internal int GenerateForm
        {
            get
            {
                return pageBuilder;
            }

            set
            {
                pageBuilder = value;
            }
        }

        internal short QuoteReference
        {
            get
            {
                return sizeConfig;
            }

            set
            {
                sizeConfig = value;
            }
        }

        internal byte EnablePage
        {
            get
            {
                return timeInfo;
            }

            set
            {
                timeInfo = value;
            }
        }

        internal byte PrintNetwork
        {
            get
            {
                return blockID;
            }

            set
            {
                blockID = value;
            }
        }

        /// <summary>
        /// CopyConfig, ClearDomain, Allocate, SearchConnection and AllocatePane all read and write
        /// printEmulator, so a value set through one is seen through the others.
        /// </summary>
        internal byte CopyConfig
        {
            get
            {
                return printEmulator;
            }

            set
            {
                printEmulator = value;
            }
        }

        /// <summary>
        /// RemoveEmulator, NavigateDevice, FreeCommand and SortActivator likewise share
        /// generatorCache.
        /// </summary>
        internal byte RemoveEmulator
        {
            get
            {
                return generatorCache;
            }

            set
            {
                generatorCache = value;
            }
        }

        internal byte ClearDomain
        {
            get
            {
                return printEmulator;
            }

            set
            {
                printEmulator = value;
            }
        }

        internal byte Allocate
        {
            get
            {
                return printEmulator;
            }

            set
            {
                printEmulator = value;
            }
        }

        internal byte NavigateDevice
        {
           
            get
            {
                return generatorCache;
            }

            set
            {
                generatorCache = value;
            }
        }

        internal byte SearchConnection
        {
            get
            {
                return printEmulator;
            }

            set
            {
                printEmulator = value;
            }
        }

        internal byte FreeCommand
        {
            get
            {
                return generatorCache;
            }
            set
            {
                generatorCache = value;
            }
        }

        internal byte AllocatePane
        {
            get
            {
                return printEmulator;
            }

            set
            {
                printEmulator = value;
            }
        }

        internal byte SortActivator
        {
            get
            {
                return generatorCache;
            }

            set
            {
                generatorCache = value;
            }
        }

        internal int ChangeNetwork
        {
            get
            {
                return eventArgs;
            }

            set
            {
                eventArgs = value;
            }
        }

        /// <summary>
        /// Shows only hostDataBlock; for example, -3 prints as "-3".
        /// </summary>
        public override string ToString()
        {
            return this.hostDataBlock.ToString();
        }

        /// <summary>
        /// Copies all twelve fields, including streamOptions. The copy therefore keeps the decoded
        /// state without rerunning InsertProject, and the source is only read.
        /// </summary>
        internal void DisconnectXmlFile(BitmapInfo bitmapInfo)
        {
            this.hostDataBlock = bitmapInfo.hostDataBlock;
            this.blockData = bitmapInfo.IncreaseDatabase;
            this.readInfo = bitmapInfo.InsertBookmark;
            this.connectionQueue = bitmapInfo.connectionQueue;
            this.pageBuilder = bitmapInfo.pageBuilder;
            this.streamOptions = bitmapInfo.streamOptions;
            this.sizeConfig = bitmapInfo.sizeConfig;
            this.timeInfo = bitmapInfo.timeInfo;
            this.blockID = bitmapInfo.blockID;
            this.printEmulator = bitmapInfo.printEmulator;
            this.generatorCache = bitmapInfo.generatorCache;
            this.eventArgs = bitmapInfo.eventArgs;
        }

        /// <summary>
        /// Rebuilds streamOptions from hostDataBlock and may set bits 64, 128 and 512 on the given
        /// MenuConverter's valuesPosition. The final cast to short keeps only the low 16 bits, so
        /// of CleanEditor's result shifted to bit 14, only its two lowest bits remain.
        /// </summary>
        internal void InsertProject(MenuConverter values)
        {
            // The starting value. For a non-negative hostDataBlock it is stored unchanged.
            int binType = TemplateProvider.ReplaceConnection(hostDataBlock);
            int value = binType;

            // Flags and the kind code are added only for a negative hostDataBlock.
            if (hostDataBlock < 0)
            {
                values.valuesPosition |= 64;

                // When DetachControl accepts the value, bit 10 is set and a code from 1 to 5 is
                // ORed in at bit 8, chosen by which listed value hostDataBlock matches. Code 5
                // also sets bit 512 on the MenuConverter.
                if (TemplateProvider.DetachControl(hostDataBlock))
                {
                    values.valuesPosition |= 128;
                    value |= 1 << 10;

                    if (hostDataBlock == 1)
                    {
                        value |= 1 << 8;
                    }
                    else if (hostDataBlock == 2)
                    {
                        value |= 2 << 8;
                    }
                    else if (PaneSettings.OrderPackage(hostDataBlock, 3, 4, 5, 6))
                    {
                        value |= 3 << 8;
                    }
                    else if (PaneSettings.OrderPackage(hostDataBlock, 7, 8))
                    {
                        value |= 4 << 8;
                    }
                    else if (hostDataBlock == 9)
                    {
                        values.valuesPosition |= 1 << 9;
                        value |= 5 << 8;
                    }
                }

                // This test uses binType, not the accumulated value, so the flags set above do not
                // affect it. When it passes, it sets bit 13, which QuoteView later reads.
                if (NetworkOptions.FindBuilder(binType))
                {
                    value |= 1 << 13;
                    value |= TemplateProvider.CleanEditor(hostDataBlock) << 14;
                }
            }

            this.streamOptions = (short)value;
        }

        /// <summary>
        /// Returns the low two bits as a kind code from 0 to 3. SortDisk checks for 1 and JoinFile
        /// checks for 2.
        /// </summary>
        internal int FindBuilder()
        {
            return this.streamOptions & 0x3;
        }

        /// <summary>
        /// Replaces every bit with value except bit 13, which is carried over from the old word.
        /// Example: old 0x2001 and value 0x0006 give 0x2006.
        /// </summary>
        internal void PublishServer(int value)
        {
            this.streamOptions = (short)(value | (this.streamOptions & (1 << 13)));
        }

        /// <summary>
        /// Returns the payload above the two kind bits, or 0 when QuoteView is false. The whole
        /// word is shifted, so set flags come along: 0x200C yields 0x803. If bit 15 is set, the
        /// short is negative and the result is too.
        /// </summary>
        internal int GenerateResource()
        {
            return this.QuoteView() ? (this.streamOptions >> 2) : 0;
        }

        /// <summary>
        /// Stores value shifted past the kind bits and keeps only bit 14 of the old word, so bit 13
        /// survives only if value&lt;&lt;2 contains it. Does nothing when QuoteView is false.
        /// </summary>
        internal void SearchAction(int value)
        {
            if (!this.QuoteView())
            {
                return;
            }

            this.streamOptions = (short)((value << 2) | (this.streamOptions & (1 << 14)));
        }

        /// <summary>
        /// Passes 0 or 8192 (bit 13 masked) to NetworkOptions.FindBuilder, which does the actual
        /// test.
        /// </summary>
        internal bool QuoteView()
        {
            return NetworkOptions.FindBuilder(this.streamOptions & (1 << 13));
        }

        /// <summary>
        /// Same test as CheckDisk: bit 8 of sizeConfig.
        /// </summary>
        internal bool DisposeActivator()
        {
            return (this.sizeConfig & (1 << 8)) > 0;
        }

        internal bool SortDisk()
        {
            return this.FindBuilder() == 1;
        }

        /// <summary>
        /// The kind-1 payload: the word shifted right by 3 and cast to TeltanexEventArgs. Any other
        /// kind gives 0.
        /// </summary>
        internal TeltanexEventArgs NavigateIcon()
        {
            return (TeltanexEventArgs)(this.SortDisk() ? this.streamOptions >> 3 : 0);
        }

        /// <summary>
        /// Ignored unless the kind code is 1. Otherwise the word becomes value shifted left by 3
        /// plus the old bit 14, and every other old bit is dropped.
        /// </summary>
        internal void CheckTeltanex(TeltanexEventArgs value)
        {
            if (!this.SortDisk())
            {
                return;
            }

            this.streamOptions = (short)((int)value << 3 | (this.streamOptions & (1 << 14)));
        }

        /// <summary>
        /// Bit 15 is the sign bit of the short, so setting it makes streamOptions negative.
        /// UpdateIcon and SolutionContext read this bit, and ListConfig clears it.
        /// </summary>
        internal void EditStub()
        {
            this.streamOptions = (short)(this.streamOptions | (1 << 15));
        }

        internal void ListConfig()
        {
            this.streamOptions = (short)(this.streamOptions & ~(1 << 15));
        }

        /// <summary>
        /// Works despite the sign bit: the short widens to a negative int whose bit 15 is still
        /// set, so the mask gives 0x8000.
        /// </summary>
        internal bool UpdateIcon()
        {
            return (this.streamOptions & (1 << 15)) > 0;
        }

        internal bool JoinFile()
        {
            return this.FindBuilder() == 2;
        }

        /// <summary>
        /// SaveActivator, HideTreeNode and DeployRegistry test bits 10, 11 and 12, and each reports
        /// false for any kind code other than 2.
        /// </summary>
        internal bool SaveActivator()
        {
            return this.JoinFile() && ((this.streamOptions & (1 << 10)) > 0);
        }

        internal bool HideTreeNode()
        {
            return this.JoinFile() && ((this.streamOptions & (1 << 11)) > 0);
        }

        internal bool DeployRegistry()
        {
            return this.JoinFile() && ((this.streamOptions & (1 << 12)) > 0);
        }

        /// <summary>
        /// The sizeConfig predicates are CleanPage (bit 9), ExitReference (bit 10), DisablePane
        /// (bit 11) and BuildDialog (bit 12). OpenDeployment needs both bit 10 and bit 11.
        /// </summary>
        internal bool CleanPage()
        {
            return (this.sizeConfig & (1 << 9)) > 0;
        }

        internal bool ExitReference()
        {
            return (this.sizeConfig & (1 << 10)) > 0;
        }

        internal bool DisablePane()
        {
            return (this.sizeConfig & (1 << 11)) > 0;
        }

        /// <summary>
        /// Clears only bit 9, so CleanPage turns false and the other flags stay.
        /// </summary>
        internal void CopyAddin()
        {
            this.sizeConfig = (short)(this.sizeConfig & ~(1 << 9));
        }

        internal bool OpenDeployment()
        {
            return this.ExitReference() && this.DisablePane();
        }

        /// <summary>
        /// DisposeDirectory and AttachAspect both need sizeConfig bit 8 and split on streamOptions
        /// bit 14: set for DisposeDirectory, clear for AttachAspect. At most one of them is true.
        /// </summary>
        internal bool DisposeDirectory()
        {
            return (this.streamOptions & (1 << 14)) > 0 && this.CheckDisk();
        }

        internal bool CheckDisk()
        {
            return (this.sizeConfig & (1 << 8)) > 0;
        }

        /// <summary>
        /// Clearing bit 8 makes CheckDisk, DisposeActivator, DisposeDirectory and AttachAspect all
        /// false.
        /// </summary>
        internal void ShowBookmark()
        {
            this.sizeConfig = (short)(this.sizeConfig & ~(1 << 8));
        }

        internal bool BuildDialog()
        {
            return (this.sizeConfig & (1 << 12)) > 0;
        }

        internal bool AttachAspect()
        {
            return (this.streamOptions & (1 << 14)) == 0 && this.CheckDisk();
        }

        /// <summary>
        /// Same as the two-argument form with value2 0, so a repeated value zeroes the low 29 bits
        /// of connectionQueue.
        /// </summary>
        internal void RemoveToolbar(int value)
        {
            this.RemoveToolbar(value, 0);
        }

        /// <summary>
        /// connectionQueue changes only when value equals the current pageBuilder; pageBuilder is
        /// stored either way.
        /// </summary>
        internal void RemoveToolbar(int value, int value2)
        {
            if (this.pageBuilder == value)
            {
                // Keeps bits 29 to 31 and replaces bits 0 to 28 with value2's. Subtraction binds
                // before &, so the mask is (1<<29)-1. Example: old 0xE0000005 and value2 7 give
                // 0xE0000007.
                this.connectionQueue = (this.connectionQueue & ((1 << 31) | (3 << 29))) | (value2 & (1 << 29) - 1);
            }

            this.pageBuilder = value;
        }

        internal void DisposeOutline()
        {
            this.streamOptions = (short)(this.streamOptions & ~(1 << 14));
        }

        internal int BatchBuildDeployment()
        {
            return this.timeInfo >> 4;
        }

        /// <summary>
        /// Returns the low nibble, or 0 when bit 3 is set. Example: 0x25 gives 5, and 0x29 gives 0.
        /// </summary>
        internal int DeployPartition()
        {
            if (this.FindQueue())
            {
                return 0;
            }
            else
            {
                return this.timeInfo & 0xF;
            }
        }

        /// <summary>
        /// Sets bit 3, so DeployPartition returns 0 afterwards. Only the low three bits of
        /// markerDefinition are kept, and marker bits above the fourth are lost in the byte cast.
        /// Example: (2, 5) stores 0x2D.
        /// </summary>
        internal void ReplaceTemplate(int marker, int markerDefinition)
        {
            this.timeInfo = (byte)((marker << 4) | (1 << 3) | (markerDefinition & 0x7));
        }

        /// <summary>
        /// Puts marker in the low nibble and leaves the high nibble 0; for example, 3 stores 0x03.
        /// </summary>
        internal void JoinForm(int marker)
        {
            this.SortConfig(0, marker);
        }

        /// <summary>
        /// Stores marker in the high nibble and the low four bits of markerDefinition below it. A
        /// markerDefinition of 8 or more sets bit 3; for example, (2, 9) stores 0x29 and
        /// DeployPartition reads 0.
        /// </summary>
        internal void SortConfig(int marker, int markerDefinition)
        {
            this.timeInfo = (byte)((marker << 4) | (markerDefinition & 0xF));
        }

        private bool FindQueue()
        {
            return (this.timeInfo & (1 << 3)) > 0;
        }

        /// <summary>
        /// Base pair predicate that accepts every pair; subclasses narrow it.
        /// </summary>
        internal class GroupCollection
        {
            internal virtual bool AddProcess(BitmapInfo bitmapInfo1, BitmapInfo bitmapInfo2)
            {
                return true;
            }
        }

        /// <summary>
        /// Accepts a pair when the second entry has streamOptions bit 15 set; the first entry is
        /// not read.
        /// </summary>
        internal class SolutionContext : BitmapInfo.GroupCollection
        {
            internal override bool AddProcess(BitmapInfo bitmapInfo1, BitmapInfo bitmapInfo2)
            {
                return bitmapInfo2.UpdateIcon();
            }
        }

        /// <summary>
        /// Accepts a pair whose pageBuilder values match.
        /// </summary>
        internal class AddinLayout : BitmapInfo.GroupCollection
        {
            internal override bool AddProcess(BitmapInfo bitmapInfo1, BitmapInfo bitmapInfo2)
            {
                return bitmapInfo1.GenerateForm == bitmapInfo2.GenerateForm;
            }
        }

        /// <summary>
        /// Orders entries by GenerateResource from highest to lowest, because the larger value
        /// compares as smaller.
        /// </summary>
        internal class SymbolLoader : System.Collections.Generic.IComparer<BitmapInfo>
        {
            public int Compare(BitmapInfo x, BitmapInfo y)
            {
                int valuesOwner = x.GenerateResource();
                int valuesDisposed = y.GenerateResource();

                // Example: x = 5 and y = 9 returns 1, so x sorts after y.
                return valuesOwner < valuesDisposed ? 1 : (valuesOwner == valuesDisposed ? 0 : -1);
            }
        }

        /// <summary>
        /// Base single-entry predicate that accepts all entries. ProcessStack keeps only those for
        /// which DisposeDirectory holds.
        /// </summary>
        internal class ReferenceStream
        {
            internal virtual bool AddProcess(BitmapInfo bitmapInfo)
            {
                return true;
            }
        }

        internal class ProcessStack : BitmapInfo.ReferenceStream
        {
            internal override bool AddProcess(BitmapInfo bitmapInfo)
            {
                return bitmapInfo.DisposeDirectory();
            }
        }
    }
}
