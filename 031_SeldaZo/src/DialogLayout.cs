/*
 * Loads a font-like object from either a stream or a name, then maps character codes to glyph
 * indices through a selected encoding table. SearchToolbar is the factory. It probes the stream
 * with each candidate format's detector, rewinding before every read. Without a match, it chooses
 * by comparing parentSession to resolved strings and by what urlDisposed names. Once a subtype is
 * built, ReduceEmulator picks currentLog from the tables in InsertDockingPane, and IncreaseIcon
 * and SortTreeNode look codes up in it. ConnectCommand caches one GlyphDefinition per key in
 * firstTimer and records the ProjectHelper it was last called with.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{

    internal partial class DialogLayout
    {
        /// <summary>
        /// The ProjectHelper from the most recent ConnectCommand call, cache hits included; read
        /// back through QuoteOutline.
        /// </summary>
        private ProjectHelper idToken;
        protected ActionOptions rootHandler;
        private int previousUri;
        private int uriID;
        private int optionsID;
        private int valuesCache;
        private int currentVariable;
        private string childMessage;
        private string categoryCache;
        private int colorDisposed;

        /// <summary>
        /// Encoding table that IncreaseIcon reads; while it is null every lookup yields 0.
        /// ReduceEmulator or the ToggleReference setter fills it.
        /// </summary>
        protected OtfEncodingRecordTable currentLog;
        protected string[] containerPosition;
        protected BoundingBox rootData;
        protected ushort handlerCollection;
        protected short previousFont;
        protected short firstPath;
        protected short lineLength;
        protected short firstId;
        protected short outputInitialized;
        protected short nextData;
        protected short childWrapper;
        /// <summary>
        /// Per-key cache for ConnectCommand; created in the constructor so lookups never meet a
        /// null dictionary.
        /// </summary>
        private Dictionary<int, GlyphDefinition> firstTimer;


        internal DialogLayout()
        {
            this.firstTimer = new Dictionary<int, GlyphDefinition>();
        }

        internal ProjectHelper QuoteOutline
        {
            get
            {
                return this.idToken;
            }
        }

        internal ActionOptions EditClient
        {
            get
            {
                return this.rootHandler;
            }
        }

        internal int RegisterNetwork
        {
            get
            {
                return this.previousUri;
            }
            set
            {
                this.previousUri = value;
            }
        }

        internal int SelectNode
        {
            get
            {
                return this.uriID;
            }
            set
            {
                this.uriID = value;
            }
        }

        internal int EnableAssembly
        {
            get
            {
                return this.optionsID;
            }
            set
            {
                this.optionsID = value;
            }
        }

        internal int PublishRegistry
        {
            get
            {
                return this.valuesCache;
            }
            set
            {
                this.valuesCache = value;
            }
        }

        internal int CloseEditor
        {
            get
            {
                return this.currentVariable;
            }
            set
            {
                this.currentVariable = value;
            }
        }

        internal string ListDatabase
        {
            get
            {
                return this.childMessage;
            }
            set
            {
                this.childMessage = value;
            }
        }

        internal string SortProcess
        {
            get
            {
                return this.categoryCache;
            }
            set
            {
                this.categoryCache = value;
            }
        }

        internal int ViewConnection
        {
            get
            {
                return this.colorDisposed;
            }
            set
            {
                this.colorDisposed = value;
            }
        }

        /// <summary>
        /// Virtual, so a subtype can supply its own table; assigning here bypasses the selection
        /// ReduceEmulator makes.
        /// </summary>
        internal virtual OtfEncodingRecordTable ToggleReference
        {
            get
            {
                return this.currentLog;
            }
            set
            {
                this.currentLog = value;
            }
        }

        internal virtual string[] FindNetwork
        {
            get
            {
                return this.containerPosition;
            }
            set
            {
                this.containerPosition = value;
            }
        }

        internal BoundingBox SearchNode
        {
            get
            {
                return this.rootData;
            }
            set
            {
                this.rootData = value;
            }
        }

        internal ushort SearchPackage
        {
            get
            {
                return this.handlerCollection;
            }
            set
            {
                this.handlerCollection = value;
            }
        }

        internal short JoinTemplate
        {
            get
            {
                return this.previousFont;
            }
            set
            {
                this.previousFont = value;
            }
        }

        internal short ProcessQueue
        {
            get
            {
                return this.firstPath;
            }
            set
            {
                this.firstPath = value;
            }
        }

        internal short BuildServer
        {
            get
            {
                return this.lineLength;
            }
            set
            {
                this.lineLength = value;
            }
        }

        internal short CloneDrive
        {
            get
            {
                return this.firstId;
            }
            set
            {
                this.firstId = value;
            }
        }

        internal short SelectVector
        {
            get
            {
                return this.outputInitialized;
            }
            set
            {
                this.outputInitialized = value;
            }
        }

        internal short SaveBitmap
        {
            get
            {
                return this.nextData;
            }
            set
            {
                this.nextData = value;
            }
        }

        internal short OpenBitmap
        {
            get
            {
                return this.childWrapper;
            }
            set
            {
                this.childWrapper = value;
            }
        }

        /// <summary>
        /// Builds the DialogLayout subtype that fits the input. With a stream, the format detectors
        /// take priority over the parentSession comparisons; without one, parentSession and
        /// urlDisposed decide. categoryPosition reaches only the OptionsProvider parse, and
        /// addressLength and versionDisposed only gate the ViewQueue choice. The result is null
        /// only when the OptionsProvider branch parses a whole font that lacks a valid table under
        /// the fixed tag.
        /// </summary>
        internal static DialogLayout SearchToolbar(Stream addressDisposed, string parentSession, string urlDisposed, int categoryPosition, bool addressLength, bool versionDisposed)
        {
            DialogLayout result = null;
            if (addressDisposed != null)
            {
                // Saved so each detector and parser starts from the caller's offset. The detectors
                // read ahead, so skipping a rewind would hand the next reader a shifted position.
                long position = addressDisposed.Position;
                bool isOptionsFont = OptionsProvider.DetachStub(addressDisposed);
                if (isOptionsFont)
                {
                    addressDisposed.Position = position;
                    OptionsProvider optionsProvider = new OptionsProvider();
                    // A null return means the stream held a whole font of this kind; a non-null
                    // array is embedded data that is parsed again below as a SymbolService.
                    byte[] remaining = optionsProvider.PrintTreeNode(addressDisposed, categoryPosition);
                    if (remaining == null)
                    {
                        // The font is accepted only when this table exists and reports itself
                        // valid; otherwise result stays null.
                        OtfTable fontTable = optionsProvider.ExitTemplate.GetFontTable(1819239265);
                        if (fontTable != null && fontTable.IsValid)
                        {
                            result = optionsProvider;
                        }
                    }
                    else
                    {
                        // Parsed from a fresh MemoryStream at position 0, so the outer stream's
                        // offset plays no part.
                        MemoryStream input = new MemoryStream(remaining);
                        SymbolService symbolService = new SymbolService();
                        symbolService.PrintTreeNode(input, true);
                        result = symbolService;
                    }
                }
                else
                {
                    addressDisposed.Position = position;
                    bool isAddinTree = AddinTree.ResolveToolbar(addressDisposed);
                    if (isAddinTree)
                    {
                        addressDisposed.Position = position;
                        AddinTree addinTree = new AddinTree();
                        addinTree.PrintTreeNode(addressDisposed);
                        result = addinTree;
                    }
                    else
                    {
                        // Reached only when neither detector recognised the stream, so the
                        // caller's parentSession picks the parser; the strings compared against
                        // come from CommandResolver at run time.
                        bool isSymbolServiceType = parentSession == CommandResolver.OrderProcess(42818) || parentSession == CommandResolver.OrderProcess(42847) || parentSession == CommandResolver.OrderProcess(42862);
                        if (isSymbolServiceType)
                        {
                            addressDisposed.Position = position;
                            SymbolService symbolService2 = new SymbolService();
                            symbolService2.PrintTreeNode(addressDisposed, true);
                            result = symbolService2;
                        }
                        else
                        {
                            bool isAddinTreeType = parentSession == CommandResolver.OrderProcess(42881);
                            if (isAddinTreeType)
                            {
                                addressDisposed.Position = position;
                                AddinTree addinTree2 = new AddinTree();
                                addinTree2.PrintTreeNode(addressDisposed);
                                result = addinTree2;
                            }
                            else
                            {
                                // Any other name falls back to PaneInfo, which reads urlDisposed
                                // and ignores the stream.
                                PaneInfo paneInfo = new PaneInfo();
                                paneInfo.PrintTreeNode(urlDisposed);
                                result = paneInfo;
                            }
                        }
                    }
                }
            }
            else
            {
                // No stream: a matching parentSession yields a FunctionTable with no parse step.
                bool isFunctionTableType = parentSession == CommandResolver.OrderProcess(3225);
                if (isFunctionTableType)
                {
                    result = new FunctionTable();
                }
                else
                {
                    // All four conditions must hold. For example, with addressLength true the code
                    // falls through to PaneInfo even when urlDisposed passes SavePartition.
                    bool useViewQueue = ViewQueue.SavePartition(urlDisposed) && !addressLength && parentSession != CommandResolver.OrderProcess(3206) && versionDisposed;
                    if (useViewQueue)
                    {
                        ViewQueue viewQueue = new ViewQueue();
                        viewQueue.PrintTreeNode(urlDisposed);
                        result = viewQueue;
                    }
                    else
                    {
                        PaneInfo paneInfo2 = new PaneInfo();
                        paneInfo2.PrintTreeNode(urlDisposed);
                        // A SymbolService obtained from the PaneInfo replaces it when non-null;
                        // otherwise the PaneInfo itself is returned.
                        SymbolService symbolService3 = paneInfo2.ClonePlugin();
                        bool hasSymbolService = symbolService3 != null;
                        if (hasSymbolService)
                        {
                            result = symbolService3;
                        }
                        else
                        {
                            result = paneInfo2;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Base version returns 0 for any input; subtypes may override it.
        /// </summary>
        internal virtual int GenerateAddin(string addressDisposed)
        {
            return 0;
        }

        /// <summary>
        /// Looks a code up in up to three steps, stopping at the first non-zero glyph index, where
        /// 0 counts as not found. The second try adds 61440 (0xF000), so code 65 retries as 61505.
        /// Only for 8943 (U+22EF, midline ellipsis) is a third try made, with 8230 (U+2026,
        /// horizontal ellipsis). Returns 0 when all tries miss.
        /// </summary>
        internal int SortTreeNode(int addressDisposed)
        {
            int glyphIndex = this.IncreaseIcon(addressDisposed);
            bool notFound = glyphIndex == 0;
            if (notFound)
            {
                glyphIndex = this.IncreaseIcon(61440 + addressDisposed);
            }
            bool useEllipsis = glyphIndex == 0 && addressDisposed == 8943;
            if (useEllipsis)
            {
                glyphIndex = this.IncreaseIcon(8230);
            }
            return glyphIndex;
        }

        /// <summary>
        /// Reads currentLog's EncodingMap. The key is cut to 16 bits first, so 65601 looks up 65.
        /// Codes 150 and 151, the Windows-1252 positions of the en and em dash, fall back to U+2013
        /// (8211) and U+2014 (8212) when not mapped directly. Returns 0 when currentLog is null or
        /// nothing matches.
        /// </summary>
        internal virtual int IncreaseIcon(int addressDisposed)
        {
            int result = 0;
            bool hasEncoding = this.currentLog != null;
            if (hasEncoding)
            {
                bool isMapped = this.currentLog.EncodingMap.ContainsKey((int)((ushort)addressDisposed));
                if (isMapped)
                {
                    result = this.currentLog.EncodingMap[(int)((ushort)addressDisposed)];
                }
                else
                {
                    bool isEnDash = addressDisposed == 150;
                    if (isEnDash)
                    {
                        bool hasEnDash = this.currentLog.EncodingMap.ContainsKey(8211);
                        if (hasEnDash)
                        {
                            result = this.currentLog.EncodingMap[8211];
                        }
                    }
                    else
                    {
                        bool isEmDash = addressDisposed == 151;
                        if (isEmDash)
                        {
                            bool hasEmDash = this.currentLog.EncodingMap.ContainsKey(8212);
                            if (hasEmDash)
                            {
                                result = this.currentLog.EncodingMap[8212];
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the glyph for addressDisposed, building it with EditBuilder only on the first
        /// request for that key and caching whatever comes back, null included. Later calls with
        /// the same key get the cached object even if urlDisposed or categoryPosition differ.
        /// parentSession is stored before the cache check, so it is updated on hits too.
        /// </summary>
        internal GlyphDefinition ConnectCommand(int addressDisposed, ProjectHelper parentSession, double urlDisposed, ExtensibleGraphicPath categoryPosition)
        {
            this.idToken = parentSession;
            bool isCached = this.firstTimer.ContainsKey(addressDisposed);
            GlyphDefinition result;
            if (isCached)
            {
                result = this.firstTimer[addressDisposed];
            }
            else
            {
                GlyphDefinition glyphDefinition = this.EditBuilder(addressDisposed, urlDisposed, categoryPosition);
                this.firstTimer[addressDisposed] = glyphDefinition;
                result = glyphDefinition;
            }
            return result;
        }

        /// <summary>
        /// Base version returns -1 for any input; subtypes may override it.
        /// </summary>
        internal virtual int OrderDomain(int addressDisposed)
        {
            return -1;
        }

        /// <summary>
        /// Chooses currentLog from InsertDockingPane in two passes. Each pass scans from the last
        /// entry down, so the highest-indexed match wins. The first pass accepts only
        /// Unicode-encoded tables with platform/encoding (3,10) or (0,4), the full-repertoire cmap
        /// subtables; the second accepts any Unicode-encoded table. Tables with an empty
        /// EncodingMap are skipped in both. If nothing qualifies, or the array is null, currentLog
        /// keeps its previous value.
        /// </summary>
        internal void ReduceEmulator()
        {
            bool hasTables = this.InsertDockingPane != null;
            if (hasTables)
            {
                for (int i = this.InsertDockingPane.Length - 1; i >= 0; i--)
                {
                    bool hasTable = this.InsertDockingPane[i] != null;
                    if (hasTable)
                    {
                        bool isUnicode = this.InsertDockingPane[i].Encoding == PdfFontEncoding.Unicode;
                        if (isUnicode)
                        {
                            // Tables that are not (3,10) must be exactly (0,4) to stay. For
                            // example, (3,1) fails both checks and is skipped here, though the
                            // second pass may still take it.
                            bool notWindowsFull = this.InsertDockingPane[i].PlatformID != 3 || this.InsertDockingPane[i].EncodingID != 10;
                            if (notWindowsFull)
                            {
                                bool notUnicodePlatform = this.InsertDockingPane[i].PlatformID != 0;
                                if (notUnicodePlatform)
                                {
                                    continue;
                                }
                                bool notUnicodeFull = this.InsertDockingPane[i].EncodingID != 4;
                                if (notUnicodeFull)
                                {
                                    continue;
                                }
                            }
                            bool hasEntries = this.InsertDockingPane[i].EncodingMap.Count > 0;
                            if (hasEntries)
                            {
                                this.currentLog = this.InsertDockingPane[i];
                                return;
                            }
                        }
                    }
                }
                // Runs only when the first pass found no full-repertoire table with entries.
                for (int j = this.InsertDockingPane.Length - 1; j >= 0; j--)
                {
                    bool hasTable = this.InsertDockingPane[j] != null;
                    if (hasTable)
                    {
                        bool isUnicode = this.InsertDockingPane[j].Encoding == PdfFontEncoding.Unicode;
                        if (isUnicode)
                        {
                            bool hasEntries = this.InsertDockingPane[j].EncodingMap.Count > 0;
                            if (hasEntries)
                            {
                                this.currentLog = this.InsertDockingPane[j];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
