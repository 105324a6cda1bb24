/*
 * Holds several internal helpers. A queue tests a font against a list of resolvers and stops at
 * the first match. A pass rewrites flags on the entries of a record. A substitution step picks one
 * entry from a per-glyph list, either through a masked bit field or at random. Two types are plain
 * property holders with preset defaults. A parser reads a font table from a stream. A byte hasher
 * follows the SHA-256 structure: it buffers input into 32-bit big-endian words, runs 64 rounds per
 * 16-word block, and writes out a 32-byte digest.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Keeps a resolver list and a flag, and answers whether any resolver matches a given font and
    /// input. DisposeImage must run before ReplaceAddin, because the list is null until then and
    /// enumerating it would throw.
    /// </summary>
    internal class AddinQueue
    {
        /// <summary>
        /// Flag stored by DisposeImage and passed unchanged as the last argument of every
        /// CloneConnection test.
        /// </summary>
        private bool wrapperPosition;
        private System.Collections.Generic.List<FunctionStream.AssemblyResolver> managerHeader;

        public AddinQueue()
        {
        }

        /// <summary>
        /// The result of UnregisterActivator(0, form) on the stream is passed into FormatStub(0,
        /// ...), so the list depends on that call running first. The stream, form and flag are not
        /// kept; only the flag and the resulting list are.
        /// </summary>
        internal void DisposeImage(FunctionStream wrapperPosition, FormToken managerHeader, bool nodeAvailable)
        {
            this.wrapperPosition = nodeAvailable;
            this.managerHeader = wrapperPosition.FormatStub(0U, wrapperPosition.UnregisterActivator(0U, managerHeader));
        }

        /// <summary>
        /// Returns true as soon as one resolver's own wrapperPosition value satisfies
        /// CloneConnection with the caller's array, two ints, the font and the stored flag. Later
        /// resolvers are then not tested. It returns false for an empty list.
        /// </summary>
        internal bool ReplaceAddin(int[] wrapperPosition, int managerHeader, int nodeAvailable, MivaFen.Graphics.Fonts.Otf.OtfFont lineList)
        {
            foreach (FunctionStream.AssemblyResolver t in this.managerHeader)
            {
                if (PaneLoader.CloneConnection(lineList, t.wrapperPosition, wrapperPosition, managerHeader, nodeAvailable, this.wrapperPosition))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Sets values and flags on the entries of a record when the resource's component allows it.
    /// </summary>
    internal class EditorSerializer : EditorType
    {

        public EditorSerializer()
        {
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException unless UncheckImage is a PaneSerializer.
        /// Whether RemoveForm is false or true, the method returns false; the only difference
        /// between the two paths is what it changes on the way.
        /// </summary>
        public bool DisposeImage(ResourceStack wrapperPosition, MivaFen.Graphics.Fonts.Otf.OtfFont managerHeader, RegistryStream nodeAvailable)
        {
            if (!((PaneSerializer)wrapperPosition.UncheckImage).RemoveForm)
                return false;
            else
            {
                // The loop runs to the record's HideMenuItem count, not to the array length. The
                // array therefore needs at least that many entries, or indexing throws.
                int num = nodeAvailable.HideMenuItem;
                NetworkStack[] updateForm = nodeAvailable.BuildDatabase;
                for (int index = 0; index < num; ++index)
                {
                    if (updateForm[index].DeployTextFile())
                    {
                        int lineNumber = updateForm[index].DisableMenuItem();
                        // An even DisableMenuItem result gives 8 and an odd one gives 9; for
                        // example, 6 gives 8 and 7 gives 9.
                        updateForm[index].HideMenuItem = (byte)(lineNumber % 2 == 0 ? 8 : 9);
                        // Sets bit 24 of idEnabled. Because this is an OR, several matching
                        // entries leave the same result as one.
                        nodeAvailable.idEnabled |= 16777216;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Replaces an item with one entry from a per-index list held by the DriveCollection.
    /// </summary>
    internal class StubService : QueueCollection
    {
        private DriveCollection nodeAvailable;

        internal StubService(DriveCollection wrapperPosition)
        {
            this.nodeAvailable = wrapperPosition;
        }

        /// <summary>
        /// Returns true only when it called CloneFile. It looks up the index of the item's
        /// ChangeOutline value and checks that the index is within the UncheckResource table and
        /// that the list there is not empty. It then reads a 1-based choice from a bit field; a
        /// value of 255 can turn into a random choice.
        /// </summary>
        public override bool RemoveForm(TextFileToken wrapperPosition)
        {
            bool flag = false;
            NetworkStack overView = wrapperPosition.AddDevice.OrderDrive();
            int changeOutline = overView.ChangeOutline;
            int r1 = this.nodeAvailable.DisconnectAction.CheckView(overView.ChangeOutline);
            // A negative index from CheckView means there is no list for this item, so the result
            // stays false.
            if (r1 >= 0)
            {
                if (r1 < this.nodeAvailable.UncheckResource.Length)
                {
                    ushort[] r2 = this.nodeAvailable.UncheckResource[r1];
                    int num1 = r2.Length;
                    if (num1 > 0)
                    {
                        int formatStub = wrapperPosition.AddDevice.OrderDrive().FormatStub;
                        int hideMenuItem = wrapperPosition.HideMenuItem;
                        int r3 = this.UnregisterActivator(hideMenuItem);
                        // The item's HideMenuItem acts as a mask and the shift is the number of
                        // its trailing zeros. For example, mask 3840 and value 768 give (768 &
                        // 3840) >> 8 = 3, which selects r2[2].
                        int num2 = (hideMenuItem & formatStub) >> r3;
                        // A field equal to 255 is replaced by a random choice only when
                        // AttachReference is set. Otherwise 255 falls to the range check and is
                        // used only if the list has at least 255 entries.
                        if (num2 == (int)byte.MaxValue && wrapperPosition.AttachReference)
                        {
                            wrapperPosition.AddDevice.BuildView(0, wrapperPosition.AddDevice.HideMenuItem);
                            // Next() is non-negative, so the result always lies between 1 and
                            // num1. A new Random is created on each call.
                            num2 = new System.Random().Next() % num1 + 1;
                        }
                        // Zero, or a value larger than the list, leaves the item unchanged and the
                        // result false.
                        if (num2 > 0 && num2 <= num1)
                        {
                            wrapperPosition.CloneFile(r2[num2 - 1]);
                            flag = true;
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Counts trailing zero bits; it gives 32 for input 0. It isolates the lowest set bit, then
        /// subtracts 16, 8, 4, 2 and 1 when that bit falls in the matching mask. For input 8: 32
        /// becomes 31, the 16-mask test subtracts 16 to give 15, the 8-mask subtracts 8 to give 7,
        /// and the 4-mask subtracts 4 to give 3. The 2- and 1-mask tests do not match, so the
        /// result is 3.
        /// </summary>
        private int UnregisterActivator(int wrapperPosition)
        {
            int num = 32;
            // Two's complement keeps only the lowest set bit; for example, 12 & -12 = 4.
            int number = wrapperPosition & -wrapperPosition;
            if (number != 0)
                --num;
            if ((number & (int)ushort.MaxValue) != 0)
                num -= 16;
            if ((number & 16711935) != 0)
                num -= 8;
            if ((number & 252645135) != 0)
                num -= 4;
            if ((number & 858993459) != 0)
                num -= 2;
            if ((number & 1431655765) != 0)
                --num;
            return num;
        }
    }

    /// <summary>
    /// Node with a link to another node, two editor references, three ints, two ConditionQueue
    /// values and an array of TextFileService items.
    /// </summary>
    internal class ProjectInfo
    {
        private ProjectInfo wrapperPosition;
        private SolutionEditor managerHeader;
        private SolutionEditor nodeAvailable;
        private int lineList;
        private int rootManager;
        private int rootId;
        private ConditionQueue captionID;
        private ConditionQueue categoryDisposed;
        private TextFileService[] parentCategory;

        /// <summary>
        /// A new SolutionEditor wraps the dictionary, and the dictionary's AddDevice becomes
        /// ChangeOutline. ConnectDevice starts at 0, and the link and the array start null.
        /// </summary>
        internal ProjectInfo(int wrapperPosition, ControlDictionary managerHeader)
        {
            SolutionEditor dsaPublicKey = new SolutionEditor();
            dsaPublicKey.ReplaceAddin = managerHeader;
            this.rootManager = wrapperPosition;
            this.rootId = managerHeader.AddDevice;
            // RemoveOptions and ViewActivity start as the same SolutionEditor instance. A change
            // through either one is seen through both until one of them is reassigned.
            this.managerHeader = dsaPublicKey;
            this.nodeAvailable = dsaPublicKey;
            this.captionID = ConditionQueue.managerHeader;
            this.categoryDisposed = ConditionQueue.managerHeader;
            this.parentCategory = (TextFileService[])null;
            this.wrapperPosition = (ProjectInfo)null;
        }

        /// <summary>
        /// Link to another ProjectInfo; it is null until set.
        /// </summary>
        internal ProjectInfo DisableOutline
        {
            get
            {
                return this.wrapperPosition;
            }
            set
            {
                this.wrapperPosition = value;
            }
        }

        internal SolutionEditor RemoveOptions
        {
            get
            {
                return this.managerHeader;
            }
            set
            {
                this.managerHeader = value;
            }
        }

        internal SolutionEditor ViewActivity
        {
            get
            {
                return this.nodeAvailable;
            }
            set
            {
                this.nodeAvailable = value;
            }
        }

        internal int ConnectDevice
        {
            get
            {
                return this.lineList;
            }
            set
            {
                this.lineList = value;
            }
        }

        internal int CloneConnection
        {
            get
            {
                return this.rootManager;
            }
            set
            {
                this.rootManager = value;
            }
        }

        internal int ChangeOutline
        {
            get
            {
                return this.rootId;
            }
            set
            {
                this.rootId = value;
            }
        }

        internal ConditionQueue UnregisterActivator
        {
            get
            {
                return this.captionID;
            }
            set
            {
                this.captionID = value;
            }
        }

        internal ConditionQueue FormatStub
        {
            get
            {
                return this.categoryDisposed;
            }
            set
            {
                this.categoryDisposed = value;
            }
        }

        internal TextFileService[] OpenAddin
        {
            get
            {
                return this.parentCategory;
            }
            set
            {
                this.parentCategory = value;
            }
        }
    }

    /// <summary>
    /// Holds per-item values. FormatStub defaults to -1, OpenAddin to
    /// MemoryAttribute.nodeAvailable, and everything else to the zero, false or null defaults.
    /// </summary>
    internal class TextFileService
    {
        private int wrapperPosition;
        private ConditionQueue managerHeader;
        private ConditionQueue nodeAvailable;
        private bool lineList;
        private bool rootManager;
        private int rootId;
        private MemoryAttribute captionID;
        private int categoryDisposed;
        private int parentCategory;
        private int lockDisposed;
        private int childManager;

        internal TextFileService()
        {
            this.rootId = -1;
            this.captionID = MemoryAttribute.nodeAvailable;
        }

        internal int ViewActivity
        {
            get
            {
                return this.wrapperPosition;
            }
            set
            {
                this.wrapperPosition = value;
            }
        }

        internal ConditionQueue ConnectDevice
        {
            get
            {
                return this.managerHeader;
            }
            set
            {
                this.managerHeader = value;
            }
        }

        internal ConditionQueue CloneConnection
        {
            get
            {
                return this.nodeAvailable;
            }
            set
            {
                this.nodeAvailable = value;
            }
        }

        internal bool ChangeOutline
        {
            get
            {
                return this.lineList;
            }
            set
            {
                this.lineList = value;
            }
        }

        internal bool UnregisterActivator
        {
            get
            {
                return this.rootManager;
            }
            set
            {
                this.rootManager = value;
            }
        }

        internal int FormatStub
        {
            get
            {
                return this.rootId;
            }
            set
            {
                this.rootId = value;
            }
        }

        internal MemoryAttribute OpenAddin
        {
            get
            {
                return this.captionID;
            }
            set
            {
                this.captionID = value;
            }
        }

        internal int ShowEditor
        {
            get
            {
                return this.categoryDisposed;
            }
            set
            {
                this.categoryDisposed = value;
            }
        }

        internal int AttachDeployment
        {
            get
            {
                return this.parentCategory;
            }
            set
            {
                this.parentCategory = value;
            }
        }

        internal int AddDevice
        {
            get
            {
                return this.lockDisposed;
            }
            set
            {
                this.lockDisposed = value;
            }
        }

        internal int OpenIcon
        {
            get
            {
                return this.childManager;
            }
            set
            {
                this.childManager = value;
            }
        }
    }

    /// <summary>
    /// Font table made of a 32-bit header value, a record count, a further 16-bit value and an
    /// array of LineSerializer records.
    /// </summary>
    internal class StoreType : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private uint lockDisposed;
        private ushort childUri;
        private ushort containerEnabled;
        private LineSerializer[] valuesInitialized;

        internal StoreType()
        {
            // Fixed tag that marks which table this type represents.
            this.tag = 1146308935U;
        }

        internal uint DeployActivity
        {
            get
            {
                return this.lockDisposed;
            }
            set
            {
                this.lockDisposed = value;
            }
        }

        internal ushort SaveDirectory
        {
            get
            {
                return this.childUri;
            }
            set
            {
                this.childUri = value;
            }
        }

        internal ushort BatchBuildPane
        {
            get
            {
                return this.containerEnabled;
            }
            set
            {
                this.containerEnabled = value;
            }
        }

        internal LineSerializer[] SaveAssembly
        {
            get
            {
                return this.valuesInitialized;
            }
            set
            {
                this.valuesInitialized = value;
            }
        }

        /// <summary>
        /// Reads the table at the stream's current position. The header fields are read in order
        /// and each read is given the validity flag by reference. The count field sizes the record
        /// array; a count of 0 gives an empty array and no records are read.
        /// </summary>
        internal static StoreType RegisterImage(System.IO.Stream wrapperPosition, uint managerHeader)
        {
            StoreType RegisterCursor = new StoreType();
            if (managerHeader > 0U)
                RegisterCursor.IsValid = wrapperPosition.Position + (long)managerHeader <= wrapperPosition.Length;
            // The table's start position is saved before any field is read, and every record
            // parser receives it.
            long num1 = wrapperPosition.Position;
            RegisterCursor.lockDisposed = StoreType.DisconnectAssembly(wrapperPosition, ref RegisterCursor.isValid);
            RegisterCursor.childUri = StoreType.CloneForm(wrapperPosition, ref RegisterCursor.isValid);
            RegisterCursor.containerEnabled = StoreType.CloneForm(wrapperPosition, ref RegisterCursor.isValid);
            RegisterCursor.valuesInitialized = new LineSerializer[(int)RegisterCursor.childUri];
            for (int index = 0; (int)index < (int)RegisterCursor.childUri; ++index)
                RegisterCursor.valuesInitialized[index] = LineSerializer.RegisterImage(wrapperPosition, 0, num1);
            return RegisterCursor;
        }
    }

    /// <summary>
    /// SHA-256 hasher. It collects bytes into a 4-byte word buffer, stores words into a 64-word
    /// schedule, and runs the compression step on each full 16-word block. It keeps eight 32-bit
    /// state words and a running byte count.
    /// </summary>
    internal class EmulatorProvider : GroupLoader
    {
        /// <summary>
        /// Digest size in bytes. It is also used as the shift in NavigateRegistry that takes the
        /// upper 32 bits of the bit length.
        /// </summary>
        private const int wrapperPosition = 32;
        private uint managerHeader;
        private uint nodeAvailable;
        private uint lineList;
        private uint rootManager;
        private uint rootId;
        private uint captionID;
        private uint categoryDisposed;
        private uint parentCategory;
        /// <summary>
        /// Message schedule. Slots 0 to 15 hold the current block, and JoinActivity fills slots 16
        /// to 63 from them.
        /// </summary>
        private uint[] lockDisposed;
        /// <summary>
        /// Number of complete words in the current block, from 0 to 15.
        /// </summary>
        private int childManager;
        private byte[] currentVariable;
        /// <summary>
        /// Number of bytes waiting in currentVariable, from 0 to 3.
        /// </summary>
        private int cancelInitialized;
        /// <summary>
        /// Total bytes fed in so far; finalization multiplies it by 8 to get the bit length.
        /// </summary>
        private long namesDisposed;
        /// <summary>
        /// Round constants; round i adds entry i.
        /// </summary>
        private static readonly uint[] dataLength = new uint[64]
        {
      1116352408U,
      1899447441U,
      3049323471U,
      3921009573U,
      961987163U,
      1508970993U,
      2453635748U,
      2870763221U,
      3624381080U,
      310598401U,
      607225278U,
      1426881987U,
      1925078388U,
      2162078206U,
      2614888103U,
      3248222580U,
      3835390401U,
      4022224774U,
      264347078U,
      604807628U,
      770255983U,
      1249150122U,
      1555081692U,
      1996064986U,
      2554220882U,
      2821834349U,
      2952996808U,
      3210313671U,
      3336571891U,
      3584528711U,
      113926993U,
      338241895U,
      666307205U,
      773529912U,
      1294757372U,
      1396182291U,
      1695183700U,
      1986661051U,
      2177026350U,
      2456956037U,
      2730485921U,
      2820302411U,
      3259730800U,
      3345764771U,
      3516065817U,
      3600352804U,
      4094571909U,
      275423344U,
      430227734U,
      506948616U,
      659060556U,
      883997877U,
      958139571U,
      1322822218U,
      1537002063U,
      1747873779U,
      1955562222U,
      2024104815U,
      2227730452U,
      2361852424U,
      2428436474U,
      2756734187U,
      3204031479U,
      3329325298U
        };

        internal EmulatorProvider()
        {
            this.ConnectEditor();
        }

        /// <summary>
        /// Resets all state to the initial hash words and zero counters. It allocates new arrays,
        /// so the padding in later blocks can rely on the schedule starting at zero.
        /// </summary>
        private void ConnectEditor()
        {
            this.currentVariable = new byte[4];
            this.lockDisposed = new uint[64];
            this.managerHeader = 1779033703U;
            this.nodeAvailable = 3144134277U;
            this.lineList = 1013904242U;
            this.rootManager = 2773480762U;
            this.rootId = 1359893119U;
            this.captionID = 2600822924U;
            this.categoryDisposed = 528734635U;
            this.parentCategory = 1541459225U;
            this.childManager = 0;
            this.cancelInitialized = 0;
            this.namesDisposed = 0L;
        }

        /// <summary>
        /// Hashes bytes offset to offset+count-1 of the array and returns a new 32-byte digest.
        /// Each call resets the state first, so earlier calls do not affect the result.
        /// </summary>
        internal override byte[] ReduceReference(byte[] wrapperPosition, int managerHeader, int nodeAvailable)
        {
            byte[] reduceReference = new byte[(EmulatorProvider.wrapperPosition)];
            this.ConnectEditor();
            this.BuildDatabase(wrapperPosition, managerHeader, nodeAvailable);
            this.DeleteTreeNode(reduceReference, 0);
            return reduceReference;
        }

        /// <summary>
        /// Reads four bytes big-endian; bytes 0, 0, 1, 2 give 258.
        /// </summary>
        private uint SelectStub(byte[] wrapperPosition, int managerHeader)
        {
            return ((uint)wrapperPosition[(managerHeader)] << 24 | (uint)wrapperPosition[(managerHeader + 1)] << 16 | (uint)wrapperPosition[(managerHeader + 2)] << 8 | wrapperPosition[(managerHeader + 3)]);
        }

        /// <summary>
        /// Writes the value big-endian, so 258 becomes the bytes 0, 0, 1, 2 at the offset.
        /// </summary>
        internal void InsertSolution(uint wrapperPosition, byte[] managerHeader, int nodeAvailable)
        {
            managerHeader[(nodeAvailable)] = (byte)((int)wrapperPosition >> 24);
            managerHeader[(nodeAvailable + 1)] = (byte)((int)wrapperPosition >> 16);
            managerHeader[(nodeAvailable + 2)] = (byte)((int)wrapperPosition >> 8);
            managerHeader[(nodeAvailable + 3)] = (byte)wrapperPosition;
        }

        /// <summary>
        /// Adds one byte to the word buffer and counts it. The fourth byte completes a word, which
        /// goes into the schedule.
        /// </summary>
        private void BuildDatabase(byte wrapperPosition)
        {
            int cancelInitialized = this.cancelInitialized;
            this.cancelInitialized = cancelInitialized + 1;
            this.currentVariable[(cancelInitialized)] = wrapperPosition;
            if (this.cancelInitialized == this.currentVariable.Length)
            {
                this.UncheckImage(this.currentVariable, 0);
                this.cancelInitialized = 0;
            }
            ++this.namesDisposed;
        }

        /// <summary>
        /// First fills any partly filled word byte by byte, then copies whole words straight from
        /// the input, then handles the remainder byte by byte. For 10 bytes starting from an empty
        /// buffer, two whole words are copied and 2 bytes are buffered. The strict &gt; sends a
        /// final exact 4 bytes through the byte path, which gives the same result.
        /// </summary>
        private void BuildDatabase(byte[] wrapperPosition, int managerHeader, int nodeAvailable)
        {
            while (this.cancelInitialized != 0 && nodeAvailable > 0)
            {
                this.BuildDatabase(wrapperPosition[(managerHeader)]);
                ++managerHeader;
                --nodeAvailable;
            }
            while (nodeAvailable > this.currentVariable.Length)
            {
                this.UncheckImage(wrapperPosition, managerHeader);
                managerHeader += this.currentVariable.Length;
                nodeAvailable -= this.currentVariable.Length;
                this.namesDisposed += (long)this.currentVariable.Length;
            }
            while (nodeAvailable > 0)
            {
                this.BuildDatabase(wrapperPosition[(managerHeader)]);
                ++managerHeader;
                --nodeAvailable;
            }
        }

        /// <summary>
        /// Finalizes the hash. The bit length is captured before padding so the padding is not
        /// counted in it. A 128 byte is appended, then zero bytes until the word is complete. The
        /// length is placed in words 14 and 15 and the final block is compressed. For 3 input
        /// bytes, the 128 completes word 0 and the length is 24.
        /// </summary>
        private void HideMenuItem()
        {
            long namesDisposed = this.namesDisposed << 3;
            this.BuildDatabase((byte)128);
            while (this.cancelInitialized != 0)
                this.BuildDatabase((byte)0);
            this.NavigateRegistry(namesDisposed);
            this.JoinActivity();
        }

        /// <summary>
        /// Stores a big-endian word in the next schedule slot and compresses the block when the
        /// 16th slot is filled.
        /// </summary>
        private void UncheckImage(byte[] wrapperPosition, int managerHeader)
        {
            this.lockDisposed[this.childManager] = this.SelectStub(wrapperPosition, managerHeader);
            EmulatorProvider emulatorProvider = this;
            int num = emulatorProvider.childManager + 1;
            emulatorProvider.childManager = num;
            if (num != 16)
                return;
            this.JoinActivity();
        }

        /// <summary>
        /// The two length words need slots 14 and 15 to be free. If 15 words are already used, that
        /// block is compressed first and the length goes into a new zeroed block. The unused slots
        /// below 14 are already zero because JoinActivity clears them.
        /// </summary>
        private void NavigateRegistry(long wrapperPosition)
        {
            if (this.childManager > 14)
                this.JoinActivity();
            this.lockDisposed[14] = (uint)((ulong)wrapperPosition >> EmulatorProvider.wrapperPosition);
            this.lockDisposed[15] = (uint)wrapperPosition;
        }

        /// <summary>
        /// Finalizes, writes the eight state words big-endian at offsets 0 to 28 of the buffer, and
        /// returns 32. The state is left finalized, so more data needs ConnectEditor before it is
        /// fed in.
        /// </summary>
        private int DeleteTreeNode(byte[] wrapperPosition, int managerHeader)
        {
            this.HideMenuItem();
            this.InsertSolution(this.managerHeader, wrapperPosition, managerHeader);
            this.InsertSolution(this.nodeAvailable, wrapperPosition, managerHeader + 4);
            this.InsertSolution(this.lineList, wrapperPosition, managerHeader + 8);
            this.InsertSolution(this.rootManager, wrapperPosition, managerHeader + 12);
            this.InsertSolution(this.rootId, wrapperPosition, managerHeader + 16);
            this.InsertSolution(this.captionID, wrapperPosition, managerHeader + 20);
            this.InsertSolution(this.categoryDisposed, wrapperPosition, managerHeader + 24);
            this.InsertSolution(this.parentCategory, wrapperPosition, managerHeader + 28);
            return (EmulatorProvider.wrapperPosition);
        }

        /// <summary>
        /// Compresses one block. It expands the 16 words to 64, runs 64 rounds, adds the result
        /// into the state, and resets the block.
        /// </summary>
        private void JoinActivity()
        {
            // Each new word combines the words 2, 7, 15 and 16 places back, using the two small
            // sigma functions.
            for (int index = 16; index <= 63; ++index)
                this.lockDisposed[index] = EmulatorProvider.DisableXmlFile(this.lockDisposed[index - 2]) + this.lockDisposed[index - 7] + EmulatorProvider.FindStore(this.lockDisposed[index - 15]) + this.lockDisposed[index - 16];
            uint num1 = this.managerHeader;
            uint num2 = this.nodeAvailable;
            uint num3 = this.lineList;
            uint num4 = this.rootManager;
            uint num5 = this.rootId;
            uint num6 = this.captionID;
            uint num7 = this.categoryDisposed;
            uint num8 = this.parentCategory;
            int index1 = 0;
            // Eight passes of eight unrolled rounds give the 64 rounds. The working variables
            // change roles in each line, so no shifting of values is needed between rounds.
            for (int index2 = 0; index2 < 8; ++index2)
            {
                num8 += EmulatorProvider.ToggleAspect(num5, num6, num7) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num4 += num8;
                num8 += EmulatorProvider.AttachReference(num1, num2, num3);
                ++index1;
                num7 += EmulatorProvider.ToggleAspect(num4, num5, num6) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num3 += num7;
                num7 += EmulatorProvider.AttachReference(num8, num1, num2);
                ++index1;
                num6 += EmulatorProvider.ToggleAspect(num3, num4, num5) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num2 += num6;
                num6 += EmulatorProvider.AttachReference(num7, num8, num1);
                ++index1;
                num5 += EmulatorProvider.ToggleAspect(num2, num3, num4) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num1 += num5;
                num5 += EmulatorProvider.AttachReference(num6, num7, num8);
                ++index1;
                num4 += EmulatorProvider.ToggleAspect(num1, num2, num3) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num8 += num4;
                num4 += EmulatorProvider.AttachReference(num5, num6, num7);
                ++index1;
                num3 += EmulatorProvider.ToggleAspect(num8, num1, num2) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num7 += num3;
                num3 += EmulatorProvider.AttachReference(num4, num5, num6);
                ++index1;
                num2 += EmulatorProvider.ToggleAspect(num7, num8, num1) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num6 += num2;
                num2 += EmulatorProvider.AttachReference(num3, num4, num5);
                ++index1;
                num1 += EmulatorProvider.ToggleAspect(num6, num7, num8) + EmulatorProvider.dataLength[index1] + this.lockDisposed[index1];
                num5 += num1;
                num1 += EmulatorProvider.AttachReference(num2, num3, num4);
                ++index1;
            }
            this.managerHeader += num1;
            this.nodeAvailable += num2;
            this.lineList += num3;
            this.rootManager += num4;
            this.rootId += num5;
            this.captionID += num6;
            this.categoryDisposed += num7;
            this.parentCategory += num8;
            // The word count is reset and slots 0 to 15 are cleared, so the next block and the
            // final padding start from zero.
            this.childManager = 0;
            Array.Clear((Array)this.lockDisposed, 0, 16);
        }

        /// <summary>
        /// Big Sigma1 of the first argument plus Choose, in which each bit of the first argument
        /// selects between the other two.
        /// </summary>
        private static uint ToggleAspect(uint wrapperPosition, uint managerHeader, uint nodeAvailable)
        {
            return ((wrapperPosition >> 6 | wrapperPosition << 26) ^ (wrapperPosition >> 11 | wrapperPosition << 21) ^ (wrapperPosition >> 25 | wrapperPosition << 7)) + (wrapperPosition & managerHeader ^ ~wrapperPosition & nodeAvailable);
        }

        /// <summary>
        /// Big Sigma0 of the first argument plus Majority, which takes each bit from whichever
        /// value at least two of the three inputs share.
        /// </summary>
        private static uint AttachReference(uint wrapperPosition, uint managerHeader, uint nodeAvailable)
        {
            return ((wrapperPosition >> 2 | wrapperPosition << 30) ^ (wrapperPosition >> 13 | wrapperPosition << 19) ^ (wrapperPosition >> 22 | wrapperPosition << 10)) + (wrapperPosition & managerHeader ^ wrapperPosition & nodeAvailable ^ managerHeader & nodeAvailable);
        }

        /// <summary>
        /// Small sigma0 used in schedule expansion; the last term is a plain shift, not a rotation.
        /// </summary>
        private static uint FindStore(uint wrapperPosition)
        {
            return (wrapperPosition >> 7 | wrapperPosition << 25) ^ (wrapperPosition >> 18 | wrapperPosition << 14) ^ wrapperPosition >> 3;
        }

        /// <summary>
        /// Small sigma1 used in schedule expansion; it combines two rotations with a shift right by
        /// 10.
        /// </summary>
        private static uint DisableXmlFile(uint wrapperPosition)
        {
            return (wrapperPosition >> 17 | wrapperPosition << 15) ^ (wrapperPosition >> 19 | wrapperPosition << 13) ^ wrapperPosition >> 10;
        }
    }
	}
