/*
 * Holds per-font metrics and a cache from character codes to glyphs, and picks which kind of font
 * object to build from a stream, a name and a path. DetachFunction sniffs the stream or checks the
 * name and flags to choose a loader, then hands back the loaded object. CloseTextFile chooses one
 * encoding record from ExtractRegistry and stores it. SplitEmulator and ProcessAssistant then turn
 * a character code into a glyph index through that record. CloneSelection builds glyphs through
 * the overridable FreeDomain and remembers them by code, so either CloseTextFile runs or
 * ResolveServer is set before lookups can return anything but 0.
 */
namespace MivaFen.Render.Xamarin.Mac {
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    internal class EmulatorEventArgs {
        /// <summary>
        /// Set on every CloneSelection call, including cache hits, so it always holds the converter
        /// passed most recently; null before the first call.
        /// </summary>
        private MemoryConverter windowCache;
        protected TextFileTree urlMap;
        private int lockList;
        private int parentOutput;
        private int filterList;
        private int logPosition;
        private int queryCount;
        private string activeId;
        private string urlInitialized;
        private int uriEnabled;
        /// <summary>
        /// The encoding record that SplitEmulator reads from; filled by CloseTextFile or the
        /// ResolveServer setter, and null until then.
        /// </summary>
        protected OtfEncodingRecordTable managerEnabled;
        protected string[] syncObjectHeader;
        protected BoundingBox lineCache;
        protected Int16 fontHandle;
        protected Int16 managerList;
        protected Int16 activeValues;
        protected Int16 firstUri;
        protected UInt16 optionsCollection;
        protected Int16 userDataAvailable;
        protected Int16 nextCategory;
        protected Int16 parentNames;
        /// <summary>
        /// Glyph cache keyed only by character code; the size and path arguments of later calls do
        /// not take part in the key.
        /// </summary>
        private Dictionary<int, GlyphDefinition> parentGenerator;
        internal EmulatorEventArgs() {
            this.parentGenerator = new Dictionary<int, GlyphDefinition>();
        }
        internal MemoryConverter CloneEditor {
            get {
                return this.windowCache;
            }
        }
        internal TextFileTree BuildProcess {
            get {
                return this.urlMap;
            }
        }
        internal int CheckAssistant {
            get {
                return this.lockList;
            }
            set {
                this.lockList = value;
            }
        }
        internal int InsertMethod {
            get {
                return this.parentOutput;
            }
            set {
                this.parentOutput = value;
            }
        }
        internal int DisconnectPackage {
            get {
                return this.filterList;
            }
            set {
                this.filterList = value;
            }
        }
        internal int UnregisterBookmark {
            get {
                return this.logPosition;
            }
            set {
                this.logPosition = value;
            }
        }
        internal int CopyTreeNode {
            get {
                return this.queryCount;
            }
            set {
                this.queryCount = value;
            }
        }
        internal string QuoteToolbar {
            get {
                return this.activeId;
            }
            set {
                this.activeId = value;
            }
        }
        internal string NavigateLine {
            get {
                return this.urlInitialized;
            }
            set {
                this.urlInitialized = value;
            }
        }
        internal int EditVector {
            get {
                return this.uriEnabled;
            }
            set {
                this.uriEnabled = value;
            }
        }
        /// <summary>
        /// The base class reports no records, so CloseTextFile leaves managerEnabled untouched
        /// unless a derived type overrides this.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] ExtractRegistry {
            get {
                return null;
            }
        }
        /// <summary>
        /// Setting this directly replaces whatever record CloseTextFile chose.
        /// </summary>
        internal virtual OtfEncodingRecordTable ResolveServer {
            get {
                return this.managerEnabled;
            }
            set {
                this.managerEnabled = value;
            }
        }
        internal virtual string[] DisposeProcess {
            get {
                return this.syncObjectHeader;
            }
            set {
                this.syncObjectHeader = value;
            }
        }
        internal BoundingBox LoadConnection {
            get {
                return this.lineCache;
            }
            set {
                this.lineCache = value;
            }
        }
        internal UInt16 ClearPane {
            get {
                return this.optionsCollection;
            }
            set {
                this.optionsCollection = value;
            }
        }
        internal Int16 OrderReference {
            get {
                return this.fontHandle;
            }
            set {
                this.fontHandle = value;
            }
        }
        internal Int16 ExtractTemplate {
            get {
                return this.managerList;
            }
            set {
                this.managerList = value;
            }
        }
        internal Int16 LoadStream {
            get {
                return this.activeValues;
            }
            set {
                this.activeValues = value;
            }
        }
        internal Int16 ListMenuItem {
            get {
                return this.firstUri;
            }
            set {
                this.firstUri = value;
            }
        }
        internal Int16 DisconnectEmulator {
            get {
                return this.userDataAvailable;
            }
            set {
                this.userDataAvailable = value;
            }
        }
        internal Int16 FindActivity {
            get {
                return this.nextCategory;
            }
            set {
                this.nextCategory = value;
            }
        }
        internal Int16 ViewPartition {
            get {
                return this.parentNames;
            }
            set {
                this.parentNames = value;
            }
        }
        /// <summary>
        /// Returns null when the first sniff succeeds but no inner data is produced and the table
        /// tagged 1819239265 is missing or not valid. When the stream is null, the path in
        /// firstMessage drives loading instead.
        /// </summary>
        internal static EmulatorEventArgs DetachFunction(Stream versionEnabled, string colorEnabled, string firstMessage, int pathMap, bool rootValues, bool propStoreCache) {
            EmulatorEventArgs result = null;
            if ((versionEnabled != null)) {
                // Each probe reads from the stream, so the starting position is saved and restored
                // before every later read.
                long startPosition = versionEnabled.Position;
                if (MethodFactory.OrderLine(versionEnabled)) {
                    versionEnabled.Position = startPosition;
                    MethodFactory otfFont = new MethodFactory();
                    // A null result means the stream is used as is; a byte array means the real
                    // font data must be parsed from those bytes instead.
                    byte[] innerData = otfFont.SplitPartition(versionEnabled, pathMap);
                    if ((innerData == null)) {
                        // The font is accepted only if this table exists and reports itself valid;
                        // otherwise result stays null.
                        OtfTable table = otfFont.EnableTextFile.GetFontTable(1819239265);
                        if (((object)(table) != null)) {
                            if (table.IsValid) {
                                result = otfFont;
                            }
                        }
                    }
                    else {
                        MemoryStream innerStream = new MemoryStream(innerData);
                        // The extracted bytes are parsed as a NodeStack through an in-memory
                        // stream, not through the caller's stream.
                        NodeStack innerFont = new NodeStack();
                        innerFont.SplitPartition(innerStream, true);
                        result = innerFont;
                    }
                }
                else {
                    versionEnabled.Position = startPosition;
                    if (ConditionAttribute.RemoveGroup(versionEnabled)) {
                        versionEnabled.Position = startPosition;
                        ConditionAttribute detectedFont = new ConditionAttribute();
                        detectedFont.SplitPartition(versionEnabled);
                        result = detectedFont;
                    }
                    else if (((colorEnabled == ServerLayout.CleanContext(41855)) 
                                || ((colorEnabled == ServerLayout.CleanContext(41884)) 
                                || (colorEnabled == ServerLayout.CleanContext(41899))))) {
                        versionEnabled.Position = startPosition;
                        NodeStack nodeFont = new NodeStack();
                        nodeFont.SplitPartition(versionEnabled, true);
                        result = nodeFont;
                    }
                    else if ((colorEnabled == ServerLayout.CleanContext(41918))) {
                        versionEnabled.Position = startPosition;
                        ConditionAttribute typedFont = new ConditionAttribute();
                        typedFont.SplitPartition(versionEnabled);
                        result = typedFont;
                    }
                    else {
                        // This branch ignores the stream and loads from the path in firstMessage.
                        DiskStream diskFont = new DiskStream();
                        diskFont.SplitPartition(firstMessage);
                        result = diskFont;
                    }
                }
            }
            else if ((colorEnabled == ServerLayout.CleanContext(3225))) {
                result = new RegistryTree();
            }
            else if (((EmulatorService.AddDrive(firstMessage) && (!rootValues)) 
                        && (colorEnabled != ServerLayout.CleanContext(3206)) 
                        && propStoreCache)) {
                EmulatorService serviceFont = new EmulatorService();
                serviceFont.SplitPartition(firstMessage);
                result = serviceFont;
            }
            else {
                DiskStream diskFont = new DiskStream();
                diskFont.SplitPartition(firstMessage);
                // If the file carries an embedded NodeStack, that object is returned in place of
                // the DiskStream that found it.
                NodeStack embeddedFont = diskFont.DetachToolbox();
                if ((embeddedFont != null)) {
                    result = embeddedFont;
                }
                else {
                    result = diskFont;
                }
            }
            return result;
        }
        internal virtual int AttachVector(string versionEnabled) {
            return 0;
        }
        /// <summary>
        /// Tries up to three lookups and stops at the first nonzero index. For example, code 65
        /// with no entry is retried as 61505 (61440 + 65); only code 8943 gets a third try, as
        /// 8230.
        /// </summary>
        internal int ProcessAssistant(int versionEnabled) {
            int glyphIndex = this.SplitEmulator(versionEnabled);
            if ((glyphIndex == 0)) {
                glyphIndex = this.SplitEmulator((61440 + versionEnabled));
            }
            if (((glyphIndex == 0) 
                        && (versionEnabled == 8943))) {
                glyphIndex = this.SplitEmulator(8230);
            }
            return glyphIndex;
        }
        /// <summary>
        /// Returns 0 both when no record is selected and when the code has no mapping. The cast to
        /// UInt16 keeps the low 16 bits, so 65601 looks up 65.
        /// </summary>
        internal virtual int SplitEmulator(int versionEnabled) {
            int glyphIndex = 0;
            if (((object)(this.managerEnabled) != null)) {
                if (this.managerEnabled.EncodingMap.ContainsKey(((UInt16)(versionEnabled)))) {
                    glyphIndex = this.managerEnabled.EncodingMap[((UInt16)(versionEnabled))];
                }
                else if ((versionEnabled == 150)) {
                    if (this.managerEnabled.EncodingMap.ContainsKey(8211)) {
                        glyphIndex = this.managerEnabled.EncodingMap[8211];
                    }
                }
                else if ((versionEnabled == 151)) {
                    if (this.managerEnabled.EncodingMap.ContainsKey(8212)) {
                        glyphIndex = this.managerEnabled.EncodingMap[8212];
                    }
                }
            }
            return glyphIndex;
        }
        /// <summary>
        /// On a hit the cached glyph is returned as is, even if firstMessage or pathMap differ from
        /// the call that built it. A null from FreeDomain is stored too, so a later call with the
        /// same code returns null without calling FreeDomain again.
        /// </summary>
        internal GlyphDefinition CloneSelection(int versionEnabled, MemoryConverter colorEnabled, double firstMessage, ExtensibleGraphicPath pathMap) {
            this.windowCache = colorEnabled;
            if (this.parentGenerator.ContainsKey(versionEnabled)) {
                return this.parentGenerator[versionEnabled];
            }
            GlyphDefinition glyph = this.FreeDomain(versionEnabled, firstMessage, pathMap);
            this.parentGenerator[versionEnabled] = glyph;
            return glyph;
        }
        /// <summary>
        /// The base returns null; derived types supply the actual glyph construction.
        /// </summary>
        protected virtual GlyphDefinition FreeDomain(int versionEnabled, double colorEnabled, ExtensibleGraphicPath firstMessage) {
            return null;
        }
        internal virtual int SaveServer(int versionEnabled) {
            return -1;
        }
        /// <summary>
        /// Runs up to two passes, from last record to first, so among equal candidates the later
        /// record wins. If neither pass finds a match, managerEnabled keeps its previous value.
        /// </summary>
        internal void CloseTextFile() {
            if ((this.ExtractRegistry != null)) {
                // The first pass accepts only WinAnsi records with platform 3 and encoding 10, or
                // platform 0 and encoding 4, that have at least one mapping.
                for (int index = (this.ExtractRegistry.Length - 1); (index >= 0); index--) {
                    if (((object)(this.ExtractRegistry[index]) != null)) {
                        if ((this.ExtractRegistry[index].Encoding == PdfFontEncoding.WinAnsiEncoding)) {
                            if (((this.ExtractRegistry[index].PlatformID != 3) 
                                        || (this.ExtractRegistry[index].EncodingID != 10))) {
                                // Reached only when the pair is not 3/10; this skips the record
                                // unless it is 0/4.
                                if (((this.ExtractRegistry[index].PlatformID != 0) 
                                            || (this.ExtractRegistry[index].EncodingID != 4))) {
                                    continue;
                                }

                            }

                            // A matching record with an empty map is passed over, and the scan
                            // continues to earlier records.
                            if ((this.ExtractRegistry[index].EncodingMap.Count > 0)) {
                                this.managerEnabled = this.ExtractRegistry[index];
                                return;
                            }

                        }

                    }

                }

                // The fallback pass takes any WinAnsi record with a nonempty map, whatever its
                // platform and encoding.
                for (int index = (this.ExtractRegistry.Length - 1); (index >= 0); index--) {
                    if (((object)(this.ExtractRegistry[index]) != null)) {
                        if (((this.ExtractRegistry[index].Encoding == PdfFontEncoding.WinAnsiEncoding) 
                                    && (this.ExtractRegistry[index].EncodingMap.Count > 0))) {
                            this.managerEnabled = this.ExtractRegistry[index];
                            return;
                        }

                    }

                }

            }

        }
    }
}
