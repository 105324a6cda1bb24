/*
 * Picks a font loader for a stream or name and holds per-font metrics plus the character-to-glyph
 * lookup state. ViewBookmark probes the stream, rewinding to the saved position before each read,
 * and returns one of several QueueSettings-typed objects. Code-to-glyph lookups in EditOutline and
 * PublishStub go through messagePosition, which CheckDomain picks from the GeneratePackage records
 * or the ConnectServer setter assigns; until then every lookup yields 0. LoadAssistant memoizes
 * GenerateMethod results per code in messageEnabled and records the last PartitionStream in
 * nodeMap, which FindContext exposes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal partial class QueueSettings
    {
        /// <summary>
        /// Overwritten on every LoadAssistant call, including cache hits, so FindContext reflects
        /// the most recent caller's stream.
        /// </summary>
        private PartitionStream nodeMap;
        protected TeltanexLoader handlerEnabled;
        private int keywordsInstance;
        private int idCache;
        private int firstNode;
        private int filterInitialized;
        private int versionMap;
        private string nodeInstance;
        private string pathHandle;
        private int messageList;

        /// <summary>
        /// Active encoding record used by PublishStub; while it is null every lookup returns 0.
        /// </summary>
        protected OtfEncodingRecordTable messagePosition;
        protected string[] addressMap;

        protected BoundingBox keywordsInitialized;
        protected ushort nextData;
        protected short nodeCount;
        protected short wrapperList;
        protected short handlerHeader;
        protected short userDataCount;
        protected short lastQuery;
        protected short log;
        protected short filterMap;

        /// <summary>
        /// Glyph cache keyed by character code. It is created in the constructor so it is never
        /// null, and entries are never removed.
        /// </summary>
        private Dictionary<int, GlyphDefinition> messageEnabled;

        internal QueueSettings()
        {
            this.messageEnabled = new Dictionary<int, GlyphDefinition>();
        }

        internal PartitionStream FindContext
        {
            get { return this.nodeMap; }
        }

        internal TeltanexLoader ReduceGroup
        {
            get { return this.handlerEnabled; }
        }

        internal int TestAddin
        {
            get { return this.keywordsInstance; }
            set { this.keywordsInstance = value; }
        }

        internal int HideRegistry
        {
            get { return this.idCache; }
            set { this.idCache = value; }
        }

        internal int AttachLine
        {
            get { return this.firstNode; }
            set { this.firstNode = value; }
        }

        internal int QuoteAssembly
        {
            get { return this.filterInitialized; }
            set { this.filterInitialized = value; }
        }

        internal int EnableSymbol
        {
            get { return this.versionMap; }
            set { this.versionMap = value; }
        }

        internal string GenerateIcon
        {
            get { return this.nodeInstance; }
            set { this.nodeInstance = value; }
        }

        internal string AllocateEditor
        {
            get { return this.pathHandle; }
            set { this.pathHandle = value; }
        }

        internal int RebuildConnection
        {
            get { return this.messageList; }
            set { this.messageList = value; }
        }

        internal virtual OtfEncodingRecordTable ConnectServer
        {
            get { return this.messagePosition; }
            set { this.messagePosition = value; }
        }

        internal virtual String[] CleanVector
        {
            get { return this.addressMap; }
            set { this.addressMap = value; }
        }

        internal BoundingBox ViewMenuItem
        {
            get { return this.keywordsInitialized; }
            set { this.keywordsInitialized = value; }
        }

        internal ushort ExitAspect
        {
            get { return this.nextData; }
            set { this.nextData = value; }
        }

        internal short GenerateServer
        {
            get { return this.nodeCount; }
            set { this.nodeCount = value; }
        }

        internal short SortOutline
        {
            get { return this.wrapperList; }
            set { this.wrapperList = value; }
        }

        internal short CleanStream
        {
            get { return this.handlerHeader; }
            set { this.handlerHeader = value; }
        }

        internal short SelectActivity
        {
            get { return this.userDataCount; }
            set { this.userDataCount = value; }
        }

        internal short SplitDatabase
        {
            get { return this.lastQuery; }
            set { this.lastQuery = value; }
        }

        internal short ProcessClient
        {
            get { return this.log; }
            set { this.log = value; }
        }

        internal short EditAction
        {
            get { return this.filterMap; }
            set { this.filterMap = value; }
        }

        /// <summary>
        /// The null-stream branches choose by wrapperID and addressList alone. With a stream, the
        /// first probe decides between the CommandOptions path and the DirectorySet, LineHelper or
        /// OutlineSite paths. The result is null only when the first probe succeeds, no embedded
        /// data comes back, and the table fetched with 1819239265 is missing or not IsValid.
        /// </summary>
        internal static QueueSettings ViewBookmark(System.IO.Stream cancelList, string wrapperID, string addressList, int activeLog, bool firstFont, bool lastLock)
        {
            QueueSettings result = null;
            if (cancelList != null)
            {
                // Each probe may advance the stream, so this position is restored before any later
                // read.
                long startPosition = cancelList.Position;

                if (CommandOptions.RemoveToolbox(cancelList))
                {
                    cancelList.Position = startPosition;

                    CommandOptions openTypeFont = new CommandOptions();

                    // A non-null array means the data must be parsed by a LineHelper from its own
                    // memory stream instead of this CommandOptions object.
                    byte[] embeddedData = openTypeFont.ShowTeltanex(cancelList, activeLog);

                    // The CommandOptions object is returned only if its table exists and reports
                    // IsValid; otherwise result stays null.
                    if (embeddedData == null)
                    {
                        var locaTable = openTypeFont.RegisterGroup.GetFontTable(1819239265);

                        if (locaTable != null)
                        {
                            if (locaTable.IsValid)
                            {
                                result = openTypeFont;
                            }
                        }
                    }
                    else
                    {
                        System.IO.MemoryStream embeddedStream = new System.IO.MemoryStream(embeddedData);

                        LineHelper embeddedFont = new LineHelper();
                        // The embedded bytes are parsed from the start of the new MemoryStream,
                        // independent of the caller's stream position.
                        embeddedFont.ShowTeltanex(embeddedStream, true);
                        result = embeddedFont;
                    }
                }
                else
                {
                    // Rewinds after the failed first probe so the next check sees the same bytes.
                    cancelList.Position = startPosition;
                    if (DirectorySet.OpenContext(cancelList))
                    {
                        cancelList.Position = startPosition;
                        DirectorySet detectedFont = new DirectorySet();
                        detectedFont.ShowTeltanex(cancelList);
                        result = detectedFont;
                    }
                    else if (wrapperID == SymbolScope.ResolveFile(42625) || wrapperID == SymbolScope.ResolveFile(42654) || wrapperID == SymbolScope.ResolveFile(42669))
                    {
                        // Three wrapperID values share this LineHelper branch; the check order
                        // means a stream DirectorySet accepts never reaches it.
                        cancelList.Position = startPosition;
                        LineHelper compactFont = new LineHelper();
                        compactFont.ShowTeltanex(cancelList, true);
                        result = compactFont;
                    }
                    else if (wrapperID == SymbolScope.ResolveFile(42688))
                    {
                        cancelList.Position = startPosition;
                        DirectorySet namedFont = new DirectorySet();
                        namedFont.ShowTeltanex(cancelList);
                        result = namedFont;
                    }
                    else
                    {
                        // Loads from addressList instead of the stream, and the object is returned
                        // even when the load reports false.
                        OutlineSite fallbackFont = new OutlineSite();
                        bool fallbackLoaded = fallbackFont.ShowTeltanex(addressList);
                        result = fallbackFont;
                    }
                }
            }
            else if (wrapperID == SymbolScope.ResolveFile(3091))
            {
                result = new AssemblyOptions();
            }
            else if (CommandType.AttachComponent(addressList) && !firstFont && wrapperID != SymbolScope.ResolveFile(3072) && lastLock)
            {
                CommandType standardFont = new CommandType();
                standardFont.ShowTeltanex(addressList);
                result = standardFont;
            }
            else
            {
                OutlineSite substituteFont = new OutlineSite();
                bool substituteLoaded = substituteFont.ShowTeltanex(addressList);

                // A non-null LineHelper from UpdateBitmap is preferred over the OutlineSite that
                // produced it.
                LineHelper substituteOutlines = substituteFont.UpdateBitmap();

                if (substituteOutlines != null)
                {
                    result = substituteOutlines;
                }
                else
                {
                    result = substituteFont;
                }
            }
            return result;
        }

        /// <summary>
        /// Base version always yields 0; derived types may supply a real value.
        /// </summary>
        internal virtual int CleanComponent(String cancelList)
        {
            return 0;
        }

        /// <summary>
        /// Tries the raw code, then the code plus 61440, then, for 8943 only, code 8230. Each
        /// fallback runs only while the result is still 0. For example, 65 tries 65 and then 61505.
        /// </summary>
        internal int EditOutline(int cancelList)
        {
            int a = PublishStub(cancelList);
            if (a == 0)
            {
                a = this.PublishStub(61440 + cancelList);
            }
            if (a == 0)
            {
                if (cancelList == 8943)
                {
                    a = PublishStub(8230);
                }
            }
            return a;
        }

        /// <summary>
        /// Returns 0 both for an unmapped code and when no record is selected, so callers cannot
        /// tell the two apart. The ushort cast wraps codes above 65535, so 65601 looks up 65.
        /// </summary>
        internal virtual int PublishStub(int cancelList)
        {
            int a = 0;
            if (this.messagePosition != null)
            {
                if (this.messagePosition.EncodingMap.ContainsKey((ushort)cancelList))
                {
                    a = this.messagePosition.EncodingMap[(ushort)cancelList];
                }
                else
                {
                    // Only when the direct lookup misses, 150 falls back to 8211 and 151 to 8212;
                    // other misses stay 0.
                    if (cancelList == 150)
                    {
                        if (this.messagePosition.EncodingMap.ContainsKey(8211))
                        {
                            a = this.messagePosition.EncodingMap[8211];
                        }
                    }
                    else if (cancelList == 151)
                    {
                        if (this.messagePosition.EncodingMap.ContainsKey(8212))
                        {
                            a = this.messagePosition.EncodingMap[8212];
                        }
                    }
                }
            }
            return a;
        }

        /// <summary>
        /// The cache key is the code alone, so a later call with a different addressList gets the
        /// glyph built by the first call for that code.
        /// </summary>
        internal GlyphDefinition LoadAssistant(int cancelList, PartitionStream wrapperID, double addressList)
        {
            this.nodeMap = wrapperID;

            if (this.messageEnabled.ContainsKey(cancelList))
            {
                return this.messageEnabled[cancelList];
            }

            GlyphDefinition a = this.GenerateMethod(cancelList, addressList);
            this.messageEnabled[cancelList] = a;
            return a;
        }

        /// <summary>
        /// Base version signals "none" with -1.
        /// </summary>
        internal virtual int DetachResource(int cancelList)
        {
            return -1;
        }

        /// <summary>
        /// Leaves messagePosition unchanged if GeneratePackage is null or no Unicode record with a
        /// non-empty map exists. Both passes scan from the last record down, so later records win
        /// ties.
        /// </summary>
        internal void CheckDomain()
        {
            if (this.GeneratePackage != null)
            {
                for (int i = this.GeneratePackage.Length - 1; i >= 0; i--)
                {
                    if (this.GeneratePackage[i] != null)
                    {
                        if (this.GeneratePackage[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            // The first pass accepts only Unicode records with platform 3 and
                            // encoding 10, or platform 0 and encoding 4.
                            if (this.GeneratePackage[i].PlatformID == 3 && this.GeneratePackage[i].EncodingID == 10 ||
                                this.GeneratePackage[i].PlatformID == 0 && this.GeneratePackage[i].EncodingID == 4)
                            {
                                if (this.GeneratePackage[i].EncodingMap.Count > 0)
                                {
                                    this.messagePosition = this.GeneratePackage[i];
                                    return;
                                }
                            }
                        }
                    }
                }
                // The fallback pass takes the last Unicode record with any non-empty map, whatever
                // its platform and encoding.
                for (int i = this.GeneratePackage.Length - 1; i >= 0; i--)
                {
                    if (this.GeneratePackage[i] != null)
                    {
                        if (this.GeneratePackage[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (this.GeneratePackage[i].EncodingMap.Count > 0)
                            {
                                this.messagePosition = this.GeneratePackage[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
