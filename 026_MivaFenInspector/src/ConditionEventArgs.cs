/*
 * Builds a reduced font file from a source font object, and reads several index-style binary
 * tables. ConditionEventArgs takes the source's table dictionary and a dictionary of glyph ids to
 * keep. It adds the ids that composite glyphs refer to, then copies each kept glyph's byte range
 * into one buffer while recording a running offset for every glyph. It encodes those offsets as
 * 16- or 32-bit big-endian values, builds an MSB-first bit set of kept ids, and writes a header
 * into a DeploymentOptions stream. The other classes are static DisconnectTeltanex readers that
 * set SelectConnection when a declared length runs past the stream, and that fill their fields
 * through inherited readers sharing the ref field lastFont; OptionsSettings picks one of five
 * subtable readers by the header's first value.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Builds the glyph data, the glyph offsets and the header of a font subset.
    /// </summary>
    internal partial class ConditionEventArgs
    {
        /// <summary>
        /// Source object; its AllocatePane dictionary maps table keys to GroupScope objects, and
        /// HideTreeNode(2) and HideTreeNode(3) supply the glyph offsets and the glyph bytes.
        /// </summary>
        private NetworkInvoker firstContainer;
        /// <summary>
        /// Every table key of the source, in the dictionary's enumeration order; its length is the
        /// header's table count when subsetting is off.
        /// </summary>
        private int[] activeAddress;
        /// <summary>
        /// After construction, only the source keys that are not in the three-value list set up in
        /// the constructor; its length is the header's table count when subsetting is on.
        /// </summary>
        private int[] userDataDisposed;
        /// <summary>
        /// Glyph ids to keep, held by reference to the caller's dictionary, so the removal in the
        /// constructor and the ids NavigateDevice adds are visible to the caller too.
        /// </summary>
        private Dictionary<int, int[]> currentNode;
        private int[] addressSet;
        /// <summary>
        /// 1 &lt;&lt; 0 through 1 &lt;&lt; 7 give 1, 8, 32, 64 and 128, the same flag bits that
        /// NavigateDevice tests as literals.
        /// </summary>
        private const int queryHeader = 1 << 0;
        private const int addressMap = 1 << 3;
        private const int timer = 1 << 5;
        private const int managerInstance = 1 << 6;
        private const int previousContainer = 1 << 7;
        /// <summary>
        /// Zero selects halved 16-bit glyph offsets in SearchConnection; any other value selects
        /// full 32-bit offsets.
        /// </summary>
        private int generatorCache;
        /// <summary>
        /// Glyph count: the offset array gets userDataID + 1 entries, and the bit set gets one bit
        /// per id below userDataID.
        /// </summary>
        private int userDataID;
        /// <summary>
        /// Encoded glyph offsets produced by SearchConnection; stays null when subsetting is off.
        /// </summary>
        private byte[] handler;
        /// <summary>
        /// Bytes of the kept glyphs laid end to end by SearchConnection, in ascending id order.
        /// </summary>
        private byte[] lockAvailable;
        /// <summary>
        /// Subset mode; set to true by the constructor and forced to false by DisconnectXmlFile
        /// when the source has table key 387's neighbour key 377.
        /// </summary>
        private bool lastColor;
        /// <summary>
        /// Bit set of kept ids; only FreeCommand assigns it, so it is null until SearchConnection
        /// has run.
        /// </summary>
        private DeploymentOptions managerLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionEventArgs"/> class.
        /// </summary>
        /// <param name="firstContainer">The font.</param>
        /// <param name="activeAddress">The used glyphs.</param>
        internal ConditionEventArgs(NetworkInvoker firstContainer, Dictionary<int, int[]> activeAddress)
        {
            // Starts as a fixed three-key list used only as a filter in the loop below, then is
            // replaced by the filtered keys.
            userDataDisposed = new int[3] { 713, 738, 719 };
            addressSet = new int[4] { 195, 340, 366, 146 };

            List<int> activeAddress2 = new List<int>();
            List<int> userDataDisposed2 = new List<int>();
            // One pass gathers all keys into activeAddress2 and only the keys missing from the
            // three-value list into userDataDisposed2.
            foreach (KeyValuePair<int, GroupScope> userDataDisposed3 in firstContainer.AllocatePane)
            {
                activeAddress2.Add(userDataDisposed3.Key);

                //tylko nowe id
                if (Array.IndexOf(userDataDisposed, userDataDisposed3.Key) >= 0) //je¿eli juz jest to nie dodaje
                {
                    continue;
                }

                userDataDisposed2.Add(userDataDisposed3.Key);
            }


            this.activeAddress = activeAddress2.ToArray();
            this.userDataDisposed = userDataDisposed2.ToArray();


            this.firstContainer = firstContainer;

            // Read once here; SearchConnection later uses it to choose between the two offset
            // widths.
            generatorCache = this.firstContainer.InsertProject.HideForm;

            // The indexer throws KeyNotFoundException when key 387 is absent, and a value of
            // another type makes the cast give null, so the next line then throws
            // NullReferenceException.
            MethodQueue documentLanguage = this.firstContainer.AllocatePane[387] as MethodQueue;
            // This count fixes the size of the offset array and of the bit set built later.
            userDataID = documentLanguage.PublishSelection;

            //usun 365
            if (activeAddress.ContainsKey(365))
            {
                // The removal changes the caller's dictionary, because the dictionary is stored
                // below without being copied.
                activeAddress.Remove(365);
            }


            currentNode = activeAddress;
            // Subsetting is on by default; callers can turn it off through QuoteReference before
            // DisconnectXmlFile, which may also turn it off itself.
            lastColor = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the glyph data is subset.
        /// </summary>
        internal bool QuoteReference
        {
            // Reads the same flag DisconnectXmlFile checks, so a value set here can still be
            // overridden there.
            get { return lastColor; }
            set { lastColor = value; }
        }

        /// <summary>
        /// Gets the generated bit set.
        /// </summary>
        internal DeploymentOptions EnablePage
        {
            // Returns null unless DisconnectXmlFile has run with subsetting on.
            get { return managerLength; }
        }

        /// <summary>
        /// Writes a 16-bit big-endian value.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The value.</param>
        private void PrintNetwork(Stream firstContainer, int activeAddress)
        {
            // byte 1
            firstContainer.WriteByte((byte)(activeAddress >> 8));

            // byte 2
            firstContainer.WriteByte((byte)activeAddress);
        }

        /// <summary>
        /// Writes a 32-bit big-endian value.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The value.</param>
        private void CopyConfig(Stream firstContainer, int activeAddress)
        {
            // byte 1
            firstContainer.WriteByte((byte)(activeAddress >> 24));

            // byte 2
            firstContainer.WriteByte((byte)(activeAddress >> 16));

            // byte 3
            firstContainer.WriteByte((byte)(activeAddress >> 8));

            // byte 4
            firstContainer.WriteByte((byte)activeAddress);
        }

        /// <summary>
        /// Writes the encoded string.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The string.</param>
        private void RemoveEmulator(Stream firstContainer, string activeAddress)
        {
            // Whatever byte encoding VectorResolver.Allocate.EnablePage returns is written whole,
            // with no length prefix.
            byte[] userDataDisposed = VectorResolver.Allocate.EnablePage(activeAddress);
            firstContainer.Write(userDataDisposed, 0, userDataDisposed.Length);
        }

        /// <summary>
        /// Computes the checksum.
        /// </summary>
        /// <param name="firstContainer">The bytes.</param>
        private int ClearDomain(byte[] firstContainer)
        {
            // Only whole four-byte groups are summed; any trailing one to three bytes are left out
            // of the result.
            int activeAddress = firstContainer.Length / 4;
            int userDataDisposed = 0;
            int currentNode = 0;
            int addressSet = 0;
            int managerInstance = 0;
            int previousContainer = 0;

            for (int p = 0; p < activeAddress; p++)
            {
                // Each of the four lanes sums the bytes at one position within a group, so each
                // addition stays small and the shifts combine them at the end.
                managerInstance += firstContainer[previousContainer++] & 0xFF;
                addressSet += firstContainer[previousContainer++] & 0xFF;
                currentNode += firstContainer[previousContainer++] & 0xFF;
                userDataDisposed += firstContainer[previousContainer++] & 0xFF;
            }

            // The shifted lanes add up to the sum of the groups read as big-endian 32-bit words,
            // wrapping on int overflow; for bytes 1..8 the lanes are 6, 8, 10 and 12, giving
            // 0x06080A0C.
            return userDataDisposed + (currentNode << 8) + (addressSet << 16) + (managerInstance << 24);
        }

        /// <summary>
        /// Adds the glyphs referenced by the used composite glyphs.
        /// </summary>
        /// <param name="firstContainer">The glyph offsets.</param>
        private void Allocate(uint[] firstContainer)
        {
            // SearchToolbar supplies the glyph bytes that NavigateDevice parses for component ids.
            PartitionResolver userDataDisposed = this.firstContainer.HideTreeNode(3) as PartitionResolver;
            int[] currentNode = new int[this.currentNode.Count];
            // The keys are copied first because NavigateDevice adds to the same dictionary, and
            // adding while enumerating the dictionary would throw InvalidOperationException.
            this.currentNode.Keys.CopyTo(currentNode, 0);
            for (int p = 0; p < currentNode.Length; p++)
            {
                NavigateDevice(currentNode[p], userDataDisposed.SearchToolbar, firstContainer);
            }
        }

        /// <summary>
        /// Adds the components of a composite glyph.
        /// </summary>
        /// <param name="firstContainer">The glyph index.</param>
        /// <param name="activeAddress">The glyph data.</param>
        /// <param name="userDataDisposed">The glyph offsets.</param>
        private void NavigateDevice(int firstContainer, byte[] activeAddress, uint[] userDataDisposed)
        {
            // A glyph needs both its own offset and the next one, so ids at or past the last
            // offset entry are ignored.
            if (firstContainer < 0 || firstContainer + 1 >= userDataDisposed.Length)
            {
                return;
            }

            uint currentNode = userDataDisposed[firstContainer];
            //check skip
            if (currentNode == userDataDisposed[firstContainer + 1])
            {
                // Equal consecutive offsets mean the glyph has no bytes, so there is nothing to
                // parse.
                return;
            }

            uint addressSet = currentNode;
            // The contour count takes two bytes; without them the glyph is not read.
            if ((long)addressSet + 2 > activeAddress.Length)
            {
                return;
            }

            // only composite glyphs have a negative number of contours
            int managerInstance = (short)((activeAddress[addressSet] << 8) + activeAddress[addressSet + 1]);
            if (managerInstance >= 0)
            {
                return;
            }

            // skip the number of contours and the bounding box
            addressSet += 2 + 8;

            while (true)
            {
                // Each component starts with a two-byte flag word and a two-byte glyph id; the
                // loop stops when four bytes are not left.
                if ((long)addressSet + 4 > activeAddress.Length)
                {
                    break;
                }

                int queryHeader = (ushort)((activeAddress[addressSet] << 8) + activeAddress[addressSet + 1]);
                addressSet += 2;
                int addressMap = (ushort)((activeAddress[addressSet] << 8) + activeAddress[addressSet + 1]);
                addressSet += 2;

                // New component ids are stored with a one-element zero array, and existing entries
                // are left as they are.
                if (!this.currentNode.ContainsKey(addressMap))
                {
                    this.currentNode.Add(addressMap, new int[1] { 0 });
                }

                // Flag bit 32 must be set for another component to follow, so without it the loop
                // ends after this component's id.
                if ((queryHeader & 32) == 0) // no more components
                {
                    break;
                }

                uint timer;
                // Arguments take four bytes with bit 1 set and two without it.
                if ((queryHeader & 1) > 0) // arguments are words
                {
                    timer = 4;
                }
                else
                {
                    timer = 2;
                }

                // Bit 8 is checked before bit 64, so when both are set only two scale bytes are
                // skipped; for example flags 0x0029 give 4 + 2 = 6 bytes.
                if ((queryHeader & 8) > 0) // single scale
                {
                    timer += 2;
                }
                else
                {
                    if ((queryHeader & 64) > 0) // x and y scale
                    {
                        timer += 4;
                    }
                }

                if ((queryHeader & 128) > 0) // two by two transformation
                {
                    timer += 8;
                }

                // Moves past the arguments and transform so that the next iteration starts at the
                // next component's flag word.
                addressSet += timer;
            }
        }

        /// <summary>
        /// Generates the subset glyph data and the glyph offsets.
        /// </summary>
        private void SearchConnection()
        {
            // One offset per glyph plus a final entry; unkept glyphs still get an entry, equal to
            // the offset of the next glyph written.
            int[] editSettings = new int[userDataID + 1];

            ToolboxQueue loa = firstContainer.HideTreeNode(2) as ToolboxQueue;
            uint[] options2 = loa.ListServer;
            // Runs before the keys are taken so that component ids added by the composite scan are
            // included in the copy and in the bit set.
            Allocate(options2);

            int[] p = new int[currentNode.Count];
            currentNode.Keys.CopyTo(p, 0);
            // Sorting lets the loop below move through the ids with a single pointer, matching
            // them against ascending t.
            Array.Sort(p);
            FreeCommand(p);

            PartitionResolver q = firstContainer.HideTreeNode(3) as PartitionResolver;
            byte[] parseByte = q.SearchToolbar;
            MemoryStream mstreamGlyfVector = new MemoryStream();
            uint mstreamGlyfOffset = 0;

            int last = 0;
            // For example, kept ids {0, 2} with source offsets [0, 10, 30, 50] and userDataID 3
            // copy 10 and then 20 bytes and record [0, 10, 10, 30].
            for (int t = 0; t < editSettings.Length; t++)
            {
                // The offset is recorded before this glyph's bytes are appended, so it marks where
                // the glyph starts.
                editSettings[t] = (int)mstreamGlyfOffset;
                if (last < p.Length && p[last] == t)
                {
                    last++;
                    if (t + 1 < options2.Length)
                    {
                        uint loala = options2[t];
                        uint glyphEnd = options2[t + 1];
                        // A range that is empty, reversed or past the end of the glyph bytes is
                        // skipped, leaving the glyph zero length.
                        if (glyphEnd > loala && glyphEnd <= parseByte.Length)
                        {
                            uint filenew = glyphEnd - loala;
                            mstreamGlyfVector.Write(parseByte, (int)loala, (int)filenew);
                            mstreamGlyfOffset += filenew;
                        }
                    }
                }
            }

            lockAvailable = mstreamGlyfVector.ToArray();
            mstreamGlyfVector = null;

            MemoryStream mstreamUs = new MemoryStream();

            //loca offsets
            for (int t = 0; t < editSettings.Length; t++)
            {
                if (generatorCache == 0)
                {
                    // Integer division, so a recorded offset is exact in this form only when it is
                    // even; 30 is written as 15.
                    PrintNetwork(mstreamUs, editSettings[t] / 2); //value is offset/2
                }
                else
                {
                    CopyConfig(mstreamUs, editSettings[t]); //32-bit
                }
            }

            handler = mstreamUs.ToArray();
            mstreamUs = null;
        }

        /// <summary>
        /// Generates the glyph bit set.
        /// </summary>
        /// <param name="firstContainer">The sorted glyph ids.</param>
        private void FreeCommand(int[] firstContainer)
        {
            // Rounds up to whole bytes; for example userDataID 10 needs two bytes.
            int userDataDisposed = (userDataID + 7) / 8; //How many bytes is needed
            byte[] currentNode = new byte[userDataDisposed];
            int addressSet = userDataID;
            int managerInstance = 0;
            int previousContainer = 1;

            for (int t = 0; t < firstContainer.Length; t++)
            {
                managerInstance = firstContainer[t];
                // Ids below zero or at least userDataID have no bit and are skipped.
                if (managerInstance >= 0 && managerInstance < addressSet)
                {
                    // Bits go most significant first: id 0 sets 0x80 in byte 0, and id 9 sets 0x40
                    // in byte 1.
                    currentNode[managerInstance / 8] |= (byte)((previousContainer << 7) >> (managerInstance % 8));
                }
            }

            managerLength = new DeploymentOptions();
            managerLength.Write(currentNode, 0, currentNode.Length);
        }

        /// <summary>
        /// Writes the font file header.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        private void AllocatePane(Stream firstContainer)
        {
            if (this.firstContainer.AllocatePane.ContainsKey(389)) //cff table
            {
                // A four-byte tag written in place of the 65536 version value when key 389 is
                // present.
                CopyConfig(firstContainer, 0x4F54544F);
            }
            else
            {
                CopyConfig(firstContainer, 65536); // TrueType 1.0
            }

            // The count uses the filtered key list in subset mode and the full key list otherwise.
            int activeAddress = lastColor ? this.userDataDisposed.Length : this.activeAddress.Length;
            PrintNetwork(firstContainer, activeAddress);
            int userDataDisposed = 0;
            // Finds the largest n with 2^n not above the count; for 11 tables n is 3, since 2 << 3
            // is 16 and exceeds 11.
            while ((2 << userDataDisposed) <= activeAddress)
            {
                userDataDisposed++;
            }
            // With count 11 and n 3 the three values written are 16, 3 and (11 - 8) * 2 = 6.
            PrintNetwork(firstContainer, (1 << userDataDisposed) * 2);
            PrintNetwork(firstContainer, userDataDisposed);
            PrintNetwork(firstContainer, (activeAddress - (1 << userDataDisposed)) * 2);
        }

        /// <summary>
        /// Generates the file contents.
        /// </summary>
        internal DeploymentOptions DisconnectXmlFile()
        {
            // The header must be the first bytes of this stream, so it is created here and written
            // before anything else.
            DeploymentOptions firstContainer = new DeploymentOptions();

            // font tables
            if (this.firstContainer.AllocatePane.ContainsKey(377))
            {
                // Once cleared, the flag stays false for this instance, overriding any value set
                // through QuoteReference.
                lastColor = false;
            }

            if (lastColor)
            {
                // Fills the glyph bytes, the encoded offsets and the bit set before the header and
                // the later parts are written.
                SearchConnection();
            }

            AllocatePane(firstContainer);
            // SortActivator and ChangeNetwork write to the same stream after the header, in that
            // order.
            SortActivator(firstContainer);
            ChangeNetwork(firstContainer);

            return firstContainer;
        }
    }

    /// <summary>
    /// Represents the header of an index subtable.
    /// </summary>
    internal class OutlineInvoker : GroupScope
    {
        private ushort currentLog;
        private ushort cancelCache;
        private uint currentFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineInvoker"/> class.
        /// </summary>
        internal OutlineInvoker() : base()
        { }

        /// <summary>
        /// Gets the index format.
        /// </summary>
        internal ushort OpenServer
        {
            get { return currentLog; }
        }

        /// <summary>
        /// Gets the data format.
        /// </summary>
        internal ushort RemovePackage
        {
            get { return cancelCache; }
        }

        /// <summary>
        /// Gets the data offset.
        /// </summary>
        internal uint ShowActivity
        {
            get { return currentFont; }
        }

        /// <summary>
        /// Reads the header.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The expected length.</param>
        /// <returns>A <see cref="OutlineInvoker"/> object.</returns>
        internal static OutlineInvoker DisconnectTeltanex(Stream firstContainer, uint activeAddress)
        {
            // Start position, used only to test whether the declared length fits in the stream.
            long userDataDisposed = firstContainer.Position;

            OutlineInvoker currentNode = new OutlineInvoker();

            if (activeAddress > 0)
            {
                // Only sets a flag; the reads below still run when the length runs past the end of
                // the stream.
                currentNode.SelectConnection = ((userDataDisposed + activeAddress) > firstContainer.Length);
            }

            // lastFont is passed by reference to each read, so each call sees the value the
            // previous one left.
            currentNode.currentLog = FindDialog(firstContainer, ref currentNode.lastFont);

            currentNode.cancelCache = FindDialog(firstContainer, ref currentNode.lastFont);

            // The header is two 16-bit values and one 32-bit value, eight bytes in all, read in
            // this order.
            currentNode.currentFont = AllocateRegistry(firstContainer, ref currentNode.lastFont);

            return currentNode;
        }
    }

    /// <summary>
    /// Represents an index subtable that locates the data of each entry.
    /// </summary>
    internal class OptionsSettings : GroupScope
    {
        protected OutlineInvoker nextData;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionsSettings"/> class.
        /// </summary>
        internal OptionsSettings()
            : base()
        { }

        /// <summary>
        /// Gets the header.
        /// </summary>
        internal OutlineInvoker AllocateNode
        {
            get { return nextData; }
        }

        /// <summary>
        /// Reads the subtable.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The number of entries.</param>
        /// <returns>A <see cref="OptionsSettings"/> object.</returns>
        internal static OptionsSettings DisconnectTeltanex(Stream firstContainer, uint activeAddress)
        {
            OptionsSettings userDataDisposed = null;
            // The header's first value picks the subtable type, so it is read before the type is
            // known.
            OutlineInvoker currentNode = OutlineInvoker.DisconnectTeltanex(firstContainer, 12U);

            ushort addressSet = currentNode.OpenServer;
            switch (addressSet)
            {
                // Only formats 1 and 3 take the entry count; the other formats read their sizes
                // from the stream.
                case 1:
                    userDataDisposed = TemplateSerializer.DisconnectTeltanex(firstContainer, activeAddress);
                    break;
                case 2:
                    userDataDisposed = PluginStack.DisconnectTeltanex(firstContainer);
                    break;
                case 3:
                    userDataDisposed = GroupSettings.DisconnectTeltanex(firstContainer, activeAddress);
                    break;
                case 4:
                    userDataDisposed = CommandType.DisconnectTeltanex(firstContainer);
                    break;
                case 5:
                    userDataDisposed = PluginLoader.DisconnectTeltanex(firstContainer);
                    break;
            }

            // Any other format leaves the result null, so callers must handle a null subtable; the
            // header is attached only to a subtable that was created.
            if (userDataDisposed != null)
            {
                userDataDisposed.nextData = currentNode;
            }

            return userDataDisposed;
        }

        /// <summary>
        /// Gets the offset of the specified entry.
        /// </summary>
        /// <param name="firstContainer">The entry id.</param>
        /// <param name="activeAddress">The first entry id.</param>
        internal virtual uint QuotePane(ushort firstContainer, ushort activeAddress)
        {
            // Base case for subtables with no lookup: every entry maps to offset 0.
            return 0;
        }
    }

    /// <summary>
    /// Provides an index subtable that stores an offset for each entry.
    /// </summary>
    internal class TemplateSerializer : OptionsSettings
    {
        private uint[] previousLock;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateSerializer"/> class.
        /// </summary>
        internal TemplateSerializer() : base()
        { }

        /// <summary>
        /// Reads the subtable.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The number of offsets.</param>
        /// <returns>A <see cref="TemplateSerializer"/> object.</returns>
        internal static TemplateSerializer DisconnectTeltanex(Stream firstContainer, uint activeAddress)
        {
            TemplateSerializer currentNode = new TemplateSerializer();

            // Each offset takes four bytes, so the count is clamped to what the rest of the stream
            // can hold; 100 requested with 40 bytes left gives 10.
            long available = Math.Max(0L, (firstContainer.Length - firstContainer.Position) / 4);
            if (activeAddress > available)
            {
                activeAddress = (uint)available;
            }

            currentNode.previousLock = new uint[activeAddress];
            ClearDevice(firstContainer, currentNode.previousLock, ref currentNode.lastFont);

            return currentNode;
        }

        /// <summary>
        /// Gets the offset of the specified entry.
        /// </summary>
        /// <param name="firstContainer">The entry id.</param>
        /// <param name="activeAddress">The first entry id.</param>
        /// <returns>The offset.</returns>
        internal override uint QuotePane(ushort firstContainer, ushort activeAddress)
        {
            // The entry's place is its id minus the first id; for example first id 10 and id 12
            // read previousLock[2], and a place past the array gives 0.
            return (uint)(firstContainer - activeAddress < previousLock.Length ? previousLock[firstContainer - activeAddress] : 0);
        }
    }

    /// <summary>
    /// Provides an index subtable whose entries have a constant size.
    /// </summary>
    internal class PluginStack : OptionsSettings
    {
        private uint previousNode;
        private MethodEventArgs handlerCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginStack"/> class.
        /// </summary>
        internal PluginStack()
            : base()
        { }

        /// <summary>
        /// Reads the subtable.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <returns>A <see cref="PluginStack"/> object.</returns>
        internal static PluginStack DisconnectTeltanex(Stream firstContainer)
        {
            PluginStack currentNode = new PluginStack();

            // Constant entry size, read before the MethodEventArgs block that follows it in the
            // stream.
            currentNode.previousNode = AllocateRegistry(firstContainer, ref currentNode.lastFont);

            currentNode.handlerCount = MethodEventArgs.DisconnectTeltanex(firstContainer, 36U);

            return currentNode;
        }

        /// <summary>
        /// Gets the offset of the specified entry.
        /// </summary>
        /// <param name="firstContainer">The entry id.</param>
        /// <param name="activeAddress">The first entry id.</param>
        internal override uint QuotePane(ushort firstContainer, ushort activeAddress)
        {
            // Offset is the distance from the first id times the constant size; with size 20,
            // first id 5 and id 8 the result is 60.
            return (uint)((firstContainer - activeAddress) * previousNode);
        }
    }

    /// <summary>
    /// Provides an index subtable that lists the entry ids and uses a constant entry size.
    /// </summary>
    internal class PluginLoader : OptionsSettings
    {
        private uint previousNode;
        private MethodEventArgs handlerCount;
        private ushort[] fontSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginLoader"/> class.
        /// </summary>
        internal PluginLoader()
            : base()
        { }

        /// <summary>
        /// Reads the subtable.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <returns>A <see cref="PluginLoader"/> object.</returns>
        internal static PluginLoader DisconnectTeltanex(Stream firstContainer)
        {
            PluginLoader currentNode = new PluginLoader();

            // The entry size comes first, then a MethodEventArgs block, then the id count and the
            // ids.
            currentNode.previousNode = AllocateRegistry(firstContainer, ref currentNode.lastFont);
            currentNode.handlerCount = MethodEventArgs.DisconnectTeltanex(firstContainer, 12U);
            uint userDataDisposed = AllocateRegistry(firstContainer, ref currentNode.lastFont);
            // Each id takes two bytes, so the count is clamped to what remains in the stream.
            long available = Math.Max(0L, (firstContainer.Length - firstContainer.Position) / 2);
            if (userDataDisposed > available)
            {
                userDataDisposed = (uint)available;
            }

            currentNode.fontSet = new ushort[userDataDisposed];
            OpenMenuItem(firstContainer, currentNode.fontSet, ref currentNode.lastFont);

            return currentNode;
        }

        /// <summary>
        /// Gets the offset of the specified entry.
        /// </summary>
        /// <param name="firstContainer">The entry id.</param>
        /// <param name="activeAddress">The first entry id.</param>
        internal override uint QuotePane(ushort firstContainer, ushort activeAddress)
        {
            // The first id is not used here: the offset depends only on where the id sits in the
            // stored list, and an id not in the list gives 0.
            int userDataDisposed = Array.IndexOf(fontSet, firstContainer);
            return (uint)(userDataDisposed != -1 ? userDataDisposed * previousNode : 0);
        }
    }

    /// <summary>
    /// Provides a table of keyed records and a list of entries.
    /// </summary>
    internal class AssemblyResolver : GroupScope
    {
        private ushort sessionInstance;
        private Dictionary<ushort, DialogDesigner> previousReason;
        private TreeNodeHelper[] nodeToken;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyResolver"/> class.
        /// </summary>
        internal AssemblyResolver()
            : base()
        {
            // currentVersion is an inherited field; this class and NodeLayout both set it to 2.0.
            currentVersion = 2.0f;
            previousReason = new Dictionary<ushort, DialogDesigner>();
        }

        /// <summary>
        /// Gets the records by key.
        /// </summary>
        internal Dictionary<ushort, DialogDesigner> SplitTreeNode
        {
            get { return previousReason; }
        }

        /// <summary>
        /// Gets the entries.
        /// </summary>
        internal TreeNodeHelper[] EditTextFile
        {
            get { return nodeToken; }
        }

        /// <summary>
        /// Reads the table.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The length.</param>
        /// <returns>A <see cref="AssemblyResolver"/> object.</returns>
        internal static AssemblyResolver DisconnectTeltanex(Stream firstContainer, uint activeAddress)
        {
            // Table start; both stored offsets below are relative to this position.
            long activeAddress2 = firstContainer.Position;

            AssemblyResolver currentNode = new AssemblyResolver();

            if (activeAddress > 0)
            {
                currentNode.SelectConnection = ((activeAddress2 + activeAddress) > firstContainer.Length);
            }

            // The header layout is a 16-bit value, the record count, the record offset, the entry
            // offset and the entry count.
            currentNode.sessionInstance = FindDialog(firstContainer, ref currentNode.lastFont);

            ushort activeAddress3 = FindDialog(firstContainer, ref currentNode.lastFont); //record count

            uint userDataDisposed = AllocateRegistry(firstContainer, ref currentNode.lastFont); //record offset

            uint currentNode2 = AllocateRegistry(firstContainer, ref currentNode.lastFont); //entry offset

            ushort addressSet = FindDialog(firstContainer, ref currentNode.lastFont); //entry count

            // Records are read from the stored offset, not from the current position, so any bytes
            // between the header and the records are skipped.
            firstContainer.Seek(activeAddress2 + userDataDisposed, SeekOrigin.Begin);
            for (int previousContainer = 0; previousContainer < activeAddress3; previousContainer++)
            {
                DialogDesigner getName = DialogDesigner.DisconnectTeltanex(firstContainer, 4);
                // Records are keyed by their first value, and a later record with the same key
                // replaces the earlier one through the indexer.
                currentNode.previousReason[getName.OpenAspect] = getName;
            }

            currentNode.nodeToken = new TreeNodeHelper[addressSet];
            // Entries are read from their own offset, so they do not have to follow the records in
            // the stream.
            firstContainer.Seek(activeAddress2 + currentNode2, SeekOrigin.Begin);
            for (int p = 0; p < addressSet; p++)
            {
                currentNode.nodeToken[p] = TreeNodeHelper.DisconnectTeltanex(firstContainer, 2);
            }

            return currentNode;
        }
    }
    /// <summary>
    /// Represents a record of three 16-bit values.
    /// </summary>
    internal class DialogDesigner : GroupScope
    {
        private ushort firstCaption;
        private ushort activeReason;
        private ushort syncObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogDesigner"/> class.
        /// </summary>
        internal DialogDesigner()
            : base()
        { }

        /// <summary>
        /// Gets the key.
        /// </summary>
        internal ushort OpenAspect
        {
            get { return firstCaption; }
        }

        /// <summary>
        /// Gets the second value.
        /// </summary>
        internal ushort CleanPartition
        {
            get { return activeReason; }
        }

        /// <summary>
        /// Gets the third value.
        /// </summary>
        internal ushort ConnectSelection
        {
            get { return syncObject; }
        }

        /// <summary>
        /// Reads the record.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The length.</param>
        /// <returns>A <see cref="DialogDesigner"/> object.</returns>
        internal static DialogDesigner DisconnectTeltanex(Stream firstContainer, uint activeAddress)
        {
            DialogDesigner currentNode = new DialogDesigner();

            if (activeAddress > 0)
            {
                // Only sets a flag; the three reads run even when the length runs past the end of
                // the stream.
                currentNode.SelectConnection = ((firstContainer.Position + activeAddress) > firstContainer.Length);
            }

            // Three 16-bit values read in order; the first is the key that AssemblyResolver uses
            // to store the record.
            currentNode.firstCaption = FindDialog(firstContainer, ref currentNode.lastFont);

            currentNode.activeReason = FindDialog(firstContainer, ref currentNode.lastFont);

            currentNode.syncObject = FindDialog(firstContainer, ref currentNode.lastFont);

            return currentNode;
        }
    }

    /// <summary>
    /// Provides a table of records that index a list of values.
    /// </summary>
    internal class NodeLayout : GroupScope
    {
        private ushort sessionInstance;
        private ushort currentManager;
        private uint[] previousVariable;
        private ushort[] generatorLength; //recordOffsets

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeLayout"/> class.
        /// </summary>
        internal NodeLayout()
            : base()
        {
            currentVersion = 2.0f;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        internal uint[] SortContext
        {
            get { return previousVariable; }
        }

        /// <summary>
        /// Reads the table.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The length.</param>
        /// <returns>A <see cref="NodeLayout"/> object.</returns>
        internal static NodeLayout DisconnectTeltanex(Stream firstContainer, uint activeAddress)
        {
            // Table start; the stored size is added to it to reach the value list.
            long activeAddress2 = firstContainer.Position;

            NodeLayout currentNode = new NodeLayout();
            if (activeAddress > 0)
            {
                currentNode.SelectConnection = ((activeAddress2 + activeAddress) > firstContainer.Length);
            }

            currentNode.sessionInstance = FindDialog(firstContainer, ref currentNode.lastFont);

            currentNode.currentManager = FindDialog(firstContainer, ref currentNode.lastFont);
            ushort addressSet = FindDialog(firstContainer, ref currentNode.lastFont); //number of records
            // Record offsets are read straight after the header fields, so the array must exist
            // before OpenMenuItem fills it.
            currentNode.generatorLength = new ushort[addressSet];

            ushort userDataDisposed = FindDialog(firstContainer, ref currentNode.lastFont); //numGlyphs
            currentNode.previousVariable = new uint[userDataDisposed];
            uint currentNode2 = AllocateRegistry(firstContainer, ref currentNode.lastFont); //subTableSize
            OpenMenuItem(firstContainer, currentNode.generatorLength, ref currentNode.lastFont);

            // The values start at table start plus the stored size, not at the current position.
            long managerInstance = firstContainer.Seek(activeAddress2 + currentNode2, SeekOrigin.Begin);
            ClearDevice(firstContainer, currentNode.previousVariable, ref currentNode.lastFont);
            return currentNode;
        }

        /// <summary>
        /// Retrieves the value of the specified entry in the specified record.
        /// </summary>
        /// <param name="firstContainer">The record index.</param>
        /// <param name="activeAddress">The entry index.</param>
        internal uint SplitRegistry(int firstContainer, int activeAddress)
        {
            // The record's stored offset plus the entry index gives the position in the value
            // list; with generatorLength[2] = 40 and entry 3 this reads previousVariable[43], and
            // an index outside either array throws IndexOutOfRangeException.
            int userDataDisposed = generatorLength[firstContainer] + activeAddress;
            return previousVariable[userDataDisposed];
        }
    }

    /// <summary>
    /// Represents three 32-bit values and the data they point to.
    /// </summary>
    internal class AspectDictionary : GroupScope
    {
        private uint nextPropStore;
        private uint outputSet;
        private uint colorID;
        private PathProvider filterAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="AspectDictionary"/> class.
        /// </summary>
        internal AspectDictionary()
            : base()
        { }

        /// <summary>
        /// Gets or sets the first value.
        /// </summary>
        internal uint PublishPane
        {
            get { return nextPropStore; }
            set { nextPropStore = value; }
        }

        /// <summary>
        /// Gets or sets the second value.
        /// </summary>
        internal uint CleanTemplate
        {
            get { return outputSet; }
            set { outputSet = value; }
        }

        /// <summary>
        /// Gets or sets the data offset.
        /// </summary>
        internal uint TestVector
        {
            get { return colorID; }
            set { colorID = value; }
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        internal PathProvider ReduceDevice
        {
            get { return filterAvailable; }
            set { filterAvailable = value; }
        }

        /// <summary>
        /// Reads an <see cref="AspectDictionary"/> from a stream.
        /// </summary>
        /// <param name="firstContainer">The stream.</param>
        /// <param name="activeAddress">The length.</param>
        /// <param name="userDataDisposed">The base offset of the data.</param>
        /// <returns>A <see cref="AspectDictionary"/> object.</returns>
        internal static AspectDictionary DisconnectTeltanex(Stream firstContainer, int activeAddress, long userDataDisposed)
        {
            // The third value is an offset added to the given base to find the data.
            AspectDictionary currentNode = new AspectDictionary();

            if (activeAddress > 0)
            {
                currentNode.SelectConnection = ((firstContainer.Position + activeAddress) > firstContainer.Length);
            }

            currentNode.nextPropStore = AllocateRegistry(firstContainer, ref currentNode.lastFont);
            currentNode.outputSet = AllocateRegistry(firstContainer, ref currentNode.lastFont);
            currentNode.colorID = AllocateRegistry(firstContainer, ref currentNode.lastFont);
            // The stream is left at the end of the data rather than after the three 32-bit values,
            // so a caller reading several of these in a row must reposition it.
            long addressSet = firstContainer.Seek(userDataDisposed + currentNode.colorID, System.IO.SeekOrigin.Begin);

            currentNode.filterAvailable = PathProvider.DisconnectTeltanex(firstContainer, 0);
            return currentNode;
        }
    }

    /// <summary>
    /// Provides index constants.
    /// </summary>
    internal class XmlFileOptions
    {
        /// <summary>
        /// Five consecutive int constants, 0 through 4.
        /// </summary>
        internal const int firstContainer = 0;
        internal const int activeAddress = 1;
        internal const int userDataDisposed = 2;
        internal const int currentNode = 3;
        internal const int addressSet = 4;
    }
}
