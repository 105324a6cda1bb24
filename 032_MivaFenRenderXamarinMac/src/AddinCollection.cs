/*
 * Picks and loads a glyph source for a font, then maps character codes to glyph ids and caches the
 * glyph definitions built for them. TestOptions is the entry point: it sniffs a stream or falls
 * back to a name or path string, and returns one of several reader types as an AddinCollection.
 * After loading, UpdateComponent chooses which encoding table in NavigateDevice becomes
 * pathLength. FormatAspect and ReduceMenu read that table. QuoteNode keeps reasonMap so each glyph
 * id is built by InsertSymbol at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac {
    internal partial class AddinCollection {
        /// <summary>
        /// Set by every QuoteNode call, including calls that hit the cache, so it holds the most
        /// recent caller's value.
        /// </summary>
        private TemplateQueue parentLine;
        protected ResourceType handlerPosition;
        private int firstAddress;
        private int currentWrapper;
        private int nameHeader;
        private int lastAddress;
        private int currentAddress;
        private string colorHeader;
        private string nextTimer;
        private int logInitialized;
        /// <summary>
        /// Active encoding table. UpdateComponent assigns it, and ReduceMenu treats null as "no
        /// glyphs", so lookups return 0 until it is set.
        /// </summary>
        protected OtfEncodingRecordTable pathLength;
        protected string[] idDisposed;
        protected BoundingBox activeLock;
        protected UInt16 nextFont;
        protected Int16 nameDisposed;
        protected Int16 optionsHeader;
        protected Int16 dataCache;
        protected Int16 timerPosition;
        protected Int16 addressCollection;
        protected Int16 containerInitialized;
        protected Int16 manager;
        /// <summary>
        /// Glyph cache keyed by glyph id, filled only by QuoteNode. Entries are never removed, so
        /// the cache grows with each distinct id requested.
        /// </summary>
        private Dictionary<int, GlyphDefinition> reasonMap;
        internal AddinCollection() {
            this.reasonMap = new Dictionary<int, GlyphDefinition>();
        }
        internal TemplateQueue InsertMenuItem {
            get {
                return this.parentLine;
            }
        }
        internal ResourceType SelectEmulator {
            get {
                return this.handlerPosition;
            }
        }
        internal int SelectToolbar {
            get {
                return this.firstAddress;
            }
            set {
                this.firstAddress = value;
            }
        }
        internal int FindControl {
            get {
                return this.currentWrapper;
            }
            set {
                this.currentWrapper = value;
            }
        }
        internal int IncreasePartition {
            get {
                return this.nameHeader;
            }
            set {
                this.nameHeader = value;
            }
        }
        internal int FormatOutline {
            get {
                return this.lastAddress;
            }
            set {
                this.lastAddress = value;
            }
        }
        internal int OrderPackage {
            get {
                return this.currentAddress;
            }
            set {
                this.currentAddress = value;
            }
        }
        internal string UncheckDatabase {
            get {
                return this.colorHeader;
            }
            set {
                this.colorHeader = value;
            }
        }
        internal string FreeConfig {
            get {
                return this.nextTimer;
            }
            set {
                this.nextTimer = value;
            }
        }
        internal int RebuildDirectory {
            get {
                return this.logInitialized;
            }
            set {
                this.logInitialized = value;
            }
        }
        /// <summary>
        /// Virtual access to the same table ReduceMenu reads, so assigning here changes later
        /// lookups directly.
        /// </summary>
        internal virtual OtfEncodingRecordTable HideBookmark {
            get {
                return this.pathLength;
            }
            set {
                this.pathLength = value;
            }
        }
        internal virtual string[] SearchClient {
            get {
                return this.idDisposed;
            }
            set {
                this.idDisposed = value;
            }
        }
        internal BoundingBox RegisterTextFile {
            get {
                return this.activeLock;
            }
            set {
                this.activeLock = value;
            }
        }
        internal UInt16 AttachCondition {
            get {
                return this.nextFont;
            }
            set {
                this.nextFont = value;
            }
        }
        internal Int16 SaveOutline {
            get {
                return this.nameDisposed;
            }
            set {
                this.nameDisposed = value;
            }
        }
        internal Int16 ViewCondition {
            get {
                return this.optionsHeader;
            }
            set {
                this.optionsHeader = value;
            }
        }
        internal Int16 IncreaseEditor {
            get {
                return this.dataCache;
            }
            set {
                this.dataCache = value;
            }
        }
        internal Int16 NavigateForm {
            get {
                return this.timerPosition;
            }
            set {
                this.timerPosition = value;
            }
        }
        internal Int16 NavigateTeltanex {
            get {
                return this.addressCollection;
            }
            set {
                this.addressCollection = value;
            }
        }
        internal Int16 CleanMethod {
            get {
                return this.containerInitialized;
            }
            set {
                this.containerInitialized = value;
            }
        }
        internal Int16 DeployForm {
            get {
                return this.manager;
            }
            set {
                this.manager = value;
            }
        }
        /// <summary>
        /// The stream must be seekable, because its start position is saved and restored before
        /// each parse; probing is assumed to move it. The result is null in two cases: the first
        /// branch finds the table missing or invalid, or a reader's own load yields nothing. When
        /// the stream is null, parentFilter, messageCount and the two flags choose between
        /// ToolboxContext, ServerInvoker and ToolboxHelper.
        /// </summary>
        internal static AddinCollection TestOptions(Stream activeOptions, string parentFilter, string messageCount, Int32 cancelID, bool versionPosition, bool pathSet) {
            AddinCollection collection = null;
            if (activeOptions != null) {
                long start = activeOptions.Position;
                // First probe. When it succeeds the data goes to AddinDictionary, which may hand
                // back embedded data instead of loading directly.
                if (AddinDictionary.CloneResource(activeOptions)) {
                    activeOptions.Position = start;
                    AddinDictionary otfDefinition = new AddinDictionary();
                    var wprReader = otfDefinition.ExitTextFile(activeOptions, cancelID);
                    // A null return means AddinDictionary loaded the font itself. It is accepted
                    // only if the table fetched by that numeric tag exists and reports IsValid;
                    // otherwise collection stays null.
                    if (wprReader == null) {
                        var headTable = otfDefinition.OpenGroup.GetFontTable(1819239265);
                        if (headTable != null) {
                            if (headTable.IsValid) {
                                collection = otfDefinition;
                            }
                        }
                    } else {
                        // Non-null data is parsed from memory by a ViewTable, and that ViewTable
                        // is returned instead of the AddinDictionary.
                        var wprReader2 = new MemoryStream(wprReader);
                        var type1Reader = new ViewTable();
                        type1Reader.ExitTextFile(wprReader2, true);
                        collection = type1Reader;
                    }
                } else {
                    activeOptions.Position = start;
                    // Second probe runs only after the first fails, on a stream rewound again to
                    // its start.
                    if (CommandService.NavigateDrive(activeOptions)) {
                        activeOptions.Position = start;
                        var cffDefinition = new CommandService();
                        cffDefinition.ExitTextFile(activeOptions);
                        collection = cffDefinition;
                    } else if (parentFilter == PathSite.ClearVector(41855) || parentFilter == PathSite.ClearVector(41884) || parentFilter == PathSite.ClearVector(41899)) {
                        activeOptions.Position = start;
                        var type1Reader = new ViewTable();
                        type1Reader.ExitTextFile(activeOptions, true);
                        collection = type1Reader;
                    } else if (parentFilter == PathSite.ClearVector(41918)) {
                        activeOptions.Position = start;
                        var cffDefinition = new CommandService();
                        cffDefinition.ExitTextFile(activeOptions);
                        collection = cffDefinition;
                    } else {
                        // In this branch the stream is ignored and the font is loaded from
                        // messageCount. The stream is left wherever the second probe put it.
                        var type1FontReader = new ToolboxHelper();
                        type1FontReader.ExitTextFile(messageCount);
                        collection = type1FontReader;
                    }
                }
            } else if (parentFilter == PathSite.ClearVector(3225)) {
                collection = new ToolboxContext();
            } else if (ServerInvoker.IncreaseStub(messageCount) && !versionPosition && parentFilter != PathSite.ClearVector(3206) && pathSet) {
                var ttfDefinition = new ServerInvoker();
                ttfDefinition.ExitTextFile(messageCount);
                collection = ttfDefinition;
            } else {
                var type1FontReader = new ToolboxHelper();
                type1FontReader.ExitTextFile(messageCount);
                // Prefers the object ResolveDialog derives from the loaded reader, and keeps the
                // reader itself only when that result is null.
                var type1Font = type1FontReader.ResolveDialog();
                if (type1Font != null) {
                    collection = type1Font;
                } else {
                    collection = type1FontReader;
                }
            }
            return collection;
        }
        /// <summary>
        /// Base version ignores its argument and returns 0. Derived readers may override it.
        /// </summary>
        internal virtual Int32 ToggleStub(string activeOptions) {
            return 0;
        }
        /// <summary>
        /// Tries up to three keys in order and stops at the first nonzero id. For code 65, the
        /// second try is 61440 + 65 = 61505, that is 0xF000 + 0x41. The third try, key 8230,
        /// happens only for input 8943.
        /// </summary>
        internal int FormatAspect(int activeOptions) {
            var glyphId = this.ReduceMenu(activeOptions);
            if (glyphId == 0) {
                glyphId = this.ReduceMenu(61440 + activeOptions);
            }
            if (glyphId == 0 && activeOptions == 8943) {
                glyphId = this.ReduceMenu(8230);
            }
            return glyphId;
        }
        /// <summary>
        /// Returns 0 for "not found" and also when no table is active. Casting to UInt16 keeps only
        /// the low 16 bits, so 65601 (0x10041) looks up key 65.
        /// </summary>
        internal virtual int ReduceMenu(int activeOptions) {
            int glyphId = 0;
            if (this.pathLength != null) {
                if (this.pathLength.EncodingMap.ContainsKey((UInt16)activeOptions)) {
                    glyphId = this.pathLength.EncodingMap[(UInt16)activeOptions];
                } else {
                    // A missing 0x96 or 0x97 gets one retry under 0x2013 or 0x2014. No other code
                    // has a fallback here.
                    if (activeOptions == 0x0096) {
                        if (this.pathLength.EncodingMap.ContainsKey(0x2013)) {
                            glyphId = this.pathLength.EncodingMap[0x2013];
                        }
                    } else if (activeOptions == 0x0097) {
                        if (this.pathLength.EncodingMap.ContainsKey(0x2014)) {
                            glyphId = this.pathLength.EncodingMap[0x2014];
                        }
                    }
                }
            }
            return glyphId;
        }
        /// <summary>
        /// On a cache hit, messageCount and cancelID are ignored, so the first call for an id fixes
        /// its definition. parentLine is still updated before the lookup. If InsertSymbol returns
        /// null, that null is cached as well.
        /// </summary>
        internal GlyphDefinition QuoteNode(int activeOptions, TemplateQueue parentFilter, double messageCount, ExtensibleGraphicPath cancelID) {
            this.parentLine = parentFilter;
            if (this.reasonMap.ContainsKey(activeOptions)) {
                return this.reasonMap[activeOptions];
            }
            GlyphDefinition glyphDefinition = this.InsertSymbol(activeOptions, messageCount, cancelID);
            this.reasonMap[activeOptions] = glyphDefinition;
            return glyphDefinition;
        }
        /// <summary>
        /// Base version returns -1 whatever the input; derived readers may override it.
        /// </summary>
        internal virtual int EnableDeployment(int activeOptions) {
            return -1;
        }
        /// <summary>
        /// Makes two passes from the last element to the first, so the highest-index match wins. If
        /// neither pass matches, pathLength keeps its old value, and nothing happens when
        /// NavigateDevice is null.
        /// </summary>
        internal void UpdateComponent() {
            if (this.NavigateDevice != null) {
                for (int i = this.NavigateDevice.Length - 1; i >= 0; i--) {
                    if (this.NavigateDevice[i] != null) {
                        if (this.NavigateDevice[i].Encoding == PdfFontEncoding.WinAnsiEncoding) {
                            // A WinAnsi table passes this filter only as platform 3 with encoding
                            // 10, or platform 0 with encoding 4. Any other pair is skipped in this
                            // pass.
                            if (this.NavigateDevice[i].PlatformID != 3 || this.NavigateDevice[i].EncodingID != 10) {
                                if (this.NavigateDevice[i].PlatformID != 0) {
                                    continue;
                                }
                                if (this.NavigateDevice[i].EncodingID != 4) {
                                    continue;
                                }
                            }
                            // Tables with empty maps are passed over, so an empty table with a
                            // preferred pair cannot block a later candidate.
                            if (this.NavigateDevice[i].EncodingMap.Count > 0) {
                                this.pathLength = this.NavigateDevice[i];
                                return;
                            }
                        }
                    }
                }
                // Fallback pass takes any non-null WinAnsi table with entries, whatever its
                // platform and encoding ids.
                for (int i = this.NavigateDevice.Length - 1; i >= 0; i--) {
                    if (this.NavigateDevice[i] != null && this.NavigateDevice[i].Encoding == PdfFontEncoding.WinAnsiEncoding) {
                        if (this.NavigateDevice[i].EncodingMap.Count > 0) {
                            this.pathLength = this.NavigateDevice[i];
                            return;
                        }
                    }
                }
            }
        }
    }
}
