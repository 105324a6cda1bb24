/*
 * Parses the header of a single font, or of one font inside a font collection, into a table
 * directory keyed by 32-bit tag. It also supplies the big-endian readers and raw-block types that
 * the parsers share. ClientFactory.DisposeMethod reads the header from messageCollection and fills
 * lockMap, and it may also build the childVariable order. It then hands off to JoinEmulator and
 * copies one directory value per table into activeManager.DisposeGroup; afterwards ExitAssistant
 * seeks the stream to a table. Every static reader in ViewCollection ANDs its success into a ref
 * bool, so one short read anywhere leaves the flag false. ToolboxType and AddinType parse a list
 * of 16-bit id ranges, each mapped to a byte blob, which EditMenu looks up by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds one font's table directory read from messageCollection: addressAvailable picks the
    /// font when the stream is a collection, and lockMap maps each table tag to its directory
    /// record.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ClientFactory : ConditionType
    {
        /// <summary>
        /// Zero-based index of the font to read from a collection. DisposeMethod checks that it is
        /// below the collection's font count and throws ArgumentOutOfRangeException otherwise. It
        /// is not read for a single-font stream.
        /// </summary>
        int addressAvailable;
        /// <summary>
        /// Directory records keyed by tag; if a tag appears twice in the directory, only its last
        /// record is kept.
        /// </summary>
        Dictionary<int, ViewService> lockMap;

        // Parameter name and message of the collection-index error: strings of the hidden table in this part.
        static string topicsLimited { get { throw HiddenTable.NotShipped(); } }
        static string messageBlocked { get { throw HiddenTable.NotShipped(); } }

        /// <summary>
        /// Reads the first font of the stream, passing ConditionType.lastPropStore on to the base
        /// constructor.
        /// </summary>
        internal ClientFactory(Stream lineAvailable)
            : this(lineAvailable, 0, ConditionType.lastPropStore)
        {
        }

        /// <summary>
        /// Selects the font at managerInitialized within a collection, with the same base argument
        /// as the one-argument form.
        /// </summary>
        internal ClientFactory(Stream lineAvailable, int managerInitialized)
            : this(lineAvailable, managerInitialized, ConditionType.lastPropStore)
        {
        }

        /// <summary>
        /// Only stores its arguments; the stream is not read until DisposeMethod runs.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ClientFactory(Stream lineAvailable, int managerInitialized, params int[] activeMessage)
            : base(activeMessage)
        {
            messageCollection = lineAvailable;
            this.addressAvailable = managerInitialized;
            this.lockMap = new Dictionary<int, ViewService>();
        }

        internal override void DisposeMethod(AssemblyService lineAvailable)
        {
            // Success flag shared by every read below; any short read turns it false, and it stays
            // false from then on.
            bool managerInitialized = true;
            // The first 32-bit big-endian value decides the layout: either a collection header or
            // a single font's version.
            uint typeExist = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
            if ((int)typeExist == OtfTableTag.Ttcf)
            {
                // Two 32-bit fields follow the collection tag, and only the second one, the number
                // of fonts, is used.
                uint factoryLayout = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                uint navigateLabel = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                // Example: a collection of 3 fonts accepts indices 0 to 2, while index 3 or -1
                // throws before any offset is read.
                if (addressAvailable < 0 || addressAvailable >= navigateLabel)
                {
                    throw new ArgumentOutOfRangeException(topicsLimited, messageBlocked);
                }

                // Keeps offsets only up to the wanted font; for example, index 2 needs three
                // slots.
                uint[] untitledOption = new uint[addressAvailable + 1];
                // Keeps reading while offsets are still needed, and past that point only while
                // reads keep succeeding. Example: with 4 fonts and index 1, offsets 0 to 3 are
                // read and only offsets 0 and 1 are kept.
                for (int j = 0; j < navigateLabel && (j < untitledOption.Length || managerInitialized); j++)
                {
                    uint offsetEntry = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                    if (j < untitledOption.Length)
                    {
                        untitledOption[j] = offsetEntry;
                    }
                }

                // Jumps to the chosen font's header and reads its version, so the code below
                // treats it like a single font.
                messageCollection.Seek(untitledOption[addressAvailable], SeekOrigin.Begin);
                typeExist = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
            }

            // Takes the upper 16 bits of the version. For example, 0x00010000 / 65536 gives 1,
            // which is accepted alongside the Otto and True tags.
            uint typeIndex = typeExist / 65536;
            if (typeIndex == 1 || (int)typeExist == OtfTableTag.Otto || (int)typeExist == OtfTableTag.True)
            {
                // Number of directory records; the three 16-bit fields after it are read only to
                // move past them.
                ushort mediumFile = ViewCollection.UpdateAddin(messageCollection, ref managerInitialized);
                ViewCollection.UpdateAddin(messageCollection, ref managerInitialized);
                ViewCollection.UpdateAddin(messageCollection, ref managerInitialized);
                ViewCollection.UpdateAddin(messageCollection, ref managerInitialized);
                int j = 0;
                bool selectLayout = false;
                // When no order was supplied, one is built with Head, Maxp and Hhea first,
                // followed by the other tags in directory order. The array is sized to the record
                // count, and a supplied order is left untouched.
                if (childVariable == null)
                {
                    childVariable = new int[mediumFile];
                    childVariable[0] = OtfTableTag.Head;
                    childVariable[1] = OtfTableTag.Maxp;
                    childVariable[2] = OtfTableTag.Hhea;
                    j = 3;
                    selectLayout = true;
                }

                for (int mixerSchedule = 0; mixerSchedule < mediumFile; mixerSchedule++)
                {
                    ViewService applicationOption = new ViewService();
                    // Each record is four 32-bit values: the tag, a value later copied to
                    // NavigatePane, the table's absolute offset and its length.
                    applicationOption.lineAvailable = (int)ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                    applicationOption.managerInitialized = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                    applicationOption.activeMessage = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                    applicationOption.lastPropStore = ViewCollection.ReplaceTreeNode(messageCollection, ref managerInitialized);
                    // Uses indexer assignment, so a duplicate tag overwrites the earlier record
                    // instead of throwing.
                    lockMap[applicationOption.lineAvailable] = applicationOption;
                    // The tag is already known not to be Head, Hhea or Maxp, so the trailing
                    // expression reduces to selectLayout. Tags are therefore appended only when
                    // the order was built here, and the three already placed are skipped.
                    if (j > 0 && applicationOption.lineAvailable != OtfTableTag.Head && applicationOption.lineAvailable != OtfTableTag.Hhea && applicationOption.lineAvailable != OtfTableTag.Maxp && (!selectLayout && applicationOption.lineAvailable == OtfTableTag.Maxp ? false : selectLayout || applicationOption.lineAvailable == OtfTableTag.Maxp || applicationOption.lineAvailable == OtfTableTag.Hhea))
                    {
                        childVariable[j] = applicationOption.lineAvailable;
                        j += 1;
                    }
                }
            }
            else
            {
                // Unrecognized version: the flag is cleared so JoinEmulator is skipped, and
                // lockMap gets no records.
                managerInitialized = false;
            }

            // JoinEmulator runs only when every header read succeeded.
            if (managerInitialized)
            {
                JoinEmulator(lineAvailable);
            }

            // Runs even after a failed read. It copies each record's second field onto the
            // matching entry of activeManager.DisposeGroup and skips tags that are absent there.
            foreach (KeyValuePair<int, ViewService> agentCache in lockMap)
            {
                if (activeManager.DisposeGroup.ContainsKey(agentCache.Key))
                {
                    activeManager.DisposeGroup[agentCache.Key].NavigatePane = agentCache.Value.managerInitialized;
                }
            }
        }

        /// <summary>
        /// Seeks the stream to the table's offset and returns its length. A tag missing from
        /// lockMap throws KeyNotFoundException; EditSymbol tells beforehand whether the tag is
        /// present.
        /// </summary>
        protected override uint ExitAssistant(int lineAvailable)
        {
            ViewService agentCache = lockMap[lineAvailable];
            messageCollection.Seek(agentCache.activeMessage, SeekOrigin.Begin);
            return agentCache.lastPropStore;
        }

        protected override bool EditSymbol(int lineAvailable)
        {
            return lockMap.ContainsKey(lineAvailable);
        }

        /// <summary>
        /// One directory record: lineAvailable is the tag, activeMessage the absolute offset and
        /// lastPropStore the length.
        /// </summary>
        class ViewService
        {
            internal int lineAvailable;
            internal uint managerInitialized;
            internal uint activeMessage;
            internal uint lastPropStore;

            internal string ReplaceComponent
            {
                get
                {
                    // Unpacks the tag big-endian into four quoted characters, using the same byte
                    // order ReplaceTreeNode used to assemble it.
                    return string.Format("'{0}{1}{2}{3}'", (char)((lineAvailable >> 24) & 0xFF), (char)((lineAvailable >> 16) & 0xFF), (char)((lineAvailable >> 8) & 0xFF), (char)(lineAvailable & 0xFF));
                }
            }

            public override string ToString()
            {
                // Invariant culture keeps the numbers free of locale-specific formatting.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {1}, {2}, {3}", ReplaceComponent, lineAvailable, activeMessage, lastPropStore);
            }
        }
    }

    /// <summary>
    /// Parses a block whose header is a 16-bit field and a 32-bit offset to a counted list of
    /// id-range entries, and keeps those entries for lookup by id.
    /// </summary>
    internal class ToolboxType : ViewCollection
    {
        /// <summary>
        /// Entries in file order; EditMenu scans them from first to last.
        /// </summary>
        private AddinType[] addressHeader;
        internal ToolboxType()
        {
            // Same 12 that QuotePackage compares the declared size against.
            dataLength = 12;
        }

        /// <summary>
        /// Reads from the current position cmd, and both the list and every entry's data are
        /// located relative to cmd + os. On return the stream sits just past the last entry record.
        /// </summary>
        internal static ToolboxType QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long cmd = lineAvailable.Position;
            ToolboxType dt = new ToolboxType();
            // Only a declared size above 12 is checked, and BatchBuild becomes false when the
            // block would run past the end of the stream.
            if (managerInitialized > 12)
            {
                dt.BatchBuild = (cmd + managerInitialized <= lineAvailable.Length) ? true : false;
            }

            // The first 16-bit field is read only to advance the stream.
            ushort v = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            uint os = ViewCollection.ReplaceTreeNode(lineAvailable, ref dt.uriToken);
            long seek = lineAvailable.Seek(cmd + os, SeekOrigin.Begin);
            ushort count = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            dt.addressHeader = new AddinType[count];
            for (int i = 0; i < count; i += 1)
            {
                // Passing 12 means AddinType's size check, which applies only above 16, never
                // runs; each entry reads its data relative to cmd + os.
                dt.addressHeader[i] = AddinType.QuotePackage(lineAvailable, 12, (uint)(cmd + os));
            }

            return dt;
        }

        /// <summary>
        /// Returns the bytes of the first entry whose inclusive range holds the id, or null if none
        /// does. Example: with ranges 5–9 and 10–12, id 10 selects the second entry.
        /// </summary>
        internal byte[] EditMenu(ushort lineAvailable)
        {
            for (int index = 0; index < addressHeader.Length; index += 1)
            {
                if (addressHeader[index].ReplaceSelection <= lineAvailable && lineAvailable <= addressHeader[index].ExtractDirectory)
                {
                    byte[] arr = addressHeader[index].FreeOptions;
                    // Leading bytes 31, 139, 8 are the gzip header with the deflate method. Such
                    // data is passed through StubService.FlateDecode and the result is stored back
                    // on the entry, so the step runs once per entry.
                    if (arr != null && arr.Length > 2 && arr[0] == 31 && arr[1] == 139 && arr[2] == 8)
                    {
                        MemoryStream stream = new MemoryStream(arr);
                        DirectoryContext d = StubService.FlateDecode(stream);
                        arr = d.DetachVector();
                        addressHeader[index].FreeOptions = arr;
                    }

                    return arr;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// One entry of the range list: an inclusive 16-bit range plus a byte blob copied from the
    /// stream.
    /// </summary>
    internal class AddinType : ViewCollection
    {
        private ushort filterToken;
        private ushort firstValues;
        private byte[] urlHeader;

        internal AddinType()
        {
            dataLength = 16;
        }

        internal ushort ReplaceSelection
        {
            get { return filterToken; }
        }

        internal ushort ExtractDirectory
        {
            get { return firstValues; }
        }

        internal byte[] FreeOptions
        {
            get { return urlHeader; }
            set { urlHeader = value; }
        }

        internal static AddinType QuotePackage(Stream lineAvailable, uint managerInitialized, uint activeMessage)
        {
            long cmd = lineAvailable.Position;
            AddinType dt = new AddinType();
            if (managerInitialized > 16)
            {
                dt.BatchBuild = (cmd + managerInitialized <= lineAvailable.Length) ? true : false;
            }

            dt.filterToken = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            dt.firstValues = ViewCollection.UpdateAddin(lineAvailable, ref dt.uriToken);
            uint os = ViewCollection.ReplaceTreeNode(lineAvailable, ref dt.uriToken);
            uint length = ViewCollection.ReplaceTreeNode(lineAvailable, ref dt.uriToken);
            // Counts the bytes left in the stream after the blob's absolute start. Example: stream
            // length 1000, base 200 and offset 700 leave 100, so a declared 300 is cut to 100 and
            // the entry is marked invalid. A start past the end gives 0 bytes.
            long available = lineAvailable.Length - ((long)activeMessage + os);
            if (length > available)
            {
                dt.uriToken = false;
                length = available > 0 ? (uint)available : 0;
            }

            dt.urlHeader = new byte[length];
            // The position is saved and restored so the caller's next entry read starts right
            // after this record.
            long currentPosition = lineAvailable.Position;
            long seek = lineAvailable.Seek(activeMessage + os, SeekOrigin.Begin);
            int r = lineAvailable.Read(dt.urlHeader, 0, (int)length);
            lineAvailable.Position = currentPosition;
            return dt;
        }
    }

    /// <summary>
    /// Base of the parsed blocks: a validity flag, a nominal size, raw bytes and a 32-bit value,
    /// plus static big-endian readers that report short reads through a ref bool.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ViewCollection
    {
        /// <summary>
        /// Per-thread 4-byte scratch buffer shared by the small readers. Each call overwrites it,
        /// so its contents hold only until the next read on the same thread.
        /// </summary>
        [ThreadStatic]
        private static byte[] pathInstance;
        /// <summary>
        /// Starts true; readers AND their success into it, so it ends false after any short read or
        /// clamped block.
        /// </summary>
        protected bool uriToken;
        protected int dataLength;
        protected byte[] previousGenerator;
        protected uint sessionHeader;

        internal ViewCollection()
        {
            uriToken = true;
        }

        protected static byte[] InsertDevice
        {
            get
            {
                if (pathInstance == null)
                {
                    pathInstance = new byte[4];
                }

                return pathInstance;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool BatchBuild
        {
            get
            {
                return uriToken;
            }

            set
            {
                uriToken = value;
            }
        }

        internal int InsertPane
        {
            get
            {
                return dataLength;
            }

            set
            {
                dataLength = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] OpenOutline
        {
            get
            {
                return previousGenerator;
            }

            internal set
            {
                previousGenerator = value;
            }
        }

        /// <summary>
        /// ClientFactory stores each table's second directory field here.
        /// </summary>
        internal uint NavigatePane
        {
            get
            {
                return sessionHeader;
            }

            set
            {
                sessionHeader = value;
            }
        }

        /// <summary>
        /// Decodes a signed 16-bit value with 2 fractional bits: the upper 14 bits are the integer
        /// part, sign-extended from bit 13, and the lower 2 bits count quarters. Example: 0xFFFE
        /// gives -1 plus 2/4, which is -0.5, and 0x0009 gives 2.25.
        /// </summary>
        internal static double ResolveContext(Stream lineAvailable, ref bool managerInitialized)
        {
            ushort argument = ViewCollection.UpdateAddin(lineAvailable, ref managerInitialized);
            ushort isInt = (ushort)(argument >> 2);
            if ((isInt & 8192) == 8192)
            {
                // Fills the top two bits so the 14-bit value keeps its sign once cast to short.
                isInt = (ushort)(isInt | 49152);
            }

            short isChar = (short)isInt;
            double added = isChar + (argument & 3) / 4d;
            return added;
        }

        /// <summary>
        /// Reads four bytes big-endian into the scratch buffer. On a short read the flag turns
        /// false, and the unread bytes keep whatever the buffer held before.
        /// </summary>
        internal static uint ReplaceTreeNode(Stream lineAvailable, ref bool managerInitialized)
        {
            byte[] lengthValue = InsertDevice;
            int r = lineAvailable.Read(lengthValue, 0, 4);
            managerInitialized = (managerInitialized && r == 4) ? true : false;
            return ((uint)lengthValue[0] << 24) + ((uint)lengthValue[1] << 16) + ((uint)lengthValue[2] << 8) + lengthValue[3];
        }

        /// <summary>
        /// Same as ReplaceTreeNode but for three bytes, giving 0 to 16777215.
        /// </summary>
        internal static uint EditBitmap(Stream lineAvailable, ref bool managerInitialized)
        {
            byte[] k = InsertDevice;
            int r = lineAvailable.Read(k, 0, 3);
            managerInitialized = (managerInitialized && r == 3) ? true : false;
            return ((uint)k[0] << 16) + ((uint)k[1] << 8) + k[2];
        }

        /// <summary>
        /// Signed 16.16 fixed point, where the int cast keeps the sign. Example: 0x00018000 gives
        /// 1.5 and 0xFFFF0000 gives -1.
        /// </summary>
        internal static double CheckPath(Stream lineAvailable, ref bool managerInitialized)
        {
            return (double)(int)ReplaceTreeNode(lineAvailable, ref managerInitialized) / 65536;
        }

        internal static ushort UpdateAddin(Stream lineAvailable, ref bool managerInitialized)
        {
            byte[] f2Dot14 = InsertDevice;
            int r = lineAvailable.Read(f2Dot14, 0, 2);
            managerInitialized = (managerInitialized && r == 2) ? true : false;
            return (ushort)((f2Dot14[0] << 8) + f2Dot14[1]);
        }

        internal static short ShowNetwork(Stream lineAvailable, ref bool managerInitialized)
        {
            return (short)ViewCollection.UpdateAddin(lineAvailable, ref managerInitialized);
        }

        /// <summary>
        /// At the end of the stream ReadByte gives -1, so the flag turns false and the cast returns
        /// 255.
        /// </summary>
        internal static byte UpdateOptions(Stream lineAvailable, ref bool managerInitialized)
        {
            int lengthValue = lineAvailable.ReadByte();
            managerInitialized = (managerInitialized && lengthValue != -1) ? true : false;
            return (byte)lengthValue;
        }

        internal static void BuildPlugin(Stream lineAvailable, byte[] managerInitialized, ref bool activeMessage)
        {
            BuildPlugin(lineAvailable, managerInitialized, 0, managerInitialized.Length, ref activeMessage);
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked for, and any shortfall clears the flag.
        /// </summary>
        internal static void BuildPlugin(Stream lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore, ref bool childVariable)
        {
            int r = lineAvailable.Read(managerInitialized, activeMessage, lastPropStore);
            childVariable = (childVariable && r == lastPropStore) ? true : false;
        }

        internal static void ReplaceVector(Stream lineAvailable, ushort[] managerInitialized, ref bool activeMessage)
        {
            // Uses the shared scratch buffer for up to two values and allocates a new buffer
            // otherwise.
            byte[] fLength = managerInitialized.Length * 2 > InsertDevice.Length ? new byte[managerInitialized.Length * 2] : InsertDevice;
            int r = lineAvailable.Read(fLength, 0, managerInitialized.Length * 2);
            activeMessage = !activeMessage ? false : (r == managerInitialized.Length * 2) ? true : false;
            for (int i = 0; i < managerInitialized.Length; i++)
            {
                managerInitialized[i] = (ushort)((fLength[2 * i] << 8) + fLength[(2 * i) + 1]);
            }
        }

        /// <summary>
        /// Stores unsigned 16-bit values, 0 to 65535, in an int array.
        /// </summary>
        internal static void ReplaceVector(Stream lineAvailable, int[] managerInitialized, ref bool activeMessage)
        {
            byte[] iLength = managerInitialized.Length * 2 > InsertDevice.Length ? new byte[managerInitialized.Length * 2] : InsertDevice;
            int r = lineAvailable.Read(iLength, 0, managerInitialized.Length * 2);
            activeMessage = (activeMessage && r == managerInitialized.Length * 2) ? true : false;
            for (int i = 0; i < managerInitialized.Length; i++)
            {
                managerInitialized[i] = (ushort)((iLength[2 * i] << 8) + iLength[(2 * i) + 1]);
            }
        }

        internal static void HideDevice(Stream lineAvailable, short[] managerInitialized, ref bool activeMessage)
        {
            byte[] buffer = managerInitialized.Length * 2 > InsertDevice.Length ? new byte[managerInitialized.Length * 2] : InsertDevice;
            int r = lineAvailable.Read(buffer, 0, managerInitialized.Length * 2);
            activeMessage = !activeMessage ? false : (r == managerInitialized.Length * 2) ? true : false;
            for (int i = 0; i < managerInitialized.Length; i++)
            {
                managerInitialized[i] = (short)((buffer[2 * i] << 8) + buffer[(2 * i) + 1]);
            }
        }

        /// <summary>
        /// Unlike the int overload of ReplaceVector, values here are sign-extended, so bytes FF FF
        /// give -1.
        /// </summary>
        internal static void HideDevice(Stream lineAvailable, int[] managerInitialized, ref bool activeMessage)
        {
            byte[] buffer = managerInitialized.Length * 2 > InsertDevice.Length ? new byte[managerInitialized.Length * 2] : InsertDevice;
            int r = lineAvailable.Read(buffer, 0, managerInitialized.Length * 2);
            activeMessage = (activeMessage && r == managerInitialized.Length * 2) ? true : false;
            for (int i = 0; i < managerInitialized.Length; i++)
            {
                managerInitialized[i] = (short)((buffer[2 * i] << 8) + buffer[(2 * i) + 1]);
            }
        }

        /// <summary>
        /// Reads count * 4 bytes as big-endian 32-bit values; only a single value fits the scratch
        /// buffer.
        /// </summary>
        internal static void CleanAssembly(Stream lineAvailable, uint[] managerInitialized, ref bool activeMessage)
        {
            byte[] buffer = managerInitialized.Length * 4 > InsertDevice.Length ? new byte[managerInitialized.Length * 4] : InsertDevice;
            int r = lineAvailable.Read(buffer, 0, managerInitialized.Length * 4);
            activeMessage = (activeMessage && r == managerInitialized.Length * 4) ? true : false;
            int t = 0;
            for (int i = 0; i < managerInitialized.Length; i++)
            {
                t = 4 * i;
                managerInitialized[i] = ((uint)buffer[t] << 24) + ((uint)buffer[t + 1] << 16) + ((uint)buffer[t + 2] << 8) + buffer[t + 3];
            }
        }

        /// <summary>
        /// Copies a raw block of the given size from the current position, clamped to what remains,
        /// and clamping marks the block invalid. Example: with 50 bytes left, a size of 80 yields
        /// 50 bytes.
        /// </summary>
        internal static ViewCollection QuotePackage(Stream lineAvailable, uint managerInitialized)
        {
            long currentPosition = lineAvailable.Position;
            ViewCollection te = new ViewCollection();
            if (managerInitialized > 12)
            {
                te.BatchBuild = (currentPosition + managerInitialized <= lineAvailable.Length) ? true : false;
            }

            long available = lineAvailable.Length - currentPosition;
            if (managerInitialized > available)
            {
                te.uriToken = false;
                managerInitialized = available > 0 ? (uint)available : 0;
            }

            te.previousGenerator = new byte[managerInitialized];
            int r = lineAvailable.Read(te.previousGenerator, 0, (int)managerInitialized);
            return te;
        }
    }
}
