/*
 * Parses font tables from a seekable stream into objects and answers lookups against them. Each
 * static UncheckOutline takes the stream's current position as the table start and reads the
 * header fields through the shared OtfTable helpers, passing the validity flag by reference. It
 * then seeks to offsets measured from that start to reach sub-structures. ToolboxFactory gathers
 * lookup indices for enabled features and chains them over an int or a ushort array. GroupLoader
 * and MenuSettings hold pair values, FormToken and DeviceDesigner pick display strings, and
 * ToolbarDesigner and XmlFileService map ranges of ids to byte blocks. Callers must position the
 * stream at the table start first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Security;
using MivaFen.Core;
using MivaFen.Graphics;


using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds five header words, three parsed sub-structures and eight index lists; the lists start
    /// empty, are filled by CopyTreeNode during UncheckOutline, and are read afterwards by the
    /// transform methods.
    /// </summary>
    internal class ToolboxFactory : OtfTable
    {
        /// <summary>
        /// Header words in read order; the third, fourth and fifth are byte offsets from the table
        /// start that UncheckOutline seeks to.
        /// </summary>
        private ushort logPosition;
        private ushort managerInitialized;
        private ushort pathHeader;
        private ushort firstWindow;
        private ushort lockMap;

        private SolutionSettings generatorDisposed;
        private LineScope nextPath;
        private XmlFileProvider addressInstance;
        /// <summary>
        /// Each list holds sorted, de-duplicated indices into ResolveAssistant.QuoteNode that one
        /// transform method walks in order.
        /// </summary>
        private List<int> activeUserData;
        private List<int> lockCollection;
        private List<int> manager;
        private List<int> childLog;
        private List<int> lineInitialized;
        private List<int> categoryInstance;
        private List<int> rootAddress;
        private List<int> outputCollection;

        internal ToolboxFactory()
        {
            this.tag = 0x47535542;
            activeUserData = new List<int>();
            lockCollection = new List<int>();
            manager = new List<int>();
            childLog = new List<int>();
            lineInitialized = new List<int>();
            categoryInstance = new List<int>();
            rootAddress = new List<int>();
            outputCollection = new List<int>();
        }

        internal ushort TestToolbar
        {
            get { return this.logPosition; }
            set { this.logPosition = value; }
        }

        internal ushort SelectDrive
        {
            get { return this.managerInitialized; }
            set { this.managerInitialized = value; }
        }

        internal ushort OrderVector
        {
            get { return this.pathHeader; }
            set { this.pathHeader = value; }
        }

        internal ushort SaveFunction
        {
            get { return this.firstWindow; }
            set { this.firstWindow = value; }
        }

        internal ushort ClearPackage
        {
            get { return this.lockMap; }
            set { this.lockMap = value; }
        }

        internal SolutionSettings ExitSolution
        {
            get { return this.generatorDisposed; }
            set { this.generatorDisposed = value; }
        }

        internal LineScope CloseDevice
        {
            get { return this.nextPath; }
            set { this.nextPath = value; }
        }

        internal XmlFileProvider ResolveAssistant
        {
            get { return this.addressInstance; }
            set { this.addressInstance = value; }
        }

        /// <summary>
        /// Reads the five header words in order, then treats OrderVector, SaveFunction and
        /// ClearPackage as offsets from the table start. When managerInitialized is non-zero it is
        /// the declared table length, and IsValid records whether that length fits in the stream;
        /// zero skips the check. The feature flags in pathHeader choose which index lists are
        /// filled. That step must come after CloseDevice is parsed, because CopyTreeNode reads it.
        /// </summary>
        internal static ToolboxFactory UncheckOutline(Stream logPosition, uint managerInitialized, PdfTrueTypeFontFeatures pathHeader)
        {
            long startPos = logPosition.Position;
            ToolboxFactory line = new ToolboxFactory();

            if (managerInitialized > 0) { line.IsValid = startPos + managerInitialized <= logPosition.Length; }
            line.logPosition = BuildTreeNode(logPosition, ref line.isValid);
            line.managerInitialized = BuildTreeNode(logPosition, ref line.isValid);
            line.pathHeader = BuildTreeNode(logPosition, ref line.isValid);
            line.firstWindow = BuildTreeNode(logPosition, ref line.isValid);
            line.lockMap = BuildTreeNode(logPosition, ref line.isValid);
            // Offsets are relative to startPos: for a table starting at 1000 with OrderVector 10,
            // the settings block is read from 1010.
            long pos = logPosition.Seek(startPos + line.pathHeader, SeekOrigin.Begin);
            line.generatorDisposed = SolutionSettings.UncheckOutline(logPosition, 0);
            pos = logPosition.Seek(startPos + line.firstWindow, SeekOrigin.Begin);
            line.nextPath = LineScope.UncheckOutline(logPosition, 0, pathHeader);
            
            // A disabled feature leaves its list empty, so the matching transform method returns
            // its input unchanged.
            if (pathHeader.EnableVerticalGlyphs)
            {
                line.CopyTreeNode(line.activeUserData, LineType.sessionEnabled);
            }
            if (pathHeader.EnableSmallCapsForUppercase)
            {
                line.CopyTreeNode(line.lockCollection, LineType.variableHandle);
            }
            if (pathHeader.EnableSmallCapsForLowercase)
            {
                line.CopyTreeNode(line.manager, LineType.rootPath);
            }
            if (pathHeader.EnableOldStyleFigures)
            {
                line.CopyTreeNode(line.childLog, LineType.filterCount);
            }
            if (pathHeader.EnableStandardLigatures)
            {
                line.CopyTreeNode(line.rootAddress, LineType.wrapperAvailable);
            }

            pos = logPosition.Seek(startPos + line.lockMap, SeekOrigin.Begin);

            // This object is passed in as an argument while the provider is parsed from the offset
            // held in ClearPackage.
            line.addressInstance = XmlFileProvider.UncheckOutline(logPosition, 0, line, null);

            return line;
        }

        /// <summary>
        /// Appends, in stored order, every CloseDevice.TestFile entry whose IncreaseProject equals
        /// the requested type; existing items in the list are kept and no de-duplication is done.
        /// </summary>
        internal void DetachTeltanex(List<DriveManager> logPosition, LineType managerInitialized)
        {
            for (int i = 0; i < this.nextPath.TestFile.Length; i++)
            {
                if (this.nextPath.TestFile[i].IncreaseProject == managerInitialized)
                {
                    logPosition.Add(this.nextPath.TestFile[i]);
                }
            }
        }

        /// <summary>
        /// Collects the SelectClient indices of every matching TestFile entry into a HashSet, so an
        /// index shared by several entries is kept once. It then appends them to the target and
        /// sorts the whole list ascending. Example: entries holding [3, 1] and [1, 5] give [1, 3,
        /// 5]. Items already in the list stay, so a second call for the same type adds the indices
        /// again.
        /// </summary>
        internal void CopyTreeNode(List<int> logPosition, LineType managerInitialized)
        {
            HashSet<int> unique_indices = new HashSet<int>();
            for (int i = 0; i < nextPath.TestFile.Length; i++)
            {
                if (nextPath.TestFile[i].IncreaseProject == managerInitialized)
                {
                    for (int j = 0; j < nextPath.TestFile[i].CleanAddin.SelectClient.Length; j++)
                    {
                        bool res = unique_indices.Add(nextPath.TestFile[i].CleanAddin.SelectClient[j]);
                    }
                }
            }
            logPosition.AddRange(unique_indices);
            logPosition.Sort();
        }

        /// <summary>
        /// Threads the value through the QuoteNode entries named in activeUserData, in ascending
        /// index order, each ChangeStream call receiving the previous result. Indices outside
        /// QuoteNode are skipped, and an empty list returns the input as is. Example: indices [2,
        /// 7] with a QuoteNode of length 5 apply only entry 2.
        /// </summary>
        internal int TestPartition(int logPosition)
        {
            int result = logPosition;

            for (int i = 0; i < activeUserData.Count; i++)
            {
                int lookupIndex = activeUserData[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).ChangeStream(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as TestPartition, over the list filled when EnableSmallCapsForUppercase is
        /// set.
        /// </summary>
        internal int HideClient(int logPosition)
        {
            int result = logPosition;

            for (int i = 0; i < lockCollection.Count; i++)
            {
                int lookupIndex = lockCollection[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).ChangeStream(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as TestPartition, over the list filled when EnableSmallCapsForLowercase is
        /// set.
        /// </summary>
        internal int UnregisterPartition(int logPosition)
        {
            int result = logPosition;

            for (int i = 0; i < manager.Count; i++)
            {
                int lookupIndex = manager[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).ChangeStream(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as TestPartition, over the list filled when EnableOldStyleFigures is set.
        /// </summary>
        internal int CleanDirectory(int logPosition)
        {
            int result = logPosition;

            for (int i = 0; i < childLog.Count; i++)
            {
                int lookupIndex = childLog[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).ChangeStream(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as TestPartition, over lineInitialized.
        /// </summary>
        internal int OrderBookmark(int logPosition)
        {
            int result = logPosition;

            for (int i = 0; i < lineInitialized.Count; i++)
            {
                int lookupIndex = lineInitialized[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).ChangeStream(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same chaining as TestPartition, over categoryInstance.
        /// </summary>
        internal int RegisterMenu(int logPosition)
        {
            int result = logPosition;

            for (int i = 0; i < categoryInstance.Count; i++)
            {
                int lookupIndex = categoryInstance[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).ChangeStream(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Array form of the chaining, over the indices collected for EnableStandardLigatures: each
        /// QuoteToolbar call receives the array returned by the previous one, and with no valid
        /// index the same array instance comes back.
        /// </summary>
        internal ushort[] DisposeImage(ushort[] logPosition)
        {
            ushort[] result = logPosition;

            for (int i = 0; i < rootAddress.Count; i++)
            {
                int lookupIndex = rootAddress[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).QuoteToolbar(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Same array chaining as DisposeImage, over outputCollection.
        /// </summary>
        internal ushort[] EnablePath(ushort[] logPosition)
        {
            ushort[] result = logPosition;

            for (int i = 0; i < outputCollection.Count; i++)
            {
                int lookupIndex = outputCollection[i];
                if (lookupIndex >= 0 && lookupIndex < this.addressInstance.QuoteNode.Length)
                {
                    result = (this.addressInstance.QuoteNode[lookupIndex] as FunctionQueue).QuoteToolbar(result);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Holds a version word and the sub-tables read back to back after it; DisableFunction always
    /// reports false.
    /// </summary>
    internal class GroupLoader : OtfTable
    {
        private ushort pathHandle;
        private MenuSettings[] filterPosition;

        internal GroupLoader()
        {
            this.tag = 0x6B65726E;
        }

        internal MenuSettings[] BuildDrive
        {
            get { return this.filterPosition; }
        }

        /// <summary>
        /// True as soon as any sub-table has coverage bit 2 set (see MenuSettings.ViewStream);
        /// false for an empty table.
        /// </summary>
        internal bool DisconnectRegistry
        {
            get
            {
                bool result = false;

                for (int i = 0; i < filterPosition.Length; i++)
                {
                    if ((filterPosition[i].ViewStream))
                    {
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }

        internal bool DisableFunction
        {
            get { return false; }
        }

        /// <summary>
        /// Reads the version and the sub-table count, then parses that many MenuSettings with no
        /// seek between them, so each parse continues from wherever the previous one stopped.
        /// pathHeader is the scale divisor handed to every sub-table, and a count of zero gives an
        /// empty array.
        /// </summary>
        internal static GroupLoader UncheckOutline(Stream logPosition, uint managerInitialized, ushort pathHeader)
        {
            long startPos = logPosition.Position;
            GroupLoader kern = new GroupLoader();

            if (managerInitialized > 0) { kern.IsValid = startPos + managerInitialized <= logPosition.Length; }
            kern.pathHandle = BuildTreeNode(logPosition, ref kern.isValid);
            ushort nTables = BuildTreeNode(logPosition, ref kern.isValid);
            kern.filterPosition = new MenuSettings[(int)nTables];
            for (int i = 0; i < nTables; i++)
            {
                kern.filterPosition[i] = MenuSettings.UncheckOutline(logPosition, 0, pathHeader);
            }
            return kern;
        }
    }

    /// <summary>
    /// One sub-table: a version, its byte length, a coverage word whose low bits are flags and
    /// whose high byte is the format, and pair values keyed by two 16-bit ids packed into one int.
    /// </summary>
    internal class MenuSettings : OtfTable
    {
        private ushort pathHandle;
        private ushort nameAvailable;
        private ushort containerHandle;
        private Dictionary<int, short> sessionLength;

        internal MenuSettings()
        {
            sessionLength = new Dictionary<int, short>();
        }

        internal ushort ConnectStore
        {
            get { return this.containerHandle; }
        }

        /// <summary>
        /// The flag properties each test one bit of the coverage word, bit 0 here and bits 1, 2 and
        /// 3 below; for a coverage of 0x0005, CleanConnection and ViewStream are true.
        /// </summary>
        internal bool CleanConnection
        {
            get { return (this.containerHandle & (1 << 0)) == (1 << 0); }
        }

        internal bool DeployAssistant
        {
            get { return (this.containerHandle & (1 << 1)) == (1 << 1); }
        }

        internal bool ViewStream
        {
            get { return (this.containerHandle & (1 << 2)) == (1 << 2); }
        }

        internal bool ClosePlugin
        {
            get { return (this.containerHandle & (1 << 3)) == (1 << 3); }
        }

        internal bool ResolveToolbar
        {
            get { return false; }
        }

        internal bool ReplaceToolbox
        {
            get { return false; }
        }

        /// <summary>
        /// High byte of the coverage word; for 0x0105 it is 1, and UncheckOutline reads pairs only
        /// when it is 0.
        /// </summary>
        internal byte ReduceLine
        {
            get { return (byte)(this.containerHandle >> 8); }
        }

        internal Dictionary<int, short> ShowSymbol
        {
            get { return this.sessionLength; }
            set { this.sessionLength = value; }
        }

        /// <summary>
        /// Builds the same key the parser stores, with the first id shifted into the high 16 bits
        /// and the second masked to 16 bits (shift binds before &amp;, and &amp; before |). Returns
        /// the stored value, or 0 when the pair is absent. Example: ids 3 and 7 give key 196615.
        /// </summary>
        internal short InsertDockingPane(int logPosition, int managerInitialized)
        {
            int key = logPosition << 16 | managerInitialized & 0xFFFF;

            if (this.sessionLength.ContainsKey(key))
            {
                return this.sessionLength[key];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads the three header words; pairs are read only for format 0, and otherwise the stream
        /// is left just after the header.
        /// </summary>
        internal static MenuSettings UncheckOutline(Stream logPosition, uint managerInitialized, ushort pathHeader)
        {
            long startPos = logPosition.Position;
            MenuSettings kern = new MenuSettings();

            if (managerInitialized > 0) { kern.IsValid = startPos + managerInitialized <= logPosition.Length; }
            kern.pathHandle = BuildTreeNode(logPosition, ref kern.isValid);
            kern.nameAvailable = BuildTreeNode(logPosition, ref kern.isValid);
            kern.containerHandle = BuildTreeNode(logPosition, ref kern.isValid);

            if (kern.ReduceLine == 0)
            {
                // Caps the pair count by what the declared length can hold: the length minus the
                // 6-byte header and 8 bytes of count and search fields, at 6 bytes per pair. A
                // length of 26 allows (26 - 14) / 6 = 2 pairs, so a stored count of 5 is cut to 2.
                ushort nPairs = (ushort)((kern.nameAvailable - 6 - 8) / 6);
                ushort nPairsOriginal = BuildTreeNode(logPosition, ref kern.isValid);
                if (nPairsOriginal > nPairs)
                {
                    nPairsOriginal = nPairs;
                }

                // Skips the three words that follow the count, so reading starts at the first
                // pair.
                long pos = logPosition.Seek(6, SeekOrigin.Current);
                for (int i = 0; i < nPairsOriginal; i++)
                {
                    ushort left = BuildTreeNode(logPosition, ref kern.isValid);
                    ushort right = BuildTreeNode(logPosition, ref kern.isValid);
                    short value = SplitBuilder(logPosition, ref kern.isValid);
                    // Rescales the raw value to a 1000-unit scale and rounds by adding 0.5 before
                    // the cast truncates: 100 with pathHeader 2048 gives 48.83 + 0.5 = 49.33,
                    // stored as 49.
                    value = (short)(value * 1000.0 / pathHeader + 0.5);

                    // A repeated pair overwrites the value stored earlier under the same key.
                    kern.ShowSymbol[(left << 16) + right] = value;
                }
            }

            return kern;
        }
    }

    /// <summary>
    /// Holds the string-table header, its records and three chosen strings; the strings start empty
    /// so the fallback methods can test for that.
    /// </summary>
    internal class FormToken : OtfTable
    {
        private string previousHandler;
        private string keywordsCache;
        private string handlerLength;
        /// <summary>
        /// In read order: the first header word, the record count and the offset of the string
        /// storage from the table start.
        /// </summary>
        private ushort pathHandle;
        private ushort managerCollection;
        private ushort namesHandle;
        private DeviceDesigner[] currentColor;

        internal FormToken()
        {
            this.tag = 0x6E616D65;

            this.handlerLength = "";
            this.previousHandler = "";
            this.keywordsCache = "";
        }

        internal string SaveAddin
        {
            get { return this.previousHandler; }
            set { this.previousHandler = value; }
        }

        internal string FormatClient
        {
            get { return this.keywordsCache; }
            set { this.keywordsCache = value; }
        }

        internal string ExtractAspect
        {
            get { return this.handlerLength; }
            set { this.handlerLength = value; }
        }

        internal ushort BatchBuildEditor
        {
            get { return this.pathHandle; }
            set { this.pathHandle = value; }
        }

        internal ushort OrderComponent
        {
            get { return this.managerCollection; }
            set { this.managerCollection = value; }
        }

        internal ushort AddDatabase
        {
            get { return this.namesHandle; }
            set { this.namesHandle = value; }
        }

        internal DeviceDesigner[] DetachComponent
        {
            get { return this.currentColor; }
            set { this.currentColor = value; }
        }

        /// <summary>
        /// Returns the first non-empty of FormatClient, SaveAddin and ExtractAspect, in that order;
        /// if all three are empty the result is empty.
        /// </summary>
        internal string ChangeLine()
        {
            string nameString = this.keywordsCache;
            if (nameString == "") { nameString = this.previousHandler; }
            if (nameString == "") { nameString = this.handlerLength; }
            return nameString;
        }

        /// <summary>
        /// Same fallback, but SaveAddin is tried first, then FormatClient, then ExtractAspect.
        /// </summary>
        internal string SplitVector()
        {
            string lastString = this.previousHandler;
            if (lastString == "") { lastString = this.keywordsCache; }
            if (lastString == "") { lastString = this.handlerLength; }
            return lastString;
        }

        /// <summary>
        /// Reads the header, then all records in sequence. It then seeks to each record's string at
        /// startPos plus the storage offset plus the record's ListForm and reads UpdateNode bytes
        /// from there. The stream is left after the last string read, not at the end of the table.
        /// </summary>
        internal static FormToken UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            long startPos = logPosition.Position;
            FormToken name = new FormToken();

            if (managerInitialized > 0) { name.IsValid = startPos + managerInitialized <= logPosition.Length; }
            name.pathHandle = BuildTreeNode(logPosition, ref name.isValid);
            name.managerCollection = BuildTreeNode(logPosition, ref name.isValid);
            name.namesHandle = BuildTreeNode(logPosition, ref name.isValid);
            // A record count of zero gives an empty array, and nothing is selected.
            name.currentColor = new DeviceDesigner[(int)name.managerCollection];
            int i = 0;
            for (i = 0; i < name.managerCollection; i++)
            {
                name.currentColor[i] = DeviceDesigner.UncheckOutline(logPosition, 0);
            }

            Dictionary<int, string> selectedNames = new Dictionary<int, string>();
            for (i = 0; i < name.managerCollection; i++)
            {
                int nameValue = name.currentColor[i].FormatPath;
                int namePlatformID = name.currentColor[i].EditBuilder;
                int nameLength = name.currentColor[i].UpdateNode;
                int entry = name.currentColor[i].ListForm;
 
                long pos = logPosition.Seek(startPos + name.namesHandle + entry, SeekOrigin.Begin);
                byte[] data = new byte[nameLength];
                int nread = logPosition.Read(data, 0, nameLength);

                // Only records whose EditBuilder field is 1, 4 or 6 are decoded; the bytes of the
                // others are read and dropped.
                if (namePlatformID == 1 || namePlatformID == 4 || namePlatformID == 6)
                {
                    string ret = "";
                    // FormatPath 0 or 3 with an even byte length is decoded as big-endian UTF-16;
                    // every other case goes through XmlFileSite.ViewXmlFile.CleanContext.
                    if (nameValue == 0 || nameValue == 3)
                    {
                        if (nameLength % 2 == 0)
                        {
                            ret = System.Text.Encoding.BigEndianUnicode.GetString(data, 0, data.Length);
                        }
                        else
                        {
                            ret = XmlFileSite.ViewXmlFile.CleanContext(data, 0, data.Length);
                        }
                    }
                    else
                    {
                        ret = XmlFileSite.ViewXmlFile.CleanContext(data, 0, data.Length);
                    }

                    // The first record seen for each id wins and later ones are ignored; the loop
                    // stops once all three ids have been found.
                    if (!selectedNames.ContainsKey(namePlatformID))
                    {
                        selectedNames[namePlatformID] = ret;
                    }

                    if (selectedNames.Count == 3) { break; }
                }
            }

            // The strings for ids 1, 6 and 4 go to SaveAddin, FormatClient and ExtractAspect with
            // every © removed; a missing id leaves its field empty.
            if (selectedNames.ContainsKey(1)) { name.previousHandler = selectedNames[1].Replace("©", ""); }
            if (selectedNames.ContainsKey(6)) { name.keywordsCache = selectedNames[6].Replace("©", ""); }
            if (selectedNames.ContainsKey(4)) { name.handlerLength = selectedNames[4].Replace("©", ""); }

            return name;
        }
    }

    /// <summary>
    /// One fixed record of six ushort fields; FormToken uses the first, fourth, fifth and sixth to
    /// choose, locate and decode a string.
    /// </summary>
    internal class DeviceDesigner : OtfTable
    {
        private ushort messageEnabled;
        private ushort handlerPosition;
        private ushort idDisposed;
        private ushort reasonCache;
        private ushort nameAvailable;
        private ushort wrapperAvailable;

        internal DeviceDesigner()
        {
        }

        internal ushort FormatPath
        {
            get { return messageEnabled; }
            set { this.messageEnabled = value; }
        }

        internal ushort ViewPane
        {
            get { return handlerPosition; }
            set { this.handlerPosition = value; }
        }

        internal ushort AddDeployment
        {
            get { return this.idDisposed; }
            set { this.idDisposed = value; }
        }

        internal ushort EditBuilder
        {
            get { return reasonCache; }
            set { this.reasonCache = value; }
        }

        internal ushort UpdateNode
        {
            get { return nameAvailable; }
            set { this.nameAvailable = value; }
        }

        internal ushort ListForm
        {
            get { return this.wrapperAvailable; }
            set { this.wrapperAvailable = value; }
        }

        /// <summary>
        /// Reads twelve bytes without seeking, so consecutive calls walk an array of records;
        /// managerInitialized works as the same optional length check.
        /// </summary>
        internal static DeviceDesigner UncheckOutline(Stream logPosition, int managerInitialized)
        {
            long startPos = logPosition.Position;
            DeviceDesigner name = new DeviceDesigner();

            if (managerInitialized > 0) { name.IsValid = startPos + managerInitialized <= logPosition.Length; }
            name.messageEnabled = BuildTreeNode(logPosition, ref name.isValid);
            name.handlerPosition = BuildTreeNode(logPosition, ref name.isValid);
            name.idDisposed = BuildTreeNode(logPosition, ref name.isValid);
            name.reasonCache = BuildTreeNode(logPosition, ref name.isValid);
            name.nameAvailable = BuildTreeNode(logPosition, ref name.isValid);
            name.wrapperAvailable = BuildTreeNode(logPosition, ref name.isValid);
            return name;
        }
    }

    /// <summary>
    /// Holds entries that each map an inclusive range of ushort ids to a block of bytes.
    /// </summary>
    internal class ToolbarDesigner : OtfTable
    {
        private XmlFileService[] optionsList;

        internal ToolbarDesigner()
        {
            this.tag = 0x53564720;
        }

        /// <summary>
        /// Reads a word and a 32-bit offset, seeks to startPos plus that offset, and reads the
        /// entry count. It then parses the entries consecutively, passing startPos + offset as the
        /// base their data offsets are measured from.
        /// </summary>
        internal static ToolbarDesigner UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            long startPos = logPosition.Position;
            ToolbarDesigner loca = new ToolbarDesigner();

            if (managerInitialized > 0) { loca.IsValid = startPos + managerInitialized <= logPosition.Length; }
            ushort nOffsets = BuildTreeNode(logPosition, ref loca.isValid);
            uint optionsCurrent = UnregisterDialog(logPosition, ref loca.isValid);
            long pos = logPosition.Seek(startPos + optionsCurrent, SeekOrigin.Begin);
            ushort nLocas = BuildTreeNode(logPosition, ref loca.isValid);
            loca.optionsList = new XmlFileService[(int)nLocas];
            for (int i = 0; i < nLocas; i++)
            {
                loca.optionsList[i] = XmlFileService.UncheckOutline(logPosition, 0, (uint)(startPos + optionsCurrent));
            }

            return loca;
        }

        /// <summary>
        /// Scans entries in order and returns the bytes of the first one whose inclusive range
        /// holds the id, or null when none does. Example: ranges 10–20 and 15–30 both contain 17,
        /// so the first range's data is returned. Data of at least four bytes that starts with 0x1F
        /// 0x8B 0x08 is run through Filter.BatchBuildPage. The result replaces the stored bytes, so
        /// later calls return it directly.
        /// </summary>
        internal byte[] ResolveNode(ushort logPosition)
        {
            for (int i = 0; i < optionsList.Length; i++)
            {
                if (optionsList[i].CheckDeployment <= logPosition && logPosition <= optionsList[i].SortEmulator)
                {
                    byte[] data = optionsList[i].AddImage;
                    if (data != null && data.Length > 3)
                    {
                        if (data[0] == 0x1F
                           && data[1] == 0x8B
                           && data[2] == 8)
                        {
                            data = Filter.BatchBuildPage(new MemoryStream(data)).ToArray();
                            optionsList[i].AddImage = data;
                        }
                    }
                    return data;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// One entry: the first and last id of its range and the bytes it owns, read eagerly while
    /// parsing.
    /// </summary>
    internal class XmlFileService : OtfTable
    {
        private ushort currentVariable;
        private ushort propStoreInstance;
        private byte[] firstSession;

        internal XmlFileService()
        {
            this.tag = 0x53564720;
        }

        internal ushort CheckDeployment
        {
            get { return this.currentVariable; }
        }

        internal ushort SortEmulator
        {
            get { return this.propStoreInstance; }
        }

        internal byte[] AddImage 
        {
            get { return this.firstSession; }
            set { this.firstSession = value; }
        }

        /// <summary>
        /// Reads the id range, then an offset and a length, with the offset measured from
        /// pathHeader. The length is cut to the bytes left in the stream after pathHeader + offset,
        /// and IsValid turns false when that happens. Example: stream length 1000, base 400 and
        /// offset 500 leave 100 bytes, so a declared 150 becomes 100.
        /// </summary>
        internal static XmlFileService UncheckOutline(Stream logPosition, uint managerInitialized, uint pathHeader)
        {
            long startPos = logPosition.Position;
            XmlFileService loc = new XmlFileService();

            if (managerInitialized > 0) { loc.IsValid = startPos + managerInitialized <= logPosition.Length; }
            loc.currentVariable = BuildTreeNode(logPosition, ref loc.isValid);
            loc.propStoreInstance = BuildTreeNode(logPosition, ref loc.isValid);
            uint current = UnregisterDialog(logPosition, ref loc.isValid);
            uint next = UnregisterDialog(logPosition, ref loc.isValid);
            long available = logPosition.Length - ((long)pathHeader + current);
            // A start past the end gives a negative count, which is clamped to zero so the array
            // size is never negative.
            if (available < 0) { available = 0; }
            if (next > available)
            {
                loc.isValid = false;
                next = (uint)available;
            }
            loc.firstSession = new byte[(int)next];
            // The data is read out of line and the position is restored afterwards, so the next
            // entry's header is read right after this entry's twelve bytes.
            long backup = logPosition.Position;
            logPosition.Seek(pathHeader + current, SeekOrigin.Begin);
            int nread = logPosition.Read(loc.firstSession, 0, (int)next);
            logPosition.Position = backup;

            return loc;
        }
    }
}
