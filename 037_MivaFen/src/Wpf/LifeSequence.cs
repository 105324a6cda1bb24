/*
 * Reads the tables tagged CPAL, CBDT and CBLC, and the records nested in them, from a font stream
 * into objects. Each static ViewDrive notes where it starts, checks a nonzero declared length
 * against the stream, then reads fields in order through base-class readers that share the
 * instance's isValid flag by reference. DomainQueue holds ActivatorDictionary records whose
 * SymbolTable entries own an ActionService subclass chosen by the format number in its
 * SelectionEventArgs header. SearchDevice walks this tree to turn a ushort into an offset and a
 * format. DiskProvider keeps raw bytes, and PrintQueue reads one entry from them by offset and
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds two header ushorts, a per-index list of start positions and a flat array of uint
    /// entries; SplitNetwork resolves an index plus an entry number into that array.
    /// </summary>
    internal class AssistantOptions : OtfTable
    {
        private ushort rootGenerator;
        private ushort propStoreMap;
        /// <summary>
        /// Flat list of uint entries, read from the offset stored in the header; its size comes
        /// from the fourth header ushort.
        /// </summary>
        private uint[] rootSession;
        /// <summary>
        /// Start position in rootSession for each index, read straight after the header.
        /// </summary>
        private ushort[] nameDisposed;

        internal AssistantOptions()
        {
            tag = 0x4350414C; //CPAL
        }

        /// <summary>
        /// Returns the live array, not a copy, so callers see and can alter the parsed entries.
        /// </summary>
        internal uint[] UnregisterProcess
        {
            get { return rootSession; }
        }

        /// <summary>
        /// Reads the header at the current position: two ushorts kept as fields, the length of
        /// nameDisposed, the length of rootSession and a uint offset; the two arrays are then
        /// filled in that order.
        /// </summary>
        internal static AssistantOptions ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            AssistantOptions outerDiv = new AssistantOptions();
            // A zero length skips the fit check and leaves IsValid untouched.
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }
            outerDiv.rootGenerator = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            outerDiv.propStoreMap = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            ushort readDirectory = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            // Array sizes are taken straight from the header counts, from 0 to 65535 entries.
            outerDiv.nameDisposed = new ushort[readDirectory];
            ushort writerQueue = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            outerDiv.rootSession = new uint[writerQueue];
            // Offset of the rootSession entries, counted from where this table began rather than
            // from the stream start.
            uint viewAction = LoadSolution(handlerHeader, ref outerDiv.isValid);
            // The start-position list follows the header directly, so it must be read before the
            // seek below moves the stream.
            AllocateMemory(handlerHeader, outerDiv.nameDisposed, ref outerDiv.isValid);
            // Jumps to table start plus offset; for a table at byte 1000 with offset 40 the
            // entries are read from byte 1040.
            long groupBounds = handlerHeader.Seek(offsetThemes + viewAction, SeekOrigin.Begin);
            CloseOptions(handlerHeader, outerDiv.rootSession, ref outerDiv.isValid);

            return outerDiv;
        }

        /// <summary>
        /// Looks up entry timerID of index handlerHeader by adding the index's start position to
        /// timerID and returning that rootSession value, or 0 when either the index or the
        /// resulting position falls outside its array.
        /// </summary>
        internal uint SplitNetwork(int handlerHeader, int timerID)
        {
            if (handlerHeader < 0 || handlerHeader >= nameDisposed.Length)
            {
                return 0;
            }
            // With nameDisposed {0, 4} and eight entries, (1, 2) gives position 6 and returns
            // rootSession[6], while (1, 5) gives 9 and returns 0; a negative timerID that drives
            // the sum below 0 also returns 0.
            int backQueue = (int)nameDisposed[handlerHeader] + timerID;
            if (backQueue < 0 || backQueue >= rootSession.Length)
            {
                return 0;
            }
            return rootSession[backQueue];
        }
    }

    /// <summary>
    /// Keeps the table's bytes in memory and serves variable-sized entries out of them by offset
    /// and layout.
    /// </summary>
    internal class DiskProvider : OtfTable
    {
        private const int session = 4;
        /// <summary>
        /// Stream over tableData; each PrintQueue call seeks it first, so one call's position does
        /// not carry into the next.
        /// </summary>
        private MemoryStream managerPosition;

        internal DiskProvider()
        {
            tag = 0x43424454; //CBDT
        }

        /// <summary>
        /// Copies the whole table into tableData, at most the bytes left in the stream, and wraps
        /// the copy in a MemoryStream; nothing is parsed until PrintQueue.
        /// </summary>
        internal static DiskProvider ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            DiskProvider outerDiv = new DiskProvider();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }

            // With 500 bytes left but a declared length of 800, 500 bytes are copied; a position
            // past the end gives an empty array.
            int dataLength = (int)Math.Min(timerID, Math.Max(0L, handlerHeader.Length - offsetThemes));
            outerDiv.tableData = new byte[dataLength];
            int viewHistory = handlerHeader.Read(outerDiv.tableData, 0, dataLength);
            outerDiv.managerPosition = new MemoryStream(outerDiv.tableData);

            return outerDiv;
        }

        /// <summary>
        /// Reads the entry at byte offset handlerHeader in layout timerID: an optional header
        /// returned through one of the out parameters, then a uint byte count and that many data
        /// bytes, which are returned. Layouts other than 17, 18 and 19 return null with both outs
        /// null.
        /// </summary>
        internal byte[] PrintQueue(uint handlerHeader, ushort timerID, out CommandStream uriMap, out IconSerializer reasonHeader)
        {
            uriMap = null;
            reasonHeader = null;

            byte[] bufferLimits = null;
            bool hasInitial = true;
            // The offset counts from the table's first byte, since the MemoryStream holds only
            // this table.
            long setQuery = managerPosition.Seek(handlerHeader, SeekOrigin.Begin);

            switch(timerID)
            {
                // Layout 17: a CommandStream header precedes the count.
                case 17:
                    uriMap = CommandStream.ViewDrive(managerPosition, 0);
                    // The count is capped by what remains in the table, so a count of 1000 with
                    // 200 bytes left yields a 200-byte array; hasInitial only gathers the read
                    // status and is not returned.
                    bufferLimits = new byte[Math.Min(LoadSolution(managerPosition, ref hasInitial), Math.Max(0L, managerPosition.Length - managerPosition.Position))];
                    managerPosition.Read(bufferLimits, 0, bufferLimits.Length);
                    break;
                // Layout 18: an IconSerializer header precedes the count.
                case 18:
                    reasonHeader = IconSerializer.ViewDrive(managerPosition, 0);
                    bufferLimits = new byte[Math.Min(LoadSolution(managerPosition, ref hasInitial), Math.Max(0L, managerPosition.Length - managerPosition.Position))];
                    int workQueue = managerPosition.Read(bufferLimits, 0, bufferLimits.Length);
                    break;
                // Layout 19: no header, so both outs stay null.
                case 19:
                    bufferLimits = new byte[Math.Min(LoadSolution(managerPosition, ref hasInitial), Math.Max(0L, managerPosition.Length - managerPosition.Position))];
                    managerPosition.Read(bufferLimits, 0, bufferLimits.Length);
                    break;
            }

            return bufferLimits;
        }
    }

    /// <summary>
    /// Parses a table of ActivatorDictionary records and maps a ushort to the offset and format of
    /// its entry through SearchDevice.
    /// </summary>
    internal class DomainQueue : OtfTable
    {
        private ushort handlerHeader;
        private ushort timerID;

        /// <summary>
        /// Records searched in order by SearchDevice; each exposes a range and the SymbolTable
        /// entries inside it.
        /// </summary>
        private ActivatorDictionary[] generatorPosition;

        internal DomainQueue()
        {
            tag = 0x43424C43; //CBLC
        }

        /// <summary>
        /// Reads two header ushorts and a record count, then that many ActivatorDictionary records
        /// back to back, passing each the table's start position.
        /// </summary>
        internal static DomainQueue ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            DomainQueue outerDiv = new DomainQueue();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }
            outerDiv.handlerHeader = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            outerDiv.timerID = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            uint uriMap = LoadSolution(handlerHeader, ref outerDiv.isValid);
            // The cap counts bytes left, not records: a count of 10 with 6 bytes left reads 6
            // records.
            int recordCount = (int)Math.Min(uriMap, Math.Max(0L, handlerHeader.Length - handlerHeader.Position));
            outerDiv.generatorPosition = new ActivatorDictionary[recordCount];

            for (int showLimit = 0; showLimit < recordCount; ++showLimit)
            {
                outerDiv.generatorPosition[showLimit] = ActivatorDictionary.ViewDrive(handlerHeader, 0, (uint)offsetThemes);
            }

            return outerDiv;
        }

        /// <summary>
        /// Finds the first record whose DisposeProcess..PrintContext range holds handlerHeader,
        /// then within it the first SymbolTable that has an ActionService and whose
        /// UpdateDrive..SearchBitmap range holds it. Outputs the header's CleanTemplate plus
        /// OrderOutline's result, and the header's CleanPlugin; with no match both outputs stay 0.
        /// </summary>
        internal void SearchDevice(ushort handlerHeader, out uint timerID, out ushort uriMap)
        {
            timerID = 0;
            uriMap = 0;

            for (int showLimit = 0; showLimit < generatorPosition.Length; ++showLimit)
            {
                // Both bounds are inclusive; a record that matches but has no fitting entry does
                // not end the search, which moves on to later records.
                if (generatorPosition[showLimit].DisposeProcess <= handlerHeader && handlerHeader <= generatorPosition[showLimit].PrintContext)
                {
                    SymbolTable[] syncObjectMap = generatorPosition[showLimit].CloneActivity;

                    for (int keyWords = 0; keyWords < syncObjectMap.Length; ++keyWords)
                    {
                        // A null UncheckIcon comes from an unknown format number in
                        // ActionService.ViewDrive and is skipped.
                        if (syncObjectMap[keyWords].UncheckIcon != null && syncObjectMap[keyWords].UpdateDrive <= handlerHeader && handlerHeader <= syncObjectMap[keyWords].SearchBitmap)
                        {
                            // With CleanTemplate 1000, an entry range starting at 20 and
                            // handlerHeader 25, a ToolbarSet with stride 64 yields 1000 + 5 × 64 =
                            // 1320.
                            timerID = syncObjectMap[keyWords].UncheckIcon.ConnectContext.CleanTemplate + syncObjectMap[keyWords].UncheckIcon.OrderOutline(handlerHeader, syncObjectMap[keyWords].UpdateDrive);
                            uriMap = syncObjectMap[keyWords].UncheckIcon.ConnectContext.CleanPlugin;

                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads a fixed block of twelve values through SplitNode, keeping ten and stepping over the
    /// last two.
    /// </summary>
    internal class ClientDesigner : OtfTable
    {
        private sbyte lastKeywords;
        private sbyte syncObjectMap;
        private byte optionsCache;
        private sbyte rootManager;
        private sbyte parentLock;
        private sbyte queryCollection;
        private sbyte urlMap;
        private sbyte generatorLength;
        private sbyte rootValues;
        private sbyte currentUri;

        internal ClientDesigner()
        {
            tag = 0x43424C43; //CBLC
        }

        internal static ClientDesigner ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            ClientDesigner outerDiv = new ClientDesigner();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }

            // Most values are stored as sbyte, so a read byte of 0xF6 is kept as -10.
            outerDiv.lastKeywords = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.syncObjectMap = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            // This one is kept unsigned, unlike its neighbours.
            outerDiv.optionsCache = SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.rootManager = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.parentLock = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.queryCollection = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.urlMap = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.generatorLength = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.rootValues = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.currentUri = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            // The last two reads are discarded but still advance the stream past the block.
            byte loadPath = SplitNode(handlerHeader, ref outerDiv.isValid);
            byte newSession = SplitNode(handlerHeader, ref outerDiv.isValid);
            
            return outerDiv;
        }
    }

    /// <summary>
    /// One entry of a range record: a first and last ushort and the ActionService parsed for that
    /// range.
    /// </summary>
    internal class SymbolTable : OtfTable
    {
        private ushort activeColor;
        private ushort activeSession;

        private ActionService cancelList;

        internal SymbolTable()
        {
        }

        internal ushort UpdateDrive
        {
            get { return activeColor; }
        }

        internal ushort SearchBitmap
        {
            get { return activeSession; }
        }

        internal ActionService UncheckIcon
        {
            get { return cancelList; }
        }

        /// <summary>
        /// Reads the first and last values and a uint offset, then seeks to uriMap plus that offset
        /// and parses the ActionService there; the stream is left after that body, not after this
        /// entry.
        /// </summary>
        internal static SymbolTable ViewDrive(Stream handlerHeader, uint timerID, uint uriMap)
        {
            long offsetThemes = handlerHeader.Position;
            SymbolTable outerDiv = new SymbolTable();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }

            outerDiv.activeColor = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            outerDiv.activeSession = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            uint viewAction = LoadSolution(handlerHeader, ref outerDiv.isValid);
            // uriMap is the base the offset counts from, as passed by the caller.
            handlerHeader.Seek(uriMap + viewAction, SeekOrigin.Begin);
            // The item count is last minus first plus one, so 20..30 gives 11; with last below
            // first the uint subtraction wraps to a huge count, which the array-reading subclasses
            // cap by the bytes left.
            outerDiv.cancelList = ActionService.ViewDrive(handlerHeader, (uint)outerDiv.activeSession - outerDiv.activeColor + 1);
            
            return outerDiv;
        }
    }

    /// <summary>
    /// Header read ahead of each ActionService: a ushort format number in ConnectMethod, a second
    /// ushort in CleanPlugin and a uint in CleanTemplate, which SearchDevice adds to each computed
    /// offset.
    /// </summary>
    internal class SelectionEventArgs : OtfTable
    {
        private ushort firstId;
        private ushort windowInitialized;
        private uint rootCancel;

        internal SelectionEventArgs()
        {
        }

        internal ushort ConnectMethod
        {
            get { return firstId; }
        }

        internal ushort CleanPlugin
        {
            get { return windowInitialized; }
        }

        internal uint CleanTemplate
        {
            get { return rootCancel; }
        }

        /// <summary>
        /// Reads the three fields in order from the current position.
        /// </summary>
        internal static SelectionEventArgs ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            SelectionEventArgs outerDiv = new SelectionEventArgs();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }

            outerDiv.firstId = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            outerDiv.windowInitialized = IncreaseCommand(handlerHeader, ref outerDiv.isValid);
            outerDiv.rootCancel = LoadSolution(handlerHeader, ref outerDiv.isValid);

            return outerDiv;
        }
    }

    /// <summary>
    /// Base of the entry types picked by format number; the base OrderOutline gives 0 for every
    /// input.
    /// </summary>
    internal class ActionService : OtfTable
    {
        /// <summary>
        /// Header attached by ViewDrive after the subclass body is read.
        /// </summary>
        protected SelectionEventArgs activeVersion;

        internal ActionService()
        {
        }

        internal SelectionEventArgs ConnectContext
        {
            get { return activeVersion; }
        }

        /// <summary>
        /// Reads the SelectionEventArgs header, then lets the subclass for formats 1 to 5 read its
        /// body from just after it, and attaches the header to the result. Any other format returns
        /// null, with the header bytes already consumed.
        /// </summary>
        internal static ActionService ViewDrive(Stream handlerHeader, uint timerID)
        {
            ActionService outerDiv = null;
            SelectionEventArgs innerCase = SelectionEventArgs.ViewDrive(handlerHeader, 0);

            switch (innerCase.ConnectMethod)
            {
                case 1:
                    outerDiv = DockingPaneLoader.ViewDrive(handlerHeader, timerID);
                    break;
                case 2:
                    outerDiv = ToolbarSet.ViewDrive(handlerHeader);
                    break;
                case 3:
                    outerDiv = ConfigInfo.ViewDrive(handlerHeader, timerID);
                    break;
                case 4:
                    outerDiv = StoreStack.ViewDrive(handlerHeader);
                    break;
                case 5:
                    outerDiv = ClientTable.ViewDrive(handlerHeader);
                    break;
            }

            if (outerDiv != null)
            {
                outerDiv.activeVersion = innerCase;
            }

            return outerDiv;
        }

        /// <summary>
        /// Turns a value and the first value of its range into an offset added to CleanTemplate;
        /// subclasses override this.
        /// </summary>
        internal virtual uint OrderOutline(ushort handlerHeader, ushort timerID)
        {
            return 0;
        }
    }

    /// <summary>
    /// Format 1 entry: one uint offset per value of the range.
    /// </summary>
    internal class DockingPaneLoader : ActionService
    {
        private uint[] outputList;

        internal DockingPaneLoader()
        {
            
        }

        internal static DockingPaneLoader ViewDrive(Stream handlerHeader, uint timerID)
        {
            DockingPaneLoader formatSelected = new DockingPaneLoader();

            // At most timerID items and no more than the whole uints left: with 11 requested and
            // 30 bytes left, 7 are read.
            formatSelected.outputList = new uint[Math.Min(timerID, Math.Max(0L, handlerHeader.Length - handlerHeader.Position) / 4)];
            CloseOptions(handlerHeader, formatSelected.outputList, ref formatSelected.isValid);

            return formatSelected;
        }

        /// <summary>
        /// Indexes by value minus first, so value 25 in a range from 20 returns outputList[5], and
        /// an index at or past the end returns 0.
        /// </summary>
        internal override uint OrderOutline(ushort handlerHeader, ushort timerID)
        {
            if (handlerHeader - timerID >= outputList.Length)
            {
                return 0;
            }
            return outputList[handlerHeader - timerID];
        }
    }

    /// <summary>
    /// Format 2 entry: a fixed stride and an IconSerializer shared by all values in the range.
    /// </summary>
    internal class ToolbarSet : ActionService
    {
        private uint nodeEnabled;
        private IconSerializer currentNode;

        internal ToolbarSet()
        {
            
        }

        internal static ToolbarSet ViewDrive(Stream handlerHeader)
        {
            ToolbarSet formatSelected = new ToolbarSet();

            // Stride multiplied by the position of a value within its range.
            formatSelected.nodeEnabled = LoadSolution(handlerHeader, ref formatSelected.isValid);
            formatSelected.currentNode = IconSerializer.ViewDrive(handlerHeader, 0);

            return formatSelected;
        }

        /// <summary>
        /// Value 25 in a range from 20 with stride 64 gives 5 × 64 = 320.
        /// </summary>
        internal override uint OrderOutline(ushort handlerHeader, ushort timerID)
        {
            return ((uint)(handlerHeader - timerID) * nodeEnabled);
        }
    }

    /// <summary>
    /// Format 3 entry: like format 1 but with ushort offsets, widened to uint on return.
    /// </summary>
    internal class ConfigInfo : ActionService
    {
        private ushort[] outputList;

        internal ConfigInfo()
        {

        }

        internal static ConfigInfo ViewDrive(Stream handlerHeader, uint timerID)
        {
            ConfigInfo formatSelected = new ConfigInfo();

            // Capped by whole ushorts left: 11 requested with 15 bytes left reads 7.
            formatSelected.outputList = new ushort[Math.Min(timerID, Math.Max(0L, handlerHeader.Length - handlerHeader.Position) / 2)];
            AllocateMemory(handlerHeader, formatSelected.outputList, ref formatSelected.isValid);

            return formatSelected;
        }

        /// <summary>
        /// Same indexing as the format 1 entry: value minus first, 0 when at or past the end.
        /// </summary>
        internal override uint OrderOutline(ushort handlerHeader, ushort timerID)
        {
            if (handlerHeader - timerID >= outputList.Length)
            {
                return 0;
            }
            return outputList[handlerHeader - timerID];
        }
    }

    /// <summary>
    /// Format 4 entry: explicit pairs mapping a value to its offset.
    /// </summary>
    internal class StoreStack : ActionService
    {
        private Dictionary<ushort, ushort> syncObjectHandle;

        internal StoreStack()
        {
            
        }

        internal static StoreStack ViewDrive(Stream handlerHeader)
        {
            StoreStack formatSelected = new StoreStack();

            // Reads the stored count plus one pairs of four bytes each, capped by the pairs that
            // fit; widening to long before adding one keeps a count of uint.MaxValue from wrapping
            // to 0. A count of 2 with enough data gives 3 pairs, so 6 ushorts.
            long pairCount = Math.Min((long)LoadSolution(handlerHeader, ref formatSelected.isValid) + 1, Math.Max(0L, handlerHeader.Length - handlerHeader.Position) / 4);
            ushort[] outputList = new ushort[pairCount * 2];
            AllocateMemory(handlerHeader, outputList, ref formatSelected.isValid);

            formatSelected.syncObjectHandle = new Dictionary<ushort, ushort>();

            // The flat array alternates key and value.
            for (int registerMenu = 0; registerMenu < outputList.Length; registerMenu += 2)
            {
                // A repeated key keeps the value of its last pair.
                formatSelected.syncObjectHandle[outputList[registerMenu]] = outputList[registerMenu + 1];
            }

            return formatSelected;
        }

        /// <summary>
        /// Looks up the value itself and ignores timerID; a value without a pair gives 0.
        /// </summary>
        internal override uint OrderOutline(ushort handlerHeader, ushort timerID)
        {
            if (!syncObjectHandle.ContainsKey(handlerHeader))
            {
                return 0;
            }
            return syncObjectHandle[handlerHeader];
        }
    }

    /// <summary>
    /// Eight-field header used by format 2 entries and by layout 18 in DiskProvider.PrintQueue,
    /// exposed read-only.
    /// </summary>
    internal class IconSerializer : OtfTable
    {
        private byte windowSet;
        private byte nextTimer;
        private sbyte previousNode;
        private sbyte namesSet;
        private byte activePath;
        private sbyte currentQuery;
        private sbyte fontHeader;
        private byte rootLine;

        internal IconSerializer()
        {
            tag = 0x43424C43; //CBLC
        }

        internal byte RegisterAction
        {
            get { return windowSet; }
        }

        internal byte JoinQueue
        {
            get { return nextTimer; }
        }

        internal sbyte SelectSymbol
        {
            get { return previousNode; }
        }

        internal sbyte CloseWindow
        {
            get { return namesSet; }
        }

        internal byte BuildForm
        {
            get { return activePath; }
        }

        internal sbyte OrderAspect
        {
            get { return currentQuery; }
        }

        internal sbyte AllocateBitmap
        {
            get { return fontHeader; }
        }

        internal byte DisposeOutline
        {
            get { return rootLine; }
        }

        /// <summary>
        /// Reads the eight values through SplitNode in declaration order; the signed ones are
        /// reinterpreted, so 254 becomes -2.
        /// </summary>
        internal static IconSerializer ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            IconSerializer outerDiv = new IconSerializer();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }

            outerDiv.windowSet = SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.nextTimer = SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.previousNode = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.namesSet = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.activePath = SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.currentQuery = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.fontHeader = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.rootLine = SplitNode(handlerHeader, ref outerDiv.isValid);

            return outerDiv;
        }
    }

    /// <summary>
    /// Five-field header read before layout 17 data in DiskProvider.PrintQueue.
    /// </summary>
    internal class CommandStream : OtfTable
    {
        private byte windowSet;
        private byte nextTimer;
        private sbyte nextOutput;
        private sbyte idAvailable;
        private byte valuesDisposed;

        internal CommandStream()
        {
            tag = 0x43424C43; //CBLC
        }

        internal byte RegisterAction
        {
            get { return windowSet; }
        }

        internal byte JoinQueue
        {
            get { return nextTimer; }
        }

        internal sbyte OrderAction
        {
            get { return nextOutput; }
        }

        internal sbyte UnregisterComponent
        {
            get { return idAvailable; }
        }

        internal byte ReplacePackage
        {
            get { return valuesDisposed; }
        }

        /// <summary>
        /// Reads the five values in declaration order, reinterpreting the third and fourth as
        /// signed.
        /// </summary>
        internal static CommandStream ViewDrive(Stream handlerHeader, uint timerID)
        {
            long offsetThemes = handlerHeader.Position;
            CommandStream outerDiv = new CommandStream();
            if (timerID > 0)
            {
                outerDiv.IsValid = (offsetThemes + timerID <= handlerHeader.Length);
            }

            outerDiv.windowSet = SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.nextTimer = SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.nextOutput = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.idAvailable = (sbyte) SplitNode(handlerHeader, ref outerDiv.isValid);
            outerDiv.valuesDisposed = SplitNode(handlerHeader, ref outerDiv.isValid);
            
            return outerDiv;
        }
    }
}
